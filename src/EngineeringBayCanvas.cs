/*
 * Drives the engineering bay screen, where the player picks a structure or the Nova ability, buys
 * it with bucks, and then buys persistent upgrades for it. Awake caches the weapon buttons, their
 * research badges and the upgrade panel buttons by hierarchy path, then hides the canvas. A button
 * press stores the selected index, and SetControlsToData rebuilds every panel from PersistentData.
 * The two static dictionaries turn a button index into either a StructureType or a
 * StationAbilityType, and every lookup tries the structure first. Purchases go through
 * ShopManager's bucks spend flow, whose callbacks write the data, save it and redraw the controls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class EngineeringBayCanvas : MonoBehaviour
{
	public	GameObject					m_WeaponSelectPanel;
	public	GameObject					m_WeaponPurchasePanel;
	public	GameObject					m_WeaponUpgradePanel;
	/// <summary>
	/// Indexed by EBayButtonIndex and sized to its Max; filled by path in Awake.
	/// </summary>
	protected	GameObject[]			m_WeaponButtons;
	/// <summary>
	/// Parallel to m_WeaponButtons: each badge is a child of the button at the same index and is
	/// shown while that item can be purchased.
	/// </summary>
	protected	GameObject[]			m_WeaponResearchBadges;
	/// <summary>
	/// Button index of the current selection, or -1 when nothing is selected. It is the key into
	/// both dictionaries below and also names the graphic prefab loaded for the panels.
	/// </summary>
	protected	int						m_SelectedWeaponIndex;

	protected	GameObject[]			m_UpgradeButtons;
	/// <summary>
	/// Shown instead of the real upgrade button in the same panel slot once that upgrade can gain
	/// no more levels.
	/// </summary>
	protected	GameObject[]			m_UpgradeDummyButtons;
	/// <summary>
	/// Upgrade whose bucks spend flow is in progress. It is set before the flow starts so the
	/// completion callback knows which upgrade to level.
	/// </summary>
	protected	PersistentUpgradeType	m_SelectedUpgrade;

	/// <summary>
	/// Holder that receives a freshly instantiated weapon graphic each time the purchase panel is
	/// redrawn; m_UpgradeWeapon does the same for the upgrade panel.
	/// </summary>
	public	GameObject					m_PurchaseWeapon;
	public GameObject					m_UpgradeWeapon;

	public GameObject m_ActiveMarker;

	/// <summary>
	/// Set in Awake; the static SetActive does nothing until then.
	/// </summary>
	protected static		EngineeringBayCanvas			m_Instance		= null;

	// So far there is one to one relationship between structures and weapon, but that could change I suppose
	protected static	readonly Dictionary<int, StructureType>		STRUCTURE_WEAPON_DICTIONARY		= new Dictionary<int, StructureType>()
	{
		{ (int)EBayButtonIndex.SpaceStation,		StructureType.SpaceStation			},
		{ (int)EBayButtonIndex.Miner,				StructureType.Miner					},
		{ (int)EBayButtonIndex.LaserTurret,			StructureType.LaserTurret			},
		{ (int)EBayButtonIndex.MissileTurret,		StructureType.MissileTurret			},
		{ (int)EBayButtonIndex.InterceptorTurret,	StructureType.InterceptorTurret		},
		{ (int)EBayButtonIndex.PowerGenerator,		StructureType.PowerGenerator		},
		{ (int)EBayButtonIndex.RepairStation,		StructureType.RepairStation			},
		{ (int)EBayButtonIndex.Shipyard,			StructureType.Shipyard				},
		{ (int)EBayButtonIndex.Radar,				StructureType.Radar					},
		{ (int)EBayButtonIndex.RailgunTurret,		StructureType.RailgunTurret			},
		{ (int)EBayButtonIndex.Refinery,			StructureType.Refinery				},
		{ (int)EBayButtonIndex.BeamTurret,			StructureType.BeamTurret			}
	};
	/// <summary>
	/// The index here is absent from the structure dictionary, so a button index resolves through
	/// at most one of the two maps. An index in neither map yields Unknown from both lookups.
	/// </summary>
	protected static	readonly Dictionary<int, StationAbilityType>	STATION_ABILITY_WEAPON_DICTIONARY		= new Dictionary<int, StationAbilityType>()
	{
		{ (int)EBayButtonIndex.Nova,				StationAbilityType.Nova					}	// not an actual weapon, but it goes in the eng bay in place of a weapon
	};

	/// <summary>
	/// Child paths must exist exactly as written: Transform.Find returns null for a missing child,
	/// and reading .gameObject on null throws, which stops the rest of Awake.
	/// </summary>
	void Awake()
	{
		m_Instance = this;

		// Weapons
		m_WeaponButtons		= new GameObject[(int)EBayButtonIndex.Max];

		m_WeaponButtons[(int)EBayButtonIndex.SpaceStation]		= transform.Find( "WeaponSelectPanel/SpaceStationButton"		).gameObject;
		m_WeaponButtons[(int)EBayButtonIndex.Miner]				= transform.Find( "WeaponSelectPanel/MinerButton"				).gameObject;
		m_WeaponButtons[(int)EBayButtonIndex.LaserTurret]		= transform.Find( "WeaponSelectPanel/LaserTurretButton"			).gameObject;
		m_WeaponButtons[(int)EBayButtonIndex.MissileTurret]		= transform.Find( "WeaponSelectPanel/MissileTurretButton"		).gameObject;
		m_WeaponButtons[(int)EBayButtonIndex.InterceptorTurret]	= transform.Find( "WeaponSelectPanel/InterceptorTurretButton"	).gameObject;
		m_WeaponButtons[(int)EBayButtonIndex.PowerGenerator]	= transform.Find( "WeaponSelectPanel/PowerGeneratorButton"		).gameObject;
		m_WeaponButtons[(int)EBayButtonIndex.RepairStation]		= transform.Find( "WeaponSelectPanel/RepairStationButton"		).gameObject;
		m_WeaponButtons[(int)EBayButtonIndex.Shipyard]			= transform.Find( "WeaponSelectPanel/ShipyardButton"			).gameObject;
		m_WeaponButtons[(int)EBayButtonIndex.Radar]				= transform.Find( "WeaponSelectPanel/RadarButton"				).gameObject;
		m_WeaponButtons[(int)EBayButtonIndex.RailgunTurret]		= transform.Find( "WeaponSelectPanel/RailgunTurretButton"		).gameObject;
		m_WeaponButtons[(int)EBayButtonIndex.Nova]				= transform.Find( "WeaponSelectPanel/NovaButton"				).gameObject;
		m_WeaponButtons[(int)EBayButtonIndex.Refinery]			= transform.Find( "WeaponSelectPanel/RefineryButton"			).gameObject;
		m_WeaponButtons[(int)EBayButtonIndex.BeamTurret]		= transform.Find( "WeaponSelectPanel/BeamTurretButton"			).gameObject;


		// Badges are found under each weapon button, so the button array must be filled first.
		m_WeaponResearchBadges	= new GameObject[(int)EBayButtonIndex.Max];

		m_WeaponResearchBadges[(int)EBayButtonIndex.SpaceStation]	= m_WeaponButtons[(int)EBayButtonIndex.SpaceStation	].transform.Find( "SpaceStationAvailableToResearchBadge"		).gameObject;
		m_WeaponResearchBadges[(int)EBayButtonIndex.Miner]			= m_WeaponButtons[(int)EBayButtonIndex.Miner		].transform.Find( "MinerAvailableToResearchBadge"			).gameObject;
		m_WeaponResearchBadges[(int)EBayButtonIndex.LaserTurret]	= m_WeaponButtons[(int)EBayButtonIndex.LaserTurret	].transform.Find( "LaserTurretAvailableToResearchBadge"		).gameObject;
		m_WeaponResearchBadges[(int)EBayButtonIndex.MissileTurret]	= m_WeaponButtons[(int)EBayButtonIndex.MissileTurret].transform.Find( "MissileTurretAvailableToResearchBadge"	).gameObject;
		m_WeaponResearchBadges[(int)EBayButtonIndex.InterceptorTurret]	= m_WeaponButtons[(int)EBayButtonIndex.InterceptorTurret].transform.Find( "InterceptorTurretAvailableToResearchBadge"	).gameObject;
		m_WeaponResearchBadges[(int)EBayButtonIndex.PowerGenerator]	= m_WeaponButtons[(int)EBayButtonIndex.PowerGenerator	].transform.Find( "PowerGeneratorAvailableToResearchBadge"	).gameObject;
		m_WeaponResearchBadges[(int)EBayButtonIndex.RepairStation]	= m_WeaponButtons[(int)EBayButtonIndex.RepairStation	].transform.Find( "RepairStationAvailableToResearchBadge"	).gameObject;
		m_WeaponResearchBadges[(int)EBayButtonIndex.Shipyard]		= m_WeaponButtons[(int)EBayButtonIndex.Shipyard		].transform.Find( "ShipyardAvailableToResearchBadge"		).gameObject;
		m_WeaponResearchBadges[(int)EBayButtonIndex.Radar]			= m_WeaponButtons[(int)EBayButtonIndex.Radar		].transform.Find( "RadarAvailableToResearchBadge"			).gameObject;
		m_WeaponResearchBadges[(int)EBayButtonIndex.RailgunTurret]	= m_WeaponButtons[(int)EBayButtonIndex.RailgunTurret].transform.Find( "RailgunTurretAvailableToResearchBadge"	).gameObject;
		m_WeaponResearchBadges[(int)EBayButtonIndex.Nova]			= m_WeaponButtons[(int)EBayButtonIndex.Nova			].transform.Find( "NovaAvailableToResearchBadge"			).gameObject;
		m_WeaponResearchBadges[(int)EBayButtonIndex.Refinery]		= m_WeaponButtons[(int)EBayButtonIndex.Refinery		].transform.Find( "RefineryAvailableToResearchBadge"		).gameObject;
		m_WeaponResearchBadges[(int)EBayButtonIndex.BeamTurret]		= m_WeaponButtons[(int)EBayButtonIndex.BeamTurret	].transform.Find( "BeamTurretAvailableToResearchBadge"		).gameObject;


		// Upgrades
		if ( m_WeaponUpgradePanel )
		{
			// The upgrade button arrays exist only when an upgrade panel is assigned.
			m_UpgradeButtons		= new GameObject[(int)EBayPersistentUpgradePanelIndex.Max];
			m_UpgradeDummyButtons	= new GameObject[(int)EBayPersistentUpgradePanelIndex.Max];

			for ( int buttonIndex = 0; buttonIndex < (int)EBayPersistentUpgradePanelIndex.Max; ++buttonIndex )
			{
				// Panels are named from 1, so slot 0 maps to UpgradePanel1, slot 1 to
				// UpgradePanel2, and so on.
				m_UpgradeButtons[buttonIndex]		= transform.Find( "WeaponUpgradePanel/Upgrades/UpgradePanel" + ( buttonIndex + 1 ) + "/UpgradeButton" ).gameObject;
				m_UpgradeDummyButtons[buttonIndex]	= transform.Find( "WeaponUpgradePanel/Upgrades/UpgradePanel" + ( buttonIndex + 1 ) + "/DummyButton" ).gameObject;
			}
		}

		// Markers
		if ( m_ActiveMarker )
		{
			// Kept hidden until SetActiveMarker places it over a selected button.
			m_ActiveMarker.SetActive( false );
		}

		// Init all controls to default state
		SetActive( false );
	}

	/// <summary>
	/// Each time the canvas is shown, the selection is reset to -1, which hides both detail panels
	/// and refreshes the buttons from current data.
	/// </summary>
	void OnEnable()
	{
		SetSelectedWeapon( -1 );
	}

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	/// <summary>
	/// Static entry point for showing or hiding the canvas; it is a no-op before Awake has stored
	/// the instance.
	/// </summary>
	public static void SetActive( bool bActive )
	{
		if ( m_Instance )
		{
			m_Instance.gameObject.SetActive( bActive );
		}
	}

	/// <summary>
	/// Copies the target's anchoredPosition and sizeDelta onto the marker. Both values are relative
	/// to each object's own anchors and parent, so the marker covers the button only when the two
	/// share the same layout setup.
	/// </summary>
	protected void SetActiveMarker( GameObject toObj )
	{
		Vector2 pos		= toObj.GetComponent<RectTransform>().anchoredPosition;
		Vector2 size	= toObj.GetComponent<RectTransform>().sizeDelta;

		if ( m_ActiveMarker )
		{
			m_ActiveMarker.SetActive( true );
			m_ActiveMarker.GetComponent<RectTransform>().anchoredPosition	= pos;
			m_ActiveMarker.GetComponent<RectTransform>().sizeDelta			= size;
		}
	}

	/// <summary>
	/// Pressing the already selected button does nothing, which avoids destroying and
	/// re-instantiating the weapon graphics.
	/// </summary>
	public void WeaponSelectButtonPressed( int buttonIndex )
	{
		if ( m_SelectedWeaponIndex != buttonIndex )
		{
			SetSelectedWeapon( buttonIndex );
		}
	}

	/// <summary>
	/// Persists data before leaving for level select.
	/// </summary>
	public void BackButtonPressed()
	{
		PersistentDataManager.Save();

		FrontendManager.TransitionToScreen( FrontendManager.FEScreen.LevelSelect );
	}

	/// <summary>
	/// A price of 0, as returned when the selection maps to neither dictionary, starts no flow.
	/// </summary>
	public void WeaponPurchaseBuyButtonPressed()
	{
		int nextPriceBucks = GetSelectedWeaponPurchaseBucksPrice();

		if ( nextPriceBucks > 0 )
		{
			ShopManager.StartBucksSpendFlow( nextPriceBucks, OnBucksPurchaseFlowFinished );
		}
	}

	public void PersistentUpgradeButtonPressed( int index )
	{
		// index is a panel slot. It addresses the selected weapon's upgrade list in the same order
		// SetControlsToData used to fill UpgradePanel1, UpgradePanel2 and so on.
		PersistentUpgradeType	type	= GetPersistentUpgradesFromWeaponIndex()[index];

		int nextPriceBucks = PersistentDataManager.GetData().PersistentUpgradeGetCost( (int)type );

		if ( nextPriceBucks > 0 )
		{
			// Stored only when a flow actually starts; a cost of 0 or less leaves the previous
			// value in place.
			m_SelectedUpgrade = type;
			ShopManager.StartBucksSpendFlow( nextPriceBucks, OnBucksPersistentUpgradePurchaseFlowFinished );
		}
	}

	public void ConfirmationPanelOKPressed()
	{
	}

	public void ConfirmationPanelCancelPressed()
	{
	}

	/// <summary>
	/// Central selection path: it stores the index, rebuilds all controls, then moves the marker.
	/// For a negative index the marker is left untouched.
	/// </summary>
	protected void SetSelectedWeapon( int buttonIndex )
	{
		m_SelectedWeaponIndex = buttonIndex;

		SetControlsToData();

		if ( m_SelectedWeaponIndex >= 0 )
		{
			SetActiveMarker( m_WeaponButtons[m_SelectedWeaponIndex] );
		}
	}

	/// <summary>
	/// Picks the upgrade list from the GlobalDefines tables, indexing each by the matched type's
	/// int value. Returns null when the selection maps to neither dictionary.
	/// </summary>
	protected PersistentUpgradeType[] GetPersistentUpgradesFromWeaponIndex()
	{
		StructureType		skuStructure	= GetStructureTypeFromButtonIndex( m_SelectedWeaponIndex );
		StationAbilityType	skuAbility		= GetStationAbilityTypeFromButtonIndex( m_SelectedWeaponIndex );

		if ( skuStructure != StructureType.Unknown )
		{
			return GlobalDefines.STRUCTURE_PERSISTENT_UPGRADES[(int)skuStructure];
		}
		else if ( skuAbility != StationAbilityType.Unknown )
		{
			return GlobalDefines.STATION_ABILITY_PERSISTENT_UPGRADES[(int)skuAbility];
		}

		return null;
	}

	/// <summary>
	/// Rebuilds the screen from PersistentData in three passes: it picks which detail panel shows,
	/// refreshes every weapon button and badge, then fills whichever detail panel is active.
	/// </summary>
	protected void SetControlsToData()
	{
		PersistentData persistentData = PersistentDataManager.GetData();

		// WEAPON PANEL
		if ( m_SelectedWeaponIndex < 0 )
		{
			// No selection
			m_WeaponPurchasePanel.SetActive( false );
			m_WeaponUpgradePanel.SetActive( false );
		}
		else
		{
			// Purchase or Upgrade
			bool	bIsPurchased	= false;

			StructureType		skuStructure	= GetStructureTypeFromButtonIndex( m_SelectedWeaponIndex );
			StationAbilityType	skuAbility		= GetStationAbilityTypeFromButtonIndex( m_SelectedWeaponIndex );

			if ( skuStructure != StructureType.Unknown )
			{
				bIsPurchased = persistentData.StructureIsPurchased( skuStructure );
			}
			else if ( skuAbility != StationAbilityType.Unknown )
			{
				bIsPurchased = persistentData.StationAbilityIsPurchased( skuAbility );
			}
			else
			{
				Debug.Log( "Bad Selected Weapon!" );
			}

			// Exactly one panel shows: the purchase panel while the item is not yet bought, and
			// the upgrade panel once it is.
			m_WeaponPurchasePanel.SetActive( bIsPurchased == false );
			m_WeaponUpgradePanel.SetActive( bIsPurchased );
		}

		// Buttons
		for ( int i = 0; i < m_WeaponButtons.Length; ++i )
		{
			if ( m_WeaponButtons[i] != null )
			{
				StructureType		skuStructure	= GetStructureTypeFromButtonIndex( i );
				StationAbilityType	skuAbility		= GetStationAbilityTypeFromButtonIndex( i );

				if ( skuStructure != StructureType.Unknown )
				{
					// A button is clickable once its item is unlocked, and its badge shows while
					// the item can be bought.
					m_WeaponButtons[i].GetComponent<Button>().interactable	= persistentData.StructureIsUnlocked( skuStructure );

					if ( m_WeaponResearchBadges[i] )
					{
						m_WeaponResearchBadges[i].SetActive( persistentData.StructureIsPurchasable( skuStructure ) );
					}
				}
				else if ( skuAbility != StationAbilityType.Unknown )
				{
					m_WeaponButtons[i].GetComponent<Button>().interactable	= persistentData.StationAbilityIsUnlocked( skuAbility );

					if ( m_WeaponResearchBadges[i] )
					{
						m_WeaponResearchBadges[i].SetActive( persistentData.StationAbilityIsPurchasable( skuAbility ) );
					}
				}
				else
				{
					Debug.Log( "Unhandled weapon button index: " + i );
				}
			}
		}

		// Resolved again for the panel text. With no selection both are Unknown, but neither panel
		// is active then.
		StructureType		selStructure	= GetStructureTypeFromButtonIndex( m_SelectedWeaponIndex );
		StationAbilityType	selAbility		= GetStationAbilityTypeFromButtonIndex( m_SelectedWeaponIndex );

		// Purchase Panel
		if ( m_WeaponPurchasePanel.activeInHierarchy )
		{
			Text text;

			// Name text
			text = m_WeaponPurchasePanel.transform.Find( "titleBG/WeaponNameText" ).GetComponent<Text>();

			if ( text )
			{
				if ( selStructure != StructureType.Unknown )
				{
					text.text = TextDataManager.GetStructureNameText( selStructure );
				}
				else if ( selAbility != StationAbilityType.Unknown )
				{
					text.text = TextDataManager.GetStationAbilityNameText( selAbility );
				}
			}

			// Description
			text = m_WeaponPurchasePanel.transform.Find( "WeaponDescriptionText" ).GetComponent<Text>();

			if ( text )
			{
				if ( selStructure != StructureType.Unknown )
				{
					text.text = TextDataManager.GetStructureDescriptionText( selStructure );
				}
				else if ( selAbility != StationAbilityType.Unknown )
				{
					text.text = TextDataManager.GetStationAbilityDescriptionText( selAbility );
				}
			}

			// Price
			Button button = m_WeaponPurchasePanel.transform.Find( "BuyButton" ).GetComponent<Button>();
			if ( button )
			{
				text = button.GetComponentInChildren<Text>();

				if ( text )
				{
					// Appending string.Empty turns the int price into its text.
					text.text = GetSelectedWeaponPurchaseBucksPrice() + string.Empty;
				}
			}

			// Weapon graphic
			if ( m_PurchaseWeapon )
			{
				// Old graphics are cleared first; Destroy takes effect at the end of the frame, so
				// they remain until then.
				foreach (Transform child in m_PurchaseWeapon.transform)
				{
					Destroy(child.gameObject);
				}

				// The prefab path is built from the raw button index, so index 3 loads
				// FEWeapons/weapon3, and resource names must follow the EBayButtonIndex values.
				GameObject newWeaponFE = Instantiate( Resources.Load( "FEWeapons/weapon" + m_SelectedWeaponIndex ), m_PurchaseWeapon.transform.position, Quaternion.identity ) as GameObject;
				if ( newWeaponFE != null )
				{
					// Setting parent keeps the world position taken from the holder, and
					// localScale is then reset to one so the graphic scales with the holder.
					newWeaponFE.transform.parent		= m_PurchaseWeapon.transform;
					newWeaponFE.transform.localScale	= Vector3.one;
				}
			}
		}

		// Upgrade Panel
		if ( m_WeaponUpgradePanel.activeInHierarchy )
		{
			Text text;
			Transform panelTransform;

			// Name text
			text = m_WeaponUpgradePanel.transform.Find( "StatsFrame/Panel/WeaponNameText" ).GetComponent<Text>();

			if ( text )
			{
				if ( selStructure != StructureType.Unknown )
				{
					text.text = TextDataManager.GetStructureNameText( selStructure );
				}
				else if ( selAbility != StationAbilityType.Unknown )
				{
					text.text = TextDataManager.GetStationAbilityNameText( selAbility );
				}
			}

			// Description
			text = m_WeaponUpgradePanel.transform.Find( "StatsFrame/Panel/WeaponDescriptionText" ).GetComponent<Text>();

			if ( text )
			{
				if ( selStructure != StructureType.Unknown )
				{
					text.text = TextDataManager.GetStructureDescriptionText( selStructure );
				}
				else if ( selAbility != StationAbilityType.Unknown )
				{
					text.text = TextDataManager.GetStationAbilityDescriptionText( selAbility );
				}
			}

			// Weapon graphic
			if ( m_UpgradeWeapon )
			{
				foreach (Transform child in m_UpgradeWeapon.transform)
				{
					Destroy(child.gameObject);
				}

				GameObject newWeaponFE = Instantiate( Resources.Load( "FEWeapons/weapon" + m_SelectedWeaponIndex ), m_UpgradeWeapon.transform.position, Quaternion.identity ) as GameObject;
				if ( newWeaponFE != null )
				{
					newWeaponFE.transform.parent		= m_UpgradeWeapon.transform;
					newWeaponFE.transform.localScale	= Vector3.one;
				}
			}

			// Persistent upgrades
			PersistentUpgradeType[]	upgrades		= GetPersistentUpgradesFromWeaponIndex();

			for ( EBayPersistentUpgradePanelIndex persistentButtonIndex = EBayPersistentUpgradePanelIndex.Upgrade0; persistentButtonIndex < EBayPersistentUpgradePanelIndex.Max; ++persistentButtonIndex )
			{
				panelTransform = m_WeaponUpgradePanel.transform.Find("Upgrades/UpgradePanel" + ( (int)persistentButtonIndex + 1 ) );

				// Slots past the end of the list are hidden. With two upgrades, UpgradePanel1 and
				// UpgradePanel2 are filled and any later panel is hidden.
				if ( upgrades.Length > (int)persistentButtonIndex )
				{
					PersistentUpgradeType	upgradeType	= upgrades[(int)persistentButtonIndex];

					panelTransform.gameObject.SetActive( true );

					bool	bMaxLevel	= persistentData.PersistentUpgradeCanAddLevel( (int)upgradeType ) == false;

					Utils.UISetTextControl( panelTransform, "Name", TextDataManager.GetPersistentUpgradeNameText( upgradeType ) );
					// The effect is a fraction shown as a rounded percent, so 0.25 becomes 25%.
					Utils.UISetTextControl( panelTransform, "CurrentLevel", Mathf.Round( persistentData.PersistentUpgradeGetEffect( (int)upgradeType ) * 100 ) + "%" );

					if ( bMaxLevel )
					{
						Utils.UISetTextControl( panelTransform, "NextLevel", string.Empty );
					}
					else
					{
						// The preview adds one level's effect. With an effect of 0.25 and 0.05 per
						// level, this shows 30%.
						Utils.UISetTextControl( panelTransform, "NextLevel", Mathf.Round( ( persistentData.PersistentUpgradeGetEffect( (int)upgradeType ) + GlobalDefines.PERSISTENT_UPGRADE_EFFECT_PER_LEVEL[(int)upgradeType] ) * 100 ) + "%" );
					}

					// Shown as current level over the cap, such as 3/5.
					Utils.UISetTextControl( panelTransform, "NumUpgrades", persistentData.PersistentUpgradeGetLevel( (int)upgradeType ) + "/" + GlobalDefines.PERSISTENT_UPGRADE_LEVEL_MAX[(int)upgradeType] );
				
					// Both buttons must exist. The real button shows the next cost, and the other
					// button takes its place once no level can be added.
					if ( m_UpgradeButtons[(int)persistentButtonIndex] && m_UpgradeDummyButtons[(int)persistentButtonIndex] )
					{
						if ( bMaxLevel )
						{
							m_UpgradeDummyButtons[(int)persistentButtonIndex].SetActive( true );
							m_UpgradeButtons[(int)persistentButtonIndex].SetActive( false );
						}
						else
						{
							m_UpgradeButtons[(int)persistentButtonIndex].SetActive( true );
							m_UpgradeDummyButtons[(int)persistentButtonIndex].SetActive( false );

							Utils.UISetTextControl( m_UpgradeButtons[(int)persistentButtonIndex].transform, "Text", persistentData.PersistentUpgradeGetCost( (int)upgradeType ) + string.Empty );
						}
					}
				}
				else
				{
					panelTransform.gameObject.SetActive( false );
				}
			}

			// Called only when the upgrade panel was drawn.
			NavigationCanvas.Refresh();
		}
	}

	/// <summary>
	/// Any index not in the map, including -1, gives Unknown.
	/// </summary>
	protected StructureType GetStructureTypeFromButtonIndex( int buttonIndex )
	{
		StructureType	skuStruct;

		if ( STRUCTURE_WEAPON_DICTIONARY.TryGetValue( buttonIndex, out skuStruct ) )
		{
			return skuStruct;
		}

		return StructureType.Unknown;
	}

	protected StationAbilityType GetStationAbilityTypeFromButtonIndex( int buttonIndex )
	{
		StationAbilityType	skuAbility;

		if ( STATION_ABILITY_WEAPON_DICTIONARY.TryGetValue( buttonIndex, out skuAbility ) )
		{
			return skuAbility;
		}

		return StationAbilityType.Unknown;
	}

	/// <summary>
	/// Reverse lookup by a linear scan over the map. Returns -1 when the structure has no button.
	/// </summary>
	public static int GetEngineeringBayWeaponIndexFromStructureType( StructureType structure )
	{
		foreach( var pair in STRUCTURE_WEAPON_DICTIONARY )
		{
			if ( structure == pair.Value )
			{
				return pair.Key;
			}
		}
		
		return -1;
	}

	public static int GetEngineeringBayWeaponIndexFromStationAbilityType( StationAbilityType ability )
	{
		foreach( var pair in STATION_ABILITY_WEAPON_DICTIONARY )
		{
			if ( ability == pair.Value )
			{
				return pair.Key;
			}
		}
		
		return -1;
	}

	/// <summary>
	/// Reads the purchase cost from the GlobalDefines tables, indexed by the type's int value.
	/// Returns 0 when the selection maps to nothing, which WeaponPurchaseBuyButtonPressed treats as
	/// not for sale.
	/// </summary>
	protected int GetSelectedWeaponPurchaseBucksPrice()
	{
		StructureType		skuStructure	= GetStructureTypeFromButtonIndex( m_SelectedWeaponIndex );
		StationAbilityType	skuAbility		= GetStationAbilityTypeFromButtonIndex( m_SelectedWeaponIndex );

		if ( skuStructure != StructureType.Unknown )
		{
			return GlobalDefines.STRUCTURE_PURCHASE_BUCKS_COST[(int)skuStructure];
		}
		else if ( skuAbility != StationAbilityType.Unknown )
		{
			return GlobalDefines.STATION_ABILITY_PURCHASE_BUCKS_COST[(int)skuAbility];
		}

		return 0;
	}

	/// <summary>
	/// Runs when the bucks flow ends, and nothing changes on failure. On success the item is marked
	/// purchased, logged, saved, and the controls are redrawn from the updated data.
	/// </summary>
	private void OnBucksPurchaseFlowFinished( bool bSuccess )
	{
		if ( bSuccess )
		{
			PersistentData	persistentData	= PersistentDataManager.GetData();

			StructureType		weapon	= GetStructureTypeFromButtonIndex( m_SelectedWeaponIndex );
			StationAbilityType	ability	= GetStationAbilityTypeFromButtonIndex( m_SelectedWeaponIndex );
			if ( weapon != StructureType.Unknown )
			{
				persistentData.StructureSetPurchased( weapon );
			}
			else if ( ability != StationAbilityType.Unknown )
			{
				persistentData.StationAbilitySetPurchased( ability );
			}

			// Both values are passed; the one that did not match is Unknown.
			MetricsManager.WeaponPurchaseEvent( weapon, ability );

			PersistentDataManager.Save();

			SetControlsToData();
		}
	}

	private void OnBucksPersistentUpgradePurchaseFlowFinished( bool bSuccess )
	{
		if ( bSuccess )
		{
			PersistentData	persistentData	= PersistentDataManager.GetData();

			// Adds one level to the upgrade chosen in PersistentUpgradeButtonPressed.
			persistentData.PersistentUpgradeAddLevel( (int)m_SelectedUpgrade );

			PersistentDataManager.Save();

			// The level is read after the add, so the event reports the new level.
			MetricsManager.WeaponPersistentUpgradeEvent( m_SelectedUpgrade, persistentData.PersistentUpgradeGetLevel( (int)m_SelectedUpgrade ) );

			SetControlsToData();
		}
	}
}

/*
 * Drives the shop screen: buying gem packs through the in-app purchase flow, selling gems for
 * space bucks, buying campaign 1, and filling labels from saved data. Each path ends in
 * UpdateControlsToData, which runs on enable, after a sale and from the purchase-flow callbacks,
 * so labels show current prices, campaign ownership and server bonuses.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopMainPanel : MonoBehaviour 
{
	public Text[] m_GemPackSizes;
	public Text[] m_GemPackPrices;
	public Text[] m_GemPackBonuses;
	public Text m_CampaignPrice;
	public GameObject m_BuyCampaignPanel;
	public GameObject [] m_ServerBonusPanels;
	
	/// <summary>
	/// Gems removed per sell button; each gem pays 10 space bucks, so button 2 trades 100 gems for
	/// 1000 bucks.
	/// </summary>
	protected int[] GEM_SELL_PACK_SIZE = { 1, 10, 100 };
	

	void Awake () 
	{
	}
	
	// Use this for initialization
	void Start () 
	{	
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void OnEnable()
	{
		UpdateControlsToData();
	}
	
	public void ClickedBackBtn()
	{
		PersistentDataManager.Save();
		ShopManager.ShopClose();
    }
	
	public void ClickedBuyGems(int packIndex)
	{
		if(packIndex >= 0 && packIndex < IAPProductDefinitions.SpaceGemGetNumPacks())
		{
			MetricsManager.ShopBuyGemsClickedEvent(packIndex);
			// Button indices are 0-based while product names are 1-based, so index 0 buys
			// SpaceGemsPack1.
			ShopManager.StartIAPPurchaseFlow("SpaceGemsPack" + (packIndex+1), OnShopIAPPurchaseFlowFinished);
		}
		else
		{
			Debug.Log("Gem Buy Pack Index out of range!");
		}
		
    }
	
	public void ClickedSellGems(int packIndex)
	{
		if(packIndex < GEM_SELL_PACK_SIZE.Length)
		{
			PersistentData thePersistentData = PersistentDataManager.GetData();
			// Bucks are added and the data saved only when SpaceGemsRemove returns true.
			if(thePersistentData.SpaceGemsRemove(GEM_SELL_PACK_SIZE[packIndex]))
			{
				MetricsManager.ShopSellGemsClickedEvent(packIndex);
				thePersistentData.SpaceBucksAdd(GEM_SELL_PACK_SIZE[packIndex] * 10);
				PersistentDataManager.Save();
				UpdateControlsToData();
			}
		}
		else
		{
			Debug.Log("Gem Sell Pack Index out of range!");
		}
	}
	
	public void ClickedBuyCampaignButton()
	{
		MetricsManager.ShopBuyCampaignClickedEvent(1);
		ShopManager.StartBuyCampaignFlow(OnShopCampaignPurchaseFlowFinished);
    }
	
	
	private void OnShopIAPPurchaseFlowFinished(string productName, bool bSuccess)
	{
		UpdateControlsToData();
	}
	
	private void OnShopCampaignPurchaseFlowFinished(bool bSuccess)
	{
		UpdateControlsToData();
	}
	
	protected void UpdateControlsToData()
	{
		PersistentData thePersistentData = PersistentDataManager.GetData();
                            
		if(m_BuyCampaignPanel)
		{
            // The campaign offer hides once campaign 1 is owned.
            m_BuyCampaignPanel.SetActive(thePersistentData.CampaignIsPurchased(1) == false);
		}
		
		for(int i = 0 ; i < IAPProductDefinitions.SpaceGemGetNumPacks() ; i++)
		{
			// Label arrays shorter than the pack count, or with empty slots, are skipped rather
			// than indexed.
			if(i < m_GemPackSizes.Length && m_GemPackSizes[i] != null)
			{
				m_GemPackSizes[i].text = "<color=#FFDF54FF><b>" + IAPProductDefinitions.SpaceGemGetPackSize("SpaceGemsPack" + (i+1)).ToString() + "</b></color> Gems";
			}
			
			if(i < m_GemPackPrices.Length && m_GemPackPrices[i] != null)
			{
				m_GemPackPrices[i].text = IAPManager.GetProductPriceString("SpaceGemsPack" + (i+1).ToString());
			}
		}
		
		if(m_CampaignPrice)
		{
            m_CampaignPrice.text = IAPManager.GetProductPriceString("Campaign1");
		}
		
		// Bonus panels follow their own array length; panel i shows only when pack i+1 has a
		// positive bonus, and its text is left unchanged while hidden.
		for(int i = 0 ; i < m_ServerBonusPanels.Length ; i++)
		{
			int bonusPercent = IAPProductDefinitions.SpaceGemGetCurrentBonusPercent(i+1);
			if(m_ServerBonusPanels[i] != null && i < m_GemPackBonuses.Length && m_GemPackBonuses[i] != null)
			{	
					m_ServerBonusPanels[i].SetActive(bonusPercent > 0);
					if(bonusPercent > 0)
					{
						m_GemPackBonuses[i].text = "<b>+" + bonusPercent.ToString() + "%</b>\nBonus!";
					}
			}
		}
		
		NavigationCanvas.Refresh();
	}
	
}

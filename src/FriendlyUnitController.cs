using UnityEngine;

/// <summary>
/// Base of the player's units. m_TetherObject is the object the unit belongs to and returns to; the scene or launcher sets it.
/// </summary>
public abstract class FriendlyUnitController : ObjectController
{
	public enum State { Active, Recharging, Launching, Returning }

	public GameObject			m_TetherObject;

	protected State				m_State;
	protected Health			m_Health;
	protected Weapon			m_MainWeapon;
	protected Targeting[]		m_Targetings;
	protected Targeting			m_MainTargeting;
	protected MovementController m_MV;
	protected bool				m_IsTargetable;

	public virtual void Start()
	{
		m_Health		= GetComponent<Health>();
		m_MainWeapon	= GetComponent<Weapon>();
		m_Targetings	= GetComponents<Targeting>();
		m_MainTargeting	= (Targeting)Utils.GetMultiComponentWithGroupID( m_Targetings, (int)Utils.COMPONENT_GROUP.BASIC );
		m_MV			= GetComponent<MovementController>();
	}

	public virtual void Update() {}

	protected virtual void SetState( State newState )
	{
		m_State = newState;
	}

	public abstract FriendlyUnitType GetFriendlyUnitType();
}

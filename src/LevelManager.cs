using UnityEngine;

/// <summary>
/// Runs the Level scene's state: Loading until it starts, then Active.
/// </summary>
public class LevelManager : MonoBehaviour
{
	public enum LevelState { Loading, Active, Victory, Failure, Abandoned }

	protected LevelState	m_State		= LevelState.Loading;

	protected static LevelManager m_Instance = null;

	void Awake()
	{
		m_Instance = this;
	}

	void Start()
	{
		m_State = LevelState.Active;
	}

	// Loading when no manager exists, or once it has been destroyed.
	public static LevelState GetLevelState()
	{
		return m_Instance ? m_Instance.m_State : LevelState.Loading;
	}

	public static bool IsPrologue()
	{
		PersistentData data = PersistentDataManager.GetData();
		return data.SelectedCampaignGet() == CampaignData.PROLOGUE_CAMPAIGN && data.SelectedLevelGet() == CampaignData.PROLOGUE_LEVEL;
	}
}

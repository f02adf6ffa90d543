/*
 * Shows the timed reward's countdown and claim button, refreshing both from TimedRewardManager on
 * enable and in every frame. Awake registers the instance and hides it, and the static SetActive
 * shows or hides it from other code.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TimedRewardCanvas : MonoBehaviour
{
	public Text		m_StatusText;
	public Button	m_ClaimButton;

	protected static TimedRewardCanvas m_Instance = null;

	void Awake()
	{
		m_Instance = this;
		SetActive(false);
	}

	void OnEnable()
	{
		SetControlsToData();
	}

	void Update()
	{
		SetControlsToData();
	}

	public static void SetActive(bool bActive)
	{
		if(m_Instance)
		{
			m_Instance.gameObject.SetActive(bActive);
		}
	}

	public void ClaimButtonPressed()
	{
		if(TimedRewardManager.IsRewardReadyToClaim())
		{
			TimedRewardManager.ClaimReward();
			NavigationCanvas.Refresh();
			SetControlsToData();
		}
	}

	public void BackButtonPressed()
	{
		SetActive(false);
	}

	protected void SetControlsToData()
	{
		bool bReady = TimedRewardManager.IsRewardReadyToClaim();
		if(m_StatusText)
		{
			// The hh format shows only the hours part, so 90000 seconds (one day and one hour)
			// displays as 01:00:00.
			m_StatusText.text = bReady ? "Reward ready!" : "Next reward in " + TimeSpan.FromSeconds(TimedRewardManager.GetSecondsUntilReady()).ToString(@"hh\:mm\:ss");
		}
		if(m_ClaimButton)
		{
			m_ClaimButton.interactable = bReady;
		}
	}
}

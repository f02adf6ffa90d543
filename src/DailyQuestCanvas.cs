/*
 * Shows up to three daily-quest panels filled from DailyQuestManager, lets the player claim
 * rewards or cancel quests, and saves through PersistentDataManager. Awake stores a static single
 * instance, caches each panel's child controls by path and hides the canvas. Static methods let
 * other code reveal the canvas when quests are new, complete or have progressed. OnEnable, the
 * animation-finished callback and the button handlers all call SetControlsToData to rebuild the
 * panels from current quest data.
 */
using UnityEngine;
using UnityEngine.UI;


public class DailyQuestCanvas : MonoBehaviour
{
	public GameObject m_NoQuestsMessage;
	/// <summary>
	/// Each panel needs ClaimBtn, CancelBtn, titleBG/Name and the panelBG text children that Awake
	/// looks up. The parallel arrays below are sized 3 and indexed by panel.
	/// </summary>
	public GameObject[] m_QuestPanels = new GameObject[3];

	protected GameObject[] m_QuestClaimButtons = new GameObject[3];
	protected GameObject[] m_QuestCancelButtons = new GameObject[3];
	protected Text[] m_QuestName = new Text[3];
	protected Text[] m_QuestDesc = new Text[3];
	protected Text[] m_QuestReward = new Text[3];
	protected Text[] m_QuestProgress = new Text[3];

	/// <summary>
	/// Set in Awake, so the last instance to wake wins. The static methods do nothing while it is
	/// null.
	/// </summary>
	protected static DailyQuestCanvas m_Instance = null;


	void Awake()
	{
		m_Instance = this;

		int i;
		for (i = 0; i < m_QuestPanels.Length; i++)
		{
			m_QuestClaimButtons[i] = m_QuestPanels[i].transform.Find("ClaimBtn").gameObject;
			m_QuestCancelButtons[i] = m_QuestPanels[i].transform.Find("CancelBtn").gameObject;
			m_QuestName[i] = m_QuestPanels[i].transform.Find("titleBG/Name").gameObject.GetComponent<Text>();
			m_QuestDesc[i] = m_QuestPanels[i].transform.Find("panelBG/Description").gameObject.GetComponent<Text>();
			m_QuestReward[i] = m_QuestPanels[i].transform.Find("panelBG/RewardBlock/Reward").gameObject.GetComponent<Text>();
			m_QuestProgress[i] = m_QuestPanels[i].transform.Find("panelBG/ProgressBlock/Progress").gameObject.GetComponent<Text>();
		}

		AnimationEventHandler animEvent = GetComponent<AnimationEventHandler>();
		if (animEvent)
		{
			animEvent.RegisterForFinishedEvent(AnimFinished);
		}

		// The canvas starts hidden until a static check finds something to show.
		SetActive(false);
	}

	void Start()
	{
	}

	void OnEnable()
	{
		DailyQuestManager.ResetQuestProgressMonitor();
		SetControlsToData();
	}

	void Update()
	{
	}


	public void BackButtonPressed()
	{
		SetActive(false);
	}

	public void ClaimButtonPressed(int index)
	{
		DailyQuest quest = DailyQuestManager.GetQuest(index);
		if (quest != null && quest.IsComplete())
		{				
			// A reward of zero or less leaves the data unsaved and the panels unrefreshed.
			int reward = quest.CollectReward();
			if (reward > 0)
			{
				PersistentDataManager.GetData().SpaceBucksAdd(reward);
				PersistentDataManager.Save();

				SetControlsToData();
				NavigationCanvas.Refresh();
			}
		}
	}

	public void CancelButtonPressed(int index)
	{
		if (DailyQuestManager.CancelQuest(index))
		{
			PersistentDataManager.Save();

			// This panel is hidden first, then SetControlsToData re-decides every panel's
			// visibility from the new quest count.
			m_QuestPanels[index].SetActive(false);
			SetControlsToData();

		}
	}

	public void AnimFinished()
	{
		SetControlsToData();
	}


	public static void SetActive(bool bActive)
	{
		if (m_Instance)
		{
			m_Instance.gameObject.SetActive(bActive);
		}
	}

	public static void CheckForNewQuests()
	{
		if (DailyQuestManager.CheckForNewQuests())
		{
			SetActive(true);
		}

		PersistentDataManager.Save();
	}

	public static void IssueFirstQuest()
	{
		if (DailyQuestManager.IssueFirstQuest())
		{
			SetActive(true);
		}

		PersistentDataManager.Save();
	}

	public static void CheckForCompletedOrUpdatedQuests()
	{
		if ((DailyQuestManager.GetNumCompleteQuests() > 0) || DailyQuestManager.HaveQuestsProgressed())
		{
			SetActive(true);
		}
	}


	protected void SetControlsToData()
	{
		// Panels show for indexes below active plus complete quests. For example, 1 active and 1
		// complete shows panels 0 and 1 and hides panel 2.
		int numActiveQuests = DailyQuestManager.GetNumActiveQuests() + DailyQuestManager.GetNumCompleteQuests();

		bool cancelAvailable = DailyQuestManager.IsCancelAvailable();

		int i;
		for (i = 0; i < m_QuestPanels.Length; i++)
		{
			if (m_QuestPanels[i] != null)
			{
				bool active = (numActiveQuests > i);

				m_QuestPanels[i].SetActive(active);

				if (active)
				{
					DailyQuest quest = DailyQuestManager.GetQuest(i);
					if (quest != null)
					{ 
						m_QuestName[i].text = TextDataManager.GetDailyQuestNameText(quest.GetQuestType());
						// The reward amount comes from casting the quest type to an index into
						// DAILY_QUEST_REWARD.
						m_QuestReward[i].text = "<color=#FFDF54FF><b>" + GlobalDefines.DAILY_QUEST_REWARD[(int)quest.GetQuestType()] + "</b></color> Bucks";		
						m_QuestDesc[i].text = TextDataManager.GetDailyQuestDescriptionText(quest.GetQuestType());

						if (quest.IsComplete())
						{
							m_QuestProgress[i].text = "Complete";
						}
						else
						{
							m_QuestProgress[i].text = "<color=#FFDF54FF><b>" + quest.GetProgress() + "</b></color> / <color=#FFDF54FF><b>" + quest.GetProgressTarget() + "</b></color>";
						}

						m_QuestClaimButtons[i].SetActive(quest.IsComplete());
						// Cancel shows only when the manager allows it and the quest is still
						// active, and claim shows only when the quest is complete.
						m_QuestCancelButtons[i].SetActive(cancelAvailable && quest.IsActive());
					}
                }
			}
		}

		if (m_NoQuestsMessage)
		{
			// Display message panel
			m_NoQuestsMessage.SetActive(numActiveQuests == 0);
		}
	}
}

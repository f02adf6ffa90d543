/*
 * Drives the front-end navigation bar. A singleton set in Awake backs static helpers that let
 * other code show or hide the canvas or its nav panel, overwrite the currency labels, and refresh
 * counters. Each button handler closes the other overlays (shop, quests, timed reward, level
 * select, engineering bay) before opening its own, moves the active marker and asks
 * FrontendManager for a screen transition. SetControlsToData reads PersistentData each time the
 * object is enabled or refreshed to set badge counts, button visibility and currency text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

//---------------------------------------

public class NavigationCanvas : MonoBehaviour
{
    // data
    public GameObject m_TimedRewardBadge;
    public GameObject m_TimedRewardButton;
    public GameObject m_DailyQuestButton;
    public GameObject m_ShopButton;
    public GameObject m_StarMapButton;
    public GameObject m_EngineeringButton;
    public GameObject m_NavPanel;
    public Text m_BucksAmountText;
    public Text m_GemsAmountText;
    public GameObject m_ActiveMarker;

    //state
    protected static NavigationCanvas m_Instance = null;

    //---------------------------------------
    // Use this for initialization
    void Awake()
    {
        m_Instance = this;
    }
    void Start()
    {
    }

    //---------------------------------------
    // Update is called once per frame
    void Update()
    {
    }

    //---------------------------------------
    void OnEnable()
    {
        // Runs every time the object becomes active, including after SetActive(true), so the
        // counts shown are re-read rather than left stale.
        SetControlsToData();
    }

    //---------------------------------------
    void OnDisable()
    {
    }

    //---------------------------------------
    public static void SetActive(bool bActive)
    {
        if (m_Instance)
        {
            m_Instance.gameObject.SetActive(bActive);
        }
    }

    //---------------------------------------
    public static void SetNavBarActive(bool bActive)
    {
        m_Instance.m_NavPanel.SetActive(bActive);
    }

    //---------------------------------------
    public static void ForceBucksAmount(int value)
    {
        // Only the label changes; stored data does not, so the next SetControlsToData replaces
        // this value with SpaceBucksGet.
        m_Instance.m_BucksAmountText.text = value.ToString();
    }

    //---------------------------------------
    public static void ForceGemsAmount(int value)
    {
        m_Instance.m_GemsAmountText.text = value.ToString();
    }

    //---------------------------------------
    protected void SetActiveMarker(GameObject toObj)
    {
        // Copies only anchoredPosition, so the marker lands over the button only when both share
        // the same parent layout; both objects need a RectTransform.
        Vector2 targetPos = toObj.GetComponent<RectTransform>().anchoredPosition;
        m_ActiveMarker.GetComponent<RectTransform>().anchoredPosition = targetPos;
    }

    //---------------------------------------
    public void ClickedEngineeringBayBtn()
    {
        DailyQuestCanvas.SetActive(false);
        TimedRewardCanvas.SetActive(false);
		ShopManager.ShopClose();
		LevelSelectCanvas.SetActive (false);

        SetActiveMarker(m_EngineeringButton);
        FrontendManager.TransitionToScreen(FrontendManager.FEScreen.EngineeringBay);

    }

    //---------------------------------------
    public void ClickedShopBtn()
    {
        DailyQuestCanvas.SetActive(false);
        TimedRewardCanvas.SetActive(false);
        ShopManager.ShopOpen();
    }

    //---------------------------------------
    public void ClickedQuestsBtn()
    {
        ShopManager.ShopClose();
        TimedRewardCanvas.SetActive(false);
        DailyQuestCanvas.SetActive(true);
    }

    //---------------------------------------
    public void ClickedTimedRewardBtn()
    {
        ShopManager.ShopClose();
        DailyQuestCanvas.SetActive(false);
        TimedRewardCanvas.SetActive(true);
    }

    //---------------------------------------
    public void ClickedLevelSelectBtn()
    {
        ShopManager.ShopClose();
        EngineeringBayCanvas.SetActive(false);
        DailyQuestCanvas.SetActive(false);
        TimedRewardCanvas.SetActive(false);

        SetActiveMarker(m_StarMapButton);
        FrontendManager.TransitionToScreen(FrontendManager.FEScreen.LevelSelect);

    }

    //---------------------------------------
    public void ClickedBackBtn()
    {
        ShopManager.ShopClose();
        EngineeringBayCanvas.SetActive(false);
        DailyQuestCanvas.SetActive(false);
        TimedRewardCanvas.SetActive(false);
        LevelSelectCanvas.SetActive(false);

        FrontendManager.TransitionToScreen(FrontendManager.FEScreen.MainMenu);
    }

    //---------------------------------------
    public static void Refresh()
    {
        if (m_Instance)
        {
            m_Instance.SetControlsToData();
        }
    }

    protected void SetControlsToData()
    {
		PersistentData data = PersistentDataManager.GetData();

        // Engineering bay
        {
            // Found by path under this object; if the badge or its Text child is missing, the
            // whole badge step is skipped.
            Transform badgeTransform = transform.Find("Panel/EngineeringBayBadge");
            if (badgeTransform != null)
            {
                Text badgeText = badgeTransform.GetComponentInChildren<Text>();
                if (badgeText != null)
                {
                    // For example, 2 purchasable structures plus 1 ability shows "3"; a total of
                    // zero or less hides the badge.
                    int numToBuy = data.StructureGetNumPurchasable() + data.StationAbilityGetNumPurchasable();
                    if (numToBuy <= 0)
                    {
                        badgeTransform.gameObject.SetActive(false);
                    }
                    else
                    {
                        badgeTransform.gameObject.SetActive(true);
                        badgeText.text = numToBuy.ToString();
                    }
                }
            }
        }

        if (m_TimedRewardBadge)
        {
            m_TimedRewardBadge.SetActive(TimedRewardManager.IsRewardReadyToClaim());
        }

        // These two buttons are not null-checked, so both fields must be assigned.
        m_TimedRewardButton.SetActive(TimedRewardManager.IsRewardActive());

        m_DailyQuestButton.SetActive(data.DailyQuestSystemIsActive());

        // Both labels must be assigned, otherwise neither is updated.
        if (m_BucksAmountText && m_GemsAmountText)
        {
            m_BucksAmountText.text = data.SpaceBucksGet().ToString();
            m_GemsAmountText.text = data.SpaceGemsGet().ToString();
        }
    }


}

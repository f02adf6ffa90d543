/*
 * Drives the shop's UI flows through static calls on the one instance that Awake stores, so every
 * static method needs a ShopManager to have woken first. Each Start call saves the caller's
 * delegate and shows a panel, and the matching Send…CompleteCB call later passes the result to
 * that delegate; the bucks and IAP versions refresh the navigation canvas first. For in-app
 * purchases this instance is handed to IAPManager as the callback target. IAPPurchaseFinished then
 * grants gems or the campaign, saves, and sets the progress panel's text, but the caller's
 * delegate still waits for SendIAPFlowCompleteCB.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour, IIAPPurchaseCallback
{
	public const int AD_REWARD_AMOUNT	= 100;
	public const int BUY_LEVEL_AMOUNT	= 500;

	public delegate void OnShopIAPPurchaseFlowFinished(string productName, bool bSuccess);
	public delegate void OnShopCampaignPurchaseFlowFinished(bool bSuccess);
	public delegate void OnShopBucksSpendFlowFinished(bool bSuccess);

	public ShopMainPanel			m_MainPanel;
	public ShopConfirmationPanel	m_ConfirmationPanel;
	public ShopIAPProgressPanel		m_IAPProgressPanel;
	public ShopBuyCampaignPanel		m_BuyCampaignPanel;

	protected OnShopIAPPurchaseFlowFinished			m_IAPCallback;
	protected OnShopCampaignPurchaseFlowFinished	m_CampaignCallback;
	protected OnShopBucksSpendFlowFinished			m_BucksCallback;

	/// <summary>
	/// Holds the instance from the most recent Awake, so a later ShopManager replaces an earlier
	/// one.
	/// </summary>
	protected static ShopManager m_Instance = null;

	void Awake()
	{
		m_Instance = this;
	}

	public static void ShopOpen()
	{
		m_Instance.m_MainPanel.gameObject.SetActive(true);
	}

	public static void ShopClose()
	{
		m_Instance.m_MainPanel.gameObject.SetActive(false);
		m_Instance.m_ConfirmationPanel.gameObject.SetActive(false);
		m_Instance.m_IAPProgressPanel.gameObject.SetActive(false);
		m_Instance.m_BuyCampaignPanel.gameObject.SetActive(false);
	}

	public static void StartBucksSpendFlow(int bucks, OnShopBucksSpendFlowFinished cb)
	{
		// Each flow holds only one delegate. A second Start call before completion replaces the
		// first delegate, which then never receives a result.
		m_Instance.m_BucksCallback = cb;
		m_Instance.m_ConfirmationPanel.SetBucks(bucks);
		m_Instance.m_ConfirmationPanel.gameObject.SetActive(true);
	}

	public static void SendBucksSpendFlowCompleteCB(bool bSuccess)
	{
		NavigationCanvas.Refresh();
		if(m_Instance.m_BucksCallback != null)
			m_Instance.m_BucksCallback(bSuccess);
	}

	public static void StartIAPPurchaseFlow(string productName, OnShopIAPPurchaseFlowFinished cb)
	{
		m_Instance.m_IAPCallback = cb;
		m_Instance.m_IAPProgressPanel.SetText("Contacting store...", false);
		m_Instance.m_IAPProgressPanel.gameObject.SetActive(true);
		IAPManager.PurchaseProduct(productName, m_Instance);
	}

	public void IAPPurchaseFinished(string productName, bool bSuccess)
	{
		if(bSuccess)
		{
			PersistentData data = PersistentDataManager.GetData();
			int packIndex = IAPProductDefinitions.SpaceGemGetPackIndexFromProduct(productName);
			// Gem products give a pack index above 0, and other products fall through to the name
			// check. A successful product that matches neither grants nothing, but the data is
			// still saved.
			if(packIndex > 0)
			{
				data.SpaceGemsAdd(IAPProductDefinitions.SpaceGemGetPackSize(productName));
				MetricsManager.IAPGemPurchaseCompleteEvent(packIndex);
			}
			else if(productName == "Campaign1")
			{
				data.CampaignSetPurchased(1);
				MetricsManager.IAPBuyCampaignCompleteEvent(1);
			}
			PersistentDataManager.Save();
		}

		m_IAPProgressPanel.SetProductName(productName);
		m_IAPProgressPanel.SetSuccess(bSuccess);
		m_IAPProgressPanel.SetText(bSuccess ? "Purchase complete!" : "Purchase failed.", true);
	}

	public static void SendIAPFlowCompleteCB(string productName, bool bSuccess)
	{
		NavigationCanvas.Refresh();
		if(m_Instance.m_IAPCallback != null)
			m_Instance.m_IAPCallback(productName, bSuccess);
	}

	public static void StartBuyCampaignFlow(OnShopCampaignPurchaseFlowFinished cb)
	{
		m_Instance.m_CampaignCallback = cb;
		m_Instance.m_BuyCampaignPanel.gameObject.SetActive(true);
	}

	public static void SendCampaignFlowCompleteCB(bool bSuccess)
	{
		if(m_Instance.m_CampaignCallback != null)
			m_Instance.m_CampaignCallback(bSuccess);
	}
}

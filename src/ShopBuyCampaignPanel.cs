/*
 * Confirms the purchase of the "Campaign1" product. When enabled, the panel shows the store price
 * on its button. Both buttons hide the panel; Buy also starts the purchase flow, and the flow's
 * result is relayed to ShopManager.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShopBuyCampaignPanel : MonoBehaviour
{
	public Text	m_BuyCampaignButtonText;

	void OnEnable()
	{
		if(m_BuyCampaignButtonText)
		{
			m_BuyCampaignButtonText.text = "Buy " + IAPManager.GetProductPriceString("Campaign1");
		}
	}

	public void BuyBtnPressed()
	{
		gameObject.SetActive(false);
		ShopManager.StartIAPPurchaseFlow("Campaign1", OnShopIAPPurchaseFlowFinished);
	}
	
	public void NoBtnPressed()
	{
		gameObject.SetActive(false);
	}
	
	void OnShopIAPPurchaseFlowFinished(string productName, bool bSuccess)
	{
		gameObject.SetActive(false);
		ShopManager.SendCampaignFlowCompleteCB(bSuccess);
	}	
}

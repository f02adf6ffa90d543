/*
 * Asks the player to confirm spending bucks. SetBucks stores the amount and fills in the prompt.
 * OK then tries to remove that amount from persistent data and reports whether the removal
 * succeeded, while Cancel reports false.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShopConfirmationPanel : MonoBehaviour
{
	public Text	m_ConfirmationText;
	private int m_BucksToSpend;

	public void SetBucks(int bucks)
	{
		m_BucksToSpend = bucks;

		m_ConfirmationText.text = "Are you sure you want to spend <color=#FFDF54FF><b>" + bucks.ToString() + "</b></color> bucks?";
	}

	public void OKPressed()
	{
		gameObject.SetActive(false);

		PersistentData data = PersistentDataManager.GetData();
		
		ShopManager.SendBucksSpendFlowCompleteCB(data.SpaceBucksRemove(m_BucksToSpend));
	}
	

	public void CancelPressed()
	{
		gameObject.SetActive(false);
		
		ShopManager.SendBucksSpendFlowCompleteCB(false);
	}
}

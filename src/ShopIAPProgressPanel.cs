/*
 * Shows a purchase-progress message with an optional OK button; pressing OK hides the panel and
 * reports the stored product name and result to ShopManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopIAPProgressPanel : MonoBehaviour 
{
	public Text m_ProgressMessageText;
	public Button m_OKButton;

	/// <summary>
	/// Stays false unless SetSuccess is called, so OK reports failure by default.
	/// </summary>
	protected bool m_bSuccess = false;
	protected string m_ProductName = null;

	void Awake () {	
	
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}
	
	public void SetSuccess(bool bSuccess)
	{
		m_bSuccess = bSuccess;
	}
	
	public void SetProductName(string productName)
	{
		m_ProductName = productName;
	}

	public void SetText(string text, bool okButtonActive)
	{
		if(m_ProgressMessageText)
			m_ProgressMessageText.text = text;

		if(m_OKButton)
		 	m_OKButton.gameObject.SetActive(okButtonActive);
	}
	
	public void OKButtonClicked()
	{
		gameObject.SetActive(false);
		ShopManager.SendIAPFlowCompleteCB(m_ProductName, m_bSuccess);
	}
	
		
}

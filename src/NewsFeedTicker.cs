using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Puts the server news into the Text beside it.
/// </summary>
public class NewsFeedTicker : MonoBehaviour
{
	public void SetText(string text)
	{
		GetComponent<Text>().text = text;
	}
}

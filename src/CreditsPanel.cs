/*
 * Scrolls its UI rect upward each frame and snaps it back below once it passes a height limit.
 */
using UnityEngine;

public class CreditsPanel : MonoBehaviour
{
	public float scrollSpeed;


	private RectTransform messageRect;
	private Vector2 messagePos;
	private float messageRect_originHeight;
	private float messageTime;

	void Start()
	{
		messageTime = 0.0f;
		messageRect = GetComponent<RectTransform>();
		messageRect_originHeight = 544;
	}


	// Update is called once per frame
	void Update()
	{
		// The limit is 544 * 1.75 = 952; reaching it moves the rect to y = -1280 and zeroes the
		// timer.
		if (messageRect.anchoredPosition.y >= messageRect_originHeight * 1.75f)
		{
			messageRect.anchoredPosition = new Vector2(0.0f, -1280.0f);
			messageTime = 0.0f;
		}
		else
		{
			messageTime += Time.deltaTime;
			messagePos = RectTransformUtility.WorldToScreenPoint(null, messageRect.position);
			messageRect.anchoredPosition = new Vector2(0.0f, messagePos.y + messageTime * scrollSpeed);
		}
	}
}

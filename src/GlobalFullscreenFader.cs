/*
 * Fades one full screen Image from its current colour to a target over a set time, then calls an
 * optional callback once. Only one fade runs at a time. StartFade replaces any running fade and
 * its callback. SetScreenColor stops a fade without calling its callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades a full screen Image between colours.
/// </summary>
public class GlobalFullscreenFader : MonoBehaviour
{
	public Image	m_Image;

	protected Color		m_FromColor;
	protected Color		m_ToColor;
	protected float		m_FadeTime		= 0.0f;
	protected float		m_FadeTimer		= 0.0f;
	protected Action	m_FadeDone		= null;
	protected bool		m_bFading		= false;

	protected static GlobalFullscreenFader m_Instance = null;

	void Awake()
	{
		m_Instance = this;
	}

	void Update()
	{
		if(m_bFading)
		{
			m_FadeTimer += Time.deltaTime;
			// A time of zero or less finishes on the first frame. For example, a time of 2 with
			// the timer at 0.5 gives t of 0.25.
			float t = m_FadeTime > 0.0f ? Mathf.Clamp01(m_FadeTimer / m_FadeTime) : 1.0f;
			m_Image.color = Color.Lerp(m_FromColor, m_ToColor, t);
			if(t >= 1.0f)
			{
				// Cleared before the callback runs, so the callback may start a new fade that
				// stays active.
				m_bFading = false;
				if(m_FadeDone != null)
					m_FadeDone();
			}
		}
	}

	public static void SetScreenColor(Color color)
	{
		m_Instance.m_bFading = false;
		m_Instance.m_Image.color = color;
	}

	public static void StartFade(Color toColor, float seconds, Action done)
	{
		// Starts from whatever colour is shown now, so an interrupted fade continues from its
		// current colour.
		m_Instance.m_FromColor	= m_Instance.m_Image.color;
		m_Instance.m_ToColor	= toColor;
		m_Instance.m_FadeTime	= seconds;
		m_Instance.m_FadeTimer	= 0.0f;
		m_Instance.m_FadeDone	= done;
		m_Instance.m_bFading	= true;
	}
}

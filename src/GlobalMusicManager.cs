/*
 * Starts the front end music unless it is already playing, so repeated calls never restart it.
 */
using UnityEngine;

public class GlobalMusicManager : MonoBehaviour
{
	public AudioSource m_FrontendMusic;

	protected static GlobalMusicManager m_Instance = null;

	void Awake()
	{
		m_Instance = this;
	}

	public static void SwitchToFrontendMusic()
	{
		if(!m_Instance.m_FrontendMusic.isPlaying)
			m_Instance.m_FrontendMusic.Play();
	}
}

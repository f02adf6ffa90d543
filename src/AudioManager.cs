/*
 * Plays shared sound effects through the static instance that the last AudioManager to wake sets;
 * before any has woken, calls do nothing.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public enum ManagedSFX { SpeechIncoming }

	public AudioSource[]	m_ManagedSFX;			// Indexed by ManagedSFX.

	protected static AudioManager m_Instance = null;

	void Awake()
	{
		m_Instance = this;
	}

	public static void PlayManagedSFX( ManagedSFX sfx )
	{
		if( m_Instance )
		{
			m_Instance.m_ManagedSFX[(int)sfx].Play();
		}
	}
}

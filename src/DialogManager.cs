/*
 * Tracks whether a dialog is open through a static reference to the most recently awakened
 * instance. ShowDialog also starts that dialog's camera move. Every static call does nothing, or
 * returns false, when no live instance exists.
 */
using UnityEngine;

public class DialogManager : MonoBehaviour
{
	protected bool m_bDialogInProgress = false;

	protected static DialogManager m_Instance = null;

	void Awake()
	{
		m_Instance = this;
	}

	public static bool IsDialogInProgress()
	{
		return m_Instance && m_Instance.m_bDialogInProgress;
	}

	public static void ShowDialog( int dialogID )
	{
		if( m_Instance )
		{
			m_Instance.m_bDialogInProgress = true;
			CameraMoveData.TriggerCameraMoveForDialog( dialogID );
		}
	}

	public static void CloseDialog()
	{
		if( m_Instance )
		{
			m_Instance.m_bDialogInProgress = false;
		}
	}
}

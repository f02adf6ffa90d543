using System;
using UnityEngine;

/// <summary>
/// Receives animation events and passes the finished event on.
/// </summary>
public class AnimationEventHandler : MonoBehaviour
{
	protected Action m_FinishedCallback = null;

	public void RegisterForFinishedEvent(Action cb)
	{
		m_FinishedCallback = cb;
	}

	// Called by the animation's finished event.
	public void AnimationFinished()
	{
		if(m_FinishedCallback != null)
			m_FinishedCallback();
	}
}

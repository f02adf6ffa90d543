/*
 * Shows a status icon and hides its own GameObject when no status applies. SetPowerLow and
 * SetDisabled each store a flag and recompute the state. When both flags are set, Disabled wins
 * over OutOfPower.
 */
using UnityEngine;

public class StructureStatus : MonoBehaviour {
	public SpriteRenderer m_Icon;

	public Sprite m_OutOfPowerSprite;
	public Sprite m_DisabledSprite;

	private bool m_OutOfPower = false;
	private bool m_Disabled = false;

	enum State {
		None,
		OutOfPower,
		Disabled,
	}

	void Awake() {
		SetState(State.None);
	}

	public void SetPowerLow(bool powerLow) {
		m_OutOfPower = powerLow;
		UpdateState();
	}

	public void SetDisabled(bool disabled) {
		m_Disabled = disabled;
		UpdateState();
	}

	void UpdateState() {
		if(!m_Disabled && !m_OutOfPower)
			SetState(State.None);
		else if(m_Disabled)
			SetState(State.Disabled);
		else
			SetState(State.OutOfPower);
	}

	void SetState(State newState) {
		// Deactivate when state is none
		bool hasState = (newState != State.None);
		// Calls SetActive only when the active state actually changes.
		if(gameObject.activeSelf != hasState)
			gameObject.SetActive(hasState);

		// Icons
		if(newState == State.OutOfPower)
			m_Icon.sprite = m_OutOfPowerSprite;
		else if(newState == State.Disabled)
			m_Icon.sprite = m_DisabledSprite;
	}
}

/*
 * Holds a power pool that starts full, refills at m_PowerGenSpeed per second up to m_PowerMax, and
 * gives power out through RemovePower, which returns how much was actually taken. The pool level
 * is pushed to an attached UI bar every frame without showing it, and it is shown only when power
 * is removed.
 */
using UnityEngine;

public class PowerGenerator : MonoBehaviour {
	public float m_PowerMax = 100.0f;
	public float m_PowerGenSpeed = 1.0f;

	protected float m_PowerCurrent;
	protected UIBar m_UIBar;

	private void Awake() {
		m_PowerCurrent = m_PowerMax;

		// Create a UI bar.
		m_UIBar = gameObject.AddComponent<UIBar>();
		if (m_UIBar) {
			m_UIBar.SetBarType(UIBar.Type.Normal);
			m_UIBar.SetAnchorObject(transform);
			m_UIBar.SetOffset(new Vector3(0.0f, GetComponent<Collider>().bounds.size.y / 2.0f + 1.0f, 0.0f));
			m_UIBar.SetUIOffset(new Vector2(0.0f, -6.0f));
			m_UIBar.SetBGColor(Color.blue);
			m_UIBar.SetFGColor(Color.cyan);
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Regeneration scales with frame time, so a speed of 1.0 adds one unit per second whatever
		// the frame rate.
		m_PowerCurrent += Time.deltaTime * m_PowerGenSpeed;
		if (m_PowerCurrent > m_PowerMax) {
			m_PowerCurrent = m_PowerMax;
		}

		// Keep the UI bar's level current without showing it.
		if (m_UIBar) {
			m_UIBar.SetBarCoefNoDisplay(m_PowerCurrent / m_PowerMax);
		}
	}

	// Getters and setters.

	public float GetPower() { return m_PowerCurrent; }
	public float RemovePower(float power) {
		float oldPower = m_PowerCurrent;

		m_PowerCurrent -= power;
		// The pool never goes negative; an oversized request empties it.
		if (m_PowerCurrent < 0.0f) {
			m_PowerCurrent = 0.0f;
		}

		// Update UI bar.
		if (m_UIBar) {
			m_UIBar.SetBarCoef(m_PowerCurrent / m_PowerMax);
		}

		// Returns the power actually taken, e.g. 0.3 left and 0.5 requested gives 0.3.
		return (oldPower - m_PowerCurrent);
	}
	public float GetPowerMax() { return m_PowerMax; }
	/// <summary>
	/// Setting a new maximum also refills the pool to that value.
	/// </summary>
	public void SetPowerMax(float newMax) { m_PowerCurrent = m_PowerMax = newMax; }
	public float GetPowerGenSpeed() { return m_PowerGenSpeed; }
	public void SetPowerGenSpeed(float newSpeed) { m_PowerGenSpeed = newSpeed; }
}

using UnityEngine;

/// <summary>
/// Holds power for its object. With a PowerNode, it refills from a generator found through the
/// network.
/// </summary>
public class PowerBattery : MonoBehaviour {
	public float m_StartingPower = 3.0f;
	public float m_Capacity = 3.0f;
	public float m_RechargeSpeedMax = 2.0f;		// Per sec.
	public float m_RechargeMinPercent = 100.0f;

	protected float m_Power;
	protected PowerNode m_PowerNode;
	protected float m_FindGenTimer;
	protected PowerGenerator m_RechargeGen;
	protected bool m_bCharging;
	protected UIBar m_UIBar;

	private void Awake() {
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
		m_Power = m_StartingPower;
		m_PowerNode = GetComponent<PowerNode>();
	}
	
	// Update is called once per frame
	void Update () {
		if (m_PowerNode) {
			// Snaps to full within 0.001, so float drift cannot keep the exact equality test below
			// from ending a charge.
			if (m_Capacity - m_Power < 0.001f) {
				m_Power = m_Capacity;
			}

			float percent = (m_Power / m_Capacity) * 100.0f;
			// Charging starts below m_RechargeMinPercent and continues until exactly full. With
			// the default 100, any shortfall starts it.
			if (percent < m_RechargeMinPercent) {
				// Enable recharge.
				m_bCharging = true;
			}
			else if (m_Power == m_Capacity) {
				// Disable recharge.
				m_bCharging = false;
			}
			
			if (m_bCharging) {
				// Recharging, restricted to max capacity.
				float remainingCapacity = m_Capacity - m_Power;
				float amountToGet = m_RechargeSpeedMax * Time.deltaTime;
				if (amountToGet > remainingCapacity) {
					amountToGet = remainingCapacity;
				}

				// Search for a generator in range.
				if (m_FindGenTimer > 0.0f) {
					m_FindGenTimer -= Time.deltaTime;
				}
				if (m_FindGenTimer <= 0.0f) {
					m_RechargeGen = m_PowerNode.PathFindToGenerator();
					// The path search reruns every 0.5 to 1 s rather than every frame. += carries
					// over any overshoot below zero.
					m_FindGenTimer += 1.0f * Random.Range(0.5f, 1.0f);
				}

				// Get any available power.
				if (m_RechargeGen != null) {
					// Restrict by max power level.
					float powerGot = m_RechargeGen.RemovePower(amountToGet);

					// Add the power.
					m_Power += powerGot;
					if (m_Power > m_Capacity) {
						m_Power = m_Capacity;
					}

					// Update UI bar.
					if (m_UIBar) {
						m_UIBar.SetBarCoef(m_Power / m_Capacity);
					}
				}
			}
		}
	}

	// Getters and setters.
	public float GetPower() { return m_Power; }
	public float GetPowerCoef() { return m_Power / m_Capacity; }

	public float RemovePower(float power) {
		float power_old = m_Power;
		m_Power -= power;
		if (m_Power < 0.0f) {
			m_Power = 0.0f;
		}

		// Update UI bar.
		if (m_UIBar) {
			m_UIBar.SetBarCoef(m_Power / m_Capacity);
		}

		// Returns what was actually removed, e.g. asking 2 from 0.5 returns 0.5.
		return (power_old - m_Power);
	}
}

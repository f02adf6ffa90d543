/*
 * Once per accumulated second of powered time, drains 0.25 from the attached PowerBattery and
 * reveals each Cloaking object under the detect tags that lies within m_DetectRangeMax on the XY
 * plane. Without a battery the radar counts as always powered.
 */
using UnityEngine;

public class Radar : MonoBehaviour {
	public string[] m_DetectTags = new string[] { "Enemy" };
	public float m_DetectRangeMax;
	protected float m_PingTimer;
	protected PowerBattery m_PowerBattery;

	private void Awake() {
		m_PowerBattery = GetComponent<PowerBattery>();
	}

	private void Start() {}

	private void Update() {
		if (HasPower()) {
			m_PingTimer += Time.deltaTime;
			if (m_PingTimer >= 1) {
				// Subtracting keeps the leftover time, so a frame reaching 1.03 leaves 0.03 toward
				// the next ping.
				m_PingTimer -= 1;
				if (m_PowerBattery) {
					m_PowerBattery.RemovePower(0.25f);
				}
				RevealCloakedUnitsInRange();
			}
		}
	}

	/// <summary>
	/// Needs at least the 0.25 cost of one ping.
	/// </summary>
	public bool HasPower() {
		if (m_PowerBattery) {
			return (m_PowerBattery.GetPower() >= 0.25f);
		}
		return true;
	}

	protected void RevealCloakedUnitsInRange() {
		Vector3 detectPoint = transform.position;
		Cloaking cloakScript = null;
		// Compares squared distances, so no square root is needed.
		float detectRangeMaxSquared = m_DetectRangeMax * m_DetectRangeMax;

		foreach (string detectTag in m_DetectTags) {
			GameObject[] gameObjects = ObjectCacheManager.GetObjectsWithTag(detectTag);
			foreach (GameObject gameObject in gameObjects) {
				if (gameObject != null) {
					cloakScript = gameObject.GetComponent<Cloaking>();
					if (cloakScript != null) {
						if (Utils.GetXYDistSquared(detectPoint, gameObject.transform.position) <= detectRangeMaxSquared) {
							cloakScript.Reveal();
						}
					}
				}
			}
		}
	}
}

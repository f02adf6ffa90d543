/*
 * Mines crystal from the current target's CrystalStore each frame while storage has room, paying
 * battery power for each second of mining, and holds it up to m_StorageSize. Other code reserves
 * stored crystal with CarrierOnRoute, releases it with CarrierCancelled and collects it with
 * RemoveStoredCrystal, so the available amount is stored minus reserved. A manual carrier call can
 * be raised only when storage is full and unreserved crystal remains, and it stays pending until
 * CarrierRespondedToManualCall clears it.
 */
using UnityEngine;

public class Miner : MonoBehaviour {
	public float m_MiningSpeed = 5.0f;
	public float m_PowerRequiredPerSec = 1.0f;
	public float m_StorageSize = 50.0f;

	protected Targeting m_Targeting;
	protected PowerBattery m_PowerBattery;
	protected Refinery m_ClosestRefinery;
	protected bool m_bIsMining;
	protected float m_StoredCrystal;
	protected float m_CarrierCrystalOnRoute;
	protected bool m_bManualCallCarrier;

	private void Awake() {
		// Of the Targeting components on this object, the one with the BASIC group ID is used.
		m_Targeting = (Targeting)Utils.GetMultiComponentWithGroupID(GetComponents<Targeting>(), (int)Utils.COMPONENT_GROUP.BASIC);
		m_PowerBattery = GetComponent<PowerBattery>();
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (m_Targeting && m_PowerBattery && m_StoredCrystal < m_StorageSize) {
			GameObject target = m_Targeting.GetCurrentTarget();
			if (target) {
				// Check for crystal.
				CrystalStore crystalStore = target.GetComponent<CrystalStore>();
				if (crystalStore) {
					// We have a target, now check for the power.
					float powerNeeded = m_PowerRequiredPerSec * Time.deltaTime;
					// Power is paid per frame: at 1.0 per second and a 0.02 s frame, 0.02 power is
					// needed, and a battery holding less stops mining for that frame.
					if (m_PowerBattery.GetPower() >= powerNeeded) {
						// We have the power, now do the mining.
						if (!DialogManager.IsDialogInProgress()) {
							m_PowerBattery.RemovePower(powerNeeded);

							float amountRequested = m_MiningSpeed * Time.deltaTime;
							// The amount returned by the store is added, not the amount requested,
							// so a nearly empty store adds only what it still had.
							float amountGot = crystalStore.RemoveCrystal(amountRequested);
							m_StoredCrystal += amountGot;
							// Crystal past capacity is dropped, e.g. 49.98 stored plus 0.1 mined
							// clamps to 50.
							if (m_StoredCrystal >= m_StorageSize) {
								m_StoredCrystal = m_StorageSize;
							}
						}
						else {
							// Drain the crystal store without taking the crystal, for latch key missions, so the object correctly depletes.
							crystalStore.RemoveCrystal(m_MiningSpeed * Time.deltaTime);
						}

						// Mining.
						m_bIsMining = true;

						// Don't fall through to the not mining logic if mining already.
						return;
					}
				}
			}
		}

		// Not mining.
		m_bIsMining = false;
	}

	private void OnDisable() {
		// Not mining.
		m_bIsMining = false;
	}

	public float GetMiningSpeed() { return m_MiningSpeed; }
	public void SetMiningSpeed(float val) { m_MiningSpeed = val; }

	public bool IsMining() { return m_bIsMining; }

	public float GetStoredCrystal() { return m_StoredCrystal; }
	public bool IsStorageFull() { return m_StoredCrystal >= m_StorageSize; }

	public float GetAvailableStoredCrystal() { return m_StoredCrystal - m_CarrierCrystalOnRoute; }
	/// <summary>
	/// True once the target is gone but unreserved crystal is still held.
	/// </summary>
	public bool IsLastStoredCrystalAvailable() { return GetAvailableStoredCrystal() > 0.0f && m_Targeting.GetCurrentTarget() == null; }

	public void CarrierOnRoute(float capacity) { m_CarrierCrystalOnRoute += capacity; }
	public void CarrierCancelled(float capacity) { m_CarrierCrystalOnRoute -= capacity; }

	public float RemoveStoredCrystal(float amount) {
		// The reservation drops by the full requested amount even when less crystal is returned.
		m_CarrierCrystalOnRoute -= amount;
		if (amount <= m_StoredCrystal) {
			m_StoredCrystal -= amount;
			return amount;
		}
		else {
			float crystalAvailable = m_StoredCrystal;
			m_StoredCrystal = 0.0f;
			return crystalAvailable;
		}
	}

	public void SelectClosestRefinery(Refinery[] refineries) {
		float closestDist = 0.0f;
		foreach (Refinery refinery in refineries) {
			if (refinery != null) {
				float dist = Utils.GetXYDistSquared(transform.position, refinery.transform.position);
				// A distance of zero serves as the "nothing chosen yet" marker; if every entry is
				// null the previous choice is kept.
				if (closestDist == 0.0f || dist < closestDist) {
					closestDist = dist;
					m_ClosestRefinery = refinery;
				}
			}
		}
	}
	public Refinery GetClosestRefinery() { return m_ClosestRefinery; }

	/// <summary>
	/// All three must hold: no call already pending, storage full, and some crystal not yet
	/// reserved.
	/// </summary>
	public bool CanManualCallForCarrier()							{ return !m_bManualCallCarrier && IsStorageFull() && GetAvailableStoredCrystal() > 0.0f; }
	public void ManualCallForCarrier()								{ if (CanManualCallForCarrier()) { m_bManualCallCarrier = true; } }
	public bool IsAwaitingManualCarrierResponse()					{ return m_bManualCallCarrier; }
	public void CarrierRespondedToManualCall()						{ if (m_bManualCallCarrier) { m_bManualCallCarrier = false; } }
}

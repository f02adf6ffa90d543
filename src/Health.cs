using System;
using UnityEngine;

/// <summary>
/// Tracks hit points for an object, drives its health bar, heal effect and smoke plumes, and
/// removes the object once health reaches zero.
/// </summary>
public class Health : MonoBehaviour {
	protected const float HEAL_TIME = 0.5f;

	[Serializable]
	public class DamageFX {
		public GameObject parent;
		public float healthCoef;
	}

	public float m_HealthMax = 10.0f;
	public DamageFX[] m_DamageFX;

	protected float m_currentHealth;
	protected float m_initialUnmodifiedHealthMax;
	protected float m_IncomingDamage;
	protected bool m_Invulnerable;
	protected UIBar m_UIBar;
	protected MaterialManager m_MaterialManager;
	protected float m_HealTimer;
	protected GameObject m_HealFXObject;
	protected ParticleSystem[] m_SpawnedDamageFX;

	private void Awake() {
		// Records the inspector maximum before any SetHealthMax call, so
		// GetInitialUnmodifiedHealthMax keeps the designed value.
		m_currentHealth = m_initialUnmodifiedHealthMax = m_HealthMax;

		// Create a UI bar.
		m_UIBar = gameObject.AddComponent<UIBar>();
		if (m_UIBar) {
			m_UIBar.SetAnchorObject(transform);
			SetHealthBarStyle(UIBar.Type.Normal);
		}
	}

	// Use this for initialization
	void Start () {
		m_MaterialManager = GetComponent<MaterialManager>();
		CreateDamageFX();
	}
	
	// Update is called once per frame
	void Update () {
		if (m_HealTimer > 0.0f) {
			m_HealTimer -= Time.deltaTime;

			if (m_HealTimer <= 0.0f) {
				// Heal timer finished.
				m_HealTimer = 0.0f;

				// Clean up any spawned FX.
				if (m_HealFXObject) {
					Utils.FXObjectSetActive(m_HealFXObject, false);
				}
			}
		}

		UpdateDamageFX();
	}

	public void SetHealthBarStyle(UIBar.Type type, bool enemyColours = false) {
		if (m_UIBar) {
			m_UIBar.SetBarType(type);
			if (type == UIBar.Type.Normal) {
				m_UIBar.SetOffset(new Vector3(0.0f, GetComponent<Collider>().bounds.size.y / 2.0f + 1.0f, 0.0f));

				if (enemyColours) {
					m_UIBar.SetFGColor(Color.red);
					m_UIBar.SetBGColor(Color.black);
				}
			}
			else {
				m_UIBar.SetOffset(Vector3.zero);
			}
		}
	}

	// Getters and setters.
	public float GetCurrentHealth() { return m_currentHealth; }
	public void SetCurrentHealth(float newHealth) { m_currentHealth = newHealth; }

	public void ChangeHealth(float HealthMod) {
		// Only change health while the level is in progress.
		if (LevelManager.GetLevelState() != LevelManager.LevelState.Active) {
			return;
		}
		// Check for invulnerability.		
		if (m_Invulnerable && HealthMod < 0.0f) {
			return;
		}

		// Invulnerability stops only negative changes, so heals still apply.
		float oldHealth = m_currentHealth;

		// Update the health.
		m_currentHealth += HealthMod;
		// Only the upper bound is clamped here; zero or below is handled by the removal branch
		// further down.
		if (m_currentHealth > m_HealthMax) {
			m_currentHealth = m_HealthMax;
		}

		// Handle incoming damage reduction.
		if (HealthMod < 0.0f && m_IncomingDamage > 0.0f) {
			m_IncomingDamage += HealthMod - 0.01f;	// The -0.01f here is a fudge to:
			if (m_IncomingDamage < 0.0f) {			//	1) Ensure that m_IncomingDamage gets reset to 0.0f when the object has taken the full amount of estimated damage, including any that hasn't yet arrived due to travel time.
				m_IncomingDamage = 0.0f;			//	2) Ensure that it is not reset until AFTER the final bit of incoming damage.
			}
		}

		// ObjectController.Kill is used when that component exists; Destroy is the fallback.
		if (m_currentHealth <= 0.0f) {
			// Remove the object.
			m_currentHealth = 0.0f;
			ObjectController objCtrl = GetComponent <ObjectController>();
			if (objCtrl != null) {
				objCtrl.Kill();
			}
			else {
				Destroy(gameObject);
			}
		}
		else {
			if (m_UIBar && m_currentHealth != oldHealth) {
				m_UIBar.SetBarCoef(m_currentHealth / m_HealthMax);
			}

			// Start heal FX when healing.
			if (m_currentHealth > oldHealth) {
				m_HealTimer = HEAL_TIME;

				// Setup the heal FX.
				if (m_HealFXObject) {
					Utils.FXObjectSetActive(m_HealFXObject, true);
				}
			}

			if (m_MaterialManager != null && m_currentHealth != oldHealth) {
				// Overlay strength rises as health falls, e.g. 3 of 10 health gives 0.7.
				m_MaterialManager.SetMaterialDamageOverlayCoef(1.0f - m_currentHealth / m_HealthMax);
			}
		}
	}
	public float GetHealthMax() { return m_HealthMax; }

	/// <summary>
	/// Also refills current health to the new maximum.
	/// </summary>
	public void SetHealthMax(float newHealthMax) { m_currentHealth = m_HealthMax = newHealthMax; }

	public float GetInitialUnmodifiedHealthMax() { return m_initialUnmodifiedHealthMax; }

	public bool IsHealing() { return m_HealTimer > 0.0f; }

	public void AddIncomingDamage(float damage) { m_IncomingDamage += damage; }
	/// <summary>
	/// True when health exceeds damage already committed against it, e.g. 5 health against 4
	/// incoming.
	/// </summary>
	public bool HasHealthGreaterThanIncomingDamage() { return m_currentHealth > m_IncomingDamage; }

	public bool IsInvulnerable() { return m_Invulnerable; }
	public void SetInvulnerable(bool bInvulnerable) { m_Invulnerable = bInvulnerable; }

	public void UseHealFX(bool use) {
		// Clean up FX if no longer being used.
		if (!use && m_HealFXObject) {
			Destroy(m_HealFXObject);
			m_HealFXObject = null;
		}

		// Create the heal FX.
		if (use && m_HealFXObject == null) {
			m_HealFXObject = FXManager.SpawnHealFX(transform.position);
			if (m_HealFXObject) {
				m_HealFXObject.transform.SetParent(transform);

				Collider collider = GetComponent<Collider>();
				if (collider) {
					// The effect is scaled to 1.8 times the collider's world bounds.
					Vector3 scale = collider.bounds.size * 1.8f;
					m_HealFXObject.transform.localScale = scale;
				}

				// Spawned hidden. ChangeHealth shows it on a heal, and Update hides it after
				// HEAL_TIME (0.5 s).
				Utils.FXObjectSetActive(m_HealFXObject, false);
			}
		}
	}

	// DamageFX.
	private void CreateDamageFX() {
		// An empty array leaves m_SpawnedDamageFX null, which UpdateDamageFX reads as no smoke.
		if (m_DamageFX.Length > 0) {
			// Create the spawned damage FX array.
			m_SpawnedDamageFX = new ParticleSystem[m_DamageFX.Length];

			DamageFX damageFX;
			GameObject fxObj;

			// Create each FX at its parent.
			for (int i = 0; i < m_DamageFX.Length; ++i) {
				damageFX = m_DamageFX[i];
				fxObj = FXManager.SpawnSmokePlumeFX();
				// Passing false keeps the spawned local transform, so the plume is placed relative
				// to its parent.
				fxObj.transform.SetParent(damageFX.parent.transform, false);
				m_SpawnedDamageFX[i] = fxObj.GetComponent<ParticleSystem>();
			}
		}
	}
	private void UpdateDamageFX() {
		if (m_SpawnedDamageFX != null) {
			// Obtain the health fraction.
			float healthFraction = m_currentHealth / m_HealthMax;

			// Update each damage FX.
			ParticleSystem fxSystem;
			ParticleSystem.EmissionModule fxSystemEmissionModule;
			for (int i = 0; i < m_SpawnedDamageFX.Length; ++i) {
				fxSystem = m_SpawnedDamageFX[i];
				fxSystemEmissionModule = fxSystem.emission;
				// A plume emits while the health fraction is at or below its healthCoef, e.g.
				// healthCoef 0.5 with max 10 starts smoke at 5 health.
				bool emit = healthFraction <= m_DamageFX[i].healthCoef;
				// Written only on change rather than every frame.
				if (fxSystemEmissionModule.enabled != emit) {
					fxSystemEmissionModule.enabled = emit;
				}
			}
		}
	}
}

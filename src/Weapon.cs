/*
 * Holds a per-shot damage value, 1 by default, which other code reads and changes through the two
 * accessors.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
	public float m_ShotDamage = 1.0f;

	public float GetShotDamage() { return m_ShotDamage; }
	public void SetShotDamage( float damage ) { m_ShotDamage = damage; }
}

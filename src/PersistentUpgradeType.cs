/// <summary>
/// Persistent upgrade kinds; the GlobalDefines upgrade tables and the saved levels follow this
/// order.
/// </summary>
public enum PersistentUpgradeType
{
	FighterHealth,
	FighterDamage
}

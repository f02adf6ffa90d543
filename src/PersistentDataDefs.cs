/// <summary>
/// Integer IDs for the two fighter upgrades, equal to their PersistentUpgradeType values.
/// </summary>
public static class PersistentDataDefs
{
	public static class DataId
	{
		public const int UPGRADE_FIGHTER_HEALTH_ID = (int)PersistentUpgradeType.FighterHealth;
		public const int UPGRADE_FIGHTER_DAMAGE_ID = (int)PersistentUpgradeType.FighterDamage;
	}
}

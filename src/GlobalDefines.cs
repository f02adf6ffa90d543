/// <summary>
/// Game data tables. Tables indexed by an enum hold one entry per value, in enum order.
/// </summary>
public static class GlobalDefines
{
	public static readonly bool		DEBUG_UNLOCK_ALL_LEVELS		= false;
	public static readonly bool		DEBUG_FORCE_BATTLE_REPORT	= false;

	// By StructureType
	public static readonly int[]	STRUCTURE_PURCHASE_BUCKS_COST	=
	{
		0,		// Unknown
		0,		// SpaceStation
		100,	// Miner
		100,	// LaserTurret
		200,	// MissileTurret
		200,	// InterceptorTurret
		200,	// PowerGenerator
		150,	// RepairStation
		150,	// Shipyard
		200,	// Radar
		300,	// RailgunTurret
		250,	// Refinery
		300,	// BeamTurret
		0		// X_StationAbility
	};

	// By StationAbilityType
	public static readonly int[]	STATION_ABILITY_PURCHASE_BUCKS_COST	= { 0, 300 };

	public static readonly PersistentUpgradeType[][]	STRUCTURE_PERSISTENT_UPGRADES	=
	{
		new PersistentUpgradeType[0],	// Unknown
		new PersistentUpgradeType[0],	// SpaceStation
		new PersistentUpgradeType[0],	// Miner
		new PersistentUpgradeType[0],	// LaserTurret
		new PersistentUpgradeType[0],	// MissileTurret
		new PersistentUpgradeType[0],	// InterceptorTurret
		new PersistentUpgradeType[0],	// PowerGenerator
		new PersistentUpgradeType[0],	// RepairStation
		new PersistentUpgradeType[] { PersistentUpgradeType.FighterHealth, PersistentUpgradeType.FighterDamage },	// Shipyard
		new PersistentUpgradeType[0],	// Radar
		new PersistentUpgradeType[0],	// RailgunTurret
		new PersistentUpgradeType[0],	// Refinery
		new PersistentUpgradeType[0],	// BeamTurret
		new PersistentUpgradeType[0]	// X_StationAbility
	};

	public static readonly PersistentUpgradeType[][]	STATION_ABILITY_PERSISTENT_UPGRADES	=
	{
		new PersistentUpgradeType[0],	// Unknown
		new PersistentUpgradeType[0]	// Nova
	};

	// By PersistentUpgradeType; the cost table holds one price per level
	public static readonly float[]	PERSISTENT_UPGRADE_EFFECT_PER_LEVEL	= { 0.1f, 0.1f };
	public static readonly int[]	PERSISTENT_UPGRADE_LEVEL_MAX		= { 5, 5 };
	public static readonly int[][]	PERSISTENT_UPGRADE_BUCKS_COST		=
	{
		new int[] { 100, 200, 300, 400, 500 },
		new int[] { 100, 200, 300, 400, 500 }
	};

	// By DailyQuestType
	public static readonly int[]	DAILY_QUEST_TARGET	= { 0, 5, 20, 10, 5, 3, 2, 20, 10, 5, 3, 500, 5, 3 };
	public static readonly int[]	DAILY_QUEST_REWARD	= { 0, 50, 50, 50, 50, 50, 100, 100, 50, 50, 50, 50, 50, 50 };

	// By EnemyType (index 0 is NONE)
	public static readonly int[]	ENEMY_MANAGER_MIN_WAVE			= { 0, 0, 3, 6, 10 };
	public static readonly float[]	ENEMY_MANAGER_SPAWN_QUANTITY	= { 0f, 0.5f, 0.3f, 0.2f, 0.1f };

	// Timed reward
	public static readonly bool		TIMED_REWARD_ACTIVE				= true;
	public static readonly int		TIMED_REWARD_BUCKS				= 50;
	public static readonly int		TIMED_REWARD_INTERVAL_SECONDS	= 14400;
}

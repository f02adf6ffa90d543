/*
 * Holds the static campaign tables: the reward for finishing each level of campaign 1, and the
 * structures some levels require. Both lookups return null for any campaign or level they have no
 * entry for.
 */
using UnityEngine;

public static class CampaignData
{
	public const int PROLOGUE_CAMPAIGN = 1;
	public const int PROLOGUE_LEVEL = 0;
	public const int FIRST_LEVEL = 1;
	public const int LAST_LEVEL = 18;

	/// <summary>
	/// Bucks plus at most one unlock. The constructor used decides which unlock is set, and the
	/// other fields get Unknown or -1 to mean none.
	/// </summary>
	public class Reward
	{
		public int m_Bucks;
		public StructureType m_StructureUnlock;
		public StationAbilityType m_StationAbilityUnlock;
		public int m_EndlessLevelUnlock;
		
		public Reward( int bucks, StructureType structureUnlock )
		{
			m_Bucks = bucks;
			m_StructureUnlock = structureUnlock;
			m_StationAbilityUnlock = StationAbilityType.Unknown;
			m_EndlessLevelUnlock = -1;
		}
		
		public Reward( int bucks, StationAbilityType stationAbilityUnlock )
		{
			m_Bucks = bucks;
			m_StructureUnlock = StructureType.Unknown;
			m_StationAbilityUnlock = stationAbilityUnlock;
			m_EndlessLevelUnlock = -1;
		}

		public Reward( int bucks, int endlessLevelUnlock )
		{
			m_Bucks = bucks;
			m_StructureUnlock = StructureType.Unknown;
			m_StationAbilityUnlock = StationAbilityType.Unknown;
			m_EndlessLevelUnlock = endlessLevelUnlock;
		}
	}
	
	/// <summary>
	/// Indexed by level minus one, with one entry for each level from 1 to 18. The last entry
	/// passes -1 as its endless level, so it grants bucks only.
	/// </summary>
	private static Reward[] m_Rewards =
	{
		new Reward( 100, StructureType.Miner ),
		new Reward( 100, StructureType.LaserTurret ),
		new Reward( 100, StructureType.Shipyard ),
		new Reward( 100, StructureType.RepairStation ),
		new Reward( 120, 1 ), // Endless - Level 1
		new Reward( 120, StructureType.MissileTurret ),
		new Reward( 120, StructureType.InterceptorTurret ),
		new Reward( 120, 2 ), // Endless - Level 2
		new Reward( 120, StructureType.PowerGenerator ),
		new Reward( 150, StructureType.Refinery ),
		new Reward( 120, StructureType.BeamTurret ),
		new Reward( 120, StructureType.Radar ),
		new Reward( 120, 3 ), // Endless - Level 3
		new Reward( 120, StructureType.RailgunTurret ),
		new Reward( 150, 4 ), // Endless - Level 4
		new Reward( 150, StationAbilityType.Nova ),
		new Reward( 150, 5 ), // Endless - Level 5
		new Reward( 200, -1 ) // Campaign Complete
	};
	
	public static Reward GetReward( int campaign, int level )
	{
		// Level 0, the prologue, and any level above 18 fall outside this range and get no reward.
		// Example: level 5 reads index 4, which gives 120 bucks and endless level 1.
		if( campaign == 1 && level > 0 && level <= m_Rewards.Length )
		{
			return m_Rewards[level-1];
		}
		
		return null;
	}
	
	/// <summary>
	/// Only levels 2 and 9 of campaign 1 list required structures. Every other level returns null,
	/// not an empty array, so callers must check for null.
	/// </summary>
	public static StructureType[] GetRequiredStructuresForLevel( int campaign, int level )
	{
		if( campaign == 1 )
		{
			if( level == 2 )
			{
				return new StructureType[]{StructureType.Miner};
			}
			else if( level == 9 )
			{
				return new StructureType[]{StructureType.Shipyard};
			}
		}
		
		return null;
	}
}

/// <summary>
/// Table of scripted waves per campaign level; levels absent here play random waves only.
/// </summary>
public static class EnemyWaveData
{
	private class LevelWaves
	{
		public int m_Campaign;
		public int m_Level;
		public EnemyWave[] m_Waves;

		public LevelWaves( int campaign, int level, EnemyWave[] waves )
		{
			m_Campaign = campaign;
			m_Level = level;
			m_Waves = waves;
		}
	}

	private static LevelWaves[] m_CampaignWaves =
	{
		new LevelWaves( 1, 0, new EnemyWave[] {
			new EnemyWave( EnemyType.Fighter, 0.0f, 1, 10.0f, false ),
			new EnemyWave( EnemyType.Fighter, 90.0f, 2, 15.0f, false ),
			new EnemyWave( EnemyType.Fighter, 270.0f, 3, 15.0f, true ),
		} ),

		new LevelWaves( 1, 1, new EnemyWave[] {
			new EnemyWave( EnemyType.Fighter, 0.0f, 2, 20.0f, false ),
			new EnemyWave( EnemyType.Fighter, 120.0f, 3, 25.0f, false ),
			new EnemyWave( EnemyType.Bomber, 240.0f, 1, 25.0f, false ),
			new EnemyWave( EnemyType.Fighter, 60.0f, 4, 25.0f, false ),
			new EnemyWave( EnemyType.Bomber, 180.0f, 2, 30.0f, false ),
		} ),
	};

	/// <summary>
	/// The waves of the level LevelDefinitionManager keeps, or null outside campaign mode or for a level absent here.
	/// </summary>
	public static EnemyWave[] GetWaveDataForLevel()
	{
		if( LevelDefinitionManager.GetGameMode() != GameMode.Campaign )
		{
			return null;
		}

		for( int i = 0; i < m_CampaignWaves.Length; i++ )
		{
			if( m_CampaignWaves[i].m_Campaign == LevelDefinitionManager.GetCampaign() && m_CampaignWaves[i].m_Level == LevelDefinitionManager.GetLevel() )
			{
				return m_CampaignWaves[i].m_Waves;
			}
		}
		return null;
	}
}

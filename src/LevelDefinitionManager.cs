/// <summary>
/// Keeps the level chosen to play and holds the definitions of the endless maps.
/// </summary>
public static class LevelDefinitionManager
{
	private static int		m_Campaign;
	private static int		m_Level;
	private static GameMode	m_GameMode;

	// Entry n-1 is endless map n, shared by Endless and Protect. Weights: Fighter, Bomber, Cloaker, Frigate.
	private static LevelDefinition[] m_EndlessLevels =
	{
		Define( 25.0f, 1.0f, 0.5f, 0.0f, 0.0f ),
		Define( 22.0f, 1.0f, 0.5f, 0.3f, 0.0f ),
		Define( 20.0f, 1.0f, 0.6f, 0.4f, 0.2f ),
		Define( 18.0f, 1.0f, 0.8f, 0.5f, 0.3f ),
		Define( 15.0f, 1.0f, 1.0f, 0.6f, 0.4f ),
	};

	private static LevelDefinition Define( float interval, params float[] weights )
	{
		EnemyManagerData data = new EnemyManagerData();
		data.m_AutoSpawnData = new EnemyManagerAutoSpawnData[weights.Length];
		for( int i = 0; i < weights.Length; ++i )
		{
			data.m_AutoSpawnData[i] = new EnemyManagerAutoSpawnData { m_Type = (EnemyType)(i + 1), m_Weight = weights[i] };
		}
		data.m_SpawnInterval				= interval;
		data.m_SpawnIntervalVariance		= 0.3f;
		data.m_SpawnIntervalVarianceSpeed	= 0.3f;
		data.m_SpawnDistanceMin				= 75.0f;
		data.m_SpawnDistanceMax				= 85.0f;

		LevelDefinition def = new LevelDefinition();
		def.m_EnemyManagerData = data;
		return def;
	}

	public static void SetLevel( int campaign, int level, GameMode mode )
	{
		m_Campaign	= campaign;
		m_Level		= level;
		m_GameMode	= mode;
	}

	public static int GetCampaign() { return m_Campaign; }
	public static int GetLevel() { return m_Level; }
	public static GameMode GetGameMode() { return m_GameMode; }

	/// <summary>
	/// Null for campaign levels and unknown maps, so EnemyManager keeps its own values.
	/// </summary>
	public static LevelDefinition GetCurrentLevelDefinition()
	{
		if( m_GameMode == GameMode.Campaign || m_Level < 1 || m_Level > m_EndlessLevels.Length )
		{
			return null;
		}
		return m_EndlessLevels[m_Level - 1];
	}
}

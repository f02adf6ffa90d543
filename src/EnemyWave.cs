/// <summary>
/// One wave: m_Quantity enemies of m_Type arriving at m_Position degrees, m_SpawnTime seconds after the previous wave.
/// </summary>
public class EnemyWave
{
	public EnemyType	m_Type;
	public float		m_Position;
	public int			m_Quantity;
	public float		m_SpawnTime;
	public bool			m_bPauseAfterWaveSpawned;

	public EnemyWave( EnemyType type, float position, int quantity, float spawnTime, bool bPauseAfterWaveSpawned )
	{
		m_Type = type;
		m_Position = position;
		m_Quantity = quantity;
		m_SpawnTime = spawnTime;
		m_bPauseAfterWaveSpawned = bPauseAfterWaveSpawned;
	}
}

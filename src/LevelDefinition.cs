/*
 * Serializable data holding one level's enemy spawn settings, which EnemyManager copies over its
 * own defaults at start.
 */
using System;

[Serializable]
public class EnemyManagerData
{
    public EnemyManagerAutoSpawnData[]      m_AutoSpawnData;

    public float                            m_SpawnInterval;
    public float                            m_SpawnIntervalVariance;
    public float                            m_SpawnIntervalVarianceSpeed;

    public float                            m_SpawnDistanceMin;
    public float                            m_SpawnDistanceMax;
}

[Serializable]
public class EnemyManagerAutoSpawnData
{
    public EnemyType                       m_Type;
    /// <summary>
    /// Relative chance of this type in random waves; zero excludes it.
    /// </summary>
    public float                            m_Weight;
}

[Serializable]
public class LevelDefinition
{
    public EnemyManagerData                 m_EnemyManagerData;
}

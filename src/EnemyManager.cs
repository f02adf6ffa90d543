/*
 * Spawns enemy waves on a timer while the level is active, unpaused and free of dialog. Start lays
 * per-level settings over the inspector values and loads any scripted wave list. Update then plays
 * the scripted waves in order, and once they run out or none exist, it rolls weighted random waves
 * at a sine-varied interval. Both routes end in SpawnWave(EnemyWave), which picks the prefab and a
 * ring position around the origin, then starts a coroutine that releases the enemies over about
 * two seconds. The wave counter it advances also scales random wave sizes and late-wave health,
 * and it is exposed statically alongside the pause flag.
 */
using UnityEngine;
using System.Collections;

public class EnemyManager : MonoBehaviour
{  
  /// <summary>
  /// Base seconds between random waves; the variance swings each interval by up to that fraction of
  /// the base, and the speed sets how far the sine advances per wave.
  /// </summary>
  public float         m_SpawnInterval                 = 25.0f;
    public float         m_SpawnIntervalVariance         = 0.30f;   
    public float         m_SpawnIntervalVarianceSpeed    = 0.30f;   
    
    /// <summary>
    /// Spawn centres land on a ring between these radii from the world origin.
    /// </summary>
    public float         m_SpawnDistanceMin              = 75.0f;   
    public float         m_SpawnDistanceMax              = 85.0f;
    
    /// <summary>
    /// Parallel to m_EnemyWeights: prefab i pairs with weight i, while the global tables hold that
    /// type at index i+1.
    /// </summary>
    public GameObject[]  m_EnemyPrefabs;                            
    public float[]       m_EnemyWeights;     


    /// <summary>
    /// Seconds of active play since the last wave; overshoot past a wave's time is carried over.
    /// </summary>
    protected float     m_SpawnTimer;      
    protected float     m_NextWaveSpawnTime;
    /// <summary>
    /// One-based number of the next wave to spawn, used as the scripted list index (minus one) and
    /// as the multiplier for random wave sizes.
    /// </summary>
    protected int       m_WaveNumber    = 1;
    protected bool      m_Paused        = false;

    protected EnemyWave [] m_ManualWaves    = null;

    protected SectorData    m_OnlineSectorData  = null;

    protected GameObject    m_EnemyParent;
    // Debug overrides
    protected EnemyType TEST_ENEMY_TYPE = EnemyType.NONE;
    /// <summary>
    /// With TEST_ENEMY_TYPE set, Start fires one random wave at once, and random waves use that
    /// type and this count.
    /// </summary>
    protected int TEST_ENEMY_NUM = 50;

    //! Singleton reference.
    protected static EnemyManager   m_Instance          = null;       

    //-----------------------------------------------------------------------------------------
    private void Awake()
    {
        m_Instance = this;              // set singleton ref
    }


    //-----------------------------------------------------------------------------------------
    private void Start()
    {
        m_EnemyParent = new GameObject();
        m_EnemyParent.transform.name = "Enemies";

         // Must run before the interval below, since it may replace the spawn settings.
         InitLevelDefinitionData();

        m_ManualWaves = EnemyWaveData.GetWaveDataForLevel();

        // Interval = base + sin(wave × speed) × base × variance; the defaults at wave 1 give 25 +
        // sin(0.3) × 7.5 ≈ 27.2 seconds.
        m_NextWaveSpawnTime   = m_SpawnInterval +
                                Mathf.Sin( m_WaveNumber * m_SpawnIntervalVarianceSpeed )
                                    * m_SpawnInterval * m_SpawnIntervalVariance;

        // DEBUG SPAWN
        if( TEST_ENEMY_TYPE != EnemyType.NONE )
        {
            SpawnWave();
        }
    }

    //-----------------------------------------------------------------------------------------
    private void Update()
    {
        if( !m_Paused &&
            !DialogManager.IsDialogInProgress() &&
            LevelManager.GetLevelState() == LevelManager.LevelState.Active )
        {
            // Update Timers
            m_SpawnTimer        += Time.deltaTime;

            // Scripted waves take priority while the counter is within the list; past its end,
            // control falls to the random branch.
            if(     m_ManualWaves       != null &&
                !(m_WaveNumber > m_ManualWaves.GetLength(0) ))
            {
                EnemyWave curWave = m_ManualWaves[m_WaveNumber - 1];

                // Check Wave Spawn Time
                if( m_SpawnTimer >= curWave.m_SpawnTime )
                {
                    // Subtracting instead of zeroing keeps the overshoot, so frame-time jitter
                    // does not drift the schedule.
                    m_SpawnTimer -= curWave.m_SpawnTime;

                    SpawnWave( curWave );
                }
            }
            else
            {
                if( m_SpawnTimer >= m_NextWaveSpawnTime )
                {
                    m_SpawnTimer -= m_NextWaveSpawnTime;

                    // Uses the counter of the wave about to spawn, so the gap after wave n comes
                    // from sin(n × speed).
                    m_NextWaveSpawnTime   = m_SpawnInterval +
                                            Mathf.Sin( m_WaveNumber * m_SpawnIntervalVarianceSpeed )
                                                * m_SpawnInterval * m_SpawnIntervalVariance;

                    SpawnWave();
                }
            }
        }
    }

    //-----------------------------------------------------------------------------------------
    protected void SpawnWave( EnemyWave wave )
    {
        // The first prefab whose EnemyController reports the wave's type wins; later duplicates
        // are ignored.
        GameObject enemyPrefab = null;

        // Find Prefab
        foreach( GameObject obj in m_EnemyPrefabs )
        {
            if( obj != null )
            {
                EnemyController objEnController = obj.GetComponent<EnemyController>();

                if( objEnController != null &&
                    objEnController.GetEnemyType() == wave.m_Type )
                {
                    enemyPrefab = obj;
                    break;
                }
            }
        }

        // Returning here leaves the counter unchanged, so the same scripted wave is tried again at
        // a later timer check.
        if( !enemyPrefab )
        {
            Debug.Log( "Cannot find enemy prefab!" );
            return;
        }

        // Calculate Position
        Vector3 spawnPos = new Vector3( Mathf.Sin(Mathf.Deg2Rad * wave.m_Position),
                                        Mathf.Cos(Mathf.Deg2Rad * wave.m_Position),
                                        0 ).normalized;
        // The angle runs from +y toward +x (0° is up, 90° is right); the unit vector is scaled to
        // a random radius between the min and max.
        spawnPos *= Random.Range( m_SpawnDistanceMin, m_SpawnDistanceMax );
        spawnPos.z = -2.0f;

        // Unity runs the coroutine up to its first yield inside StartCoroutine, so SpawnSequence
        // reads m_WaveNumber before the increment below.
        StartCoroutine( SpawnSequence( enemyPrefab, spawnPos, wave.m_Quantity ) );

        GameUIManager.ShowIncomingWaveUI( wave.m_Quantity, enemyPrefab.transform.name );
        GameUIManager.TriggerAlertPing();

		AudioManager.PlayManagedSFX( AudioManager.ManagedSFX.SpeechIncoming );

        m_WaveNumber++;

        // Update's timer then stops until SetPause(false).
        if( wave.m_bPauseAfterWaveSpawned )
        {
            EnemyManager.SetPause( true );
        }
    }

    //-----------------------------------------------------------------------------------------
    protected void SpawnWave()
    {
        // Roulette-wheel pick: only types whose minimum wave has been reached take part, each in
        // proportion to its weight.
        int     numEnemyTypes       = m_EnemyWeights.GetLength(0);
        float   totalEnemyWeight    = 0.0f;

        // Calculate Total Weight
        for( int i = 0; i < numEnemyTypes; ++i )
        {
            if( m_WaveNumber >= GlobalDefines.ENEMY_MANAGER_MIN_WAVE[ i+1 ] )
            {
                totalEnemyWeight += m_EnemyWeights[ i ];
            }
        }

        // Select Enemy Type
        float enemyWeight = Random.Range( 0.0f, totalEnemyWeight );
        int enemyTypeIndex = 0;
        totalEnemyWeight = 0.0f;

        // Walks the same cumulative sums and picks the first eligible type whose running total
        // reaches the roll; eligible weights 2, 0, 3 give a total of 5, and a roll of 2.5 stops at
        // 5, picking index 2.
        for( int i = 0; i < numEnemyTypes; ++i )
        {
            if( m_WaveNumber >= GlobalDefines.ENEMY_MANAGER_MIN_WAVE[ i+1 ] )
            {
                totalEnemyWeight += m_EnemyWeights[ i ];

                if( enemyWeight <= totalEnemyWeight )
                {
                    enemyTypeIndex = i;
                    break;
                }
            }
        }

        // Zero here means no type was eligible or every eligible weight is zero.
        if( totalEnemyWeight == 0.0f )
        {
            Debug.Log( "No Enemy Waves Left!" );
            return;
        }
        
     // DEBUG
        if( TEST_ENEMY_TYPE != EnemyType.NONE )
        {
            // Enemy type values map to prefab indices by subtracting one, matching the i+1 offset
            // of the global tables.
            enemyTypeIndex = (int)TEST_ENEMY_TYPE-1;
        }

        if( m_EnemyPrefabs[ enemyTypeIndex ] != null &&
            GlobalDefines.ENEMY_MANAGER_SPAWN_QUANTITY[ enemyTypeIndex+1 ] > 0 )
        {
            EnemyController enController = m_EnemyPrefabs[ enemyTypeIndex ].GetComponent<EnemyController>();

            if( enController != null )
            {
                // Size grows linearly with the wave and truncates: 0.5 per wave gives 0.5 → 0,
                // raised to 1, at wave 1, and 2.5 → 2 at wave 5.
                int iSpawnAmount = (int)( GlobalDefines.ENEMY_MANAGER_SPAWN_QUANTITY[ enemyTypeIndex+1 ] * m_WaveNumber );
                if( iSpawnAmount < 1 )
                {
                    iSpawnAmount = 1;
                }
     // DEBUG
                if( TEST_ENEMY_TYPE != EnemyType.NONE )
                {
                    iSpawnAmount = TEST_ENEMY_NUM;
                }

                // The integer Random.Range excludes 360, so the angle is 0–359; spawn time 0 and
                // no pause, since the caller handles timing.
                EnemyWave wave = new EnemyWave( enController.GetEnemyType(),
                                                Random.Range(0,360),
                                                iSpawnAmount,
                                                0.0f,
                                                false );

                SpawnWave( wave );
            }
        }
    }

    //-----------------------------------------------------------------------------------------
    private IEnumerator SpawnSequence( GameObject enemyPrefab, Vector3 spawnPos, int quantity )
    {
        // Spreads the wave over about two seconds: 4 enemies come 0.5 s apart, the first on the
        // first pass because the timer starts at zero.
        float       enemySpawnTime  = 2.0f / quantity;
        float       timer           = 0.0f;
        int         numSpawned      = 0;
        LayerMask   layerMask       = LayerMask.GetMask(    "Enemy",
                                                            "SmallEnemy" );

        float healthBonusMulti = 0;
        // Wave 25 gives (25 − 20) × 0.02 = 0.1, so maximum health rises by 10%.
        if (m_WaveNumber > 20)
            healthBonusMulti = (m_WaveNumber - 20) * 0.02f;

        // Clearance radius is half the larger x/y extent of the prefab collider's bounds.
        Vector3     enemySize       = enemyPrefab.GetComponent<Collider>().bounds.size;
        float       enemyRadius     = Mathf.Max( enemySize.x, enemySize.y ) * 0.5f;

        while( numSpawned < quantity )
        {
            timer -= Time.deltaTime;

            if( timer <= 0.0f )
            {
                numSpawned++;

                // Adding to the timer keeps the average pace over long frames; still at most one
                // enemy spawns per frame.
                timer += enemySpawnTime;

                Vector3 Pos = spawnPos;
                Pos.x += Random.Range( -8.0f, 8.0f );
                Pos.y += Random.Range( -8.0f, 8.0f );

                // Make sure position clear
                while( Physics.CheckSphere( Pos, enemyRadius, layerMask ) )
                {
                    // Rerolls the ±8 jitter once per frame while the sphere overlaps Enemy or
                    // SmallEnemy colliders, so the sequence waits while the area stays occupied.
                    Pos = spawnPos;
                    Pos.x += Random.Range( -8.0f, 8.0f );
                    Pos.y += Random.Range( -8.0f, 8.0f );

                    yield return null;
                }

                // Create Warp FX
                FXManager.SpawnWarpFX( Pos );

                GameObject enemyObj = Instantiate( enemyPrefab, Pos,
                                                    Quaternion.identity );

                enemyObj.transform.SetParent( m_EnemyParent.transform );

                // Turns the enemy so its up axis points at the world origin in the xy plane.
                enemyObj.transform.rotation = Quaternion.LookRotation( Vector3.forward, 
                                                                        new Vector3( -Pos.x,
                                                                                    -Pos.y,
                                                                                    0 ) );

                // Buff Health if past wave 20
                if (healthBonusMulti > 0)
                {
                    Health healthCmp = enemyObj.GetComponent<Health>();

                    if (healthCmp)
                    {
                        float oldMax = healthCmp.GetHealthMax();
                        healthCmp.SetHealthMax(oldMax + oldMax * healthBonusMulti);
                    }
                }
            }

            yield return null;
        }
     }

    //-----------------------------------------------------------------------------------------
    public static void SetPause( bool paused )
    {
        // Null checks let callers use these before Awake has set the instance.
        if( m_Instance )
        {
            m_Instance.m_Paused = paused;
        }
    }

    //-----------------------------------------------------------------------------------------
    public static int GetEnemyWave()
    {
        if( m_Instance )
        {
            // One past the last wave spawned, not the current one.
            return m_Instance.m_WaveNumber;
        }

        return 0;
    }

    private void InitLevelDefinitionData()
    {
        // Without a level definition, the inspector values, m_EnemyWeights included, stay in use.
        LevelDefinition currLevel = LevelDefinitionManager.GetCurrentLevelDefinition();
        if( currLevel == null )
        {
            return;
        }

        // Weights restart at zero, so prefabs the level data does not list are never picked by the
        // random roll.
        m_EnemyWeights = new float[ m_EnemyPrefabs.Length ];

        // Update Wave Data
        foreach( EnemyManagerAutoSpawnData data in currLevel.m_EnemyManagerData.m_AutoSpawnData )
        {
            int prefabIndex = -1;

            for( int i = 0; i < m_EnemyPrefabs.Length; ++i )
            {
                GameObject prefab = m_EnemyPrefabs[i];

                if( prefab != null &&
                    prefab.GetComponent<EnemyController>().GetEnemyType() == data.m_Type )
                {
                    prefabIndex = i;
                    break;
                }
            }

            if( prefabIndex == -1 )
            {
                Debug.LogError( "Prefab for Enemy Type " + data.m_Type + " not found!" );
                continue;
            }
                
            // If a type appears twice, the later entry's weight wins.
            m_EnemyWeights[ prefabIndex ] = data.m_Weight;
        }

        // These replace the inspector values before Start computes the first interval.
        m_SpawnInterval                 = currLevel.m_EnemyManagerData.m_SpawnInterval;
        m_SpawnIntervalVariance         = currLevel.m_EnemyManagerData.m_SpawnIntervalVariance;
        m_SpawnIntervalVarianceSpeed    = currLevel.m_EnemyManagerData.m_SpawnIntervalVarianceSpeed;
        m_SpawnDistanceMin              = currLevel.m_EnemyManagerData.m_SpawnDistanceMin;
        m_SpawnDistanceMax              = currLevel.m_EnemyManagerData.m_SpawnDistanceMax;
    }
}

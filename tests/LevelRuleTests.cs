/*
 * Checks level rules by driving a running game through the Level and Game helpers: start a level,
 * tune public fields, advance simulated time with Game.Wait or Game.Frame, then assert on the
 * results. The facts cover random and scripted enemy waves, power flowing from generators through
 * linked nodes into batteries, radar pings, the miner's power, storage and carrier bookings,
 * health limits, and fighter movement. Each fact calls Level.Start first, and later steps rely on
 * the state that earlier steps in the same fact left behind.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class LevelRuleTests
{
	[Fact]
	public void RandomWavesPickEligibleTypesByWeightAndGrowWithTheWave()
	{
		Level.Start(2);
		EnemyManager enemies = Game.Get<EnemyManager>("EnemyManager");
		enemies.m_SpawnInterval = 1.0f;
		enemies.m_SpawnIntervalVariance = 0.0f;
		enemies.m_EnemyWeights = new[] { 0.0f, 1.0f, 1.0f, 1.0f };
		// With a one-second interval and no variance, 28 seconds still leave the game on wave 1
		// with no incoming-wave text, so this level does not advance waves on that timer alone.
		Game.Wait(28.0f);
		Assert.Equal(1, EnemyManager.GetEnemyWave());
		Assert.False(Game.Shown("GameUI/IncomingWaveText"));

		enemies.m_EnemyWeights = new[] { 1.0f, 0.0f, 0.0f, 0.0f };
		Level.NextWave();
		Assert.Equal("1 x Fighter", Level.WaveText);
		Level.NextWave();
		// Index 3 carries weight 1000 yet the wave comes out as one Bomber, so a type that is not
		// yet eligible on this wave must get no weight at all.
		enemies.m_EnemyWeights = new[] { 0.0f, 1.0f, 0.0f, 1000.0f };
		Level.NextWave();
		Assert.Equal("1 x Bomber", Level.WaveText);
		enemies.m_EnemyWeights = new[] { 1.0f, 0.0f, 0.0f, 0.0f };
		Level.NextWave();
		// Same weights as wave 2 but one more enemy, so the wave's size grows as the wave number
		// rises.
		Assert.Equal("2 x Fighter", Level.WaveText);
		// Takes the highest maximum health among spawned Fighter clones, so one stray weaker enemy
		// cannot lower the result.
		float Strongest() { return Game.Find("Enemies").GetComponentsInChildren<Health>().Where(h => h.name == "Fighter(Clone)").Max(h => h.GetHealthMax()); }
		while (EnemyManager.GetEnemyWave() < 21) { Level.NextWave(); }
		Game.Wait(0.9f);
		// The 0.9 second wait lets the wave's enemies spawn. Max health is 5.0 at wave 21 and 5.1
		// at wave 22, so it now grows by 0.1 per wave.
		Assert.Equal(5.0f, Strongest());
		Level.NextWave();
		Game.Wait(0.9f);
		Assert.Equal(5.1f, Strongest(), 3);
	}

	[Fact]
	public void ScriptedWavesPlayInOrderAndPauseThenRandomWavesFollow()
	{
		Level.Start(0);
		string[] waves = { "1 x Fighter", "2 x Fighter", "3 x Fighter" };
		float[] times = { 10.0f, 25.0f, 40.0f };
		for (int i = 0; i < waves.Length; i++)
		{
			Level.NextWave();
			Assert.Equal(waves[i], Level.WaveText);
			// The scripted waves arrive near 10, 25 and 40 seconds, each allowed 0.2 seconds of
			// slack.
			Assert.InRange(Time.time, times[i], times[i] + 0.2f);
		}
		Game.Wait(30.0f);
		Assert.Equal(4, EnemyManager.GetEnemyWave());
		// After 30 more seconds the wave is still 4 and 1 + 2 + 3 = 6 enemies remain, so the
		// script pauses spawning until something unpauses it.
		Assert.Equal(6, Game.Find("Enemies").transform.childCount);

		EnemyManager.SetPause(false); // as the prologue's absent dialogue code would
		Level.NextWave();
		Assert.Equal(5, EnemyManager.GetEnemyWave());
		// Either answer is accepted, since waves after the script are picked at random.
		Assert.Contains(Level.WaveText, new[] { "2 x Fighter", "1 x Bomber" });
	}

	[Fact]
	public void BatteryDrawsOnlyThroughLinkedNodesFromAGeneratorWithPower()
	{
		Level.Start();
		GameObject cell = Level.Node("Battery", 35.0f);
		PowerBattery battery = cell.AddComponent<PowerBattery>();
		battery.m_StartingPower = 0.0f;
		Game.Wait(2.0f);
		// At 35 units out and with no link, the battery gains nothing.
		Assert.Equal(0.0f, battery.GetPower());

		Level.Node("Relay", 18.0f);
		Game.Wait(3.5f);
		// Placing a relay at 18 links the battery, and it fills to 3.0 within 3.5 seconds.
		Assert.Equal(3.0f, battery.GetPower());

		PowerGenerator station = Game.Get<PowerGenerator>("SpaceStation");
		station.m_PowerGenSpeed = 0.0f;
		station.RemovePower(100.0f);
		battery.RemovePower(3.0f);
		PowerGenerator far = Level.Node("Generator", -30.0f).AddComponent<PowerGenerator>();
		Game.Wait(4.0f);
		// The station is drained and generates nothing, yet the battery refills to 3.0. That power
		// comes from the far generator at -30, which drops below 100.
		Assert.Equal(3.0f, battery.GetPower());
		Assert.Equal(0.0f, station.GetPower());
		Assert.True(far.GetPower() < 100.0f);
	}

	[Fact]
	public void RadarPaysAQuarterAPingAndRevealsOnlyWithinRange()
	{
		Level.Start();
		GameObject radar = Game.Find("Radar");
		radar.transform.position = new Vector3(60.0f, 0.0f, 0.0f);
		PowerBattery battery = radar.GetComponent<PowerBattery>();
		Cloaking near = Level.Spawn(EnemyType.Cloaker, new Vector3(60.0f, 39.0f, 0.0f)).GetComponent<Cloaking>();
		Cloaking far = Level.Spawn(EnemyType.Cloaker, new Vector3(60.0f, -41.0f, 0.0f)).GetComponent<Cloaking>();
		float power = battery.GetPower();
		Game.Wait(1.0f);
		// One second costs exactly one ping of 0.25. The cloaker 39 units away is revealed, and
		// the one 41 units away stays cloaked.
		Assert.Equal(power - 0.25f, battery.GetPower(), 3);
		Assert.False(near.IsCloaked());
		Assert.True(far.IsCloaked());

		battery.RemovePower(battery.GetPower() - 0.24f);
		Game.Wait(3.0f);
		// With 0.24 left, less than a ping, no power is spent and the near cloaker cloaks again.
		Assert.Equal(0.24f, battery.GetPower(), 3);
		Assert.True(near.IsCloaked());
	}

	[Fact]
	public void MinerNeedsPowerStopsWhenFullAndBooksCarriers()
	{
		Level.Start();
		GameObject site = Game.Find("MinerObjective"), rock = Game.Find("AsteroidObjective");
		Miner miner = site.GetComponent<Miner>();
		CrystalStore store = rock.GetComponent<CrystalStore>();
		site.transform.position = new Vector3(-50.0f, 0.0f, 0.0f);
		rock.transform.position = new Vector3(-55.0f, 0.0f, 0.0f);
		site.GetComponent<PowerBattery>().RemovePower(3.0f);
		float stored = miner.GetStoredCrystal(), left = store.m_Amount;
		Game.Wait(1.0f);
		// Far from the station and drained of 3 power, the miner neither mines nor takes crystal
		// from the asteroid.
		Assert.False(miner.IsMining());
		Assert.Equal(stored, miner.GetStoredCrystal());
		Assert.Equal(left, store.m_Amount);

		site.transform.position = new Vector3(-12.0f, 0.0f, 0.0f);
		rock.transform.position = new Vector3(-20.0f, 6.0f, 0.0f);
		miner.m_StorageSize = 4.0f;
		Game.Wait(3.0f);
		Assert.Equal(4.0f, miner.GetStoredCrystal());
		Assert.False(miner.IsMining());
		left = store.m_Amount;
		Game.Wait(1.0f);
		// Once storage reaches 4.0 the miner stops, and the asteroid's amount no longer falls.
		Assert.Equal(left, store.m_Amount);

		miner.CarrierOnRoute(3.0f);
		Assert.Equal(1.0f, miner.GetAvailableStoredCrystal());
		Assert.Equal(3.0f, miner.RemoveStoredCrystal(3.0f));
		miner.CarrierOnRoute(2.0f);
		// Booking 3 then 2 against 4 stored: after 3 are removed, 1 is left and 2 are booked, so
		// available is -1.
		Assert.Equal(-1.0f, miner.GetAvailableStoredCrystal());
		// The removal returns only the 1 actually stored, and the booking is cleared with it.
		Assert.Equal(1.0f, miner.RemoveStoredCrystal(2.0f));
		Assert.Equal(0.0f, miner.GetStoredCrystal());
		Assert.Equal(0.0f, miner.GetAvailableStoredCrystal());

		Refinery refinery = Game.Get<Refinery>("Refinery");
		Refinery closer = new GameObject("Refinery2").AddComponent<Refinery>();
		closer.transform.position = new Vector3(-20.0f, 0.0f, 0.0f);
		// The null entry must be skipped. The closer refinery sits 8 units from the miner at -12.
		miner.SelectClosestRefinery(new[] { null, refinery, closer });
		Assert.Same(closer, miner.GetClosestRefinery());
	}

	[Fact]
	public void HealthChangesOnlyInPlayWithinInvulnerabilityMaxAndIncomingDamage()
	{
		Level.Start();
		Health station = Game.Get<Health>("SpaceStation");
		station.ChangeHealth(-60.0f);
		station.SetInvulnerable(true);
		station.ChangeHealth(-10.0f);
		Assert.Equal(40.0f, station.GetCurrentHealth());
		station.AddIncomingDamage(40.0f);
		// Invulnerability blocked the second hit, so health is 40. Incoming damage of 40 equals
		// that health, which does not count as greater.
		Assert.False(station.HasHealthGreaterThanIncomingDamage());
		station.SetInvulnerable(false);
		station.ChangeHealth(-10.0f);
		Assert.True(station.HasHealthGreaterThanIncomingDamage());
		station.SetInvulnerable(true);
		station.ChangeHealth(500.0f);
		// Healing still applies while invulnerable, but it is capped at the maximum of 100.
		Assert.Equal(100.0f, station.GetCurrentHealth());

		Game.Get<Health>("Radar").ChangeHealth(-20.0f);
		Game.Get<Health>("Fighter").ChangeHealth(-10.0f);
		Game.Frame();
		Assert.Null(Game.Find("Radar"));
		// Each lethal hit removes its object within one frame.
		Assert.Null(Game.Find("Fighter"));

		Object.Destroy(Game.Get<LevelManager>("LevelManager"));
		Game.Frame();
		station.SetInvulnerable(false);
		station.ChangeHealth(-50.0f);
		// Once LevelManager is destroyed, damage no longer changes health.
		Assert.Equal(100.0f, station.GetCurrentHealth());
	}

	[Fact]
	public void FighterSinksToFightingHeightFollowsItsTetherAndDiesWithoutIt()
	{
		Level.Start();
		GameObject fighter = Game.Find("Fighter"), station = Game.Find("SpaceStation");
		Game.Wait(0.5f);
		Assert.Equal(new Vector3(0.0f, -4.0f, 0.0f), fighter.transform.position);

		fighter.GetComponent<FUFighterController>().LaunchFinished(new Vector3(0.0f, -4.0f, -0.05f));
		Game.Wait(0.5f);
		// Depth falls from -0.05 to -1.05 in half a second.
		Assert.Equal(-1.05f, fighter.transform.position.z, 2);
		Game.Wait(2.0f);
		// Depth stops at -2.0, and the fighter sits over the station at the origin.
		Assert.Equal(-2.0f, fighter.transform.position.z);
		Assert.Equal(Vector2.zero, (Vector2)fighter.transform.position);

		station.transform.position = new Vector3(20.0f, 0.0f, 0.0f);
		Game.Wait(1.0f);
		// The station moves 20 units, and the fighter covers about 5 of them in one second.
		Assert.Equal(5.0f, fighter.transform.position.x, 1);
		Object.Destroy(station);
		Game.Frame();
		// Two frames are needed: the first one removes the station, and the fighter is gone by the
		// second.
		Game.Frame();
		Assert.Null(Game.Find("Fighter"));
	}
}

/*
 * Runs the Level scene one frame at a time and checks gameplay: level loading from the menu,
 * scripted waves, damage and healing effects, power flow, radar pings, mining, fighter upgrades,
 * structure status icons, floating health bars and dialogue camera moves. The Level helper selects
 * a level definition before the scene starts, finds a health bar by its screen position, spawns
 * enemy prefabs and advances frames until the wave counter changes. Calls that the scene would
 * normally receive from other game objects are made directly by the tests.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Arrangements of the Level scene shared by the level tests.</summary>
static class Level
{
	/// <summary>Starts the Level scene on campaign 1's level (or an endless map), chosen as the level select would.</summary>
	public static void Start(int level = 1, GameMode mode = GameMode.Campaign, Action<PersistentData> setup = null)
	{
		// The definition has to be set before the scene loads. The caller's setup runs last, after
		// the selected level and mode are stored, so it can change them.
		LevelDefinitionManager.SetLevel(1, level, mode);
		Game.Start("Level", d => { d.SelectedLevelSet(level); d.SelectedGameModeSet(mode); setup?.Invoke(d); });
	}

	/// <summary>The fill of the UI bar shown at (x, y) pixels from the screen centre (12 pixels a unit), or null.</summary>
	public static Image Bar(float x, float y)
	{
		// Only active direct children of GameUI that have a BarForeground child are bars. A bar
		// matches when its anchored position lies within half a pixel of (x, y). For example, a
		// fighter at world x 5 has its bar at x 60.
		return Game.Find("GameUI").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.Find("BarForeground"))
			.Where(t => (((RectTransform)t).anchoredPosition - new Vector2(x, y)).magnitude < 0.5f)
			.Select(t => t.Find("BarForeground").GetComponent<Image>()).FirstOrDefault();
	}

	public static GameObject Spawn(EnemyType type, Vector3 at)
	{
		// Enemy type values index the prefab array from 1, so type n uses m_EnemyPrefabs[n - 1].
		return Object.Instantiate(Game.Get<EnemyManager>("EnemyManager").m_EnemyPrefabs[(int)type - 1], at, Quaternion.identity);
	}

	public static GameObject Node(string name, float x)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, 0.0f, 0.0f);
		go.AddComponent<Collider>();
		go.AddComponent<PowerNode>();
		return go;
	}

	/// <summary>Runs frames until the next wave spawns (at most the given time).</summary>
	public static void NextWave(float seconds = 30.0f)
	{
		int wave = EnemyManager.GetEnemyWave();
		// The limit is 30 frames for each second given, so 30 seconds allows 900 frames. The loop
		// stops on the first frame in which the wave counter changes.
		for (int i = 0; i < seconds * 30 && EnemyManager.GetEnemyWave() == wave; i++) { Game.Frame(); }
	}

	public static string WaveText { get { return Game.Text("GameUI/IncomingWaveText"); } }
}

public class LevelJobTests
{
	[Fact]
	public void PlayLoadsTheLevelWithTheSelectedMapsDefinition()
	{
		Game.Start(setup: d => { d.UnlockEverything(); d.CampaignLevelSetPurchased(1, 3); });
		Image fader = Game.Get<Image>("GlobalFullscreenFader/Image");
		Assert.True(Game.Click("MainMenuCanvas/CampaignButton"));
		Assert.True(Game.Click("LevelSelectCanvas/ContentView/Endless3Button"));
		Assert.True(Game.Click("LevelSelectCanvas/LevelDetailsPanel/PlayButton"));

		var start = UnityEngine.Analytics.Analytics.Sent.Single(e => e.Key == "LevelStart").Value;
		Assert.Equal("level3", start["level"]);
		Assert.Equal("Endless", start["gameMode"]);
		// The loading screen may take several frames to appear; up to 60 are run. While it shows,
		// the fader is fully black.
		for (int i = 0; i < 60 && !Game.Shown("LoadingScreen(Clone)"); i++) { Game.Frame(); }
		Assert.True(Game.Shown("LoadingScreen(Clone)"));
		Assert.Equal(Color.black, fader.color);
		// One frame later the menu has been replaced by the level. The spawn interval and enemy
		// weights come from the map definition for endless level 3.
		Game.Frame();
		Assert.False(Game.Shown("LoadingScreen(Clone)"));
		Assert.Null(Game.Find("MainMenuCanvas"));
		Assert.Equal(LevelManager.LevelState.Active, LevelManager.GetLevelState());
		EnemyManager enemies = Game.Get<EnemyManager>("EnemyManager");
		Assert.Equal(20.0f, enemies.m_SpawnInterval);
		Assert.Equal(new[] { 1.0f, 0.6f, 0.4f, 0.2f }, enemies.m_EnemyWeights);
	}

	[Fact]
	public void ScriptedWaveArrivesOnTheSpawnRingWithItsWarning()
	{
		Level.Start(1);
		// After 20.1 seconds the warning shows the wave's contents, both audio sources play and
		// the counter reads wave 2.
		Game.Wait(20.1f);
		Assert.Equal("2 x Fighter", Level.WaveText);
		Assert.True(Game.Get<AudioSource>("GameUI").isPlaying);
		Assert.True(Game.Get<AudioSource>("AudioManager").isPlaying);
		Assert.Equal(2, EnemyManager.GetEnemyWave());
		// Three seconds later the warning is gone and two fighters sit on the ring: x within 8 of
		// centre, y from 67 to 93, z -2.
		Game.Wait(3.0f);
		Assert.False(Game.Shown("GameUI/IncomingWaveText"));
		Transform enemies = Game.Find("Enemies").transform;
		Assert.Equal(2, enemies.childCount);
		foreach (Transform enemy in enemies)
		{
			Assert.Equal("Fighter(Clone)", enemy.name);
			Assert.InRange(enemy.position.x, -8.0f, 8.0f);
			Assert.InRange(enemy.position.y, 67.0f, 93.0f);
			Assert.Equal(-2.0f, enemy.position.z);
		}
	}

	[Fact]
	public void DamageShowsOnTheBarSmokeAndOverlayAndHealingShowsItsEffect()
	{
		Level.Start();
		Health station = Game.Get<Health>("SpaceStation");
		ParticleSystem smoke = Game.Get<ParticleSystem>("SpaceStation/SmokePlumeFX(Clone)");
		station.UseHealFX(true); // Health's callers (repair station, weapons) are absent
		Game.Frame();
		Assert.False(smoke.emission.enabled);

		// With a maximum of 100, losing 60 leaves the bar at 0.4 and sets the overlay to the lost
		// share, 0.6. Smoke starts once damaged.
		station.ChangeHealth(-60.0f);
		Game.Frame();
		Assert.Equal(0.4f, Level.Bar(0.0f, 24.0f).fillAmount, 3);
		Assert.True(smoke.emission.enabled);
		Assert.Equal(0.6f, Game.Get<MeshRenderer>("SpaceStation").material.GetFloat("_DamageOverlay"), 3);
		Assert.False(Game.Shown("SpaceStation/HealFX(Clone)"));
		station.ChangeHealth(10.0f);
		// Healing shows the heal effect at once and hides it within 0.6 seconds; 40 plus 10 leaves
		// health at 50.
		Assert.True(Game.Shown("SpaceStation/HealFX(Clone)"));
		Game.Wait(0.6f);
		Assert.False(Game.Shown("SpaceStation/HealFX(Clone)"));
		Assert.Equal(50.0f, station.GetCurrentHealth());
	}

	[Fact]
	public void GeneratorRechargesABatteryThroughTheNetworkAndRegenerates()
	{
		Level.Start();
		Game.Find("AsteroidObjective").transform.position = new Vector3(-80.0f, 0.0f, 0.0f);
		PowerBattery battery = Game.Get<PowerBattery>("Radar");
		PowerGenerator generator = Game.Get<PowerGenerator>("SpaceStation");
		// Draining 3 empties the radar's bar, which sits 12 units right of the station, at x 144.
		battery.RemovePower(3.0f);
		Game.Frame();
		Assert.InRange(Level.Bar(144.0f, 18.0f).fillAmount, 0.0f, 0.1f);

		// Up to 90 frames are allowed for the generator to refill the battery to 3 over the
		// network. This draws the generator below full, which shows its own bar; within 4 seconds
		// it regenerates.
		for (int i = 0; i < 90 && battery.GetPower() < 3.0f; i++) { Game.Frame(); }
		Assert.Equal(3.0f, battery.GetPower());
		Assert.InRange(generator.GetPower(), 90.0f, 99.5f);
		Assert.NotNull(Level.Bar(0.0f, 18.0f));
		Game.Wait(4.0f);
		Assert.InRange(generator.GetPower(), 99.5f, 100.0f);
	}

	[Fact]
	public void RadarPingRevealsACloakedEnemyForBatteryPower()
	{
		Level.Start();
		Cloaking cloaker = Level.Spawn(EnemyType.Cloaker, new Vector3(12.0f, 30.0f, 0.0f)).GetComponent<Cloaking>();
		Game.Frame();
		// While cloaked and not yet pinged, the radar has spent no power, so its battery shows no
		// bar.
		Assert.True(cloaker.IsCloaked());
		Assert.Null(Level.Bar(144.0f, 18.0f));
		Game.Wait(1.0f);
		// Within a second the radar's ping reveals the cloaker. Paying battery power for it makes
		// the battery's bar appear.
		Assert.False(cloaker.IsCloaked());
		Assert.NotNull(Level.Bar(144.0f, 18.0f));
	}

	[Fact]
	public void MinerMinesTheAsteroidForCarriersAndFindsTheRefinery()
	{
		Level.Start();
		Miner miner = Game.Get<Miner>("MinerObjective");
		CrystalStore rock = Game.Get<CrystalStore>("AsteroidObjective");
		Game.Wait(2.0f);
		Assert.True(miner.IsMining());
		// After 2 seconds the miner holds about 10, roughly 5 a second, and the asteroid has lost
		// exactly what the miner holds.
		Assert.InRange(miner.GetStoredCrystal(), 9.5f, 10.5f);
		Assert.Equal(100.0f - miner.GetStoredCrystal(), rock.m_Amount, 3);

		// The carrier's and launcher's calls, whose code is absent.
		float stored = miner.GetStoredCrystal();
		miner.CarrierOnRoute(4.0f);
		// A carrier on route reserves 4, which lowers the amount available but not the amount
		// stored, until the 4 is actually removed.
		Assert.Equal(stored - 4.0f, miner.GetAvailableStoredCrystal(), 3);
		Assert.Equal(4.0f, miner.RemoveStoredCrystal(4.0f));
		Assert.Equal(stored - 4.0f, miner.GetStoredCrystal(), 3);
		miner.SelectClosestRefinery(Object.FindObjectsOfType<Refinery>());
		Assert.Same(Game.Get<Refinery>("Refinery"), miner.GetClosestRefinery());

		// During a dialogue the asteroid still depletes, but the miner keeps nothing.
		DialogManager.ShowDialog(0); // as the absent dialogue code would
		stored = miner.GetStoredCrystal();
		float left = rock.m_Amount;
		Game.Wait(1.0f);
		Assert.Equal(stored, miner.GetStoredCrystal());
		// The asteroid loses about 5 in the second, the same rate as before the dialogue.
		Assert.InRange(left - rock.m_Amount, 4.5f, 5.5f);
	}

	[Fact]
	public void LaunchedFighterHasItsUpgradesAndCountsForTheQuest()
	{
		Level.Start(setup: d =>
		{
			d.PersistentUpgradeAddLevel((int)PersistentUpgradeType.FighterHealth);
			d.PersistentUpgradeAddLevel((int)PersistentUpgradeType.FighterHealth);
			d.PersistentUpgradeAddLevel((int)PersistentUpgradeType.FighterDamage);
			d.m_DailyQuests[1].m_Type = DailyQuestType.BuildFighters;
		});
		FUFighterController fighter = Game.Get<FUFighterController>("Fighter");
		Assert.Equal(12.0f, fighter.GetComponent<Health>().GetHealthMax(), 3);
		Assert.Equal(1.1f, fighter.GetComponent<Weapon>().GetShotDamage(), 3);
		Assert.False(fighter.GetComponent<Targeting>().enabled);

		fighter.LaunchFinished(new Vector3(5.0f, -5.0f, 0.0f)); // as the absent launcher would
		// Targeting stays off until the launch finishes. Finishing places the fighter and adds 1
		// to the BuildFighters quest in slot 1.
		Assert.True(fighter.GetComponent<Targeting>().enabled);
		Assert.Equal(new Vector3(5.0f, -5.0f, 0.0f), fighter.transform.position);
		Assert.Equal(1, Game.Data.m_DailyQuests[1].m_Progress);
	}

	[Fact]
	public void StructureStatusShowsOutOfPowerOrDisabled()
	{
		Level.Start();
		const string path = "Radar/StructureStatus";
		StructureStatus status = Game.Get<StructureStatus>(path);
		Assert.False(Game.Shown(path));
		status.SetPowerLow(true);
		Assert.True(Game.Shown(path));
		Assert.Equal("OutOfPower", status.m_Icon.sprite.name);
		// When both flags are set, the Disabled icon takes precedence over OutOfPower. The status
		// stays shown until both flags are cleared.
		status.SetDisabled(true);
		Assert.Equal("Disabled", status.m_Icon.sprite.name);
		status.SetPowerLow(false);
		Assert.True(Game.Shown(path));
		status.SetDisabled(false);
		Assert.False(Game.Shown(path));
	}

	[Fact]
	public void BarFollowsItsObjectOnScreenForASecondAfterAChange()
	{
		Level.Start();
		GameObject fighter = Game.Find("Fighter");
		// No bar is shown at full health.
		Assert.Null(Level.Bar(0.0f, -24.0f));
		fighter.GetComponent<Health>().ChangeHealth(-5.0f);
		Game.Frame();
		Assert.Equal(0.5f, Level.Bar(0.0f, -24.0f).fillAmount);
		// The bar follows its object at 12 pixels a unit: x 5 moves it to x 60. At x 100 the
		// position would be 1200, and no bar is found at either place.
		fighter.transform.position = new Vector3(5.0f, -4.0f, 0.0f);
		Game.Frame();
		Assert.Null(Level.Bar(0.0f, -24.0f));
		Assert.NotNull(Level.Bar(60.0f, -24.0f));
		fighter.transform.position = new Vector3(100.0f, -4.0f, 0.0f);
		Game.Frame();
		Assert.Null(Level.Bar(60.0f, -24.0f));
		Assert.Null(Level.Bar(1200.0f, -24.0f));
		fighter.transform.position = new Vector3(5.0f, -4.0f, 0.0f);
		// After waiting a second, the earlier bar from the loss of 5 has run out; a new loss of 1
		// brings it back at 0.4.
		Game.Wait(1.0f);
		fighter.GetComponent<Health>().ChangeHealth(-1.0f);
		Game.Frame();
		Assert.Equal(0.4f, Level.Bar(60.0f, -24.0f).fillAmount, 3);
		// The bar is still present 0.9 seconds after the change and gone by 1.1 seconds.
		Game.Wait(0.9f);
		Assert.NotNull(Level.Bar(60.0f, -24.0f));
		Game.Wait(0.2f);
		Assert.Null(Level.Bar(60.0f, -24.0f));
	}

	[Fact]
	public void DialogueMovesTheCameraToThePingedObject()
	{
		Level.Start(1);
		// Dialogue 5 pings the miner. Within 1.2 seconds the camera pans to x -12 at size 12, and
		// the ping is removed within 4 more seconds.
		DialogManager.ShowDialog(5); // as the absent dialogue code would
		Assert.True(DialogManager.IsDialogInProgress());
		Game.Wait(1.2f);
		Camera camera = Game.Get<Camera>("GameCamera/Main Camera");
		Assert.Equal(new Vector3(-12.0f, 0.0f, -10.0f), camera.transform.position);
		Assert.Equal(12.0f, camera.orthographicSize, 3);
		Assert.True(Game.Shown("MinerObjective/RadarPing(Clone)"));
		Game.Wait(4.0f);
		Assert.Null(Game.Find("MinerObjective/RadarPing(Clone)"));
	}
}

// The Level scene: managers first (the bars of Health and power objects ask GameUIManager for a bar as they wake),
// then the station, a radar, a miner, an asteroid and a fighter tethered to the station.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Makes an object and passes it to Engine.MakePrefab. Unlike Root, it does not add the object
	/// to s_Roots, so ActivateRoots never activates it. With ui true it gets a RectTransform, which
	/// the UI bar prefabs need.
	/// </summary>
	static GameObject Prefab(string name, bool ui = false)
	{
		GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		Engine.MakePrefab(go);
		return go;
	}

	/// <summary>
	/// Builds the unit as an inactive root through Root(name, false), so its components stay
	/// inactive until ActivateRoots. Every unit gets a 2x2x1 collider. Health is added only when
	/// health is above zero, so the asteroid, built with 0, has none.
	/// </summary>
	static GameObject Unit(string name, Vector3 position, float health, string tag = "Untagged")
	{
		GameObject go = Root(name, false);
		go.tag = tag;
		go.transform.position = position;
		go.AddComponent<Collider>().size = new Vector3(2.0f, 2.0f, 1.0f);
		if (health > 0.0f) { go.AddComponent<Health>().m_HealthMax = health; }
		return go;
	}

	static void BuildLevel()
	{
		// Roots are activated in the order they were added to s_Roots, so these managers wake
		// before the units created further down.
		Root("LevelManager", false).AddComponent<LevelManager>();
		Root("DialogManager", false).AddComponent<DialogManager>();

		// The camera is a child of an inactive root and sits 10 units back along z from the z = 0
		// plane, where all units are placed.
		GameObject cam = Root("GameCamera", false);
		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.transform.SetParent(cam.transform);
		mainCamera.transform.position = new Vector3(0.0f, 0.0f, -10.0f);
		Camera camera = mainCamera.AddComponent<Camera>();
		camera.orthographicSize = 30.0f;
		cam.AddComponent<GameCameraController>().m_Camera = camera;

		GameObject ui = Root("GameUI");
		RectTransform canvas = (RectTransform)ui.transform;
		// Screen.width and Screen.height are read once at build time, so the canvas centre and
		// size do not follow a later resize.
		canvas.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0.0f);
		canvas.sizeDelta = new Vector2(Screen.width, Screen.height);
		GameUIManager gameUI = ui.AddComponent<GameUIManager>();
		gameUI.m_Canvas = canvas;
		// Three bar prefabs, in the order NormalBar, TimerBar, ResourceBar. Each gets
		// BarBackground and BarForeground Image children, created through Ui by path.
		gameUI.m_UIBarPrefabs = new[] { "NormalBar", "TimerBar", "ResourceBar" }.Select(n =>
		{
			GameObject bar = Prefab(n, true);
			Add<Image>(bar, "BarBackground");
			Add<Image>(bar, "BarForeground");
			return bar;
		}).ToArray();
		gameUI.m_IncomingWaveText = Txt(ui, "IncomingWaveText");
		// The wave text is built and then hidden, so it starts inactive when the canvas is
		// activated.
		Hidden(gameUI.m_IncomingWaveText.gameObject);
		gameUI.m_AlertSound = ui.AddComponent<AudioSource>();

		FXManager fx = Root("FXManager", false).AddComponent<FXManager>();
		fx.m_WarpFXPrefab = Prefab("WarpFX");
		fx.m_HealFXPrefab = Prefab("HealFX");
		fx.m_SmokePlumeFXPrefab = Prefab("SmokePlumeFX");
		// Only the smoke plume prefab gets a ParticleSystem; the other three FX prefabs are bare
		// objects.
		fx.m_SmokePlumeFXPrefab.AddComponent<ParticleSystem>();
		fx.m_RadarPingPrefab = Prefab("RadarPing");

		GameObject audio = Root("AudioManager", false);
		// A single source at index 0, matching ManagedSFX.SpeechIncoming, the only value of that
		// enum.
		audio.AddComponent<AudioManager>().m_ManagedSFX = new[] { audio.AddComponent<AudioSource>() };

		EnemyManager enemies = Root("EnemyManager", false).AddComponent<EnemyManager>();
		enemies.m_EnemyPrefabs = new[] { EnemyType.Fighter, EnemyType.Bomber, EnemyType.Cloaker, EnemyType.Frigate }.Select(type =>
		{
			GameObject enemy = Prefab(type.ToString());
			enemy.tag = "Enemy";
			enemy.layer = LayerMask.NameToLayer("Enemy");
			enemy.AddComponent<Collider>();
			enemy.AddComponent<EnemyController>().m_EnemyType = type;
			// Health scales with the enum's underlying value; for example, a value of 3 gives 15.
			// A type whose value is 0 would get 0 health.
			enemy.AddComponent<Health>().m_HealthMax = 5.0f * (int)type;
			if (type == EnemyType.Cloaker) { enemy.AddComponent<Cloaking>(); }
			return enemy;
		}).ToArray();
		// The weights pair with m_EnemyPrefabs by position, so Fighter to Frigate weigh 4:3:2:1.
		// Reordering either array changes which weight applies to which enemy.
		enemies.m_EnemyWeights = new[] { 4.0f, 3.0f, 2.0f, 1.0f };

		GameObject station = Unit("SpaceStation", Vector3.zero, 100.0f, "Friendly");
		station.AddComponent<PowerGenerator>();
		station.AddComponent<PowerNode>();
		station.AddComponent<MaterialManager>().m_Renderers = new Renderer[] { station.AddComponent<MeshRenderer>() };
		// A single damage effect, parented to the station itself, at a health coefficient of 0.5.
		station.GetComponent<Health>().m_DamageFX = new[] { new Health.DamageFX { parent = station, healthCoef = 0.5f } };

		GameObject radar = Unit("Radar", new Vector3(12.0f, 0.0f, 0.0f), 20.0f, "Friendly");
		radar.AddComponent<PowerNode>();
		radar.AddComponent<PowerBattery>();
		radar.AddComponent<Radar>().m_DetectRangeMax = 40.0f;
		// StructureStatus is made through Ui, so it gets a RectTransform under the radar. Its
		// sprites are empty Sprite objects that carry only a name.
		StructureStatus status = Ui(radar, "StructureStatus").AddComponent<StructureStatus>();
		status.m_Icon = status.gameObject.AddComponent<SpriteRenderer>();
		status.m_OutOfPowerSprite = new Sprite { name = "OutOfPower" };
		status.m_DisabledSprite = new Sprite { name = "Disabled" };

		GameObject miner = Unit("MinerObjective", new Vector3(-12.0f, 0.0f, 0.0f), 20.0f, "Friendly");
		miner.AddComponent<PowerNode>();
		miner.AddComponent<PowerBattery>();
		// The miner targets only objects tagged Asteroid within 15 units. The asteroid sits at
		// (-20, 6), which is 8 across and 6 up from the miner at (-12, 0), a distance of 10, so it
		// is in range.
		Targeting crystal = miner.AddComponent<Targeting>();
		crystal.m_Tags = new[] { "Asteroid" };
		crystal.m_Range = 15.0f;
		miner.AddComponent<Miner>();
		// The refinery is a plain root with no collider or health, placed 12 units above the
		// station.
		Root("Refinery", false).AddComponent<Refinery>().transform.position = new Vector3(0.0f, 12.0f, 0.0f);

		Unit("AsteroidObjective", new Vector3(-20.0f, 6.0f, 0.0f), 0.0f, "Asteroid").AddComponent<CrystalStore>();

		GameObject fighter = Unit("Fighter", new Vector3(0.0f, -4.0f, 0.0f), 10.0f, "Friendly");
		fighter.AddComponent<Rigidbody>();
		fighter.AddComponent<Weapon>();
		// The fighter's targeting gets a 20-unit range, and its m_Tags is left as is.
		fighter.AddComponent<Targeting>().m_Range = 20.0f;
		fighter.AddComponent<MovementController>();
		// The fighter is tethered to the station object built above.
		fighter.AddComponent<FUFighterController>().m_TetherObject = station;

		// Activates every root in creation order and empties the list, so the next builder starts
		// with none pending.
		ActivateRoots();
	}
}

// Test helper: a fresh start of the game on the example's scene builders, with its own save folder and a game
// server stand-in on a free loopback port shared by the whole run.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	public static readonly int Port;

	static Game()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		GameServer.Start(Port);
		Scenes.ServerAddress = "http://127.0.0.1:" + Port + "/";
		Scenes.Register();
	}

	/// <summary>Clears the engine, gives the game a new save in a folder of its own and loads the scene.</summary>
	public static PersistentData Start(string scene = "Frontend", Action<PersistentData> setup = null)
	{
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		PersistentDataManager.Reset();
		setup?.Invoke(Data);
		UnityEngine.Analytics.Analytics.Sent.Clear();
		AppStore.TestSetPaid(false);
		SceneManager.LoadScene(scene);
		Engine.RunFrame(Program.FRAME_TIME);
		Engine.RunFrame(Program.FRAME_TIME);
		return Data;
	}

	public static PersistentData Data { get { return PersistentDataManager.GetData(); } }
	public static void Wait(float seconds) { Program.Wait(seconds); }
	public static void Frame() { Engine.RunFrame(Program.FRAME_TIME); }
	public static bool Click(string path) { return Program.Click(path); }
	public static GameObject Find(string path) { return Program.Find(path); }
	public static bool Shown(string path) { GameObject go = Find(path); return go && go.activeInHierarchy; }
	public static string Text(string path) { return Find(path).GetComponent<Text>().text; }
	public static T Get<T>(string path) { return Find(path).GetComponent<T>(); }
	public static bool Sent(string analyticsEvent)
	{
		return UnityEngine.Analytics.Analytics.Sent.Any(e => e.Key == analyticsEvent);
	}
}

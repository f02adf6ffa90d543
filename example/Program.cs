// The start: a console program that does the Unity player's part. It registers the scene builders, loads "Frontend",
// runs frames and reads commands from stdin: click PATH, toggle PATH, wait SECONDS, show, quit.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public const float FRAME_TIME = 1.0f / 30.0f;

	public static int Main(string[] args)
	{
		bool quit = false;
		Application.quitting += () => quit = true;
		Scenes.Register();
		SceneManager.LoadScene("Frontend");
		Engine.RunFrame(FRAME_TIME);
		Wait(1.0f);

		string line;
		while (!quit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2);
			string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
			Console.WriteLine("> " + line.Trim());
			switch (words[0])
			{
				case "click": Report(Click(arg), arg); break;
				case "toggle": Report(Toggle(arg), arg); break;
				case "wait": Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
				case "show": Show(); break;
				case "quit": quit = true; break;
				case "": break;
				default: Console.WriteLine("commands: click PATH, toggle PATH, wait SECONDS, show, quit"); break;
			}
		}
		return 0;
	}

	static void Report(bool done, string path)
	{
		if (!done) { Console.WriteLine("not clickable: " + path); }
	}

	/// <summary>Runs frames of 1/30 s for the given time.</summary>
	public static void Wait(float seconds)
	{
		for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / FRAME_TIME)); i++) { Engine.RunFrame(FRAME_TIME); }
	}

	/// <summary>An object by its path from a root object, e.g. "MainMenuCanvas/CampaignButton".</summary>
	public static GameObject Find(string path)
	{
		string[] parts = path.Split(new[] { '/' }, 2);
		foreach (GameObject root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && t.name == parts[0]).Select(t => t.gameObject))
		{
			Transform t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
			if (t != null) { return t.gameObject; }
		}
		return null;
	}

	/// <summary>Clicks a button as a player would: only when it is shown and interactable. A frame follows.</summary>
	public static bool Click(string path)
	{
		GameObject go = Find(path);
		Button button = go ? go.GetComponent<Button>() : null;
		if (!button || !go.activeInHierarchy || !button.interactable) { return false; }
		button.onClick.Invoke();
		Engine.RunFrame(FRAME_TIME);
		return true;
	}

	public static bool Toggle(string path)
	{
		GameObject go = Find(path);
		Toggle toggle = go ? go.GetComponent<Toggle>() : null;
		if (!toggle || !go.activeInHierarchy || !toggle.interactable) { return false; }
		toggle.isOn = !toggle.isOn;
		Engine.RunFrame(FRAME_TIME);
		return true;
	}

	/// <summary>Prints the active objects, with their text, image fill and, for scene objects, position.</summary>
	public static void Show()
	{
		foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) { Show(root, 0); }
	}

	static void Show(Transform t, int depth)
	{
		string line = new string(' ', depth * 2) + t.name;
		Text text = t.GetComponent<Text>();
		Image image = t.GetComponent<Image>();
		Button button = t.GetComponent<Button>();
		Toggle toggle = t.GetComponent<Toggle>();
		if (text && text.text.Length > 0) { line += " \"" + text.text.Replace("\n", " ") + "\""; }
		if (image && image.fillAmount < 1.0f) { line += " fill=" + image.fillAmount.ToString("0.00"); }
		if (button && !button.interactable) { line += " (disabled)"; }
		if (toggle) { line += toggle.isOn ? " [x]" : " [ ]"; }
		if (!(t is RectTransform)) { line += " at " + t.position; }
		Console.WriteLine(line);
		foreach (Transform child in t)
		{
			if (child.gameObject.activeSelf) { Show(child, depth + 1); }
		}
	}
}

// Stand-in for the Unity engine's modules the game calls: resources, JSON, WWW, cameras, physics, rendering, audio,
// particles, scene management, analytics, events and UI. Only the members the game calls; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		/// <summary>From the Resources folder beside the program: a .txt file is a TextAsset, a .prefab placeholder a
		/// blank prefab; null when neither exists.</summary>
		public static Object Load(string path)
		{
			if (s_Loaded.TryGetValue(path, out Object loaded) && loaded) { return loaded; }
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName(path);
			if (File.Exists(file + ".txt"))
			{
				loaded = new TextAsset { name = name, text = File.ReadAllText(file + ".txt") };
			}
			else if (File.Exists(file + ".prefab"))
			{
				GameObject go = new GameObject(name);
				Engine.MakePrefab(go);
				loaded = go;
			}
			else { return null; }
			return s_Loaded[path] = loaded;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };

		/// <summary>As Unity's serializer, leaves no array, list or string field null.</summary>
		public static T FromJson<T>(string json)
		{
			T obj = JsonSerializer.Deserialize<T>(json, s_Options);
			Engine.InitSerializedFields(obj);
			return obj;
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	/// <summary>
	/// A web request over HTTP. A coroutine that yields it resumes once it has finished; here the frame waits for the
	/// answer (up to the timeout) so that runs are repeatable.
	/// </summary>
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		readonly System.Threading.Tasks.Task m_Task;
		string m_Text = string.Empty;
		string m_Error;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			m_Task = Run(form);
		}

		async System.Threading.Tasks.Task Run(WWWForm form)
		{
			try
			{
				HttpResponseMessage response = form == null ? await s_Client.GetAsync(url)
					: await s_Client.PostAsync(url, new FormUrlEncodedContent(form.m_Fields));
				m_Text = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode) { m_Error = (int)response.StatusCode + " " + response.ReasonPhrase; }
			}
			catch (Exception e) { m_Error = e.Message; }
		}

		void Wait() { try { m_Task.Wait(TimeSpan.FromSeconds(10)); } catch (AggregateException) { } }

		public string url { get; }
		public bool isDone { get { return m_Task.IsCompleted; } }
		public string text { get { Wait(); return m_Text; } }
		public string error { get { Wait(); return m_Error ?? (m_Task.IsCompleted ? null : "timed out"); } }
		public override bool keepWaiting { get { Wait(); return false; } }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;

		public bool isDone { get { return m_Done; } }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5.0f;

		/// <summary>The first active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get { return Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		/// <summary>An orthographic view looking down z: the camera's x/y is the screen centre, the height spans 2 x size.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float pixelsPerUnit = Screen.height / (2.0f * orthographicSize);
			Vector3 d = position - transform.position;
			return new Vector3(d.x * pixelsPerUnit + Screen.width * 0.5f, d.y * pixelsPerUnit + Screen.height * 0.5f, d.z);
		}
	}

	public static class RectTransformUtility
	{
		/// <summary>Without a camera (an overlay canvas) world and screen coordinates are the same.</summary>
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
		}

		/// <summary>A rect covers sizeDelta around its position, in screen coordinates.</summary>
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			Vector3 p = rect.position;
			return Math.Abs(screenPoint.x - p.x) <= rect.sizeDelta.x * 0.5f && Math.Abs(screenPoint.y - p.y) <= rect.sizeDelta.y * 0.5f;
		}

		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = screenPoint - (Vector2)rect.position;
			return true;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public Bounds bounds { get { return new Bounds(transform.position + center, Vector3.Scale(size, transform.localScale)); } }
	}

	public static class Physics
	{
		/// <summary>True when an enabled collider on an active object in one of the mask's layers overlaps the sphere.</summary>
		public static bool CheckSphere(Vector3 position, float radius, int layerMask)
		{
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) { continue; }
				Bounds b = c.bounds;
				Vector3 min = b.center - b.extents, max = b.center + b.extents;
				Vector3 closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
				if ((closest - position).sqrMagnitude <= radius * radius) { return true; }
			}
			return false;
		}
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public float mass = 1.0f;
		public Vector3 velocity;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
				case ForceMode.Acceleration: velocity += force * Time.deltaTime; break;
				default: velocity += force / mass * Time.deltaTime; break;
			}
		}
	}

	public class Sprite : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

		public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }
		public float GetFloat(string propertyName) { return m_Floats.TryGetValue(propertyName, out float v) ? v : 0.0f; }
	}

	public class Renderer : Component
	{
		Material m_Material;

		public bool enabled = true;
		public Material material { get { return m_Material ?? (m_Material = new Material()); } set { m_Material = value; } }
		public Material[] materials { get { return new[] { material }; } }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public class ParticleSystem : Component
	{
		bool m_EmissionEnabled = true;

		public struct EmissionModule
		{
			internal ParticleSystem m_System;
			public bool enabled { get { return m_System.m_EmissionEnabled; } set { m_System.m_EmissionEnabled = value; } }
		}

		public EmissionModule emission { get { return new EmissionModule { m_System = this }; } }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	/// <summary>Scenes are engine assets: here each is a builder the host registers by name.</summary>
	public static class SceneManager
	{
		static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
		static string s_Active = string.Empty;

		public static void RegisterScene(string name, Action build) { s_Builders[name] = build; }

		/// <summary>The scene replaces the current one at the end of the frame; objects kept with DontDestroyOnLoad stay.</summary>
		public static void LoadScene(string sceneName) { Engine.s_PendingScene = sceneName; }

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			LoadScene(sceneName);
			return Engine.s_PendingOperation = new AsyncOperation();
		}

		public static Scene GetActiveScene() { return new Scene { name = s_Active }; }

		internal static void Build(string sceneName)
		{
			if (!s_Builders.TryGetValue(sceneName, out Action build))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			s_Active = sceneName;
			build();
		}
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok, NotInitialized }

	/// <summary>The analytics service: each event is logged and kept in Sent, in the order it was sent.</summary>
	public static class Analytics
	{
		public static readonly List<KeyValuePair<string, IDictionary<string, object>>> Sent = new List<KeyValuePair<string, IDictionary<string, object>>>();

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
		{
			eventData = eventData ?? new Dictionary<string, object>();
			Sent.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
			Debug.Log("Analytics " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
			return AnalyticsResult.Ok;
		}

		public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
		{
			return CustomEvent("Transaction", new Dictionary<string, object> { { "productId", productId }, { "amount", amount }, { "currency", currency } });
		}
	}
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		readonly List<Action> m_Calls = new List<Action>();

		public void AddListener(Action call) { m_Calls.Add(call); }
		public void Invoke() { foreach (Action call in m_Calls.ToList()) { call(); } }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1.0f;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public bool isOn;
	}
}

// Stand-in for the Unity engine's player (UnityEngine): the frame loop, Time, Application and scene loading,
// Screen, Input with touches, Debug, PlayerPrefs kept in a text file, and Resources over the placeholder files.
// The host (example/) registers the scenes, feeds the touches and calls Engine.Step once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame advances time by this fixed 0.02 s, so Time.deltaTime never varies here,
		/// unlike Unity, where it is the measured length of the last frame.
		/// </summary>
		public const float frameTime = 0.02f;
		public static List<GameObject> objects = new List<GameObject>();
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static List<KeyValuePair<float, Object>> destroys = new List<KeyValuePair<float, Object>>();
		static List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		static List<MonoBehaviour> pendingAwake;
		internal static string pendingLevel;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static MethodInfo Method(Type type, string name, int args)
		{
			string key = type.FullName + "." + name + "/" + args;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args) { found = m; break; }
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a script's method by name, with the value or without an argument; false when it has none.</summary>
		internal static bool Call(Component c, string name, object value)
		{
			MethodInfo m = Method(c.GetType(), name, 1);
			object[] args = { value };
			if (m == null) { m = Method(c.GetType(), name, 0); args = null; }
			if (m == null) return false;
			object result = m.Invoke(c, args);
			if (result is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
			return true;
		}

		internal static void Awake(MonoBehaviour b)
		{
			if (pendingAwake != null) { pendingAwake.Add(b); return; }
			if (b.awoken || b.gameObject.prefab) return;
			b.awoken = true;
			Call(b, "Awake", null);
		}

		/// <summary>Builds a scene: scripts added meanwhile get Awake once the whole scene exists, in creation order.</summary>
		public static void Build(Action builder)
		{
			pendingAwake = new List<MonoBehaviour>();
			builder();
			List<MonoBehaviour> list = pendingAwake;
			pendingAwake = null;
			foreach (MonoBehaviour b in list) if (b) Awake(b);
		}

		/// <summary>Keeps a GameObject and its children out of the scene, as a prefab asset.</summary>
		public static void MakePrefab(GameObject go)
		{
			go.prefab = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext()) coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine));
		}

		static List<Behaviour> Live<T>()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go) foreach (Component c in go.components) if (c is T && c) list.Add((Behaviour)c);
			return list;
		}
		static void Each(string method)
		{
			foreach (Behaviour b in Live<MonoBehaviour>()) if (b && b.enabled) Call(b, method, null);
		}

		public static void LoadLevel(string name)
		{
			if (!scenes.ContainsKey(name))
			{
				Console.WriteLine("Level '" + name + "' couldn't be loaded because it is not added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (go && !go.transform.root.gameObject.keep) DestroyNow(go);
			objects.RemoveAll(go => !go);
			coroutines.RemoveAll(c => !c.Key);
			Application.loadedLevelName = name;
			Build(scenes[name]);
		}

		static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components) c.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
			}
			else
			{
				((Component)obj).gameObject.components.Remove((Component)obj);
			}
			obj.destroyed = true;
		}

		/// <summary>Empties the scene and starts the game's time anew, as a new start of the program.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear(); destroys.Clear(); coroutines.Clear();
			pendingLevel = null;
			Time.time = 0; Time.frameCount = 0;
		}

		/// <summary>One frame of 0.02 s of game time.</summary>
		public static void Step()
		{
			Input.BeginFrame();
			foreach (Behaviour b in Live<MonoBehaviour>())
			{
				MonoBehaviour m = (MonoBehaviour)b;
				if (m && m.enabled && !m.started) { m.started = true; Call(m, "Start", null); }
			}
			// FixedUpdate runs exactly once per frame in this stub, whereas Unity may run it zero
			// or several times per frame to keep its fixed timestep.
			Each("FixedUpdate");
			Physics.Step();
			Each("Update");
			foreach (KeyValuePair<MonoBehaviour, IEnumerator> c in coroutines.ToArray())
			{
				if (!c.Key) { coroutines.Remove(c); continue; }
				WaitForSeconds w = c.Value.Current as WaitForSeconds;
				if (w != null && Time.time < w.until) continue;
				if (!c.Value.MoveNext()) coroutines.Remove(c);
			}
			foreach (Behaviour a in Live<Animation>()) ((Animation)a).Advance(Time.deltaTime);
			Each("LateUpdate");
			GUI.BeginFrame();
			Each("OnGUI");
			foreach (KeyValuePair<float, Object> d in destroys.ToArray())
				if (d.Key <= Time.time) { destroys.Remove(d); DestroyNow(d.Value); }
			if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadLevel(level); }
			Time.time += frameTime;
			Time.frameCount++;
		}
	}

	public sealed class WaitForSeconds
	{
		internal float until;
		public WaitForSeconds(float seconds) { until = Time.time + seconds; }
	}

	public sealed class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get { return Engine.frameTime; } }
		public static int frameCount { get; internal set; }
	}

	public sealed class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
	}

	public sealed class Screen
	{
		/// <summary>
		/// Width and height start at 0 and are only what the host sets, unlike Unity, where they
		/// report the real screen's resolution.
		/// </summary>
		public static int width { get; set; }
		public static int height { get; set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Touch(Vector2 position, TouchPhase phase, int fingerId = 0) { this.position = position; this.phase = phase; this.fingerId = fingerId; }
		public int fingerId { get; }
		public TouchPhase phase { get; }
		public Vector2 position { get; }
	}

	public sealed class Input
	{
		/// <summary>The touches of the coming frame, set by the host (origin at the bottom left).</summary>
		public static List<Touch> next = new List<Touch>();
		static Touch[] current = new Touch[0];
		static bool mouseDown;
		public static bool multiTouchEnabled { get; } = true;
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }
		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		/// <summary>
		/// Axes always read 0 in this stub, unlike Unity, which returns the input manager's axis
		/// values from keyboard or joystick.
		/// </summary>
		public static float GetAxis(string axisName) { return 0f; }
		public static float GetAxisRaw(string axisName) { return 0f; }

		internal static void BeginFrame()
		{
			current = next.ToArray();
			mouseDown = false;
			if (current.Length > 0)
			{
				mousePosition = current[0].position;
				mouseDown = current[0].phase == TouchPhase.Began;
			}
		}
	}

	public sealed class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public sealed class PlayerPrefs
	{
		/// <summary>The text file that keeps the prefs: the working folder's, or a test's own.</summary>
		public static string file { get { return path; } set { path = value; loadedFrom = null; } }
		static string path = "playerprefs.txt", loadedFrom;
		static SortedDictionary<string, string> values = new SortedDictionary<string, string>();

		static SortedDictionary<string, string> Values()
		{
			if (loadedFrom != file)
			{
				loadedFrom = file;
				values.Clear();
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
			}
			return values;
		}
		static void Set(string key, string value)
		{
			Values()[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in values) lines.Add(kv.Key + "\t" + kv.Value);
			// The whole file is rewritten on every set here, whereas Unity keeps changes in memory
			// until PlayerPrefs.Save or quitting.
			File.WriteAllLines(file, lines);
		}
		static string Get(string key) { string v; return Values().TryGetValue(key, out v) ? v : null; }

		public static bool HasKey(string key) { return Values().ContainsKey(key); }
		public static void DeleteAll() { Values().Clear(); File.WriteAllText(file, ""); }
		public static int GetInt(string key) { int v; return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; }
		public static float GetFloat(string key) { float v; return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f; }
		public static string GetString(string key) { return Get(key) ?? ""; }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }
	}

	public sealed class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (!loaded.TryGetValue(path, out asset))
			{
				string dir = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", Path.GetDirectoryName(path));
				string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
				if (files.Length == 0) return null;
				string name = Path.GetFileName(path);
				switch (Path.GetExtension(files[0]))
				{
					case ".png": asset = new Texture2D(); break;
					case ".wav": asset = new AudioClip(); break;
					// Any file that is neither .png nor .wav loads as an empty prefab with only a
					// Renderer, unlike Unity, which loads the stored asset itself.
					default: GameObject go = new GameObject(name); go.AddComponent<Renderer>(); Engine.MakePrefab(go); asset = go; break;
				}
				asset.name = name;
				loaded[path] = asset;
			}
			if (asset is GameObject && typeof(Component).IsAssignableFrom(systemTypeInstance)) return ((GameObject)asset).GetComponent(systemTypeInstance);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which frees assets that nothing references
		/// anymore.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}
}

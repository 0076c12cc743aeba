// Stand-in of the Unity engine: the frame loop, scenes, time, input, application, player prefs and logging.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {

/// <summary>
/// The host's side of the engine: it registers the scenes, feeds input through Input's setters
/// and runs frames. Each frame: Start where due, Update, OnGUI, coroutines, due destroys, the
/// physics step, then a level load that was asked for.
/// </summary>
public static class Engine {
	static List<GameObject> objects = new List<GameObject>();
	static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
	static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
	static List<Routine> routines = new List<Routine>();
	static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
	static int frameCount;
	internal static bool building;
	internal static int pendingLevel = -1;

	/// <summary>True once Application.Quit was called.</summary>
	public static bool quit;
	/// <summary>The scene index last loaded.</summary>
	public static int loadedLevel = -1;
	/// <summary>What OnGUI drew in the last frame, a line an element.</summary>
	public static List<string> drawn = new List<string>();
	internal static List<string> drawing = new List<string>();

	class Routine {
		public MonoBehaviour owner;
		public IEnumerator body;
		public float wakeTime;
		public int frame;
	}

	public static void RegisterScene(int index, Action build) { scenes[index] = build; }

	/// <summary>Marks an object built in a scene as a prefab: an original that only Instantiate copies.</summary>
	public static void MakePrefab(GameObject go) { go.isPrefab = true; }

	/// <summary>Forgets every object, the time, the input and the loaded player prefs; scenes stay registered.</summary>
	public static void Reset() {
		foreach (GameObject go in objects.ToArray()) MarkDestroyed(go.transform);
		destroyQueue.Clear();
		routines.Clear();
		drawn.Clear();
		Physics.Reset();
		Time.Reset();
		Input.Reset();
		PlayerPrefs.Reset();
		quit = false;
		loadedLevel = pendingLevel = -1;
	}

	/// <summary>Destroys every live object that is not kept, builds the scene and wakes its scripts.</summary>
	public static void LoadLevel(int index) {
		pendingLevel = -1;
		foreach (GameObject go in objects.ToArray()) {
			if (go.live && !go.kept && ReferenceEquals(go.transform.parentTransform, null)) DestroyNow(go);
		}
		Time.timeSinceLevelLoad = 0;
		loadedLevel = index;
		building = true;
		try { scenes[index](); } finally { building = false; }
		foreach (GameObject go in objects.ToArray()) {
			foreach (Component c in go.components.ToArray()) Awaken(c);
		}
	}

	public static void Frame() {
		frameCount++;
		Time.Advance();
		List<MonoBehaviour> scripts = LiveComponents<MonoBehaviour>();
		foreach (MonoBehaviour mb in scripts) {
			if (mb.awoken && !mb.started && mb.enabled && mb.owner.live) { mb.started = true; Call(mb, "Start"); }
		}
		foreach (MonoBehaviour mb in scripts) {
			if (mb.started && mb.enabled && mb.owner.live && !mb.destroyed) Call(mb, "Update");
		}
		drawing = new List<string>();
		GUI.clickTaken = false;
		foreach (MonoBehaviour mb in LiveComponents<MonoBehaviour>()) {
			if (!mb.started || !mb.enabled || !mb.owner.live) continue;
			GUI.skin = null;
			GUI.color = Color.white;
			Call(mb, "OnGUI");
		}
		drawn = drawing;
		foreach (Routine r in routines.ToArray()) {
			if (!r.owner.owner.live || r.owner.destroyed) { routines.Remove(r); continue; }
			if (r.frame < frameCount && Time.time >= r.wakeTime) Resume(r);
		}
		foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray()) {
			if (d.Value > Time.time) continue;
			destroyQueue.Remove(d);
			DestroyNow(d.Key);
		}
		// Physics runs once per frame, after Update, OnGUI and coroutines, using the frame's
		// deltaTime. Unity runs physics and its trigger messages before Update at their own fixed
		// step, which can happen zero or several times in a frame.
		Physics.Step(Time.deltaTime);
		if (pendingLevel >= 0) LoadLevel(pendingLevel);
		Input.EndFrame();
	}

	/// <summary>Runs frames for the given game seconds at the fixed step.</summary>
	public static void Run(float seconds) {
		int frames = (int)Math.Round(seconds / Time.step);
		for (int i = 0; i < frames && !quit; i++) Frame();
	}

	internal static void Register(GameObject go) { objects.Add(go); }

	internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(go => go.live).ToList(); }

	internal static List<T> LiveComponents<T>() where T : Component {
		List<T> list = new List<T>();
		foreach (GameObject go in LiveObjects()) {
			foreach (Component c in go.components) {
				if (c is T && !c.destroyed) list.Add((T)c);
			}
		}
		return list;
	}

	internal static List<SphereCollider> LiveColliders() { return LiveComponents<SphereCollider>().Where(s => s.enabled).ToList(); }

	/// <summary>Awake, once, for a script whose object is live, unless a scene is being built.</summary>
	internal static void Awaken(Component c) {
		MonoBehaviour mb = c as MonoBehaviour;
		if (building || mb == null || mb.awoken || !c.owner.live) return;
		mb.awoken = true;
		Call(mb, "Awake");
	}

	internal static Type FindType(string name) {
		foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
			foreach (Type t in a.GetTypes()) {
				if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
			}
		}
		throw new ArgumentException("No component class " + name);
	}

	/// <summary>Calls a method of the target's class by name, private or not, if it has one.</summary>
	internal static void Call(object target, string name, params object[] args) {
		Type type = target.GetType();
		string key = type.FullName + "." + name + "/" + args.Length;
		MethodInfo m;
		if (!methods.TryGetValue(key, out m)) {
			for (Type t = type; t != null && m == null; t = t.BaseType) {
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == args.Length);
			}
			methods[key] = m;
		}
		if (m == null) return;
		try {
			m.Invoke(target, args);
		} catch (TargetInvocationException e) {
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
	}

	internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
		Routine r = new Routine();
		r.owner = owner;
		r.body = body;
		routines.Add(r);
		Resume(r);
	}

	static void Resume(Routine r) {
		if (!r.body.MoveNext()) { routines.Remove(r); return; }
		WaitForSeconds wait = r.body.Current as WaitForSeconds;
		r.frame = frameCount;
		// Any yielded value other than WaitForSeconds, including a Coroutine, only waits for the
		// next frame. Unity waits for a yielded coroutine to finish.
		r.wakeTime = wait != null ? Time.time + wait.seconds : 0;
	}

	internal static void ScheduleDestroy(Object obj, float t) {
		destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
	}

	static void DestroyNow(Object obj) {
		if (!obj) return;
		GameObject go = obj as GameObject;
		if (go == null) {
			Component c = (Component)obj;
			c.destroyed = true;
			c.owner.components.Remove(c);
			return;
		}
		Transform parent = go.transform.parentTransform;
		if (!ReferenceEquals(parent, null)) parent.children.Remove(go.transform);
		MarkDestroyed(go.transform);
	}

	static void MarkDestroyed(Transform t) {
		t.gameObject.destroyed = true;
		objects.Remove(t.gameObject);
		foreach (Component c in t.gameObject.components) c.destroyed = true;
		foreach (Transform child in t.children) MarkDestroyed(child);
	}

	/// <summary>
	/// Copies the original's whole hierarchy with its components and their field values (of
	/// scripts, the public ones). References into that hierarchy point at the copy's counterparts.
	/// </summary>
	internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
		GameObject source = original as GameObject ?? ((Component)original).gameObject;
		Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
		GameObject copy = CopyTree(source.transform, map).gameObject;
		foreach (KeyValuePair<object, object> pair in map.ToArray()) {
			if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
		}
		copy.name = source.name + "(Clone)";
		copy.transform.localPos = position ?? source.transform.position;
		copy.transform.localRot = rotation ?? source.transform.rotation;
		foreach (Component c in copy.GetComponentsInChildren<Component>()) Awaken(c);
		return (Object)map[original];
	}

	static Transform CopyTree(Transform source, Dictionary<object, object> map) {
		GameObject go = new GameObject(source.name);
		go.tag = source.tag;
		go.layer = source.gameObject.layer;
		map[source.gameObject] = go;
		map[source] = go.transform;
		go.transform.localPos = source.localPos;
		go.transform.localRot = source.localRot;
		go.transform.localScl = source.localScl;
		foreach (Component c in source.gameObject.components) {
			if (!(c is Transform)) map[c] = go.AddInternal(c.GetType());
		}
		foreach (Transform child in source.children) {
			Transform copy = CopyTree(child, map);
			copy.parentTransform = go.transform;
			go.transform.children.Add(copy);
		}
		return go.transform;
	}

	static void CopyFields(Component source, Component copy, Dictionary<object, object> map) {
		Assembly engine = typeof(Object).Assembly;
		for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType) {
			if (t == typeof(MonoBehaviour)) continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				// Of script fields, only public ones of value, string or Object types, or arrays
				// of these, are copied. Unity also copies private fields marked SerializeField and
				// List fields; here those keep the values the new instance was created with.
				if (f.IsInitOnly || (t.Assembly != engine && !(f.IsPublic && Serialized(f.FieldType)))) continue;
				f.SetValue(copy, Remap(f.GetValue(source), map));
			}
		}
	}

	static bool Serialized(Type t) {
		if (t.IsArray) return Serialized(t.GetElementType());
		return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t);
	}

	static object Remap(object value, Dictionary<object, object> map) {
		object mapped;
		if (value is Object && map.TryGetValue(value, out mapped)) return mapped;
		Array array = value as Array;
		if (array == null) return value;
		Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
		for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
		return copy;
	}
}

public class WaitForSeconds {
	internal float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public static class Time {
	internal const float step = 0.02f;
	public static float deltaTime { get; private set; }
	public static float time { get; private set; }
	public static float timeSinceLevelLoad { get; internal set; }
	public static float timeScale = 1f;

	internal static void Advance() {
		// Every frame advances by the same 0.02 seconds times timeScale; in Unity, deltaTime
		// follows the real time between frames.
		deltaTime = step * timeScale;
		time += deltaTime;
		timeSinceLevelLoad += deltaTime;
	}
	internal static void Reset() { deltaTime = time = timeSinceLevelLoad = 0; timeScale = 1f; }
}

public static class Screen {
	/// <summary>
	/// The screen here is always 800 by 480; in Unity it reports the actual display or window size.
	/// </summary>
	public static int width { get { return 800; } }
	public static int height { get { return 480; } }
}

public enum KeyCode { Space, Escape, Menu }

public enum TouchPhase { Began, Moved, Stationary, Ended }

public struct Touch {
	public Vector2 position;
	public TouchPhase phase;
	public Touch(Vector2 position, TouchPhase phase) { this.position = position; this.phase = phase; }
}

/// <summary>Input for the current frame, set by the host before each frame.</summary>
public static class Input {
	static Vector3 mouse;
	static bool button, buttonBefore;
	static List<KeyCode> keys = new List<KeyCode>();
	static Touch[] touches = new Touch[0];
	public static bool multiTouchEnabled;

	public static Vector3 mousePosition { get { return mouse; } }
	/// <summary>
	/// Only button 0 is known here, and any other button reads false, unlike Unity.
	/// </summary>
	public static bool GetMouseButton(int b) { return b == 0 && button; }
	public static bool GetMouseButtonDown(int b) { return b == 0 && button && !buttonBefore; }
	public static bool GetMouseButtonUp(int b) { return b == 0 && !button && buttonBefore; }
	public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
	/// <summary>
	/// Only Jump is mapped, to Space, and keys last a single frame. Both calls are therefore true
	/// only in the frame after PressKey, whereas Unity's GetButton stays true while the button is
	/// held.
	/// </summary>
	public static bool GetButton(string name) { return name == "Jump" && keys.Contains(KeyCode.Space); }
	public static bool GetButtonDown(string name) { return GetButton(name); }
	/// <summary>
	/// Every axis reads 0 here; Unity reports the configured axis input.
	/// </summary>
	public static float GetAxis(string name) { return 0; }
	public static int touchCount { get { return touches.Length; } }
	public static Touch GetTouch(int i) { return touches[i]; }

	public static void SetMouse(float x, float y, bool down) { mouse = new Vector3(x, y, 0); button = down; }
	public static void PressKey(KeyCode key) { keys.Add(key); }
	/// <summary>Touches for the next frame; multi-touch counts as on from then.</summary>
	public static void SetTouches(Touch[] list) { touches = list; multiTouchEnabled = true; }

	internal static void EndFrame() { buttonBefore = button; keys.Clear(); touches = new Touch[0]; }
	internal static void Reset() { EndFrame(); button = buttonBefore = false; mouse = Vector3.zero; multiTouchEnabled = false; }
}

public static class Application {
	/// <summary>The load happens at the end of the frame.</summary>
	public static void LoadLevel(int index) { Engine.pendingLevel = index; }
	public static void Quit() { Engine.quit = true; }
	/// <summary>
	/// This only prints the URL; Unity opens it in the browser.
	/// </summary>
	public static void OpenURL(string url) { Console.WriteLine("Opening URL: " + url); }
}

public static class Debug {
	public static void Log(object message) { Console.WriteLine(message); }
}

public static class iPhoneUtils {
	public static void Vibrate() { Console.WriteLine("The device vibrates"); }
}

/// <summary>Kept in the file that UNITY_PLAYERPREFS names, else PlayerPrefs.txt in the working directory.</summary>
public static class PlayerPrefs {
	static Dictionary<string, string> values;

	static string path { get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.txt"; } }

	static Dictionary<string, string> all {
		get {
			if (values == null) {
				values = new Dictionary<string, string>();
				if (File.Exists(path)) {
					foreach (string line in File.ReadAllLines(path)) {
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				}
			}
			return values;
		}
	}

	static void Set(string key, string value) {
		all[key] = value;
		// Each set rewrites the whole file at once; Unity writes PlayerPrefs to disk on Save or on
		// quit.
		File.WriteAllLines(path, all.Select(kv => kv.Key + "\t" + kv.Value));
	}
	static string Get(string key) { string v; return all.TryGetValue(key, out v) ? v : null; }

	public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
	public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
	public static void SetString(string key, string value) { Set(key, value); }
	public static int GetInt(string key) { int v; return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; }
	public static float GetFloat(string key) { float v; return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f; }
	public static string GetString(string key) { return Get(key) ?? ""; }

	internal static void Reset() { values = null; }
}
}

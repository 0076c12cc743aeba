// Stand-in of the Unity engine: objects, game objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {

public class Object {
	internal bool destroyed;
	internal int id;
	internal string objectName;

	public virtual string name { get { return objectName; } set { objectName = value; } }

	static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
	public static bool operator ==(Object a, Object b) {
		bool an = IsNull(a), bn = IsNull(b);
		return an || bn ? an && bn : ReferenceEquals(a, b);
	}
	public static bool operator !=(Object a, Object b) { return !(a == b); }
	public static implicit operator bool(Object o) { return !IsNull(o); }

	public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }

	/// <summary>Destroys at the end of the frame that is t seconds on.</summary>
	public static void Destroy(Object obj, float t = 0f) {
		if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t);
	}

	public static void DontDestroyOnLoad(Object obj) {
		GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
		go.kept = true;
	}

	/// <summary>
	/// Returns the bare name, whereas Unity's Object.ToString adds the type in parentheses, as in
	/// Cube (UnityEngine.GameObject).
	/// </summary>
	public override string ToString() { return name; }
}

public class GameObject : Object {
	internal List<Component> components = new List<Component>();
	internal bool isPrefab, kept;
	public string tag = "Untagged";
	public int layer;

	public GameObject(string name) {
		this.name = name;
		AddInternal(typeof(Transform));
		Engine.Register(this);
	}

	public Transform transform { get { return (Transform)components[0]; } }

	/// <summary>Live: in the running scene, neither destroyed nor part of a prefab.</summary>
	internal bool live {
		get {
			if (destroyed) return false;
			for (Transform t = transform; !ReferenceEquals(t, null); t = t.parentTransform) {
				if (t.gameObject.isPrefab) return false;
			}
			return true;
		}
	}

	internal Component AddInternal(Type type) {
		Component c = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
			? (Component)Activator.CreateInstance(type, true)
			: (Component)RuntimeHelpers.GetUninitializedObject(type);
		c.owner = this;
		Behaviour b = c as Behaviour;
		if (b != null) b.enabled = true;
		components.Add(c);
		return c;
	}

	public Component AddComponent(Type type) {
		Component c = AddInternal(type);
		Engine.Awaken(c);
		return c;
	}
	public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
	public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }

	public Component GetComponent(Type type) {
		foreach (Component c in components) {
			if (type.IsInstanceOfType(c) && !c.destroyed) return c;
		}
		return null;
	}
	public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

	/// <summary>This object's components first, then its children's, depth first.</summary>
	public T[] GetComponentsInChildren<T>() where T : Component {
		List<T> found = new List<T>();
		Collect(transform, found);
		return found.ToArray();
	}
	static void Collect<T>(Transform t, List<T> found) where T : Component {
		foreach (Component c in t.gameObject.components) {
			if (c is T && !c.destroyed) found.Add((T)c);
		}
		foreach (Transform child in t.children) Collect(child, found);
	}

	/// <summary>Calls the named method, with no arguments, on every script of this object.</summary>
	public void SendMessage(string methodName) { Message(methodName); }

	internal void Message(string methodName, params object[] args) {
		foreach (Component c in components.ToArray()) {
			if (c is MonoBehaviour && !c.destroyed) Engine.Call(c, methodName, args);
		}
	}

	public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	public Animation animation { get { return GetComponent<Animation>(); } }
	public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	public Collider collider { get { return GetComponent<Collider>(); } }

	/// <summary>A live object by name, or by a path of names from a child ("/A/B" from a root).</summary>
	public static GameObject Find(string name) {
		bool fromRoot = name.StartsWith("/");
		string[] parts = name.Trim('/').Split('/');
		foreach (GameObject go in Engine.LiveObjects()) {
			if (go.name != parts[0] || (fromRoot && !ReferenceEquals(go.transform.parentTransform, null))) continue;
			Transform t = go.transform;
			for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
			if (t != null) return t.gameObject;
		}
		return null;
	}
}

public class Component : Object {
	internal GameObject owner;
	public GameObject gameObject { get { return owner; } }
	public Transform transform { get { return owner.transform; } }
	public override string name { get { return owner.name; } set { owner.name = value; } }
	public string tag { get { return owner.tag; } set { owner.tag = value; } }
	public Component GetComponent(Type type) { return owner.GetComponent(type); }
	public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
	public T[] GetComponentsInChildren<T>() where T : Component { return owner.GetComponentsInChildren<T>(); }
	public Rigidbody rigidbody { get { return owner.rigidbody; } }
	public AudioSource audio { get { return owner.audio; } }
	public ParticleEmitter particleEmitter { get { return owner.particleEmitter; } }
	public Collider collider { get { return owner.collider; } }
}

public class Behaviour : Component {
	/// <summary>
	/// A plain field here, so setting it calls no OnEnable or OnDisable, unlike Unity's
	/// Behaviour.enabled setter, which does for scripts.
	/// </summary>
	public bool enabled;
}

public class MonoBehaviour : Behaviour {
	internal bool awoken, started;

	/// <summary>Runs the routine at once up to its first yield; the frame loop resumes it.</summary>
	public void StartCoroutine(IEnumerator routine) {
		// Returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine that can be
		// yielded on or passed to StopCoroutine.
		Engine.StartCoroutine(this, routine);
	}
}

public class Transform : Component {
	internal Vector3 localPos;
	internal Quaternion localRot = Quaternion.identity;
	internal Vector3 localScl = Vector3.one;
	internal Transform parentTransform;
	internal List<Transform> children = new List<Transform>();

	public Vector3 localScale { get { return localScl; } set { localScl = value; } }
	internal Vector3 lossyScale { get { return ReferenceEquals(parentTransform, null) ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); } }

	public Vector3 position {
		get { return ReferenceEquals(parentTransform, null) ? localPos : parentTransform.TransformPoint(localPos); }
		set { localPos = ReferenceEquals(parentTransform, null) ? value : parentTransform.InverseTransformPoint(value); }
	}
	public Quaternion rotation {
		get { return ReferenceEquals(parentTransform, null) ? localRot : parentTransform.rotation * localRot; }
		set { localRot = ReferenceEquals(parentTransform, null) ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
	}
	public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
	public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

	/// <summary>Setting the parent keeps the world pose.</summary>
	public Transform parent {
		get { return parentTransform; }
		set {
			Vector3 p = position, s = lossyScale;
			Quaternion r = rotation;
			if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Remove(this);
			parentTransform = value;
			if (!ReferenceEquals(value, null)) value.children.Add(this);
			position = p;
			rotation = r;
			Vector3 ps = ReferenceEquals(value, null) ? Vector3.one : value.lossyScale;
			localScl = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
		}
	}

	internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
	internal Vector3 InverseTransformPoint(Vector3 p) {
		Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
		return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
	}
	public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

	/// <summary>A child by name, or by a path of names.</summary>
	public Transform Find(string name) {
		Transform t = this;
		foreach (string part in name.Split('/')) {
			Transform next = null;
			foreach (Transform c in t.children) {
				if (c.name == part && !c.destroyed) { next = c; break; }
			}
			if (next == null) return null;
			t = next;
		}
		return t;
	}
	public Transform FindChild(string name) { return Find(name); }

	public void LookAt(Vector3 worldPosition) {
		Vector3 d = worldPosition - position;
		if (d.magnitude > 1e-6f) rotation = Quaternion.LookRotation(d, Vector3.up);
	}

	public void RotateAround(Vector3 point, Vector3 axis, float angle) {
		Quaternion q = Quaternion.AngleAxis(angle, axis);
		position = point + q * (position - point);
		rotation = q * rotation;
	}
}
}

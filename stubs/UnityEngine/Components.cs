// Stand-in of the Unity engine: the built-in components, assets, and physics.
using System;
using System.Collections.Generic;

namespace UnityEngine {

public class Rigidbody : Component {
	public float mass = 1f;
	public bool isKinematic;
	public bool useGravity = true;
	public Vector3 velocity;
	public Vector3 angularVelocity;

	public void AddForce(Vector3 force) {
		if (!isKinematic) velocity += force / mass * Time.step;
	}
	/// <summary>A push at a world point off the centre also turns the body.</summary>
	public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); AddTorque(Vector3.Cross(position - transform.position, force)); }
	public void AddTorque(Vector3 torque) {
		if (isKinematic) return;
		angularVelocity += torque / mass * Time.step;
		if (angularVelocity.magnitude > Physics.maxAngularVelocity) angularVelocity = angularVelocity.normalized * Physics.maxAngularVelocity;
	}
}

public class Collider : Component {
	public bool isTrigger;
	public bool enabled = true;

	/// <summary>The rigidbody on this object or the nearest parent, as Unity attaches it.</summary>
	internal Rigidbody attachedRigidbody {
		get {
			for (Transform t = transform; t != null; t = t.parent) {
				Rigidbody r = t.GetComponent<Rigidbody>();
				if (r != null) return r;
			}
			return null;
		}
	}
}

public class SphereCollider : Collider {
	public float radius = 0.5f;

	internal Vector3 worldCenter { get { return transform.position; } }
	internal float worldRadius {
		get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
	}
}

public struct RaycastHit {
	public Vector3 point;
	public Transform transform;
}

public static class Physics {
	internal const float maxAngularVelocity = 7f;
	internal static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
	const int defaultLayers = ~(1 << 2);

	public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, defaultLayers); }

	/// <summary>The nearest enabled sphere that the ray enters; a ray that starts inside a sphere passes out of it.</summary>
	public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) {
		hit = new RaycastHit();
		float best = distance;
		bool found = false;
		foreach (SphereCollider c in Engine.LiveColliders()) {
			if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
			Vector3 oc = ray.origin - c.worldCenter;
			float r = c.worldRadius, b = Vector3.Dot(oc, ray.direction), q = Vector3.Dot(oc, oc) - r * r;
			float disc = b * b - q;
			if (q <= 0 || disc < 0) continue;
			float t = -b - (float)Math.Sqrt(disc);
			if (t < 0 || t > best) continue;
			best = t;
			found = true;
			Rigidbody body = c.attachedRigidbody;
			hit.point = ray.origin + ray.direction * t;
			hit.transform = body != null ? body.transform : c.transform;
		}
		return found;
	}

	static Dictionary<long, SphereCollider[]> touching = new Dictionary<long, SphereCollider[]>();

	/// <summary>
	/// Moves the bodies, then sends the trigger messages of pairs that overlap: Enter on the first
	/// step, Stay on every step while they touch, Exit when they part.
	/// </summary>
	internal static void Step(float dt) {
		if (dt <= 0) return;
		foreach (GameObject go in Engine.LiveObjects()) {
			Rigidbody body = go.rigidbody;
			if (body == null || body.isKinematic) continue;
			if (body.useGravity) body.velocity += gravity * dt;
			go.transform.position += body.velocity * dt;
			float w = body.angularVelocity.magnitude;
			if (w > 0) go.transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, body.angularVelocity) * go.transform.rotation;
		}
		List<SphereCollider> all = Engine.LiveColliders();
		Dictionary<long, SphereCollider[]> now = new Dictionary<long, SphereCollider[]>();
		for (int i = 0; i < all.Count; i++) {
			for (int j = i + 1; j < all.Count; j++) {
				SphereCollider a = all[i], b = all[j];
				// Here any overlapping pair that includes a trigger gets messages, even when
				// neither collider has a rigidbody. Unity sends trigger messages only when at
				// least one of the two has a rigidbody.
				if (!a.isTrigger && !b.isTrigger) continue;
				Rigidbody ra = a.attachedRigidbody;
				if (ra != null && ra == b.attachedRigidbody) continue;
				if (Vector3.Distance(a.worldCenter, b.worldCenter) > a.worldRadius + b.worldRadius) continue;
				now[Key(a, b)] = new SphereCollider[] { a, b };
			}
		}
		foreach (KeyValuePair<long, SphereCollider[]> pair in now) {
			if (!touching.ContainsKey(pair.Key)) Send(pair.Value, "OnTriggerEnter");
			Send(pair.Value, "OnTriggerStay");
		}
		foreach (KeyValuePair<long, SphereCollider[]> pair in touching) {
			if (!now.ContainsKey(pair.Key) && pair.Value[0] && pair.Value[1]) Send(pair.Value, "OnTriggerExit");
		}
		touching = now;
	}

	internal static void Reset() { touching.Clear(); }

	static long Key(Object a, Object b) {
		long x = RuntimeId(a), y = RuntimeId(b);
		return x < y ? (x << 32) | y : (y << 32) | x;
	}
	static int lastId;
	static long RuntimeId(Object o) { if (o.id == 0) o.id = ++lastId; return o.id; }

	static void Send(SphereCollider[] pair, string message) {
		for (int k = 0; k < 2; k++) {
			SphereCollider self = pair[k], other = pair[1 - k];
			if (self && other) self.gameObject.Message(message, other);
		}
	}
}

public class Camera : Behaviour {
	public float fieldOfView = 60f;

	public static Camera main {
		get {
			foreach (Camera c in Engine.LiveComponents<Camera>()) {
				if (c.tag == "MainCamera") return c;
			}
			return null;
		}
	}

	/// <summary>A perspective ray from the camera through a screen point (origin bottom left).</summary>
	public Ray ScreenPointToRay(Vector3 p) {
		float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f), aspect = (float)Screen.width / Screen.height;
		Vector3 local = new Vector3((2f * p.x / Screen.width - 1f) * tan * aspect, (2f * p.y / Screen.height - 1f) * tan, 1f);
		// The ray starts at the camera's position; in Unity it starts on the near clip plane.
		return new Ray(transform.position, transform.rotation * local);
	}
}

public class AudioClip : Object {}

public class AudioSource : Behaviour {
	public AudioClip clip;
	public bool isPlaying;
	/// <summary>
	/// isPlaying stays true until Stop is called; in Unity it turns false by itself when the clip
	/// ends.
	/// </summary>
	public void Play() { isPlaying = true; }
	public void Stop() { isPlaying = false; }
}

public class Animation : Behaviour {
	public bool playAutomatically = true;
	public bool animateOnlyIfVisible = true;
	public bool isPlaying;
	public void Play() { isPlaying = true; }
	public void Stop() { isPlaying = false; }
}

public class ParticleEmitter : Component {
	public bool emit = true;
}

/// <summary>A blank placeholder image: a name and a size.</summary>
public class Texture : Object {
	public int width, height;
}

public class Texture2D : Texture {
	public Texture2D(int width, int height) { this.width = width; this.height = height; }
}
}

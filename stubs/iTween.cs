// Stand-in of the iTween tweening plug-in: a small working replacement with only the calls that
// the game makes. A tween waits its delay, sends onstart, moves its value linearly over its time,
// then sends oncomplete. The camera fade is a full-screen overlay drawn every OnGUI.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	static iTween cameraFade;
	static Texture2D fadeTexture;

	string kind;
	Hashtable args;
	float elapsed;
	bool begun;
	Vector3 from, to;
	float fadeAlpha;

	public static void CameraFadeAdd() {
		if (cameraFade != null) {
			return;
		}
		if (fadeTexture == null) {
			fadeTexture = new Texture2D(1, 1);
			fadeTexture.name = "CameraFade";
		}
		cameraFade = new GameObject("iTween Camera Fade").AddComponent<iTween>();
		cameraFade.kind = "overlay";
	}

	public static void CameraFadeDestroy() {
		if (cameraFade != null) {
			Destroy(cameraFade.gameObject);
		}
	}

	public static void CameraFadeTo(float amount, float time) {
		Hashtable ht = new Hashtable();
		ht.Add("amount", amount);
		ht.Add("time", time);
		CameraFadeTo(ht);
	}

	public static void CameraFadeTo(Hashtable args) {
		if (cameraFade == null) {
			return;
		}
		iTween tween = add(cameraFade.gameObject, "fade", args);
		// A fade of no time and no delay is set at once.
		if (number(args, "time", 0) <= 0 && number(args, "delay", 0) <= 0) {
			tween.Update();
		}
	}

	public static void MoveTo(GameObject target, Hashtable args) { add(target, "move", args); }

	public static void RotateTo(GameObject target, Hashtable args) { add(target, "rotate", args); }

	static iTween add(GameObject target, string kind, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		return tween;
	}

	static float number(Hashtable args, string key, float otherwise) {
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	void Update() {
		if (kind == "overlay") {
			return;
		}
		elapsed += Time.deltaTime;
		float delay = number(args, "delay", 0), time = number(args, "time", 1);
		if (elapsed < delay) {
			return;
		}
		if (!begun) {
			begun = true;
			send("onstart", "onstarttarget");
			Vector3 current = kind == "move" ? transform.position : kind == "rotate" ? transform.eulerAngles : new Vector3(cameraFade.fadeAlpha, 0, 0);
			from = current;
			to = kind == "fade" ? new Vector3(number(args, "amount", 0), 0, 0)
				: new Vector3(number(args, "x", current.x), number(args, "y", current.y), number(args, "z", current.z));
		}
		float t = time <= 0 ? 1f : Mathf.Clamp01((elapsed - delay) / time);
		if (kind == "move") {
			transform.position = Vector3.Lerp(from, to, t);
		} else if (kind == "rotate") {
			transform.eulerAngles = new Vector3(angle(from.x, to.x, t), angle(from.y, to.y, t), angle(from.z, to.z, t));
		} else {
			cameraFade.fadeAlpha = from.x + (to.x - from.x) * t;
		}
		if (t >= 1f) {
			enabled = false;
			Destroy(this);
			send("oncomplete", "oncompletetarget");
		}
	}

	/// <summary>Turns the short way round from a to b.</summary>
	static float angle(float a, float b, float t) {
		float d = (b - a) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return a + d * t;
	}

	void send(string message, string targetKey) {
		if (args.ContainsKey(message)) {
			GameObject target = args.ContainsKey(targetKey) ? (GameObject)args[targetKey] : gameObject;
			target.SendMessage((string)args[message]);
		}
	}

	void OnGUI() {
		if (kind == "overlay") {
			GUI.color = new Color(1, 1, 1, fadeAlpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
		}
	}
}

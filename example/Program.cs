// The example does the engine's part: it registers the scenes, loads scene 0, then reads typed
// commands from standard input, one a line, each running at least one frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program {

	/// <summary>
	/// The pointer position and button state persist between commands, so release reuses the last
	/// position and move keeps the button as it was.
	/// </summary>
	static float mouseX, mouseY;
	static bool held;

	public static void Main() {
		Scenes.register();
		Engine.LoadLevel(0);
		string line;
		// The loop ends at the end of input, or after a frame in which a script called
		// Application.Quit, which sets Engine.quit.
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			try {
				run(line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
			} catch (Exception e) {
				Console.WriteLine("Exception: " + e);
			}
		}
	}

	/// <summary>
	/// Invariant culture makes "0.5" parse the same way in every locale.
	/// </summary>
	static float number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static void run(string[] words) {
		if (words.Length == 0) {
			return;
		}
		switch (words[0]) {
		case "click":
			mouseX = number(words[1]);
			mouseY = number(words[2]);
			// The button is down for one frame, then set back to the held state for a second
			// frame. When nothing is held, scripts see GetMouseButtonDown in the first frame and
			// GetMouseButtonUp in the second.
			Input.SetMouse(mouseX, mouseY, true);
			Engine.Frame();
			Input.SetMouse(mouseX, mouseY, held);
			Engine.Frame();
			break;
		case "hold":
		case "move":
		case "release":
			if (words[0] != "release") {
				mouseX = number(words[1]);
				mouseY = number(words[2]);
			}
			// hold sets the button down, move keeps it as it was, and release clears it. So hold
			// then move gives true, and a lone move gives false.
			held = words[0] != "release" && (held || words[0] == "hold");
			Input.SetMouse(mouseX, mouseY, held);
			Engine.Frame();
			break;
		case "key":
			Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
			Engine.Frame();
			break;
		case "touch":
			List<Touch> touches = new List<Touch>();
			// Touches are read three words at a time, and a trailing incomplete group is dropped:
			// "touch 10 20 Began 5" gives one touch.
			for (int i = 1; i + 2 < words.Length; i += 3) {
				touches.Add(new Touch(new Vector2(number(words[i]), number(words[i + 1])), (TouchPhase)Enum.Parse(typeof(TouchPhase), words[i + 2])));
			}
			Input.SetTouches(touches.ToArray());
			Engine.Frame();
			break;
		case "wait":
			// At the fixed 0.02 step, "wait 1" runs Round(1 / 0.02) = 50 frames.
			Engine.Run(number(words[1]));
			break;
		case "screen":
			// The frame runs first because Engine.drawn only holds what the last frame's OnGUI
			// drew.
			Engine.Frame();
			foreach (string drawn in Engine.drawn) {
				Console.WriteLine(drawn);
			}
			break;
		case "where":
			Engine.Frame();
			// The remaining words are joined back together so that object names with spaces, such
			// as First Person Controller, can be looked up.
			string path = string.Join(" ", words, 1, words.Length - 1);
			GameObject go = GameObject.Find(path);
			Console.WriteLine(go == null ? path + ": none" : path + ": position " + go.transform.position + " angles " + go.transform.eulerAngles);
			break;
		default:
			Console.WriteLine("Unknown command: " + words[0]);
			break;
		}
	}
}

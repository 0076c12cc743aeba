using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the engine afresh with its own player prefs file, and drives the example's
/// scenes with the example's own commands.
/// </summary>
public abstract class GameTest : IDisposable {
	readonly string prefs = Path.GetTempFileName();
	readonly TextWriter console = Console.Out;
	protected StringWriter log = new StringWriter();

	protected GameTest() {
		File.Delete(prefs);
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
		Engine.Reset();
		UnityEngine.Random.seed = 7;
		Scenes.register();
		Program.run(new[] { "release" });
		Console.SetOut(log);
	}

	public void Dispose() {
		Console.SetOut(console);
		File.Delete(prefs);
	}

	/// <summary>A new run of the program: the engine forgets everything but the prefs file.</summary>
	protected void restart() {
		Engine.Reset();
		Program.run(new[] { "release" });
	}

	protected void run(params string[] commands) {
		foreach (string c in commands) Program.run(c.Split(' '));
	}

	protected string screen { get { return string.Join("\n", Engine.drawn); } }

	protected string takeLog() {
		string text = log.ToString();
		log.GetStringBuilder().Clear();
		return text;
	}

	protected static void near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) {
		Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + ", got " + actual);
	}

	/// <summary>Runs frames until the scene changes; the last frame's draw list is the one before the load.</summary>
	protected static void untilLoaded(int scene) {
		for (int i = 0; i < 1000 && Engine.loadedLevel != scene; i++) Engine.Frame();
		Assert.Equal(scene, Engine.loadedLevel);
	}

	protected static GameObject find(string path) { return GameObject.Find(path); }

	protected static GameManagerScript manager { get { return find("GameManager").GetComponent<GameManagerScript>(); } }
}

/*
 * Plays the outro, level 10, which draws full-screen frames in turn and then loads the map, level
 * 1, either after the last frame or at once on Escape.
 */
using UnityEngine;
using Xunit;

public class OutroTests : GameTest {

	[Fact]
	public void framesChangeAtTheirRateAndTheMapFollowsTheLast() {
		Engine.LoadLevel(1);
		run("wait 3");
		Engine.LoadLevel(10);
		run("wait 1");
		// Frame 1 is up at 1 s, frame 2 at 3 s and frame 4 at 7 s. The switch to level 1 and its
		// log line come between 7 and 8.1 s.
		Assert.Contains("DrawTexture (0, 0, 801, 480) OutroFrame1", screen);
		run("wait 2");
		Assert.Contains("OutroFrame2", screen);
		run("wait 4");
		Assert.Contains("OutroFrame4", screen);
		Assert.Equal(10, Engine.loadedLevel);
		run("wait 1.1");
		Assert.Equal(1, Engine.loadedLevel);
		Assert.Contains("Loading menu...", takeLog());
	}

	[Fact]
	public void escapeLoadsTheMapAtOnce() {
		Engine.LoadLevel(10);
		run("wait 1", "key Escape");
		Assert.Equal(1, Engine.loadedLevel);
	}
}

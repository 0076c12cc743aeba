/*
 * Drives the menu scene, level 0, with timed waits and clicks from the shared test base, and
 * checks the drawn screen, object positions, stored prefs and engine state. One test walks the
 * whole intro timeline. The others click once the intro has settled, around eight seconds in, and
 * check a knocked-away letter, the new game load, a shot at the sky and the delayed quit.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest {

	// Pixels where the camera sees the centre letter and the options once the intro is over.
	const string letterB = "400 240", newGame = "280 137", quit = "522 135";

	[Fact]
	public void introFadesFliesTheLogoSwoopsAndOrbits() {
		Engine.LoadLevel(0);
		// Times add up from the load: the fade is fully opaque at 1 s, and at 2.5 s the camera is
		// at height 14 while Options sits at y -3.
		run("wait 1");
		Assert.Contains("CameraFade a=1.00", screen);
		run("wait 1.5");
		near(new Vector3(0, 14, 0), find("Main Camera").transform.position);
		near(new Vector3(0, -3, 0), find("Options").transform.position);
		run("wait 1");
		Assert.DoesNotContain("CameraFade", screen);
		// At 5.1 s the logo has flown to (0, 22, 7), and the letter has pitched past 89 degrees.
		run("wait 1.6");
		near(new Vector3(0, 22, 7), find("Logo").transform.position);
		Assert.True(find("LetterZ0").transform.eulerAngles.x > 89f);

		// At 8.1 s the logo is gone, the camera is at its swoop point and Options has reached the
		// origin.
		run("wait 3");
		Assert.Null(find("Logo"));
		Transform camera = find("Main Camera").transform;
		near(new Vector3(0.3f, 1.3f, 0.07f), camera.position);
		Assert.True(find("Options").transform.position.magnitude < 0.1f);
		// One second later the camera aims at LookAtTarget, with a dot product above 0.9999, and
		// has left the swoop point, so it is orbiting.
		run("wait 1");
		Vector3 toTarget = (find("LookAtTarget").transform.position - camera.position).normalized;
		Assert.True(Vector3.Dot(camera.TransformDirection(Vector3.forward), toTarget) > 0.9999f);
		Assert.NotEqual(new Vector3(0.3f, 1.3f, 0.07f), camera.position);

		// By 10.1 s every letter has stopped, with zero pitch.
		run("wait 2");
		foreach (LetterRotation letter in find("Letters").GetComponentsInChildren<LetterRotation>()) {
			Assert.False(letter.rotating);
			Assert.Equal(0f, letter.transform.eulerAngles.x);
		}
	}

	[Fact]
	public void aFirstClickStartsTheOptionsSlideBeforeFiveSeconds() {
		Engine.LoadLevel(0);
		// Without a click, Options is still at y -3 at 2.5 s, so y above -2 at 2 s means the click
		// at 1 s started the slide early.
		run("wait 1", "click 400 470", "wait 1");
		Assert.True(find("Options").transform.position.y > -2f);
	}

	[Fact]
	public void aShotLetterIsKnockedAwayAndFalls() {
		Engine.LoadLevel(0);
		run("wait 8", "click " + letterB);
		Rigidbody letter = find("LetterB3").rigidbody;
		Assert.False(letter.isKinematic);
		// The knock sends the letter both away and upward, at more than 20 on each axis.
		Assert.True(letter.velocity.z > 20f && letter.velocity.y > 20f);
	}

	[Fact]
	public void newGameClearsTheStatsAndLoadsTheMapWithTheLoadingLabel() {
		// ZOMBIES_KEY is set to 5 before the load. Even so, the Continue option is absent after
		// the first frame.
		PlayerPrefs.SetInt("ZOMBIES_KEY", 5);
		Engine.LoadLevel(0);
		Engine.Frame();
		Assert.Null(find("/Options/AOptionContinue"));
		run("wait 8", "click " + newGame);
		Assert.True(find("AOptionNewGame").transform.position.y > -2f);
		// 2.9 s after the click the menu is still loaded, so the map load comes later.
		run("wait 2.9");
		Assert.Equal(0, Engine.loadedLevel);
		untilLoaded(1);
		Assert.Contains("\"Loading...\"", screen);
		Assert.Equal(0, PlayerPrefs.GetInt("ZOMBIES_KEY"));
	}

	[Fact]
	public void quitEndsTheRunAndASkyShotDoesNothing() {
		Engine.LoadLevel(0);
		// This click lands on empty sky, and no shot attempt is logged.
		run("wait 8", "click 400 470");
		Assert.DoesNotContain("Trying shoot2", takeLog());
		// The quit takes effect after more than 2.9 s and within 3.1 s of the click.
		run("click " + quit, "wait 2.9");
		Assert.False(Engine.quit);
		run("wait 0.2");
		Assert.True(Engine.quit);
	}
}

/*
 * Plays the map scene (scene 1): location markers dimmed or marked by their state, the sliding
 * location panel and its rescue buttons, the shop, stats and trophy pages, the menu with its
 * settings, and the order in which Escape closes things. It also checks the online service calls
 * made each time the map opens. The last test saves a full game, exits, starts a new run with only
 * the prefs file kept, and checks that Continue restores every figure. The positions below use a
 * bottom-left origin.
 */
using UnityEngine;
using Xunit;

public class MapTests : GameTest {

	// Mouse positions (origin bottom left) of the map's locations and of the panels' controls.
	const string hospital = "112 352", airport = "272 352", shop = "432 352", stats = "592 352", trophies = "112 160", mainMenu = "272 160";
	/// <summary>
	/// The boy button on a location panel and the buy button in the shop share the same spot.
	/// </summary>
	const string back = "700 400", girl = "150 40", boy = "600 40", leftArrow = "136 320", rightArrow = "664 320", buy = "600 40";
	const string backToMap = "400 366", sound = "400 288", music = "400 209", controls = "400 131", exit = "400 52";

	void openMap() {
		Engine.LoadLevel(1);
		Engine.Frame();
	}

	[Fact]
	public void locationsAreDrawnByTheirState() {
		openMap();
		// The open hospital fades in from 0.54 to full within half a second. The airport stays at
		// half alpha because it needs level 2.
		Assert.Contains("HospitalMarker a=0.54", screen);
		Assert.Contains("AirportMarker a=0.50", screen);
		run("wait 0.5");
		Assert.Contains("HospitalMarker a=1.00", screen);
		Assert.Contains("AirportMarker a=0.50", screen);
		Assert.Contains("ShopMarker a=1.00", screen);
		Assert.DoesNotContain("Visited", screen);

		manager.addPassedLocation(0);
		openMap();
		// A passed location gets a Visited mark drawn on the same rect. Rect (80, 96, 64, 64) is
		// centred at GUI (112, 128), which is screen (112, 352), the hospital click.
		Assert.Contains("DrawTexture (80, 96, 64, 64) HospitalMarker a=1.00\nDrawTexture (80, 96, 64, 64) Visited", screen);
	}

	[Fact]
	public void aLocationPanelSlidesUpClosesAndStartsTheLevelWithTheRescueChoice() {
		openMap();
		run("click " + hospital);
		// The panel slides up from GUI y 478 to y 10 in about 1.6 seconds.
		Assert.Contains("Label (16, 478, 400, 48) \"REQUIRED LEVEL: 1\"", screen);
		run("wait 1.6");
		Assert.Contains("Label (16, 10, 400, 48) \"REQUIRED LEVEL: 1\"", screen);
		Assert.Contains("HospitalPhoto", screen);
		Assert.Contains("\"Hospital: people are trapped here.\"", screen);
		Assert.Contains("RescueGirl", screen);
		Assert.Contains("RescueBoy", screen);

		run("click " + back, "wait 1.7");
		Assert.DoesNotContain("PanelBackground", screen);
		run("click " + airport, "wait 1.7");
		// A locked location shows the level requirement instead of rescue buttons, so a click on
		// the girl's spot stays on the map.
		Assert.Contains("YOU NEED TO HAVE EXPERIENCE LEVEL 2 TO VISIT THIS LOCATION", screen);
		Assert.DoesNotContain("RescueGirl", screen);
		run("click " + girl);
		Assert.Equal(1, Engine.loadedLevel);

		run("click " + back, "wait 1.7", "click " + hospital, "wait 1.7", "click " + boy);
		Assert.Equal(2, Engine.loadedLevel);
		Assert.Equal(1, manager.getRescueBoyOrGirl());
	}

	[Fact]
	public void theGirlButtonStartsTheLevelWithTheGirl() {
		openMap();
		manager.setRescue(1);
		// A location without a photo still shows its text and its buttons.
		find("Hospital").GetComponent<MapLocationScript>().locationPhoto = null;
		run("click " + hospital, "wait 1.7");
		Assert.Contains("\"Hospital: people are trapped here.\"", screen);
		run("click " + girl);
		Assert.Equal(2, Engine.loadedLevel);
		Assert.Equal(0, manager.getRescueBoyOrGirl());
	}

	[Fact]
	public void theShopBrowsesAndSells() {
		openMap();
		run("click " + shop, "wait 1.7");
		Assert.Contains("\"1 / 4\"", screen);
		Assert.Contains("\"PRICE: 5 S for 10\"", screen);
		Assert.Contains("\"AMMO: 500\"", screen);
		Assert.Contains("BuyAmmo", screen);

		// Pistol ammo costs 5 for 10 rounds: 500 to 510 rounds, 50 to 45 dollars.
		run("click " + buy);
		Assert.Equal(510, manager.getUserWeaponById(0).getRemainingBullets());
		Assert.Equal(45, manager.getCurrentMoney());

		run("click " + rightArrow);
		Assert.Contains("\"2 / 4\"", screen);
		Assert.Contains("\"PRICE: 40 S\"", screen);
		Assert.Contains("BuyWeapon", screen);
		Assert.Contains("ShotgunIcon a=0.50", screen);
		// The shotgun costs 40 (45 to 5). Its ammo at 20 for 10 is beyond 5 dollars, so no ammo
		// button is drawn and a click on that spot changes nothing.
		run("click " + buy);
		Assert.Equal(5, manager.getCurrentMoney());
		Assert.Contains("ShotgunIcon a=1.00", screen);
		Assert.Contains("\"AMMO: 0\"", screen);
		Assert.Contains("\"PRICE: 20 S for 10\"", screen);
		Assert.DoesNotContain("BuyAmmo", screen);
		run("click " + buy);
		Assert.Equal(5, manager.getCurrentMoney());
		Assert.Equal(0, manager.getUserWeaponById(1).getRemainingBullets());

		run("click " + rightArrow, "click " + rightArrow);
		Assert.Contains("\"4 / 4\"", screen);
		takeLog();
		run("click " + buy);
		Assert.Contains("Opening URL: https://example.com/more-games", takeLog());
		// Paging wraps around both ways, from 4 to 1 and from 1 to 4.
		run("click " + rightArrow);
		Assert.Contains("\"1 / 4\"", screen);
		run("click " + leftArrow);
		Assert.Contains("\"4 / 4\"", screen);

		run("click " + back);
		// Leaving the shop saves the money, and the weapons as id-rounds pairs: 0 with 510, 2 with
		// 3, 1 with 0.
		Assert.Equal(5, PlayerPrefs.GetInt("MONEY"));
		Assert.Equal("0-510;2-3;1-0;", PlayerPrefs.GetString("WEAPONS"));
	}

	[Fact]
	public void theStatsPageShowsEveryFigureAndTheLeaderboards() {
		openMap();
		manager.statsCounter.killedZombies = 12;
		manager.statsCounter.legsCounter = 3;
		run("click " + stats, "wait 1.7");
		foreach (string label in new[] { "Play time: 00:0", "Level: 1 / Locations completed: 0", "Experience: 10 / Money: 50", "Girls rescued: 0 / Boys rescued: 0", "Zombies killed: 12", "Zombies heads shot off: 0", "Zombies hands shot off: 0", "Zombies legs shot off: 3" }) {
			Assert.Contains(label, screen);
		}
		takeLog();
		// The bottom of the stats page opens the online service's dashboard.
		run("click 400 30");
		Assert.Contains("OpenFeint dashboard", takeLog());
	}

	[Fact]
	public void theTrophiesPageOpensADetailAndGoesBackToTheGrid() {
		openMap();
		manager.addNewTrofeumById(0);
		manager.addNewTrofeumById(3);
		run("click " + trophies, "wait 1.7");
		Assert.Contains("TrophyIcon0", screen);
		Assert.Contains("\"Girl 1\"", screen);
		Assert.Contains("\"Boy 2\"", screen);
		// Two trophies are shown, and eight slots are drawn empty.
		Assert.Equal(8, screen.Split("EmptyField").Length - 1);

		// A grid cell opens that trophy's detail page. Back returns to the grid. The next cell
		// along, at x 310, holds the second trophy added.
		run("click 150 280", "wait 1.7");
		Assert.Contains("TrophyImage0", screen);
		Assert.Contains("\"The girl is safe now.\"", screen);
		run("click " + back, "wait 1.7");
		Assert.DoesNotContain("TrophyImage0", screen);
		Assert.Contains("TrophyIcon0", screen);
		run("click 310 280", "wait 1.7");
		Assert.Contains("TrophyImage3", screen);
	}

	[Fact]
	public void theMapMenuTogglesSettingsControlsAndExits() {
		openMap();
		run("click " + mainMenu, "wait 1.3");
		Assert.Contains("\"BACK TO MAP\"", screen);
		Assert.Contains("\"SOUND OFF\"", screen);
		// The labels name the action now offered, so "SOUND ON" and "MUSIC ON" mean both are off.
		// Turning music back on plays the map's track.
		run("click " + sound, "click " + music);
		Assert.Contains("\"SOUND ON\"", screen);
		Assert.Contains("\"MUSIC ON\"", screen);
		Assert.False(manager.shouldMusicSound());
		Assert.False(manager.shouldMusicPlay());
		Assert.False(manager.audio.isPlaying);
		run("click " + music);
		Assert.Equal("MapMusic", manager.audio.clip.name);
		Assert.True(manager.audio.isPlaying);

		run("click " + controls);
		Assert.Contains("\"NORMAL|TWO FINGERS|FINGER AIM\" selected=0", screen);
		// Option index 1 (two fingers) is saved as crosshair mode 2. Dragging at (490, 133) sets
		// the speed to 15.
		run("click 400 336", "hold 490 133", "release");
		Assert.Contains("TWO FINGERS CONTROL", screen);
		Assert.Equal(2, PlayerPrefs.GetInt("CROSSHAIR"));
		Assert.Equal(15, PlayerPrefs.GetInt("CROSSHAIR_SPEED"));
		run("click 400 52");
		Assert.Contains("\"BACK TO MAP\"", screen);

		run("click " + backToMap, "wait 1.3");
		Assert.DoesNotContain("BACK TO MAP", screen);
		run("click " + mainMenu, "wait 1.3", "click " + exit);
		Assert.True(Engine.quit);
		Assert.Equal(5, PlayerPrefs.GetInt("SAVED"));
	}

	[Fact]
	public void escapeClosesTheMenuThenAPanelThenEndsTheRun() {
		openMap();
		run("key Menu", "wait 1.3");
		Assert.Contains("\"BACK TO MAP\"", screen);
		run("key Escape", "wait 1.3");
		Assert.DoesNotContain("BACK TO MAP", screen);
		run("click " + shop, "wait 1.7", "key Escape", "wait 1.7");
		Assert.DoesNotContain("ShopTitle", screen);
		// Back sits behind the open menu, so the click leaves the menu showing. The panel behind
		// it stays closed.
		run("click " + hospital, "wait 1.7", "click " + back, "wait 1.7", "key Menu", "wait 1.3", "click " + back);
		Assert.Contains("\"BACK TO MAP\"", screen);
		Assert.DoesNotContain("HospitalPhoto", screen);
		run("key Escape", "wait 1.3");
		Assert.False(Engine.quit);
		// Escape with no menu or panel open ends the run.
		run("key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void theOnlineServiceSignsInOnTheFirstMapAndTakesScoresOnTheNext() {
		openMap();
		// The first opening of the map signs in. The next opening submits the experience (10) and
		// the kill count (4) to two boards.
		Assert.Contains("OpenFeint: signed in", takeLog());
		manager.statsCounter.killedZombies = 4;
		openMap();
		string log = takeLog();
		Assert.Contains("OpenFeint: score 10 submitted to board 844576", log);
		Assert.Contains("OpenFeint: score 4 submitted to board 844586", log);
	}

	[Fact]
	public void aSavedGameComesBackInANewRunThroughContinue() {
		openMap();
		GameManagerScript m = manager;
		// Money: 50 + 70 + 100 from the trophy = 220. Experience: 10 + 800 + 300 from the trophy =
		// 1110, which is level 2.
		m.increaseMoney(70);
		m.increaseExperience(800);
		m.addWeapon(1, 7);
		m.addTropheumAndPoints(2);
		m.addPassedLocation(0);
		m.increaseFinishedLevel();
		m.statsCounter.headCounter = 6;
		m.persistStats();
		m.setPlayingSound(false);
		m.changeUseCrosshair(3);
		m.setCrosshairSpeed(12);
		run("click " + mainMenu, "wait 1.3", "click " + exit);

		// The restart keeps only the prefs file. From scene 0, Continue at (400, 136) reaches the
		// map within 3.1 seconds, and every saved figure comes back.
		restart();
		Engine.LoadLevel(0);
		run("wait 8", "click 400 136", "wait 3.1");
		Assert.Equal(1, Engine.loadedLevel);
		m = manager;
		Assert.Equal(220, m.getCurrentMoney());
		Assert.Equal(1110, m.getCurrentExperiencePoints());
		Assert.Equal(2, m.getCurrentLevel());
		Assert.Equal(1, m.getFinishedLevelId());
		Assert.Equal(7, m.getUserWeaponById(1).getRemainingBullets());
		Assert.Equal(500, m.getUserWeaponById(0).getRemainingBullets());
		Assert.Equal(2, ((TrofeumData)m.getCurrentTrophies()[0]).id);
		Assert.True(m.isLocationPassed(0));
		Assert.Equal(6, m.statsCounter.headCounter);
		Assert.Equal(1, m.statsCounter.girlsRescued);
		Assert.False(m.shouldMusicSound());
		Assert.Equal(3, m.getUseCrosshair());
		Assert.Equal(12f, m.getCrosshairSpeed());
		Assert.Contains("Visited", screen);
		Assert.DoesNotContain("AirportMarker a=0.50", screen);
	}
}

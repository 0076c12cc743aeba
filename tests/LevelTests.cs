/*
 * Plays the level scene (scene 2) through the GameTest harness. Each test loads the level, usually
 * picks whom to rescue and runs one frame, then feeds clicks, keys, touches and waits, and checks
 * the draw list, the log, the manager's counters and object positions. screenPoint and shootAt aim
 * at world points through the aim pad of control mode 1. Most tests freeze the player with
 * holdStill so that targets stay where they were measured. Some destroy the Enemies group so that
 * no bite, vehicle or trophy interrupts the ride.
 */
using System;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest {

	Transform player { get { return find("First Person Controller").transform; } }

	/// <summary>
	/// The rescue choice (0 girl, 1 boy, as the map's buttons set it) is made before the first
	/// frame runs, so the level starts with it already in place.
	/// </summary>
	void startLevel(int rescue) {
		Engine.LoadLevel(2);
		manager.setRescue(rescue);
		Engine.Frame();
	}

	/// <summary>Where the level camera shows a world point, in screen pixels (origin bottom left).</summary>
	static Vector2 screenPoint(Vector3 world) {
		// Rotating by the inverse camera rotation puts the point in camera space, with d.z as the
		// depth in front of the lens.
		Transform cam = Camera.main.transform;
		Vector3 d = Quaternion.Inverse(cam.rotation) * (world - cam.position);
		// This assumes a vertical half-angle of 30 degrees on an 800 by 480 screen. The horizontal
		// extent is widened by the 800/480 aspect. A point straight ahead, d = (0, 0, 5), maps to
		// (400, 240). A point with d.y/d.z equal to tan maps to y = 480, the top edge.
		float tan = (float)Math.Tan(Math.PI / 6);
		return new Vector2(400 + 400 * d.x / d.z / (tan * 800 / 480f), 240 + 240 * d.y / d.z / tan);
	}

	/// <summary>
	/// Invariant culture keeps a dot as the decimal separator whatever the machine's culture,
	/// because the command text is split on spaces and read back as numbers.
	/// </summary>
	static string pixels(float x, float y) { return x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + y.ToString(System.Globalization.CultureInfo.InvariantCulture); }

	/// <summary>Control mode 1: a click in the aim pad moves the crosshair onto the point; Space shoots.</summary>
	void shootAt(Vector3 world) {
		// The aim pad is 192 pixels square, 5 pixels from the corner, and scales the 800 by 480
		// screen into itself. The screen centre (400, 240) becomes a click at (101, 101). The
		// one-second wait lets the crosshair travel there before Space fires.
		Vector2 p = screenPoint(world);
		run("click " + pixels(5 + p.x / 800 * 192, 5 + p.y / 480 * 192), "wait 1", "key Space");
	}

	static Vector3 part(string zombie, string name) { return find("Enemies/" + zombie + "/FirstZombie/" + name).transform.position; }

	[Fact]
	public void theLevelCountsDownThenRidesThePathAndStartsItOver() {
		startLevel(0);
		Assert.Contains("\"3\"", screen);
		Assert.Equal("LevelMusic", manager.audio.clip.name);
		Assert.True(manager.audio.isPlaying);
		run("wait 1.5");
		Assert.Contains("\"2\"", screen);
		run("wait 1");
		Assert.Contains("\"1\"", screen);
		run("wait 1");
		Assert.Contains("\"GO!\"", screen);
		near(Vector3.zero, player.position);
		run("wait 1");
		Assert.DoesNotContain("GO!", screen);

		// Removing the enemies and the trophy trigger leaves nothing to bite, block or finish the
		// player, so the ride runs along the whole path.
		UnityEngine.Object.Destroy(find("Enemies"));
		find("Trophy/TrophyTrigger").collider.enabled = false;
		takeLog();
		float last = player.position.z;
		// The loop stops on the first frame where z drops, which is the jump back to the start.
		// The cap of 600 frames keeps a stuck ride from looping forever.
		for (int i = 0; i < 600 && player.position.z >= last; i++) {
			last = player.position.z;
			Engine.Frame();
		}
		Assert.True(last > 29.9f && player.position.z < 0.1f);
		// Splitting on the message gives one more piece than there are matches, so 3 means the
		// path advanced three times in one ride.
		Assert.Equal(3, takeLog().Split("Setting next point").Length - 1);
	}

	void holdStill() { player.GetComponent<MainPlayerScript>().moveForwardSpeed = 0; }

	string crosshair { get { foreach (string line in Engine.drawn) if (line.Contains("Crosshair")) return line; return null; } }

	[Fact]
	public void eachControlModeAimsAndShootsAndTheHudShowsThePlayer() {
		startLevel(0);
		holdStill();
		// These are the starting figures: level 1 with 10 of 700 experience, 100 energy, the
		// pistol with 500 rounds, and 50 dollars.
		foreach (string label in new[] { "\" LEVEL 1 10/700\"", "\"100\"", "PistolIcon", "\"500\"", "\"[ MENU ]\"", "\"50\" Dollar", "AimPad", "FirePad" }) {
			Assert.Contains(label, screen);
		}
		manager.changeUseCrosshair(3);
		// In finger-aim mode the crosshair ends under the last finger position. Screen (440, 230)
		// is GUI (440, 250) with the origin at the top, and the 48-pixel texture centred there
		// starts at (416, 226).
		run("hold 400 240", "move 420 240", "move 440 230", "release");
		Assert.Equal("DrawTexture (416, 226, 48, 48) Crosshair a=1.00", crosshair);
		Assert.DoesNotContain("AimPad", screen);
		// A click at (700, 100) fires one pistol shot, which takes the rounds from 500 to 499.
		run("wait 0.3", "click 700 100");
		Assert.Equal(499, manager.getCurrentWeapon().getRemainingBullets());

		manager.changeUseCrosshair(1);
		// The pad's top right corner (197, 197) maps to the screen corner (800, 480), which is GUI
		// (800, 0). The centred crosshair is therefore drawn at (776, -24).
		run("click 197 197", "wait 1");
		Assert.Equal("DrawTexture (776, -24, 48, 48) Crosshair a=1.00", crosshair);
		// Space and the click at (700, 100) each fire once, so 499 falls to 497.
		run("key Space", "wait 0.5", "click 700 100");
		Assert.Equal(497, manager.getCurrentWeapon().getRemainingBullets());

		manager.changeUseCrosshair(2);
		// Fifty frames of the first finger moving while the second stays still carry the crosshair
		// to GUI centre (200, 280). Lifting the first finger then fires one shot, 497 to 496.
		for (int i = 0; i < 50; i++) run("touch 100 100 Moved 300 300 Stationary");
		Assert.Equal("DrawTexture (176, 256, 48, 48) Crosshair a=1.00", crosshair);
		Assert.DoesNotContain("FirePad", screen);
		run("touch 100 100 Ended 300 300 Stationary");
		Assert.Equal(496, manager.getCurrentWeapon().getRemainingBullets());

		manager.changeUseCrosshair(1);
		// A touch at the top right switches to the bazooka, and the HUD shows its icon and its 3
		// rounds.
		run("touch 760 460 Began");
		Assert.Equal("Bazooka", manager.getCurrentWeapon().weaponName);
		Assert.Contains("BazookaIcon", screen);
		Assert.Contains("\"3\"", screen);
	}

	[Fact]
	public void handsComeOffAndTheBodyFallsOnlyWhenTheEnergyIsSpent() {
		startLevel(0);
		holdStill();
		// A hand that is shot off leaves the zombie's hierarchy, lands loose under Enemies with
		// physics on, and adds 100 experience (10 to 110).
		shootAt(part("Zombie", "Hand2"));
		Assert.Null(find("Enemies/Zombie/FirstZombie/Hand2"));
		Rigidbody hand = find("Enemies/Hand2").rigidbody;
		Assert.False(hand.isKinematic);
		Assert.Equal(1, manager.statsCounter.handsCounter);
		Assert.Equal(110, manager.getCurrentExperiencePoints());

		// The body takes three hits. The first two neither fell it nor add experience. The third
		// removes the body and head, drops the legs and adds another 100 experience (210).
		shootAt(part("Zombie", "Body"));
		shootAt(part("Zombie", "Body"));
		Assert.NotNull(find("Enemies/Zombie/FirstZombie/Body"));
		Assert.Equal(110, manager.getCurrentExperiencePoints());
		shootAt(part("Zombie", "Body"));
		Assert.Null(find("Enemies/Zombie/FirstZombie/Body"));
		Assert.Null(find("Enemies/Zombie/FirstZombie/Head"));
		Assert.False(find("Enemies/Leg1").rigidbody.isKinematic);
		Assert.Equal(1, manager.statsCounter.killedZombies);
		Assert.Equal(210, manager.getCurrentExperiencePoints());
	}

	[Fact]
	public void aSpentHeadFallsAndTheBodyFollowsLater() {
		startLevel(0);
		holdStill();
		MonsterAttributes zombie = find("Enemies/Zombie/FirstZombie").GetComponent<MonsterAttributes>();
		shootAt(part("Zombie", "Head"));
		Assert.NotNull(find("Enemies/Zombie/FirstZombie/Head"));
		// Setting energy to 1 makes the next head shot spend it. The head then falls at once,
		// while the body lingers for between 1.4 and 1.6 seconds before it is removed and counted
		// as a kill.
		zombie.zombieEnergy = 1;
		shootAt(part("Zombie", "Head"));
		Assert.Null(find("Enemies/Zombie/FirstZombie/Head"));
		Assert.NotNull(find("Enemies/Zombie/FirstZombie/Body"));
		Assert.Equal(1, manager.statsCounter.headCounter);
		Assert.False(zombie.isAlive());
		run("wait 1.4");
		Assert.NotNull(find("Enemies/Zombie/FirstZombie/Body"));
		run("wait 0.2");
		Assert.Null(find("Enemies/Zombie/FirstZombie/Body"));
		Assert.Equal(1, manager.statsCounter.killedZombies);
	}

	[Fact]
	public void withOneLegGoneAHitOnTheOtherFellsTheZombie() {
		startLevel(0);
		holdStill();
		// A leg shot off keeps the hands attached. A hit on the second leg fells the whole zombie,
		// hands included.
		shootAt(part("Zombie", "Leg1"));
		Assert.Null(find("Enemies/Zombie/FirstZombie/Leg1"));
		Assert.NotNull(find("Enemies/Zombie/FirstZombie/Hand1"));
		shootAt(part("Zombie", "Leg2"));
		Assert.Null(find("Enemies/Zombie/FirstZombie/Hand1"));
		Assert.Equal(2, manager.statsCounter.legsCounter);
		Assert.Equal(1, manager.statsCounter.killedZombies);
		Assert.Equal(210, manager.getCurrentExperiencePoints());
	}

	[Fact]
	public void sceneryExplodesAndLooseObjectsArePushed() {
		startLevel(0);
		holdStill();
		// This point lies on exploding scenery. Its explosion object is gone by 3.1 seconds.
		shootAt(new Vector3(0, 1.6f, 46.5f));
		Assert.Contains("creating explosion", takeLog());
		Assert.NotNull(find("Explosion(Clone)"));
		run("wait 3.1");
		Assert.Null(find("Explosion(Clone)"));

		shootAt(find("Barrel").transform.position);
		// The shot pushes the loose barrel along the shot direction (+z) at more than 10 units per
		// second.
		Assert.True(find("Barrel").rigidbody.velocity.z > 10f);
		// Pushed at the hit point, near its centre, the barrel hardly turns.
		Assert.True(find("Barrel").rigidbody.angularVelocity.magnitude < 1f);
	}

	[Fact]
	public void theLastShotFiresAsItsWeaponAndTheNextShotUsesTheNextWeapon() {
		startLevel(0);
		holdStill();
		manager.changeWeapon();
		// With one bazooka round left, the shot still fires as a missile. Emptying the weapon then
		// switches back to the pistol, so the following shot spends a pistol round (500 to 499).
		manager.getCurrentWeapon().setBullets(1);
		run("wait 0.5");
		shootAt(new Vector3(0, 1.6f, 46.5f));
		string log = takeLog();
		Assert.Contains("Creating missle!", log);
		Assert.Contains("Changing weapon", log);
		Assert.Equal("Pistol", manager.getCurrentWeapon().weaponName);
		shootAt(find("Barrel").transform.position);
		Assert.DoesNotContain("Creating missle!", takeLog());
		Assert.Equal(499, manager.getCurrentWeapon().getRemainingBullets());
	}

	[Fact]
	public void theBazookaMissileBlowsTheZombieApartAndCollectsPickupsInTheBlast() {
		startLevel(0);
		holdStill();
		// Index 1 of the pickups is money. The two-second wait lets it settle inside the later
		// blast.
		GameObject pickup = (GameObject)UnityEngine.Object.Instantiate(manager.znajdzkiArray[1], new Vector3(3, 0, 11), Quaternion.identity);
		run("wait 2");
		manager.changeWeapon();
		Assert.Equal("Bazooka", manager.getCurrentWeapon().weaponName);
		shootAt(part("Zombie", "Body"));
		// The missile spends one of the bazooka's 3 rounds. A second later it has exploded, killed
		// the zombie and added 100 experience (10 to 110).
		Assert.Equal(2, manager.getCurrentWeapon().getRemainingBullets());
		Assert.NotNull(find("Missile(Clone)"));
		run("wait 1");
		string log = takeLog();
		Assert.Contains("Missle exploded", log);
		Assert.NotNull(find("Explosion(Clone)"));
		Assert.Contains("HURTED SOMETHING!", log);
		Assert.Null(find("Enemies/Zombie/FirstZombie/Body"));
		Assert.Equal(1, manager.statsCounter.killedZombies);
		Assert.Equal(110, manager.getCurrentExperiencePoints());
		// The pickup counts once, although it stays inside the blast for several steps.
		Assert.Equal(100, manager.getCurrentMoney());
		run("wait 2");
		Assert.Null(find("Missile(Clone)"));
	}

	/// <summary>
	/// The sleeping zombie wakes between 5 and 5.5 seconds. The vehicle waits at (14, 0, 20) until
	/// between 8.5 and 9 seconds, then drives toward smaller x. It unpacks a seeker near (4, 0,
	/// 20), and the seeker closes in on the player.
	/// </summary>
	[Fact]
	public void zombiesWakeTheVehicleDrivesAndDropsItsTeam() {
		startLevel(0);
		Animation staticPart = find("Enemies/StaticZombie/FirstZombie/Head").animation;
		Transform vehicle = find("Enemies/Vehicle").transform;
		Assert.False(staticPart.isPlaying);
		run("wait 5");
		Assert.False(staticPart.isPlaying);
		run("wait 0.5");
		Assert.True(staticPart.isPlaying);

		run("wait 3");
		near(new Vector3(14, 0, 20), vehicle.position);
		Assert.DoesNotContain("Starting vehicle", takeLog());
		run("wait 0.5");
		Assert.Contains("Starting vehicle!!!", takeLog());
		Assert.True(vehicle.audio.isPlaying);
		run("wait 1");
		Assert.True(vehicle.position.x < 13f && vehicle.position.x > 4f);
		run("wait 1.5");
		string log = takeLog();
		Assert.Contains("Unpacking!!!", log);
		Assert.Contains("Starting child...", log);
		near(new Vector3(4, 0, 20), find("Enemies/Vehicle/Seeker").transform.position, 0.2f);
		run("wait 1");
		Assert.True(find("Enemies/Group/PathObjectMoving").transform.position.x < 19f);
		Assert.Contains("Zombie searching", takeLog());
		Assert.True(find("Enemies/Vehicle/Seeker/FirstZombie/Head").animation.isPlaying);
		float before = Vector3.Distance(find("Enemies/Vehicle/Seeker").transform.position, player.position);
		run("wait 0.3");
		Assert.True(Vector3.Distance(find("Enemies/Vehicle/Seeker").transform.position, player.position) < before);
	}

	[Fact]
	public void aVehicleThatHitsThePlayerStopsAndPinsHim() {
		Engine.LoadLevel(2);
		Engine.Frame();
		holdStill();
		// Moving the path points makes the vehicle drive from x = 10 straight at the player at the
		// origin. The raised starting distance lets it set off while the player is still at the
		// start.
		find("Enemies/VehiclePath/VP0").transform.position = new Vector3(10, 0, 0);
		find("Enemies/VehiclePath/VP1").transform.position = new Vector3(0, 0, 0);
		find("Enemies/Vehicle").GetComponent<VehicleMoveScript>().startingDistance = 50;
		run("wait 2.5");
		Assert.Contains("Locking move..", takeLog());
		float x = find("Enemies/Vehicle").transform.position.x;
		// After the lock the vehicle stays between x = 2.5 and 2.8. Even with forward speed
		// restored, neither it nor the player moves, and energy stays at 100.
		Assert.True(x > 2.5f && x < 2.8f);
		player.GetComponent<MainPlayerScript>().moveForwardSpeed = 3;
		run("wait 3");
		Assert.Equal(x, find("Enemies/Vehicle").transform.position.x);
		Assert.Equal(100, manager.getCurrentEnergy());
		near(Vector3.zero, player.position);
	}

	[Fact]
	public void aSeekerBitesAndPinsAndThePlayerDiesAndTheLevelRestarts() {
		startLevel(0);
		// Frames run until the first bite. Each bite removes a multiple of 5 energy. The bitten
		// player is held at the same z while energy keeps falling.
		for (int i = 0; i < 1000 && manager.getCurrentEnergy() == 100; i++) Engine.Frame();
		Assert.Equal(0, (100 - manager.getCurrentEnergy()) % 5);
		run("wait 0.5");
		string log = takeLog();
		Assert.Contains("Zombie bitting", log);
		Assert.Contains("The device vibrates", log);
		Assert.Contains("BloodSplatter(Clone)", string.Join(",", Array.ConvertAll(player.GetComponentsInChildren<Transform>(), t => t.name)));
		float z = player.position.z;
		int energy = manager.getCurrentEnergy();
		run("wait 1");
		Assert.Equal(z, player.position.z);
		Assert.True(manager.getCurrentEnergy() < energy);

		// At 2 energy the next bites kill. The dead player is tipped back and lifted. Three
		// seconds later the level restarts him over 10 units back with full energy, and the
		// vehicle is reset to its start.
		manager.setCurrentEnergy(2);
		run("wait 1");
		Assert.True(manager.isDead());
		Assert.True(player.eulerAngles.x > 270f && player.position.y > 0.05f);
		run("wait 3");
		Assert.False(manager.isDead());
		Assert.Equal(100, manager.getCurrentEnergy());
		Assert.True(player.position.z < z - 10f);
		Assert.Contains("Destroying enemiesssss....", takeLog());
		near(new Vector3(14, 0, 20), find("Enemies/Vehicle").transform.position);
	}

	[Fact]
	public void aSeekerStopsInViewWhereItBitesIsShotDownAndItsPickupIsTouched() {
		startLevel(0);
		for (int i = 0; i < 1000 && manager.getCurrentEnergy() == 100; i++) Engine.Frame();
		run("wait 0.5");
		Transform seeker = find("Enemies/Vehicle/Seeker").transform;
		Vector3 bitten = seeker.position;
		// The seeker stops one unit in front of the player. Moving the target it follows afterward
		// does not move it, because it stays where it bit.
		near(player.position + new Vector3(0, 0, 1), bitten);
		find("First Person Controller/ZombieTarget").transform.position += new Vector3(3, 0, 0);
		run("wait 0.5");
		near(bitten, seeker.position);

		// A seed under which the kill drops a pickup (a chance of 0.8), here money.
		UnityEngine.Random.seed = 1;
		Vector3 body = find("Enemies/Vehicle/Seeker/FirstZombie/Body").transform.position;
		// Four body shots kill the seeker, and the dropped money is picked up by touch, taking 50
		// dollars to 100.
		for (int i = 0; i < 4; i++) shootAt(body);
		Assert.Equal(1, manager.statsCounter.killedZombies);
		Assert.Contains("Has znajdzka collider", takeLog());
		Assert.Equal(100, manager.getCurrentMoney());
	}

	[Fact]
	public void pickupsPopUpSettleFaceThePlayerAndAreCollected() {
		startLevel(0);
		holdStill();
		// The spawned money pops above 2 units within half a second. By 2.5 seconds it is
		// kinematic and turned to face the player behind it (yaw over 180).
		GameObject money = (GameObject)UnityEngine.Object.Instantiate(manager.znajdzkiArray[1], new Vector3(1, 0, 6), Quaternion.identity);
		run("wait 0.5");
		Assert.True(money.transform.position.y > 2f);
		run("wait 2");
		Assert.True(money.rigidbody.isKinematic);
		Assert.True(money.transform.eulerAngles.y > 180f);
		// Shooting the pickup collects it (50 to 100 dollars), plays the pickup clip on the
		// player's target and flings it upward.
		shootAt(money.transform.position);
		Assert.Equal(100, manager.getCurrentMoney());
		Assert.Equal("Pickup", find("First Person Controller/ZombieTarget").audio.clip.name);
		Assert.True(money.rigidbody.velocity.y > 10f);

		manager.setCurrentEnergy(50);
		// Both pickups are spawned at the player and are collected by touch. Index 0 adds 20
		// energy (50 to 70) and index 2 adds two bazooka rounds (3 to 5).
		UnityEngine.Object.Instantiate(manager.znajdzkiArray[0], new Vector3(0, 0, 1), Quaternion.identity);
		UnityEngine.Object.Instantiate(manager.znajdzkiArray[2], new Vector3(0, 0, 1), Quaternion.identity);
		run("wait 0.1");
		Assert.Equal(70, manager.getCurrentEnergy());
		Assert.Equal(5, manager.getUserWeaponById(2).getRemainingBullets());

	}

	[Fact]
	public void crossingAnExperienceThresholdShowsTheBannerForThreeSeconds() {
		startLevel(0);
		// 10 + 700 = 710 crosses the 700 threshold. The HUD shows level 2 against 1500, and the
		// banner stays between 2.9 and 3.1 seconds.
		manager.increaseExperience(700);
		Engine.Frame();
		Assert.Contains("\" LEVEL 2 710/1500\"", screen);
		Assert.Contains("\"Good job! Level 2 gained!\"", screen);
		run("wait 2.9");
		Assert.Contains("Good job!", screen);
		run("wait 0.2");
		Assert.DoesNotContain("Good job!", screen);
	}

	void rideToTheTrophy() {
		UnityEngine.Object.Destroy(find("Enemies"));
		// takeLog clears the log every frame, so each check sees only the frame just run. The cap
		// of 1000 frames ends the loop if the message never appears.
		for (int i = 0; i < 1000 && !takeLog().Contains("Finishing..."); i++) Engine.Frame();
	}

	[Fact]
	public void theTrophyHoldsTheRescuedOneAndFinishesTheLevel() {
		// Rescue choice 1 puts the boy (trophy id 1) at the trophy. Finishing adds 300 experience
		// (10 to 310), 100 dollars (50 to 150) and one trophy.
		startLevel(1);
		Engine.Frame();
		Assert.Equal(1, find("Trophy/Character").GetComponent<TrofeumData>().id);
		rideToTheTrophy();
		float z = player.position.z;
		Assert.True(z > 28f);
		run("wait 1.5");
		Assert.Equal(z, player.position.z);
		Assert.Contains("MessageBackground", screen);
		Assert.Contains("\"You rescued the boy of location 1.\\n+300 experience      +100dollars\"", screen);
		Assert.Equal(310, manager.getCurrentExperiencePoints());
		Assert.Equal(150, manager.getCurrentMoney());
		Assert.Single(manager.getCurrentTrophies());

		// Closing the message returns to the map, counts the boy and saves the game, with location
		// 0 marked as passed.
		run("click 400 300");
		Assert.Equal(1, Engine.loadedLevel);
		Assert.Equal(1, manager.statsCounter.boysRescued);
		Assert.Equal(5, PlayerPrefs.GetInt("SAVED"));
		Assert.Equal("0;", PlayerPrefs.GetString("PASSEDLOCATIONS"));

		// A second rescue in a passed location only shows a message and leaves experience at 310.
		startLevel(0);
		rideToTheTrophy();
		run("wait 1.5");
		Assert.Contains("\"You rescued the girl of location 1.\\nYou should rescue people in other location to gain experience\"", screen);
		Assert.Equal(310, manager.getCurrentExperiencePoints());
		run("click 400 300");
		Assert.Equal(1, Engine.loadedLevel);
	}

	[Fact]
	public void finishingTheLastLocationLoadsTheOutro() {
		// Scene 9 holds the last location, so finishing it loads scene 10 instead of the map.
		Engine.LoadLevel(9);
		Engine.Frame();
		rideToTheTrophy();
		run("wait 1", "click 400 300");
		Assert.Equal(10, Engine.loadedLevel);
	}

	[Fact]
	public void theLevelMenuPausesTogglesAndLeavesForTheMap() {
		startLevel(0);
		// The bottom button opens the menu, which slides for about 1.3 seconds and pauses the game
		// (time scale 0). "BACK TO GAME" restores the time scale at once.
		run("click 400 435", "wait 1.3");
		Assert.Contains("\"BACK TO GAME\"", screen);
		Assert.Equal(0f, Time.timeScale);
		run("click 400 366");
		Assert.Equal(1f, Time.timeScale);
		run("wait 1.3");
		Assert.DoesNotContain("BACK TO GAME", screen);

		// Each toggle's label names the action that is now offered, so "MUSIC ON" shows that music
		// has stopped.
		run("key Menu", "wait 1.3", "click 400 288", "click 400 209");
		Assert.Contains("\"SOUND ON\"", screen);
		Assert.Contains("\"MUSIC ON\"", screen);
		Assert.False(manager.audio.isPlaying);
		run("click 400 131");
		Assert.Contains("\"NORMAL|TWO FINGERS|FINGER AIM\" selected=0", screen);
		Assert.Contains("NORMAL CONTROL", screen);
		// From the controls page the bottom button returns to the menu. The first Escape closes
		// the menu and the second leaves for the map, saving on the way.
		run("click 400 52");
		Assert.Contains("\"BACK TO MAP MENU\"", screen);
		run("key Escape", "wait 1.3");
		Assert.DoesNotContain("BACK TO GAME", screen);
		Assert.Equal(2, Engine.loadedLevel);

		run("key Escape");
		Assert.Equal(1, Engine.loadedLevel);
		Assert.Equal(5, PlayerPrefs.GetInt("SAVED"));

		startLevel(0);
		// Leaving through the menu also undoes the pause.
		run("key Menu", "wait 1.3", "click 400 52");
		Assert.Equal(1, Engine.loadedLevel);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void theGrenadeTumblesFromTheStart() {
		// No frame runs before the first reading, so the turn seen after 0.1 seconds comes from
		// the grenade starting to tumble as the level opens.
		Engine.LoadLevel(2);
		Transform grenade = find("Grenade").transform;
		float before = grenade.eulerAngles.z;
		run("wait 0.1");
		Assert.NotEqual(before, grenade.eulerAngles.z);
	}
}

/*
 * Checks game rules on the live manager and on single scene scripts, outside normal play. It
 * covers the save strings, experience levels, buying, shooting and weapon switches, map location
 * states and hit boxes, path stepping, movement locks, bites and pickup drops. Tests either load a
 * level and call methods directly, or build the few objects a script needs by hand.
 */
using UnityEngine;
using Xunit;

public class RuleTests : GameTest {

	/// <summary>
	/// Loading the outro is enough to get a working manager, with no menu or map interaction first.
	/// </summary>
	GameManagerScript liveManager() {
		Engine.LoadLevel(10);
		return manager;
	}

	[Fact]
	public void theSaveFormatsRoundTripAndToleratePoorData() {
		GameManagerScript m = liveManager();
		m.addWeapon(2, 4);
		m.addNewTrofeumById(5);
		m.addPassedLocation(3);
		m.addPassedLocation(3);
		m.setCurrentEnergy(40);
		// In this fresh state there is nothing to load, so both checks fail.
		Assert.False(m.canLoadState());
		Assert.False(m.loadState());
		m.persistState();
		// The format is id-bullets pairs, each ending in a semicolon. The pistol, id 0, holds 500.
		// Adding 4 to weapon 2 leaves it at 7. The repeated location 3 is stored once.
		Assert.Equal("0-500;2-7;", PlayerPrefs.GetString("WEAPONS"));
		Assert.Equal("5;", PlayerPrefs.GetString("TROPHIES"));
		Assert.Equal("3;", PlayerPrefs.GetString("PASSEDLOCATIONS"));
		Assert.Equal(40, PlayerPrefs.GetInt("ENERGY"));

		// The load skips the junk and the empty entries and accepts a last entry with no
		// semicolon. It drops weapon 2, ignores trophy 99 and the repeated 4, and counts locations
		// 1 and 2 once each. Energy stays at the 70 set afterwards, not the stored 40.
		PlayerPrefs.SetString("WEAPONS", "1-9;junk;;0-3");
		PlayerPrefs.SetString("TROPHIES", "4;99;4;");
		PlayerPrefs.SetString("PASSEDLOCATIONS", "1;1;2");
		m.setCurrentEnergy(70);
		Assert.True(m.loadState());
		Assert.Null(m.getUserWeaponById(2));
		Assert.Equal(9, m.getUserWeaponById(1).getRemainingBullets());
		Assert.Equal(3, m.getUserWeaponById(0).getRemainingBullets());
		Assert.Single(m.getCurrentTrophies());
		Assert.Equal(2, m.getCompletedLocationsNumber());
		Assert.Equal(70, m.getCurrentEnergy());
		// 125.5 seconds splits into 2 minutes, 5 seconds and 500 milliseconds.
		Assert.Equal("02:05:500", GameManagerScript.formatedTimeString(125.5f));
	}

	[Fact]
	public void experienceRaisesOneLevelACallAndGainTextsFallBack() {
		GameManagerScript m = liveManager();
		// Level 2 needs 700 points. A call adds at most one level: 2000 points only reach level 2,
		// and a later call with 0 points still lifts it to 3.
		Assert.Equal(700, m.getNextLevelPoints());
		m.increaseExperience(2000);
		Assert.Equal(2, m.getCurrentLevel());
		m.increaseExperience(0);
		Assert.Equal(3, m.getCurrentLevel());
		Assert.Equal("Fantastic! Level 3 gained!", m.getGainLevelInfo(3));
		// Level 5 has no gain text, so the result is empty.
		Assert.Equal("", m.getGainLevelInfo(5));
		// Twenty large calls stop at level 16, where the next threshold shows 1000000.
		for (int i = 0; i < 20; i++) m.increaseExperience(100000);
		Assert.Equal(16, m.getCurrentLevel());
		Assert.Equal(1000000, m.getNextLevelPoints());

		// Only the first award of a known trophy succeeds, and it pays 150.
		Assert.True(m.addTropheumAndPoints(4));
		Assert.False(m.addTropheumAndPoints(4));
		Assert.False(m.addTropheumAndPoints(99));
		Assert.Equal(150, m.getCurrentMoney());
	}

	[Fact]
	public void theLevelBannerFallsBackPastTheGainTexts() {
		Engine.LoadLevel(2);
		Engine.Frame();
		// Four calls take the level from 1 to 5. Level 5 has no gain text, so the banner shows the
		// generic line.
		for (int i = 0; i < 4; i++) manager.increaseExperience(3600);
		Engine.Frame();
		Assert.Contains("\"Experience level 5 gained!\"", screen);
	}

	[Fact]
	public void buyingChargesWithoutABalanceCheckAndAmmoAlwaysCostsTenBullets() {
		GameManagerScript m = liveManager();
		// Weapon 2 costs 250 and comes with 3 bullets. Money can go negative.
		m.buyWeaponById(2);
		Assert.Equal(-250, m.getCurrentMoney());
		Assert.Equal(3, m.getUserWeaponById(2).getRemainingBullets());
		// Three pistol bullets are charged 5, and weapon 1 then costs 40.
		m.buyAmmoById(0, 3);
		Assert.Equal(-255, m.getCurrentMoney());
		Assert.Equal(503, m.getUserWeaponById(0).getRemainingBullets());
		m.buyWeaponById(1);
		Assert.Equal(-295, m.getCurrentMoney());
	}

	[Fact]
	public void weaponsSpendBulletsKeepTheirTimeoutAndGiveWayWhenEmpty() {
		GameManagerScript m = liveManager();
		// After a reset, a shot is refused at first and allowed by 0.32 s. True checks the timeout
		// between shots, and false skips it.
		m.resetWeaponsState();
		Assert.False(m.canShoot(true));
		run("wait 0.32");
		Assert.True(m.canShoot(true));
		Assert.True(m.shoot());
		Assert.False(m.canShoot(true));
		Assert.True(m.canShoot(false));
		Assert.Equal(499, m.getCurrentWeapon().getRemainingBullets());

		Weapon pistol = m.getCurrentWeapon();
		// A weapon at -1 bullets keeps that count after a shot.
		pistol.setBullets(-1);
		m.shoot();
		Assert.Equal(-1, pistol.getRemainingBullets());

		// With the pistol at one bullet right after a shot, shoot returns false and the current
		// weapon becomes the Bazooka.
		m.addWeapon(1, 0);
		pistol.setBullets(1);
		Assert.False(m.shoot());
		Assert.Equal("Bazooka", m.getCurrentWeapon().weaponName);
		m.getCurrentWeapon().setBullets(0);
		m.getUserWeaponById(1).setBullets(2);
		// The Bazooka is now empty and weapon 1 holds bullets, so changing weapon selects the
		// Shotgun. A later refresh puts the pistol back at 500.
		m.changeWeapon();
		Assert.Equal("Shotgun", m.getCurrentWeapon().weaponName);
		pistol.updateRemainingBullets();
		Assert.Equal(500, pistol.getRemainingBullets());
	}

	[Fact]
	public void aLocationFadesInOnlyWhenNewlyOpenAndIsHitOnItsLeftAndTopEdges() {
		Engine.LoadLevel(1);
		Engine.Frame();
		MapLocationScript l = find("Shop").GetComponent<MapLocationScript>();
		// State 1 holds for at least 0.24 s and becomes 2 by 0.28 s.
		l.setState(1);
		run("wait 0.24");
		Assert.Equal(1, l.getState());
		run("wait 0.04");
		Assert.Equal(2, l.getState());

		// The Shop hit box is 64 by 64, from x 400 and y 96. Its left and top edges count as hits,
		// while x 464, y 160 and anything below x 400 miss.
		Assert.True(l.checkClicked(400, 96));
		Assert.True(l.checkClicked(463.9f, 159.9f));
		Assert.False(l.checkClicked(464, 120));
		Assert.False(l.checkClicked(420, 160));
		Assert.False(l.checkClicked(399.9f, 120));
	}

	[Fact]
	public void thePanelsBackAreaIsTheTopRightCornerInMouseSpace() {
		Engine.LoadLevel(1);
		Engine.Frame();
		// These clicks open the stats panel. The click at 529 289 then closes it, so that point
		// lies in its back area.
		run("click 592 352", "wait 1.7", "click 527 470", "click 700 287", "wait 1.7");
		Assert.Contains("StatsTitle", screen);
		run("click 529 289", "wait 1.7");
		Assert.DoesNotContain("StatsTitle", screen);
	}

	[Fact]
	public void aPathCarriesTheStepOverOneSegmentAtATimeAndClampsAtItsEnd() {
		// Each new child is renamed Q plus its z right away, so Find("P") only ever finds the
		// newest child.
		GameObject waypoints = new GameObject("Points");
		foreach (Vector3 p in new[] { new Vector3(0, 0, 0), new Vector3(0, 0, 10), new Vector3(0, 0, 12), new Vector3(0, 0, 20) }) {
			new GameObject("P").transform.parent = waypoints.transform;
			waypoints.transform.Find("P").name = "Q" + p.z;
			waypoints.transform.Find("Q" + p.z).position = p;
		}
		PathScript path = new GameObject("Rider").AddComponent<PathScript>();
		path.waypointContainer = waypoints;
		path.InitWaypointsAndStartRotPos();
		Vector3 pos;
		Quaternion rot;
		// Waypoints lie on z at 0, 10, 12 and 20. Steps of 9.5 and then 1 cross the first waypoint
		// to 10.5, and 5 more reach 15.5.
		Assert.True(path.UpdatePositionAndRotation(out pos, out rot, 9.5f));
		Assert.True(path.UpdatePositionAndRotation(out pos, out rot, 1f));
		near(new Vector3(0, 0, 10.5f), pos);
		Assert.True(path.UpdatePositionAndRotation(out pos, out rot, 5f));
		near(new Vector3(0, 0, 15.5f), pos);
		// A 20 step would pass the end, so it returns false and leaves the position at 15.5.
		// Further steps also fail until RestartPath puts the rider back at the origin.
		Assert.False(path.UpdatePositionAndRotation(out pos, out rot, 20f));
		near(new Vector3(0, 0, 15.5f), pos);
		Assert.False(path.UpdatePositionAndRotation(out pos, out rot, 0.1f));
		path.RestartPath();
		near(Vector3.zero, path.GetCurrentPosition());
	}

	[Fact]
	public void oneUnlockClearsEveryLockAndOnlyTheLivingAreBitten() {
		Engine.LoadLevel(2);
		Engine.Frame();
		UnityEngine.Object.Destroy(find("Enemies"));
		run("wait 5");
		Transform player = find("First Person Controller").transform;
		MainPlayerScript main = player.GetComponent<MainPlayerScript>();
		// Two locks hold the player for only one frame, and on the next frame it moves forward
		// again.
		main.lockMove();
		main.lockMove();
		float z = player.position.z;
		Engine.Frame();
		Assert.Equal(z, player.position.z);
		Engine.Frame();
		Assert.True(player.position.z > z);

		// One stay drain takes energy 1 to death. Later bite and stay drains leave it at 0, not
		// below.
		manager.setCurrentEnergy(1);
		main.decreaseStayEnergy();
		Assert.True(manager.isDead());
		main.decreaseBiteEnergy();
		main.decreaseStayEnergy();
		Assert.Equal(0, manager.getCurrentEnergy());
	}

	/// <summary>A zombie whose only trigger reaches the player: root, FirstZombie, Body, EnemyCollider.</summary>
	MonsterAttributes loneZombie(Vector3 at) {
		// A tiny body collider carries an EnemyCollider trigger set at z -1.5 before the root
		// moves, so the trigger ends 1.5 behind the root's position.
		GameObject root = new GameObject("Lone");
		GameObject first = new GameObject("FirstZombie");
		first.transform.parent = root.transform;
		GameObject body = new GameObject("Body");
		body.transform.parent = first.transform;
		body.AddComponent<SphereCollider>().radius = 0.01f;
		GameObject trigger = new GameObject("EnemyCollider");
		trigger.tag = "EnemyCollider";
		trigger.transform.parent = body.transform;
		trigger.transform.position = new Vector3(0, 0, -1.5f);
		SphereCollider s = trigger.AddComponent<SphereCollider>();
		s.radius = 0.2f;
		s.isTrigger = true;
		MonsterAttributes m = first.AddComponent<MonsterAttributes>();
		m.zombieParts = new[] { body };
		root.transform.position = at;
		return m;
	}

	[Fact]
	public void aLivingZombieBitesAtOnceThenEveryPointEightSeconds() {
		Engine.LoadLevel(2);
		Engine.Frame();
		UnityEngine.Object.Destroy(find("Enemies"));
		run("wait 5");
		// With the zombie 3 ahead, its trigger sits 1.5 in front of the player.
		Vector3 at = find("First Person Controller").transform.position + new Vector3(0, 0, 3f);
		MonsterAttributes zombie = loneZombie(at);
		Engine.Frame();
		Vector3 pinned = find("First Person Controller").transform.position;
		// The first bite costs 5 at once. After that, 1 goes every 0.8 s: at 0.8, 1.6 and 2.4 s,
		// which gives 94 at 0.82 s and 92 at 2.52 s.
		Assert.Equal(95, manager.getCurrentEnergy());
		run("wait 0.78");
		Assert.Equal(95, manager.getCurrentEnergy());
		run("wait 0.04");
		Assert.Equal(94, manager.getCurrentEnergy());
		run("wait 1.7");
		Assert.Equal(92, manager.getCurrentEnergy());

		// Removing only the attributes stops the bites, but the player stays pinned where it was.
		UnityEngine.Object.Destroy(zombie);
		run("wait 1.7");
		Assert.Equal(92, manager.getCurrentEnergy());
		Assert.Equal(pinned, find("First Person Controller").transform.position);
	}

	[Fact]
	public void aDeadZombieDropsAPickupOnlyAsItsChanceAllows() {
		Engine.LoadLevel(2);
		Engine.Frame();
		// Chance 0 drops nothing, and chance 1 always spawns one of the three pickup clones.
		manager.checkThrowZnajdzka(0f, new Vector3(0, 0, 5));
		Assert.Null(find("EnergyPickup(Clone)") ?? find("MoneyPickup(Clone)") ?? find("WeaponPickup(Clone)"));
		manager.checkThrowZnajdzka(1f, new Vector3(0, 0, 5));
		Assert.NotNull(find("EnergyPickup(Clone)") ?? find("MoneyPickup(Clone)") ?? find("WeaponPickup(Clone)"));
	}
}

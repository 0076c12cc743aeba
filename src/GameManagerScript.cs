/*
 * Keeps the player's progress and settings across scene loads and saves them in PlayerPrefs:
 * money, experience and level, energy, owned weapons with their bullet counts, trophies, passed
 * locations, crosshair and audio choices, plus a nested StatsCounter of kill and rescue totals and
 * play time. Awake builds the weapon lists from the allWeapons prefabs, resets energy, loads stats
 * and options, and marks the object to survive scene changes. persistState writes its four parts
 * and then sets the SAVED flag to 5, and loadState reads them back only when that flag holds 5.
 * shoot fires the current weapon and moves to the next usable one when it empties.
 * addTropheumAndPoints and increaseExperience feed the level table and the openFeintFacade calls.
 */
using UnityEngine;
using System.Collections;
using System;

public class GameManagerScript : MonoBehaviour {

	/// <summary>
	/// PlayerPrefs keys; changing any string orphans values already saved under the old key.
	/// </summary>
	private const string MUSIC_KEY = "MUSIC";
	
	private const string SOUND_KEY = "SOUND";
	
	private const string SAVED_KEY = "SAVED";
	
	private const string CROSSHAIR_KEY = "CROSSHAIR";
	
	private const string CROSSHAIR_SPEED_KEY = "CROSSHAIR_SPEED";
	
	private const string MONEY_KEY = "MONEY";
	
	private const string ENERGY_KEY = "ENERGY";
	
	private const string EXPERIENCE_KEY = "EXPERIENCE";
	
	private const string WEAPONS_KEY = "WEAPONS";
	
	private const string TROPHIES_KEY = "TROPHIES";
	
	private const string GAINED_LEVEL_KEY = "GAINEDLEVEL";
	
	private const string FINISHEDLEVEL_KEY = "FINISHEDLEVEL";
	
	private const string PASSED_LEVELS_KEY = "PASSEDLOCATIONS";
	
	private int mainMenuId = 1;
    private int currentEnergy = 100;
    /// <summary>
    /// Indexed by currentLevel: the value is the experience needed to reach the next level, so at
    /// level 1 the target is 700.
    /// </summary>
    private int[] nextLevelPoints = new int[] {1,700,1500, 2300, 3600, 5000, 6500, 8500, 12000, 16000, 20000, 25000, 32000, 40000, 50000,100000};
	private int currentLevel = 1;
	private int currentExperiencePoints = 10;
	private int currentMoney = 50;
	private int defaultLabelWidth;
	private int defaultLabelHeight;
    private ArrayList weapons = new ArrayList();
	/// <summary>
	/// Only the weapons the player owns, in cycling order; currentWeaponId indexes this list, not
	/// weapons.
	/// </summary>
	private ArrayList currentWeapons = new ArrayList();
	private int currentWeaponId;
	private int currentGameLevelIndex = 0;
	private int menuLevelIndex = 1;
	public GameObject[] znajdzkiArray;
	public String[] gainLevelTexts = new String[] {
		"Nice! Level 1 gained!",
		"Good job! Level 2 gained!",
		"Fantastic! Level 3 gained!",
		"Level 4! You are real zombie killer!"
	};
	
	public GameObject hurtParticleEmiterPrefab;
	public Transform[] enemiesGroupsForLevelsArray;
	public Transform[] allWeapons;
	public AudioClip[] hurtSounds;
	private ArrayList trofeums;
	public TrofeumData[] allTrofeums;
	private bool dead = false;
	private int defaultEnergy = 100;
	public GUISkin loadingLabelSkin;
	public StatsCounter statsCounter;
	/// <summary>
	/// 1 counts as a boy in increaseFinishedLevel; any other value, including the default 0, counts
	/// as a girl.
	/// </summary>
	int rescueGirlOrBoy;
	public LevelMusicData[] levelsMusic;
	protected AudioClip currentlyPlayedClip = null;
	int firstLevelIndex = 2;
	protected int finishedLevelId = 0;
	public GUISkin preloadingSkin;
	protected int lastPlayableLevelId = 7;
	ArrayList passedLevels = new ArrayList();

	public GUISkin newLevelGainedSkin;
	/// <summary>
	/// Values start at 1 so that 0, which PlayerPrefs returns for a key never saved, can mean "no
	/// choice stored" in loadOptionsSettings.
	/// </summary>
	public enum CrosshairTypeEnum {
		normalCrosshair = 1,
		twoFinger = 2,
		wholeScreenNavigation = 3
	}

	private bool hasAdvert = true;
	
	public CrosshairTypeEnum useCrosshair = CrosshairTypeEnum.normalCrosshair;
	public float crosshairSpeed = 8;
	private int preloadingTime = -1;

	public int getPreloadingTime ()
	{
		return preloadingTime;
	}

	public void setPreloadingTime (int seconds)
	{
		preloadingTime = seconds;
	}

	public bool getHasAdvert ()
	{
		return this.hasAdvert;
	}

	public int getAdvertHeight ()
	{
		return 72;	
	}
	
	/// <summary>
	/// SAVED is written last, so canLoadState and loadState see the flag only after all four parts
	/// have been written in this call.
	/// </summary>
	public void persistState() {

		persistStateVariables();
		persistCurrentWeapons();
		persistCurrentTrophies();
		persistPassedLocation();

		// SAVED key set as a state flag
		PlayerPrefs.SetInt(SAVED_KEY,5);
	}

	public bool isGameCompleted() {
		// passedLevels holds boxed ints, and ArrayList.Contains compares them by value, so an int
		// id matches.
		return passedLevels.Contains(lastPlayableLevelId);
	}

	public int getOutroLevelId() {
		return 10;
	}

	public void persistPassedLocation() {
		// Builds one string of ids, each followed by ';', e.g. passed 2, 3 and 5 gives "2;3;5;".
		string str = string.Empty;
		
		for(int i=0; i< passedLevels.Count; i++) {
			int lev = (int)passedLevels[i];
			
			str = str + lev + ";";
		}
		
		PlayerPrefs.SetString(PASSED_LEVELS_KEY, str);
	}

	public void loadPassedLevels() {
		passedLevels.Clear();
		
		string str = PlayerPrefs.GetString(PASSED_LEVELS_KEY);
		
		// Split leaves an empty last entry after the trailing ';', which the length check skips; a
		// non-numeric entry makes int.Parse throw.
		if(str != null) {
			
			string[] strTab = str.Split( new char[] {';'});
			
			for(int i=0; i<strTab.Length; i++) {
				
				if(strTab[i].Length>0) {
					
					int locid = int.Parse(strTab[i]); 
					// Going through addPassedLocation drops ids repeated in the saved string.
					addPassedLocation(locid);
					
				}
			}
		}
	}
	
	public bool canLoadState() {
		int saved = PlayerPrefs.GetInt(SAVED_KEY);
		
		// 5 is the value persistState writes; 0, returned when the key was never saved, means no
		// save exists.
		if(saved == 5) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Reached only through loadState after the SAVED check; energy is not read back here.
	/// </summary>
	private void loadStateLocal () {
		loadStateVariables();
		loadWeapons();
		loadTrophies();
		loadPassedLevels();
	}
	
	private void persistCurrentWeapons() {
		string str = string.Empty;
		
		for(int i=0; i< currentWeapons.Count; i++) {
			Weapon w = (Weapon)currentWeapons[i];
			
			// Each owned weapon becomes "id-bullets;", e.g. "3-25;0-10;", which loadWeapons splits
			// first on ';' and then on '-'.
			str = str + w.id + "-"+w.getRemainingBullets()+";";
		}
		
		PlayerPrefs.SetString(WEAPONS_KEY, str);
	}

	private void persistCurrentTrophies() {
		string str = string.Empty;
		
		for(int i=0; i< trofeums.Count; i++) {
			TrofeumData trofeum = (TrofeumData)trofeums[i];
			
			str = str + trofeum.id + ";";
		}
		
		PlayerPrefs.SetString(TROPHIES_KEY, str);
	}
	
	private void persistStateVariables() {
		PlayerPrefs.SetInt(MONEY_KEY, currentMoney);
		PlayerPrefs.SetInt(EXPERIENCE_KEY, currentExperiencePoints);
		PlayerPrefs.SetInt(ENERGY_KEY, currentEnergy);
		PlayerPrefs.SetInt(GAINED_LEVEL_KEY, currentLevel);
		PlayerPrefs.SetInt(FINISHEDLEVEL_KEY, finishedLevelId);
	}
	
	private void loadStateVariables() {
		currentMoney = PlayerPrefs.GetInt(MONEY_KEY);
		currentExperiencePoints = PlayerPrefs.GetInt(EXPERIENCE_KEY);
		currentLevel = PlayerPrefs.GetInt(GAINED_LEVEL_KEY);
		finishedLevelId = PlayerPrefs.GetInt(FINISHEDLEVEL_KEY);
	}
	
	public int getFinishedLevelId() {
		return finishedLevelId;
	}
	
	/// <summary>
	/// Also credits a rescue to the stats, chosen by the value last passed to setRescue.
	/// </summary>
	public void increaseFinishedLevel () {
		finishedLevelId ++;
		
		if(rescueGirlOrBoy == 1 ) {
			statsCounter.boysRescued += 1;
		}else {
			statsCounter.girlsRescued += 1;
		}
	}
	
	private void loadWeapons() {
		currentWeapons.Clear();
		
		string str = PlayerPrefs.GetString(WEAPONS_KEY);
		
		if(str != null) {
			
			string[] strTab = str.Split( new char[] {';'});
			
			for(int i=0; i<strTab.Length; i++) {
				
				string[] strWeap = strTab[i].Split( new char[] {'-'});
				
				// The empty entry after the final ';' splits into one piece and is skipped by this
				// length check.
				if(strWeap.Length == 2) {
					Debug.Log("Parsing: "+strWeap[0]+ " "+strWeap[1]);
					int id = int.Parse(strWeap[0]);
					int numOfBulletsInt = int.Parse(strWeap[1]);
				
					// currentWeapons was cleared above, so each saved weapon gets exactly its saved
					// count; addWeapon adds bullets only to an id saved twice.
					addWeapon(id, numOfBulletsInt);
				}
			}
		}
	}

	private void loadTrophies() {
		// trofeums is created in Awake, so loading trophies needs Awake to have run first.
		trofeums.Clear();
		
		string str = PlayerPrefs.GetString(TROPHIES_KEY);
		
		if(str != null) {
			
			string[] strTab = str.Split( new char[] {';'});
			
			for(int i=0; i<strTab.Length; i++) {
				
				if(strTab[i].Length>0) {
					
					int trofId = int.Parse(strTab[i]); 
					// addNewTrofeumById restores a trophy without granting its experience and
					// money again, so loading cannot award them twice.
					addNewTrofeumById(trofId);
					
				}
			}
		}
	}

	OpenFeintFacade openFeintFacade;
	
	private string GAME_NAME = "Zombie Shooter";
	private string OPEN_FEINT_KEY="YOUR_OPEN_FEINT_KEY";
	private string OPEN_FEINT_SECRET="YOUR_OPEN_FEINT_SECRET";
	private string OPEN_FEINT_ID="YOUR_OPEN_FEINT_APP_ID";
	private string EXPERIENCE_BOARD_ID="844576";
	private string KILLED_ZOMBIES_BOARD_ID="844586";
	private int[] ACHIEVEMENT_IDS = new int[] { 1119232, 1121552, 1120962, 1121572, 1121052, 1121582, 1121172,1121592, 1121222, 1121622, 1121262,1121612, 1121352, 1121632, 1121392, 1121662 };
	private int DEFAULT_ORIENTATION = 0;

	/// <summary>
	/// DontDestroyOnLoad keeps this one object, and all the state below, alive when later scenes
	/// load.
	/// </summary>
	void Awake () {

		Debug.Log ("Awaking manager");
		openFeintFacade = new OpenFeintFacade();

		// Label size is a third of the screen, taken once here, so a later resolution change does
		// not update it.
		defaultLabelWidth = Screen.width/3;
		defaultLabelHeight = Screen.height/3;
		initWeapons ();
		
		setCurrentDefaultEnergy ();

		initStatsCounter();
		 
		DontDestroyOnLoad(this.transform.gameObject);

		// Created here rather than at the declaration; any trophy method called before Awake would
		// find it null.
		trofeums = new ArrayList();

		loadOptionsSettings ();

	}
	

	private void loadOptionsSettings() {

		int crosspeed = PlayerPrefs.GetInt(CROSSHAIR_SPEED_KEY);
		// A stored value of 0 or less leaves the inspector default; setCrosshairSpeed stores an
		// int, so saving 0.5 stores 0 and the default is used next load.
		if(crosspeed > 0) {
			this.crosshairSpeed = crosspeed;
		}
		
		int crossType = PlayerPrefs.GetInt(CROSSHAIR_KEY);
		if(crossType > 0) {
			this.useCrosshair = (CrosshairTypeEnum)crossType;
		}

	}

	private void loadGainedTrophies() {
	
	}
	
	// return true if new trophy is added
	public bool addTropheumAndPoints (int tdid)
	{
		// Linear scan over allTrofeums; if two entries share an id, the later one wins.
		TrofeumData trofeumData = null;
		for (int i =0; i< allTrofeums.Length; i++) {
			if(tdid == allTrofeums[i].id) {
				trofeumData=allTrofeums[i];
			}
		}
		
		// Rewards are granted only the first time a given trophy is added; an unknown id or one
		// already held returns false with no change.
		if(trofeumData != null && !trofeums.Contains(trofeumData)) {
			trofeums.Add (trofeumData);
			
			increaseExperience(trofeumData.experiencePoints);
			increaseMoney(trofeumData.money);

			// add to open feint
			saveOpenFeintTrophyAchievement(tdid);

			return true;
		}

		return false;
	}
	
	public bool addNewTrofeumById (int tdid)
	{
		TrofeumData trofeumData = null;
		for (int i =0; i< allTrofeums.Length; i++) {
			if(tdid == allTrofeums[i].id) {
				trofeumData=allTrofeums[i];
			}
		}

		if(trofeumData != null && !trofeums.Contains(trofeumData)) {
			trofeums.Add (trofeumData);

			return true;
		}
		
		return false;
	}
	
	public ArrayList getCurrentTrophies () {
		return trofeums;
	}
	
	public int getMenuLevelIndex() {
		return menuLevelIndex;
	}
	
	public int getRescueBoyOrGirl() {
		return rescueGirlOrBoy;
	}
	
	// Use this for initialization
	void Start () {
		Debug.Log("Starting manager");

		loadGainedTrophies();
	}
	
	public Transform getEnemiesForCurrentLevel() {
		Debug.Log("Returning enemies for level: "+currentGameLevelIndex);

		// An index at or past the end of the array yields null instead of throwing.
		if(currentGameLevelIndex >= enemiesGroupsForLevelsArray.Length) {
			return null;
		}

		return enemiesGroupsForLevelsArray[currentGameLevelIndex];
	}
	
	public void setDead(bool playerDead) {
		dead = playerDead;
	}
	
	public void setRescue(int i) {
		rescueGirlOrBoy = i;
	}
	
	public float currentWeaponShootForce() {
		return getCurrentWeapon().getForce();
	}
	
	public float currentWeaponShootYModifier() {
		return getCurrentWeapon().getYModifier();
	}
	
	public bool isDead() {
		return dead;
	}
	
	public int getCurrentMoney() {
		return currentMoney;
	}
	
	public void buyWeaponById(int id) {
		// addWeapon with 0 bullets adds an unowned weapon with an empty magazine, or leaves
		// bullets unchanged on one already owned.
		Weapon w = addWeapon(id, 0);
		currentMoney -= w.price;
	}
	
	public void buyAmmoById(int id, int bullets) {
		// The charge is priceFor10Bullets whatever bullets holds.
		Weapon w = addWeapon(id, bullets);
		currentMoney -= w.priceFor10Bullets;
	}
	
	private void initWeapons () {
		if(allWeapons != null) {
			for(int i=0; i<allWeapons.Length; i++) {
				
				// Every prefab goes into weapons in allWeapons order, but only those left with
				// bullets after updateRemainingBullets become owned.
				Weapon w = allWeapons[i].GetComponent<Weapon>();
				w.updateRemainingBullets();
				weapons.Add(w);
				if(w.getRemainingBullets() > 0) {
					currentWeapons.Add(w);
				}
			}
		}
	}
	
	public void resetWeaponsState() {
		for(int i =0; i<currentWeapons.Count;i++) {
			Weapon w = (Weapon)currentWeapons[i];
			w.resetTimeout();
		}
	}
	
	public Weapon getUserWeaponById(int id) {
		for(int i =0; i<currentWeapons.Count;i++) {
			Weapon w = (Weapon)currentWeapons[i];
			if(w.id == id) {
				return w;
			}
		}
		// null means the player does not own a weapon with this id.
		return null;
	}
	
	public int getCurrentLevel() {
		return currentLevel;
	}

	public bool canShootFromCurrentWeapon () {
		
		return getCurrentWeapon ().canShoot (false);
	}

	public bool addPassedLocation(int id) {
		// Duplicate ids are refused, so passedLevels acts as a set and getCompletedLocationsNumber
		// counts distinct locations.
		if(!passedLevels.Contains(id)) {
			this.passedLevels.Add(id);
			return true;
		}
		return false;
	}
	
	public int getCompletedLocationsNumber() {
		return this.passedLevels.Count;
	}

	public bool isLocationPassed (int id)
	{
		if(passedLevels.Contains(id)) {
			return true;
		}
		return false;
	}

	public bool shoot () {
		bool r = getCurrentWeapon ().shoot ();
		
		// Checked after firing, so the shot that empties a weapon also switches to the next usable
		// one.
		if (!canShoot (false)) {
			changeWeapon ();
		}
		return r;
	}

	public bool canShoot (bool checkTimeout) {
		
		return getCurrentWeapon ().canShoot (checkTimeout);
	}
	
	public Weapon getCurrentWeapon () {
		
		// Casts the owned weapon at currentWeaponId; that index must stay inside currentWeapons.
		return (Weapon)currentWeapons [currentWeaponId];
	}
	
	public void changeWeapon() {
		int i=currentWeaponId;
		bool found = false;
		Debug.Log("Changing weapon");
		// Starts at the next slot and wraps with modulo, e.g. with three owned weapons and current
		// index 2 it tries 0, then 1, then 2.
		while(!found) {
			i = (i+1)%currentWeapons.Count;
			
			Weapon w = (Weapon)currentWeapons[i];
			if(w.canShoot(false)) {
				Debug.Log("found weapon");
				currentWeaponId = i;
				break;
			}
		}
	}
	
	public int getCurrentExperiencePoints () {
		return this.currentExperiencePoints;
	}

	public String getGainLevelInfo (int levelNumber)
	{
		String gainLevelInfo = string.Empty;
		// levelNumber is 1-based: 2 returns gainLevelTexts[1], and a number above the text count
		// returns an empty string.
		if(levelNumber <= gainLevelTexts.Length) {
			gainLevelInfo = this.gainLevelTexts[levelNumber-1];
		}
		return gainLevelInfo;
	}

	public int increaseExperience (int points) {
		currentExperiencePoints += points;
		
		// At most one level per call: at level 1 with 650 points, adding 100 gives 750 ≥ 700, so
		// the level becomes 2 even if 750 also passed later thresholds.
		if(currentLevel  < nextLevelPoints.Length && currentExperiencePoints >= getNextLevelPoints()) {
			currentLevel ++;
		}
		return currentExperiencePoints;
	}
	
	public int getNextLevelPoints() {
		// Once currentLevel reaches the table length of 16, a fixed 1000000 is returned as the
		// target.
		return currentLevel < nextLevelPoints.Length ? nextLevelPoints[currentLevel] : 1000000;
	}
	
	public int getCurrentEnergy() {
		return currentEnergy;
	}
	
	public void decreaseCurrentEnergy (int val) {
		// setCurrentEnergy stores the value as given, so energy is not clamped in either
		// direction.
		setCurrentEnergy(currentEnergy - val);
	}
	
	public void setCurrentDefaultEnergy () {
		setCurrentEnergy (defaultEnergy);
	}
	
	public void increaseCurrentEnergy (int val) {
		setCurrentEnergy (currentEnergy+val);
	}
	
	public void increaseMoney (int val) {
		currentMoney += val;
	}
	
	public Weapon addWeapon (int ind, int val) {
		bool found = false;
		// An owned weapon gets val added to its bullets and is returned at once.
		foreach (Weapon w in currentWeapons) {
			if(w.getId() == ind) {
				found = true;
				w.addBullets(val);
				
				return w;
			}
		}
		
		if(!found) {
			// A new weapon is taken by position in weapons, so ind is used both as an id above and
			// as a list index here.
			Weapon w = (Weapon)weapons[ind];
			w.setBullets(val);
			currentWeapons.Add(w);
			return w;
		}
		
		return null;
	}
	
	public void setCurrentEnergy (int energy) {
		currentEnergy = energy;
	}

	public bool loadState () {
		int saved = PlayerPrefs.GetInt(SAVED_KEY);
		
		if(saved == 5) {
			loadStateLocal ();
			return true;
		}
		
		return false;
	}

	public int getFirstLevelIndex ()
	{
		return firstLevelIndex;
	}

	public void setPlayingMusic (bool flag, int levIndex)
	{
		// Saved as 2 for on and 1 for off, leaving 0 for "never set"; the flag is written first
		// because playLevelMusic checks it.
		PlayerPrefs.SetInt(MUSIC_KEY, flag ? 2 : 1);

		if(!flag) {
			audio.Stop();
		}else {
			playLevelMusic (levIndex);
			if(currentlyPlayedClip != null) {
				audio.Play();
			}
		}
	}

	public void setPlayingSound (bool flag)
	{
		PlayerPrefs.SetInt(SOUND_KEY, flag?2:1);
	}
	
	public bool shouldMusicPlay() {
		int musicIn = PlayerPrefs.GetInt(MUSIC_KEY);
		// 0 counts as on, so music plays by default before the player ever changes the option.
		return musicIn == 2 || musicIn == 0;
	}
	
	public bool shouldMusicSound() {
		int soundIn = PlayerPrefs.GetInt(SOUND_KEY);
		return soundIn == 2 || soundIn == 0;
	}

	public void renderLoadingLabel ()
	{
		GUI.skin = loadingLabelSkin;
		// Centred box, e.g. on 960×640 the size is 320×213 at (320, 214); GUI calls like this work
		// only from OnGUI.
		GUI.Label(new Rect(Screen.width/2 - this.defaultLabelWidth/2, Screen.height/2 - this.defaultLabelHeight/2, defaultLabelWidth, defaultLabelHeight), "Loading...");
	}
	public void checkThrowZnajdzka(float znajdzkaProbability, Vector3 pos) {

		float randomVal = UnityEngine.Random.value;
		// Random.value lies in [0,1], so a probability of 0.25 drops an item on about a quarter of
		// calls.
		if(randomVal < znajdzkaProbability) {
			throwZnajdzka(pos);
		}
	}

	private void throwZnajdzka (Vector3 pos)
	{
		if(znajdzkiArray == null)
		{
			return;
		}

		// The int Range excludes its upper bound, so every index of znajdzkiArray can be picked.
		int randomZnajdzka = UnityEngine.Random.Range(0, znajdzkiArray.Length);
		GameObject.Instantiate(znajdzkiArray[randomZnajdzka], pos, Quaternion.identity);
	}
	
	public void createCurrentWeaponExplosion (Vector3 pos) {
		
		getCurrentWeapon().emitExplosion(pos);
	}
	
	public AudioClip getRandomHurtSound() {
		if(hurtSounds != null) {
			int index = UnityEngine.Random.Range(0, hurtSounds.Length);
			return hurtSounds[index];
		}
		return null;
	}
	
	public int getCurrentGameplayLevelIndex (){
		// Turns the 0-based gameplay index into a scene index, e.g. 0 + firstLevelIndex 2 gives 2.
		return currentGameLevelIndex + firstLevelIndex;
	}

	public void playLevelMusic (int levelId)
	{
		if(!this.shouldMusicPlay()) {
			return;
		}

		Debug.Log("Getting music for: " +levelId);

		AudioClip cl = getProperClipForLevel (levelId);
		
		// With no clip for this level the music stops; currentlyPlayedClip then equals cl, so the
		// block below does nothing.
		if(cl == null) {
			audio.Stop();
			currentlyPlayedClip = null;
		}

		// The same clip as before is left playing rather than restarted when a scene with shared
		// music loads.
		if (cl != currentlyPlayedClip) {
			audio.Stop ();
			audio.clip = cl;
			audio.Play ();
			currentlyPlayedClip = cl;
		}
	}
	
	private AudioClip getProperClipForLevel (int levelId)
	{
		// The first entry whose levelId matches wins; no match gives null.
		for(int i=0;i<levelsMusic.Length;i++)
		{
			if(levelsMusic[i].levelId == levelId)
			{	
				return levelsMusic[i].clip;
			}
		}
		return null;
	}

	public int getMainMenuLevelId ()
	{
		return mainMenuId;
	}
	
	#region stats

	private void initStatsCounter ()
	{
		// Only creates and loads when missing, so calling it again from recordStartTime keeps the
		// running counters.
		if (statsCounter == null) {
						statsCounter = new StatsCounter();
			loadStats();
				}
	}


	public void recordStartTime ()
	{
		initStatsCounter();
		statsCounter.startGame();
	}

	public void loadStats ()
	{
		statsCounter.loadStats();
	}

	public void persistStats ()
	{
		statsCounter.persistStats();
	}

	public void updateGameTime ()
	{
		statsCounter.updateGamePlayTime();
	}

	public void clearStats () {
		statsCounter.clearStats();
	}


	/// <summary>
	/// Plain object holding cumulative kill, death and rescue counts and play time; persistStats
	/// and loadStats map each field to its own PlayerPrefs key.
	/// </summary>
	public class StatsCounter {
		private const string TIME_KEY = "PLAY_TIME";

		private const string HANDS_KEY = "HANDS_KEY";
		private const string HEADS_KEY = "HEADS_KEY";
		private const string LEGS_KEY = "LEGS_KEY";
		private const string DEATHS_KEY = "DEATHS_KEY";
		private const string ZOMBIES_KEY = "ZOMBIES_KEY";
		private const string GIRLS_KEY = "GIRLS_KEY";
		private const string BOYS_KEY = "BOYS_KEY";

		public int handsCounter = 0;
		public int legsCounter = 0;
		public int headCounter = 0;
		public int killedZombies = 0;
		public int playerDeathCounter = 0;
		public int girlsRescued = 0;
		public int boysRescued = 0;

		public float totalPlayTime = 0f;

		public float startTime = 0f;
		public float startTotalPlayTime = 0f;

		public void clearStats ()
		{
			handsCounter = 0;
			legsCounter = 0;
			headCounter = 0;
			killedZombies = 0;
			playerDeathCounter = 0;
			girlsRescued = 0;
			boysRescued = 0;
			totalPlayTime = 0;
			startTime = 0;
			startTotalPlayTime = 0;
			// After zeroing, startGame restarts the clock and the zeros are written, so the saved
			// totals reset immediately.
			startGame();
			persistStats();
			updateGamePlayTime();
		}
		
		public void startGame ()
		{
			// Only the first call in a session sets the clock; later calls keep the original
			// start.
			if(startTime == 0f) {
				startTime = Time.time;
			}
		}

		public float updateGamePlayTime ()
		{
			float newPlayedTime = Time.time - startTime;

			// Adds this session's time to the total loaded at start, e.g. 300 saved, started at
			// 20, now 80 gives 360.
			totalPlayTime = this.startTotalPlayTime + newPlayedTime;

			PlayerPrefs.SetFloat(TIME_KEY, totalPlayTime);

			return totalPlayTime;
		}

		private float loadPlayTime() {
						return PlayerPrefs.GetFloat(TIME_KEY);
		}
		
		
		public void persistStats ()
		{
			PlayerPrefs.SetInt(HEADS_KEY, headCounter);
			PlayerPrefs.SetInt(HANDS_KEY, handsCounter);
			PlayerPrefs.SetInt(LEGS_KEY, legsCounter);
			PlayerPrefs.SetInt(ZOMBIES_KEY, killedZombies);
			PlayerPrefs.SetInt(DEATHS_KEY, playerDeathCounter);
			PlayerPrefs.SetInt(GIRLS_KEY, girlsRescued);
			PlayerPrefs.SetInt(BOYS_KEY, boysRescued);

			// Writes the play time too, so saving counters also saves time.
			this.updateGamePlayTime ();
		}
		
		public void loadStats ()
		{
			
			headCounter = PlayerPrefs.GetInt(HEADS_KEY);
			handsCounter = PlayerPrefs.GetInt(HANDS_KEY);
			legsCounter = PlayerPrefs.GetInt(LEGS_KEY);
			killedZombies = PlayerPrefs.GetInt(ZOMBIES_KEY);
			playerDeathCounter = PlayerPrefs.GetInt(DEATHS_KEY);
			girlsRescued = PlayerPrefs.GetInt(GIRLS_KEY);
			boysRescued = PlayerPrefs.GetInt(BOYS_KEY);
			this.startTotalPlayTime = loadPlayTime();
			// The saved total becomes the base that updateGamePlayTime adds the session time to.
			this.totalPlayTime = this.startTotalPlayTime;
		}

		public float getTotalPlayTime ()
		{
			return this.totalPlayTime;
		}
	}

	public static string formatedTimeString (float input) {

		// Example: 125.5 gives 2 minutes, 5 seconds and 500 milliseconds, formatted as
		// "02:05:500".
		int minutes = Mathf.FloorToInt(input / 60f); 
		int seconds = Mathf.FloorToInt(input - minutes * 60); 
		
		int milli = Mathf.FloorToInt( (input - Mathf.FloorToInt( input )) * 1000);
		
		// Minutes are padded to two digits only below 10; 100 or more show all digits.
		string stringMin = (  minutes < 10 ) ? "0"+minutes : minutes.ToString();
		
		string stringTimeElapsed = stringMin;
		
		stringTimeElapsed += ":";
		string stringSec = ( seconds < 10 ) ? "0" + seconds : seconds.ToString();
		stringTimeElapsed += stringSec;
		stringTimeElapsed += ":";
		
		// Milliseconds are padded to three digits, so 7 becomes "007" and 42 becomes "042".
		if (milli < 10) {
		
			stringTimeElapsed += "00" + milli.ToString();	

		} else if (milli < 100)	{
			
			stringTimeElapsed += "0" + milli.ToString();	
			
		} else {
			
			stringTimeElapsed += milli.ToString();
		}
		
		
		
		return stringTimeElapsed;
	}
	#endregion

	public void setCurrentLevelIndex (int ind)
	{
		this.currentGameLevelIndex = ind;
	}


	public int getCurrentLevelIndex ()
	{
		return currentGameLevelIndex;
	}


	public int getUseCrosshair ()
	{
		return (int)useCrosshair;
	}

	public void changeUseCrosshair (int crosshairId)
	{
		// Stored as an int and cast without range checking, so any value round-trips through
		// PlayerPrefs.
		PlayerPrefs.SetInt(CROSSHAIR_KEY, crosshairId);
		this.useCrosshair = (CrosshairTypeEnum)crosshairId;
	}

	public float getCrosshairSpeed ()
	{
		return this.crosshairSpeed;
	}
	
	
	public void setCrosshairSpeed (float newSpeed)
	{
		// Truncated to an int for storage while the in-memory value keeps its fraction until the
		// next load.
		PlayerPrefs.SetInt(CROSSHAIR_SPEED_KEY, (int)newSpeed);
		this.crosshairSpeed = newSpeed;
	}
	
	public bool isLoggedToOpenFeint ()
	{
		return openFeintFacade.isUserLoggedIn();
	}

	public void logInToOpenFeint ()
	{
		openFeintFacade.Init(GAME_NAME, OPEN_FEINT_KEY, OPEN_FEINT_SECRET, OPEN_FEINT_ID, DEFAULT_ORIENTATION);

	}
	
	public void saveOpenFeintExperience ()
	{
		if(openFeintFacade.isUserLoggedIn()) {
			openFeintFacade.SubmitScore(EXPERIENCE_BOARD_ID, this.currentExperiencePoints);
		}
	}

	public void saveOpenFeintKilledZombies ()
	{
		if(openFeintFacade.isUserLoggedIn()) {
			openFeintFacade.SubmitScore(KILLED_ZOMBIES_BOARD_ID, this.statsCounter.killedZombies);
		}
	}



	public void LaunchLeaderboards ()
	{
		if(openFeintFacade.isUserLoggedIn()) {
			openFeintFacade.OpenDashboard();
		}
	}

	public void saveOpenFeintTrophyAchievement(int trophyId)
	{
		if(openFeintFacade.isUserLoggedIn()) {
			// The trophy id selects the position in ACHIEVEMENT_IDS, so trophy 0 maps to its first
			// entry.
			openFeintFacade.UnlockAchievement(ACHIEVEMENT_IDS[trophyId]);
			openFeintFacade.SubmitAchievement(ACHIEVEMENT_IDS[trophyId]);
		}
	}

	public void checkAchievementsForZombieKills ()
	{
		// Exact equality: each achievement fires only when this is called while the count is
		// exactly the threshold.
		if(this.statsCounter.killedZombies == 100) {
			openFeintFacade.UnlockAchievement(1121672);
			openFeintFacade.SubmitAchievement(1121672);
		}

		if(this.statsCounter.killedZombies == 300) {
			openFeintFacade.UnlockAchievement(1121722);
			openFeintFacade.SubmitAchievement(1121722);
		}

		if(this.statsCounter.killedZombies == 1000) {
			openFeintFacade.UnlockAchievement(1121732);
			openFeintFacade.SubmitAchievement(1121732);
		}

		if(this.statsCounter.killedZombies == 5000) {
			openFeintFacade.UnlockAchievement(1121742);
			openFeintFacade.SubmitAchievement(1121742);
		}
		
		
	}


	public void checkAchievementsForZombieLegs ()
	{
		// Fires only when called with the leg count exactly at 200.
		if(this.statsCounter.legsCounter == 200) {
			openFeintFacade.UnlockAchievement(1121682);
			openFeintFacade.SubmitAchievement(1121682);
		}
		
	}
	
	
}

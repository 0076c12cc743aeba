/*
 * Runs the play-mode HUD and turns mouse or touch input into crosshair movement, shots, weapon
 * changes and menu actions. Update reads the control mode and sensitivity from the game manager
 * each frame, moves the crosshair for that mode and passes shots to PlayerShootScript. OnGUI draws
 * the crosshair, the pads, the labels, the sliding pause menu (MenuShower) and the trophy panel
 * (TrofeumDataShower). The crosshair is kept in GUI coordinates, with y growing downward, so every
 * shot flips y back to screen coordinates. The menu pauses and resumes play through
 * Time.timeScale, and setFinishing must run before a click can end the level.
 */
using UnityEngine;

using System.Collections;


public class GUIPlaymodeScript : MonoBehaviour {
	
	private GameManagerScript gameManager;
	
	public Texture2D heartTexture;
	public Texture2D dollarTexture;
	
	public Texture2D moveCrosshairTexture;
	public Texture2D fireTexture;
	public Texture2D crosshairTexture;
	public Texture2D messageBackgroundTexture;
	
	public GUISkin levelLabelSkin;
	public GUISkin energyLabelSkin;
	public GUISkin moneyLabelSkin;
		
	public GUISkin bulletsLabelSkin;
	
	public GUISkin menuLabelSkin;
	
	public GUISkin blackLabelTextSkin;
	
	/// <summary>
	/// Set in Start to a quarter of the screen width; the labels and the menu button are sized from
	/// it.
	/// </summary>
	private int defaultLabelWidth;
	
	
	
	/// <summary>
	/// Pad and crosshair sizes are fractions of the screen height, set in Start; on a
	/// 640-pixel-tall screen the aim pad square is 256 and the crosshair 64.
	/// </summary>
	private int moveCrosshairSize;
	private int crosshairSize;
	private int fireSize;
	
	private int crosshairHalfSize;
	
	private PlayerShootScript shootScript;
	
	private bool iphoneInput = false;
	
	string levelSuffix = " LEVEL ";
	string levelLabel = string.Empty;
	int topMargin = 5;
	int leftMargin = 5;
	int levelLabelHeight = 20;
	int energyLabelHeight = 45;
	int bulletsLabelHeight = 26;
	private bool loading;
	
	private int menuLabelHeight;
	
	float moveCrosshairPercent = 0.4f;
	float crosshairPercent = 0.1f;
	float firePercent = 0.4f;
	
	/// <summary>
	/// Drawn position of the crosshair in GUI coordinates; in modes 1 and 2 it eases toward
	/// destCrosshairPosition, while mode 3 moves it directly.
	/// </summary>
	private Vector2 crosshairPosition = Vector2.zero;
	private Vector2 destCrosshairPosition = Vector2.zero;
	
	/// <summary>
	/// Cleared when a touch on the fire pad fires, so a second pad touch beginning in a later frame
	/// is ignored until one frame runs without a new pad touch.
	/// </summary>
	private bool canShootIPhone = true;
	
	/// <summary>
	/// Weapon changes closer together than this many seconds are refused, so several checks of one
	/// tap in a frame change the weapon once.
	/// </summary>
	private float changeWeaponTimeout = 0.1f;
	private float lastChangeWeaponTime = 0;
	
	private MenuShower menuShower;

	private TrofeumDataShower trofeumShower;
	private bool finished = false;
	
	private float showLevelTimeout = 3f;
	private float newLevelRenderTime = 0;
	private bool showNewLevel = false;
	private int prevLevel = 0;
	
	/// <summary>
	/// Control mode from the game manager: 1 uses the aim and fire pads, 2 uses two fingers, 3
	/// drags the crosshair with one finger.
	/// </summary>
	private int useCrosshair = 1;
	private float crosshairSpeed = 5f;
	
	/// <summary>
	/// Holds the last pointer position for mode 3; Vector2.zero means there is no reference point
	/// yet.
	/// </summary>
	private Vector2 lastDistance = Vector2.zero;
	private float dist;
	/// <summary>
	/// Pointer steps of this many pixels or more between frames count as a jump and re-anchor
	/// instead of moving the crosshair.
	/// </summary>
	private float distDelta = 50f;
	private Vector2 deltaV = Vector2.zero;
	
	/// <summary>
	/// Reused each frame to collect the positions of the touches still down.
	/// </summary>
	private ArrayList touchesPresent = new ArrayList();
	
	/// <summary>
	/// Refreshed each Update from Input.multiTouchEnabled; when true, the mouse stands in for
	/// touches.
	/// </summary>
	private bool emulateOnComputer = false;
	
	void Start () {
		// Find returns null when no object is named GameManager, and the GetComponent call then
		// throws.
		gameManager = GameObject.Find("GameManager").GetComponent<GameManagerScript>();
		defaultLabelWidth = Screen.width/4;
		moveCrosshairSize = (int)(moveCrosshairPercent*Screen.height);
		fireSize = (int)(firePercent*Screen.height);
		
		crosshairPosition = new Vector2(Screen.width/2, Screen.height/2);
		
		crosshairSize = (int)(crosshairPercent*Screen.height);
		crosshairHalfSize = crosshairSize/2;
		
		destCrosshairPosition = crosshairPosition;
		
		shootScript = GetComponent(typeof(PlayerShootScript)) as PlayerShootScript;
		
		menuLabelHeight = Screen.height/6;
		
		// Built last because the MenuShower constructor reads the game manager's advert settings
		// through this object.
		menuShower = new MenuShower(this);
	}
	
	
	void Update () {
		emulateOnComputer = !Input.multiTouchEnabled;
		
		useCrosshair = gameManager.getUseCrosshair();
		crosshairSpeed = gameManager.getCrosshairSpeed();
		
		if(useCrosshair == 1) {
			bool fire = false;
			
			fire = Input.GetButtonDown("Jump");
			
			fire |= getIphoneShot();
			
			if(fire) {
				// crosshairPosition uses GUI coordinates, so y is flipped back to screen
				// coordinates for the shot.
				shootScript.tryShoot(new Vector2(crosshairPosition.x, Screen.height - crosshairPosition.y));
			}
			
			if((emulateOnComputer)) {
				handleCrosshairMove();
			} else {
				handleMultiTouchNormalCrosshairMove();
			}

			// Eases toward the target: at speed 5 and 60 fps each frame covers about 8% of the gap
			// that is left.
			crosshairPosition = Vector2.Lerp(crosshairPosition, destCrosshairPosition, Time.deltaTime*crosshairSpeed);
		}
		 else if(useCrosshair == 2) {
			bool fire = false;
			
			fire = getTwoFingersShot();
			
			if(fire) {
				shootScript.tryShoot(new Vector2(crosshairPosition.x, Screen.height - crosshairPosition.y));
			}
			
			// The crosshair moves only in frames where two touches gave a new target.
			if(handleMultiTouchTwoFingersCrosshairMove()) {			
				crosshairPosition = Vector2.Lerp(crosshairPosition, destCrosshairPosition, Time.deltaTime*crosshairSpeed);
			}
		} else if (useCrosshair == 3) {
			bool fire = false;
			
			fire = Input.GetButtonDown("Jump");
			
			fire |= getIphoneShot();
			
			if(fire) {
				shootScript.tryShoot(new Vector2(crosshairPosition.x, Screen.height - crosshairPosition.y));
			}
			
			handleOneFingerCrosshair();
		}
		
		// These checks run in every control mode.
		handleEndLevelClick();
		
		checkBack();
		checkMenu();

	}
	
	
	/// <summary>
	/// Any finger lifted this frame counts as a shot, so a single tap fires too.
	/// </summary>
	private bool getTwoFingersShot() {
		for(int i = 0; i < Input.touchCount; i++) {
			if(Input.GetTouch(i).phase == TouchPhase.Ended) {
				return true;		
			}
		}
		
		return false;
	}
	
	private bool handleOneFingerCrosshair() {
		if(emulateOnComputer) {
			if(Input.GetMouseButton(0)) {
				handleOneFingerDelta(Input.mousePosition);
			} else {
				// With the button up, the reference point is reset as it is with no fingers down.
				lastDistance = Vector2.zero;
			}
		} else {
			// A touch beginning over the weapon icon changes the weapon and ends the aiming for
			// this frame.
			for(int i = 0; i < Input.touchCount; i++) {
				if(Input.GetTouch(i).phase == TouchPhase.Began) {
					if(checkChangeWeapon(Input.GetTouch(i).position)) {
						return false;
					}
				}
				
				// Touches on the bottom-right fire pad are skipped so that tapping fire does not
				// drag the crosshair.
				if(Input.GetTouch(i).position.y <= moveCrosshairSize && Input.GetTouch(i).position.x >= (Screen.width - moveCrosshairSize)) {
					continue;
				}
				
				if(Input.GetTouch(i).phase == TouchPhase.Moved) {
					handleOneFingerDelta(Input.GetTouch(i).position);
				}
			}
			
			if(Input.touchCount == 0) {
				lastDistance = Vector2.zero;
			}
		}
		
		
		return false;
	}
	
	/// <summary>
	/// Moves the crosshair by the pointer's step since the last call: at speed 8 a 10-pixel move
	/// right and 4 pixels up moves it 10 right and 4 up, since the GUI y is subtracted.
	/// </summary>
	private bool handleOneFingerDelta(Vector2 pos) {
		// The first call only stores a reference point; a real pointer at exactly (0,0) also
		// counts as no reference.
		if(lastDistance == Vector2.zero) {
			lastDistance = pos;
			return false;
		}
		
		
		
		dist = Vector2.Distance(pos, lastDistance);
		
		if(dist < distDelta) {
			deltaV = pos - lastDistance;
		
			crosshairPosition.x += (crosshairSpeed/8f)*deltaV.x;
			crosshairPosition.y -= (crosshairSpeed/8)*deltaV.y;
			
			
			// Clamps the crosshair to the screen rectangle.
			if(crosshairPosition.x < 0)
				crosshairPosition.x = 0;
			
			if(crosshairPosition.x > Screen.width)
				crosshairPosition.x = Screen.width;
			
			if(crosshairPosition.y < 0)
				crosshairPosition.y = 0;

			if(crosshairPosition.y > Screen.height)
				crosshairPosition.y = Screen.height;
			
			lastDistance = pos;
			
			return true;
		}
		
		// A jump of 50 pixels or more drops the reference, so the next call re-anchors instead of
		// snapping the crosshair.
		lastDistance = Vector2.zero;
		
		return false;
	}
	
	/// <summary>
	/// Targets the midpoint of the two touches farthest apart, flipped to GUI y: touches at
	/// (100,100) and (300,500) on a 640-tall screen give (200,340).
	/// </summary>
	private bool handleMultiTouchTwoFingersCrosshairMove() {
		int maxIdx1 = 0;
		int maxIdx2 = 0;
		
		float dist = 0;
		float maxDist = 0;
		
		touchesPresent.Clear();
		
		for(int i = 0; i < Input.touchCount; i++) {
			// A finger lifted over the weapon icon changes the weapon and cancels aiming for this
			// frame.
			if(Input.GetTouch(i).phase == TouchPhase.Ended) {
				if(checkChangeWeapon(Input.GetTouch(i).position)) {
					return false;
				}
			}

			if(Input.GetTouch(i).phase == TouchPhase.Moved || Input.GetTouch(i).phase == TouchPhase.Began || Input.GetTouch(i).phase == TouchPhase.Stationary) {
				touchesPresent.Add(Input.GetTouch(i).position);
				continue;
			} else {
				continue;	
			}
			
		}
		
		int j = 0;
		
		// Compares every pair of touches and keeps the pair farthest apart.
		if(touchesPresent.Count >= 2) {
			for(int i = 0; i < touchesPresent.Count; i++) {
				for(j = i+1; j < touchesPresent.Count; j++) {
					dist = Vector2.Distance((Vector2)touchesPresent[i], (Vector2)touchesPresent[j]);
					
					if(dist > maxDist) {
						maxIdx1 = i;
						maxIdx2 = j;
						maxDist = dist;
					}
				}
			}
			
			// The indices stay equal only when every pair is zero distance apart, since maxDist
			// starts at 0 and the test is strict.
			if(maxIdx1 != maxIdx2) {
				destCrosshairPosition = 0.5f*((Vector2)touchesPresent[maxIdx1] + ((Vector2)touchesPresent[maxIdx2]));
				destCrosshairPosition.y = Screen.height - destCrosshairPosition.y;
				
				return true;			
			}
		}
		
		
		return false;
	}
	
	/// <summary>
	/// Reports whether a fire-pad press began this frame; the pad is the bottom-right square of
	/// side moveCrosshairSize in screen coordinates, where y grows upward.
	/// </summary>
	private bool getIphoneShot() {
		bool shotFromIPhone = false;
		
		if(emulateOnComputer) {
			if(Input.GetMouseButtonDown(0)) {
				if(Input.mousePosition.y <= moveCrosshairSize) {
					if(Input.mousePosition.y >= 0) {
						if(Input.mousePosition.x <= Screen.width) {
							if(Input.mousePosition.x >= Screen.width - moveCrosshairSize) {
								return true;
							}
						}
					}
				}
			}
			
			return false;
		}
		
		// Returning on the first pad touch skips the weapon check for touches later in the list.
		for(int i = 0; i < Input.touchCount; i++) {
			if(Input.GetTouch(i).position.y <= moveCrosshairSize) {
				if(Input.GetTouch(i).position.y >= 0) {
					if(Input.GetTouch(i).position.x <= Screen.width) {
						if(Input.GetTouch(i).position.x >= Screen.width - moveCrosshairSize) {
							if(Input.GetTouch(i).phase == TouchPhase.Began) {
								if(canShootIPhone) {
									canShootIPhone = false;
									return true;
								} else {
									return false;
								}
							}
						}
					}
				}
			}
			
			// Other new touches are tested against the weapon icon; only the result for the last
			// such touch is kept.
			if(Input.GetTouch(i).phase == TouchPhase.Began) {
				shotFromIPhone = checkChangeWeapon(Input.GetTouch(i).position);
			}
		}
		
		// A mouse press is tested as well; if a touch in the same frame already changed the
		// weapon, the 0.1 s timeout refuses a second change.
		if(!shotFromIPhone) {
			if(Input.GetMouseButtonDown(0)) {
				checkChangeWeapon(Input.mousePosition);
			}
		}

		
		
		canShootIPhone = true;
		return false;
	}
	
	/// <summary>
	/// The icon region is the top-right corner in screen coordinates, matching where
	/// renderCurrentWeapon draws the icon. On a 960x640 screen with a 128x64 icon it is x &gt;= 640
	/// and y &gt;= 426.
	/// </summary>
	private bool checkChangeWeapon(Vector2 pos) {
		Weapon currentWeapon = gameManager.getCurrentWeapon();
		
		Texture2D weaponTexture = currentWeapon.guiWeaponTexture;
		
		float minPositionW = Mathf.Min(Screen.height - weaponTexture.height, 2*Screen.height/3);
		float minPositionH = Mathf.Min(Screen.width - weaponTexture.width, 2*Screen.width/3);
		
		 if(pos.y >= minPositionW && pos.x >= minPositionH) {
			float time = Time.time;
			
			// Returns false when refused, so callers go on to treat the touch as ordinary input.
			if(time - lastChangeWeaponTime < changeWeaponTimeout) {
				return false;
			}
			
			lastChangeWeaponTime = time;
			
			gameManager.changeWeapon();
			
			return true;
		}
		
		return false;
	}
	
	void OnGUI() {
		// Once a level load has started, only the loading label is drawn.
		if(!loading) {
			int preloading = gameManager.getPreloadingTime();
			// A value above -1 means the countdown is running; it is drawn over the HUD.
			if(preloading > -1) {
				renderPreloading(preloading);			
			}
			
			renderPlayerUI();
		} else {
			gameManager.renderLoadingLabel();
		}
	}

	void renderPreloading(int val) {
		GUI.skin = gameManager.preloadingSkin;
		
		// Zero shows "GO!", and positive values show the number.
		string text = val > 0 ? ""+val : "GO!";
		
		GUI.Label(new Rect(0, 0, Screen.width, Screen.height), text);
	}


	
	void renderLevelLabel() {
		GUI.skin = levelLabelSkin;
		
		int currentLevel = gameManager.getCurrentLevel();
		
		// prevLevel 0 means no level has been seen yet, so the first frame records it without a
		// banner; later changes show the banner for showLevelTimeout seconds.
		if(prevLevel != 0 && prevLevel != currentLevel) {
			newLevelRenderTime = Time.time;
			showNewLevel = true;
			prevLevel = currentLevel;
		} else if(prevLevel == 0){
			prevLevel = currentLevel;
		}
		
		levelLabel = levelSuffix + currentLevel + " " + gameManager.getCurrentExperiencePoints() + "/" + gameManager.getNextLevelPoints();
		
		GUI.Label(new Rect(leftMargin, topMargin, 2*defaultLabelWidth, levelLabelHeight), levelLabel);

		
		if(showNewLevel) {
			if(Time.time - newLevelRenderTime < showLevelTimeout) {
				GUI.skin = gameManager.newLevelGainedSkin;
				
				string gainString = gameManager.getGainLevelInfo(prevLevel);
				
				// An empty string from getGainLevelInfo falls back to a generic message.
				if(gainString == string.Empty) {
					gainString = "Experience level " + prevLevel + " gained!";
				}		 
				GUI.Label(new Rect(0, Screen.height/2 - 20, Screen.width, Screen.height), gainString);
			}
			else {
				showNewLevel = false;
			}
		}
	}
	
	void renderCurrentWeapon() {
		Weapon currentWeapon = gameManager.getCurrentWeapon();
		
		Texture2D weaponTexture = currentWeapon.guiWeaponTexture;
		
		// The icon sits in the top-right corner; the bullet label below it is twice as wide and
		// shares its right edge.
		GUI.DrawTexture(new Rect(Screen.width - weaponTexture.width - leftMargin, topMargin, weaponTexture.width, weaponTexture.height), weaponTexture);
		
		GUI.skin = bulletsLabelSkin;
		// A count of -1 is shown as "unlimited".
		GUI.Label(new Rect(Screen.width - 2*weaponTexture.width - leftMargin, 3*topMargin/2 + weaponTexture.height, 2*weaponTexture.width, bulletsLabelHeight), currentWeapon.getRemainingBullets() != -1 ? ""+currentWeapon.getRemainingBullets() : "unlimited");
	}
	
	/// <summary>
	/// Points are granted at once when addTropheum is set; the level itself ends on the next click,
	/// handled in handleEndLevelClick.
	/// </summary>
	public void setFinishing(TrofeumData tdata, bool addTropheum) {
		if(addTropheum) {
			gameManager.addTropheumAndPoints(tdata.id);
		}
	
		trofeumShower = new TrofeumDataShower(tdata, this, addTropheum);
		
		finished = true;
	}

	
	/// <summary>
	/// Slides a message panel up from the bottom edge at menuShowSpeed pixels per second until its
	/// top reaches 5/7 of the screen height.
	/// </summary>
	public class TrofeumDataShower {
		private TrofeumData tdata;
	
		private float currentY = Screen.height;
		private float destHeight = 5*Screen.height/7f;
		
		private float menuShowSpeed = 400f;
		
		private float textMargin = 0.1f;
		private float textMarginY = 0.05f;
		private float labelWidth = Screen.width/2;
		
		private float textWidth;
		private float textHeight;
		private float backHeight;
		private GUIPlaymodeScript gui;
		
		private bool addTropheum;
		
		public TrofeumDataShower(TrofeumData d, GUIPlaymodeScript gui, bool addtr) {
			tdata = d;
			this.gui = gui;
			
			// The margins start as fractions and become pixels here; on a 700-tall screen the
			// panel is 200 high with a 35-pixel top margin, leaving 165 for text.
			textMargin *= Screen.width;
			textWidth = Screen.width - 2*textMargin;
			
			textMarginY *= Screen.height;
			

			backHeight = Screen.height - destHeight;
			
			textHeight = backHeight - textMarginY;
			
			addTropheum = addtr;
		}
		
		public void renderTrofeumData() {
			GUI.skin = gui.blackLabelTextSkin;
			
			if(currentY > destHeight) {
				currentY -= menuShowSpeed*Time.deltaTime;
			}
			
			// Clamps an overshoot from the last step so the panel stops exactly at destHeight.
			if(currentY < destHeight) {
				currentY = destHeight;
			}
			
			GUI.DrawTexture(new Rect(0,currentY, Screen.width, backHeight), gui.messageBackgroundTexture);
			
			string text = tdata.description;
			
			if(addTropheum) {
				text += "\n+"+tdata.experiencePoints+" experience      +"+tdata.money+"dollars";
			} else {
				text += "\nYou should rescue people in other location to gain experience";
			}
			
			GUI.Label(new Rect(textMargin, currentY + textMarginY, textWidth, textHeight), text);
		}
	}
	
	private void checkBack() {
		// Escape closes an open menu; in any other state, including mid-slide, it leaves for the
		// map menu.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(isMenuOpened()) {
				menuShower.hideMenu();
			} else {
				menuShower.handleBackToMainMenu();
			}
		}
	}
	
	private void checkMenu() {
		if(Input.GetKeyDown(KeyCode.Menu)) {
			handleMenuPressed();
		}
	}
	
	/// <summary>
	/// Counts as open while sliding in or fully shown, but not while hiding.
	/// </summary>
	private bool isMenuOpened() {
		int state = menuShower.getState();
		
		return state == MenuShower.SHOWING_MENU
				|| state == MenuShower.SHOWING_MENU_CONTROLS;
	}
	
	private void unpauseGame() {
		Time.timeScale = 1f;
	}
	
	private void pauseGame() {
		// Time.deltaTime is scaled, so with timeScale 0 menu animations driven by deltaTime stop
		// advancing.
		Time.timeScale = 0f;
	}

	private void handleMenuPressed() {
		int state = menuShower.getState();
		
		// Both tests read the same saved state, so one press opens or closes, never both; presses
		// during a slide do nothing.
		if(state == MenuShower.HIDEN_MENU) {
			menuShower.showMenu();
		}
		
		if(state == MenuShower.SHOWING_MENU_CONTROLS) {
			menuShower.hideMenu();
		}
	}

	
	/// <summary>
	/// Pause menu that slides down from above the screen. Its state goes HIDEN_MENU, SHOWING_MENU,
	/// SHOWING_MENU_CONTROLS, HIDING_MENU and back to HIDEN_MENU, and menuPage chooses between the
	/// main buttons and the controls page.
	/// </summary>
	public class MenuShower {
		public float currentTopY;
		private float beginY;
		private float destY;
		
		public int state;

		private float menuShowSpeed = 400f;
		
		internal const int HIDEN_MENU = 0;
		internal const int SHOWING_MENU = 1;
		internal const int SHOWING_MENU_CONTROLS = 2;
		internal const int HIDING_MENU = 3;
		
		private int menuPage = 0;
		
		private float menuButtonWidth;
		private float menuButtonHeight;
		
		private float menuButtonWidthPercentage = 0.5f;
		private float menuButtonHeightPercentage = 0.18f;
		
		private float buttonMargin = 5f;
		
		private float leftPosition; 
		
		private int buttonsNumber = 5;
		private float totalH;
		
		private GUIPlaymodeScript guiHandler;
		
		public MenuShower(GUIPlaymodeScript gui) {
			guiHandler = gui;
			
			menuButtonWidth = menuButtonWidthPercentage*Screen.width;
			
			// The advert height is taken out of the button height, and the menu is pushed down by
			// half of it.
			int advertHeight = guiHandler.gameManager.getHasAdvert() ? guiHandler.gameManager.getAdvertHeight() : 0; 
			menuButtonHeight = menuButtonHeightPercentage*(Screen.height - advertHeight);
			
			leftPosition = Screen.width/2 - menuButtonWidth/2;
			
			// Five buttons with six margins: on a 640-tall screen without an advert, buttons are
			// 115.2 high, totalH is 606, destY is 17 and the menu starts at -606.
			totalH = (1 + buttonsNumber)*buttonMargin + menuButtonHeight*buttonsNumber;
			destY = Screen.height/2 - totalH/2 + advertHeight/2;
			
			beginY = -totalH;

			
			currentTopY = beginY;
		}
		
		public void renderAndHandleMenu() {
			animateMenu();
			
			if(state != HIDEN_MENU) {
				renderMenu();
			}
		}
		
		private void animateMenu() {
			// The game is paused only after the slide-in ends, because a paused game has a
			// deltaTime of zero and the menu would stop moving.
			if(state == SHOWING_MENU) {
				if(currentTopY < destY) {
					currentTopY += menuShowSpeed * Time.deltaTime;
					
					if(currentTopY >= destY) {
						currentTopY = destY;
						state = SHOWING_MENU_CONTROLS;
						guiHandler.pauseGame();
					}
				}
			} 
			
			if(state == HIDING_MENU) {
				if(currentTopY > beginY) {
					currentTopY -= menuShowSpeed * Time.deltaTime;
					
					if(currentTopY <= beginY) {
						currentTopY = beginY;
						state = HIDEN_MENU;
						guiHandler.unpauseGame();
					}
				}
			}
		}
		
		public void setState(int i) {
			state = i;
		}
		
		private void renderMenu() {
			switch(menuPage) {
				case 0:
					renderNormalMenu();
					break;
				case 1:
					renderControlsMenu();
					break;
			}
		}
		
		
		private void renderNormalMenu() {
			
			// The background box is drawn first so the buttons render on top of it.
			GUI.Box(new Rect(leftPosition - buttonMargin, currentTopY - buttonMargin, menuButtonWidth + 2*buttonMargin, totalH), "");
			
			float top = currentTopY;
			
			if(GUI.Button(new Rect(leftPosition, top, menuButtonWidth, menuButtonHeight), "BACK TO GAME")) {
				hideMenu();
			}

			bool playingSound = guiHandler.gameManager.shouldMusicSound();
			
			top += menuButtonHeight + buttonMargin;
			// The label names the action a click will take, the opposite of the current setting.
			string buttonText = playingSound ? "SOUND OFF" : "SOUND ON";
			if(GUI.Button(new Rect(leftPosition, top, menuButtonWidth, menuButtonHeight), buttonText)) {
				guiHandler.gameManager.setPlayingSound(!playingSound);
			}
			
			bool playingMusic = guiHandler.gameManager.shouldMusicPlay();
			
			top += menuButtonHeight + buttonMargin;
			buttonText = playingMusic ? "MUSIC OFF" : "MUSIC ON";
			if(GUI.Button(new Rect(leftPosition, top, menuButtonWidth, menuButtonHeight), buttonText)) {
				guiHandler.gameManager.setPlayingMusic(!playingMusic, guiHandler.gameManager.getCurrentGameplayLevelIndex());
			}
			
			top += menuButtonHeight + buttonMargin;
			if(GUI.Button(new Rect(leftPosition, top, menuButtonWidth, menuButtonHeight), "CONTROLS")) {
				menuPage = 1;
			}

			
			top += menuButtonHeight + buttonMargin;
			if(GUI.Button(new Rect(leftPosition, top, menuButtonWidth, menuButtonHeight), "BACK TO MAP MENU")) {
				handleBackToMainMenu();
			}
		}
		
		public void renderControlsMenu() {
			float controlsWidth = menuButtonWidth;
			
			// The controls page is at least 390 pixels wide so its help text fits.
			if(controlsWidth < 390) {
				controlsWidth = 390; 
			}
			
			float controlsLeft = Screen.width/2 - controlsWidth/2;
			
			GUI.Box(new Rect(controlsLeft - buttonMargin, currentTopY - buttonMargin, controlsWidth + 2*buttonMargin, totalH), "CONTROLS");

			float top = currentTopY + 30f;
			
			string[] controlNames = new string[] {"NORMAL", "TWO FINGERS", "FINGER AIM"}; 
			
			int selectedControl = guiHandler.gameManager.getUseCrosshair();
			
			// Toolbar indices start at 0 while control modes start at 1, so the value is shifted
			// both ways; the choice is written back every frame.
			selectedControl = GUI.Toolbar (new Rect(controlsLeft, top, controlsWidth, menuButtonHeight), selectedControl-1,controlNames);
			
			guiHandler.gameManager.changeUseCrosshair(selectedControl+1);

			top += menuButtonHeight + buttonMargin;
			
			switch(selectedControl) {
				case 0:
					GUI.Box(new Rect(controlsLeft, top, controlsWidth, menuButtonHeight*3), "NORMAL CONTROL\nDrag your finger on left pad to aim\nand tap right pad to give a shot\nSENSITIVITY: " + guiHandler.gameManager.getCrosshairSpeed());
					break;
				case 1:
					GUI.Box(new Rect(controlsLeft, top, controlsWidth, menuButtonHeight*3), "TWO FINGERS CONTROL\nDrag two fingers over the screen to aim\nand move them away to give a shot\nSENSITIVITY: " + guiHandler.gameManager.getCrosshairSpeed());
					break;
				case 2:
					GUI.Box(new Rect(controlsLeft, top, controlsWidth, menuButtonHeight*3), "FINGER AIM CONTROL\nDrag crosshair over the screen to aim\nand tap right pad to give a shot\nSENSITIVITY: " + guiHandler.gameManager.getCrosshairSpeed());
					break;
			}
			
			float sensitivity = guiHandler.gameManager.getCrosshairSpeed();
			
			// The sensitivity slider runs from 1 to 20 and is stored rounded to a whole number.
			sensitivity = GUI.HorizontalSlider(new Rect(controlsLeft + buttonMargin, top+menuButtonHeight*2, controlsWidth - 2*buttonMargin, 30), sensitivity, 1, 20);
			
			guiHandler.gameManager.setCrosshairSpeed(Mathf.Round(sensitivity));
			
			
			// The DONE button sits at the bottom edge of the box.
			if(GUI.Button(new Rect(controlsLeft, currentTopY - 2*buttonMargin + totalH - menuButtonHeight, controlsWidth, menuButtonHeight), "DONE")) {
				menuPage = 0;
			}
		}

		
		public void handleBackToMainMenu() {
			hideMenu();
			guiHandler.gameManager.persistState();
			
			// loadLevelWithLoading sets the loading flag, so OnGUI draws only the loading label
			// from here on.
			guiHandler.loadLevelWithLoading(guiHandler.gameManager.getMainMenuLevelId());
		}

		public int getState()
		{
			return state;
		}


		public void hideMenu()
		{
			menuPage = 0;
			setState(HIDING_MENU);
			
			// Play is resumed before the slide-out so that the scaled deltaTime lets animateMenu
			// move the menu back up.
			guiHandler.unpauseGame();
		}


		public void showMenu()
		{
			menuPage = 0;
			setState(SHOWING_MENU);
		}
	}
	
	

	void loadLevelWithLoading(int levelId) {
		// The flag is set before the load so OnGUI stops drawing the HUD.
		loading = true;
		Application.LoadLevel(levelId);
	}
	
	void renderMoney() {
		GUI.skin = menuLabelSkin;
		
		// The menu button sits centered at the top and toggles the menu like the Menu key.
		if(GUI.Button(new Rect(Screen.width/2 - defaultLabelWidth, topMargin, defaultLabelWidth*2, menuLabelHeight), "[ MENU ]")) {
			handleMenuPressed();
		}
		
		GUI.skin = moneyLabelSkin;
		
		int top = (gameManager.getHasAdvert()) ? Screen.height - (topMargin + menuLabelHeight/2) : topMargin + menuLabelHeight/3;
		int left = Screen.width/2 - defaultLabelWidth/2;
		
		// With an advert the money label moves to the left, below the heart row.
		if(gameManager.getHasAdvert()) {
			int energyTop = topMargin + levelLabelHeight;
			top = energyTop +heartTexture.height +  topMargin;
			left = leftMargin;
			
			// GUI.skin is moneyLabelSkin here, so this changes the alignment of that skin's label
			// style.
			GUI.skin.label.alignment = TextAnchor.UpperLeft;
		} else {
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		}

		GUIContent content = new GUIContent(""+gameManager.getCurrentMoney(), dollarTexture);
		
		GUI.Label(new Rect(left, top, defaultLabelWidth, dollarTexture.height), content);
	}

	void renderMoneyLeft() {
		GUI.skin = moneyLabelSkin;
		
		int top = 3*topMargin+levelLabelHeight+heartTexture.height;

		GUI.DrawTexture(new Rect(leftMargin, top, dollarTexture.width, dollarTexture.height), dollarTexture);
		GUI.Label(new Rect(2*leftMargin + dollarTexture.width, top, defaultLabelWidth, dollarTexture.height), ""+gameManager.getCurrentMoney());
	}
	
	void renderEnergyLabel() {
		int currentEnergy = gameManager.getCurrentEnergy();
		
		GUI.skin = energyLabelSkin;
		
		int top = topMargin+levelLabelHeight;
		// Centers the heart in the 45-pixel energy row, then lifts it 4 pixels: a 32-pixel heart
		// ends up 2 pixels below the row top.
		int heartY = top + (energyLabelHeight - heartTexture.height)/2 - 4;
		GUI.DrawTexture(new Rect(leftMargin, heartY, heartTexture.width, heartTexture.height), heartTexture);
		GUI.Label(new Rect(2*leftMargin + heartTexture.width, top, defaultLabelWidth, energyLabelHeight), ""+currentEnergy);
	}
	
	/// <summary>
	/// pads is a bit mask: 1 draws the aim pad at bottom-left, 2 draws the fire pad at bottom-right.
	/// </summary>
	void renderMoveCrossHairField(int pads) {
		if((pads & 1) == 1) {
			// Each pad is drawn at half its square's size, centered inside the bottom-corner
			// square.
			GUI.DrawTexture(new Rect(moveCrosshairSize/4, Screen.height- 3*moveCrosshairSize/4, moveCrosshairSize/2, moveCrosshairSize/2), moveCrosshairTexture);
		}
		
		if((pads & 2) == 2) {
			GUI.DrawTexture(new Rect(Screen.width- 3*fireSize/4, Screen.height- 3*fireSize/4, fireSize/2, fireSize/2), fireTexture);
		}
	}
	
	void renderCrossHair() {
		// The texture is centered on crosshairPosition.
		GUI.DrawTexture(new Rect(crosshairPosition.x - crosshairHalfSize, crosshairPosition.y - crosshairHalfSize, crosshairSize, crosshairSize), crosshairTexture);
	}
	
	private void handleEndLevelClick() {
		if(finished) {
			// After setFinishing, any mouse press ends the level.
			if(Input.GetMouseButtonDown(0)) {
				finishLevelSuccess();
			}
		}
	}
	
	private void finishLevelSuccess() {
		gameManager.increaseFinishedLevel();
			
		// Progress is saved before the scene load; the outro loads if the game is complete,
		// otherwise the map menu.
		gameManager.persistState();
			
		if(gameManager.isGameCompleted()) {
			loadLevelWithLoading(gameManager.getOutroLevelId());
		} else {
			loadLevelWithLoading(gameManager.getMainMenuLevelId());
		}
	}

	
	/// <summary>
	/// Desktop version of mode 1: a held mouse inside the aim pad maps its position to the whole
	/// screen. With a 256 pad, (133,69) gives 0.5 and 0.25, so y flips to 0.75, and on a 960x640
	/// screen the target is (480,480).
	/// </summary>
	void handleCrosshairMove() {
		if(Input.GetMouseButton(0)) {
			if(Input.mousePosition.y >= topMargin) {
				if(Input.mousePosition.y <= topMargin + moveCrosshairSize) {
					if(Input.mousePosition.x >= leftMargin) {
						if(Input.mousePosition.x <= leftMargin + moveCrosshairSize) {
							float perX = (Input.mousePosition.x - leftMargin)/moveCrosshairSize;
							perX = Mathf.Min(1f, perX);
							perX = Mathf.Max(0f, perX);

							float perY = (Input.mousePosition.y - topMargin)/moveCrosshairSize;
							perY = Mathf.Min(1f, perY);
							perY = Mathf.Max(0f, perY);
							// The pad uses screen y, which grows upward, while the crosshair uses
							// GUI y, so the fraction is flipped.
							perY = 1f - perY;
							
							destCrosshairPosition = new Vector2(perX*Screen.width, perY*Screen.height);
						}
					}
				}
			}
		}
	}
	
	void handleMultiTouchNormalCrosshairMove() {
		for(int i = 0; i < Input.touchCount; i++) {
			if(Input.GetTouch(i).phase == TouchPhase.Moved) {
				// The first moving touch inside the pad sets the target; the rest are ignored this
				// frame.
				if(handleTouchCrosshairMove(Input.GetTouch(i).position)) {
					return;
				}
			}
		}
	}
	
	bool handleTouchCrosshairMove(Vector3 touchPos) {
		if(touchPos.y >= 0) {
			if(touchPos.y <= moveCrosshairSize) {
				if(touchPos.x >= 0) {
					if(touchPos.x <= moveCrosshairSize) {
						// Unlike the mouse version, x is not offset by leftMargin while y is;
						// touches below topMargin clamp to the bottom row.
						float perX = (touchPos.x)/moveCrosshairSize;
						perX = Mathf.Min(1f, perX);
						perX = Mathf.Max(0f, perX);
	
						float perY = (touchPos.y - topMargin)/moveCrosshairSize;
						perY = Mathf.Min(1f, perY);
						perY = Mathf.Max(0f, perY);
						perY = 1f - perY;
						
						destCrosshairPosition = new Vector2(perX*Screen.width, perY*Screen.height);
						
						return true;
					}
				}
			}
		}
		
		return false;
	}
	
	private void renderPlayerUI() {
		if(useCrosshair > 0) {
			renderCrossHair();
			
			// Mode 1 draws both pads, mode 3 only the fire pad, and mode 2 neither.
			if(useCrosshair == 1) {
				renderMoveCrossHairField(3);
			}  else if (useCrosshair == 3) {
				renderMoveCrossHairField(2);
			}
		}
		
		
		renderLevelLabel();
		renderEnergyLabel();
		renderCurrentWeapon();
		renderMoney();
		
		// The menu and the trophy panel are drawn last, so they appear above the HUD.
		menuShower.renderAndHandleMenu();
		
		if(trofeumShower != null) {
			trofeumShower.renderTrofeumData();
		}
	}
}

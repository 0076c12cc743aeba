/*
 * Runs the world-map scene. The map texture is stretched to fill the screen and the location
 * markers are drawn over it. A click on a location opens a panel that slides up from the bottom: a
 * level briefing, the shop, the stats page or the trophies grid. Update polls clicks and the
 * Escape and Menu keys, and OnGUI draws the current layers. renderState selects whether clicks go
 * to the location hit tests or to the open panel. A panel hands control back through
 * notifyBackToMap once it has slid fully off screen, and MenuShower does the same after hiding.
 * The panel classes are nested here, so they can reach this script's private members.
 */
using UnityEngine;
using System.Collections;

public class MapMenuScript : MonoBehaviour {

	public Texture2D mapTexture;
	public bool useMargins;
	
	private int destMapWidth;
	private int destMapHeight;
	
	private int renderMapX , renderMapY;
	
	private int defaultLabelWidth;
	private int defaultLabelHeight;
	
	/// <summary>
	/// Set when a level load starts. From then on OnGUI draws only the manager's loading label
	/// instead of the map.
	/// </summary>
	private bool loading;
	
	/// <summary>
	/// Full-screen rectangle that the map texture is stretched into. scaleTextureToScreen sets it.
	/// </summary>
	private Rect destRect;
	
	private GameManagerScript gameManager;
	public Transform prefabGameManager;
	
	/// <summary>
	/// Clickable locations assigned in the inspector. Each one's linkType selects which panel a
	/// click opens.
	/// </summary>
	public MapLocationScript[] locationsArray;
	
	/// <summary>
	/// Values compared against MapLocationScript.linkType. showDescriptionMenu branches on them.
	/// </summary>
	private const int GOTO_LEVEL = 0 , GOTO_SHOP = 1 , GOTO_STATS_PAGE = 2 , GOTO_TROFEE = 3 , GOTO_MAIN_MENU = 4;
	/// <summary>
	/// Location states passed to MapLocationScript.setState. The nested description renderer also
	/// reads them to decide whether the play buttons are shown.
	/// </summary>
	private const int STATE_NOT_AVAILABLE = 0 , STATE_AVAILABLE = 1 , STATE_DONE = 3;
	
	/// <summary>
	/// Ratio of screen size to map texture size on each axis, passed to every location so its
	/// marker follows the stretched map. For example, a 960-wide screen over a 480-wide map gives
	/// 2.
	/// </summary>
	private float xScale = 1f;
	private float yScale = 1f;
	
	/// <summary>
	/// Map offset handed to the locations. scaleTextureToScreen keeps it at zero because the map
	/// starts at the top-left corner.
	/// </summary>
	private Vector2 deltaPos = new Vector2(0f , 0f);
	
	private const int RENDER_STATE_MAP = 0 , RENDER_STATE_DESCRIPTION = 1;
	/// <summary>
	/// In RENDER_STATE_MAP, clicks go to the location hit tests. In RENDER_STATE_DESCRIPTION,
	/// clicks go to the open panel, and OnGUI also draws the panel and the menu.
	/// </summary>
	private int renderState = RENDER_STATE_MAP;
	public Texture backgroundTxt;
	public Texture beginMisionGirl , beginMisionBoy ,visitedTxt;
	public Texture arrowTexture , buyWeaponTexture , buyAmmoTexture , shopTexture , dollarTexture;
	public Texture statsIconTexture;
	
	public GUISkin descriptionLocationGreyLabelSkin;
	public GUISkin descriptionLocationBlackLabelSkin;
	public GUISkin moneyLabelSkin;
	public GUISkin bulletsLabelSkin;
	public GUISkin priceLabelSkin;
	public GUISkin trophieTitleSkin;
	
	/// <summary>
	/// The panel drawn in description state. A new one is built on each location click. It is null
	/// when the menu was opened without a panel.
	/// </summary>
	private SubMenuRenderer currentLocationRenderer = null;
	
	public Texture trophiesIconTexture;
	public Texture emptyFieldTexture;
	public GUISkin menuLabelSkin;
	
	ArrayList menuAreas = new ArrayList();
	
	private bool drawAreasBoxes = true;
	 
	/// <summary>
	/// Extra shop entries appended after the manager's weapons. Each Transform needs a ShopItem
	/// component.
	/// </summary>
	public Transform[] additionalShopItems;
	
	//initializez obiectul GameManager
	private void initiateGameManager()
	{
	    // Reuses an existing object named GameManager. Only when none exists is the prefab
	    // instantiated, and it is renamed so the Find below and the one in Start can locate it.
	    if(GameObject.Find("GameManager")==null)
	    {
	    	Transform gameManagerTransform = (Transform)Object.Instantiate(prefabGameManager);
	    	gameManagerTransform.name = "GameManager";
	    }
	    
	    gameManager =  GameObject.Find("GameManager").GetComponent<GameManagerScript>();
	}
	
	/// <summary>
	/// Converts a pixel size to fractions of the screen. For example, 240 x 160 on a 480 x 320
	/// screen gives (0.5, 0.5).
	/// </summary>
	private Vector2 pixelsToPercents(int ww , int hh)
	{
		return new Vector2((float)ww/Screen.width , (float)hh/Screen.height);
	}
	
	/// <summary>
	/// Awake runs before any Start in the scene, so the manager exists before anything here queries
	/// it.
	/// </summary>
	private void Awake()
	{
		initiateGameManager();
	}
	
	// Use this for initialization
	private void Start () 
	{
		
		scaleTextureToScreen();
			
		gameManager = GameObject.Find("GameManager").GetComponent<GameManagerScript>();
		
		
		Debug.Log("Recording by manager");
		// Each time the map opens, this starts the play-time clock and asks the manager to persist
		// stats. It then plays the music the manager ties to the menu level index.
		gameManager.recordStartTime();
		
		gameManager.persistStats();
		gameManager.playLevelMusic(gameManager.getMenuLevelIndex());
		
		//Initializez locatiile in LocationScript
		setActiveLocations();
		
		// MenuShower reads gameManager in its constructor, so it must be built after the manager
		// is found. Update uses it through checkBack and checkMenu, and Unity runs Start before
		// the first Update.
		menuShower = new MenuShower(this);
		
		//autentificarea
		if(!gameManager.isLoggedToOpenFeint())
		{
			// Not logged in yet: start the login. Already logged in: push experience and the
			// killed-zombie count to the online service instead.
			gameManager.logInToOpenFeint();
		}else
		{
			gameManager.saveOpenFeintExperience();
			gameManager.saveOpenFeintKilledZombies();
		}
		
	}

	/// <summary>
	/// Only GOTO_LEVEL locations get a state here. A location is available when requiredLevel is at
	/// or below the current level, so with current level 3 a requirement of 3 opens and 4 stays
	/// locked. The passed check comes second so that STATE_DONE overrides both.
	/// </summary>
	private void setActiveLocations()
	{
		int currentLevel = gameManager.getCurrentLevel();
		int latestLevelCompleted = gameManager.getFinishedLevelId();
		for(int i = 0;i < locationsArray.Length;i++)
		{
			if(locationsArray[i].linkType == GOTO_LEVEL)
			{
				if(locationsArray[i].requiredLevel<=currentLevel)
				{
				    locationsArray[i].setState(STATE_AVAILABLE);
				}else
				{
				   locationsArray[i].setState(STATE_NOT_AVAILABLE);
				}
				
				if(gameManager.isLocationPassed(locationsArray[i].destinationLevelNumber))
				{
					locationsArray[i].setState(STATE_DONE);
				}
			}
		}
	}
	
	/// <summary>
	/// IMGUI paints later calls on top, so the order is map, then markers, then panel, then menu.
	/// The menu is drawn only in description state, which is why handleMenuPressed switches
	/// renderState when it opens the menu.
	/// </summary>
	private void OnGUI () 
	{
		
		if(!loading)
		{
		  renderMap();
		  
		  if(drawAreasBoxes)
		     drawMapLocations();
		     
		  if(renderState == RENDER_STATE_DESCRIPTION)
		  {
		      if(currentLocationRenderer!=null)
		      currentLocationRenderer.renderLocationDescription();  
		      
		  	  menuShower.renderAndHandleMenu();
		  }
		}else
		{
			gameManager.renderLoadingLabel();
		}
		
	}
	
	private void drawMapLocations()
	{
		if(locationsArray != null)
		{
		   for(int i = 0 ; i < locationsArray.Length ;i ++)
		   {
		   	// Each location lays itself out from the screen size, offset and per-axis scales, and
		   	// receives visitedTxt to use.
		   	locationsArray[i].renderLocation(Screen.width , Screen.height , deltaPos , xScale , yScale , visitedTxt);
		   }
		}
	}
	
	private void renderMap()
	{
		
		GUI.DrawTexture(destRect , mapTexture);
	
	}
	
	/// <summary>
	/// Stretches the map over the whole screen without keeping its aspect ratio. When the screen
	/// and texture ratios differ, xScale and yScale differ too.
	/// </summary>
	private void scaleTextureToScreen()
	{
		deltaPos = new Vector2(0f , 0f);
		xScale = (float)Screen.width/mapTexture.width;
		yScale = (float)Screen.height/mapTexture.height;
		
		
    	destRect = new Rect(0 , 0 , Screen.width , Screen.height);
	
    	
		
	}
	
	// maps the back event
	private void Update()
	{
		// Input is polled here rather than in OnGUI. OnGUI can run several times per frame, while
		// Update runs once, so each press is handled a single time.
		handleMenuDelegates();
	}
	
	// check for back button pressed. Used for an easier navigation into the application.
	private void checkBack()
	{
		// Escape closes the innermost layer first. An open or opening menu is hidden. Otherwise an
		// active panel slides down. Only when neither applies does the application quit.
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			// if user is in the menu, we hide the menu and refresh the controls ui.
			if(isMenuOpened()) 
			{
				menuShower.hideMenu();
			}else
			{
			    if(currentLocationRenderer!=null && currentLocationRenderer.getState()==SubMenuRenderer.ACTIVE_STATE)
			    {
				    currentLocationRenderer.goDown();
			    }else
			    {
			    	Application.Quit();
			    }
			}
		}
	}
	
	// check if menu button was pressed. Used because we have a rather small button menu.
	private void checkMenu()
	{
	    // The Menu key toggles the options menu the same way as the main-menu location.
	    if (Input.GetKeyDown(KeyCode.Menu)) 
		{
		    handleMenuPressed();
		}	
	}
	
	private void handleMenuDelegates()
	{
		// handling on mouse clicks
		if(Input.GetMouseButtonDown(0))
		{
			if(renderState == RENDER_STATE_MAP)
			{
				foreach(MapLocationScript loc in locationsArray)
				{
					Debug.Log("Checking clicked "+Input.mousePosition.x + " "+Input.mousePosition.y);
					// Input.mousePosition has its origin at the bottom-left, while GUI rects start
					// at the top-left, so y is flipped first. For example, y 100 on a 480-high
					// screen is tested as 380.
					if(loc.checkClicked(Input.mousePosition.x , Screen.height - Input.mousePosition.y))
					{
						showDescriptionMenu(loc);
						// Stops at the first hit, so where areas overlap the earlier array entry
						// wins.
						break;
					}
				}
			}else
			if(renderState == RENDER_STATE_DESCRIPTION)
			{
				if(currentLocationRenderer != null)
                   currentLocationRenderer.handleClick(Input.mousePosition);
			}
		}
		// The keys are checked every frame, whether or not there was a click.
		checkBack();
		checkMenu();
	}
	
	
	/// <summary>
	/// Switches to description state, then builds a new panel for the link type, so its layout and
	/// selection start fresh. goUp starts the slide from one screen below, where currentY begins.
	/// </summary>
	private void showDescriptionMenu(MapLocationScript location)
	{
		renderState = RENDER_STATE_DESCRIPTION;
		if(location.linkType == GOTO_LEVEL)
			currentLocationRenderer = new MapLocationDescriptionRenderer(location , backgroundTxt , beginMisionGirl, beginMisionBoy, this);
			
		else
		if(location.linkType == GOTO_SHOP)
		   currentLocationRenderer = new ShopRenderer(location , backgroundTxt , this, arrowTexture,buyAmmoTexture,buyWeaponTexture ,shopTexture , dollarTexture);
		   
		   
		else
		if(location.linkType == GOTO_STATS_PAGE)
		   {
		   	   currentLocationRenderer = new StatsRenderer(location , backgroundTxt , this , statsIconTexture);
		   	   // Has the manager update the game time before the stats or trophies panel reads
		   	   // from it.
		   	   gameManager.updateGameTime();
		   	  
		   }
		   
		else
		if(location.linkType == GOTO_TROFEE)
		   {
		   	currentLocationRenderer = new TrophiesRenderer(location , backgroundTxt , this , trophiesIconTexture , emptyFieldTexture);
		   	   gameManager.updateGameTime();
		   	   
		   }
		   
		else
		if(location.linkType == GOTO_MAIN_MENU)
		{
			// The main-menu location opens no panel. It toggles the options menu instead.
			currentLocationRenderer = null;
			handleMenuPressed();
		}
		   
		if(currentLocationRenderer!=null)
		     currentLocationRenderer.goUp();
	}
	
	
	
	private void playLevel(bool isBoy ,int destinationLevelNumber)
	{
		// Callers pass the scene index already offset by the manager's first level index.
		loadLevelWithLoading(destinationLevelNumber);
	}
	
	private void loadLevelWithLoading(int levelId)
	{
		// Set before the load so that the frames drawn until the new scene appears show the
		// loading label.
		loading = true;
		Application.LoadLevel(levelId);
	}
	
	private void notifyBackToMap()
	{
		// Called by a panel once it has slid fully off screen, and by MenuShower once it is
		// hidden. Clicks then go back to the location hit tests.
		renderState = RENDER_STATE_MAP;
	}
	 // stuff related to menu work
	
	private MenuShower menuShower;

		/// <summary>
		/// Toggles the options menu. Presses while the menu is sliding in either direction match
		/// neither branch and are ignored.
		/// </summary>
		void handleMenuPressed()
		{
			int state = menuShower.getState();
			
			
			if(state == MenuShower.STATE_INVISIBLE)
			{
				// OnGUI draws the menu only in the description state, also when the Menu key opens it.
				// Over the bare map, a panel closed earlier is dropped, as the main-menu location does.
				if(renderState == RENDER_STATE_MAP)
					currentLocationRenderer = null;
				renderState = RENDER_STATE_DESCRIPTION;
				menuShower.showMenu();
			}
			// Both tests use the state read before the first branch, so a press that just opened
			// the menu does not close it again.
			if(state == MenuShower.STATE_VISIBLE)
			{
				menuShower.hideMenu();
			}
		}
		
		/// <summary>
		/// A menu still sliding in counts as open, so Escape can send it back. A menu sliding out
		/// counts as closed.
		/// </summary>
		private bool isMenuOpened()
		{
			return (menuShower.getState()==MenuShower.STATE_VISIBLE 
			    || menuShower.getState()==MenuShower.STATE_GOING_UP );
		}
		

//----MapLocationDescriptionRenderer----

public class MapLocationDescriptionRenderer :  SubMenuRenderer{
	

	
    /// <summary>
    /// Button textures for the two rescue choices. The girl texture's size sets the size of both
    /// buttons.
    /// </summary>
    private Texture beginMisionGirl , beginMisionBoy;
	
	/// <summary>
	/// Layout values are fractions of the screen size. The constructor turns them into pixels.
	/// </summary>
	private float levelPhotoX = 0.097f;
	private float levelPhotoY = 0.135f;
	
	private float reqLevXMargin = 0.02f;
	private float reqLevYMargin = 0.02f;
	private float leftButX = 0.12f;
	
	private float buttonsBottomMargin = 0.01f;
	
	private float textMargin = 0.02f;
	
	
	private float locationX ,locationY ,reqLevX , reqLevY , reqLevHeight;
	
	private float rightButX;
	
	private float leftButtonPosX ,rightButtonPosX , buttonsPosY , buttonWidthPerc ,butW , butH;
	private float textPositionY  , textHeight; 
	
	/// <summary>
	/// Computes the layout once, from the screen size when the panel opens. Positions are relative
	/// to the panel top, and currentY is added when drawing and hit testing so everything slides
	/// together.
	/// </summary>
	public MapLocationDescriptionRenderer(MapLocationScript loc , Texture backgroundTxt , Texture beginMisionGirl , Texture beginMisionBoy , MapMenuScript mapScript) : base(loc , backgroundTxt , mapScript)
	{
		this.beginMisionGirl = beginMisionGirl;
		this.beginMisionBoy = beginMisionBoy;
		
		// Starts the panel one full screen below its resting place, fully hidden.
		currentY = Screen.height;
		
		reqLevX = reqLevXMargin * Screen.width;
		reqLevY = reqLevYMargin * Screen.height;
		reqLevHeight = Screen.height * 0.1f;
		
		locationX = Screen.width*levelPhotoX;
		locationY = Screen.height*levelPhotoY;
		
		calculateWidthScaleFactor();
		
		leftButtonPosX = leftButX * Screen.width;
		
		// widthSc scales sizes against a 480-pixel-wide reference. On a 960-wide screen, a
		// 100-pixel-wide button becomes 200 pixels.
		butW = widthSc*beginMisionGirl.width;
		butH = widthSc*beginMisionGirl.height;
		
        // The right button mirrors the left with the same margin from the right edge. For example,
        // width 480 gives left x 57.6, and with butW 100 the right button starts at 480 - 57.6 -
        // 100 = 322.4.
        rightButtonPosX = Screen.width - leftButtonPosX - butW;
		leftButtonPosX = leftButX * Screen.width;
		
		// Buttons sit on the bottom edge, above a margin of 1% of the height.
		buttonsPosY = Screen.height - buttonsBottomMargin*Screen.height - butH;
		
		// Text starts below the photo. The gap scales with the photo's own height rather than the
		// screen. Without a photo, textPositionY stays 0 and the text starts at the panel top.
		if(location.locationPhoto != null)
		   textPositionY = locationY + (widthSc+textMargin)*location.locationPhoto.height;
        
		// The text fills the space down to the buttons, minus a margin of 2% of the height.
		textHeight = buttonsPosY - textPositionY - textMargin*Screen.height;
	}
	
	public bool checkPlay(Vector3 pos)
	{
        // Uses the flipped y and adds currentY, so hits match the drawn buttons even mid-slide.
        // Locked locations draw no buttons, so they ignore clicks here.
        if((Screen.height - pos.y > (buttonsPosY + currentY))
          && (Screen.height - pos.y < (buttonsPosY + currentY + butH)))
        if(location.getState()!=STATE_NOT_AVAILABLE)
	   {
	   	     if((pos.x > leftButtonPosX)
	   	     &&(pos.x < leftButtonPosX + butW))
	   	     {
	   	     	// The left (girl) button stores rescue 0 and the right (boy) stores 1.
	   	     	// destinationLevelNumber is offset by the first level index to get a scene index,
	   	     	// for example 2 + 3 = scene 5.
	   	     	mapScript.gameManager.setRescue(0);
	   	     	mapScript.playLevel(false,location.destinationLevelNumber+mapScript.gameManager.getFirstLevelIndex());
	   	     	return true;
	   	     }
	   	     
	   	     if((pos.x > rightButtonPosX)
	   	     &&(pos.x < rightButtonPosX + butW))
	   	     {
	   	     	mapScript.gameManager.setRescue(1);
	   	     	mapScript.playLevel(true,location.destinationLevelNumber + mapScript.gameManager.getFirstLevelIndex());
	   	     	return true;
	   	     }
	   	     
	   }
	   return false;
	}
	
	public override bool handleClick(Vector3 clickPosition)
	{
		// The back area is tested first, and a hit there ends the click.
		if(base.handleClick(clickPosition))
		   return true;
		return checkPlay(clickPosition);
	}
	
	/// <summary>
	/// A grey skin draws the required-level line and a black skin draws the body text. A locked
	/// location shows the experience requirement in place of its description and has no buttons.
	/// </summary>
	protected override void renderSubMenu()
	{
	    GUI.skin = mapScript.descriptionLocationGreyLabelSkin;
		
		GUI.DrawTexture(new Rect(0 , currentY , Screen.width , Screen.height) , 
		backgroundTxt);
		
		GUI.Label(new Rect(reqLevX , reqLevY+currentY , Screen.width/2 , reqLevHeight) , "REQUIRED LEVEL: " + location.requiredLevel);
		
		if(location.locationPhoto != null)
		{
		   GUI.DrawTexture(new Rect(locationX , locationY+currentY , widthSc*location.locationPhoto.width , 
		   widthSc*location.locationPhoto.height) , location.locationPhoto);
		}
		
		// Without a photo the text spans the panel inside the photo's margin.
		float textWidth = location.locationPhoto != null ? widthSc*location.locationPhoto.width : Screen.width - 2*locationX;
		
		if(location.getState() != STATE_NOT_AVAILABLE)
		{
		    GUI.DrawTexture(new Rect(leftButtonPosX , buttonsPosY+currentY , butW , butH) , beginMisionGirl);
		    GUI.DrawTexture(new Rect(rightButtonPosX , buttonsPosY+currentY, butW , butH) , beginMisionBoy);
		    GUI.skin = mapScript.descriptionLocationBlackLabelSkin;
		    GUI.Label(new Rect(locationX , textPositionY+currentY, textWidth , textHeight) , location.description);
		}else
		{
			GUI.skin = mapScript.descriptionLocationBlackLabelSkin;
			GUI.Label(new Rect(locationX , textPositionY+currentY, textWidth , textHeight) , "\nYOU NEED TO HAVE EXPERIENCE LEVEL "+location.requiredLevel+" TO VISIT THIS LOCATION...");
		}
		
		
	}
}

//---- StatsRenderer----

public class StatsRenderer : SubMenuRenderer
{
	private float iconXPerc = 0.12f;
	private float iconYPerc = 0.005f;
	
	private float textXPerc = 0.12f;
	private float textYPerc = 0.25f;
	private float singleLabelHeight = 0.08f;
	
	private float xmarg;
	
	private Texture statsIcon;
	
	private GameManagerScript gmanager;
	
	/// <summary>
	/// singleLabelHeight is rescaled in place, so after construction it holds pixels rather than a
	/// fraction.
	/// </summary>
	public StatsRenderer(MapLocationScript loc , Texture backgroundTxt , MapMenuScript mapScript , Texture statsIcon) : base(loc , backgroundTxt , mapScript)
	{
		calculateWidthScaleFactor();
		
		this.statsIcon = statsIcon;
		gmanager = mapScript.gameManager;
		
		xmarg = textXPerc * Screen.width;
		singleLabelHeight *= Screen.height;
		
	}
	
	protected override void renderSubMenu()
	{
		
		GUI.DrawTexture(new Rect(0 , currentY , Screen.width , Screen.height) , 
		backgroundTxt);
		
		GUI.DrawTexture(new Rect(iconXPerc*Screen.width , iconYPerc*Screen.height+currentY , statsIcon.width*widthSc , 
		statsIcon.height*widthSc) , statsIcon);
		
		renderStats();
	}
	/// <summary>
	/// Rows stack down from 25% of the height, one label height apart. On a 320-high screen they
	/// start at 80 and step by 25.6.
	/// </summary>
	protected void renderStats()
	{
		GUI.skin = mapScript.descriptionLocationBlackLabelSkin;
		float yy = textYPerc * Screen.height;
		GUI.Label(new Rect(xmarg , yy+currentY , Screen.width , singleLabelHeight) , "Play time: "+GameManagerScript.formatedTimeString(gmanager.statsCounter.getTotalPlayTime()));
		yy+=singleLabelHeight;
		GUI.Label(new Rect(xmarg , yy+currentY , Screen.width , singleLabelHeight) , "Level: " +gmanager.getCurrentLevel()+" / Locations completed: "+gmanager.getCompletedLocationsNumber());
		yy+= singleLabelHeight;
		GUI.Label(new Rect(xmarg , yy+currentY , Screen.width , singleLabelHeight) , "Experience: " +gmanager.getCurrentExperiencePoints() +" / Money: "+gmanager.getCurrentMoney());
		yy+= singleLabelHeight;
		GUI.Label(new Rect(xmarg , yy+currentY , Screen.width , singleLabelHeight) , "Girls rescued: "+gmanager.statsCounter.girlsRescued+" / Boys rescued: "+gmanager.statsCounter.boysRescued);
		yy+=singleLabelHeight;
		GUI.Label(new Rect(xmarg , yy+currentY , Screen.width , singleLabelHeight) , "Zombies killed: "+gmanager.statsCounter.killedZombies);
		yy+=singleLabelHeight;
		GUI.Label(new Rect(xmarg , yy+currentY , Screen.width , singleLabelHeight) , "Zombies heads shot off: "+gmanager.statsCounter.headCounter);
		yy+=singleLabelHeight;
		GUI.Label(new Rect(xmarg , yy+currentY , Screen.width , singleLabelHeight) , "Zombies hands shot off: "+gmanager.statsCounter.handsCounter);
		yy+=singleLabelHeight;
		GUI.Label(new Rect(xmarg , yy+currentY , Screen.width , singleLabelHeight) , "Zombies legs shot off: "+gmanager.statsCounter.legsCounter);
		yy+=2*singleLabelHeight;
		
		// Anchored to the panel bottom and 1.5 label heights tall, independent of yy. As an IMGUI
		// button, its click is handled inside OnGUI rather than through handleClick.
		if(GUI.Button(new Rect(xmarg , currentY +Screen.height - 1.5f *singleLabelHeight , Screen.width - 2*xmarg , 1.5f*singleLabelHeight) , "ONLINE LEADERBOARDS"))
		{
			gmanager.LaunchLeaderboards();
		}
	}
}


//----TrophiesRenderer----

public class TrophiesRenderer : SubMenuRenderer
{
	private float iconXPerc = 0.12f;
	private float iconYPerc = 0.005f;
	
	private float xmarg = 0.12f;
	private float ymarg = 0.3f;
	private float botmarg = 0.01f;
	
	/// <summary>
	/// Two rows of four slots, so only the first eight entries of currentTrophies are drawn.
	/// </summary>
	private int trophiesRows = 2;
	private int trophiesColumns = 4;
	
	private float fotoSpaceX , fotoSpaceY;
	private float fotoW , fotoH;
	
	private float labYMarg = 0.005f;
	private float singleLabelHeight = 0.08f;
	
	private Texture statsIcon;
	private GameManagerScript gmanager;
	private ArrayList currentTrophies;
	
	private Texture emptyField;
	
	private FotoRenderer fotoRend = null;
	
	/// <summary>
	/// Overwrites the margin fractions with pixels, so each instance must be constructed only once.
	/// </summary>
	public TrophiesRenderer(MapLocationScript loc , Texture backgroundTxt , MapMenuScript mapScript
	, Texture trophiesIcon , Texture emptyField) : base(loc , backgroundTxt , mapScript)
	{
		calculateWidthScaleFactor();
		
		statsIcon = trophiesIcon;
		this.mapScript = mapScript;
		gmanager = mapScript.gameManager;
		
		xmarg = xmarg * Screen.width;
		ymarg = ymarg * Screen.height;
		
		// Read once when the panel opens. Slots follow this list's order row by row.
		currentTrophies = gmanager.getCurrentTrophies();
		
		this.emptyField = emptyField;
		
		fotoW = widthSc*emptyField.width;
        fotoH = widthSc*emptyField.height;
		
		// Spreads the leftover width over the gaps between columns, so the outer columns touch the
		// margins. With width 480, xmarg 57.6 and fotoW 80: (480 - 115.2 - 320) / 3 ≈ 14.9.
		fotoSpaceX = (Screen.width - 2*xmarg - trophiesColumns*fotoW)/(trophiesColumns - 1);
		// Divides the leftover height by the row count, which also leaves a gap under the last row
		// for its name labels.
		fotoSpaceY = (Screen.height - ymarg
		- trophiesRows * fotoH)/trophiesRows;
		
		labYMarg *= Screen.height;
		singleLabelHeight *= Screen.height;
		
	}
	
	protected override void renderSubMenu()
	{
		
		GUI.DrawTexture(new Rect(0 , currentY , Screen.width , Screen.height) , 
		backgroundTxt);
		
		GUI.DrawTexture(new Rect(iconXPerc*Screen.width , iconYPerc*Screen.height+currentY , statsIcon.width*widthSc , 
		statsIcon.height*widthSc) , statsIcon);
		
		renderFotos();
	}
	
	/// <summary>
	/// Every slot draws the empty frame. Filled slots add the trophy image at its own scaled size,
	/// with the name below it. The detail view is drawn last so it covers the grid.
	/// </summary>
	protected void renderFotos()
	{
		
		
		float destX = 0;
		float destY = 0;
		
		GUI.skin = mapScript.trophieTitleSkin;
		
		
        for(int i = 0 ;i < trophiesRows; i ++)
       {
           for(int j = 0 ; j <  trophiesColumns ; j ++)
           {
                int ind = i * trophiesColumns + j;
                
                
                destX = xmarg + (j*(fotoW+ fotoSpaceX));
                destY = ymarg + (i *(fotoH + fotoSpaceY));
                GUI.DrawTexture(new Rect(destX , destY+currentY , fotoW , fotoH) , emptyField);
                if(ind < currentTrophies.Count)
                {
	                TrofeumData td =  (TrofeumData)(currentTrophies[ind]);
	                Texture trFoto = td.trophieGUITextture;
	                float trLabHeight = widthSc * trFoto.height;
	                Rect trFotoRect = new Rect(destX , destY+currentY , widthSc*trFoto.width , trLabHeight);
	                GUI.DrawTexture(trFotoRect , trFoto);
	                GUI.Label(new Rect(destX , destY+trLabHeight + labYMarg+currentY ,fotoW , singleLabelHeight) , td.trophieName);
                }
           }
       }
       
       if(fotoRend!=null)
          fotoRend.renderLocationDescription();
		
		
   }
   
   public override bool handleClick(Vector3 pos)
   {
   	  // While a detail view exists it receives every click, so the grid and back area ignore
   	  // clicks until notifyBackToTrophies clears it.
   	  if(fotoRend!=null)
   	  {
   	  	 if(fotoRend.handleClick(pos))
   	  	    return true;
   	  	 return false;
   	  }
   	  
   	  if(base.handleClick(pos))
   	     return true;
   	  
   	  // Flips y and makes both coordinates relative to the grid's top-left corner on the sliding
   	  // panel.
   	  float yy = Screen.height - pos.y;
   	  yy -=ymarg+currentY;
   	  float xx = pos.x - xmarg;
   	  
   	  if(xx < 0 || yy < 0)
   	     return false;  
   	  
   	  // Divides by the cell pitch to find the column and row. The click must then land on the
   	  // image, not the gap. With pitch 94.9, xx 120 gives column 1, and 120 - 94.9 = 25.1 lies
   	  // inside an 80-wide image.
   	  int cc = (int)(xx/(fotoW+fotoSpaceX));
   	  int rr = (int)(yy/(fotoH+fotoSpaceY));
   	  
   	  float fotoX = cc*(fotoW+fotoSpaceX);
   	  float fotoY = rr*(fotoH + fotoSpaceY);
   	  
   	  if(xx > fotoX && xx < (fotoX + fotoW)
   	  && yy > fotoY && yy < (fotoY + fotoH))
   	  {
   	  	 Debug.Log("Pressed foto: "+cc+" "+rr);
   	     int currentTrIndex = rr * trophiesColumns + cc;
   	     if(currentTrIndex < currentTrophies.Count)
   	     {
	   	     fotoRend = new FotoRenderer(location , backgroundTxt ,mapScript,this ,statsIcon ,(TrofeumData)currentTrophies[currentTrIndex]);
	         fotoRend.goUp();
	         return true;
         }
   	  }
   	  return false;
   }
   
   /// <summary>
   /// Called by FotoRenderer once it has slid fully down. The grid then takes clicks again.
   /// </summary>
   public void notifyBackToTrophies()
   {
   	  fotoRend = null;
   }
}

/// <summary>
/// Detail panel for one trophy, stacked over the trophies grid. It slides like the other panels,
/// but reports to its TrophiesRenderer rather than to the map.
/// </summary>
public class FotoRenderer : SubMenuRenderer
{
	private float iconXPerc = 0.12f;
	private float iconYPerc = 0.005f;
	
	private float xmarg = 0.12f;
	private float ymarg = 0.3f;
	private float botmarg = 0.01f;
	
	private Texture statsIcon;
	
	private float labelWidth;
	
	private TrofeumData trofeum;
	
	private TrophiesRenderer trScript;
	
	/// <summary>
	/// The base receives null and mapScript is assigned afterwards. The renderLocationDescription
	/// below replaces the base one, which would otherwise call the map's notifyBackToMap.
	/// </summary>
	public FotoRenderer(MapLocationScript loc , Texture backgroundTxt , MapMenuScript mapScript
	, TrophiesRenderer trScript, Texture trophiesIcon , TrofeumData trofeum) : base(loc , backgroundTxt , null)
	{
		calculateWidthScaleFactor();
		
		statsIcon = trophiesIcon;
		this.mapScript = mapScript;
		
		
		xmarg = xmarg * Screen.width;
		ymarg = ymarg * Screen.height;
		this.trofeum = trofeum;
		
		this.trScript =  trScript;
		
	}
	
	protected override void renderSubMenu()
	{
		
		GUI.DrawTexture(new Rect(0 , currentY , Screen.width , Screen.height) , 
		backgroundTxt);
		
		GUI.DrawTexture(new Rect(iconXPerc*Screen.width , iconYPerc*Screen.height+currentY , statsIcon.width*widthSc , 
		statsIcon.height*widthSc) , statsIcon);
		
		renderFoto();
	}
	
	/// <summary>
	/// Hides the base method of the same name. It is used because TrophiesRenderer holds this
	/// object in a field typed FotoRenderer. When the slide reaches the bottom, it clears the
	/// grid's reference instead of returning to the map.
	/// </summary>
	public void renderLocationDescription()
	{
		if(state == SubMenuRenderer.GOING_UP_STATE)
		{
		  currentY -= goingUpSpeed*Time.deltaTime;
		  if(currentY <=0)
		  {
			currentY = 0;
			state = SubMenuRenderer.ACTIVE_STATE;
		  }
		}
		if(state == SubMenuRenderer.GOING_DOWN_STATE)
		{
		  currentY += goingUpSpeed*Time.deltaTime;
		  if(currentY >= Screen.height)
		  {
			currentY = Screen.height;
			state = SubMenuRenderer.DEAD_STATE;
			trScript.notifyBackToTrophies();
		  }
		}
		
		renderSubMenu();
	}
	
	protected void renderFoto()
	{
		
		float trWidth = widthSc*trofeum.trophieGUIFinalImage.width;
        float trHeight = widthSc*trofeum.trophieGUIFinalImage.height;
		
		
		
		GUI.DrawTexture(new Rect(xmarg , ymarg+currentY , trWidth , trHeight) , trofeum.trophieGUIFinalImage);
		GUI.skin = mapScript.descriptionLocationBlackLabelSkin;
		
		// The image sits at the margins, and the description fills the rest of the width to the
		// right margin at the image's height.
		labelWidth = Screen.width - 2*xmarg - trWidth;
		GUI.Label(new Rect(xmarg+trWidth , ymarg+currentY , labelWidth , trHeight) , trofeum.trofeumGUIDescription);
		
		
   }
   
}
//----ShopRenderer----
public class ShopRenderer : SubMenuRenderer
{
	//Texture-urile pentru butoanele de weapon stanga/dreapta
	private Texture arrowTexture;
	
	//textura si pozitia la cumparare arme
	private Texture  buyWeaponTexture , buyAmmoTexture;
	
	private Texture shopTexture;
	private Texture dollarTexture;
	
	/// <summary>
	/// The arrows step through the items. Their positions are in pixels, set by the constructor.
	/// </summary>
	private float leftArrowXPos , rightArrowXPos , arrowW , arrowH , arrowPosY;
	private float moneyWidth;
	
	
	private GameManagerScript gameManager;
	
	//all the weapons from the weapons screen
	private Weapon[] allWeapons;
	
	/// <summary>
	/// The player's owned copy of the shown item, or null when it is not owned. Throughout this
	/// class it decides between buying the weapon and buying ammo.
	/// </summary>
	private Weapon userWeaponOfThisType;
	
	//The index of the weapon currently shown on screen
	private int currentWeaponToRender;
	
	//Variables used for rendering
	private float weaponPercY;
	private float numberLabelH , numberLabelW;
	
	private float textWidth;
	private float textHeight;
	
    private float textYPos;
	
	private float buyAmmoW , buyAmmoH , buyAmmoX , buyAmmoY;
	
	
	
	private float bulletsXPos , bulletsYPos , bulletsW , bulletsH;
	
	private float priceXPos , priceYPos , priceW ,priceH;
	
	//Percents used for defining positions
	
	private float leftArrowXPerc = 0.12f;
	private float arrowYPerc = 0.25f;
	
	private float shopXPerc = 0.12f;
	private float shopYPerc = 0.005f;
	
    private float moneyPercX = 0.645f;
    private float moneyPercY = 0.135f;
    private float moneyWPerc = 0.2f;
    
    private float moneyTexturePercX = 0.85f;
    private float moneyTexturePercY = 0.135f;
	
	private float numberLabelHPerc = 0.15f;
	private float numberLabelWPerc = 0.25f;
	private float numberLabelYPerc = 0.14f;
	
	/// <summary>
	/// Negative, so buyAmmoY = 1.03 * height - buyAmmoH, which places the button's bottom edge 3%
	/// of the height below the screen bottom.
	/// </summary>
	private float buyAmmoMargBottom = -0.03f;
    private float buyAmmoMargRight = 0.132f;
	
	/// <summary>
	/// Written by renderPrice while drawing and read by checkWeaponBought, so a click is judged by
	/// the last drawn frame.
	/// </summary>
	private bool canBuyWeapon;
	
	/// <summary>
	/// initWeapons must run before setWeaponInfo(0) indexes allWeapons. Sizes use widthSc, so
	/// calculateWidthScaleFactor comes first.
	/// </summary>
	public ShopRenderer(MapLocationScript loc , Texture backgroundTxt , MapMenuScript mapScript , Texture arrowT , Texture buyAmmoT ,
	Texture buyWeaponT , Texture shopTexture , Texture dollarTexture) : base(loc , backgroundTxt , mapScript)
	{
		
		calculateWidthScaleFactor();
		gameManager = mapScript.gameManager;
		//Load the weapons
		initWeapons();
		
		arrowTexture = arrowT;
		buyAmmoTexture = buyAmmoT;
		buyWeaponTexture = buyWeaponT;
		
		this.shopTexture = shopTexture;
		this.dollarTexture = dollarTexture;
		
		leftArrowXPos = leftArrowXPerc*Screen.width;
		arrowPosY = arrowYPerc*Screen.height;
		
		arrowW = arrowTexture.width*widthSc;
		arrowH = arrowTexture.height*widthSc;
		
		// The right arrow is drawn with a negative width, which mirrors the texture leftward from
		// this x. Its visible span runs from rightArrowXPos - arrowW to rightArrowXPos, the span
		// checkWeaponChange tests.
		rightArrowXPos = Screen.width - leftArrowXPos;
		
        
		numberLabelH = numberLabelHPerc * Screen.height;
		numberLabelW = numberLabelWPerc * Screen.width;
		moneyWidth = moneyWPerc * Screen.width;
		
		setWeaponInfo(0);
		
		
		weaponPercY = arrowYPerc;
		buyAmmoW = buyWeaponTexture.width*widthSc;
		buyAmmoH = buyWeaponTexture.height*widthSc;
		
		buyAmmoX = (1f - buyAmmoMargRight) * Screen.width - buyAmmoW;
		buyAmmoY = (1f - buyAmmoMargBottom) * Screen.height - buyAmmoH;
		
		bulletsXPos = leftArrowXPos;
		bulletsYPos = 0.87f*Screen.height;
		bulletsW = Screen.width*0.3f;
		bulletsH = Screen.height * 0.15f;
		
		// The description box spans from just under the arrows to the ammo label, between the two
		// arrows.
		textYPos = arrowPosY + arrowH + 0.05f*Screen.height;
		textWidth = rightArrowXPos - leftArrowXPos;
		textHeight = bulletsYPos - textYPos;
		
		priceW = 0.4f*Screen.width;
		priceH = 0.1f*Screen.height;
		priceYPos = textYPos + textHeight - 0.03f*Screen.height;
		// Centers the price label horizontally on the buy button.
		priceXPos = buyAmmoX + buyAmmoW/2 - priceW/2;
		
	}
	
	
	//Function which loads all the weapons from the list
	
	private void initWeapons()
	{
		// Manager weapons fill the first slots and the extra items the rest. For example, 5
		// weapons plus 2 extras gives 7 entries, with the extras at 5 and 6. Storing a ShopItem in
		// this array requires ShopItem to derive from Weapon.
		int nrOfAdditionalItems = mapScript.additionalShopItems!=null?mapScript.additionalShopItems.Length:0;
		allWeapons =  new Weapon[gameManager.allWeapons.Length + nrOfAdditionalItems];
		
		int i =0;
		for( ;i < gameManager.allWeapons.Length ;i ++)
		{
		  Weapon wpo = gameManager.allWeapons[i].GetComponent<Weapon>();
		  allWeapons[i]=wpo;
		}
		
		for(int j = i ; j < allWeapons.Length ; j++)
		{
		  allWeapons[j] = mapScript.additionalShopItems[j-i].GetComponent<ShopItem>();
		}
	}
	
	//Function which initializez variables related to the updating the menu; setup
	//when a weapon is selected, variables are updated
	
	private void setWeaponInfo(int index)
	{
		currentWeaponToRender = index;
		// Ownership is looked up again by id whenever the shown item changes or a weapon is
		// bought, so the price and button switch to ammo after a purchase.
		userWeaponOfThisType = gameManager.getUserWeaponById(allWeapons[currentWeaponToRender].id);
	}
	
	protected override void renderSubMenu()
	{
		
		
		GUI.DrawTexture(new Rect(0 , currentY , Screen.width , Screen.height) , 
		backgroundTxt);
	   
		
		GUI.DrawTexture(new Rect(leftArrowXPos , arrowPosY+currentY , arrowW , arrowH) , arrowTexture);
		GUI.DrawTexture(new Rect(rightArrowXPos , arrowPosY+currentY , -arrowW , arrowH) , arrowTexture);
		
		GUI.DrawTexture(new Rect(shopXPerc*Screen.width , shopYPerc*Screen.height+currentY , shopTexture.width*widthSc , 
		shopTexture.height*widthSc) , shopTexture);
		
		GUI.skin = mapScript.moneyLabelSkin;
		GUI.Label(new Rect(moneyPercX*Screen.width , moneyPercY*Screen.height+currentY , moneyWidth , dollarTexture.height*widthSc) , string.Empty+ gameManager.getCurrentMoney());
		
		
		GUI.DrawTexture(new Rect(moneyTexturePercX*Screen.width , moneyTexturePercY*Screen.height+currentY , dollarTexture.width*widthSc , 
		dollarTexture.height*widthSc) , dollarTexture);
		
		//DRAW weapon
		renderCurrentWeapon();
		//DRAW ammo
		renderCurrentAmmo();
		//DRAW Weapon description
		renderWeaponDescription();
		
		// renderPrice runs every frame. It both draws the price and refreshes canBuyWeapon, so the
		// buy button disappears when money falls short.
		canBuyWeapon = renderPrice();
		if(canBuyWeapon)
		{
			renderBuyWeaponButton();
		}
		
		
	}
	
	/// <summary>
	/// Unowned items show the full price, and owned items the price for 10 bullets, matching
	/// buyAmmoById with 10. Money equal to the price is enough: price 100 with 100 money can buy.
	/// </summary>
	private bool renderPrice()
	{
	   GUI.skin = mapScript.priceLabelSkin;
	   string strPrice = string.Empty;
	    Weapon weap = allWeapons[currentWeaponToRender];
	    bool canBuyWeapon = true;
	    if(userWeaponOfThisType == null)
		{
		  strPrice = "PRICE: "+weap.price+ " S"; 	
		  
		  if(weap.price > gameManager.getCurrentMoney())
		  {
		  	canBuyWeapon = false;
		  }
		}else
		{
		   strPrice = "PRICE: "+weap.priceFor10Bullets+ " S for 10";
		   if(weap.priceFor10Bullets > gameManager.getCurrentMoney())
		  {
		  	canBuyWeapon = false;
		  }
		   
		}   
	    GUI.Label(new Rect(priceXPos , priceYPos + currentY  , priceW , priceH) , strPrice);
	    
	    return canBuyWeapon;
	}
	
	private void renderWeaponDescription()
	{
		GUI.skin = mapScript.descriptionLocationBlackLabelSkin;
		GUI.Label(new Rect(leftArrowXPos , textYPos + currentY , textWidth , textHeight) , allWeapons[currentWeaponToRender].description);
	}
	
	//Function for rendering the buy weapon/ammo buttons
	
	private void renderBuyWeaponButton()
	{
		Texture buyTxt = null;
		
		if(userWeaponOfThisType == null)
		{
		   buyTxt = buyWeaponTexture;
			
		}else
		{
		    buyTxt = buyAmmoTexture;
		   
		}
		
		GUI.DrawTexture(new Rect(buyAmmoX , buyAmmoY+currentY , buyAmmoW , buyAmmoH) , buyTxt);
	}
	
	//Function for rendering the available ammo for a weapon
	
	private void renderCurrentAmmo()
	{
       if(userWeaponOfThisType != null)
       {
		   GUI.skin = mapScript.bulletsLabelSkin;
		   int totalBullets = userWeaponOfThisType.getRemainingBullets();
		   GUI.Label(new Rect(bulletsXPos , bulletsYPos+currentY , bulletsW , bulletsH) , "AMMO: "+ totalBullets);
	   }
	}
	
	private Color getWeaponColor()
	{
		
		float transparency = 1;
		if(userWeaponOfThisType == null)
		{
		   transparency = 0.5f;	
		}
		// Unowned items are drawn half transparent.
		return new Color(1f , 1f , 1f ,transparency);
	}
	
	//Function to render the name of the current shown weapon
	private void renderCurrentWeapon()
	{
		Weapon wpo = allWeapons[currentWeaponToRender];
		
		Texture2D wpTexture = wpo.guiWeaponTexture;
		GUI.skin = mapScript.descriptionLocationBlackLabelSkin;
		
		
		
		
		// This changes the label style of the shared skin, so it is reset to UpperLeft at the end.
		// GUI.color is reset to white for the same reason. The counter is 1-based, for example 3 /
		// 7.
		GUI.skin.label.alignment = TextAnchor.UpperCenter;
        GUI.Label(new Rect(Screen.width/2 - numberLabelW/2f , numberLabelYPerc*Screen.height+currentY , numberLabelW , numberLabelW) , string.Empty+(currentWeaponToRender+1)+" / "+allWeapons.Length);
       
        GUI.color = getWeaponColor();
		GUI.DrawTexture(new Rect(Screen.width/2 - wpTexture.width*widthSc/2f , weaponPercY*Screen.height+currentY , 
		wpTexture.width*widthSc , wpTexture.height*widthSc) , wpTexture);
		GUI.color = Color.white;
		
		GUI.skin.label.alignment = TextAnchor.UpperLeft;
	}
	
	//actiuni cu butoane
	
	//-OVERRIDE
	
	public override bool handleClick(Vector3 clickPosition)
	{
		// The arrows are tested first, then the back area, then the buy button. Leaving through
		// the back area asks the manager to persist state.
		if(checkWeaponChange(clickPosition))
		   return true;
		if(base.handleClick(clickPosition))
		{
		  gameManager.persistState();
		  return true;
		}
		
		if(checkWeaponBought(clickPosition))
		   return true;
		
		return false;
	}
	
	//Function to check if user bought a weapon or a new ammo
	
	private bool checkWeaponBought(Vector3 pos)
	{
		if(!canBuyWeapon)
		   return false;

		if((Screen.height - pos.y > buyAmmoY +currentY)
		&& (Screen.height - pos.y < buyAmmoY + buyAmmoH +currentY)
		&& (pos.x > buyAmmoX) && (pos.x < buyAmmoX + buyAmmoW))
		{
			//do the buy stuff
			Weapon wpo = allWeapons[currentWeaponToRender];
			
			// Shop items open their destination link instead of being bought.
			if(wpo is ShopItem)
			{
			   ShopItem si = (ShopItem)wpo;
			   si.openDestinationUrl();
			}else
			{
				if(userWeaponOfThisType == null)
			    {
				    // Buying a weapon refreshes ownership, so the next frame shows the ammo price
				    // and button. Once owned, a click buys 10 bullets.
				    gameManager.buyWeaponById(wpo.id);
				    setWeaponInfo(currentWeaponToRender);
				    return true;
			    }else
			    {
				   gameManager.buyAmmoById(wpo.id ,10);
				    return true;
			    }
			}
		
		}
		return false;
	}
	
	//funtie pentru verificarea arata mouseului de la apasare
	private bool checkWeaponChange(Vector3 pos)
	{
		if((Screen.height - pos.y > arrowPosY) && (Screen.height - pos.y < arrowPosY + arrowH))
		{
		   if((pos.x > leftArrowXPos) && (pos.x < leftArrowXPos + arrowW))
		   {
		   	   // The left arrow wraps from the first item to the last, and the right arrow wraps
		   	   // from the last to the first by modulo. With 7 items, index 6 + 1 gives 0.
		   	   currentWeaponToRender --;
		   	   if(currentWeaponToRender<0)
		   	      currentWeaponToRender = allWeapons.Length - 1;
		   	    setWeaponInfo(currentWeaponToRender);	 
		   	   return true;
		   }
		   if((pos.x > rightArrowXPos - arrowW) && (pos.x < rightArrowXPos))
		   {
		   	   currentWeaponToRender = (currentWeaponToRender+1)%allWeapons.Length;
		       setWeaponInfo(currentWeaponToRender);
		       return true;
		   }
		}
		return false;
	}
}

//---SubMenuRenderer----

public abstract class SubMenuRenderer
{
	
	/// <summary>
	/// Set by the constructor. FotoRenderer passes null and assigns it afterwards.
	/// </summary>
	protected MapMenuScript mapScript;
	
	/// <summary>
	/// DEAD_STATE is 0, the default for state, so a new panel stays still until goUp is called.
	/// </summary>
	public const int GOING_UP_STATE = 1 , ACTIVE_STATE = 2 , GOING_DOWN_STATE = 3 , DEAD_STATE = 0;
	
	protected int state;
	
	protected MapLocationScript location;
	protected Texture backgroundTxt;
	
	protected abstract void renderSubMenu();
	/// <summary>
	/// Slide speed in pixels per second. On a 320-high screen, a full slide takes about 1.07
	/// seconds.
	/// </summary>
	protected float goingUpSpeed = 300f;
	
	/// <summary>
	/// Reads Screen.height when the panel is created, so it starts fully below the screen.
	/// </summary>
	protected float currentY = Screen.height;
	
	/// <summary>
	/// Stays zero until calculateWidthScaleFactor runs. Each subclass constructor calls it before
	/// computing sizes.
	/// </summary>
	protected float widthSc;
	
	private float perctXBack = 0.66f;
	private float perctYBack = 0.6f;
	
	public SubMenuRenderer(MapLocationScript loc , Texture backgroundTxt , MapMenuScript mapScript)
	{
	   location = loc;
	   this.mapScript = mapScript;
	   this.backgroundTxt = backgroundTxt;

	}
	
	protected void calculateWidthScaleFactor()
	{
	    // Scales against a 480-pixel reference width. A 720-wide screen gives 1.5.
	    widthSc = 1f*Screen.width/480f;
	}
	
	public void goUp()
	{
		state = SubMenuRenderer.GOING_UP_STATE;
	}
	
	public void goDown()
	{
		state = SubMenuRenderer.GOING_DOWN_STATE;
		
	}
	
	public int getState()
	{
		return state;
	}
	
	public bool checkBack(Vector3 pos)
	{
		// Compares raw mouse coordinates, where y grows upward, so the back area is the right 34%
		// and top 40% of the screen. On 480 x 320 it needs x > 316.8 and pos.y > 192, which is GUI
		// y below 128.
		if(pos.x > perctXBack*Screen.width && pos.y > perctYBack*Screen.height)
		{
			goDown();
			return true;
		}
		return false;
	}
	
	public virtual bool handleClick(Vector3 clickPosition)
	{
		return checkBack(clickPosition);
	}
	
	/// <summary>
	/// Moves the panel by frame time before drawing. When it arrives at the bottom, the panel
	/// becomes DEAD and hands clicks back to the map.
	/// </summary>
	public void renderLocationDescription()
	{
		
		if(state == GOING_UP_STATE)
		{
		  currentY -= goingUpSpeed*Time.deltaTime;
		  if(currentY <=0)
		  {
			currentY = 0;
			state = ACTIVE_STATE;
		  }
		}
		if(state == GOING_DOWN_STATE)
		{
		  currentY += goingUpSpeed*Time.deltaTime;
		  if(currentY >= Screen.height)
		  {
			currentY = Screen.height;
			state = DEAD_STATE;
			mapScript.notifyBackToMap();
		  }
		}
		
		renderSubMenu();
	}
}

//----MenuShower----

public class MenuShower
{
	/// <summary>
	/// Slide speed in pixels per second.
	/// </summary>
	private float menuShowSpeed = 400f;
	
	/// <summary>
	/// Top edge of the button stack. It moves from beginY, fully above the screen, to destY, the
	/// centred resting place.
	/// </summary>
	public float currentTopY;
	private float beginY;
	private float destY;
	
	
	
	private	float menuButtonWidthPercentage = 0.5f;	
	
	private float menuButtonWidth , menuButtonHeight;
	
	private float menuButtonHeightPercentage = 0.18f; //uite aici se res size-aza
	
	private float leftPosition;
	
	private float buttonMargin = 5f;
	
	/// <summary>
	/// Must equal the number of buttons in renderNormalMenu, because totalH is sized from it.
	/// </summary>
	private int buttonsNumber = 5;
	
	
	private float totalH;
	
	private int menuPage = MENU_NORMAL;
	
	public int state;
	//---------------//
	
	public const int MENU_NORMAL=0, MENU_SETTINGS=1;
	
	private MapMenuScript guiHandler;
	
	public const int 
	STATE_INVISIBLE = 0 ,//invizibil
	STATE_GOING_UP=1 , //animatia thru chestii in sus
	STATE_VISIBLE = 2 ,//e viziblu
	STATE_GOING_DOWN = 3 ;
	
	
	/// <summary>
	/// Reserves the advert height. Buttons take 18% of the remaining height, and the centre shifts
	/// down by half the advert. At height 320 with a 50 advert: button height 48.6, totalH = 6 * 5
	/// + 5 * 48.6 = 273, and destY = 160 - 136.5 + 25 = 48.5.
	/// </summary>
	public MenuShower(MapMenuScript gui)
	{
		guiHandler = gui;
		menuButtonWidth = menuButtonWidthPercentage*Screen.width;
		int advertH = guiHandler.gameManager.getHasAdvert()?guiHandler.gameManager.getAdvertHeight():0;
		menuButtonHeight = menuButtonHeightPercentage*(Screen.height - advertH);
		
		leftPosition = Screen.width/2 - menuButtonWidth/2;
		
		totalH = (1 + buttonsNumber)*buttonMargin + menuButtonHeight*buttonsNumber;
		
		
		destY = Screen.height/2 - totalH/2f + advertH/2;
		
		beginY = - totalH;
		
		currentTopY = beginY;
	}
	
	
	//----interesting
	public void renderAndHandleMenu()
	{
		// Animates first and then draws, so a menu that just became invisible is not drawn that
		// frame.
		animateMenu();
		if(state != STATE_INVISIBLE)
		{
		   renderMenu();
		}
	}
	
	
	private void animateMenu()
	{
		// Despite the state name, showing increases currentTopY, moving the stack down from above
		// the screen to destY.
		if(state == STATE_GOING_UP && currentTopY < destY)
		{
		  currentTopY += menuShowSpeed*Time.deltaTime;
		  if(currentTopY >= destY)
		  {
			currentTopY = destY;
			state = STATE_VISIBLE;
		  }
		}
		if(state == STATE_GOING_DOWN && currentTopY > beginY)
		{
		  currentTopY -= menuShowSpeed*Time.deltaTime;
		  if(currentTopY <= beginY)
		  {
			currentTopY = beginY;
			state = STATE_INVISIBLE;
			// Finishing the hide also puts the map back into location click mode.
			guiHandler.notifyBackToMap();
		  }
		}
	}
	
	public void setState(int i)
	{
		state = i;
	}
	
	private void renderMenu()
	{
		//Let's check the menu type
		switch(menuPage)
		{
		// The settings page replaces the button list within the same box position.
		case MENU_NORMAL: renderNormalMenu();break;
		case MENU_SETTINGS: renderControlsMenu();break;
		}
		
	}
	
	private void renderNormalMenu()
	{
		GUI.skin = guiHandler.menuLabelSkin;
		
		GUI.Box(new Rect(leftPosition-buttonMargin , currentTopY-buttonMargin , menuButtonWidth + 2*buttonMargin , totalH) , string.Empty);
		float yy = currentTopY;
		
		if(GUI.Button(new Rect(leftPosition,yy , menuButtonWidth , menuButtonHeight) , "BACK TO MAP"))
		{
			hideMenu();
		}
		
		// Each label names the action a click will take. With sound playing, the button reads
		// SOUND OFF.
		bool playingSound = guiHandler.gameManager.shouldMusicSound();
		yy+=menuButtonHeight + buttonMargin;
		string buttonText = playingSound?"SOUND OFF":"SOUND ON";
		if(GUI.Button(new Rect(leftPosition,yy , menuButtonWidth , menuButtonHeight) , buttonText))
		{
			guiHandler.gameManager.setPlayingSound(!playingSound);
		}
		
		
		bool playingMusic = guiHandler.gameManager.shouldMusicPlay();
		yy+=menuButtonHeight + buttonMargin;
		buttonText = playingMusic?"MUSIC OFF":"MUSIC ON";
		if(GUI.Button(new Rect(leftPosition,yy , menuButtonWidth , menuButtonHeight) , buttonText))
		{
			guiHandler.gameManager.setPlayingMusic(!playingMusic , guiHandler.gameManager.getMenuLevelIndex());
		}
		
		yy+=menuButtonHeight + buttonMargin;
		if(GUI.Button(new Rect(leftPosition,yy , menuButtonWidth , menuButtonHeight) , "CONTROLS"))
		{
			menuPage = MENU_SETTINGS;
		}
	    
	    yy+=menuButtonHeight + buttonMargin;
		if(GUI.Button(new Rect(leftPosition,yy , menuButtonWidth , menuButtonHeight) , "EXIT"))
		{
			// State is persisted before quitting.
			guiHandler.gameManager.persistState();
			Application.Quit();
		}
	    
	}
	
	public void renderControlsMenu()
	{
		GUI.skin = guiHandler.menuLabelSkin;
		
		// The controls page is at least 390 pixels wide so the three tab names fit.
		float controlsWidth = menuButtonWidth;
		if(controlsWidth < 390f)
		   controlsWidth = 390f;
		
		float controlsLeft = Screen.width/2-controlsWidth/2f;
		
		GUI.Box(new Rect(controlsLeft - buttonMargin , currentTopY-buttonMargin , controlsWidth + 2*buttonMargin , totalH ) , "CONTROLS");
		
		float yy = currentTopY + 30f;
		
		string[] controlNames = {"NORMAL" , "TWO FINGERS" , "FINGER AIM"};
		
		int selectedControl = guiHandler.gameManager.getUseCrosshair();
		
		// The toolbar is zero-based while the manager stores the mode from 1, hence the -1 and +1.
		// A stored 2 selects TWO FINGERS and writes 2 back.
		selectedControl = GUI.Toolbar(new Rect(controlsLeft , yy, controlsWidth , menuButtonHeight) , selectedControl-1  , controlNames);
		guiHandler.gameManager.changeUseCrosshair(selectedControl+1);
		
		yy += menuButtonHeight + buttonMargin;
		
		switch(selectedControl)
		{
		  case 0: GUI.Box(new Rect(controlsLeft , yy, controlsWidth , menuButtonHeight*3) , "NORMAL CONTROL\nDrag your finger on left pad to anim\nand tap right pad to give a shot\nSENSITIVITY: "+guiHandler.gameManager.getCrosshairSpeed());
		  break;
		  
		  case 1: GUI.Box(new Rect(controlsLeft , yy, controlsWidth , menuButtonHeight*3) , "TWO FINGERS CONTROL\nDrag two fingers over the screen to anim\nand move them away to give a shot\nSENSITIVITY: "+guiHandler.gameManager.getCrosshairSpeed());
		  break;
		  
		  case 2: GUI.Box(new Rect(controlsLeft , yy, controlsWidth , menuButtonHeight*3) , "FINGER AIM CONTROL\nDrag your finger over the screen to anim\nand tap right pad to give a shot\nSENSITIVITY: "+guiHandler.gameManager.getCrosshairSpeed());
		  break;
		}
		
		float sensitivity = guiHandler.gameManager.getCrosshairSpeed();
		
		sensitivity = GUI.HorizontalSlider(new Rect(controlsLeft + buttonMargin , 
		yy +  menuButtonHeight*2, controlsWidth - buttonMargin*2 , 30f) , sensitivity , 1f , 20f);
		
		// The slider runs from 1 to 20 and is rounded to whole steps, so 7.6 is stored as 8.
		guiHandler.gameManager.setCrosshairSpeed(Mathf.Round(sensitivity));
		
		// Pinned to the bottom of the box, whose height is totalH.
		if(GUI.Button(new Rect(controlsLeft , currentTopY - buttonMargin*2 + totalH - menuButtonHeight, controlsWidth , menuButtonHeight) , "DONE"))
		{
			menuPage = MENU_NORMAL;
		}
		
	}
	
	public int getState()
	{
	   return state;
	}
	
	//turnOn , turnOff
	
	public void hideMenu()
	{
		setState(STATE_GOING_DOWN);
	}
	
	public void showMenu()
	{
		setState(STATE_GOING_UP);
	}
}

}

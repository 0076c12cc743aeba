/*
 * Shows a full-screen sequence of textures and then switches to the main menu level. Awake creates
 * the GameManager object from the prefab if none exists, so the menu level id can be read from it
 * later. Update picks the frame from elapsed scene time. Unless the sequence loops, Update loads
 * the menu as soon as the frame index wraps back. Escape loads the menu at any time. OnGUI draws
 * the current frame over the screen rectangle that Update refreshes.
 */
using UnityEngine;

public class EIGGuiAnimation : MonoBehaviour {

	public Texture2D[] animationFrames;

	public float framesPerSecond = 0.5f;

	private int currentFrame;
	private int lastFrame;

	private bool isAnimationEnabled = true;
	

	private Rect destRect;

	public bool playInLoop = false;
	
	
	
	private GameManagerScript gameManager;
	public Transform prefabGameManager;

	// Use this for initialization
	void Start () {
		this.gameManager = GameObject.Find ("GameManager").GetComponent<GameManagerScript> ();

		
		this.scaleAnimationToScreen ();
	}

	void Awake() {
		this.initiateGameManager ();
	}

	private void initiateGameManager() {
		if (GameObject.Find ("GameManager") == null) {
			Transform gameManagerObj = (Transform)Instantiate(this.prefabGameManager);
			gameManagerObj.name = "GameManager";
		}
		this.gameManager = GameObject.Find ("GameManager").GetComponent<GameManagerScript> ();
	}

	// Update is called once per frame
	void Update () {
		this.checkBack ();

		if (this.isAnimationEnabled) {
			// The frame counts from the scene's load: at 0.5 frames per second each image shows for 2
			// s.
			this.currentFrame = (int) (Time.timeSinceLevelLoad * this.framesPerSecond);
			this.currentFrame %= this.animationFrames.Length;

			// A wrap shows as the new index dropping below the previous one, e.g. with 3 frames
			// going from 2 to 0; the last frame is held and animation stops while the menu level
			// loads.
			if(!playInLoop && this.lastFrame > this.currentFrame){
				this.currentFrame = this.lastFrame;
				this.isAnimationEnabled = false;
				Debug.Log("Loading menu...");
				Application.LoadLevel(this.gameManager.getMainMenuLevelId());
			}
			this.lastFrame = this.currentFrame;

			this.scaleAnimationToScreen ();
		}
	}
	
	private void checkBack(){
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.LoadLevel (this.gameManager.getMainMenuLevelId());
		}
	}
	
	
	void OnGUI () {
		this.renderAnimation ();
	}



	private void renderAnimation(){
		GUI.DrawTexture (this.destRect, this.animationFrames [this.currentFrame]);
	}

	private void scaleAnimationToScreen () {
		this.destRect = new Rect (0, 0, Screen.width + 1, Screen.height);
	}
}

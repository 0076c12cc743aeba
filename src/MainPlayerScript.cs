/*
 * Moves the player along a PathScript route and runs the level's life cycle through the shared
 * GameManager. Start places the player on the path, spawns the enemy group, resets weapons and
 * starts music, then begins a preloading countdown. Update does nothing else until the countdown
 * ends. After that it either animates a fall toward deadPos and restarts the level, or steps
 * forward along the path. Other objects call the public methods to deal damage, hand over pickups,
 * lock movement or finish the level. Energy, death and stats live in the manager.
 */
using UnityEngine;

public class MainPlayerScript : MonoBehaviour {

	public int currentLevelIndex;
	
	
	float rotationY = 0F;
		
	public float sensitivityX = 75F;
	public float sensitivityY = 50F;
		
	public float minimumX = -360F;
	public float maximumX = 360F;

	public float minimumY = -60F;
	public float maximumY = 60F;
	
	
	public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
	public RotationAxes axes = RotationAxes.MouseXAndY;
	
	
	bool autoMove = true;
	
	bool isIPhoneInput;
	
	float steeringHeightTresholdFactor = 0.1f;
	float steeringHeightTreshold;
	Vector2 lastSteerPosition = Vector2.zero;
	
	Vector2 deltaMoveSteer = Vector2.zero;
	
	int i = 0;
	
	Vector3 directionVector = Vector3.zero;
	
	public float moveForwardSpeed = 3.0f;
	
	PathScript pathScript;
	
	bool shouldMove;
	
	bool canMove = true;
	
	/// <summary>
	/// Counts lockMove calls. canMove stays false while it is above zero.
	/// </summary>
	int moveLocker = 0;
	
	/// <summary>
	/// fallRot and deadPos are the pose the death fall lerps toward. checkDead fills them from the
	/// current pose.
	/// </summary>
	Quaternion fallRot = Quaternion.Euler(-90, 0, 0);
	float fallY = 0.1f;
	
	Vector3 deadPos = Vector3.zero;
	float deadSpeed = 4.0f;
	
	/// <summary>
	/// Every 10th call of decreaseStayEnergy adds a splatter and a hurt sound.
	/// </summary>
	int splatNumberToBlood = 10;
	
	Vector3 initPos = Vector3.zero;
	Quaternion initRot = Quaternion.identity;
	/// <summary>
	/// Spawn point for the "Enemies" group. It is taken from a scene-placed group and reused on
	/// restart.
	/// </summary>
	Vector3 enemiesInitPos = Vector3.zero;


	public Transform prefabGameManager;
	GameManagerScript gameManager;
	
	public Transform bloodSplatterPrefab;
	public Transform bloodSplatterFrontPrefab;
	
	int splatCount;
	
	public AudioClip znajdzkaClip;
	
	Transform zombieTarget;
	Transform zombieLookTarget;
	
	bool finishing;

	/// <summary>
	/// Whole seconds the manager counts down before movement starts. preloadedTextures are
	/// destroyed near the end of the count.
	/// </summary>
	public int preloadingTime = 3;
	public GameObject[] preloadedTextures;
	float lastPreloadChange;
	
	void initiateGameManager() {
	
		if (GameObject.Find("GameManager") == null) {
		
			Transform t = (Transform)Instantiate(prefabGameManager);
			t.name = "GameManager";
			
		}
		
		gameManager = GameObject.Find("GameManager").GetComponent<GameManagerScript>();
	}

	/// <summary>
	/// Accepts a null array and skips null entries.
	/// </summary>
	void destroyPreloadedObjects() {
		if (preloadedTextures == null) {
			return;
		}
		for (int i = 0; i < preloadedTextures.Length; ++i) {
			if (preloadedTextures[i] != null) {
				Destroy (preloadedTextures[i]);
			}
		}
	}

	/// <summary>
	/// Stops path movement whatever f is. Update halts only when f is true. Returns the manager's
	/// result for this level's index.
	/// </summary>
	public bool setFinishing(bool f) {
		finishing = f;
		canMove = false;
		Debug.Log("Finishing...");
		return gameManager.addPassedLocation(currentLevelIndex);
	}
	
	/// <summary>
	/// If no "Enemies" object exists, one is spawned at enemiesInitPos. Otherwise the existing
	/// group's position is recorded, the group is destroyed and replaced there. No replacement is
	/// made if the manager returns none. The final position is stored for the next restart.
	/// </summary>
	void initiateEnemies() {
	
		Transform newGoTransform = null;
		
		Debug.Log("Looking for enemies object");
		
		GameObject go = GameObject.Find("Enemies");
		if (go == null) {

			Debug.Log("Creating enemies...");
			
			newGoTransform = (Transform)Instantiate(gameManager.getEnemiesForCurrentLevel(), enemiesInitPos, Quaternion.identity);
			newGoTransform.name = "Enemies";
		} else {
			
			enemiesInitPos = go.transform.position;
			Destroy(go);
	
			Transform enemiesTransform = gameManager.getEnemiesForCurrentLevel();
	
			if (enemiesTransform != null) {
				newGoTransform = (Transform)Instantiate(enemiesTransform, enemiesInitPos, Quaternion.identity);
				newGoTransform.name = "Enemies";
			
				Debug.Log("Created enemies object");
				
			} else {
				newGoTransform = null;
			}
	
		}
		
		
		if (newGoTransform != null) {
			enemiesInitPos = newGoTransform.position;
		}
		
		
	}
	

	/// <summary>
	/// Unity runs every Awake in a loaded scene before any Start, so gameManager is ready for all
	/// Start and Update code.
	/// </summary>
	void Awake() {

		initiateGameManager();
		
	}
	
	// Use this for initialization
	void Start () {
	
		pathScript = GetComponent<PathScript>();
		
		// Without a PathScript the player keeps its scene pose and moveForward never moves it.
		if (pathScript != null) {
			pathScript.InitWaypointsAndStartRotPos();
			transform.position = pathScript.GetCurrentPosition();
			transform.rotation = pathScript.GetCurrentRotation();
			
			
		}
		
		// 10% of screen height, 108 px on a 1080-pixel screen. Touches at or below it count as
		// forward in isTouchedForward.
		steeringHeightTreshold = steeringHeightTresholdFactor * Screen.height;
		
		zombieTarget = transform.Find("ZombieTarget");
		zombieLookTarget = transform.Find("ZombieLookTarget");
		
		// The level index is set before the enemy and music lookups that ask the manager about the
		// current level.
		gameManager.setCurrentLevelIndex(currentLevelIndex);
		
		initiateEnemies();
		gameManager.resetWeaponsState();
		
		gameManager.playLevelMusic(gameManager.getCurrentGameplayLevelIndex());


		gameManager.setPreloadingTime(preloadingTime);
		lastPreloadChange = Time.time;	
		
	}
	
	// Update is called once per frame
	void Update () {

		// With preloadingTime 3 the count goes 3, 2, 1, 0, -1, one step per second after Start.
		// Objects are destroyed on the step from 1 to 0, and movement resumes at -1, about 4 s in.
		if (gameManager.getPreloadingTime() > -1) {

			if (Time.time - lastPreloadChange >= 1.0f) {
			
				lastPreloadChange = Time.time;

				if (gameManager.getPreloadingTime() == 1) {
					destroyPreloadedObjects();
				}

				gameManager.setPreloadingTime(gameManager.getPreloadingTime() - 1);
			}

			return;
		}
		
		
		
		
		if (finishing) {
			return;
		}
		
		if (gameManager.isDead()) {
			
			// Lerp with factor deltaTime*4 closes about 6.7% of the gap per frame at 60 fps. A
			// 1.7-unit fall needs roughly 140 frames to come within 0.0001 and trigger the
			// restart.
			if (Vector3.Distance(transform.position, deadPos) < 0.0001f) {
				restartLevel();
			} else {
				transform.rotation = Quaternion.Lerp(transform.rotation, fallRot, Time.deltaTime * deadSpeed);
				transform.position = Vector3.Lerp (transform.position, deadPos, Time.deltaTime * deadSpeed);
			}
			
		} else {
			moveForward();
		}
	
		
		
	}
	
	/// <summary>
	/// autoMove is true, so modif is 1. At speed 3 and 60 fps each frame asks the path for a step
	/// of 0.05 units. When the path reports failure it is restarted instead of applying the pose.
	/// </summary>
	void moveForward() {
	
		float modif = 0.0f;
		
		if (!autoMove) {
			if (!isIPhoneInput) {
				
				if (Input.GetButton("Jump")) {
					shouldMove = true;
				} else {
					shouldMove = false;
				}
				
				if (shouldMove) {
					modif = 1.0f;
				}
			} else {
				modif = isTouchedForward() ? 1.0f : 0.0f;
			}
		} else {
			modif = 1.0f;
		}
		
		
		if (modif != 0.0f && pathScript != null && canMove) {
			Vector3 newPos = Vector3.zero;
			Quaternion newRot = Quaternion.identity;
			
			bool ok = pathScript.UpdatePositionAndRotation(out newPos, out newRot, modif * moveForwardSpeed * Time.deltaTime);

			if (ok) {
				transform.position = newPos;
				transform.rotation = newRot;
			} else {
				pathScript.RestartPath();
			}
		}
		
	}
		
	void checkMovement() {
		
		if (!isIPhoneInput) {
			directionVector = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
		} else {
			bool touched = isTouchedForward();
			directionVector = new Vector3(0, 0, touched ? 1.0f : 0);
		}
		
		if (directionVector != Vector3.zero) {

			float directionLength = directionVector.magnitude;
			directionVector = directionVector / directionLength;
			
			directionLength = Mathf.Min(1, directionLength);
			directionLength = directionLength * directionLength;
			
			directionVector = directionVector * directionLength;
		
			Vector3 rotatedDirectionVector = transform.rotation * directionVector;
			
			transform.position = Vector3.Lerp(transform.position, transform.position + rotatedDirectionVector, Time.deltaTime * moveForwardSpeed);
			
		}
	}
	
	bool isTouchedForward() {
		
		for (i = 0; i < Input.touchCount; ++i) {
			if (Input.GetTouch(i).position.y <= steeringHeightTreshold) {
				return true;
			}
		}
		
		return false;
	}
	
	
	void handleViewRotation() {
		
		if (isIPhoneInput) {
		
			for (i = 0; i < Input.touchCount; ++i) {
				
				if (Input.GetTouch(i).position.y > steeringHeightTreshold) {
					
					if (Input.GetTouch(i).phase == TouchPhase.Began) {
						lastSteerPosition = Input.GetTouch(i).position;
						
					}
									
					if ( Input.GetTouch(i).phase == TouchPhase.Moved ) {
						
						deltaMoveSteer = Input.GetTouch(i).position - lastSteerPosition;
						lastSteerPosition = Input.GetTouch(i).position;
						
						float deltaX = -deltaMoveSteer.x / Screen.width;
						float deltaY = deltaMoveSteer.y / Screen.height;
			     
						
						float rotationX = transform.localEulerAngles.y + deltaX * sensitivityX;
						
						rotationY += deltaY * sensitivityY;
						rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
						
							         
						transform.localEulerAngles = new Vector3(rotationY, rotationX, 0);
							
					}
					
					break;
					
				}
				
			}
				
		} else {
			
			
			if (Input.GetMouseButtonUp(0)) {
				lastSteerPosition = Vector2.zero;
			}
			
			if (Input.mousePosition.y > steeringHeightTreshold && lastSteerPosition != Vector2.zero) {
						
				deltaMoveSteer = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - lastSteerPosition;
				lastSteerPosition = Input.mousePosition;
				
				float deltaX = -deltaMoveSteer.x / Screen.width;
				float deltaY = deltaMoveSteer.y / Screen.height;
				
				float rotationX = transform.localEulerAngles.y + deltaX * sensitivityX;
				
				rotationY += deltaY * sensitivityY;
				rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
				
				
				transform.localEulerAngles = new Vector3(rotationY, rotationX, 0);
				
								
			}
			
			
			if (Input.GetMouseButtonDown(0)) {
				lastSteerPosition = Input.mousePosition;
			}
			
		}			
		
	}
	
	public void lockMove() {
		
		moveLocker++;
		
		Debug.Log("Locked value: " + moveLocker);
		
		if (moveLocker > 0) {
			canMove = false;
		}
		
	}
	
	/// <summary>
	/// Sets the counter to zero outright, so one unlock releases any number of earlier locks.
	/// </summary>
	public void unlockMove() {
		
		moveLocker = 0;
		
		Debug.Log("Unlocked value: " + moveLocker);
		
		if (moveLocker <= 0) {
			canMove = true;
			moveLocker = 0;
		}
		
	}
	
	void createBloodSplatter() {
		
	}
	
	/// <summary>
	/// Parented to the player so it follows the view, and removed after 3 s.
	/// </summary>
	void createBloodSplatterFront() {
		
		Transform t = (Transform)Instantiate(bloodSplatterFrontPrefab, transform.position, Quaternion.identity);
		
		t.parent = transform;
		
		Destroy(t.gameObject, 3.0f);
		
	}
	
	/// <summary>
	/// A bite costs 5 energy and is ignored once the player is dead.
	/// </summary>
	public void decreaseBiteEnergy() {
		
		Debug.Log("Calling bite");
		
		if (!gameManager.isDead()) {
			Debug.Log("bite called");
			
			createBloodSplatter();
			createBloodSplatterFront();
			
			
			gameManager.decreaseCurrentEnergy(5);
			
			checkDead();
			
			playHurtSound();
		}
		
	}
	
	public void decreaseStayEnergy() {
		
		// The counter cycles 1..9 then 0, so the splatter and sound fire on every 10th call, even
		// while dead. Energy is taken only while alive.
		splatCount = (splatCount + 1) % splatNumberToBlood;
		if (splatCount == 0) {
			createBloodSplatterFront();
			
			playHurtSound();
		}
		
		if (!gameManager.isDead()) {
			gameManager.decreaseCurrentEnergy(1);
			
			checkDead();
		}
	}
		
	/// <summary>
	/// The fall keeps yaw, roll, x and z, pitches to -90 and drops to a height of 0.1.
	/// </summary>
	void checkDead() {
		if (gameManager.getCurrentEnergy() <= 0) {
			
			
			gameManager.setDead(true);
			
			
			
			fallRot = Quaternion.Euler(-90, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
			deadPos = new Vector3(transform.position.x, fallY, transform.position.z);
			
		}
		
	}
		
	/// <summary>
	/// Clears locks, returns to the path start, revives with default energy and respawns enemies.
	/// Destroy takes effect at the end of the frame, so initiateEnemies still finds the old group
	/// and takes its replace branch.
	/// </summary>
	void restartLevel() {
		
		moveLocker = 0;
		canMove = true;
		
		
		pathScript.RestartPath();
		
		transform.position = pathScript.GetCurrentPosition();
		transform.rotation = pathScript.GetCurrentRotation();
		
		
		gameManager.setDead(false);
		gameManager.setCurrentDefaultEnergy();
		
		GameObject go = GameObject.Find("Enemies");
		
		Debug.Log("Destroying enemiesssss....");
		
		
		Destroy(go);
		
		initiateEnemies();
	}
	
	public void changePlayerStatus(ZnajdzkaDataScript znajdzka) {
		
		playZnajdzkaSound();
		
		
		gameManager.increaseCurrentEnergy(znajdzka.energyModifier);
		gameManager.increaseMoney(znajdzka.moneyModifier);
		
		// -1 means the pickup gives no weapon.
		int weaponIndex = znajdzka.weaponIndexModifier;
		if (weaponIndex != -1) {
			gameManager.addWeapon(weaponIndex, znajdzka.weaponBulletsModifier);
		}
		
	}
	
	void playZnajdzkaSound() {
	
		// Needs the ZombieTarget child found in Start. The hurt sound uses ZombieLookTarget with a
		// random clip from the manager.
		if (gameManager.shouldMusicSound() && zombieTarget.gameObject.audio != null) {
			
			zombieTarget.gameObject.audio.Stop();
			zombieTarget.gameObject.audio.clip = znajdzkaClip;
			zombieTarget.gameObject.audio.Play();
		}
	
	}
	
	void playHurtSound() {
	
		if (gameManager.shouldMusicSound() && zombieLookTarget.gameObject.audio != null) {
			
			zombieLookTarget.gameObject.audio.Stop();
			zombieLookTarget.gameObject.audio.clip = gameManager.getRandomHurtSound();
			zombieLookTarget.gameObject.audio.Play();
		}
	
	}

}

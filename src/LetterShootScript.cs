/*
 * Handles the menu scene. A mouse click casts a ray from the main camera. Letters and option
 * objects that are hit get knocked away by physics. Shooting an option stores its level index,
 * which the camera then orbits. Three seconds later Update acts on that index. It continues a
 * saved game, starts a new one, loads another level or quits. The shared GameManager object is
 * found or created in Awake, before anything uses it.
 */
using UnityEngine;
using System.Collections;

public class LetterShootScript : MonoBehaviour {

	bool loading;
	
	public float shootRange = 100.0f;
	
	float shootForce =  1500.0f;
	
	/// <summary>
	/// -1 means nothing was chosen. Other values come from IntroOptionScript, and 100 means quit.
	/// </summary>
	int levelToLoadInd = -1;
	
	float waitTime = 3.0f;
	float startWaitTime;
	
	public Transform prefabGameManager;
	GameManagerScript gameManager;
	
	public AudioClip soundMenu;
	
	public float headParticleEmitTime = 2.0f;
	public float hurtParticleEmitTime = 2.0f;
	public GameObject hurtParticleEmiterPrefab;
	
	// Update is called once per frame
	void Update () {
	
		if (Input.GetMouseButtonDown(0)) {
			tryShoot(Input.mousePosition);
			
		}
	
		// startWaitTime runs only after a choice, delaying the action 3 s so the shot option can
		// fly off. Index 2 calls loadState and then loads level 1. Index 1 calls clearStats before
		// loading level 1.
		if (levelToLoadInd != -1) {
			startWaitTime += Time.deltaTime;
			if (startWaitTime > waitTime) {
				
				if (levelToLoadInd != 100) {
				
					if (levelToLoadInd == 2) { // continue
						gameManager.loadState();
						levelToLoadInd = 1;
					} else if (levelToLoadInd == 1) { // start new game
						gameManager.clearStats();
					}
					
					
					loadLevelWithLoading(levelToLoadInd);
					
				} else {
					Application.Quit();
				}
				
				levelToLoadInd = -1;
				
			
			}
		}
	}
	
	public void playShotSound() {
		
		// Plays for any ray hit, not only letters, and only when the manager allows sound and an
		// AudioSource exists.
		if (gameManager.shouldMusicSound() && this.audio != null) {
			this.audio.Stop();
			this.audio.clip = soundMenu;
			this.audio.Play();
		}
		
	}
	
	
	void OnGUI() {
		if (!loading) {
		} else {
			// loading is set just before LoadLevel, so the label is drawn while the next level
			// loads.
			gameManager.renderLoadingLabel();
		}
	}
	
		
	/// <summary>
	/// Awake runs before Start, so the GameManager exists when Start looks it up again.
	/// </summary>
	void Awake() {
		initiateGameManager();
	}
	
	// Use this for initialization
	void Start () {
		
		
		gameManager = GameObject.Find("GameManager").GetComponent<GameManagerScript>();
		gameManager.playLevelMusic(0);
		checkContinueHidden();
		
		

		
	}
	
	/// <summary>
	/// The "Continue" option is removed by its scene path when no saved state can be loaded.
	/// </summary>
	void checkContinueHidden() {
	
		if (!gameManager.canLoadState()) {
			
			GameObject go = GameObject.Find("/Options/AOptionContinue");
			Destroy(go);
			
		}
		
	}
	
	/// <summary>
	/// The manager is created from the prefab only if no object named "GameManager" exists.
	/// Renaming the clone lets later Find calls locate it.
	/// </summary>
	void initiateGameManager() {
		if (GameObject.Find("GameManager") == null) {
		
			Transform t = (Transform)Instantiate(prefabGameManager);
			t.name = "GameManager";
			
		}
		
		gameManager = GameObject.Find("GameManager").GetComponent<GameManagerScript>();
	}
	
	void createHurtEmiter(GameObject targetGameObject, Vector3 pointHit) {
	
		if (hurtParticleEmiterPrefab != null) {
			
			GameObject newParticle = (GameObject)Instantiate(hurtParticleEmiterPrefab, pointHit, Quaternion.identity);
			
			newParticle.transform.parent = targetGameObject.transform;
			
			ParticleEmitter emiter = newParticle.transform.particleEmitter;
			
			StartCoroutine(emitBlood(hurtParticleEmitTime, emiter));
			Destroy(newParticle, hurtParticleEmitTime + 10.0f);
		}
		
	}
	
	IEnumerator emitBlood(float time, ParticleEmitter emiter) {
		emiter.emit = true;
		yield return new WaitForSeconds(time);
		if (emiter != null) {
			emiter.emit = false;
		}
	}
	
	/// <summary>
	/// Returns true only when a letter or option collider is hit within shootRange.
	/// </summary>
	bool tryShoot(Vector2 screenPosition) {
		
		Ray ray = Camera.main.ScreenPointToRay(screenPosition);
		
		Debug.Log("Trying shoot");
		
		RaycastHit hit;
		
		bool hitted = Physics.Raycast(ray, out hit, shootRange);
		
		if (hitted) {
			playShotSound();
		
			Debug.Log("Trying shoot2");
			
			Debug.Log(hit.transform.tag);
	
			if (hit.transform.tag == "LetterCollider" || hit.transform.tag == "OptionsCollider") {
				
				Debug.Log("Throw the leeter");
				
				GameObject go = hit.transform.gameObject;
				
				Rigidbody rigidBody = go.rigidbody;
				
				// If the collider has no Rigidbody, the body must be on its direct parent, or the
				// next lines fail.
				if (rigidBody == null) {
					go = hit.transform.parent.gameObject;
					rigidBody = go.rigidbody;
				}
				
				
				float upVal = hit.transform.tag == "OptionsCollider" ? 5f : 1f;
				
				// A forward ray (0,0,1) gives (0,1500,1500) for a letter and (0,7500,1500) for an
				// option. Clearing isKinematic lets the force act.
				Vector3 force = (ray.direction.normalized + (upVal * Vector3.up)) * shootForce;
				
				rigidBody.isKinematic = false;
				
				
				rigidBody.AddForce(force);
				
				if (hit.transform.tag == "OptionsCollider") {
					rigidBody.AddTorque(Vector3.right * 1000);
					// The option's collider must carry IntroOptionScript. The camera is retargeted
					// to follow the flying option.
					levelToLoadInd = hit.transform.GetComponent<IntroOptionScript>().levelIndex;
					GetComponent<CameraScript>().lookAtTransform = hit.transform;
					
				}
				
				return true;
				
			}
		}
		
		return false;
		
	}
	
	void loadLevelWithLoading(int levelId) {
		loading = true;
		Application.LoadLevel(levelId);
		
	}
}

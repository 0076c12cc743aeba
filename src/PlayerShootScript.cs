/*
 * Turns a screen position into a shot with the current weapon. If the game manager allows
 * shooting, it plays the weapon sound and either raycasts from the camera through that point or,
 * for missile weapons, spawns the missile prefab aimed along the ray. Raycast hits are routed by
 * tag. Zombie parts go to their MonsterAttributes. Pickups are collected. Shootable objects are
 * pushed. Anything else gets the weapon's explosion effect.
 */
using UnityEngine;

public class PlayerShootScript : MonoBehaviour {

	/// <summary>
	/// Every bit set except bit 31, so the raycast skips only objects on layer 31.
	/// </summary>
	private const int PLAYER_COLLIDER_LAYER = ~(1 << 31);

	private GameManagerScript gameManager;

	public float shootRange = 100;
	public float shootForce = 2000;
	public float shootModY = 30f;

	// Use this for initialization
	void Start () {
		this.gameManager = GameObject.Find ("GameManager").GetComponent<GameManagerScript> ();
	}
	
	public void playShotSound(){
		if (gameManager.shouldMusicSound()) {
			if(audio != null){
				
				audio.Stop();
				audio.clip = gameManager.getCurrentWeapon().shotCLip;
				audio.Play();
			}
		}
	}
	public bool tryShoot(Vector2 screenPosition){

		if (gameManager.canShoot (true)) {
			
			playShotSound ();
			
			Ray ray = Camera.main.ScreenPointToRay (screenPosition);
			
			if (!gameManager.getCurrentWeapon ().hasMissle ()) {
				
				RaycastHit hit;
				bool result = Physics.Raycast (ray, out hit, shootRange, PLAYER_COLLIDER_LAYER);
				
				if (result) {
					
					Debug.Log ("Hit tag: " + hit.transform.tag);
					
					if (hit.transform.tag == "enemy") {
						GameObject targetedZombieObj = hit.transform.gameObject;
						
						// With no parent there is no monster to route to; the shot is still spent
						// but false is returned.
						if (targetedZombieObj.transform.parent == null) {
							gameManager.shoot();
							return false;
						}
						
						MonsterAttributes rootMonster = targetedZombieObj.transform.parent.GetComponent<MonsterAttributes> ();
						
						if (rootMonster) {
							// Same impulse formula as the missile blast, but along the ray, so the
							// part flies away from the camera.
							Vector3 dir = ray.direction.normalized * gameManager.currentWeaponShootForce () + new Vector3 (0, gameManager.currentWeaponShootYModifier(), 0);
							rootMonster.killProperPart (targetedZombieObj, hit.point, dir);
						}
						
					} else if (hit.transform.tag == "ZnajdzkaCollider") {
						Debug.Log ("Hit the znajdzka!!!!");
						
						Transform znajdzkaObj = hit.transform;
						ZnajdzkaScript znajdzkaScript = znajdzkaObj.GetComponent<ZnajdzkaScript> ();
						znajdzkaScript.getZnajdzka ();
						
						znajdzkaScript.throwAway(Vector3.zero);
					} else if (hit.transform.tag == "WystrzeliwanyCollider") {
						Debug.Log ("Hit the przedmiot!!!!");
						
						Transform enableColliderObj = hit.transform;
						GameObject rigidObject = enableColliderObj.gameObject;
						
						Vector3 dir = ray.direction.normalized * gameManager.currentWeaponShootForce () + new Vector3 (0, gameManager.currentWeaponShootYModifier(), 0);
						rigidObject.rigidbody.AddForceAtPosition (dir, hit.point);
					} else {
						Debug.Log ("creating explosion");
						createGunExplosion (hit.point);
					}
				}
			} else {
				Debug.Log ("Creating missle!");
				Quaternion rotation = new Quaternion();
				rotation.SetLookRotation (ray.direction);
				
				// This spawn position is overwritten two lines later by the ray origin raised by
				// the missile's shotModifierY.
				Transform missleObj = (Transform)Instantiate(this.gameManager.getCurrentWeapon().misslePrefab, ray.origin + 3 * transform.TransformDirection(Vector3.up), rotation);
				
				BazookaMissleScript script = missleObj.GetComponent<BazookaMissleScript>();
				missleObj.position = ray.origin + new Vector3(0, script.shotModifierY, 0);
				
				script.shotInDirection(ray.direction);
			}
			// The shot is spent once resolved, so an emptied weapon gives way only before the next shot.
			gameManager.shoot();
			return true;
		}
		return false;
	}

	private void createGunExplosion(Vector3 pointHit){

		gameManager.createCurrentWeaponExplosion(pointHit);
	
	}

	// Update is called once per frame
	void Update () {
	
		if (Input.GetMouseButtonDown (0)) {
		}
	
	}
}

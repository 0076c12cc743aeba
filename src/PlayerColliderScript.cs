/*
 * Handles what touches the player's trigger collider. A pickup collider is collected: its data
 * goes to the player script and the collider object is destroyed. Contact with a zombie or vehicle
 * locks the player's movement. If the zombie is alive, contact costs bite energy on entry and stay
 * energy each time it lasts past biteTimeout. Update unlocks movement once no zombie contact has
 * been seen for stayTimeout seconds.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlayerColliderScript : MonoBehaviour {

	private Transform playerTransform;
	private MainPlayerScript moveScript;
	
	/// <summary>
	/// Seconds of stay time since the last bite; reset on each new contact and after each bite.
	/// </summary>
	private float lastBiteTime = 0f;
	private float biteTimeout = 0.8f;

	private ArrayList collidingObjectsList = new ArrayList();
	private ArrayList collidingZombiesList = new ArrayList();
	
	// Use this for initialization
	void Start () {
		this.playerTransform = transform.parent;
		this.moveScript = playerTransform.GetComponent<MainPlayerScript>();
	}
	
	void OnTriggerEnter(Collider other) {
		Debug.Log ("Trigger enter");
		if (this.handleZnajdzka (other.gameObject)) {
			return;
		}

		if (!collidingObjectsList.Contains (other.gameObject)) {
			this.lastBiteTime = 0f;
			handleZombieCollisionEnter(other.gameObject);
		}
	}

	void OnTriggerStay(Collider other) {
		// bite
		this.lastBiteTime += Time.deltaTime;

		Transform zombieTransform = getZombieTransformFromColliderObject(other.gameObject);

		if (zombieTransform != null) {
			
			if(lastBiteTime > this.biteTimeout){
				bool isAliveZombie = this.isAliveZombie(zombieTransform);
				if(isAliveZombie){
					this.lastBiteTime = 0f;

					this.moveScript.decreaseStayEnergy();
				}
			}
			// Update compares against this to release the move lock.
			this.lastStay = Time.time;
		}
				
			
	}

	private float lastStay = 0f;
	private float stayTimeout = 0.2f;

	void Update () {

		// Runs every frame while contact is stale, e.g. from 0.2 s after the last zombie stay
		// event.
		if (Time.time - this.lastStay > this.stayTimeout) {
			this.moveScript.unlockMove();
		}

	}
	
	/// <summary>
	/// Climbs from an enemy collider to the part, then the animation object, then the zombie root;
	/// null if the tag differs or a link is missing.
	/// </summary>
	private Transform getZombieTransformFromColliderObject(GameObject gobj){
		if (gobj.tag == "EnemyCollider") {
			
			Transform collisionObjTransf = gobj.transform.parent;
			if(collisionObjTransf != null){
				
				Transform animationTransf = collisionObjTransf.parent;
				if(animationTransf){
					
					return animationTransf.parent;
				}
			}
		}
		return null;
	}

	
	private Transform getZnajdzkaTransformFromColliderObject(GameObject gobj){
		if (gobj.tag == "ZnajdzkaCollider") {
			Debug.Log ("Has znajdzka collider");
			Transform collisionObjTransf = gobj.transform.parent;
			Debug.Log ("Has znajdzka collider: " + collisionObjTransf.name);
			return collisionObjTransf;
		}
		return null;
	}
	
	/// <summary>
	/// Looks on the root and then on its child FirstZombie; with neither, contact counts as not
	/// alive and costs no energy.
	/// </summary>
	private bool isAliveZombie(Transform zombie){
		bool isAliveZombieFlag = false;

		MonsterAttributes monsterAttributes = zombie.GetComponent<MonsterAttributes> ();

		if (monsterAttributes == null) {
			Transform firstChild = zombie.Find ("FirstZombie");
			if (firstChild != null) {
				monsterAttributes = firstChild.GetComponent<MonsterAttributes> ();
			}
		}
		
		if (monsterAttributes != null) {
			isAliveZombieFlag = monsterAttributes.isAlive();	// check zombie head or other parts
		}

		return isAliveZombieFlag;
	}
	
	
	private void handleZombieCollisionEnter(GameObject gobj){

		Transform zombieTransf = getZombieTransformFromColliderObject (gobj);


		if (zombieTransf != null) {
			Debug.Log ("Locking move..");
			moveScript.lockMove ();

			DemoSeeker demoSeeker = zombieTransf.GetComponent<DemoSeeker>();

			bool isAliveZombie = this.isAliveZombie (zombieTransf);
			
			if (demoSeeker != null) {

				Debug.Log("Zombie bitting");
				demoSeeker.setDestLocation();
				

				if(isAliveZombie){
					this.lastBiteTime = 0f;
					this.moveScript.decreaseBiteEnergy();

					iPhoneUtils.Vibrate ();
				}
				
			} else {		// Not seeker
				
				// Hit into parking car
				VehicleMoveScript vehicleMoveScript = zombieTransf.GetComponent<VehicleMoveScript>();
				// A root without DemoSeeker is treated as a vehicle and stopped; a living
				// MonsterAttributes on it still costs bite energy.
				if(vehicleMoveScript != null){
					vehicleMoveScript.stopMove ();
				}

				if(isAliveZombie){
					this.lastBiteTime = 0f;
					this.moveScript.decreaseBiteEnergy();
				}
			}

		}
		
	}

	private bool handleZnajdzka(GameObject gobj) {
		Transform znajdzkaTransf = getZnajdzkaTransformFromColliderObject (gobj);
		if (znajdzkaTransf != null) {
			ZnajdzkaDataScript znajdzkaData = znajdzkaTransf.GetComponent<ZnajdzkaDataScript>();
			moveScript.changePlayerStatus(znajdzkaData);
			// Destroys the collider object, not the parent that carried the pickup data.
			Destroy(gobj);
			return true;
		}
		return false;
	}

	void OnTriggerExit(Collider other) {

	}

}

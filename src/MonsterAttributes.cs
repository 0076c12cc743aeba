/*
 * Holds a zombie's body parts and decides how hits break it apart. Start builds mass and score
 * records per part kind, fetches the GameManager and its hurt particle prefab, and gives every
 * part a kinematic rigidbody with animation stopped, so parts stay attached until killPart makes
 * one physical and detaches it. killProperPart handles a single hit: it spends weapon hit points
 * from zombieEnergy and, by part name and remaining energy, detaches one part or kills all parts.
 * A fatal head hit only marks the zombie as dying; Update finishes it after
 * withoutHeadDeathTimeout seconds.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class MonsterAttributes : MonoBehaviour {

	private const string HEAD_NAME = "Head";
	private const string BODY_NAME = "Body";
	private const string LEG1_NAME = "Leg1";
	private const string LEG2_NAME = "Leg2";
	private const string HAND1_NAME = "Hand1";
	private const string HAND2_NAME = "Hand2";
	
	public float headMass = 0.6f;
	public int headScore = 100;
	
	public float bodyMass = 0.6f;
	public int bodyScore = 100;
	
	public float legMass = 0.6f;
	public int legScore = 100;
	
	public float handMass = 0.6f;
	public int handScore = 100;
		
	public bool isToBeDead = false;
	private float deathTime;
	/// <summary>
	/// Passed with the zombie's position to the game manager on each full kill when it decides
	/// whether to drop a pickup.
	/// </summary>
	private float znajdzkaProbability = 0.8f;
	
	public GameObject[] zombieParts;
	public ParticleEmitter headParticleEmiter;
	public GameObject hurtParticleEmiterPrefab;
		
	/// <summary>
	/// Reduced by the current weapon's hit points on every killProperPart call; body and head hits
	/// only take effect once it is zero or below.
	/// </summary>
	public float zombieEnergy = 4.0f;
	

	public bool headKillsZombie = true;
	public float headParticleEmitTime = 2.0f;
	public float withoutHeadDeathTimeout = 1.5f;
	public float hurtParticleEmitTime = 2.0f;
	
	private PartProperties headProperties;
	private PartProperties bodyProperties;
	private PartProperties handProperties;
	private PartProperties legProperties;
	
	private GameManagerScript gameManager;

	public AudioClip audioOnePartHit;
	public AudioClip audioDeath;
	
	/// <summary>
	/// Mass and score for one kind of part; getMassOfPart maps both legs to one instance and both
	/// hands to another.
	/// </summary>
	private class PartProperties{
		public float mass;
		public int score;
		public PartProperties(float massParam, int scoreParam){
			this.mass = massParam;
			this.score = scoreParam;
		}
	}
	// Use this for initialization
	void Start () {
		// Built in Start so the mass and score values set in the Inspector are the ones used.
		headProperties = new PartProperties (headMass, headScore);
		bodyProperties = new PartProperties (bodyMass, bodyScore);
		handProperties = new PartProperties (handMass, handScore);
		legProperties = new PartProperties (legMass, legScore);

		if (headParticleEmiter != null) {
			headParticleEmiter.emit = false;
		}
		this.gameManager = GameObject.Find ("GameManager").GetComponent<GameManagerScript> ();
	
		hurtParticleEmiterPrefab = gameManager.hurtParticleEmiterPrefab;
		addRigidbodies ();
		
	}
	
	private void addRigidbodies() {
		for (int i = 0; i < zombieParts.Length; ++i) {
			// The enemy tag is what the raycast shooter checks before routing a hit to
			// killProperPart.
			zombieParts[i].tag = "enemy";
			zombieParts[i].AddComponent("Rigidbody");
			
			PartProperties partProps = getMassOfPart(zombieParts[i].name);
			zombieParts[i].rigidbody.mass = partProps.mass;
			// A still-kinematic part is one not yet detached; killAllParts relies on this to skip
			// parts already shot off.
			zombieParts[i].rigidbody.isKinematic = true;
			
			if(zombieParts[i].animation != null){
				zombieParts[i].animation.playAutomatically = false;
				zombieParts[i].animation.animateOnlyIfVisible = true;
				zombieParts[i].animation.Stop();
			}
		}
	}
	
	
	public void startAnimation(){
		for (int i = 0; i < zombieParts.Length; ++i) {
			if(zombieParts[i].animation != null) {
				zombieParts[i].animation.Play();
			}
		}
	}
	
	/// <summary>
	/// False only between a fatal head hit and the delayed collapse, since killAllParts clears the
	/// flag again.
	/// </summary>
	public bool isAlive(){
		return !isToBeDead;
	}
	
	// Update is called once per frame
	void Update () {
		// Collapses the zombie withoutHeadDeathTimeout seconds after deathTime, pushing parts
		// straight up; clearing the flag makes this run once.
		if (isToBeDead && (Time.time - deathTime > withoutHeadDeathTimeout)) {
			isToBeDead = false;
			killAllParts(Vector3.up);
		}
	}

	private void stopAudio(){
		if (audio != null) {		// destroyed zombie
			audio.Stop();
		}

	}

	private void startAudio(){
		// Clips play only when the game manager allows sound.
		if (audio != null && gameManager.shouldMusicSound()) {		// destroyed zombie
			audio.Play();
		}
	}

	private void startAudioDeath(){

		if (audio != null && audioDeath != null) {
			audio.clip = audioDeath;
			startAudio();
		}

	}

	private void startAudioHit(){
		
		if (audio != null && audioOnePartHit != null) {
			audio.clip = audioOnePartHit;
			startAudio();
		}
		
	}

	/// <summary>
	/// Detaches every part that is still kinematic, so earlier detached parts get no new push. It
	/// then counts the kill, checks kill achievements, plays the death clip, lets the game manager
	/// drop a pickup at this position and removes any DemoSeeker on the parent.
	/// </summary>
	public void killAllParts(Vector3 dir) {
		this.isToBeDead = false;
		for (int i = 0; i < zombieParts.Length; ++i) {
			if(zombieParts[i].rigidbody.isKinematic) {
				killPart(zombieParts[i], zombieParts[i].transform.position, dir);
			}
		}
		
		gameManager.statsCounter.killedZombies++;
		gameManager.checkAchievementsForZombieKills ();

		startAudioDeath ();
		gameManager.checkThrowZnajdzka (znajdzkaProbability, transform.position);

		if (transform.parent != null) {
			DemoSeeker demoSeeker = transform.parent.GetComponent<DemoSeeker>();
			if(demoSeeker != null) {
				Destroy(demoSeeker);
			}
		}

	}
	
	
	public void killPart(GameObject targetGameObject, Vector3 hitPos, Vector3 dir) {
		targetGameObject.rigidbody.isKinematic = false;
		// Moves the part to the grandparent of the zombie object, out of its hierarchy; this is
		// what lets killProperPart's FindChild test see that a leg is gone.
		targetGameObject.transform.parent = targetGameObject.transform.parent.parent.parent;
		// Force at the hit point rather than the centre, so off-centre hits also spin the part.
		targetGameObject.rigidbody.AddForceAtPosition(dir, hitPos);
		if (targetGameObject.GetComponent<Animation>()) {
			Destroy(targetGameObject.GetComponent<Animation>());
		}
	}


	private void createHurtEmiter(GameObject targetGameObject, Vector3 pointHit) {
		
		if (hurtParticleEmiterPrefab != null) {
			
			GameObject newEmiterObj = (GameObject)Instantiate(hurtParticleEmiterPrefab, pointHit, Quaternion.identity);
			newEmiterObj.transform.parent = targetGameObject.transform;
			ParticleEmitter particleEmiter = newEmiterObj.transform.particleEmitter;
			StartCoroutine(emitBlood(hurtParticleEmitTime, particleEmiter));
			// Removed ten seconds after emission stops, e.g. 12 s with the default 2 s emit time.
			Destroy(newEmiterObj, hurtParticleEmitTime + 10);
			
		}

	}
	
	/// <summary>
	/// Every hit spends energy, plays the hit clip and spawns blood even if nothing else changes.
	/// With 4 energy and a 2-point weapon, a first body hit leaves 2 and returns, a second reaches
	/// 0, kills all parts and scores bodyScore. Hands and legs are detached on any hit whatever the
	/// energy.
	/// </summary>
	public void killProperPart(GameObject targetGameObject, Vector3 pointHit, Vector3 dir) {
		zombieEnergy -= gameManager.getCurrentWeapon ().hitPoints;
		startAudioHit ();
		createHurtEmiter (targetGameObject, pointHit);

	
		if (targetGameObject.name == BODY_NAME) {		// lose if body hitted

			if (zombieEnergy <= 0) {
				killAllParts (dir);

				gameManager.increaseExperience(bodyScore);
			} else {
				return;
			}
		} else {	// check if head
			
			if (targetGameObject.name == HEAD_NAME) {	
				
				if(zombieEnergy <= 0){
					
					// A fatal head hit does not return: the part branch below then detaches the
					// head and scores headScore, while Update collapses the rest later.
					isToBeDead = true;
					deathTime = Time.time;
					
					if(headParticleEmiter != null){
						StartCoroutine(emitBlood(headParticleEmitTime, headParticleEmiter));
					}
					
				} else {
					return;
				}
			}
			
			// If the other leg is no longer a child, losing this one kills the whole zombie and
			// scores bodyScore instead of legScore.
			if((targetGameObject.name == LEG1_NAME && transform.FindChild(LEG2_NAME) == null)
				|| (targetGameObject.name == LEG2_NAME && transform.FindChild(LEG1_NAME) == null)) {	// one part can not keep stand

				addToStats(targetGameObject.name);

				killAllParts(dir);
				
				gameManager.increaseExperience(bodyScore);
			} else {	// part hitted

				killPart(targetGameObject, pointHit, dir);
				
				PartProperties partProps = getMassOfPart(targetGameObject.name);

				
				
				addToStats(targetGameObject.name);
				gameManager.increaseExperience(partProps.score);
			}
		}
	}
	
	private IEnumerator emitBlood(float time, ParticleEmitter emiter){
		emiter.emit = true;
		yield return new WaitForSeconds(time);
		// The emitter may have been destroyed during the wait.
		if (emiter != null) {
			emiter.emit = false;
		}
	}
	
	private PartProperties getMassOfPart(string partName){
		switch(partName){
		case HEAD_NAME:
			return headProperties;
		case BODY_NAME:
			return bodyProperties;
		case LEG1_NAME:
			return legProperties;
		case LEG2_NAME:
			return legProperties;
		case HAND1_NAME:
			return handProperties;
		case HAND2_NAME:
			return handProperties;
		// Unknown part names fall back to the head values.
		default:
			return headProperties;
		}
	}
	
	private void addToStats(string partName){
		switch(partName){
		case HEAD_NAME:
			gameManager.statsCounter.headCounter++;
			break;
		// Body hits add nothing to part stats.
		case BODY_NAME:
			break;
		case LEG1_NAME:
			gameManager.statsCounter.legsCounter += 1;
			gameManager.checkAchievementsForZombieLegs();
			break;
		case LEG2_NAME:
			gameManager.statsCounter.legsCounter += 1;
			gameManager.checkAchievementsForZombieLegs();
			break;
		case HAND1_NAME:
			gameManager.statsCounter.handsCounter += 1;
			break;
		case HAND2_NAME:
			gameManager.statsCounter.handsCounter += 1;
			break;
		default:
			return;
		}
	}
}

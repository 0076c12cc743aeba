/*
 * Applies a missile blast to whatever its trigger touches. An enemy collider kills the whole
 * monster above it, flinging its parts away from the blast centre and awarding experience. A
 * ZnajdzkaCollider is collected and then thrown away.
 */
using System;
using UnityEngine;

public class MissleHurtColliderScript : MonoBehaviour {

	void OnTriggerEnter(Collider other) {

		Debug.Log ("HURTED SOMETHING!");

		checkKilledZombie(other.gameObject);

	}


	/// <summary>
	/// Stay repeats the check for everything still inside the blast, not only on first contact. A
	/// pickup counts once, as it is thrown away when collected.
	/// </summary>
	void OnTriggerStay(Collider other) {
		
		checkKilledZombie(other.gameObject);

	}

	private void checkKilledZombie(GameObject gobj) {

		if (gobj.transform.tag == "EnemyCollider") {

			if (gobj.transform.parent == null) {
				return;
			}
			
			GameObject rigidParent = gobj.transform.parent.gameObject;
			// The monster root sits two levels above the enemy collider: collider, then rigid
			// part, then the object with MonsterAttributes; colliders without that component there
			// are ignored.
			MonsterAttributes rootMonster = rigidParent.transform.parent.GetComponent<MonsterAttributes> ();
			
			if (rootMonster == null) {
				return;
			}
			

			Vector3 dir = rigidParent.transform.position - this.transform.position;
			dir.Normalize ();
			
			GameManagerScript gameManager = GameObject.Find ("GameManager").GetComponent<GameManagerScript>();
			// Unit direction times weapon force plus a fixed lift, e.g. force 2000 and modifier 30
			// give a 2000-long push raised by 30 on Y.
			dir = dir * gameManager.currentWeaponShootForce() + new Vector3(0, gameManager.currentWeaponShootYModifier(), 0);

			rootMonster.killAllParts(dir);
			
			gameManager.increaseExperience(rootMonster.bodyScore);
		} else if (gobj.transform.tag == "ZnajdzkaCollider") {
			Debug.Log ("Missle hit the znajdzka!!!!");
			
			Transform znajdzkaObj = gobj.transform.parent;
			ZnajdzkaScript znajdzkaScript = znajdzkaObj.GetComponent<ZnajdzkaScript> ();
			znajdzkaScript.getZnajdzka ();
			
			znajdzkaScript.throwAway(Vector3.zero);
		}


	}

}

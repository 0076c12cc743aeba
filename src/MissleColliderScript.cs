/*
 * On trigger contact with anything but pickup and player colliders, makes the parent missile
 * explode and destroys it two seconds later. The destroyed flag limits this to once, although
 * enter, stay and exit all share the handler.
 */
using UnityEngine;


public class MissleColliderScript : MonoBehaviour {
	private bool destroyed;

	void OnTriggerEnter(Collider other) {
		handleCollision(other);
	}

	void OnTriggerExit(Collider other) {
		handleCollision(other);
	}

	void OnTriggerStay(Collider other) {
		handleCollision(other);
	}

	private void handleCollision(Collider other) {

		if (other.gameObject.tag == "ZnajdzkaCollider" || other.gameObject.tag == "PlayerCollider" || this.destroyed) {
			return;
		}
		
		Transform bazookaObj = this.transform.parent;
		BazookaMissleScript movingScript = bazookaObj.GetComponent<BazookaMissleScript>();
		movingScript.emitExplosion();

		Destroy(bazookaObj.gameObject, 2);
		this.destroyed = true;
	}
}

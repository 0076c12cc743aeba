using UnityEngine;

/// <summary>
/// The bazooka's missile. It flies along the shot's direction until MissleColliderScript reports a
/// hit, then shows the explosion and switches on the blast trigger of MissleHurtColliderScript.
/// </summary>
public class BazookaMissleScript : MonoBehaviour {

	public float shotModifierY = 0f;
	public float speed = 30f;

	public GameObject explosionPrefab;
	public float explosionEmitTime = 3;

	private Vector3 direction = Vector3.zero;
	private bool flying;

	public void shotInDirection(Vector3 dir) {
		direction = dir.normalized;
		flying = true;
	}

	// Update is called once per frame
	void Update () {
		if (flying) {
			transform.position += direction * speed * Time.deltaTime;
		}
	}

	public void emitExplosion() {
		flying = false;
		Debug.Log("Missle exploded");

		if (explosionPrefab != null) {
			GameObject explosionObject = Instantiate(explosionPrefab, transform.position, Quaternion.identity) as GameObject;
			Destroy(explosionObject, explosionEmitTime);
		}

		// The blast trigger is off in flight; from now on it hits whatever is inside it.
		foreach (MissleHurtColliderScript blast in GetComponentsInChildren<MissleHurtColliderScript>()) {
			blast.collider.enabled = true;
		}
	}
}

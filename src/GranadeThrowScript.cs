using UnityEngine;

public class GranadeThrowScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// A one-off spin at start makes the grenade tumble; the force is applied once and never
		// again.
		rigidbody.AddTorque(Vector3.forward * 1000);
	}
}

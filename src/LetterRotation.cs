/*
 * Swings an object about the world x axis around a pivot's starting position, once, after a random
 * delay. The swing stops when the pitch returns to zero.
 */
using UnityEngine;

public class LetterRotation : MonoBehaviour {

	public bool rotating;
	
	Vector3 rotationPoint;
	float rotationSpeed = 150f;
	float  rotationEpsilon = 0.01f;
	
	public Transform rotationCenterObject;
	
	float maxStartDelay = 3;
	float offset = 6.5f;
	
	float startDelay;
	
	bool started;
	
	// Use this for initialization
	void Start () {
	
		rotationPoint = rotationCenterObject.position;
		
		// The delay falls between 6.5 and 9.5 seconds after the level loads.
		startDelay = (Random.value * maxStartDelay) + offset;
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if (!started && Time.timeSinceLevelLoad > startDelay) {
			started = true;
			rotating = true;
		}
	
		if (rotating) {
		
			transform.RotateAround(rotationPoint, Vector3.right, -rotationSpeed * Time.deltaTime);
			
			// The rotation is negative, so passing zero wraps the pitch to near 360. The value
			// above 300 catches that overshoot, and the x angle is snapped to exactly 0.
			if (Mathf.Abs(transform.eulerAngles.x) < rotationEpsilon || transform.eulerAngles.x > 300f) {
				
				transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, transform.eulerAngles.z);
				rotating = false;
			}
		}
	}
}

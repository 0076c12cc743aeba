/*
 * Drives a pickup: at start it is pushed upward and scheduled for destruction after
 * maxZnajdzkaLiveTime. Update watches its vertical velocity. Once it falls below y 1 or stops
 * vertically, it turns kinematic and keeps turning smoothly toward the player. Collecting it
 * passes the attached ZnajdzkaDataScript to MainPlayerScript and destroys it after
 * znajdzkaFlyTime. throwAway instead makes it physical again and flings it, after which Update
 * stops landing checks and collecting does nothing.
 */
using UnityEngine;

public class ZnajdzkaScript : MonoBehaviour {

	//parametry znajdzki - useable
	private float forceStrength = 400;
	private bool fallingDown;
	private bool finishMove;
	Quaternion destRotation = Quaternion.identity;
	private float rotSpeed = 3;
	private float znajdzkaFlyTime = 3;
	private float znajdzkaForce = 2000;
	private Transform playerTransform;
	private float maxZnajdzkaLiveTime = 20;
	private float znajdzkaDistanceGot = 5;
	private MainPlayerScript playerScript;

	// Use this for initialization
	void Start () {
		// The force is applied at a fixed world point, not the pickup's centre, so it can also add
		// spin.
		rigidbody.AddForceAtPosition(Vector3.up * forceStrength, new Vector3(0.5f, 0, 0.5f));
		playerTransform = GameObject.Find("First Person Controller").transform;
		playerScript = playerTransform.GetComponent<MainPlayerScript>();
		Destroy(gameObject, maxZnajdzkaLiveTime);
	}

	private bool thrown;
	
	public void throwAway(Vector3 dir){
		if(!thrown){
			rigidbody.isKinematic = false;
			finishMove = false;
			thrown = true;
			Debug.Log("Throwing away!!!");
			rigidbody.AddForce((dir.normalized + Vector3.up) * znajdzkaForce);
			rigidbody.AddTorque((dir.normalized + Vector3.up) * znajdzkaForce);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!thrown){
			if(fallingDown){
				// Checked only after falling began, so the zero vertical speed at the top of the
				// launch arc does not count as landing.
				if(transform.position.y < 1 || rigidbody.velocity.y == 0){
					rigidbody.isKinematic = true;
					finishMove = true;
				}
			}

			if(!fallingDown){
				if(rigidbody.velocity.y < 0){
					fallingDown = true;
				}
			}
		}

		if(finishMove){
			Quaternion old = transform.rotation;
			transform.LookAt(playerTransform.position);
			// Lerp covers a fraction of the remaining turn each frame; with rotSpeed 3 and a 0.02
			// s frame that is 6%.
			transform.rotation = Quaternion.Lerp(old, transform.rotation, Time.deltaTime * rotSpeed);
		}
	}

	public void getZnajdzka(){
		// A pickup that was thrown away has been collected already.
		if(thrown){
			return;
		}
		playerScript.changePlayerStatus(GetComponent<ZnajdzkaDataScript>());
		Destroy(gameObject, znajdzkaFlyTime);
	}

	private bool checkZnajdzkaGot(){
		// Counts as collected when closer than znajdzkaDistanceGot, 5 units.
		if(Vector3.Distance(transform.position, playerTransform.position) < znajdzkaDistanceGot){
			getZnajdzka();
			return true;
		}
		return false;
	}
}

/*
 * Runs an intro camera sequence driven by iTween and then switches to a free orbit. Start makes
 * the screen black at once. It queues a fade that moves the camera into place when it begins and
 * removes the fade when it ends. It also queues a move of the logo, and when that finishes
 * startCameraAnimDown moves and rotates the camera. The rotation's completion calls
 * startCameraOldAnim, which destroys the logo and sets animationPart to 2. From then on Update
 * orbits the camera around lookAtTransform, and LetterShootScript can change that target at any
 * time.
 */
using UnityEngine;
using System.Collections;

public class CameraScript : MonoBehaviour {

	Vector3 initPos;
	Quaternion initRot;
	Vector3 initVect;
	
	
	public float cameraSpeed = 5.0f;
	
	float timeFromChange;
	float changeTimeout = 1.0f;
	
	float xran = 6.0f;
	float yran = 6.0f;
	float zran = 6.0f;
	
	Vector3 targetPos;
	
	Vector3 currentTargetDirection;
	
	int animationPart;
	
	/// <summary>
	/// The four iTween argument tables are filled in Awake so they exist before Start uses them.
	/// Their "onstart" and "oncomplete" entries name methods of this component, and iTween calls
	/// them by name on the given target, which is how the steps are chained.
	/// </summary>
	Hashtable ht0 = new Hashtable();
	Hashtable ht1 = new Hashtable();
	Hashtable ht2 = new Hashtable();
	Hashtable ht3 = new Hashtable();
	
	public Transform logoObject;
	
	public Transform lookAtTransform;
	
	Vector3 startPos = new Vector3(0, 14, 0);
	Vector3 startRot = new Vector3(312, 0, 360);
	
	// Use this for initialization
	void Awake () {
	
		ht0.Add("delay", 2);
		ht0.Add("amount", 0);
		ht0.Add("time", 1);
		ht0.Add("onstart", "setCameraUp");
		ht0.Add("onstarttarget", this.gameObject);
		ht0.Add("oncomplete", "removeFade");
		ht0.Add("oncompletetarget", this.gameObject);
		
		
		ht1.Add("x", 0);
		ht1.Add("y", 22);
		ht1.Add("z", 7);
		ht1.Add("time", 1.5);
		ht1.Add("delay", 3);
		ht1.Add("oncomplete", "startCameraAnimDown");
		ht1.Add("oncompletetarget", this.gameObject);
		
		ht2.Add("x", 0.3);
		ht2.Add("y", 1.3);
		ht2.Add("z", 0.07);
		ht2.Add("time", 1.5);
		ht2.Add("delay", 1);
		
		ht3.Add("x", 6.8);
		ht3.Add("y", 358);
		ht3.Add("z", 0);
		ht3.Add("time", 2);
		ht3.Add("delay", 1);
		ht3.Add("oncomplete", "startCameraOldAnim");
		ht3.Add("oncompletetarget", this.gameObject);
		
		
	}
	
	// Use this for initialization
	void Start () {
	
		// The fade is made fully opaque at once. ht0 waits 2 s, calls setCameraUp and fades to
		// clear over 1 s. The logo starts moving at 3 s and arrives at 4.5 s. Next the camera
		// tweens begin after a further 1 s delay, so the 2 s rotation ends at about 7.5 s.
		iTween.CameraFadeAdd();
		iTween.CameraFadeTo(1f, 0f);
		iTween.CameraFadeTo(ht0);
	
		iTween.MoveTo(logoObject.gameObject, ht1);
		
	
	}
	
	void setCameraUp() {
	
		transform.position = startPos;
		transform.rotation = Quaternion.Euler(startRot);
	
	}
	
	void startCameraAnimDown() {
		iTween.MoveTo(this.gameObject, ht2);
		iTween.RotateTo(this.gameObject, ht3);
	}
	

	void startCameraOldAnim() {
	
		Destroy(logoObject.gameObject);
	
		initPos = this.transform.position;
		initRot = this.transform.rotation;
		
		
		// lookAtTransform must be assigned by now. Seeding currentTargetDirection with the present
		// offset keeps the camera still until the first new offset is picked.
		targetPos = lookAtTransform.position;
		
		
		initVect = initPos - targetPos;
		currentTargetDirection = initVect;
	
		animationPart = 2;
	}
	
	void removeFade() {
	
		iTween.CameraFadeDestroy();
	}
	
	
	// Update is called once per frame
	void Update () {
	
		if (animationPart == 2) {
			playAnimationPart2();
		}
	}
	
	/// <summary>
	/// Once every changeTimeout seconds it picks a new orbit offset. It aims at the target, orbits
	/// by yp degrees about world up and by xp degrees about world right, records the resulting
	/// offset, then restores the real pose. Each frame it slerps the actual offset toward that goal
	/// and looks at the target again.
	/// </summary>
	void playAnimationPart2() {
	
		timeFromChange += Time.deltaTime;
		
		// Easing 10% of the gap per frame lets the camera drift smoothly when lookAtTransform is
		// swapped to a shot option.
		targetPos = Vector3.Lerp(targetPos, lookAtTransform.position, 0.1f);

		if (timeFromChange >= changeTimeout) {
			timeFromChange = 0;
		
			
			// With a range of 6, xp falls between -0.6 and 5.4 degrees and yp between -3 and 3.
			float xp = (Random.value - 0.1f) * xran;
			float yp = (Random.value - 0.5f) * yran;
			float zp = (Random.value - 0.5f) * zran;
			Vector3 currPos = this.transform.position;
			Quaternion currentRot = this.transform.rotation;
			
			this.transform.LookAt(targetPos);
			this.transform.RotateAround(targetPos, Vector3.up, yp);
			this.transform.RotateAround(targetPos, Vector3.right, xp);

			currentTargetDirection = this.transform.position - targetPos;
			
			this.transform.position = currPos;
			this.transform.rotation = currentRot;
			
		}
		
		Vector3 dirvect = this.transform.position - targetPos;
		
		// Vector Slerp blends length as well as direction, so the distance to the target also
		// eases. At cameraSpeed 5 and 60 fps the factor is about 0.083 per frame.
		Vector3 nextDirection = Vector3.Slerp(dirvect, currentTargetDirection, Time.deltaTime * cameraSpeed);
		
		this.transform.position = targetPos + nextDirection;
		this.transform.LookAt(targetPos);
		
	}
}

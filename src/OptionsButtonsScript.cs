using UnityEngine;

public class OptionsButtonsScript : MonoBehaviour {

	bool moving;
	Vector3 destPos;
	public float buttonsSpeed = 3f;
	public float timeout = 5f;
		
	// Use this for initialization
	void Start () {
	
		destPos = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () {
	
		// After timeout seconds or the first click, the buttons slide toward the world origin. The
		// Lerp factor buttonsSpeed * deltaTime only approaches the target and never lands on it
		// exactly.
		if (moving) {
			transform.position = Vector3.Lerp(transform.position, destPos, buttonsSpeed * Time.deltaTime);
		}
		else if (Time.timeSinceLevelLoad > timeout || Input.GetMouseButtonDown(0)) {
			moving = true;
		}
	}
}

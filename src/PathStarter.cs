using UnityEngine;

public class PathStarter : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Only a direct child named PathObjectMoving is started; without one nothing happens.
	/// </summary>
	public void startPathMove(){
		Transform pathObjectMovingChild = transform.Find("PathObjectMoving");
		
		if (pathObjectMovingChild != null) {
			Debug.Log("Starting child...");
			VehicleMoveScript pathMovingScript = pathObjectMovingChild.GetComponent<VehicleMoveScript>();
			
			pathMovingScript.forceStart();
		}
	}
	
	
}

/*
 * Moves a point along an ordered chain of waypoints taken from the children of waypointContainer
 * and hands back position and facing for another component to apply. The script's own transform is
 * only borrowed for LookAt and then restored. InitWaypointsAndStartRotPos must run first to fill
 * the list and select the first segment. Each UpdatePositionAndRotation call advances along the
 * current segment by a step, rolls over into the next one, and returns false once the last
 * waypoint is reached.
 */
using UnityEngine;
using System.Collections;

public class PathScript : MonoBehaviour {
	
	public GameObject waypointContainer;
	
	private Transform currentBeginWaypoint;
	private Transform currentEndWaypoint;
	private int currentDestPointIndex;
	
	private float rotationSpeed = 3.0F;
	
	/// <summary>
	/// Distance covered on the current segment; currentDistance holds that segment's length.
	/// </summary>
	private float startCurrentPartLength;
	private float currentDistance;
	
	private ArrayList waypoints = new ArrayList();



	private Vector3 currentPosition = Vector3.zero;
	private Quaternion currentRotation = Quaternion.identity;
	
	// Use this for initialization
	void Start () {
	}
	
	public void InitWaypointsAndStartRotPos(){
		
		InitWaypoints ();
		SetNextWaypoint ();
		currentPosition = currentBeginWaypoint.position;
		SetCurrentRotation ();
	}
	
	public Vector3 GetCurrentPosition(){
		return currentPosition;
	}
	
	public Quaternion GetCurrentRotation(){
		return currentRotation;
	}
	
	public void SetCurrentRotation(){

		Quaternion currentRot = transform.rotation;
		Vector3 currPos = transform.position;

		transform.position = this.currentPosition;
		transform.LookAt(this.currentEndWaypoint.position);
		this.currentRotation = this.transform.rotation;

		transform.position = currPos;
		transform.rotation = currentRot;
		
	}
	
	public bool UpdatePositionAndRotation(out Vector3 calculatedPos, out Quaternion calculatedRot, float stepLength){
		
		calculatedPos = this.currentPosition;
		calculatedRot = this.currentRotation;
		
		this.startCurrentPartLength += stepLength;
		if (startCurrentPartLength >= currentDistance) {
			
			// we should move to next waypoint
			Debug.Log ("Setting next point");
			// The overshoot carries into the next segment, e.g. at 9.5 on a 10-unit segment a step
			// of 1 leaves 0.5 on the next.
			this.startCurrentPartLength = this.startCurrentPartLength - this.currentDistance;
			
			if (!SetNextWaypoint ()) {
				// Past the last waypoint the distance is pinned to the segment end and the outputs
				// keep the previous values.
				startCurrentPartLength = currentDistance;
				return false;				
			}
		}
		
		float fracComplete = startCurrentPartLength / currentDistance;
		
		this.currentPosition = Vector3.Lerp (this.currentBeginWaypoint.position, this.currentEndWaypoint.position, fracComplete);
		
		Quaternion currentRot = transform.rotation;
		Vector3 currPos = transform.position;
		transform.position = this.currentPosition;
		transform.LookAt(this.currentEndWaypoint.position);
		
		// Facing turns toward the segment end by a fraction of deltaTime times rotationSpeed per
		// call instead of snapping.
		this.currentRotation = Quaternion.Lerp (this.currentRotation, transform.rotation, Time.deltaTime * this.rotationSpeed);
		transform.position = currPos;
		transform.rotation = currentRot;



		calculatedPos = this.currentPosition;
		calculatedRot = this.currentRotation;
		return true;
	}
	
	public void RestartPath(){
		this.currentDestPointIndex = 0;
		this.startCurrentPartLength = 0.0f;
		this.currentDistance = 0.0f;
		
		SetNextWaypoint ();

		this.currentPosition = currentBeginWaypoint.position;
		SetCurrentRotation ();
	}
	
	private void InitWaypoints () {
		if (this.waypointContainer == null) {
			return;
		}
		// The result includes the container itself, which is skipped, and nested descendants, all
		// in hierarchy order, which becomes the path order.
		Transform[] potentialWaypoints = this.waypointContainer.GetComponentsInChildren<Transform>();
		foreach(Transform potentialWaypoint in potentialWaypoints){
			if(potentialWaypoint != this.waypointContainer.transform){
				this.waypoints.Add(potentialWaypoint);
			}
		}
	}
	
	/// <summary>
	/// Segment runs from waypoint index to index plus one; with 3 waypoints calls succeed from
	/// indices 0 and 1 and then return false with nothing changed.
	/// </summary>
	public bool SetNextWaypoint(){
		
		if (currentDestPointIndex < waypoints.Count - 1) {
			this.currentBeginWaypoint = (Transform)waypoints [currentDestPointIndex];
			currentDestPointIndex++;
			this.currentEndWaypoint = (Transform)waypoints[currentDestPointIndex];
			
			this.currentDistance = Vector3.Distance(this.currentBeginWaypoint.position, this.currentEndWaypoint.position);
			return true;
		}
		return false;
	}

	
}

/*
 * Moves this object along a path from a PathScript on the same object, once it has been started.
 * It starts when the "First Person Controller" comes closer than startingDistance, at once if that
 * object is not found, or through forceStart. Each frame it advances by moveForwardSpeed times the
 * frame time. When the path reports its end, the vehicle stops for good and unpacks the team: each
 * transform in teamPacked is shifted vertically by unpackYModifier and then starts searching or
 * path movement.
 */
using UnityEngine;

public class VehicleMoveScript : MonoBehaviour
{
    public float moveForwardSpeed = 3;
    private PathScript pathScript;
    public bool started;
    public bool autoStart = true;

    public Transform startingTransform;
    public float startingDistance = 50;

    public Transform[] teamPacked;
    public float unpackYModifier = -1;

    void Start()
    {
    	//dodanie rigidbody dla kolizji
    	transform.gameObject.AddComponent("Rigidbody");
        // Kinematic, so physics never pushes the vehicle and only this script moves it.
        transform.gameObject.rigidbody.isKinematic = true;
        pathScript = GetComponent<PathScript>();
        if (pathScript != null)
        {
            // The path must be initialised before its current position and rotation can be read
            // for the starting pose.
            pathScript.InitWaypointsAndStartRotPos();
            transform.position = pathScript.GetCurrentPosition();
            transform.rotation = pathScript.GetCurrentRotation();
        }

        GameObject go = GameObject.Find("First Person Controller");
        if (go != null)
        {
            startingTransform = go.transform;
        }
    }

	// Update is called once per frame
	void Update () {
		if (started && !ended) {
			moveVehicle ();
		}
		// This runs after the move check, so a vehicle started in this frame first moves in the
		// next frame.
		checkStarting ();
	}

    public void stopMove()
    {
        ended = true;
    }

    private void checkStarting()
    {
        if (!started && autoStart)
        {
            if (startingTransform != null)
            {
                float dist = Vector3.Distance(transform.position, startingTransform.position);
                // For example, with startingDistance 50 a player 49.9 units away starts the
                // vehicle, and one at exactly 50 does not.
                if (dist < startingDistance)
                {
                    Debug.Log("Starting vehicle!!!");
                    started = true;
                    //sound
                    GameManagerScript gms = GameObject.Find("GameManager").GetComponent<GameManagerScript>();
                    if (audio != null && gms.shouldMusicSound())
                    {
                        audio.Play();
                    }
                }
            }
            else
            {
                // With no target to measure against, the vehicle starts on the first frame.
                started = true;
            }
        }
    }

    public void forceStart()
    {
        started = true;
    }

    /// <summary>
    /// Once true, set by stopMove or at the path's end, nothing here resets it, so the vehicle
    /// never moves again.
    /// </summary>
    private bool ended;
    private void moveVehicle()
    {
        Vector3 pos = Vector3.zero;
        Quaternion rot = Quaternion.identity;
        // At speed 3 and a frame time of 0.02 s, this asks for 0.06 units of travel.
        bool cont = pathScript.UpdatePositionAndRotation(out pos, out rot, moveForwardSpeed * Time.deltaTime);

        if (cont)
        {
            transform.position = pos;
            transform.rotation = rot;
        }
        else
        {
        	//end of path
            ended = true;

            //wypakuj misiaczki
            unpack();
        }
    }

    private void unpack()
    {
        Debug.Log("Unpacking!!!");
        if (teamPacked != null)
        {
            for (int i = 0; i < teamPacked.Length; i++)
            {
                // With the default of -1, a member at y 10 drops to y 9.
                teamPacked[i].position = new Vector3(teamPacked[i].position.x, teamPacked[i].position.y + unpackYModifier, teamPacked[i].position.z);
                // A DemoSeeker takes precedence, and PathStarter is tried only when there is none.
                DemoSeeker ds = teamPacked[i].GetComponent<DemoSeeker>();
                if (ds != null)
                {
                    ds.startSearchingAfterTime();
                }
                else
                {
                    PathStarter ps = teamPacked[i].GetComponent<PathStarter>();
                    if (ps != null)
                    {
                        ps.startPathMove();
                    }
                }
            }
        }
    }
}

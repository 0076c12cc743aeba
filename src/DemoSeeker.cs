using UnityEngine;
using System.Collections;

/// <summary>
/// A zombie dropped by a vehicle. After searchDelay it walks toward the player's ZombieTarget,
/// facing it; once it reaches the player its destination is fixed there.
/// </summary>
public class DemoSeeker : MonoBehaviour {

	public float searchDelay = 1f;
	public float walkSpeed = 2f;

	private Transform m_Target;
	private bool searching;
	private bool destinationFixed;
	private Vector3 destLocation;

	// Use this for initialization
	void Start () {
		m_Target = GameObject.Find("First Person Controller/ZombieTarget").transform;
	}

	public void startSearchingAfterTime() {
		StartCoroutine(startSearching());
	}

	IEnumerator startSearching() {
		yield return new WaitForSeconds(searchDelay);
		Debug.Log("Zombie searching");
		searching = true;

		Transform firstZombie = transform.Find("FirstZombie");
		if (firstZombie != null) {
			MonsterAttributes monsterAttributes = firstZombie.GetComponent<MonsterAttributes>();
			if (monsterAttributes != null) {
				monsterAttributes.startAnimation();
			}
		}
	}

	public void setDestLocation() {
		destLocation = m_Target.position;
		destinationFixed = true;
	}

	// Update is called once per frame
	void Update () {
		if (!searching) {
			return;
		}

		Vector3 dest = destinationFixed ? destLocation : m_Target.position;
		dest.y = transform.position.y;

		Vector3 step = dest - transform.position;
		if (step.magnitude > walkSpeed * Time.deltaTime) {
			step = step.normalized * walkSpeed * Time.deltaTime;
		}
		transform.LookAt(dest);
		transform.position += step;
	}
}

/*
 * Keeps the FirstZombie child still until the ZombieTarget under First Person Controller comes
 * within startDistance, then starts its animation once through MonsterAttributes.
 */
using UnityEngine;

public class StaticZombieAnimationStarter : MonoBehaviour {
	
	private Transform m_Target;

	private Transform firstZombie;
	
	private bool animationStarted = false;

	public float startDistance = 35f;

	// Use this for initialization
	void Start () {

		m_Target = GameObject.Find("First Person Controller/ZombieTarget").transform;
		this.firstZombie = transform.Find ("FirstZombie");
	}
	
	// Update is called once per frame
	void Update () {
		if (!this.animationStarted && this.firstZombie != null) {
			float distance = Vector3.Distance (this.firstZombie.position, this.m_Target.position);
			if(distance < this.startDistance){
				// Set before the lookup so a child without MonsterAttributes is not checked again
				// every frame.
				this.animationStarted = true;
				MonsterAttributes monsterAttributes = this.firstZombie.GetComponent<MonsterAttributes>();
				if (monsterAttributes != null) {
					monsterAttributes.startAnimation();
				}
			}
		}
	}
	
}

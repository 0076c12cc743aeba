/*
 * When the player's collider enters this trigger, marks the player as finishing and passes the
 * result, with the TrofeumData of the sibling named Character, to the play-mode GUI.
 */
using UnityEngine;

public class TrofeumColliderScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other) {
		
		GameObject gobj = other.gameObject;
		if (gobj.tag == "PlayerCollider") {
			
			MainPlayerScript moveScript = GameObject.Find("First Person Controller").GetComponent<MainPlayerScript>(); 
			
			// The flag returned here is handed unchanged to the GUI.
			bool fin = moveScript.setFinishing(true);
			

			GUIPlaymodeScript guiPlaymodeScript = GameObject.Find("First Person Controller").GetComponent<GUIPlaymodeScript>();
			
			TrofeumData td = transform.parent.Find("Character").GetComponent<TrofeumData>();
			guiPlaymodeScript.setFinishing(td, fin);
		}
		
	}
	
}

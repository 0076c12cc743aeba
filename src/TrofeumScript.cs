/*
 * Swaps the placeholder child named "Character" for a prefab from characterLevelPrafabs picked by
 * the game manager's rescue index. The new instance is named "Character", takes the placeholder's
 * position, rotation and local scale, and is parented under this object.
 */
using UnityEngine;

public class TrofeumScript : MonoBehaviour {

	public Transform[] characterLevelPrafabs;

	// Use this for initialization
	void Start () {
		Transform characterPlaceholder = transform.Find("Character");
		Vector3 pos = characterPlaceholder.position;
		Quaternion rotation = characterPlaceholder.rotation;
		Vector3 scale = characterPlaceholder.localScale;
		Destroy(characterPlaceholder.gameObject);

		GameManagerScript gms = GameObject.Find("GameManager").GetComponent<GameManagerScript>();
		int characterIndex = gms.getRescueBoyOrGirl();
		// The index from getRescueBoyOrGirl must fall inside characterLevelPrafabs, or the array
		// access throws.
		Transform characterLevel = Instantiate(characterLevelPrafabs[characterIndex]) as Transform;
		characterLevel.name = "Character";
		characterLevel.position = pos;
		characterLevel.rotation = rotation;
		characterLevel.localScale = scale;
		characterLevel.parent = transform;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

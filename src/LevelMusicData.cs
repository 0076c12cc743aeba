/*
 * Pairs an audio clip with a level id, set in the inspector.
 */
using UnityEngine;

public class LevelMusicData : MonoBehaviour {

	public AudioClip clip;
	public int levelId;
	
}

/*
 * Holds the level index LetterShootScript loads when this option is shot.
 */
using UnityEngine;

public class IntroOptionScript : MonoBehaviour {

	public int levelIndex = 1;
}

/*
 * Inspector-set data for one Trofeum: id, texts, experience and money values and GUI images, read
 * by TrofeumColliderScript when the player reaches it.
 */
using UnityEngine;

	public class TrofeumData : MonoBehaviour {
		
		public int id = 0;
		public string description;
		public int experiencePoints = 0;
		public int money = 0;
		
		public string trophieName;
		
		public Texture trophieGUITextture = null;
		public Texture trophieGUIFinalImage = null;
		
		public string trofeumGUIDescription;
	}

using UnityEngine;

public class ZnajdzkaDataScript : MonoBehaviour {

	/// <summary>
	/// Each field changes one part of the player's state when the pickup is collected.
	/// </summary>
	public int energyModifier; //0 - bez zmian
	public int weaponIndexModifier = -1; //-1 = bez zmian
	public int weaponBulletsModifier; //liczba nowych pociskow do broni, 0 - bez zmian
	public int moneyModifier; //0 - bez zmian

}

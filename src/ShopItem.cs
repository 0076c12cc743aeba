/*
 * A Weapon built from only an id and a name, its other base arguments zero, that can open
 * targetUrl.
 */
using UnityEngine;


public class ShopItem : Weapon {

	public ShopItem(int id, string nameW): base(id, 0, nameW, 0, 0){}

	public string targetUrl;

	public void openDestinationUrl() {
		Application.OpenURL(this.targetUrl);
	}
}

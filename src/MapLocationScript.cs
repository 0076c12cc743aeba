/*
 * Draws one clickable location on a GUI map. Its screen rectangle is computed on the first render
 * call and cached, so later changes to map size are ignored. Its alpha depends on state: state 1
 * fades from 0.5 to 1 at 2 per second, reaching state 2 in 0.25 s. State 3 also overlays the
 * visited texture.
 */
using UnityEngine;

public class MapLocationScript : MonoBehaviour {
	
	public Texture locationTexture;
	
	public float heightPercentage;
	public float widthPercentage;
	
	public float xPercentage;
	public float yPercentage;
	
	public int destinationLevelNumber;
	
	
	public int state; // 1 - new selected, 2 - normal map, 3 - selected for game
	
	public bool drawTexture = true;
	
	float currentAlpha;
	
	Rect destRect = new Rect(0, 0, 0, 0);
	
	float alphaNormal = 1.0f;
	float alphaFaded = 0.5f;
	float fadeSpeed = 2.0f;
	
	
	public string locationName;
	public string description;
	public Texture locationPhoto;
	public int requiredLevel;
	
	Color normalAlpha = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	
	public int linkType = 0;
	
	public void Start() {
		setState(state);
	}

	public void setState(int st) {
		state = st;

		if (state == 2 || state == 3) {
			currentAlpha = alphaNormal;
		} else {
			currentAlpha = alphaFaded;
		}
	}


	public int getState() {
		return state;
	}
	
	/// <summary>
	/// With xPercentage 0.25, mapWidth 800 and deltaPos.x 10, x is 210. Size is the texture size
	/// times the scale factors.
	/// </summary>
	void initDestRect(int mapWidth, int mapHeight, Vector2 deltaPos, float wScale, float hScale) {
		
		float xp = xPercentage * mapWidth + deltaPos.x;
		float yp = yPercentage * mapHeight + deltaPos.y;
		
		float width = wScale * locationTexture.width;
		float height = hScale * locationTexture.height;
		
		destRect = new Rect(xp, yp, width, height);
		
	}
	
	public void renderLocation(int mapWidth, int mapHeight, Vector2 deltaPos, float wScale, float hScale, Texture visitedTxt) {
		
		if (destRect.width == 0) {
			initDestRect(mapWidth, mapHeight, deltaPos, wScale, hScale);
		}

		if (drawTexture) {
			GUI.color = getColor();
			
			GUI.DrawTexture(destRect, locationTexture, ScaleMode.StretchToFill, true);
			
			// Restores full white so later GUI draws are not tinted.
			GUI.color = normalAlpha;
		}

		if (state == 3) {
			GUI.DrawTexture(destRect, visitedTxt, ScaleMode.StretchToFill, true);
		}
		
	}
	
	
	Color getColor() {
		
		
		if (state == 1) { // fade in
			currentAlpha += Time.deltaTime * fadeSpeed;
			
			if (currentAlpha >= alphaNormal) {
				currentAlpha = alphaNormal;
				state = 2;
			}
			
		}

		Color alpha = new Color(1, 1, 1, currentAlpha);
		
		return alpha;
	}
	
	/// <summary>
	/// Bounds are half-open: the left and top edges count as inside, the right and bottom edges do
	/// not.
	/// </summary>
	public bool checkClicked(float posx, float posy) {
		
		if (posx >= destRect.x && posx < destRect.x + destRect.width &&
			posy >= destRect.y && posy < destRect.y + destRect.height) {
			
			return true;
			
		}
		
		
		
		return false;
	}
	
}

using UnityEngine;

public class Weapon : MonoBehaviour {

	public int id;
	private int remainingBullets;
	public int initBulletsNumber;
	public int price; //cena za ile machiny dostaniemy dana bron (1 bron = 1 pociski lub 1 rakieta)
	public int priceFor10Bullets = 10; //cena za 10 pociskow bronii
	public string weaponName;
	public float force; //jak mocno pociski trafiaja w minki
	public float ymodifier; //modyfiacja y dla miejsca startu pocisku z danej broni
	public float hitPoints; //jak zniswzcza minke - na razie jak pociski sie zuzyja to kaplica
	public Texture2D guiWeaponTexture; //tekstura ikonki dla gui
	public string description = string.Empty; //opis broni
	public AudioClip shotCLip;
	
	public float shotTimeout; //jak czesto mozna wystrzeliwac dany pocisk
	private float timeLastS; //timestamp wystrzelu broni
	
	public GameObject explosionPrefab; //prefab explozji wystrzeliwany po trafieniu pocisku w cel
	public float explosionEmitTime = 3; //na tyle czasu emitujemy partikle explozji

	private float shotsTime;

    public bool missle;
    public Transform misslePrefab;

	public Weapon(int id, int price, string nameWeap, float force, float ymod){
		this.id = id;
		this.price = price;
		weaponName = nameWeap;
		// Runs before inspector values are applied, so bullets are really set by
		// updateRemainingBullets.
		remainingBullets = initBulletsNumber;
		this.force = force;
		ymodifier = ymod;
	}
	
	// Use this for initialization
	void Start () {
	
	}

    public bool hasMissle()
    {
        return missle;
    }

	public void updateRemainingBullets(){
		remainingBullets = initBulletsNumber;
		// -1 makes the next timed canShoot pass as long as shotTimeout is at most the time since
		// level load plus one.
		timeLastS = -1;
	}

	public float getTimeout(){
		return shotTimeout;
	}

	public void resetTimeout(){
		// With zero, a timed shot is refused until shotTimeout seconds after level load.
		timeLastS = 0;
	}

	public float getForce(){
		return force;
	}

	public float getYModifier(){
		return ymodifier;
	}

	public void addBullets(int num){
		remainingBullets += num;
	}

	public void setBullets(int num){
		remainingBullets = num;
	}

	public int getRemainingBullets(){
		return remainingBullets;
	}

	public bool canShoot(bool checkTimeout){
		float actTime = Time.timeSinceLevelLoad;
		if(checkTimeout){
			float dif = actTime - timeLastS;
			// Shots closer together than shotTimeout seconds are refused.
			if(dif < shotTimeout){
				return false;
			} //else timeout
		}
		
		// -1 bullets means unlimited; shoot never decrements it.
		return (remainingBullets == -1 || remainingBullets > 0);
	}

	public bool shoot(){
		timeLastS = Time.timeSinceLevelLoad;
		// Records the shot time even when no bullets are left, and reports whether another shot is
		// possible ammunition-wise.
		if(remainingBullets > 0){
			remainingBullets--;
		}
		
		return canShoot(false);
	}
	
	public int getId(){
		return id;
	}

	public void emitExplosion(Vector3 pointHit){
		if(explosionPrefab != null){
			GameObject explosionObject = Instantiate(explosionPrefab, pointHit, Quaternion.identity) as GameObject;
			ParticleEmitter emitter = explosionObject.transform.particleEmitter;
			// The explosion object is removed after explosionEmitTime seconds, 3 by default.
			Destroy(explosionObject, explosionEmitTime);
		}
	}
}

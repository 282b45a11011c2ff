/*
 * Drives one powerup object whose behavior is chosen by PowerupType: 0 shield, 1 aura, 2
 * projectile, 3 freeze, 4 time slow. Start caches the manager, UI, player and sprite renderer,
 * then UpdatePowerLevels reads this type's level from Game_Manager, sets the level-dependent stats
 * and deactivates the object. Each frame while the player's PowerupActivated is set and the game
 * is not paused, PowerupEffects applies the type's effect. Shield and aura lose durability on
 * collisions, and when it runs out they set the player's flags to end the powerup. Time slow
 * changes the global Time.timeScale until RevertTimeSpeed sets it back to 1.
 */
using UnityEngine;

public class Powerup_Behavior : MonoBehaviour {

	// Stats
	public int PowerupType;
	public int CurrentDurability;
	public float TimeSlow;
	public float ShortHandSpeed;
	public Sprite[] PowerupSprite;
	public Animation[] PlayerAnimation;
	public Transform Enemies;
	// Adjust core color to blue
	public GameObject BlueCore;
	public GameObject YellowCore;
	public GameObject BlueExplosion;
	public GameObject YellowExplosion;
	public Color Blue;
	public Color Yellow;
	// Projectile
	public GameObject Bullet;
	public Transform[] BulletSpawn;
	// Script access
	public int PowerupLevel{ get; set; }
	public int Durability { get; set; }
	private Player_Behavior player { get; set; }
	public int StartingDurability{ get; set; }
	public SpriteRenderer spriteRenderer{ get; set; }
	private Transform shortHand{ get; set; }
	private float projectileTimer{ get; set; }
	public float rateOfFire{ get; set; }
	private Game_Manager gameManager { get; set; }
	private Game_UI gameUI { get; set; }

	// Use this for initialization
	void Start () {
		gameManager = GameObject.FindWithTag ("Game Manager").GetComponent<Game_Manager> ();
		gameUI = GameObject.FindWithTag ("Game UI").GetComponent<Game_UI> ();
		player = GameObject.FindWithTag ("Player").GetComponent<Player_Behavior> ();
		spriteRenderer = this.GetComponent<SpriteRenderer> ();
		UpdatePowerLevels ();
	}
	// Update stats based on powerup type
	public void UpdatePowerLevels(){
		// Indexed by PowerupType; the level switches below handle levels 1 to 5, and any other
		// level leaves the earlier values in place.
		PowerupLevel = gameManager.PowerupLevel [PowerupType];
		switch (PowerupType) {
		case 0:	// Shield
			DeterminePowerupDurability ();
			break;
		case 1:	// Aura
			DeterminePowerupDurability ();
			break;
		case 2:	// Projectile
			// Starting at 1 makes level 1, with a rate of 1, fire on the first active frame;
			// higher levels have smaller rates and also fire at once.
			projectileTimer = 1;
			switch (PowerupLevel) {
			case 1:
				rateOfFire = 1;
				break;
			case 2:
				rateOfFire = 0.85f;
				break;
			case 3:
				rateOfFire = 0.7f;
				break;
			case 4:
				rateOfFire = 0.55f;
				break;
			case 5:
				rateOfFire = 0.4f;
				break;
			}
			break;
		case 3:	// Freeze
			break;
		case 4:	// Time Slow
			shortHand = transform.FindChild ("Short Hand");
			break;
		}
		// Stays inactive after setup until other code enables it.
		gameObject.SetActive (false);
	}
	// Update is called once per frame
	void Update () {
		// Both conditions are needed, so nothing rotates, fires or freezes while paused or while
		// the powerup is off.
		if (player.PowerupActivated && !gameUI.PauseGame) {
			PowerupEffects ();
		}
	}
	// Change durability on contact with any objects
	void OnCollisionEnter2D(Collision2D hit) {
		// Hits on objects tagged "Core" cost nothing, and only types 0 and 1 react to collisions
		// at all.
		if (!hit.collider.CompareTag ("Core")) {
			switch (PowerupType) {
			case 0:
				CurrentDurability--;
				if (CurrentDurability < 1) {
					player.PowerupActivated = false;
					player.PowerupDeactivated = true;
					CurrentDurability = StartingDurability;
					// Example at level 5: StartingDurability 3, so hits take CurrentDurability 3
					// to 2 to 1, showing sprites 2, 1 and 0; the next hit drops it to 0, ends the
					// powerup and resets to 3.
					spriteRenderer.sprite = PowerupSprite [CurrentDurability - 1];
				} else {
					spriteRenderer.sprite = PowerupSprite [CurrentDurability - 1];
				}
				break;
			case 1:
				Ball_Behavior Ball = hit.collider.GetComponent<Ball_Behavior>();		
				// The aura also destroys any Ball_Behavior it touches before losing durability.
				if (Ball)
					Ball.DestroyEnemy ();
				CurrentDurability--;
				if (CurrentDurability < 1) {
					player.PowerupActivated = false;
					player.PowerupDeactivated = true;
					CurrentDurability = StartingDurability;				
					spriteRenderer.sprite = PowerupSprite [CurrentDurability - 1];
				} else {
					spriteRenderer.sprite = PowerupSprite [CurrentDurability - 1];
				}
				break;
			}
		}
	}
	// Based on power level
	void DeterminePowerupDurability(){
		switch (PowerupLevel) {
		case 1:
			Durability = 3;
			// Durability is set but the hit counting uses only StartingDurability and
			// CurrentDurability.
			StartingDurability = 1;
			break;
		case 2:
			Durability = 4;
			StartingDurability = 1;
			break;
		case 3:
			Durability = 5;
			StartingDurability = 1;
			break;
		case 4:
			Durability = 5;
			StartingDurability = 1;
			break;
		case 5:
			Durability = 5;
			StartingDurability = 3;
			break;
		}
		CurrentDurability = StartingDurability;
		// PowerupSprite must hold at least StartingDurability sprites, because the index is
		// StartingDurability minus 1.
		spriteRenderer.sprite = PowerupSprite [StartingDurability - 1];
	}
	// Powerup Effects Per Type & Level
	void PowerupEffects(){
		switch (PowerupType) {
		case 0: // Shield
			// Rotate here is per frame and not scaled by time, so it is skipped when timeScale is
			// 0 to keep the object still while time is stopped.
			if (!Time.timeScale.Equals (0f)) {
				transform.Rotate (0, 0, 1);
			}
			break;
		case 1: // Aura
			if (!Time.timeScale.Equals (0f)) {
				transform.Rotate (0, 0, 1);
			}
			break;
		case 2: // Projectile
			if (!Time.timeScale.Equals (0f)) {
				transform.Rotate (0, 0, 1.5f);
			}
			if (projectileTimer >= rateOfFire) {
				projectileTimer = 0;
				foreach (Transform temp in BulletSpawn) {
					GameObject bullet = Instantiate (Bullet, temp.position, temp.rotation);
					bullet.name = "Bullet";
				}
			} else {
				// Uses scaled deltaTime, so a slowed timeScale also slows the rate of fire.
				projectileTimer += Time.deltaTime;
			}
			break;
		case 3: // Freeze
			if (!Time.timeScale.Equals (0f)) {
				transform.Rotate (0, 0, 5);
			}
			// Stop movement of enemies & change color of all enemies to blue
			foreach (Transform enemy in Enemies) {
				// Level 1 only stops enemies; levels 2 and 3 also turn each enemy into type 0 or
				// type 3 and then shrink it.
				if (PowerupLevel.Equals (1)) {
					Rigidbody2D rb2d = enemy.GetComponent<Rigidbody2D> ();
					rb2d.velocity = Vector3.zero;
				} else if (PowerupLevel.Equals (2)) {
					Ball_Behavior Ball = enemy.GetComponent<Ball_Behavior> ();
					Rigidbody2D rb2d = enemy.GetComponent<Rigidbody2D> ();
					rb2d.velocity = Vector3.zero;
					// Change enemy type
					if (Ball.EnemyType.Equals (0)) {
						// Lerp with deltaTime times 2 eases the scale toward 0.15 a little each
						// frame; an enemy turned blue in one frame takes this shrink branch from
						// the next frame on.
						enemy.localScale = Vector3.Lerp(enemy.localScale, new Vector3(0.15f,0.15f,1),Time.deltaTime*2);
					} else {
						Ball.Core = BlueCore;
						Ball.Explosion = BlueExplosion;
						Ball.Speed = 2;
						rb2d.mass = 5;
						Ball.EnemyType = 0;
						Transform ballCore = Ball.transform.FindChild ("Core");
						ballCore.GetComponent<SpriteRenderer> ().color = Blue;
						// Relies on the enemy's child order: child 1 is hidden and child 2, or the
						// last child at level 3, is shown.
						Ball.transform.GetChild (1).gameObject.SetActive (false);
						Ball.transform.GetChild (2).gameObject.SetActive (true);
					}
				} else if (PowerupLevel.Equals (3)) {
					Ball_Behavior Ball = enemy.GetComponent<Ball_Behavior> ();
					Rigidbody2D rb2d = enemy.GetComponent<Rigidbody2D> ();
					rb2d.velocity = Vector3.zero;
					// Change enemy type
					if (Ball.EnemyType.Equals (3)) {
						enemy.localScale = Vector3.Lerp(enemy.localScale, new Vector3(0.15f,0.15f,1),Time.deltaTime*2);
					} else {
						Ball.Core = YellowCore;					
						Ball.Explosion = YellowExplosion;
						Ball.Speed = 1;
						rb2d.mass = 5;
						Ball.EnemyType = 3;
						Transform ballCore = Ball.transform.FindChild ("Core");
						ballCore.GetComponent<SpriteRenderer> ().color = Yellow;
						Ball.transform.GetChild (1).gameObject.SetActive (false);
						Ball.transform.GetChild (Ball.transform.childCount - 1).gameObject.SetActive (true);
					}
				}
			}
			break;
		case 4: // Time Slow
			transform.Rotate (0, 0, -10);
			shortHand.Rotate (0, 0, ShortHandSpeed);
			// Set again every frame while the effect runs; speeds go back to 1 only through
			// RevertTimeSpeed.
			Time.timeScale = TimeSlow;
			if (!Time.timeScale.Equals (1)) {
				// Only the first animation's speed is checked, as a sign that all of them still
				// need doubling.
				if (PlayerAnimation [0] [PlayerAnimation[0].clip.name].speed.Equals (1)) {
					foreach (Animation temp in PlayerAnimation) {
						temp [temp.clip.name].speed = 2;
					}
				}
			}
			// Reverts once the player's meter is under 2.5% full.
			if (player.PowerupMeterImage.fillAmount < 0.025f) {
				RevertTimeSpeed ();
			}
			break;
		}
	}
	// Time Slow Powerfup
	public void RevertTimeSpeed(){
		Time.timeScale = 1;
		foreach (Animation temp in PlayerAnimation) {
			temp [temp.clip.name].speed = 1;
		}
	}
}

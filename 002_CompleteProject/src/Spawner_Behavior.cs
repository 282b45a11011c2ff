using UnityEngine;

public class Spawner_Behavior : MonoBehaviour {

	public Transform Player, Enemies;
	public GameObject[] Enemy, Explosion;
	float currentTime{ get; set; }
	int enemyType{ get; set; }
	private Game_UI GameUI { get; set; }
	SpriteRenderer core{ get; set; }
	SpriteRenderer line{ get; set; }
	Color currentColor{ get; set; }
	public float StartTime, SpawnInterval;
	public float ExplosionSize, ExplosionSpeed, ExplosionTime, ColorBlinkTimer;
	public float BuildupTime, HardLoopTime;
	public Color Blue, Red, Green, Yellow, Violet, White;

	// Use this for initialization
	void Start () {
		currentTime = StartTime;
		GameUI = GameObject.Find ("Canvas - Game").GetComponent<Game_UI> ();
		core = transform.FindChild ("Core").GetComponent<SpriteRenderer> ();
		line = transform.FindChild ("Line").GetComponent<SpriteRenderer> ();
		currentColor = Blue;
	}
	
	// Update is called once per frame
	void Update () {
		TargetPlayer ();
		SpawnEnemy ();
	}
	// Rotate one wing
	void TargetPlayer(){		
		// Points the spawner's x axis, and therefore the spawn direction, at the player.
		transform.right = Player.position - transform.position;
	}

	// Spawn new enemy
	void SpawnEnemy(){
		// The type is chosen only on a frame where the timer is exactly 0, after a spawn reset.
		// With a nonzero StartTime, the first spawn uses type 0.
		if (currentTime.Equals (0)) {
			// Randomize enemy type based on current time
			if (GameUI.CurrentTime < BuildupTime) {
				enemyType = 0;
				// Change sprite color
				core.color = Blue;	
			} else if (GameUI.CurrentTime < HardLoopTime) {
				RandomizeEnemy (1);
				ChangeCoreColor ();
			} else {
				RandomizeEnemy (2);
				ChangeCoreColor ();
			}
		}
		// Only if game is not paused
		if(!GameUI.PauseGame){
			currentTime += Time.deltaTime;
		}
		// One second before spawn interval have each color blink or flicker
		if (currentTime >= SpawnInterval - 1 && currentTime < SpawnInterval) {
			// ColorBlinkTimer is reused as the running blink timer, so its inspector value only
			// sets the first toggle delay.
			if (ColorBlinkTimer < 0.05f) {
				ColorBlinkTimer += Time.deltaTime;
			} else {
				if (!core.color.Equals (White)) {
					core.color = White;
					line.color = White;
				} else {
					core.color = currentColor;
					line.color = currentColor;
				}
				ColorBlinkTimer = 0;
			}
		} else {
			core.color = currentColor;
			line.color = currentColor;
		}
		// Spawn enermy based on enemy type if interval reached
		if (currentTime >= SpawnInterval) {
			// Spawns 0.7 units ahead along the facing direction. Enemies are parented under
			// Enemies, which the freeze powerup iterates.
			GameObject newEnemy = Instantiate (Enemy [enemyType], transform.position + transform.right * 0.7f, transform.rotation,Enemies);
			newEnemy.name = "Enemy";
			newEnemy.GetComponent<Ball_Behavior> ().EnemyType = enemyType;
			currentTime = 0;
		}
	}
	// Change core and line color based on enemy type
	void ChangeCoreColor(){
		switch (enemyType) {
		case 0:
			core.color = Blue;
			line.color = Blue;
			break;
		case 1:	
			core.color = Red;
			line.color = Red;
			break;
		case 2:	
			core.color = Green;
			line.color = Green;
			break;
		case 3:	
			core.color = Yellow;
			line.color = Yellow;
			break;
		case 4:	
			core.color = Violet;
			line.color = Violet;
			break;
		}
		currentColor = core.color;
	}
	// Randomize enemy type to spawn based on number of enemy type
	void RandomizeEnemy(int enemyTypes){
		// Integer Range excludes 100. Mode 1 gives 40/30/30%; mode 2 gives 30/20/20/15/15% for
		// types 0–4.
		int randomize = Random.Range (0, 100);
		if (enemyTypes.Equals (1)) {
			if (randomize < 40) {
				enemyType = 0;
			} else if (randomize < 70) {
				enemyType = 1;
			} else {
				enemyType = 2;
			}
		} else if (enemyTypes.Equals (2)) {
			if (randomize < 30) {
				enemyType = 0;
			} else if (randomize < 50) {
				enemyType = 1;
			} else if (randomize < 70) {
				enemyType = 2;
			} else if (randomize < 85) {
				enemyType = 3;
			} else {
				enemyType = 4;
			}
		}
	}
}

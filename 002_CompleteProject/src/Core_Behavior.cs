using UnityEngine;

/// <summary>
/// One script serves both collectable cores and destructable obstacles; which fields matter depends
/// on the prefab.
/// </summary>
public class Core_Behavior : MonoBehaviour
{
	public GameObject	Explosion;				//Explosion Effect

	public int			CoreType;				//Core Type
	public int			CoreValue;				//Core's value

	public int			Durability;				//The durability of a core - rocks have 4 durability, bricks	
												//have 5 durability at most.


	public float		Lifetime;				//Ideal lifetime - exclusive to the destructables.


	public float		PowerupDuration;		//The powerup's duration. Exclusive to cores.


	public float		PowerupGlowSize;		//The Player's Glow size - exclusive for the cores.
	


	private Game_UI 	gameUI;





	private float 		timer{ get; set;}		//A timer system, but it's only ideal for destructables.

	private Game_Manager gameManager {get;set;}		//Reference to the Game Manager script.

	private Player_Behavior playerBehavior {get;set;}	//Reference to the Player's Behavior script.

	private GameObject loopingExplosion {get;set;}

	private Animation coinsAnimation {get;set;}


	void Start ()
	{
		gameUI = GameObject.FindWithTag ("Game UI").GetComponent <Game_UI>();	//Finds the Game UI.

		gameManager = GameObject.FindWithTag ("Game Manager").GetComponent<Game_Manager>();
																				//Finds the Game Manager.

		playerBehavior = GameObject.FindWithTag ("Player").GetComponent <Player_Behavior>();
																				//Finds the Player Behavior.

		coinsAnimation = GameObject.FindWithTag ("Coins").GetComponent<Animation>();
																				//Finds the Hud Coins Animation.

		coinsAnimation [coinsAnimation.clip.name].wrapMode = WrapMode.Once;		//Set's the Hud Coins Animation to
																				//'Play Once'

		// While the game is paused at spawn, Start returns here, after the references are found,
		// with no looping effect and no duration bonus.
		if (gameUI.PauseGame == true)											//Returns if the Game UI has been 
			return;																//paused.

		AddLoopingExplosionEffect ();											//Adds the Explosion GameObject.

		// Each upgrade level adds one second to the prefab's duration; a level outside 0 to 5 adds
		// nothing.
		switch (gameManager.DurationLevel [CoreType])							//Switch statement that determines the duration level.
		{
		case 0:
			break;

		case 1:
			PowerupDuration += 1;
			break;

		case 2:
			PowerupDuration += 2;
			break;

		case 3:
			PowerupDuration += 3;
			break;

		case 4:
			PowerupDuration += 4;
			break;

		case 5:
			PowerupDuration += 5;
			break;

		}

	}

	void Update ()
	{	

		// Runs for cores too, so a core with Lifetime 0 is destroyed on its first frame.
		UpdateLifeTime ();														//This only applies to destructables they use this function.

	}

	//Method 1///////////////////////////////////////////////////////////////////////
	//Exclusive to destructables
	void AddLoopingExplosionEffect ()										//This method instantiates the Explosion effect, 
	{																		//set to 'Loop'.
		
		loopingExplosion = Instantiate (Explosion, transform.position, transform.rotation);

		loopingExplosion.GetComponent<Animation>() [Explosion.name].wrapMode = WrapMode.Loop;
																				//Set's the explosion effect animation to 'Loop'
	
	}	//AddLoopingExplosionEffect

	//Method 2///////////////////////////////////////////////////////////////////////
	//Exclusive to destructables
	void UpdateLifeTime ()													//This updates the Game Object's life time
	{																		//by using a timer base system.

		if (timer >= Lifetime)												//If the timer is greater than or equal to 'Lifetime'	
		{																	//then set the timer to 0, add Explosion Effect,
			timer = 0;														//destroy reference to the Looping Explosion Game
																			//Object. Wait 1 second and then destroy Game Object..
			AddExplosionEffect();

			// The looping effect outlives this object by one second, so it fades out after the
			// object is gone.
			Destroy (loopingExplosion, 1 );

			Destroy (gameObject);
			

		}
		// Counts scaled time, so a Time.timeScale of 0 freezes lifetimes.
		timer += Time.deltaTime;

	}	//UpdateLifeTime


	//Method 4///////////////////////////////////////////////////////////////////////
	//Adds Explosion Effect whenever the Player collides with a Core Game Object.
	void OnCollisionEnter2D (Collision2D hit)								//This Method determines what happens when
	{																		//an object collides with this Game Object.

		if (hit.collider.CompareTag ("Player"))									//If the object that collided with this GameObject
		{																		//has the tag 'Player' then continue below...
			AddExplosionEffect ();												//Add Explosion effect. Set the Player's powerup meter to
																				//type of powerup this Game Object is. Set Player glow to
			playerBehavior.AddPowerupMeter (CoreType,								//this Game Object's colour. Add this Core's value to
											GetComponentInChildren<SpriteRenderer>().color,	//the current coins. Play Hud Coin Animation.
											PowerupDuration, PowerupGlowSize);							//destory Looping Explosion and then destory this Game Object.

			// Adds to the coins of the current run; these are saved to disk only when SaveGame
			// runs.
			gameManager.CurrentCoins += CoreValue;

			coinsAnimation.Play ();

			Destroy (loopingExplosion, 1);

			Destroy (gameObject);


		}

		else
		{
			// Any non-player hit costs one point of durability; the object breaks on the hit after
			// durability reaches 0, so a durability of 4 takes five hits.
			if (Durability > 0)											//else if Durability is greater than 0 then decrement
			{															//Durability by 1.

				Durability--;

			}

			else
			{

				AddExplosionEffect();									//else Add Explosion effect, destroy reference 
				Destroy (loopingExplosion, 1);							//to the Looping Explosion and then destory this
				Destroy (gameObject);									//Game Object.

			}

		}

	}	//OnCollisionEnter2D

	//Method 4///////////////////////////////////////////////////////////////////////
	//Adds Explosion Effect
	void AddExplosionEffect ()												//Adds Explosion Effect
	{

		GameObject explosion = Instantiate (Explosion, transform.position,
		                                            transform.rotation);				

		// The one-shot explosion is removed after two seconds, whatever its clip length.
		Destroy (explosion, 2);

	}	//AddExplosionEffect

}

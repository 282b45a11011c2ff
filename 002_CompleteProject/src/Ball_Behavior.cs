/*
 * Runs one enemy ball: it launches along its facing, bounces at a fixed speed, loses health on
 * each collision and, once health is gone, is replaced by a core and an explosion. Start gathers
 * the scene references that the collision and AI code use later. FixedUpdate records each step's
 * movement, which the wall bounce reads as the incoming direction. Type 3 balls push other balls
 * they hit toward the player. Type 4 balls change their mass, size and speed every physics step
 * based on how far they are from the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ball_Behavior : MonoBehaviour 
{
		public GameObject Core;
		public GameObject Explosion;
		public GameObject CollisionExplosion;

		public float Speed, Mass, Size;
		public int Durability, CurrentHealth;
		public int EnemyType;

		public float ExplosionSize;
		public float ExplosionSpeed;
		public float ExplosionTime;

		// For getting balls velocity at time of impact
		private Vector2 velocity, lastPos;

		// Violet Enemy variables
		private float distance{ get; set; }
		private float minDistance{ get; set; }
		private float maxDistance{ get; set; }
		private float multiplier{ get; set; }
		private float minMass{ get; set; }
		private float minSize{ get; set; }
		private float minSpeed{ get; set; }
		private float maxMass{ get; set; }
		private float maxSize{ get; set; }
		private float maxSpeed{ get; set; }

		private float coreSizeMultiplier{ get; set; }

		private Rigidbody2D ballRigidbody{ get; set; }
		private Transform ballCore{ get; set; }
		private AudioSource audio{ get; set; }
		private Transform player{ get; set; }
		private Game_UI gameUI {get; set;}

		private Game_Manager gameManager {get; set;}
		
		void Start () 
		{
			// Set up game manager
			gameManager = GameObject.FindGameObjectWithTag("Game Manager").GetComponent<Game_Manager>();

			// Add start velocity to the ball, using forward with speed
			ballRigidbody = GetComponent<Rigidbody2D> ();
			// transform.right is the sprite's facing direction in 2D, so the ball starts moving
			// that way at Speed.
			ballRigidbody.velocity = transform.right * Speed;

			// Set up references
			ballCore = transform.FindChild ("Core");
			audio = GetComponent<AudioSource> ();
			player = GameObject.Find ("Player").transform;
			gameUI = GameObject.Find ("Canvas - Game").GetComponent<Game_UI>();

			// Initialize variables
			Mass = ballRigidbody.mass;
			Size = transform.localScale.x;
			CurrentHealth = Durability;
			// Each hit scales the core by this factor, so more durable balls grow less per hit:
			// with Durability 3 it is 1.5/3+1 = 1.5.
			coreSizeMultiplier = 1.5f/Durability+1;

			// Mute if sound disabled
			audio.mute = !gameManager.MusicEnabled;

			// Enemy specific initializations
			// Violet
			if (EnemyType.Equals(4))
			{
				multiplier = 5f;
				minDistance = 1f;
				maxDistance = 5f;
				minMass = 1f;
				maxMass = 30f;
				minSize = 0.1f;
				maxSize = 0.35f;
				minSpeed = 1f;
				maxSpeed = 4f;
			}

			// Instantiate last moment explosion
			if (gameUI.CurrentTime>gameUI.BuildupTime-1)
			{
				// Parent gameobject
				GameObject explosionHandler = new GameObject("explosionHandler");

				// Instantiate each child
				GameObject explosionObject = Instantiate(Explosion, transform.position, transform.rotation);

				// Set properties
				explosionHandler.transform.position = transform.position;
				explosionHandler.transform.localScale = new Vector3(ExplosionSize, ExplosionSize, 1);
				explosionObject.transform.parent = explosionHandler.transform;
				explosionObject.GetComponent<Animation>()[Explosion.name].speed = ExplosionSpeed;

				// Destroy parents, including children
				Destroy(explosionHandler, ExplosionTime);
			}
		}
		
		void FixedUpdate ()
		{
			// Keep track of velocity for last moment physics
			Vector2 posi = new Vector2(transform.position.x,transform.position.y);
    		// This is movement per physics step, not per second; only its direction is used, after
    		// normalizing at the bounce.
    		velocity = (posi-lastPos);
    		lastPos = posi;

    		// Enemy-specific behavior
    		// Violet
    		if (EnemyType.Equals(4))
    			VioletEnemyAI();
		}

		void OnCollisionEnter2D (Collision2D hit)
		{
				// Hit a wall
				if (!hit.collider.CompareTag("Enemy"))
				{
					// Last moment physics
    				Vector3 normal = hit.contacts[0].normal;
    				Vector3 d = velocity.normalized;
    				Vector3 finald = Vector3.Reflect(d, normal).normalized;  

   					// The incoming direction is mirrored across the contact normal and set back to
   					// Speed, so energy lost in the physics contact does not slow the ball.
   					ballRigidbody.velocity = new Vector2(finald.x, finald.y) * Speed;
    			}
    			// Hit another ball
    			else
    			{
					var ball = hit.collider.gameObject;
					Ball_Behavior behavior = ball.GetComponent<Ball_Behavior>();

					// Attraction behavior
					if (EnemyType.Equals(3) && !behavior.EnemyType.Equals(3))
					{
						Rigidbody2D rigid = ball.GetComponent<Rigidbody2D>();
						// The other ball is aimed at the player at that ball's own Speed, not at
						// this ball's.
						rigid.velocity = (player.position-ball.transform.position).normalized * behavior.Speed;
					}

					// Bounce-off ball
					ballRigidbody.velocity = ballRigidbody.velocity.normalized * Speed;
					audio.Play ();
				}
				
				// Health drops by one only while above zero, so with Durability 3 the ball
				// survives three hits and is destroyed on the fourth; bullets also lower
				// CurrentHealth directly.
				if (CurrentHealth>0)
				{
					CurrentHealth--;
					ballCore.localScale *= coreSizeMultiplier;
					// Instantiate particles and destroy
					GameObject particles;
					// Before HardLoopTime a lighter collision effect spawns; after it, the full
					// explosion spawns on every hit.
					if (gameUI.CurrentTime<gameUI.HardLoopTime)
						particles = Instantiate(CollisionExplosion, transform.position, transform.rotation);
					else
						particles = Instantiate(Explosion, transform.position, transform.rotation);
					Destroy(particles, 2);
				}
				else
				{
					DestroyEnemy();
				}
		}

		private void VioletEnemyAI()
		{
			// get distance  between player and ball
			distance = Vector2.Distance(player.position,transform.position);

			if (distance>maxDistance)
			{
				Mass = minMass;
				Size = minSize;
				Speed = maxSpeed;
			}
			else if (distance<minDistance)
			{
				Mass = maxMass;
				Size = maxSize;
				Speed = minSpeed;
			}
			else
			{
				// With distance 3 this gives 0.5 and Speed 0.5*3+1 = 2.5, while mass uses a sine
				// of (5-3)/5*pi/2, about 0.59, giving mass near 17.6 and size near 0.21.
				float tempPercentage = (distance-minDistance)/(maxDistance-minDistance);
				float speedDiff = maxSpeed-minSpeed;

				Speed = (tempPercentage*speedDiff)+minSpeed;
				Mass = (Mathf.Sin((maxDistance-distance)/maxDistance*(3.14f/2)))*maxMass;
				Size = (Mathf.Sin((maxDistance-distance)/maxDistance*(3.14f/2)))*maxSize;
			}

			// Set attributes
			ballRigidbody.mass = Mass;
			transform.localScale = new Vector3(Size, Size, 1);
	        // The current direction is kept and only the speed changes, so the ball speeds up as
	        // it moves away from the player.
	        ballRigidbody.velocity = ballRigidbody.velocity.normalized * Speed;
		}

		public void DestroyEnemy()
		{
			GameObject gob = Instantiate(Core, transform.position, transform.rotation);
			GameObject explosion = Instantiate(Explosion, transform.position, transform.rotation);
			// The core is given the ball's enemy type, so it matches the enemy that dropped it.
			gob.GetComponent<Core_Behavior>().CoreType = EnemyType;
			Destroy(explosion,2);
			Destroy(gameObject);
		}

}

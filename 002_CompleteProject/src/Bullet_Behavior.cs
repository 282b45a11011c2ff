using UnityEngine;

public class Bullet_Behavior : MonoBehaviour 
{
	public GameObject Explosion;
	public float Speed;
	private Rigidbody2D bulletRigidbody{ get; set; }

	void Start () 
	{
		// Create rigidbody2d and apply initial force
		bulletRigidbody = GetComponent<Rigidbody2D> ();
		bulletRigidbody.velocity = transform.right * Speed;
	}

	void OnCollisionEnter2D (Collision2D hit)
	{
		// If bullet hit an enemy, take away 1 from their health
		if (hit.collider.CompareTag("Enemy"))
		{
			// Enemy-tagged colliders must carry Ball_Behavior. Health can drop below zero here,
			// because destruction only happens in the ball's own collision handler.
			hit.collider.GetComponent<Ball_Behavior>().CurrentHealth--;
		}

		if (hit.collider.CompareTag("Core"))
		{
			hit.collider.GetComponent<Core_Behavior>().Durability--;
		}

		// No matter what, instantiate bullet popping effect and disappear
		GameObject popEffect = Instantiate(Explosion, transform.position, transform.rotation);
		Destroy(popEffect, 2);
		// A bullet is destroyed on its first collision of any kind.
		Destroy (gameObject);
	}
}

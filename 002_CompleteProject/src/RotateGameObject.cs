using UnityEngine;

public class RotateGameObject : MonoBehaviour {
	
	private Transform transform;
	public float RotationSpeed;

	// Use this for initialization
	void Start () {
		transform = GetComponent<Transform>();		
	}
	
	// Update is called once per frame
	void Update () {
		// Degrees per second. It is scaled by deltaTime, so it is frame-rate independent and stops
		// at timeScale 0.
		transform.Rotate(0, 0, RotationSpeed * Time.deltaTime);
	}
}

/*
 * Instantiates the GameManager prefab on Awake only when no object tagged "Game Manager" exists.
 */
using UnityEngine;

public class Game_Instantiator : MonoBehaviour
{
	public GameObject GameManager;


	void Awake ()
	{
		if (!GameObject.FindWithTag ("Game Manager"))
		{
			Instantiate (GameManager);
		}
	}
}

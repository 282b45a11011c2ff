using UnityEngine;

/// <summary>
/// Starts looping explosion clips at staggered offsets so menu orbs do not pulse together.
/// </summary>
public class Menu_ExplosionAnimationSettings : MonoBehaviour 
{
	private Animation animation;														//Reference to this Game object's animation

	private string clipName;															//Clip (and Game Object) name

	private string menu;																//Menu it is active in


	void Start ()
	{

		animation = GetComponent<Animation>();											//Reference's this Game Object's animation.

		clipName = animation.clip.name;													//This clip's name.

		// Depends on a fixed hierarchy three levels up; moving the object in the hierarchy changes
		// the name read here, and a wrong depth throws.
		menu = transform.parent.parent.parent.name;										//Finds the current menu it is using.

		DetermineActiveMenu ();															//Determines the active menu.

	}


	void OnEnable ()
	{
		// OnEnable can run before Start on first activation; the null menu shows that the
		// references are not set yet.
		if (menu == null)																//Start has not run yet.
			return;

		DetermineActiveMenu();
	}

	void DetermineActiveMenu ()															//Determines which menu is in use
	{

		// Menu names other than "Orbs" or "Canvas" leave the animation settings unchanged.
		if (menu.Equals ("Orbs"))														//Uses the Main Menu type animations.
		{

			MainMenuExplosions ();

		}
		
		else if (menu.Equals ("Canvas"))												//Uses the Upgrade Menu type animations.
		{


			UpgradeMenuExplosions ();

		}

	}

	void MainMenuExplosions ()															//Main Menu type animations.
	{

		animation [clipName].wrapMode = WrapMode.Loop;									//All animations will loop.

		animation [clipName].speed = 0.5f;												//Slows down the animation to half it's speed

		// The offsets are in seconds of clip time and need the clip to be at least that long; clip
		// names outside these five keep their start time.
		switch (clipName)																//The time of the Game Object's animation is different 
		{																				//at different times.															

		case "Red Explosion":

			animation ["Red Explosion"].time = 1;										//The Gameobject begins the animation in the middle.

			break;

		case "Yellow Explosion":

			animation ["Yellow Explosion"].time = 1.2f;									//The Gameobject begins the animation in the middle.

			break;

		case "Green Explosion":

			animation ["Green Explosion"].time = 1.4f;									//The Gameobject begins the animation in the middle.

			break;

		case "Blue Explosion":

			animation ["Blue Explosion"].time = 1.6f;									//The Gameobject begins the animation in the middle.

			break;

		case "Violet Explosion":

			animation ["Violet Explosion"].time = 1.8f;									//The Gameobject begins the animation in the middle.

			break;

		}

	}

	void UpgradeMenuExplosions ()														//Upgrade Menu type animations.
	{

		animation [clipName].wrapMode = WrapMode.Loop;									//All animations will loop.

		animation [clipName].speed = 0.25f;												//Slows down the animation to a quarter of it's speed

		switch (clipName)																//The time of the Game Object's animation is different 
		{																				//at different times.

		case "Red Explosion":

			animation ["Red Explosion"].time = 1.6f;									//The Gameobject begins the animation in the middle.

			break;

		case "Yellow Explosion":

			animation ["Yellow Explosion"].time = 1.2f;									//The Gameobject begins the animation in the middle.

			break;

		case "Green Explosion":

			animation ["Green Explosion"].time = 1.4f;									//The Gameobject begins the animation in the middle.

			break;

		case "Blue Explosion":

			animation ["Blue Explosion"].time = 1.8f;									//The Gameobject begins the animation in the middle.

			break;

		case "Violet Explosion":

			animation ["Violet Explosion"].time = 1f;									//The Gameobject begins the animation in the middle.

			break;
		}

	}

}

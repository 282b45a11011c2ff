using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Runs the in-game HUD, the music stages, the instruction screens, ads and the game-over flow for
/// one round.
/// </summary>
public class Game_UI : MonoBehaviour
{
	public Player_Behavior Player;		  //Reference Player_Animations script

	public AudioListener AudioListener;	  //Reference to Exclusive Audio Listener

	public enum GameState				  //Create two game states of which there can only 
	{					   				  //be one at a time
		Play,
		GameOver
	}


	public GameState gameState {get;set;}

	public Game_Manager gameManager {get;set;}

	private Animation hudScoreAnimation{ get; set;}


	private bool displayControlSelection {get;set;}
	private bool tiltControls {get;set;}


	public BlurOptimized Blur;



	public GameObject Hud;													//Parent Item that Holds Score, Coin and High Score		

	public GameObject [] InstructionsScreen;								//GameObject Array holding all instruction screens that 
																			//appear at the start of the game
	public GameObject [] ControlInstructions;								//GameObject Array holding all Control Instruction Screens
																			//Exclusive to the InstructionsScreen's first object (Touched)	

	public GameObject GameOverScreen;										//GameObject that holds the Game Over Objects


	public Text HudScore;													//Score On HUD
	public Text HudHighScore;												//High Score On HUD
	public Text HudCoins;													//Coins On HUD



	public Text GameOverScore;												//Score During Game Over

	public AudioSource [] BGM;												//Array holding all Background Music

																			//0 - 30 seconds
																			//1 - 60 seconds
																			//2 - Looping Track(101 seconds+)

	public float BuildupTime;												//Time in seconds, when new 
																			//background music is played.

	public float HardLoopTime;												//Time in seconds, when new
																			//background music is played.

	public float CurrentTime;												//This counter only starts
																			//when the game starts.


	public bool PauseGame;													//If pause game is active
																			//no other methods should execute.


	public string BannerID = "admob-banner";
	public string IntersitialID = "admob-interstitial";

	public int GameOverInt = 1;												//Used to determine whether if an interstital should be 
																			//displayed.

	void Start ()
	{

		admob.Admob.Instance().initAdmob(BannerID, IntersitialID);
		admob.Admob.Instance().loadInterstitial();
		// Loading is asynchronous, so the interstitial is seldom ready on this same frame and the
		// banner is often skipped.
		if (admob.Admob.Instance().isInterstitialReady()) 
		{
			admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.BOTTOM_CENTER, 30, "defaultBanner");
		}
		gameManager = GameObject.FindWithTag ("Game Manager").GetComponent<Game_Manager>();

		// Reloads from disk, replacing the manager's in-memory values with the last saved state.
		gameManager.LoadGame ();										//Game Manager's load game method is used

		hudScoreAnimation = HudScore.GetComponent <Animation>();		//Reference to animation script attached
																		//to HudScore GameObject

		displayControlSelection = gameManager.DisplayControlSelection;	//Initial control selection is set to what's 
																		//currently saved

		tiltControls = gameManager.TiltControls;						//Initial tilt setting is set to what's currently
																		//saved

		HudHighScore.text = gameManager.OverallHighScore.ToString ();	//HUD's high score is set to what's currently
																		//saved

		HudScore.text = Mathf.Floor (CurrentTime).ToString ();			//HUD's score is set to what's currently saved

		HudCoins.text = gameManager.CurrentCoins.ToString ();			//HUD's coins is set to what's currently saved


		// The round starts paused behind the instruction screens; Play does not advance the music
		// until the pause is cleared.
		PauseGame = true;												//Pause's game to ensure Player's position

		for (int i=0;i<BGM.Length;i++)										//is not effected.
		{																//Music is muted or not, all dependent on
																		//what's currently saved

			BGM[i].mute = !gameManager.MusicEnabled;					//ie Damaged during instructions screen
		}

		Screen.sleepTimeout = SleepTimeout.NeverSleep;					//Disables mobile phone screens 
																		//to go to sleep timeout.

	}

	private void onGameEvent(int result_code, string eventName, string data)
    {
		Debug.Log(eventName +"-----------"+ data);
    }
	void Update ()
	{

		switch (gameState)												//Control state of the game
		{

		case GameState.Play: 											//Play state

			Play ();

			break;
		case GameState.GameOver:										//GameOver State	
			
			//Don't do anythhing		
			break;		

		}


	}


	void Play ()													//The Play State
	{

		if (PauseGame == true)															//Game Pause Begins
		{

			// Runs every frame while paused, keeping the screens in line with the saved selection.
			InstructionsScreen [0].SetActive (displayControlSelection);					//Sets Control Selection Active Icon to true
																						//if display control selection and both 
																						//control instructions are true.

			InstructionsScreen [1].SetActive (!displayControlSelection);				//Sets Control Selection Active Icon to false
			

			ControlInstructions [0].SetActive (tiltControls);							//Sets Tilt Control Instruction Icon to true
																						//if tilt controls and both control
																						//instruction screens are

			ControlInstructions [1].SetActive (!tiltControls);							//Sets Tilt Control Instruction Icon to false

		
			

			Blur.enabled = true;														//Enables background blur

			Blur.downsample = 0;														//Controls blur's pixel color

			Blur.blurSize = 0;															//Controls the blur's size
			
			Blur.blurIterations = 1;													//Directly relates to blurSize - controls
																						//blur's darkness

		}

		else
		{

			InstructionsScreen [0].SetActive (false);									//Deactivates any instruction screens that
			InstructionsScreen [1].SetActive (false);									//are active.


			Blur.enabled = false;														//Disables background blur

		}

		#region BGM

		// The music stage follows CurrentTime, with BuildupTime and HardLoopTime as the limits;
		// each track is started only when it is not already playing, so this can run every frame.
		if (CurrentTime < BuildupTime)													//Start of game - play start music
		{

			// Paused early in the round: this returns before the score timer and the HUD updates
			// below.
			if (PauseGame == true)														//Checks if game is
				return;																	//paused.

			// The first track waits until 3 seconds have passed.
			if (CurrentTime >= 3 && !BGM [0].isPlaying)									//Plays this BGM only after 
			{																			//a time of 3 seconds.

				BGM [0].Play();															//Plays this BGM

				BGM [1].Stop();															//Stops the rest of BGM so
				BGM [2].Stop();															//noo overlapping tracks.

			}

			// Pitch follows the time scale, so slow motion lowers the music and a time scale of 0
			// silences it.
			BGM [0].pitch = Time.timeScale;

		}

		else if (CurrentTime < HardLoopTime)											//The Rising action - build-up the complexities
		{																				//of the game.

			if (!BGM[1].isPlaying)														//Plays this BGM only after 30 seconds
			{

				BGM [0].Stop();															//Stops the rest of BGM so
				BGM [1].Play();															//noo overlapping tracks.
				BGM [2].Stop();

			}

			BGM [1].pitch = Time.timeScale;

		}

		else																			//Climax of the Game.
		{

			if (!BGM[2].isPlaying)														//Plays this BGM only after 60 seconds
			{
				BGM [0].Stop();															//Stops the rest of BGM so
				BGM [1].Stop();															//noo overlapping tracks.
				BGM [2].Play();

			}

			BGM [2].pitch = Time.timeScale;

		}

		#endregion
		// The purple core at upgrade level 3 counts the score at the HUD animation's doubled speed,
		// which makes up for the slowed time.
		if (Player.PowerupActivated == true &&
		    Player.PowerupType == 4)													//If the Purple Core has been 
		{																				//collected 

			if (Player.Powerup [Player.PowerupType].PowerupLevel == 3)					
			{

				hudScoreAnimation [hudScoreAnimation.clip.name].speed = 2;				//The HUD High Score animation speed
																						//determines the score using the
				CurrentTime += Time.deltaTime * 2;										//current HUD's animation speed.

			}

			else
			{

				hudScoreAnimation [hudScoreAnimation.clip.name].speed = 1;				//Sets the HUD High Score animation speed
																						//back to '1'.

				CurrentTime += Time.deltaTime;
			}

		}	

		else																			//if the purple core has not been
		{																				//collected or the time has run
																						//out.

			hudScoreAnimation [hudScoreAnimation.clip.name].speed = 1;					//Sets the HUD High Score animation speed
																						//back to '1'.

			CurrentTime += Time.deltaTime;
		}

		HudHighScore.text = gameManager.OverallHighScore.ToString ();					//Updates the HUD's HighScore UI element
																						//by using the currently saved value.

		HudScore.text = Mathf.Floor (CurrentTime).ToString ();							//Updates the HUD's Score UI element
																						//by using the current time.

		HudCoins.text = gameManager.CurrentCoins.ToString ();							//Updates the HUD's Coin UI element
																						//by using the currently saved value.

	}	//Play


	public void DisplayGameOverScreen ()												//Called whenever the Player has been
	{																					//Damaged

	// An interstitial is tried only after more than five game overs; the counter resets only when
	// an ad is actually shown, so it keeps retrying until one is ready.
	if (gameManager.GameOverInt > 5) 
	{
			if (admob.Admob.Instance().isInterstitialReady()) 
			{

				admob.Admob.Instance().showInterstitial();
				gameManager.GameOverInt = 1;

			}
			else{
				admob.Admob.Instance().loadInterstitial();
			}
	}
		gameState = GameState.GameOver;													//Set's Gamestate to 'GameOver'

		// Stops scaled movement and timers; Retry and Home set the scale back to 1 before loading
		// a scene.
		Time.timeScale = 0;																//No timescale, therefore no movement in game.

		PauseGame = true;																//No further methods will run.	

		HudHighScore.gameObject.SetActive (false);										//Deactivates HUD Items		
																						//
		HudScore.gameObject.SetActive (false);											//

		HudCoins.gameObject.SetActive (false);											//
		



		GameOverScreen.SetActive (true);												//Activates the Game Over Screen
																						
		// The increment comes after the reset above, so the count starts again at 2 once an ad is
		// shown.
		gameManager.GameOverInt++;																//Increments number of Game Over displayed.


		// Compares whole seconds, so the stored high score is always a whole number.
		if (Mathf.Floor (CurrentTime) > gameManager.OverallHighScore)					//If the time is passed the current 
		{																				//overall high score, then set the 
																						//current overall high score to time's 
																						//value.

			gameManager.OverallHighScore = Mathf.Floor (CurrentTime);					//Set's Overall High Score to Current Time

			GameOverScreen.transform.FindChild ("Game Over").GetComponent<Text>().text =
				"LIGHT BEATS\nGAME OVER\nNEW HIGH SCORE";								//Set's the Game Over Screen to New High Score


		}

		else																			//If the time is not passed the current 
		{																				//overall high score.

			GameOverScreen.transform.FindChild ("Game Over").GetComponent<Text>().text =
				"LIGHT BEATS\nGAME OVER\nSCORE";										//Set's the Game Over Screen to Score

		}


		GameOverScore.text = HudScore.text;												//Displays only the Current Time during Game Over.
 
		// Saving here also keeps the GameOverInt count and the coins between sessions.
		gameManager.SaveGame ();

		Blur.enabled = true;															//Background blur is enabled

		Blur.downsample = 1;															//Controls blur's pixel color


		Blur.blurSize = 3;																//Controls the blur's size

		Blur.blurIterations = 2;														//Directly relates to blurSize - controls
																						//blur's darkness

	}	//DisplayGameOverScreen


	public void RetryButtonPressed ()													//This method is called whenever the
	{																					//Game Over Screen is displayed

		// Needs a selected UI object that has an AudioSource, or this throws before the scene
		// loads.
		EventSystem.current.currentSelectedGameObject.GetComponent<AudioSource>().Play();	//Plays Button Pressed sound.

		Time.timeScale = 1;																//Time scale is set back to '1'.

		// Scene 1 is the game scene itself, so the whole round restarts from the beginning.
		SceneManager.LoadScene (1);														//The same scene is then loaded up.

	}	//RetryButtonPressed


	public void HomeButtonPressed ()													//This method is called whenever the
	{																					//Game Over Screen is displayed

		EventSystem.current.currentSelectedGameObject.GetComponent<AudioSource>().Play();	//Plays Button Pressed sound.

		Time.timeScale = 1;																//Time scale is set back to '1'.


		SceneManager.LoadScene (0);														//The home scene is then loaded up.

	}	//HomeButtonPressed


	public void TiltButtonPressed ()													//Called when the tilt button is pressed on
	{																					//the Control Instruction Screen

		EventSystem.current.currentSelectedGameObject.GetComponent<AudioSource>().Play();	//Plays Button Pressed sound.

		// The choice is stored and the selection screen is turned off for future rounds, then
		// saved to disk at once.
		gameManager.TiltControls = true;												//Set's the Game Manager's tilt controls 
																						//to true'.


		gameManager.DisplayControlSelection = false;									//Set's the Game Manager's display control 
																						//selection to false'.
																						

		displayControlSelection = gameManager.DisplayControlSelection;					//This screen follows the new
		tiltControls = gameManager.TiltControls;										//choice at once.

		gameManager.SaveGame ();														//Save the game.

		// This only signals the Player; PauseGame is not cleared here.
		Player.StartGame = true;														//Let's the Player know when game has begun
																						//for initial tilt calibration.
																		

	}	//TiltButtonPressed


	public void AnalogButtonPressed ()													//Called when the analog button is pressed on
	{																					//the Control Instruction Screen

		EventSystem.current.currentSelectedGameObject.GetComponent<AudioSource>().Play();	//Plays Button Pressed sound.

		gameManager.TiltControls = false;												//Set's the Game Manager's tilt controls 
																						//to false'.

		gameManager.DisplayControlSelection = false;									//Set's the Game Manager's display control 
																						//selection to false'.
		
		displayControlSelection = gameManager.DisplayControlSelection;					//This screen follows the new
		tiltControls = gameManager.TiltControls;										//choice at once.

		gameManager.SaveGame ();														//Save the game.

		Player.StartGame = true;														//Let's the Player know when game has begun
																						//for initial tilt calibration.

	}	//AnalogButtonPressed


}	//Game_UI

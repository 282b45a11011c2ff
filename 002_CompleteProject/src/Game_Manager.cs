using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class Game_Manager : MonoBehaviour
{
	public int GameOverInt				= 1;					//Used to determine whether if an interstital should be 
																//displayed.

	public bool DisplayControlSelection = true;					//Initial boolean value determining if the Control
																//Selection Menu should be displayed on at the
																//Beginning of the game.

	public bool MusicEnabled 			= true;					//Background Music variable.

	public bool TiltControls 			= true;					//Tilt or Analog controls variable.

	public int [] PowerupLevel			= new int [5];			//Array containing the powerup levels.
	public int [] DurationLevel			= new int [5];			//Array containing the durationlevel.

	public bool [] StageUnlocked		= new bool [3];			//Unlockables
	public bool [] AvatarUnlocked		= new bool [3];			//
	public bool [] ModeUnlocked			= new bool [3];			//


	public int [] DeathByBall			= new int [5];			//Death by ball.


	public int CurrentStage 	{ get; set;}						//Currnet stage.

	public int CurrentAvatar 	{ get; set;}						//Current avatar.

	public int CurrentMode 		{ get; set;}						//Game Mode


	public int TotalPlayTime	{ get; set;}						//Total play time.

	public float OverallHighScore { get; set;}						//Overall high score.

	public int TotalCoinsCollected { get; set;}						//Total coins collected.

	public int CurrentCoins 	{ get; set;}						//Current number of coins collected

	public int TotalDeathCount 	{ get; set;}						//Total death count.

	public int DeathBefore10 	{ get; set;}						//Death below 10 seconds

	public int DeathByObstacle 	{ get; set;}						//Death by Obstacle.



	void Awake ()
	{

		// The Game Manager survives scene loads; Game_Instantiator makes sure there is only one
		// copy.
		DontDestroyOnLoad (gameObject);									//Makes this Game Object indestructible.


		LoadGame ();													//Loads game.

																		
	}


	public void LoadGame ()
	{
		// With no save file, every field keeps its inspector default.
		if (File.Exists (Application.persistentDataPath + "/playerInfo.dat"))		//If a saved file exists then continue below...

		{	
			
			BinaryFormatter bf = new BinaryFormatter ();								//New binary formatter.

			// The binder turns down any type other than PlayerData, so a file naming another type
			// is refused instead of being built.
			bf.Binder = new PlayerDataBinder ();										//Only the saved data type may be read.

			using FileStream file = File.Open(Application.persistentDataPath + "/playerInfo.dat", FileMode.Open);
																						//Reference to the open filestream.

			PlayerData data;
			try { data = (PlayerData)bf.Deserialize(file); }						//Reads the saved file using binary format.
			catch (SerializationException) { return; }								//A cut-short or refused file keeps the defaults.

			file.Close();																//Closes the filestream.


			
			GameOverInt				= data.GameOverInt;									//Saved game over interger.

			OverallHighScore 		= data.OverallHighScore;							//Saved overall high score.

			CurrentCoins			= data.CurrentCoins;								//Saved current number of coins.
			
			MusicEnabled			= data.MusicEnabled;								//Background music is enabled.

			DisplayControlSelection = data.DisplayControlSelection;						//Display Control Selection	at the
																						//start of the gam is enabled.

			TiltControls			= data.TiltControls;								//Player will tilt the phone to move
																						//the Player.

			CurrentStage			= data.CurrentStage;								//Saved current stage.
			
			CurrentAvatar			= data.CurrentAvatar;								//Saved current avatar.

			CurrentMode				= data.CurrentMode;									//Saved current mode.
			
			// These loops copy by this object's array lengths, so a saved array shorter than the
			// live one throws IndexOutOfRange.
			for (int i=0;i<PowerupLevel.Length;i++)
			{
				
				PowerupLevel[i] 	= data.PowerupLevel[i];
			}											

			for (int i=0;i<DurationLevel.Length;i++)
			{
				
				DurationLevel[i]    = data.DurationLevel[i];
			}

			for (int i=0;i<StageUnlocked.Length;i++)
			{
				
				StageUnlocked[i] 	= data.StageUnlocked[i];
			}

			for (int i=0;i<AvatarUnlocked.Length;i++)
			{
				
				AvatarUnlocked[i] 	= data.AvatarUnlocked[i];
			}

			for (int i=0;i<ModeUnlocked.Length;i++)
			{
				
				ModeUnlocked[i] 	= data.ModeUnlocked[i];
			}

			TotalPlayTime			= data.TotalPlayTime;								//Saved total play time.

			TotalCoinsCollected		= data.TotalCoinsCollected;							//Saved total number of coins 
																						//collected

			TotalDeathCount			= data.TotalDeathCount;								//Saved total death count.

			DeathBefore10			= data.DeathBefore10;								//Saved death below 10 seconds.

			DeathByObstacle			= data.DeathByObstacle;								//Saved death by obstacle.
			
			for (int i =0;i<DeathByBall.Length;i++)
			{
				
				DeathByBall [i]		= data.DeathByBall [i];
			}											

			
		}	
	
	}



	public void SaveGame ()
	{

		BinaryFormatter bf = new BinaryFormatter ();

		// File.Create replaces any earlier save; a failure partway leaves a partial file that
		// LoadGame will fail to read.
		FileStream file = File.Create(Application.persistentDataPath + "/playerInfo.dat");

		PlayerData data = new PlayerData ();

		data.GameOverInt				= GameOverInt;
		data.OverallHighScore			= OverallHighScore;
		data.CurrentCoins				= CurrentCoins;
		data.MusicEnabled				= MusicEnabled;
		data.DisplayControlSelection 	= DisplayControlSelection;
		data.TiltControls				= TiltControls;
		data.CurrentStage				= CurrentStage;
		data.CurrentAvatar				= CurrentAvatar;
		data.CurrentMode				= CurrentMode;



		// The PlayerData arrays are fixed at 5 and 3 elements; making a live array longer would
		// make this copy overflow.
		for (int i=0;i<PowerupLevel.Length;i++)
		{

			data.PowerupLevel[i]		= PowerupLevel[i];
		}
	
		for (int i=0;i<DurationLevel.Length;i++)
		{

			data.DurationLevel[i]		= DurationLevel[i];
		}

		for (int i=0;i<StageUnlocked.Length;i++)
		{

			data.StageUnlocked[i] 	= StageUnlocked[i];
		}

		for (int i=0;i<AvatarUnlocked.Length;i++)
		{

			data.AvatarUnlocked[i] 	= AvatarUnlocked[i];
		}

		for (int i=0;i<ModeUnlocked.Length;i++)
		{

			data.ModeUnlocked[i] 	= ModeUnlocked[i];
		}

		data.TotalPlayTime				= TotalPlayTime;
		data.TotalCoinsCollected		= TotalCoinsCollected;
		data.TotalDeathCount			= TotalDeathCount;
		data.DeathBefore10				= DeathBefore10;
		data.DeathByObstacle			= DeathByObstacle;

		for (int i=0;i<DeathByBall.Length;i++)
		{

			data.DeathByBall[i]			= DeathByBall[i];
		}

		bf.Serialize (file, data);

		file.Close ();

	}
}


/// <summary>
/// Only the PlayerData type name is accepted. Renaming or moving PlayerData changes its FullName,
/// and older save files will no longer load.
/// </summary>
sealed class PlayerDataBinder : SerializationBinder
{
	public override System.Type BindToType (string assemblyName, string typeName)
	{
		if (typeName == typeof (PlayerData).FullName)
			return typeof (PlayerData);

		throw new SerializationException ("Unexpected type in save file: " + typeName);
	}
}


/// <summary>
/// The field and property names and types make up the saved format; changing them breaks reading
/// existing files.
/// </summary>
[System.Serializable]


public class PlayerData
{
	public int GameOverInt;

	public bool MusicEnabled;

	public bool DisplayControlSelection;

	public bool TiltControls;

	public int CurrentStage;
	public int CurrentAvatar;
	public int CurrentMode;

	public int [] PowerupLevel		= new int [5];
	public int [] DurationLevel		= new int [5];

	public bool [] StageUnlocked	= new bool [3];
	public bool [] AvatarUnlocked	= new bool [3];
	public bool [] ModeUnlocked		= new bool [3];

	public int [] DeathByBall		= new int [5];

	public int TotalPlayTime		{ get; set;}
	public float OverallHighScore 	{ get; set;}
	public int TotalCoinsCollected 	{ get; set;}
	public int CurrentCoins 		{ get; set;}

	public int TotalDeathCount 		{ get; set;}
	public int DeathBefore10 		{ get; set;}
	public int DeathByObstacle 		{ get; set;}
}

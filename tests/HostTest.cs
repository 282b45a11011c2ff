using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CompleteProject;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts the host afresh on its own data folder and ends with no script error.</summary>
public abstract class HostTest : IDisposable
{
	protected readonly string Data = Directory.CreateTempSubdirectory ("game-test").FullName;

	protected HostTest ()
	{
		Application.persistentDataPath = Data;
		// The store keeps its first listener for the process, as Unity IAP does: forget it.
		foreach (var f in typeof (Purchaser).GetFields (BindingFlags.NonPublic | BindingFlags.Static)) f.SetValue (null, null);
		Host.Start ();
	}

	protected static void Do (params string[] commands) { foreach (var c in commands) Host.Run (c); }
	protected static GameObject Obj (string name) => GameObject.Find (name);
	protected static T Get<T> (string name) => Obj (name).GetComponent<T> ();
	protected static string Text (string name) => Get<Text> (name).text;
	protected static Game_Manager Manager => GameObject.FindWithTag ("Game Manager").GetComponent<Game_Manager> ();
	protected static GameObject EnemyPrefab (int kind) => Get<Spawner_Behavior> ("Spawner 0").Enemy[kind];
	protected static bool Printed (string line) => Engine.Output.Any (o => o.Contains (line));

	/// <summary>Saves the manager as changed, then starts the host again on that save.</summary>
	protected static void Restart (Action<Game_Manager> change = null)
	{
		change?.Invoke (Manager);
		Manager.SaveGame ();
		Host.Start ();
	}

	/// <summary>From the main menu to a round under way, as a player gets there.</summary>
	protected static void Play (params string[] commands)
	{
		Do ("click Play", "frames 70");
		Do (commands);
	}

	public void Dispose ()
	{
		Assert.Empty (Engine.Errors);
		Directory.Delete (Data, true);
	}
}

/// <summary>Tuples of floats equal within a tolerance.</summary>
public class Near : System.Collections.Generic.IEqualityComparer<System.Runtime.CompilerServices.ITuple>
{
	readonly float tolerance;
	public Near (float tolerance = 0.001f) { this.tolerance = tolerance; }
	public bool Equals (System.Runtime.CompilerServices.ITuple a, System.Runtime.CompilerServices.ITuple b) =>
		Enumerable.Range (0, a.Length).All (i => Math.Abs (Convert.ToSingle (a[i]) - Convert.ToSingle (b[i])) <= tolerance);
	public int GetHashCode (System.Runtime.CompilerServices.ITuple t) => 0;
}

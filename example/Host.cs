// The host: does the engine's part for the scripts. It registers the two scenes, loads scene 0 and
// runs the commands read from standard input, one a line (the README lists them).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
	static void Main (string[] args)
	{
		// Set before Start, so the first scene already loads its saves from that folder.
		if (args.Length == 2 && args[0] == "--data") Application.persistentDataPath = args[1];
		Start ();
		for (string line; (line = Console.ReadLine ()) != null;) Run (line);
	}

	/// <summary>A fresh start: scene 0 loaded and one frame run.</summary>
	public static void Start ()
	{
		Engine.Reset ();
		Engine.AddScene (0, "Main Menu", MainMenuScene.Build);
		Engine.AddScene (1, "Play Mode", PlayModeScene.Build);
		Engine.LoadScene ("0");
		Engine.Step ();
	}

	public static void Run (string line)
	{
		// A blank line gives no words and falls to case null; runs of spaces in a name become one
		// space in rest.
		var w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		string rest = string.Join (' ', w.Skip (1));
		try
		{
			switch (w.FirstOrDefault ())
			{
			case null: break;
			case "frames": for (int i = int.Parse (w[1]); i > 0; i--) Engine.Step (); break;
			case "click": Click (rest); break;
			case "tilt": Input.acceleration = new Vector3 (F (w[1]), F (w[2])); break;
			case "touch":
				// With two numbers the touch moves by that delta in one 1/60 s frame; without them
				// it stays still.
				Input.touch = new Touch { phase = w.Length > 2 ? TouchPhase.Moved : TouchPhase.Stationary,
					deltaPosition = w.Length > 2 ? new Vector2 (F (w[1]), F (w[2])) : default, deltaTime = 1 / 60f };
				break;
			case "key": Input.keys.Add (Enum.Parse<KeyCode> (w[1])); break;
			case "release": (Input.touch, Input.acceleration) = (null, Vector3.zero); Input.keys.Clear (); break;
			case "hit":
				var a = Find (w[1]);
				// The second object is sought among active objects other than the first, so "hit
				// Wall Wall" pairs two different walls.
				Engine.Collide (a, Engine.Active ().FirstOrDefault (g => g.name == w[2] && g != a) ?? Find (w[2]));
				break;
			case "screen": (Screen.width, Screen.height) = (int.Parse (w[1]), int.Parse (w[2])); break;
			case "show": Show (); break;
			case "where":
				var go = Find (rest);
				Engine.Print ($"{rest}: position {go.transform.position} scale {go.transform.localScale} active {go.activeInHierarchy} velocity {go.GetComponent<Rigidbody2D> ()?.velocity}");
				break;
			default: Engine.Print ("unknown command: " + line); break;
			}
		}
		catch (Exception e) when (!(e is OutOfMemoryException))
		{
			// Each failure is kept as well as printed, and later lines still run.
			Engine.Errors.Add (e.Message);
			Engine.Print ($"error: {line}: {e.GetType ().Name}: {e.Message}");
		}
	}

	static float F (string s) => float.Parse (s, CultureInfo.InvariantCulture);

	static GameObject Find (string name) =>
		GameObject.Find (name) ?? throw new ArgumentException ("no live object named " + name);

	static IEnumerable<T> Components<T> () where T : Component =>
		Engine.Active ().Select (g => g.GetComponent<T> ()).Where (c => c != null);

	/// <summary>Presses the active button of that name: it becomes the selected object, then its calls run.</summary>
	static void Click (string name)
	{
		var button = Components<Button> ().FirstOrDefault (b => b.enabled && b.name == name);
		if (button == null)
		{
			Engine.Print ("no active button named " + name);
			return;
		}
		// Selected before the calls run, so a handler that reads the selected object sees this
		// button.
		EventSystem.current.currentSelectedGameObject = button.gameObject;
		button.onClick.Invoke ();
	}

	static void Show ()
	{
		foreach (var text in Components<Text> ().Where (t => t.enabled))
			Engine.Print ($"{text.name}: {text.text.Replace ("\n", " / ")}");
		var player = Components<Player_Behavior> ().FirstOrDefault ();
		if (player != null) Engine.Print ($"meter: {player.PowerupMeterImage.fillAmount:0.000}");
		var camera = Components<Camera> ().FirstOrDefault ();
		if (camera != null) Engine.Print ($"camera: {camera.rect}");
	}
}

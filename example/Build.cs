// What the scene files share: making objects, buttons, clips and the prefabs both scenes hold.
// Art is blank: sprites are named placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Build
{
	public static readonly string[] Kinds = { "Blue", "Red", "Green", "Yellow", "Violet" };
	public static readonly Color[] Colors = {
		new Color (0.2f, 0.5f, 1), new Color (1, 0.2f, 0.2f), new Color (0.2f, 1, 0.3f), new Color (1, 0.9f, 0.2f), new Color (0.6f, 0.2f, 1) };

	public static GameObject Obj (string name, Transform parent = null, string tag = "Untagged", bool active = true)
	{
		var go = new GameObject (name) { tag = tag };
		go.transform.parent = parent;
		go.SetActive (active);
		return go;
	}

	public static T Add<T> (string name, Transform parent = null, string tag = "Untagged") where T : Component, new () =>
		Obj (name, parent, tag).AddComponent<T> ();

	public static Text Text (string name, Transform parent) => Add<Text> (name, parent);

	/// <summary>A button with its click sound; the host's click runs the calls in order.</summary>
	public static GameObject Button (string name, Transform parent, params UnityAction[] calls)
	{
		var go = Obj (name, parent);
		go.AddComponent<AudioSource> ();
		var button = go.AddComponent<Button> ();
		foreach (var call in calls) button.onClick.AddListener (call);
		return go;
	}

	public static UnityAction Call (object target, string method) =>
		(UnityAction) Delegate.CreateDelegate (typeof (UnityAction), target, method);

	/// <summary>Buttons named as the target's methods, each calling its own.</summary>
	public static void Buttons (Transform parent, object target, params string[] methods)
	{
		foreach (var m in methods) Button (m, parent, Call (target, m));
	}

	public static IEnumerable<Transform> All (Transform t) => new[] { t }.Concat (t.Cast<Transform> ().SelectMany (All));

	public static Animation Anim (GameObject go, string clip)
	{
		var a = go.AddComponent<Animation> ();
		a.clip = new AnimationClip (clip);
		return a;
	}

	public static Sprite[] Sprites (string name, int count) =>
		Enumerable.Range (1, count).Select (i => new Sprite (name + " " + i)).ToArray ();

	/// <summary>An explosion prefab, its clip named as the prefab.</summary>
	public static GameObject Explosion (string name)
	{
		var go = Obj (name);
		Anim (go, name);
		return Engine.Prefab (go);
	}

	public static GameObject GameManager ()
	{
		var manager = Add<Game_Manager> ("Game Manager", null, "Game Manager");
		manager.PowerupLevel = new[] { 1, 1, 1, 1, 1 };
		manager.DurationLevel = new[] { 1, 1, 1, 1, 1 };
		return Engine.Prefab (manager.gameObject);
	}

	/// <summary>The core a destroyed ball leaves: kind i gives powerup i.</summary>
	public static Core_Behavior Core (int kind)
	{
		var core = Add<Core_Behavior> (Kinds[kind] + "Core", null, "Core");
		core.CoreType = kind;
		core.CoreValue = kind + 1;
		core.Durability = 2;
		core.Lifetime = 10;
		core.PowerupDuration = 5;
		core.PowerupGlowSize = 0.15f;
		core.Explosion = Explosion (Kinds[kind] + " Explosion");
		Add<SpriteRenderer> ("Glow", core.transform).color = Colors[kind];
		Engine.Prefab (core.gameObject);
		return core;
	}
}

// Stand-in for the Unity engine's components (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.SceneManagement): the data the scripts read and write, no drawing or sound. Physics
// moves bodies by their velocity; collisions are reported by the host (Engine.Collide).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1;
	}

	public class Collider2D : Behaviour { }

	public struct ContactPoint2D
	{
		public Vector2 normal;
	}

	public class Collision2D
	{
		public Collider2D collider;
		public ContactPoint2D[] contacts;
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public sealed class AnimationClip : Object
	{
		public AnimationClip (string name) { this.name = name; }
	}

	public sealed class AnimationState
	{
		public float speed = 1, time;
		public WrapMode wrapMode;
	}

	/// <summary>Holds one clip, its name as its only state; Play marks it playing.</summary>
	public sealed class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool isPlaying;
		AnimationState state;

		public AnimationState this[string name] => clip != null && clip.name == name ? state ??= new AnimationState () : null;
		public void Play () => isPlaying = true;
	}

	public sealed class AudioSource : Behaviour
	{
		public bool mute, isPlaying;
		public float pitch = 1;
		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;
	}

	public sealed class AudioListener : Behaviour { }

	public sealed class Sprite : Object
	{
		public Sprite (string name) { this.name = name; }
	}

	public sealed class SpriteRenderer : Component
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public sealed class Camera : Behaviour
	{
		public Rect rect = new Rect (0, 0, 1, 1);
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		float fill = 1;
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01 (value); }
	}

	public class Button : Behaviour
	{
		public Events.UnityEvent onClick = new Events.UnityEvent ();
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction> ();
		public void AddListener (UnityAction call) => calls.Add (call);
		public void Invoke () { foreach (var call in calls) call (); }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		public static EventSystem current = new EventSystem ();
		public GameObject currentSelectedGameObject;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>The scene is loaded at the end of the frame.</summary>
		public static void LoadScene (int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex.ToString ();
		public static void LoadScene (string sceneName) => Engine.pendingScene = sceneName;
	}
}

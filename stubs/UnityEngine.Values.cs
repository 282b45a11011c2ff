// Stand-in for the Unity engine (UnityEngine): the value types, Mathf, Random, Time, Input, Screen,
// Application, PlayerPrefs and Debug, with only the members the scripts call. Engine (Engine.cs)
// sets what a real device would give: input, screen size and the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public float magnitude => (float) Math.Sqrt (x * x + y * y);
		public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : default;
		public static float Distance (Vector2 a, Vector2 b) => (a - b).magnitude;
		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);
		public static Vector2 operator - (Vector2 a, Vector2 b) => new Vector2 (a.x - b.x, a.y - b.y);
		public static Vector2 operator * (Vector2 a, float d) => new Vector2 (a.x * d, a.y * d);
		public static Vector2 operator / (Vector2 a, float d) => new Vector2 (a.x / d, a.y / d);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
		public override string ToString () => $"({x:0.00}, {y:0.00})";
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => default;
		public static Vector3 one => new Vector3 (1, 1, 1);
		public static Vector3 right => new Vector3 (1, 0, 0);
		public float magnitude => (float) Math.Sqrt (x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : default;
		public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Scale (Vector3 a, Vector3 b) => new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01 (t);
		public static Vector3 Reflect (Vector3 d, Vector3 n) => d - n * (2 * (d.x * n.x + d.y * n.y + d.z * n.z));
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.x / d, a.y / d, a.z / d);
		public override string ToString () => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	/// <summary>A rotation about z, in degrees: all a 2D game turns by.</summary>
	public struct Quaternion
	{
		public float angle;
		public static Quaternion identity => default;
		/// <summary>
		/// Only z is kept, wrapped into 0 up to 360; x and y are ignored. Unity builds a full 3D
		/// rotation from all three angles.
		/// </summary>
		public static Quaternion Euler (float x, float y, float z) => new Quaternion { angle = (z % 360 + 360) % 360 };
		internal Vector3 Turn (Vector3 v)
		{
			double a = angle * Math.PI / 180, c = Math.Cos (a), s = Math.Sin (a);
			return new Vector3 ((float) (v.x * c - v.y * s), (float) (v.x * s + v.y * c), v.z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color (1, 1, 1);
		public override string ToString () => $"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public override string ToString () => $"(x:{x:0.000}, y:{y:0.000}, width:{width:0.000}, height:{height:0.000})";
	}

	public static class Mathf
	{
		public const float Rad2Deg = 57.29578f;
		public static float Floor (float f) => (float) Math.Floor (f);
		public static float Abs (float f) => Math.Abs (f);
		public static float Sin (float f) => (float) Math.Sin (f);
		public static float Atan2 (float y, float x) => (float) Math.Atan2 (y, x);
		public static float Clamp01 (float f) => Math.Clamp (f, 0, 1);
	}

	public static class Random
	{
		internal static System.Random source = new System.Random ();
		/// <summary>An int from min up to but not including max.</summary>
		public static int Range (int min, int max) => source.Next (min, max);
		public static void InitState (int seed) => source = new System.Random (seed);
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { A = 97 }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 deltaPosition;
		public float deltaTime;
	}

	/// <summary>Input as the host holds it: one touch at the most, keys, and the tilt.</summary>
	public static class Input
	{
		public static Touch? touch;
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		public static Vector3 acceleration;
		public static int touchCount => touch == null ? 0 : 1;
		/// <summary>
		/// The index is ignored and the one held touch is returned, or an exception is thrown when
		/// no touch is held. Unity returns the touch at that index.
		/// </summary>
		public static Touch GetTouch (int index) => touch.Value;
		public static bool GetKey (KeyCode key) => keys.Contains (key);
	}

	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	public static class Screen
	{
		public static int width = 1280, height = 800, sleepTimeout = SleepTimeout.SystemSetting;
	}

	public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		static string data = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.UserProfile), ".local", "share", "unity-game");
		public static string persistentDataPath { get { Directory.CreateDirectory (data); return data; } set => data = value; }
		/// <summary>
		/// The value is fixed to LinuxPlayer here, whereas Unity reports the platform the game is
		/// running on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		/// <summary>
		/// The address is only printed here; Unity opens it.
		/// </summary>
		public static void OpenURL (string url) => Engine.Print ("open URL: " + url);
		public static void LoadLevel (string name) => SceneManagement.SceneManager.LoadScene (name);
	}

	/// <summary>Kept as lines of key=value in PlayerPrefs.txt in persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		/// <summary>
		/// Prefs are kept in a text file in the data folder here, whereas Unity keeps them in each
		/// platform's own store.
		/// </summary>
		static string File => Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, string> Read () => System.IO.File.Exists (File)
			? System.IO.File.ReadAllLines (File).Select (l => l.Split ('=', 2)).ToDictionary (p => p[0], p => p[1])
			: new Dictionary<string, string> ();

		public static int GetInt (string key) => Read ().TryGetValue (key, out var v) ? int.Parse (v) : 0;

		public static void SetInt (string key, int value)
		{
			var all = Read ();
			all[key] = value.ToString ();
			System.IO.File.WriteAllLines (File, all.Select (p => p.Key + "=" + p.Value));
		}
	}

	public static class Debug
	{
		public static void Log (object message) => Engine.Print (message?.ToString ());
		public static void LogError (object message) => Engine.Print ("error: " + message);
	}
}

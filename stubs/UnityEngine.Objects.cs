// Stand-in for the Unity engine (UnityEngine): objects, components, the transform hierarchy and
// the messages the engine sends them. Only the members the scripts call, behaving as Unity does as
// far as the scripts rely on it. Not the engine: nothing is drawn, and Engine (Engine.cs) runs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		static bool Dead (Object o) => ReferenceEquals (o, null) || o.destroyed;
		public static implicit operator bool (Object o) => !Dead (o);
		public static bool operator == (Object a, Object b) => Dead (a) ? Dead (b) : !Dead (b) && ReferenceEquals (a, b);
		public static bool operator != (Object a, Object b) => !(a == b);
		public override bool Equals (object o) => o is Object other ? this == other : o == null && destroyed;
		public override int GetHashCode () => base.GetHashCode ();

		public static T Instantiate<T> (T original) where T : Object => Engine.Clone (original, null);
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate (original, position, rotation, null);
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return Engine.Clone (original, t => { t.parent = parent; t.position = position; t.rotation = rotation; });
		}

		/// <summary>
		/// A t of zero or less destroys the object at once here, so it reads as dead for the rest
		/// of the frame. Unity destroys it only after the current update loop.
		/// </summary>
		public static void Destroy (Object obj, float t = 0)
		{
			if (t <= 0) Engine.DestroyNow (obj);
			else Engine.After (t, () => Engine.DestroyNow (obj));
		}

		public static void DontDestroyOnLoad (Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			go.transform.root.gameObject.keepOnLoad = true;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component> ();
		internal bool keepOnLoad, prefab;
		bool self = true;

		public GameObject (string name = "New Game Object")
		{
			this.name = name;
			Attach (new Transform ());
			Engine.live.Add (this);
		}

		public Transform transform => (Transform) components[0];
		public bool activeSelf => self;
		public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool active { get => activeInHierarchy; set => SetActive (value); }

		public void SetActive (bool value)
		{
			if (value == self) return;
			bool was = activeInHierarchy;
			self = value;
			if (!was && activeInHierarchy) Engine.Activate (this);
		}

		internal T Attach<T> (T c) where T : Component
		{
			c.go = this;
			components.Add (c);
			return c;
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			var c = Attach (new T ());
			if (c is MonoBehaviour mb && activeInHierarchy && !prefab && !Engine.building) Engine.Wake (mb);
			return c;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public T GetComponentInChildren<T> ()
		{
			if (!activeInHierarchy) return default;
			var own = GetComponent<T> ();
			if (own != null) return own;
			foreach (Transform child in transform)
			{
				var found = child.gameObject.GetComponentInChildren<T> ();
				if (found != null) return found;
			}
			return default;
		}

		public bool CompareTag (string t) => tag == t;

		public static GameObject Find (string name) => Engine.Active ().FirstOrDefault (g => g.name == name);
		public static GameObject FindWithTag (string tag) => Engine.Active ().FirstOrDefault (g => g.tag == tag);
		public static GameObject FindGameObjectWithTag (string tag) => FindWithTag (tag);
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T> () => go.GetComponent<T> ();
		public T GetComponentInChildren<T> () => go.GetComponentInChildren<T> ();
		public bool CompareTag (string t) => go.CompareTag (t);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled => enabled && !destroyed && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine (IEnumerator routine) => Engine.StartCoroutine (this, routine);

		public void Invoke (string methodName, float time) => Engine.After (time, () => { if (this) Engine.Send (this, methodName); });
	}

	public sealed class Coroutine { }

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	/// <summary>Position and rotation about z, local to the parent; scale is local.</summary>
	public sealed class Transform : Component, IEnumerable
	{
		internal Transform up;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation;

		public Transform parent
		{
			get => up;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				up?.children.Remove (this);
				up = value;
				up?.children.Add (this);
				position = p;
				rotation = r;
			}
		}

		public Transform root => up == null ? this : up.root;
		public int childCount => children.Count;
		public Transform GetChild (int index) => children[index];
		public Transform FindChild (string n) => children.FirstOrDefault (c => c.name == n);
		public IEnumerator GetEnumerator () => children.ToArray ().GetEnumerator ();

		Vector3 Scale => up == null ? localScale : Vector3.Scale (up.Scale, localScale);

		/// <summary>
		/// Rotations combine here by adding z angles, because this Quaternion holds only an angle
		/// about z. Unity combines full 3D rotations.
		/// </summary>
		public Quaternion rotation
		{
			get => up == null ? localRotation : Quaternion.Euler (0, 0, up.rotation.angle + localRotation.angle);
			set => localRotation = up == null ? value : Quaternion.Euler (0, 0, value.angle - up.rotation.angle);
		}

		public Vector3 position
		{
			get => up == null ? localPosition : up.position + up.rotation.Turn (Vector3.Scale (up.Scale, localPosition));
			set
			{
				if (up == null) { localPosition = value; return; }
				Vector3 s = up.Scale, p = Quaternion.Euler (0, 0, -up.rotation.angle).Turn (value - up.position);
				localPosition = new Vector3 (s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, p.z);
			}
		}

		public Vector3 right
		{
			get => rotation.Turn (Vector3.right);
			set => rotation = Quaternion.Euler (0, 0, Mathf.Atan2 (value.y, value.x) * Mathf.Rad2Deg);
		}

		/// <summary>
		/// Only zAngle turns the transform here; xAngle and yAngle are ignored. Unity rotates about
		/// all three axes.
		/// </summary>
		public void Rotate (float xAngle, float yAngle, float zAngle) => localRotation = Quaternion.Euler (0, 0, localRotation.angle + zAngle);
	}
}

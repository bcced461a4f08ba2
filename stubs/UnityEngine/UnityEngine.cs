// Stand-in for the Unity engine, which hosts the game and is not rebuilt here: only the members
// that the game's scripts call, plus Engine, the host's side of the loop (build a scene, let time
// pass). It draws nothing and plays no sound.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The engine's loop, for the host: Step lets game time pass over the live objects.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject> ();
		static List<MonoBehaviour> toStart = new List<MonoBehaviour> ();
		static List<Invoke> invokes = new List<Invoke> ();
		static float now;

		class Invoke
		{
			public MonoBehaviour target;
			public string method;
			public float at;
			public float rate;
		}

		internal static void added (Component component)
		{
			if (component is MonoBehaviour behaviour)
				toStart.Add (behaviour);
		}

		internal static void invokeRepeating (MonoBehaviour target, string method, float delay, float rate)
		{
			invokes.Add (new Invoke { target = target, method = method, at = now + delay, rate = rate });
		}

		internal static void cancelInvoke (MonoBehaviour target, string method)
		{
			invokes.RemoveAll (i => i.target == target && i.method == method);
		}

		/// <summary>
		/// Starts the components not yet started, in the order they were added, then runs the
		/// invokes that fall due in the next seconds, in time order. A level asked for is loaded at
		/// the end: the scene is emptied and the level's name returned (null when none was asked).
		/// </summary>
		public static string Step (float seconds)
		{
			float end = now + seconds;
			List<MonoBehaviour> starting = toStart;
			toStart = new List<MonoBehaviour> ();
			foreach (MonoBehaviour behaviour in starting)
				call (behaviour, "Start", null);
			while (true) {
				Invoke next = null;
				foreach (Invoke i in invokes)
					if (i.at < end && (next == null || i.at < next.at))
						next = i;
				// Once a level is asked for, the frame ends and the old scene runs no more.
				if (next == null || (Application.levelToLoad != null && next.at > now))
					break;
				now = next.at;
				next.at += next.rate;
				call (next.target, next.method, null);
			}
			now = end;
			string level = Application.levelToLoad;
			if (level != null) {
				objects.Clear ();
				toStart.Clear ();
				invokes.Clear ();
				Application.levelToLoad = null;
				Application.loadedLevelName = level;
			}
			return level;
		}

		/// <summary>
		/// Calls a method, public or not, when the target has it; an exception is printed and the
		/// caller goes on, as in the engine.
		/// </summary>
		internal static void call (object target, string method, object value)
		{
			MethodInfo info = target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info == null)
				return;
			try {
				info.Invoke (target, info.GetParameters ().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				Console.WriteLine (e.InnerException.GetType ().Name + ": " + e.InnerException.Message);
			}
		}
	}

	public class GameObject
	{
		public string name;
		public Transform transform;
		public bool activeSelf = true;
		List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public static GameObject Find (string name)
		{
			return Engine.objects.Find (o => o.name == name);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T ();
			component.gameObject = this;
			// An object has one transform: a RectTransform takes the place of the plain one.
			if (component is Transform) {
				components.Remove (transform);
				transform = component as Transform;
			}
			components.Add (component);
			Engine.added (component);
			return component;
		}

		public Component GetComponent (string type)
		{
			return components.Find (c => c.GetType ().Name == type);
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
		}

		public void SendMessage (string methodName, object value = null)
		{
			foreach (Component component in components.ToArray ())
				if (component is MonoBehaviour)
					Engine.call (component, methodName, value);
		}
	}

	public class Component
	{
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public Component GetComponent (string type)
		{
			return gameObject.GetComponent (type);
		}
	}

	public class MonoBehaviour : Component
	{
		public AudioSource audio {
			get { return (AudioSource)GetComponent ("AudioSource"); }
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			Engine.invokeRepeating (this, methodName, time, repeatRate);
		}

		public void CancelInvoke (string methodName)
		{
			Engine.cancelInvoke (this, methodName);
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		List<Transform> children = new List<Transform> ();
		public Vector3 position;
		public Vector3 lossyScale = new Vector3 (1, 1, 1);

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform = value;
				value.children.Add (this);
			}
		}

		/// <summary>
		/// Follows a path of child names, such as "Name/Text"; null when a name is not found.
		/// </summary>
		public Transform FindChild (string path)
		{
			Transform found = this;
			foreach (string name in path.Split ('/'))
				found = found?.children.Find (c => c.gameObject.name == name);
			return found;
		}
	}

	public class RectTransform : Transform
	{
		public Rect rect;
	}

	public struct Rect
	{
		public float height;
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public class Canvas : Component
	{
	}

	public class Sprite
	{
		public string name;
	}

	public class AudioClip
	{
		public string name;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		/// <summary>
		/// What the source was told to play, for the host to show.
		/// </summary>
		public List<AudioClip> played = new List<AudioClip> ();

		public void PlayOneShot (AudioClip clip)
		{
			played.Add (clip);
		}

		public void Play ()
		{
			played.Add (clip);
		}
	}

	public static class Application
	{
		public static string loadedLevelName;
		internal static string levelToLoad;

		public static void LoadLevel (string name)
		{
			levelToLoad = name;
		}
	}

	public static class Resources
	{
		/// <summary>
		/// A sprite for the file Resources/path.png beside the program, else null.
		/// </summary>
		public static T Load<T> (string path) where T : Sprite, new()
		{
			if (!File.Exists (Path.Combine (AppContext.BaseDirectory, "Resources", path + ".png")))
				return null;
			return new T { name = path };
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public static class Mathf
	{
		public static int CeilToInt (float f)
		{
			return (int)Math.Ceiling (f);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random ();

		/// <summary>
		/// From min up to max, max excluded.
		/// </summary>
		public static int Range (int min, int max)
		{
			return random.Next (min, max);
		}
	}
}

// Stand-in for the Unity engine (UnityEngine): the player loop, levels, time, screen, input and saved prefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate = -1;
		// Host side: how many frames a second the device manages (0: as many as asked), the levels'
		// builders, and the frame that the host runs.
		public static int deviceFrameRate;
		public static Action[] levels;
		public static int loadedLevel = -1;
		static int pendingLevel = -1;
		static bool building;
		internal static List<Transform> roots = new List<Transform>();
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static List<Invocation> invokes = new List<Invocation>();
		static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

		internal class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal double due;
			internal float rate;
		}

		public static void LoadLevel(int index)
		{
			pendingLevel = index;
		}

		/// <summary>
		/// The host calls this once per frame. Unlike Unity, which measures the real frame time,
		/// deltaTime here is a fixed 1/rate.
		/// </summary>
		public static void RunFrame()
		{
			int rate = targetFrameRate > 0 ? targetFrameRate : 60;
			if (deviceFrameRate > 0 && deviceFrameRate < rate)
				rate = deviceFrameRate;
			Time.deltaTime = 1f / rate;
			Time.now += 1.0 / rate;
			Behaviour[] behaviours = Object.FindObjectsOfType<Behaviour>();
			foreach (Behaviour behaviour in behaviours)
			{
				if (behaviour.live && !behaviour.started)
				{
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
			Call(behaviours, "Update");
			foreach (Invocation invocation in invokes.ToArray())
			{
				if (invocation.owner.destroyed)
				{
					invokes.Remove(invocation);
				}
				else if (invocation.due <= Time.now + 1e-4)
				{
					if (invocation.rate > 0)
						invocation.due += invocation.rate;
					else
						invokes.Remove(invocation);
					Call(invocation.owner, invocation.method);
				}
			}
			foreach (Behaviour behaviour in behaviours)
			{
				if (behaviour.live && behaviour is Animator)
					((Animator)behaviour).Step();
			}
			Call(behaviours, "LateUpdate");
			while (doomed.Count > 0)
			{
				GameObject go = doomed[0];
				doomed.RemoveAt(0);
				if (!go.destroyed)
					Kill(go);
			}
			if (pendingLevel >= 0)
				Load();
		}

		static void Load()
		{
			foreach (Transform root in roots.ToArray())
			{
				Kill(root.gameObject);
			}
			building = true;
			loadedLevel = pendingLevel;
			pendingLevel = -1;
			levels[loadedLevel]();
			building = false;
			foreach (Transform root in roots.ToArray())
			{
				Refresh(root.gameObject);
			}
		}

		static void Kill(GameObject go)
		{
			MarkDestroyed(go);
			Refresh(go);
			go.transform.siblings.Remove(go.transform);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component component in go.components)
			{
				component.destroyed = true;
			}
			foreach (Transform child in go.transform.children)
			{
				MarkDestroyed(child.gameObject);
			}
		}

		internal static void Refresh(GameObject go)
		{
			foreach (Component component in go.components.ToArray())
			{
				if (component is Behaviour)
					Refresh((Behaviour)component);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Refresh(child.gameObject);
			}
		}

		// Awake the first time the object is active, then OnEnable or OnDisable when that changes.
		internal static void Refresh(Behaviour behaviour)
		{
			if (building)
				return;
			bool active = behaviour.gameObject.activeInHierarchy;
			if (active && !behaviour.awoken)
			{
				behaviour.awoken = true;
				Call(behaviour, "Awake");
				active = behaviour.gameObject.activeInHierarchy;
			}
			bool live = active && behaviour.isEnabled;
			if (live != behaviour.live)
			{
				behaviour.live = live;
				Call(behaviour, live ? "OnEnable" : "OnDisable");
			}
		}

		static void Call(Behaviour[] behaviours, string method)
		{
			foreach (Behaviour behaviour in behaviours)
			{
				if (behaviour.live)
					Call(behaviour, method);
			}
		}

		// Calls a script's message by name, as the engine does; an exception is logged and the frame
		// goes on.
		internal static void Call(object target, string method)
		{
			Tuple<Type, string> key = Tuple.Create(target.GetType(), method);
			MethodInfo info;
			if (!methods.TryGetValue(key, out info))
			{
				for (Type t = key.Item1; info == null && t != null; t = t.BaseType)
				{
					info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				methods[key] = info;
			}
			if (info == null)
				return;
			try
			{
				info.Invoke(target, null);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
			}
		}
	}

	public static class Time
	{
		internal static double now;
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)now; } }
		/// <summary>
		/// This stub returns the simulated frame clock, unlike Unity, where realtimeSinceStartup is
		/// real elapsed time.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)now; } }
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed values in this stub, unlike Unity, which reports the actual screen size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	// As on a touch device, the first touch also moves and presses mouse button 0.
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		static Vector3 lastPosition;

		public static int touchCount { get { return touches.Length; } }

		public static Vector3 mousePosition
		{
			get
			{
				if (touchCount > 0)
					lastPosition = new Vector3(touches[0].position.x, touches[0].position.y, 0);
				return lastPosition;
			}
		}

		/// <summary>
		/// The button argument is ignored in this stub, unlike Unity, which tells mouse buttons
		/// apart.
		/// </summary>
		public static bool GetMouseButtonDown(int button)
		{
			return touchCount > 0 && touches[0].phase == TouchPhase.Began;
		}

		public static bool GetMouseButton(int button)
		{
			return touchCount > 0 && touches[0].phase != TouchPhase.Ended;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return touchCount > 0 && touches[0].phase == TouchPhase.Ended;
		}
	}

	// Kept as key=value lines in the file that PLAYERPREFS names, else PlayerPrefs.txt.
	public static class PlayerPrefs
	{
		static string path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt"; } }

		static Dictionary<string, int> Read()
		{
			Dictionary<string, int> prefs = new Dictionary<string, int>();
			if (File.Exists(path))
			{
				foreach (string line in File.ReadAllLines(path))
				{
					int at = line.LastIndexOf('=');
					prefs[line.Substring(0, at)] = int.Parse(line.Substring(at + 1));
				}
			}
			return prefs;
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Read().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> prefs = Read();
			prefs[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in prefs)
			{
				lines.Add(pair.Key + "=" + pair.Value);
			}
			File.WriteAllLines(path, lines);
		}

		public static void DeleteAll()
		{
			File.Delete(path);
		}
	}
}

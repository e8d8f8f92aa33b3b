// Stand-in for the Unity player loop (UnityEngine): the host's side of the engine. The host
// registers levels as code, presses keys and steps frames; this surface exists only here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static readonly List<(string level, bool additive, AsyncOperation operation)> loads = new List<(string, bool, AsyncOperation)>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
		internal static bool building;
		internal static int frameCount;

		// A level is a builder that lays out the scene's objects in code.
		public static void Register(string level, Action build)
		{
			levels[level] = build;
		}

		// Holds the key down for the next frame.
		public static void Press(KeyCode key)
		{
			pressed.Add(key);
		}

		// One frame: Start where due, Update, the coroutines, then the loads asked for.
		public static void Frame()
		{
			frameCount++;
			(keys, pressed) = (pressed, keys);
			pressed.Clear();
			foreach (MonoBehaviour behaviour in Behaviours().Where(behaviour => !behaviour.started))
			{
				if (behaviour.Live)
				{
					behaviour.started = true;
					if (behaviour.Call("Start") is System.Collections.IEnumerator routine)
					{
						behaviour.StartCoroutine(routine);
					}
				}
			}
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				if (behaviour.Live && behaviour.started)
				{
					behaviour.Call("Update");
				}
			}
			coroutines.ToList().ForEach(coroutine => coroutine.Step());
			coroutines.RemoveAll(coroutine => coroutine.done);
			while (loads.Count > 0)
			{
				var load = loads[0];
				loads.RemoveAt(0);
				Load(load.level, load.additive);
				load.operation.isDone = true;
			}
		}

		// A clean engine: every object destroyed, nothing loaded.
		public static void Reset()
		{
			objects.Where(gameObject => gameObject.transform.parent is null).ToList().ForEach(Object.Destroy);
			coroutines.Clear();
			loads.Clear();
			keys.Clear();
			pressed.Clear();
			frameCount = 0;
			Application.loadedLevelName = "";
		}

		internal static AsyncOperation Queue(string level, bool additive)
		{
			AsyncOperation operation = new AsyncOperation();
			if (levels.ContainsKey(level))
			{
				loads.Add((level, additive, operation));
			}
			else
			{
				Debug.LogError("Level '" + level + "' couldn't be loaded because it has not been added to the build settings.");
			}
			return operation;
		}

		private static MonoBehaviour[] Behaviours() => objects.SelectMany(gameObject => gameObject.components).OfType<MonoBehaviour>().ToArray();

		private static void Load(string level, bool additive)
		{
			if (!additive)
			{
				objects.Where(gameObject => gameObject.transform.parent is null && !gameObject.keep).ToList().ForEach(Object.Destroy);
				Application.loadedLevelName = level;
			}
			Debug.Log("Loading level " + level);
			int first = objects.Count;
			building = true;
			levels[level]();
			building = false;
			foreach (GameObject gameObject in objects.Skip(first).ToArray())
			{
				foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
				{
					if (!behaviour.awoken && gameObject.activeInHierarchy)
					{
						behaviour.Activate();
					}
				}
			}
		}
	}
}

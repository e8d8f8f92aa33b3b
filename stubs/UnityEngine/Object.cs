// Stand-in for Unity's engine (UnityEngine): objects, game objects, components and behaviours
// with Unity's life cycle, run by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		// As in Unity, a destroyed object equals null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public override bool Equals(object other) => base.Equals(other);

		public override int GetHashCode() => base.GetHashCode();

		public override string ToString() => name + " (" + GetType().FullName + ")";

		/// <summary>
		/// Destruction here happens at once and OnDestroy is never called, unlike Unity, which
		/// defers destruction to the end of the frame and then calls OnDestroy.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject gameObject)
			{
				gameObject.SetActive(false);
				gameObject.transform.parent?.children.Remove(gameObject.transform);
				foreach (GameObject child in gameObject.Descendants(false).ToArray())
				{
					child.destroyed = true;
					child.components.ForEach(component => component.destroyed = true);
					Host.objects.Remove(child);
				}
			}
			else if (obj is Component component)
			{
				if (component is MonoBehaviour behaviour && behaviour.Live)
				{
					behaviour.Call("OnDisable");
				}
				component.gameObject.components.Remove(component);
				component.destroyed = true;
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((target as Component)?.gameObject ?? (GameObject)target).keep = true;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		private bool active = true;

		public string tag = "Untagged";
		public Transform transform { get; }
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		// A Transform type among the components (RectTransform) stands in for the plain Transform.
		public GameObject(string name = "New Game Object", params Type[] components)
		{
			this.name = name;
			transform = (Transform)Activator.CreateInstance(components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
			transform.gameObject = this;
			this.components.Add(transform);
			Host.objects.Add(this);
		}

		public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		/// <summary>
		/// An undefined tag gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Host.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			if (component is MonoBehaviour behaviour && !Host.building && activeInHierarchy)
			{
				behaviour.Activate();
			}
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>() => Descendants(true).SelectMany(o => o.components).OfType<T>().ToArray();

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (was == activeInHierarchy || Host.building)
			{
				return;
			}
			foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour>())
			{
				if (value)
				{
					behaviour.Activate();
				}
				else if (behaviour.awoken && behaviour.enabled)
				{
					behaviour.Call("OnDisable");
				}
			}
		}

		// Calls the named method on every behaviour of this object, as a click does.
		public void SendMessage(string methodName)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
			{
				behaviour.Call(methodName);
			}
		}

		// This object and those below it; with activeOnly, not below an inactive child.
		internal IEnumerable<GameObject> Descendants(bool activeOnly)
		{
			yield return this;
			foreach (Transform child in transform.children.ToArray())
			{
				if (!activeOnly || child.gameObject.active)
				{
					foreach (GameObject gameObject in child.gameObject.Descendants(activeOnly))
					{
						yield return gameObject;
					}
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
	}

	public class MonoBehaviour : Component
	{
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal bool awoken, started;
		private bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled != value)
				{
					isEnabled = value;
					if (awoken && gameObject.activeInHierarchy)
					{
						Call(value ? "OnEnable" : "OnDisable");
					}
				}
			}
		}

		internal bool Live => !destroyed && awoken && isEnabled && gameObject.activeInHierarchy;

		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { owner = this, routine = routine };
			Host.coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Host.coroutines.ForEach(coroutine => coroutine.done |= coroutine.routine == routine);
		}

		// Awake the first time, then OnEnable while enabled.
		internal void Activate()
		{
			if (!awoken)
			{
				awoken = true;
				Call("Awake");
			}
			if (isEnabled)
			{
				Call("OnEnable");
			}
		}

		// Unity calls its messages by name, private and protected ones too.
		internal object Call(string methodName)
		{
			Type type = GetType();
			if (!methods.TryGetValue((type, methodName), out MethodInfo method))
			{
				method = methods[(type, methodName)] = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			}
			return method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		private object waitFor;
		private int frame = -1;

		// Runs to the next yield unless it waited for something unfinished or ran this frame.
		internal void Step()
		{
			if (owner == null || !owner.gameObject.activeInHierarchy)
			{
				done = true;
			}
			if (done || frame == Host.frameCount || waitFor is Coroutine { done: false } || waitFor is AsyncOperation { isDone: false })
			{
				return;
			}
			frame = Host.frameCount;
			done = !routine.MoveNext();
			waitFor = done ? null : routine.Current;
		}
	}
}

// Stand-in for the Unity engine's object model and player loop: plain C#, no renderer, no physics.
// Host plays the part of the engine's main loop; the rest carries the members that src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class Object
	{
		string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static T Instantiate<T>(T original) where T : Object
		{
			if (original is null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject gameObject = original as GameObject;
			Object copy = gameObject != null ? gameObject.Copy(null) : original.Clone();
			copy.name = original.name + "(Clone)";
			return (T)copy;
		}

		internal Object Clone() { return (Object)MemberwiseClone(); }

		/// <summary>
		/// Unlike Unity, which destroys at the end of the frame, this stub marks the object
		/// destroyed and detaches it at once.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject gameObject = obj as GameObject;
			if (gameObject != null)
				gameObject.Remove();
			else if (!(obj is null))
				obj.destroyed = true;
		}

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			if (a is null) return b is null || b.destroyed;
			if (b is null) return a.destroyed;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other is null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;
		public bool activeSelf { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// This stub only sets the flag; unlike Unity, it calls no OnEnable, OnDisable or deferred
		/// Awake.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			return Attach(component);
		}

		Component Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				behaviour.started = false;
				Host.behaviours.Add(behaviour);
				// Awake runs even when the object is inactive, unlike Unity, which waits until the
				// object is first activated.
				behaviour.Call("Awake");
			}
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>() where T : class
		{
			// Unlike Unity's default, this stub also searches inactive children.
			T found = GetComponent<T>();
			foreach (Transform child in transform.children)
				if (found == null)
					found = child.gameObject.GetComponentInChildren<T>();
			return found;
		}

		// Unity sends no message to an inactive object.
		public void SendMessage(string methodName, object value)
		{
			if (!activeInHierarchy)
				return;
			// A message that no script handles is ignored here, while Unity's SendMessage logs an
			// error by default.
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
				behaviour.Call(methodName, value);
		}

		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(name);
			copy.activeSelf = activeSelf;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localEulerAngles = transform.localEulerAngles;
			copy.transform.localScale = transform.localScale;
			foreach (Component component in components.Where(c => c != transform))
				copy.Attach((Component)component.Clone());
			foreach (Transform child in transform.children.ToList())
				child.gameObject.Copy(copy.transform);
			return copy;
		}

		internal void Remove()
		{
			destroyed = true;
			foreach (Component component in components)
				component.destroyed = true;
			Host.behaviours.RemoveAll(b => b.gameObject == this);
			transform.parent = null;
			foreach (Transform child in transform.children.ToList())
				child.gameObject.Remove();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Vector3 localEulerAngles = Vector3.zero;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Transform root { get { return parent == null ? this : parent.root; } }

		// World = parent's world + local.
		public Vector3 position
		{
			// This stub adds the parent's position and ignores its rotation and scale, which Unity
			// applies.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Vector3 eulerAngles
		{
			// Angles are added component by component, while Unity composes the rotations.
			get { return parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles; }
			set { localEulerAngles = parent == null ? value : value - parent.eulerAngles; }
		}

		/// <summary>Finds a descendant by child names, as in "a/b"; null when there is none.</summary>
		public Transform Find(string path)
		{
			Transform found = this;
			foreach (string part in path.Split('/'))
				if (found != null)
					found = found.children.FirstOrDefault(c => c.name == part);
			return found;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal bool running { get { return enabled && gameObject.activeInHierarchy; } }

		// Private methods are found by name, as Unity does.
		internal object Call(string methodName, params object[] args)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
				null, args.Select(a => a == null ? typeof(object) : a.GetType()).ToArray(), null)
				?? GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
			return method == null ? null : method.Invoke(this, args);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine);
			if (coroutine.Step())
				Host.coroutines.Add(coroutine);
			return coroutine;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)Call(methodName));
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine
	{
		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		float resumeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal bool alive { get { return !owner.destroyed && owner.gameObject.activeInHierarchy; } }

		internal bool ready
		{
			get
			{
				object wait = routine.Current;
				if (wait is WaitForSeconds) return Time.time >= resumeAt - 0.0001f;
				if (wait is WWW) return ((WWW)wait).isDone;
				if (wait is Coroutine) return ((Coroutine)wait).done;
				return true;
			}
		}

		// Runs to the next yield; false once the routine has ended.
		internal bool Step()
		{
			done = !routine.MoveNext();
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			if (!done && wait != null)
				resumeAt = Time.time + wait.seconds;
			return !done;
		}
	}

	/// <summary>
	/// The engine's part: the world's scripts, the frame loop and what the host delivers to them.
	/// </summary>
	public static class Host
	{
		public const float step = 0.02f;
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static bool quit;
		static int frame;

		/// <summary>Runs frames for that span of game time, ending early after Application.Quit().</summary>
		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / step); i > 0 && !quit; i--)
				Frame();
		}

		static void Frame()
		{
			frame++;
			Time.time = frame * step;
			Time.deltaTime = step;
			foreach (MonoBehaviour behaviour in behaviours.ToList().Where(b => b.running && !b.started))
			{
				behaviour.started = true;
				IEnumerator routine = behaviour.Call("Start") as IEnumerator;
				if (routine != null)
					behaviour.StartCoroutine(routine);
			}
			foreach (MonoBehaviour behaviour in behaviours.ToList())
				if (behaviour.running && behaviour.started)
					behaviour.Call("Update");
			foreach (Coroutine coroutine in coroutines.ToList())
			{
				if (!coroutine.alive)
					coroutine.done = true;
				else if (coroutine.ready)
					coroutine.Step();
				if (coroutine.done)
					coroutines.Remove(coroutine);
			}
			keysDown.Clear();
		}

		/// <summary>Holds the key down for the next frame.</summary>
		public static void PressKey(KeyCode key) { keysDown.Add(key); }

		/// <summary>Delivers a drag to the object's enabled scripts.</summary>
		public static void Drag(GameObject target, Vector2 delta)
		{
			foreach (IDragHandler handler in target.components.OfType<IDragHandler>().ToList())
				if (((Behaviour)handler).enabled)
					handler.OnDrag(new PointerEventData { delta = delta });
		}

		/// <summary>Empties the world and sets the clock back, for a new scene.</summary>
		public static void Reset()
		{
			foreach (MonoBehaviour behaviour in behaviours.ToList())
				Object.Destroy(behaviour.gameObject);
			coroutines.Clear();
			keysDown.Clear();
			quit = false;
			frame = 0;
			Time.time = 0;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application
	{
		public static string dataPath = string.Empty;
		public static string persistentDataPath = string.Empty;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static void Quit() { Host.quit = true; }
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
	}
}

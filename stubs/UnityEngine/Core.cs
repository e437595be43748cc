// Stands in for the Unity engine's core: objects, components, the hierarchy, the lifecycle
// messages (Awake, OnEnable, Start, Update), coroutines, time and the console.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string n;
		public virtual string name { get => n; set => n = value; }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		public Transform transform { get; private set; }
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.p == null || transform.p.gameObject.activeInHierarchy);

		public GameObject(string name = "New Game Object", params Type[] components)
		{
			this.name = name;
			Player.objects.Add(this);
			transform = (Transform)AddComponent(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
			foreach (Type t in components)
				AddComponent(t);
		}

		/// <summary>
		/// Only an exact name match is found here, unlike Unity, whose Find also takes a hierarchy
		/// path with names joined by slashes.
		/// </summary>
		public static GameObject Find(string name) => Player.objects.Find(o => o.name == name && o.activeInHierarchy);

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type t)
		{
			//UI components need a RectTransform, as in Unity: the Transform is swapped for one
			if (transform != null && !(transform is RectTransform) && (t == typeof(RectTransform) || typeof(EventSystems.UIBehaviour).IsAssignableFrom(t)))
			{
				Transform old = transform;
				RectTransform r = new RectTransform { gameObject = this, p = old.p, kids = old.kids, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
				foreach (Transform k in r.kids)
					k.p = r;
				if (r.p != null)
					r.p.kids[r.p.kids.IndexOf(old)] = r;
				comps[0] = transform = r;
			}
			if (transform != null && typeof(Transform).IsAssignableFrom(t))
				return transform;
			Component c = (Component)Activator.CreateInstance(t);
			c.gameObject = this;
			comps.Add(c);
			if (c is MonoBehaviour m)
			{
				//the game's behaviours get the messages; the engine's own (UI) have none
				if (t.Namespace == null || !t.Namespace.StartsWith("UnityEngine"))
					Player.behaviours.Add(m);
				if (activeInHierarchy)
					m.Wake();
			}
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in comps)
				if (c is T t)
					return t;
			return default;
		}

		//itself first, then its children depth first
		public T GetComponentInChildren<T>()
		{
			// Inactive children are searched too in this stub, unlike Unity, whose
			// GetComponentInChildren without an argument returns components on active objects
			// only.
			T r = GetComponent<T>();
			for (int i = 0; r == null && i < transform.kids.Count; i++)
				r = transform.kids[i].gameObject.GetComponentInChildren<T>();
			return r;
		}

		public void SetActive(bool value)
		{
			if (value == activeSelf)
				return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (value)
				Wake();
			else if (was)
				Sleep(transform);
		}

		//Awake and OnEnable for the behaviours that became active (not while a scene loads)
		internal void Wake()
		{
			if (!activeInHierarchy)
				return;
			foreach (Component c in comps.ToArray())
				(c as MonoBehaviour)?.Wake();
			foreach (Transform k in transform.kids.ToArray())
				k.gameObject.Wake();
		}

		//deactivation stops the coroutines of every behaviour below
		internal static void Sleep(Transform t)
		{
			// Deactivation here only stops coroutines and marks each behaviour not live; unlike
			// Unity, no OnDisable message is sent.
			foreach (Component c in t.gameObject.comps)
				if (c is MonoBehaviour m)
				{
					m.live = false;
					m.StopAllCoroutines();
				}
			foreach (Transform k in t.kids)
				if (k.gameObject.activeSelf)
					Sleep(k);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
	}

	public class Transform : Component
	{
		internal Transform p;
		internal List<Transform> kids = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => p; set => SetParent(value); }
		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];
		public Vector3 position { get => p == null ? localPosition : p.TransformPoint(localPosition); set => localPosition = p == null ? value : p.InverseTransformPoint(value); }
		public Quaternion rotation { get => p == null ? localRotation : p.rotation * localRotation; set => localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
		public Vector3 lossyScale => p == null ? localScale : Vector3.Scale(p.lossyScale, localScale);
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

		public Vector3 TransformPoint(Vector3 v)
		{
			Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, v);
			return p == null ? q : p.TransformPoint(q);
		}

		public Vector3 InverseTransformPoint(Vector3 v)
		{
			Vector3 q = Quaternion.Inverse(localRotation) * ((p == null ? v : p.InverseTransformPoint(v)) - localPosition);
			return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
		}

		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool was = gameObject.activeInHierarchy;
			p?.kids.Remove(this);
			p = parent;
			parent?.kids.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				localScale = parent == null ? ws : new Vector3(Div(ws.x, parent.lossyScale.x), Div(ws.y, parent.lossyScale.y), Div(ws.z, parent.lossyScale.z));
			}
			if (gameObject.activeInHierarchy)
				gameObject.Wake();
			else if (was)
				GameObject.Sleep(this);
		}
	}

	//anchoredPosition is the x and y of localPosition; the world position of a UI object is its screen pixel
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
	}

	public class Behaviour : Component
	{
		bool en = true;
		public bool enabled
		{
			get => en;
			set
			{
				en = value;
				if (this is MonoBehaviour m)
				{
					// Disabling only clears live in this stub; unlike Unity, no OnDisable message
					// is sent.
					if (!value)
						m.live = false;
					else if (m.awoken)
						m.Wake();
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;

		internal void Wake()
		{
			if (Player.loading)
				return;
			if (!awoken)
			{
				awoken = true;
				Player.Call(this, "Awake");
			}
			if (enabled && !live && gameObject.activeInHierarchy)
			{
				live = true;
				Player.Call(this, "OnEnable");
			}
		}

		//runs the routine at once up to its first yield
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { e = routine, owner = this };
			Player.routines.Add(c);
			c.Step();
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Player.routines)
				if (c.owner == this)
					c.done = true;
		}
	}

	public class YieldInstruction { }

	public class WaitForEndOfFrame : YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal IEnumerator e;
		internal MonoBehaviour owner;
		internal object wait;
		internal float until;
		internal int tick;
		internal bool done;
		internal Coroutine waiter;

		internal void Step()
		{
			try
			{
				if (!e.MoveNext())
				{
					Finish();
					return;
				}
			}
			catch (Exception x)
			{
				Debug.Log(x.ToString());
				Finish();
				return;
			}
			wait = e.Current;
			tick = Player.tick;
			if (wait is IEnumerator n)
				wait = owner.StartCoroutine(n);
			if (wait is WaitForSeconds s)
				until = Time.time + s.seconds;
			if (wait is Coroutine c)
				c.waiter = this;
		}

		//a routine waiting on this one goes on at once
		void Finish()
		{
			done = true;
			if (waiter != null && !waiter.done)
				waiter.Step();
		}
	}

	public static class Time
	{
		/// <summary>
		/// These are plain writable fields in this stub, unlike Unity, where time and deltaTime are
		/// read-only properties that the engine advances.
		/// </summary>
		public static float time, unscaledTime, deltaTime, unscaledDeltaTime, timeScale = 1, fixedDeltaTime = 0.02f;
	}

	public static class Debug
	{
		public static void Log(object message) => Player.Out.WriteLine(message);
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}
}

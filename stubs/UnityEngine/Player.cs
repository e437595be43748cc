// Stands in for the Unity engine's player: loads the scene, runs frames at 60 a second of game time
// and takes the phone's input (taps, swipes, back key, focus) from commands, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Assets.SimpleAndroidNotifications;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Player
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<GridLayoutGroup> grids = new List<GridLayoutGroup>();
		internal static int W, H, tick;
		internal static bool loading, quit;
		public static TextWriter Out = Console.Out;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		//resets the engine, then builds the scene: Awake/OnEnable of what buildScene made run after it, in creation order
		public static void Load(int width, int height, string dataPath, Action buildScene)
		{
			W = width;
			H = height;
			objects.Clear();
			behaviours.Clear();
			routines.Clear();
			grids.Clear();
			tick = 0;
			quit = false;
			Out = Console.Out;
			Time.time = Time.unscaledTime = 0;
			Time.deltaTime = Time.unscaledDeltaTime = 1 / 60f;
			Time.timeScale = 1;
			Input.touch = null;
			Input.escape = false;
			Input.mousePosition = Vector3.zero;
			Input.multiTouchEnabled = true;
			Camera.main = null;
			Random.r = new System.Random(0);
			Application.persistentDataPath = dataPath;
			Application.targetFrameRate = -1;
			Directory.CreateDirectory(dataPath);
			PlayerPrefs.Load();
			SmartLocalization.LanguageManager.Reset();
			NotificationManager.Reset();
			loading = true;
			buildScene();
			loading = false;
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.gameObject.activeInHierarchy)
					b.Wake();
		}

		//runs the commands until quit, Application.Quit or the end of input, then sends OnApplicationQuit to the active behaviours
		public static void Run(TextReader commands, TextWriter output)
		{
			Out = output;
			string line;
			while (!quit && (line = commands.ReadLine()) != null)
				Command(line);
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.gameObject.activeInHierarchy)
					Call(b, "OnApplicationQuit");
		}

		//one device command, echoed to Out
		public static void Command(string line)
		{
			Out.WriteLine("> " + line);
			string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (a.Length > 0 ? a[0] : "")
			{
				case "wait":
					for (int i = (int)Math.Round(F(a[1]) * 60); i > 0; i--)
						Frame();
					break;
				case "click":
					Click(string.Join(" ", a, 1, a.Length - 1));
					break;
				case "touch":
					Finger(TouchPhase.Began, F(a[1]), F(a[2]));
					Finger(TouchPhase.Ended, F(a[1]), F(a[2]));
					break;
				case "swipe":
					for (int i = 0; i <= 11; i++)
						Finger(i == 0 ? TouchPhase.Began : i == 11 ? TouchPhase.Ended : TouchPhase.Moved, F(a[1]) + F(a[3]) * Math.Min(i, 10) / 10, F(a[2]) + F(a[4]) * Math.Min(i, 10) / 10);
					break;
				case "drag":
					Drag(string.Join(" ", a, 1, a.Length - 2), F(a[a.Length - 1]));
					break;
				case "key":
					Input.escape = true;
					Frame();
					Input.escape = false;
					break;
				case "focus":
					Send("OnApplicationFocus", a[1] == "on");
					break;
				case "pause":
					Send("OnApplicationPause", a[1] == "on");
					break;
				case "screen":
					foreach (GameObject o in objects.ToArray())
						if (o.transform.p == null)
							Print(o.transform);
					break;
				case "quit":
					quit = true;
					break;
			}
		}

		static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

		//one frame; input runs where the event system would, before the Updates
		static void Frame(Action input = null)
		{
			if (quit)
				return;
			// Every frame lasts exactly 1/60 s of unscaled time, and Application.targetFrameRate
			// is never read, whereas Unity measures deltaTime from the real frame.
			Time.unscaledDeltaTime = 1 / 60f;
			Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += Time.unscaledDeltaTime;
			int t0 = ++tick;
			MonoBehaviour[] all = behaviours.ToArray();
			foreach (MonoBehaviour b in all)
				if (b.live && !b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			if (input != null)
				Safe(input);
			foreach (MonoBehaviour b in all)
				if (b.live && b.started)
					Call(b, "Update");
			foreach (Coroutine c in routines.ToArray())
				if (!c.done && c.tick < t0 && !(c.wait is WaitForEndOfFrame) && (!(c.wait is WaitForSeconds) || Time.time >= c.until) && (!(c.wait is Coroutine k) || k.done))
					c.Step();
			foreach (GridLayoutGroup g in grids)
				if (g.enabled && g.gameObject.activeInHierarchy)
					g.Layout();
			int t1 = ++tick;
			foreach (Coroutine c in routines.ToArray())
				if (!c.done && c.tick < t1 && c.wait is WaitForEndOfFrame)
					c.Step();
			routines.RemoveAll(c => c.done);
		}

		//sends a message as Unity does: by name, private or public; an exception is printed and the game goes on
		internal static void Call(MonoBehaviour b, string name, params object[] args)
		{
			if (!methods.TryGetValue((b.GetType(), name), out MethodInfo m))
				methods[(b.GetType(), name)] = m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				Safe(() =>
				{
					if (m.Invoke(b, args) is System.Collections.IEnumerator e)
						b.StartCoroutine(e);
				});
		}

		static void Safe(Action a)
		{
			try
			{
				a();
			}
			catch (Exception e)
			{
				Debug.Log((e is TargetInvocationException ? e.InnerException : e).ToString());
			}
		}

		static void Finger(TouchPhase phase, float x, float y, Action input = null)
		{
			Input.touch = new Touch { phase = phase, position = new Vector2(x, y) };
			Input.mousePosition = new Vector3(x, y);
			Frame(input);
			if (phase == TouchPhase.Ended)
				Input.touch = null;
		}

		static void Click(string name)
		{
			Button b = objects.Find(o => o.name == name && o.activeInHierarchy && o.GetComponent<Button>() != null)?.GetComponent<Button>();
			if (b == null)
				Out.WriteLine("click " + name + ": inactive");
			else if (!b.interactable)
				Out.WriteLine("click " + name + ": not interactable");
			else if (Cover(b.transform) is GameObject top)
				Out.WriteLine("click " + name + ": covered by " + top.name);
			else
				Frame(b.onClick.Invoke);
		}

		//the front-most UI element at the button's centre, when it is not the button or a part of it
		static GameObject Cover(Transform button)
		{
			List<RaycastResult> hits = new List<RaycastResult>();
			// Only the first active object holding a GraphicRaycaster is asked, whereas Unity's
			// event system combines every raycaster; with no raycaster, hits stays empty, t starts
			// at the button and the button counts as uncovered.
			objects.Find(o => o.activeInHierarchy && o.GetComponent<GraphicRaycaster>() != null)?.GetComponent<GraphicRaycaster>().Raycast(new PointerEventData(null) { position = button.position }, hits);
			Transform t = hits.Count > 0 ? hits[0].gameObject.transform : button;
			while (t != null && t != button)
				t = t.parent;
			return t == null ? hits[0].gameObject : null;
		}

		static void Drag(string name, float dx)
		{
			GameObject go = GameObject.Find(name);
			if (go == null)
			{
				Out.WriteLine("drag " + name + ": inactive");
				return;
			}
			Vector3 c = ScreenPoint(go.transform);
			Finger(TouchPhase.Began, c.x, c.y, () => Fire(go, EventTriggerType.BeginDrag));
			for (int i = 1; i <= 10; i++)
				Finger(TouchPhase.Moved, c.x + dx * i / 10, c.y);
			Finger(TouchPhase.Ended, c.x + dx, c.y, () => Fire(go, EventTriggerType.EndDrag));
		}

		static void Fire(GameObject go, EventTriggerType type)
		{
			foreach (EventTrigger.Entry e in go.GetComponent<EventTrigger>().triggers)
				if (e.eventID == type)
					e.callback.Invoke(new PointerEventData(null) { position = Input.touch.Value.position });
		}

		static void Send(string message, bool value) => Frame(() =>
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.gameObject.activeInHierarchy)
					Call(b, message, value);
		});

		//a UI object's world position is its screen pixel; others go through the main camera
		static Vector3 ScreenPoint(Transform t) => t is RectTransform ? t.position : Camera.main.WorldToScreenPoint(t.position);

		static void Print(Transform t)
		{
			GameObject o = t.gameObject;
			if (!o.activeSelf)
				return;
			string s = o.GetComponent<Button>() is Button b ? "Button " + o.name + (b.interactable ? " on" : " off")
				: o.GetComponent<Text>() is Text x ? "Text " + o.name + " \"" + x.text?.Replace("\n", "\\n") + "\""
				: o.GetComponent<Image>() is Image i ? "Image " + o.name + " " + (i.sprite?.name ?? "-")
				: o.GetComponent<SpriteRenderer>() is SpriteRenderer r ? "Sprite " + o.name + " " + (o.tag == "Untagged" ? "-" : o.tag) + " " + (r.sprite?.name ?? "-")
				: null;
			Vector3 p = s == null ? default : ScreenPoint(t);
			if (s != null && p.x >= 0 && p.x <= W && p.y >= 0 && p.y <= H)
				Out.WriteLine(s + " (" + (int)Math.Round(p.x) + ", " + (int)Math.Round(p.y) + ")");
			foreach (Transform k in t.kids)
				Print(k);
		}
	}
}

// Stands in for the Unity engine's services: input, stored preferences, the application, the
// camera, 2D physics, sprites, particles, audio, resources and JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	//fed by the player: one finger at most
	public static class Input
	{
		internal static Touch? touch;
		internal static bool escape;
		public static bool multiTouchEnabled = true;
		public static Vector3 mousePosition;
		public static int touchCount => touch == null ? 0 : 1;
		public static Touch GetTouch(int index) => touch.Value;
		/// <summary>
		/// The key argument is ignored, so this is true for any key during a frame the player runs
		/// with escape set, unlike Unity, which answers only for the key asked.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) => escape;
	}

	//kept in prefs.json in the data folder, written on every change
	public static class PlayerPrefs
	{
		static Dictionary<string, string> d;
		static string Path => System.IO.Path.Combine(Application.persistentDataPath, "prefs.json");

		internal static void Load() => d = File.Exists(Path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path)) : new Dictionary<string, string>();
		public static bool HasKey(string key) => d.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => d.TryGetValue(key, out string v) && v[0] == 'i' ? int.Parse(v.Substring(1)) : defaultValue;
		public static string GetString(string key, string defaultValue = "") => d.TryGetValue(key, out string v) && v[0] == 's' ? v.Substring(1) : defaultValue;
		public static void SetInt(string key, int value) => Set(key, "i" + value);
		public static void SetString(string key, string value) => Set(key, "s" + value);
		public static void Save() => File.WriteAllText(Path, JsonSerializer.Serialize(d));

		static void Set(string key, string value)
		{
			d[key] = value;
			Save();
		}
	}

	public static class Application
	{
		public static string persistentDataPath;
		public static int targetFrameRate;
		public static void Quit() => Player.quit = true;
	}

	//orthographic, looking down -z; the screen is Player's size, y up from the bottom-left
	public class Camera : Behaviour
	{
		public static Camera main;
		public bool orthographic;
		public float orthographicSize = 5;
		/// <summary>
		/// The first Camera made while main is null becomes main, whatever its tag, where Unity's
		/// Camera.main is the enabled camera tagged MainCamera.
		/// </summary>
		public Camera() { if (main == null) main = this; }
		public int pixelWidth => Player.W;
		public int pixelHeight => Player.H;
		public float aspect => (float)Player.W / Player.H;
		/// <summary>
		/// The orthographic field is never read, so a perspective camera maps the same way here,
		/// unlike Unity; with H 1920 and orthographicSize 5, k is 192 pixels per world unit.
		/// </summary>
		float k => Player.H / (2 * orthographicSize);

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) * k + Player.W / 2f, (p.y - c.y) * k + Player.H / 2f, p.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - Player.W / 2f) / k + c.x, (p.y - Player.H / 2f) / k + c.y, p.z + c.z);
		}
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		//a ray starting inside a box hits it first (distance 0), else the nearest box along the ray
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			RaycastHit2D hit = default;
			float best = float.MaxValue;
			foreach (GameObject go in Player.objects)
			{
				BoxCollider2D b = go.GetComponent<BoxCollider2D>();
				if (b == null || !b.enabled || !go.activeInHierarchy)
					continue;
				Vector3 c = go.transform.position, s = Vector3.Scale(b.size, go.transform.lossyScale);
				float[] o = { origin.x, origin.y }, d = { direction.x, direction.y }, lo = { c.x - Math.Abs(s.x) / 2, c.y - Math.Abs(s.y) / 2 }, hi = { c.x + Math.Abs(s.x) / 2, c.y + Math.Abs(s.y) / 2 };
				float t0 = float.MinValue, t1 = float.MaxValue;
				for (int i = 0; i < 2; i++)
				{
					if (d[i] == 0)
					{
						if (o[i] < lo[i] || o[i] > hi[i])
							t0 = float.MaxValue;
						continue;
					}
					float a = (lo[i] - o[i]) / d[i], e = (hi[i] - o[i]) / d[i];
					t0 = Math.Max(t0, Math.Min(a, e));
					t1 = Math.Min(t1, Math.Max(a, e));
				}
				float t = Math.Max(t0, 0);
				if (t <= t1 && t < best)
				{
					best = t;
					hit.collider = b;
				}
			}
			return hit;
		}
	}

	public class Sprite : Object
	{
		//a blank placeholder with a name
		public static Sprite Create(string name) => new Sprite { name = name };
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
		public int sortingOrder;
	}

	//plays for duration seconds of scaled game time
	public class ParticleSystem : Component
	{
		public float duration = 1;
		float end;
		public bool isPlaying => Time.time < end;
		public void Play() => end = Time.time + duration;
		public void Stop() => end = 0;
	}

	public class AudioClip : Object
	{
		public float length;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	//nothing is heard; a clip that does not loop plays for its length
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute, loop;
		public float volume = 1;
		bool playing;
		float end;
		public bool isPlaying => playing && (loop || Time.unscaledTime < end);
		public void Stop() => playing = false;
		public void PlayOneShot(AudioClip clip) { }

		public void Play()
		{
			playing = true;
			end = Time.unscaledTime + (clip == null ? 0 : clip.length);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
	}

	/// <summary>
	/// A missing file throws from File.ReadAllText here, where Unity's Resources.Load returns null;
	/// any T other than TextAsset gives null.
	/// </summary>
	public static class Resources
	{
		//"X" is the file Resources/X.txt beside the program
		public static T Load<T>(string path) where T : Object => new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt"))) as T;
	}

	public static class JsonUtility
	{
		/// <summary>
		/// Writes public properties as well as public fields and leaves out private fields marked
		/// SerializeField, unlike Unity's JsonUtility, which writes serialized fields only.
		/// </summary>
		public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true });
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
	}
}

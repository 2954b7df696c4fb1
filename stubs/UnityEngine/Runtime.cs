// Stand-in for the game engine's static services, values and built-in components (UnityEngine):
// only the members the game's scripts use. Not the engine: no physics, rendering or sound output.
namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Math.Clamp (t, 0, 1);
		}

		public override string ToString () => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion ();
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();

		/// <summary>The top value is excluded.</summary>
		public static int Range (int min, int max) => random.Next (min, max);
	}

	public static class Time
	{
		/// <summary>The frame's seconds times the time scale.</summary>
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		public static bool GetKeyDown (KeyCode key) => Engine.down.Contains (key);
		public static bool GetKeyUp (KeyCode key) => Engine.up.Contains (key);
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new ();

		public static int GetInt (string key, int defaultValue = 0) => values.TryGetValue (key, out var v) ? v : defaultValue;
		public static void SetInt (string key, int value) => values [key] = value;
		public static bool HasKey (string key) => values.ContainsKey (key);
		public static void DeleteKey (string key) => values.Remove (key);
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Application
	{
		/// <summary>The level is loaded at the end of the frame.</summary>
		public static void LoadLevel (int index)
		{
			Engine.pendingLevel = index;
		}

		public static void Quit ()
		{
			foreach (var b in Object.FindObjectsOfType<MonoBehaviour> ()) {
				Engine.Call (b, "OnApplicationQuit");
			}
			Engine.quit = true;
		}

		public static void OpenURL (string url)
		{
			Debug.Log ("OpenURL: " + url);
		}
	}

	public static class Debug
	{
		public static void Log (object message, Object context = null)
		{
			Console.WriteLine (message);
		}
	}

	public class Collider : Component
	{
	}

	/// <summary>Keeps its object on the ground plane y = 0.</summary>
	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public bool isGrounded { get; private set; }

		public void Move (Vector3 motion)
		{
			var p = transform.position + motion;
			isGrounded = p.y <= 0;
			if (isGrounded) {
				p.y = 0;
			}
			transform.position = p;
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, int> values = new ();

		public void SetInteger (string name, int value) => values [name] = value;
		public int GetInteger (string name) => values.TryGetValue (name, out var v) ? v : 0;
	}

	public class AudioClip : Object
	{
		public float length;
	}

	/// <summary>Plays silently: a clip counts as playing for its length on the unscaled clock.</summary>
	public class AudioSource : Behaviour
	{
		double end;
		public AudioClip clip;
		public bool mute;
		public float volume = 1;

		public bool isPlaying => clip != null && Engine.realTime < end;

		public void Play ()
		{
			end = Engine.realTime + (clip == null ? 0 : clip.length);
		}
	}
}

// Stand-in for the game engine's player loop, for the example host alone: it registers and loads
// levels, presses keys and steps frames. Not the engine: no physics, rendering or audio output.
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> all = new List<GameObject> ();
		internal static readonly List<(MonoBehaviour script, string method, double due)> invokes = new ();
		internal static readonly HashSet<KeyCode> pressed = new (), down = new (), up = new ();
		internal static double time, realTime;
		internal static int? pendingLevel;
		static readonly Dictionary<int, Action> levels = new ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new ();

		public static int level { get; private set; }
		public static bool quit { get; internal set; }

		/// <summary>The scene's objects that are active, with their parents.</summary>
		public static GameObject[] Objects => all.Where (g => g.activeInHierarchy).ToArray ();

		public static void Level (int index, Action build)
		{
			levels [index] = build;
		}

		/// <summary>Destroys every scene object and builds the level.</summary>
		public static void Load (int index)
		{
			foreach (var g in all.ToArray ()) {
				Object.Destroy (g);
			}
			invokes.Clear ();
			pendingLevel = null;
			quit = false;
			level = index;
			levels [index] ();
		}

		/// <summary>The key is down in the next frame and up in the one after.</summary>
		public static void Press (KeyCode key)
		{
			pressed.Add (key);
		}

		public static void Step (float seconds)
		{
			up.Clear ();
			up.UnionWith (down);
			down.Clear ();
			down.UnionWith (pressed);
			pressed.Clear ();
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			realTime += seconds;
			foreach (var g in Objects) {
				Wake (g);
			}
			foreach (var b in Object.FindObjectsOfType<MonoBehaviour> ().Where (b => !b.started)) {
				if (Runs (b)) {
					b.started = true;
					Call (b, "Start");
				}
			}
			foreach (var b in Object.FindObjectsOfType<MonoBehaviour> ().Where (b => b.started)) {
				if (Runs (b)) {
					Call (b, "Update");
				}
			}
			foreach (var i in invokes.Where (i => i.due <= time).OrderBy (i => i.due).ToList ()) {
				invokes.Remove (i);
				if (!i.script.gameObject.destroyed) {
					Call (i.script, i.method);
				}
			}
			foreach (var b in Object.FindObjectsOfType<MonoBehaviour> ().Where (b => b.started)) {
				if (Runs (b)) {
					Call (b, "LateUpdate");
				}
			}
			if (pendingLevel is int next) {
				Load (next);
			}
		}

		static bool Runs (MonoBehaviour b)
		{
			return b.enabled && b.gameObject.activeInHierarchy;
		}

		/// <summary>Awake for the scripts of an active object and its active children.</summary>
		internal static void Wake (GameObject g)
		{
			if (!g.activeInHierarchy) {
				return;
			}
			foreach (var b in g.components.OfType<MonoBehaviour> ().Where (b => !b.awake).ToArray ()) {
				b.awake = true;
				Call (b, "Awake");
			}
			foreach (var child in g.transform.children.ToArray ()) {
				Wake (child.gameObject);
			}
		}

		/// <summary>Calls a script's method if it has one; its exception is printed as the engine's
		/// console does, and the frame goes on.</summary>
		public static void Call (MonoBehaviour script, string method, params object[] args)
		{
			var key = (script.GetType (), method);
			if (!methods.TryGetValue (key, out var m)) {
				methods [key] = m = key.Item1.GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			try {
				m?.Invoke (script, m.GetParameters ().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Console.WriteLine (e.InnerException.GetType ().Name + ": " + e.InnerException.Message + "\n  at " + key.Item1.Name + "." + method + " ()");
			}
		}
	}
}

// Stand-in for the game engine's scene objects, components and scripts (UnityEngine): only the
// members the game's scripts and the example host use. Not the engine.
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>Copies a GameObject with its children and its scripts' fields; references to
		/// the original's own parts point at the copy's. The copy is put in the scene, active.</summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object> ();
			var copy = Copy ((GameObject)original, null, map);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var c in map.Values.OfType<Component> ().Where (c => c is not Transform)) {
				for (var t = c.GetType (); t != typeof(Component); t = t.BaseType) {
					foreach (var f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.GetValue (c) is Object o && map.TryGetValue (o, out var mine)) {
							f.SetValue (c, mine);
						} else if (f.GetValue (c) is Object[] list) {
							var fresh = (Object[])list.Clone ();
							for (int i = 0; i < fresh.Length; i++) {
								if (fresh [i] != null && map.TryGetValue (fresh [i], out var part)) {
									fresh [i] = part;
								}
							}
							f.SetValue (c, fresh);
						}
					}
				}
			}
			copy.SetActive (true);
			return copy;
		}

		static GameObject Copy (GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject (original.name) { tag = original.tag, self = parent != null && original.self };
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localEulerAngles = original.transform.localEulerAngles;
			copy.transform.rotation = original.transform.rotation;
			map [original] = copy;
			map [original.transform] = copy.transform;
			foreach (var c in original.components.Where (c => c is not Transform)) {
				var mine = (Component)c.MemberwiseClone ();
				mine.go = copy;
				if (mine is MonoBehaviour b) {
					b.awake = b.started = false;
				}
				copy.components.Add (mine);
				map [c] = mine;
			}
			foreach (var child in original.transform.children.ToArray ()) {
				Copy (child.gameObject, copy.transform, map);
			}
			return copy;
		}

		/// <summary>
		/// Destroys at once, unlike Unity, which destroys at the end of the frame. A component
		/// passed here is left in place, whereas Unity would remove it.
		/// </summary>
		public static void Destroy (Object obj)
		{
			if (obj is GameObject g) {
				g.transform.parent = null;
				Remove (g);
			}
		}

		static void Remove (GameObject g)
		{
			g.destroyed = true;
			Engine.all.Remove (g);
			foreach (var child in g.transform.children) {
				Remove (child.gameObject);
			}
		}

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			return Engine.Objects.SelectMany (g => g.components.OfType<T> ()).ToArray ();
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			return FindObjectsOfType<T> ().FirstOrDefault ();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool self = true, destroyed;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { go = this };
			components.Add (transform);
			Engine.all.Add (this);
		}

		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeSelf => self;
		public bool activeInHierarchy => self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value)
		{
			self = value;
			Engine.Wake (this);
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component, new()
		{
			var c = new T { go = this };
			components.Add (c);
			Engine.Wake (this);
			return c;
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			return FindGameObjectsWithTag (tag).FirstOrDefault ();
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Engine.Objects.Where (g => g.tag == tag).ToArray ();
		}

		/// <summary>Calls the method on every script of this object, enabled or not.</summary>
		public void SendMessage (string methodName, object value)
		{
			foreach (var b in components.OfType<MonoBehaviour> ().ToArray ()) {
				if (!destroyed) {
					Engine.Call (b, methodName, value);
				}
			}
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;

		public T GetComponent<T> ()
		{
			return go.GetComponent<T> ();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;

		/// <summary>Calls the method after that much scaled time, unless the object is destroyed.</summary>
		public void Invoke (string methodName, float time)
		{
			Engine.invokes.Add ((this, methodName, Engine.time + time));
		}
	}

	/// <summary>Position only follows the parent's position: no rotation or scale is carried.</summary>
	public class Transform : Component
	{
		Transform up;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Quaternion rotation;

		public Transform parent {
			get { return up; }
			set {
				up?.children.Remove (this);
				up = value;
				up?.children.Add (this);
			}
		}

		public Vector3 position {
			get { return up == null ? localPosition : up.position + localPosition; }
			set { localPosition = up == null ? value : value - up.position; }
		}
	}
}

// Stand-in for the Unity engine (UnityEngine.Object, GameObject, Component, Transform): not Unity,
// only the members that the game's scripts and the start call.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;
		internal static HashSet<GameObject> pending = new HashSet<GameObject>();

		public static implicit operator bool(Object o) {
			return o != null && !o.destroyed;
		}

		// Clones the whole tree of the original; fields pointing inside it point at the clone's part.
		public static T Instantiate<T>(T original) where T : Object {
			var map = new Dictionary<Object, Object>();
			Copy(original as GameObject ?? (original as Component).gameObject, null, map);
			foreach (var c in map.Values.OfType<Component>()) {
				foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (f.GetValue(c) is Object o && map.TryGetValue(o, out var clone)) {
						f.SetValue(c, clone);
					}
				}
			}
			return (T)map[original];
		}

		static void Copy(GameObject g, Transform parent, Dictionary<Object, Object> map) {
			// The clone keeps the original's name here, whereas Unity appends "(Clone)".
			var copy = (GameObject)g.MemberwiseClone();
			map[g] = copy;
			copy.prefab = false;
			copy.components = g.components.Select(c => (Component)c.MemberwiseClone()).ToList();
			GameObject.all.Add(copy);
			for (int i = 0; i < g.components.Count; i++) {
				map[g.components[i]] = copy.components[i];
				copy.components[i].gameObject = copy;
				if (copy.components[i] is MonoBehaviour m) {
					m.started = false;
				}
			}
			copy.transform = (Transform)map[g.transform];
			copy.transform.children = new List<Transform>();
			copy.transform.SetParent(parent);
			foreach (var child in g.transform.children) {
				Copy(child.gameObject, copy.transform, map);
			}
		}

		public static void Destroy(Object o) {
			// In this stub a component passed here throws InvalidCastException; Unity destroys
			// just that component.
			pending.Add((GameObject)o);
		}

		internal static void DestroyPending() {
			foreach (var g in pending) {
				g.transform.SetParent(null);
				Kill(g);
			}
			pending.Clear();
		}

		internal static void Kill(GameObject g) {
			foreach (var child in g.transform.children) {
				Kill(child.gameObject);
			}
			g.destroyed = true;
			g.components.ForEach(c => c.destroyed = true);
			GameObject.all.Remove(g);
		}

		public static T FindObjectOfType<T>() where T : Object {
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return GameObject.all.Where(g => g.activeInHierarchy && !g.transform.root.gameObject.prefab)
				.SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		bool active = true;
		// A prefab is kept out of the scene: not found, not started, not drawn.
		public bool prefab;
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			all.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			active = value;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Inactive children are searched here too, while Unity by default skips components on
		/// inactive objects.
		/// </summary>
		public T GetComponentInChildren<T>() where T : class {
			return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>())
				.FirstOrDefault(c => c != null);
		}

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			if (c is Transform t) {
				components.Remove(transform);
				transform = t;
			}
			components.Add(c);
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : class {
			return gameObject.GetComponentInChildren<T>();
		}
	}

	public class Transform : Component {
		public Transform parent;
		public List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation { get; set; }

		public Transform root { get { return parent == null ? this : parent.root; } }

		public Vector3 position {
			// Only parent offsets are summed; Unity also applies parent rotation and scale.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		/// <summary>
		/// The local position is kept, so the world position moves; Unity's SetParent keeps the
		/// world position by default.
		/// </summary>
		public void SetParent(Transform p) {
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
		}
	}

	public class RectTransform : Transform {
		public Rect rect;
	}
}

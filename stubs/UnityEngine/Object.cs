// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): renders nothing; keeps the scene's objects as Engine.cs runs them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string mName = "";
		internal bool destroyed;
		public virtual string name { get { return mName; } set { mName = value; } }

		// A destroyed object equals null, as in the engine.
		public static bool operator ==(Object a, Object b) {
			return a is null || b is null ? (a is null || a.destroyed) && (b is null || b.destroyed) : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>
		/// Copies only the components' public fields, unlike Unity, which also copies private
		/// fields marked SerializeField.
		/// </summary>
		public static Object Instantiate(Object original) {
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = Copy((GameObject)original, null, map);
			Func<object, object> remap = v => v != null && map.ContainsKey(v) ? map[v] : v;
			foreach (KeyValuePair<object, object> pair in map.ToList()) {
				if (!(pair.Key is Component))
					continue;
				foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					object v = f.GetValue(pair.Key);
					if (v is List<EventDelegate>)
						v = ((List<EventDelegate>)v).Select(d => new EventDelegate((MonoBehaviour)remap(d.target), d.methodName, d.parameters) { callback = d.callback }).ToList();
					f.SetValue(pair.Value, remap(v));
				}
			}
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> map) {
			GameObject copy = new GameObject(original.name);
			copy.activeSelf = original.activeSelf;
			copy.transform.parent = parent;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (Component c in original.components.Skip(1))
				map[c] = copy.AddComponent(c.GetType());
			foreach (Transform child in original.transform.children)
				Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>
		/// Destroys at once, unlike Unity, which finishes destroying only after the current frame's
		/// updates.
		/// </summary>
		public static void Destroy(Object obj) {
			GameObject go = obj as GameObject;
			if (obj.destroyed)
				return;
			obj.destroyed = true;
			if (!(go is null)) {
				foreach (Transform child in go.transform.children.ToList())
					Destroy(child.gameObject);
				go.transform.parent = null;
				Engine.objects.Remove(go);
				foreach (Component c in go.components)
					Engine.Call(c, "OnDestroy");
			} else if (obj is Component) {
				((Component)obj).gameObject.components.Remove((Component)obj);
				Engine.Call(obj, "OnDestroy");
			}
		}

		public static void DontDestroyOnLoad(Object obj) {
			Engine.kept.Add((GameObject)obj);
		}

		public static Object FindObjectOfType(Type type) {
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static Object[] FindObjectsOfType(Type type) {
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c)).ToArray();
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public bool activeSelf = true;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Only sets the flag: no OnEnable or OnDisable runs, unlike Unity.
		/// </summary>
		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T GetComponent<T>() where T : class {
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Looks in inactive children too, unlike Unity's version without includeInactive, which
		/// skips them.
		/// </summary>
		public Component GetComponentInChildren(Type type) {
			Component found = components.FirstOrDefault(c => type.IsInstanceOfType(c));
			foreach (Transform child in transform.children)
				found = found ?? child.gameObject.GetComponentInChildren(type);
			return found;
		}

		public T[] GetComponents<T>() where T : class {
			return components.OfType<T>().ToArray();
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Runs no Awake or OnEnable, unlike Unity, which runs them as the component is added to an
		/// active object.
		/// </summary>
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public void SendMessage(string methodName, params object[] args) {
			foreach (Component c in components.ToList())
				Engine.Call(c, methodName, args);
		}

		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

		public T GetComponent<T>() where T : class {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void Invoke(string methodName, float time) {
			Engine.invokes.Add(Tuple.Create(this, methodName, Time.time + time));
		}

		public void CancelInvoke(string methodName) {
			Engine.invokes.RemoveAll(i => i.Item1 == this && i.Item2 == methodName);
		}
	}

	public class Transform : Component {
		Transform mParent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		// Keeps the local position, as SetParent(parent, false) does.
		public Transform parent {
			get { return mParent; }
			set {
				if (mParent != null)
					mParent.children.Remove(this);
				mParent = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		public Vector3 position { get { return parent == null ? localPosition : parent.position + localPosition; } }
		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) {
			return children[index];
		}

		public Transform FindChild(string name) {
			return children.FirstOrDefault(t => t.name == name);
		}
	}
}

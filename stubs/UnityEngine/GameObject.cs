// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal bool m_bActive = true;
		internal bool m_bKeep;	// DontDestroyOnLoad
		internal List<Component> m_Components = new List<Component>();
		Transform m_Transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			s_Objects.Add(this);
			m_Transform = (Transform)AddRaw(typeof(Transform));
		}

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get { return m_Transform; } }
		public bool activeSelf { get { return m_bActive; } }
		public bool activeInHierarchy { get { return m_bActive && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (m_bActive != value) Engine.ChangeActive(this, () => m_bActive = value);
		}

		public void SetActiveRecursively(bool state)
		{
			List<GameObject> l = new List<GameObject>();
			Collect(l);
			Engine.ChangeActive(this, () => { foreach (GameObject g in l) g.m_bActive = state; });
		}

		// This object and every one below it, parents before children.
		internal void Collect(List<GameObject> l)
		{
			l.Add(this);
			foreach (Transform t in m_Transform.m_Children) t.gameObject.Collect(l);
		}

		internal Component AddRaw(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_go = this;
			m_Components.Add(c);
			s_Components.Add(c);
			return c;
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new Type[] { r.m_Type0, r.m_Type1 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			Component c = AddRaw(componentType);
			if (activeInHierarchy) Engine.Activate(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T GetComponentInChildren<T>() where T : Component
		{
			if (!activeInHierarchy) return null;
			T c = GetComponent<T>();
			for (int i = 0; c == null && i < m_Transform.m_Children.Count; i++) c = m_Transform.m_Children[i].gameObject.GetComponentInChildren<T>();
			return c;
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<GameObject> l = new List<GameObject>();
			Collect(l);
			List<Component> r = new List<Component>();
			foreach (GameObject g in l)
				if (includeInactive || g.activeInHierarchy)
					foreach (Component c in g.m_Components) if (type.IsInstanceOfType(c)) r.Add(c);
			return r.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool bReceived = false;
			if (activeInHierarchy)
				foreach (Component c in m_Components.ToArray())
					if (c is MonoBehaviour && !c.m_bDestroyed) bReceived |= Engine.Send((MonoBehaviour)c, methodName, value);
			if (!bReceived && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Finds an active object by name; "a/b" walks down from an object named a.
		public static GameObject Find(string name)
		{
			// A leading '/' is not read as a root marker here: "/a" splits into an empty first
			// name and matches only objects named "", whereas Unity takes "/a" to mean an object
			// named a that has no parent.
			string[] p = name.Split(new char[] { '/' }, 2);
			foreach (GameObject g in s_Objects.ToArray())
			{
				if (g.m_bDestroyed || !g.activeInHierarchy || g.name != p[0]) continue;
				Transform t = p.Length == 1 ? g.transform : g.transform.FindChild(p[1]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
	}
}

// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.Component.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A script's link to its GameObject, passing lookups and shortcut properties through to it;
	/// unlike Unity's Component, it has no SendMessage, CompareTag or GetComponents.
	/// </summary>
	public class Component : Object
	{
		internal GameObject m_go;
		internal bool m_bAwoken, m_bHeld;

		public GameObject gameObject { get { return m_go; } }
		public Transform transform { get { return m_go.transform; } }
		public override string name { get { return m_go.name; } set { m_go.name = value; } }
		public string tag { get { return m_go.tag; } set { m_go.tag = value; } }

		public Component GetComponent(Type type) { return m_go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return m_go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return m_go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return m_go.GetComponentsInChildren<T>(includeInactive); }

		public Renderer renderer { get { return m_go.renderer; } }
		public Collider collider { get { return m_go.collider; } }
		public Rigidbody rigidbody { get { return m_go.rigidbody; } }
		public Camera camera { get { return m_go.camera; } }
		public Animation animation { get { return m_go.animation; } }
		public AudioSource audio { get { return m_go.audio; } }
		public ParticleEmitter particleEmitter { get { return m_go.particleEmitter; } }
		public GUITexture guiTexture { get { return m_go.guiTexture; } }
	}
}

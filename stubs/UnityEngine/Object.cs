// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.Object.
// Destroyed objects compare equal to null; Instantiate clones a hierarchy and points references inside it at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int s_nNextId;
		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<Component> s_Components = new List<Component>();
		static List<Object> s_PendingDestroy = new List<Object>();

		internal int m_nId = ++s_nNextId;
		internal bool m_bDestroyed;
		internal bool IsDestroyed { get { return m_bDestroyed; } }
		string m_strName = "";

		public virtual string name { get { return m_strName; } set { m_strName = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.m_bDestroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null) return IsNull(b);
			if ((object)b == null) return a.m_bDestroyed;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return (o == null || o is Object) && this == (Object)o; }
		public override int GetHashCode() { return m_nId; }
		public override string ToString() { return m_bDestroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj)) s_PendingDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null) go.transform.Root().gameObject.m_bKeep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Component c in FindAllActive<Component>()) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		// Components of T on live objects active in hierarchy, in creation order.
		internal static IEnumerable<T> FindAllActive<T>() where T : Component
		{
			for (int i = 0; i < s_Components.Count; i++)
			{
				T c = s_Components[i] as T;
				if (c != null && !c.m_bDestroyed && c.gameObject.activeInHierarchy) yield return c;
			}
		}

		// Runs the Destroys of this frame (those they cause too), then drops the dead from the tables.
		internal static void DestroyPending()
		{
			while (s_PendingDestroy.Count > 0)
			{
				List<Object> l = s_PendingDestroy;
				s_PendingDestroy = new List<Object>();
				foreach (Object o in l) DestroyNow(o);
			}
			s_Objects.RemoveAll(g => g.m_bDestroyed);
			s_Components.RemoveAll(c => c.m_bDestroyed);
		}

		internal static void ClearPending() { s_PendingDestroy.Clear(); }

		internal static void DestroyNow(Object o)
		{
			if (IsNull(o)) return;
			// A Transform is destroyed here like any other component, which leaves its object
			// without one; Unity refuses to destroy a Transform and logs an error instead.
			if (o is Component)
			{
				Component c = (Component)o;
				Engine.Deactivate(c);
				if (c.m_bAwoken && c is MonoBehaviour) Engine.Send((MonoBehaviour)c, "OnDestroy", null);
				c.m_bDestroyed = true;
				c.gameObject.m_Components.Remove(c);
			}
			else if (o is GameObject)
			{
				// OnDisable, then OnDestroy on the whole tree while it is still whole, then it is gone.
				List<GameObject> l = new List<GameObject>();
				((GameObject)o).Collect(l);
				foreach (GameObject g in l) foreach (Component c in g.m_Components.ToArray()) Engine.Deactivate(c);
				foreach (GameObject g in l)
					foreach (Component c in g.m_Components.ToArray())
						if (c.m_bAwoken && c is MonoBehaviour) Engine.Send((MonoBehaviour)c, "OnDestroy", null);
				foreach (GameObject g in l)
				{
					foreach (Component c in g.m_Components) c.m_bDestroyed = true;
					g.m_bDestroyed = true;
				}
				Transform t = ((GameObject)o).transform;
				if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
			}
			else o.m_bDestroyed = true;
		}

		public static Object Instantiate(Object original)
		{
			if (original is GameObject || original is Component)
			{
				GameObject go = original as GameObject ?? ((Component)original).gameObject;
				return Clone(go, original, go.transform.position, go.transform.rotation);
			}
			// Any other object gets a shallow member-wise copy with a new id that keeps the name
			// and shares the reference fields, so a copied Material shares its property table with
			// the original; Unity makes an independent copy named with "(Clone)" added. A null
			// original throws NullReferenceException here, where Unity throws ArgumentException.
			Object o = (Object)original.MemberwiseClone();
			o.m_nId = ++s_nNextId;
			return o;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject go = original as GameObject ?? ((Component)original).gameObject;
			return Clone(go, original, position, rotation);
		}

		static Object Clone(GameObject src, Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
				if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);
			root.transform.m_vLocalPos = position;
			root.transform.m_qLocalRot = rotation;
			Engine.ChangeActive(root, null);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_bActive = src.m_bActive;
			map[src] = go;
			Transform t = go.transform, s = src.transform;
			map[s] = t;
			t.m_vLocalPos = s.m_vLocalPos;
			t.m_qLocalRot = s.m_qLocalRot;
			t.m_vLocalScale = s.m_vLocalScale;
			t.m_Parent = parent;
			if (parent != null) parent.m_Children.Add(t);
			foreach (Component c in src.m_Components) if (!(c is Transform)) map[c] = go.AddRaw(c.GetType());
			foreach (Transform child in s.m_Children) CloneTree(child.gameObject, t, map);
			return go;
		}

		// Copies what a scene file would hold: for the game's types the serialized fields (public or [SerializeField]),
		// for the engine's own types every field; the stand-in's bookkeeping (Object, Component, MonoBehaviour) is not copied.
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			if (src is Behaviour) ((Behaviour)dst).m_bEnabled = ((Behaviour)src).m_bEnabled;
			for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool bEngine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!bEngine && (f.IsInitOnly || !(f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(SerializeField), false)) || !Serialized(f.FieldType))) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		// The field types a scene file keeps (Unity's rules); other fields of a clone keep their initial values.
		static bool Serialized(Type t)
		{
			// A nested collection such as int[][] or List<int[]> passes this test and is copied,
			// unlike Unity, whose serializer skips nested arrays and lists and leaves them at
			// their initial value.
			if (t.IsArray) return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.Assembly == typeof(object).Assembly || t.IsGenericType) return false;
			return t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(Object).Assembly;
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v is Delegate || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			object n;
			// Through the map, an object reached twice within one clone is copied once, so shared
			// references stay shared; Unity's serializer stores plain [Serializable] objects
			// inline, so its clone gets separate copies.
			if (map.TryGetValue(v, out n)) return n;
			if (v is Object) return v;
			Type t = v.GetType();
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				map[v] = a;
				if (!t.GetElementType().IsValueType) for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				map[v] = l;
				foreach (object e in (IList)v) l.Add(CopyValue(e, map));
				return l;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary d = (IDictionary)Activator.CreateInstance(t);
				map[v] = d;
				foreach (DictionaryEntry e in (IDictionary)v) d[e.Key] = CopyValue(e.Value, map);
				return d;
			}
			if (t.IsValueType || t.Assembly == typeof(object).Assembly) return v;
			// A plain class held by value: the game's [Serializable] data, or the engine's own state objects.
			object o = t.Assembly == typeof(Object).Assembly ? RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t, true);
			map[v] = o;
			CopyFields(v, o, map);
			return o;
		}
	}
}

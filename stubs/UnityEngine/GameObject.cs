// Stands in for the Unity engine's GameObject: name, tag, layer, active state, components found by
// type (inheritance-aware) or by type name, and the lookups by name, tag and type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal int m_Scene;
		Transform m_Transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_Scene = Engine.SceneForNewObjects;
			m_Transform = new Transform();
			Attach(m_Transform);
			Engine.Register(this);
			foreach (var t in components) AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (var t = m_Transform; t != null; t = t.parent)
					if (!t.gameObject.m_ActiveSelf) return false;
				return !m_Destroyed;
			}
		}
		internal bool IsPrefab { get { return m_Scene == Engine.PrefabScene; } }

		internal RectTransform MakeRect(RectTransform from)
		{
			var rt = new RectTransform();
			rt.CopyRect(from);
			// The new transform takes the old one's place in the hierarchy, with its children and
			// local position, rotation and scale.
			var old = m_Transform;
			rt.m_Parent = old.m_Parent;
			if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
			foreach (var child in old.m_Children) { child.m_Parent = rt; rt.m_Children.Add(child); }
			rt.localPosition = old.localPosition; rt.localRotation = old.localRotation; rt.localScale = old.localScale;
			m_Components[0] = rt;
			rt.m_GameObject = this;
			m_Transform = rt;
			return rt;
		}

		void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
		}

		internal void SetScene(int scene)
		{
			m_Scene = scene;
			foreach (Transform child in m_Transform) child.gameObject.SetScene(scene);
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool parentActive = m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy;
			if (!value && parentActive) Engine.Deactivate(this);
			m_ActiveSelf = value;
			if (value && parentActive) Engine.Activate(this);
		}

		internal Component AddComponentRaw(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null && !req.m_Type0.IsAbstract) AddComponent(req.m_Type0);
			if (type == typeof(RectTransform))
			{
				if (!(m_Transform is RectTransform)) MakeRect(null);
				return m_Transform;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			return c;
		}

		public Component AddComponent(Type type)
		{
			var c = AddComponentRaw(type);
			Engine.ComponentAdded(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (var c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (var c in m_Components)
				if (c.GetType().Name == type && !c.m_Destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>() { return m_Components.Where(c => c is T && !c.m_Destroyed).Cast<T>().ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			var all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !go.m_ActiveSelf) return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform) Collect(child.gameObject, list, includeInactive);
		}
		/// <summary>
		/// Every parent is searched whether or not it is active, while Unity's GetComponentInParent
		/// without includeInactive returns only components on active objects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (var t = m_Transform; t != null; t = t.parent)
			{
				var c = t.gameObject.GetComponent<T>();
				if (c != null && !c.Equals(null)) return c;
			}
			return default(T);
		}

		/// <summary>
		/// A leading slash gives an extra first path segment that a root object's missing parent
		/// cannot match, so "/Root" finds nothing in this stub, while Unity reads it as a path from
		/// the hierarchy root.
		/// </summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (var go in Engine.Objects())
			{
				if (go.name != path[path.Length - 1] || !go.activeInHierarchy) continue;
				var t = go.transform;
				bool match = true;
				for (int i = path.Length - 2; i >= 0 && match; i--)
				{
					t = t.parent;
					match = t != null && t.name == path[i];
				}
				if (match) return go;
			}
			return null;
		}
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			return Engine.Objects().FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
		}
	}
}

// Stands in for the Unity engine's object model: Object with Unity's null rule, ScriptableObject,
// Instantiate (a deep copy of serialized fields with references remapped into the copy) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Each object takes a running id for its hash and a destroyed flag that ==, Equals and the
	/// bool conversion read, so a destroyed object compares equal to null. Instantiate funnels into
	/// Clone. Clone copies a GameObject tree while recording each original-to-copy pair in a map,
	/// then copies component fields through Serializer with that map, so references inside the tree
	/// point into the copy. Awake is held back until the copy is parented and placed.
	/// </summary>
	public class Object
	{
		static int s_NextId;
		readonly int m_Id = ++s_NextId;
		internal bool m_Destroyed;

		string m_Name;

		public string name
		{
			get { return this is Component c && c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name; }
			set { if (this is Component c && c.m_GameObject != null) c.m_GameObject.m_Name = value; else m_Name = value; }
		}

		internal virtual bool IsAlive { get { return !m_Destroyed; } }

		public override bool Equals(object other) { return CompareBaseObjects(this, other as Object) && (other is Object || other == null); }
		public override int GetHashCode() { return m_Id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool CompareBaseObjects(Object lhs, Object rhs)
		{
			bool lNull = (object)lhs == null, rNull = (object)rhs == null;
			if (lNull && rNull) return true;
			if (rNull) return !lhs.IsAlive;
			if (lNull) return !rhs.IsAlive;
			return ReferenceEquals(lhs, rhs);
		}

		public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
		public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }
		public static implicit operator bool(Object exists) { return !CompareBaseObjects(exists, null); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if ((object)obj == null) return;
			Engine.QueueDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.SetScene(Engine.DontDestroyScene);
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			foreach (var go in Engine.Objects())
			{
				if (!go.activeInHierarchy) continue;
				if (type == typeof(GameObject)) return go;
				var c = go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (var go in Engine.Objects())
				if (go.activeInHierarchy) list.AddRange(go.GetComponents<T>());
			return list.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Clone(original, null, false, t => { t.position = position; t.rotation = rotation; });
		}
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }
		public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
		{
			return (T)Clone(original, parent, instantiateInWorldSpace, null);
		}

		static Object Clone(Object original, Transform parent, bool worldStays, Action<Transform> place)
		{
			if (original is ScriptableObject so)
			{
				var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
				copy.name = so.name + "(Clone)";
				Serializer.CopyFields(so, copy, new Dictionary<Object, Object>());
				return copy;
			}
			// In this stub a null original ends in a NullReferenceException when the cast result
			// is dereferenced here, while Unity's Instantiate throws an ArgumentException for a
			// null original.
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone;
			using (Engine.DeferAwake())
			{
				clone = CloneTree(source, map);
				clone.name = source.name + "(Clone)";
				foreach (var pair in map)
					if (pair.Key is Component c && !(c is Transform))
						Serializer.CopyFields(c, (Component)pair.Value, map);
				if (parent != null) clone.transform.SetParent(parent, worldStays);
				else clone.SetScene(Engine.SceneForNewObjects);
				if (place != null) place(clone.transform);
				Engine.QueueAwake(clone);
			}
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_ActiveSelf = src.activeSelf;
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			if (st is RectTransform srt) t = go.MakeRect(srt);
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			map[st] = t;
			foreach (var c in src.m_Components)
			{
				if (c is Transform) continue;
				var copy = go.AddComponentRaw(c.GetType());
				if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
				map[c] = copy;
			}
			foreach (Transform child in st)
				CloneTree(child.gameObject, map).transform.SetParent(t, false);
			return go;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = "";
			return so;
		}
	}

	/// The copy that Unity's serializer makes: public and [SerializeField] fields, [Serializable]
	/// classes by value, lists and arrays element by element, Unity objects remapped through the map.
	internal static class Serializer
	{
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		internal static FieldInfo[] Fields(Type type)
		{
			lock (s_Fields)
			{
				if (s_Fields.TryGetValue(type, out var cached)) return cached;
				var list = new List<FieldInfo>();
				for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
				{
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsInitOnly || f.IsNotSerialized) continue;
						if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
						list.Add(f);
					}
				}
				return s_Fields[type] = list.ToArray();
			}
		}

		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (var f in Fields(from.GetType()))
			{
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
				if (TryCopy(f.GetValue(from), f.FieldType, map, 0, out var v)) f.SetValue(to, v);
			}
		}

		static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = value;
			if (value == null) return true;
			if (value is Object o) { if (map.TryGetValue(o, out var m)) result = m; return true; }
			var vt = value.GetType();
			if (vt.IsPrimitive || vt.IsEnum || value is string || vt.IsValueType) return true;
			if (depth > 8) return false;
			if (value is Array arr)
			{
				var copy = Array.CreateInstance(vt.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++)
					if (TryCopy(arr.GetValue(i), vt.GetElementType(), map, depth + 1, out var item)) copy.SetValue(item, i);
				result = copy;
				return true;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(vt);
				var elem = vt.GetGenericArguments()[0];
				foreach (var item in (IList)value)
					copy.Add(TryCopy(item, elem, map, depth + 1, out var c) ? c : null);
				result = copy;
				return true;
			}
			if (vt.IsSerializable && !typeof(Delegate).IsAssignableFrom(vt) && !(value is IDictionary))
			{
				var copy = Activator.CreateInstance(vt, true);
				CopyFields(value, copy, map);
				result = copy;
				return true;
			}
			return false;
		}
	}
}

// Stand-in for UnityEngine (engine): Object — names, Unity null, Instantiate (deep clone), Destroy, DontDestroyOnLoad, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		private static int s_NextId;
		private readonly int m_InstanceId;
		private string m_Name = string.Empty;
		internal bool m_Destroyed;

		public Object()
		{
			m_InstanceId = ++s_NextId;
		}

		/// <summary>A component's name is its GameObject's name.</summary>
		public string name
		{
			get
			{
				Component c = this as Component;
				return c != null && c.m_GameObject != null ? c.m_GameObject.name : m_Name;
			}
			set
			{
				Component c = this as Component;
				if (c != null && c.m_GameObject != null)
					c.m_GameObject.name = value;
				else
					m_Name = value;
			}
		}

		public int GetInstanceID()
		{
			return m_InstanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// Unity null: a destroyed object equals null.
		private static bool Alive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.m_Destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
				return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return Alive(o);
		}

		public override bool Equals(object other)
		{
			if (other == null)
				return !Alive(this);
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return m_InstanceId;
		}

		// ---- Instantiate ----

		public static Object Instantiate(Object original)
		{
			return Clone(original, null, true);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Clone(original, null, true);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Clone(original, parent, false);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)Clone(original, parent, worldPositionStays);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Instantiate(original, position, rotation, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Clone(original, parent, false, position, rotation);
		}

		/// <summary>
		/// Copies the whole hierarchy (or the asset), every serialized field included; references to
		/// objects inside the copied hierarchy point at their copies, others stay as they are. An
		/// inactive template gives an active copy. Awake/OnEnable run once the copy is placed.
		/// </summary>
		private static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position = null, Quaternion? rotation = null)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			Component component = original as Component;
			GameObject source = component != null ? component.gameObject : original as GameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			if (source == null)
			{
				Object copy = (Object)NewInstance(original.GetType());
				map[original] = copy;
				CopySerialized(original, copy, map, 0);
				copy.name = original.name + "(Clone)";
				return copy;
			}

			GameObject clone = CloneTree(source, map);
			clone.name = source.name + "(Clone)";
			clone.m_ActiveSelf = source.activeSelf || source.m_Template;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
					CopySerialized(pair.Key, pair.Value, map, 0);
			}
			Transform t = clone.transform;
			if (parent == null || worldPositionStays)
			{
				// Still a root here, so local is world.
				t.localPosition = source.transform.position;
				t.localRotation = source.transform.rotation;
			}
			if (parent != null)
				t.SetParent(parent, worldPositionStays);
			if (position.HasValue)
				t.position = position.Value;
			if (rotation.HasValue)
				t.rotation = rotation.Value;
			EngineLoop.Refresh(clone);
			return map[original];
		}

		private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.m_ActiveSelf = source.activeSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.CopyValues(source.transform);
			foreach (Component c in source.m_Components)
			{
				if (c is Transform)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				Behaviour b = c as Behaviour;
				if (b != null)
					((Behaviour)copy).m_Enabled = b.m_Enabled;
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.m_Children)
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.m_Parent = go.transform;
				go.transform.m_Children.Add(childCopy.transform);
			}
			return go;
		}

		private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		/// <summary>Serialized fields the engine's way: public or [SerializeField], not static,
		/// readonly or [NonSerialized]; base classes included.</summary>
		internal static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] fields;
			if (s_Fields.TryGetValue(type, out fields))
				return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
						list.Add(f);
				}
			}
			fields = list.ToArray();
			s_Fields[type] = fields;
			return fields;
		}

		private static void CopySerialized(object source, object target, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(source.GetType()))
			{
				object value;
				if (TryCopyValue(f.GetValue(source), map, depth, out value))
					f.SetValue(target, value);
			}
		}

		/// <summary>A copy of one serialized value; false when the engine would not serialize it
		/// (the target then keeps its own initial value).</summary>
		private static bool TryCopyValue(object value, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = value;
			if (value == null || value is string)
				return true;
			Object obj = value as Object;
			if (!ReferenceEquals(obj, null))
			{
				Object mapped;
				if (map.TryGetValue(obj, out mapped))
					result = mapped;
				return true;
			}
			Type type = value.GetType();
			// A struct is returned as it is, so an object reference inside a serializable struct
			// still points at the original, not at its copy in the cloned hierarchy; Unity's
			// serializer remaps such references in structs as it does in classes.
			if (type.IsValueType)
				return true;
			if (value is Delegate || depth > 10)
				return false;
			if (type.IsArray)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					object element;
					if (TryCopyValue(source.GetValue(i), map, depth + 1, out element))
						copy.SetValue(element, i);
				}
				result = copy;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					object element;
					if (TryCopyValue(item, map, depth + 1, out element))
						copy.Add(element);
				}
				result = copy;
				return true;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
			{
				result = NewInstance(type);
				CopySerialized(value, result, map, depth + 1);
				return true;
			}
			return false;
		}

		/// <summary>Parameterless constructor when there is one (initialisers run), else an
		/// uninitialised instance.</summary>
		internal static object NewInstance(Type type)
		{
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
		}

		// ---- Destroy and scene membership ----

		/// <summary>Destroyed at the end of the frame (or after t seconds of game time).</summary>
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (obj != null)
				EngineLoop.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj != null)
				EngineLoop.DestroyNow(obj);
		}

		/// <summary>Keeps the object's root GameObject across SceneManager.LoadScene.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			Component c = target as Component;
			GameObject go = c != null ? c.gameObject : target as GameObject;
			// A child's call here marks its topmost ancestor to be kept, whereas Unity warns that
			// DontDestroyOnLoad works only for root GameObjects and leaves a child's hierarchy
			// unmarked.
			if (go == null)
				return;
			Transform root = go.transform;
			while (root.parent != null)
				root = root.parent;
			root.gameObject.m_Keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] found = FindObjectsOfType<T>();
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>Live objects of active scene GameObjects (templates and inactive ones excluded).</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> result = new List<T>();
			foreach (GameObject go in EngineLoop.s_Objects.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy)
					continue;
				if (go is T)
					result.Add(go as T);
				foreach (Component c in go.m_Components)
				{
					T match = c as T;
					if (match != null)
						result.Add(match);
				}
			}
			return result.ToArray();
		}
	}
}

// Stand-in for UnityEngine (engine): GameObject, Component, Behaviour and ScriptableObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_Keep;          // DontDestroyOnLoad
		internal bool m_Template;      // made inactive before it had components: Instantiate gives an active copy
		internal bool m_FillTemplate;  // a template made by scene filling (its components are filled too)
		private readonly RectTransform m_Transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new RectTransform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			EngineLoop.s_Objects.Add(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		/// <summary>Always a RectTransform.</summary>
		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = m_Transform.m_Parent;
				return m_ActiveSelf && !m_Destroyed && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			m_ActiveSelf = value;
			m_Template = !value && m_Transform.m_Parent == null && m_Components.Count == 1;
			EngineLoop.Refresh(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Awake and OnEnable run inside when the object is active (after the scene's
		/// references are filled while a scene is being built).</summary>
		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
				return m_Transform;
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			EngineLoop.Added(c);
			return c;
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
			EngineLoop.Register(c);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
			{
				if (c is T)
					return (T)(object)c;
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> result = new List<T>();
			foreach (Component c in m_Components)
			{
				if (c is T)
					result.Add((T)(object)c);
			}
			return result.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] found = GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : default(T);
		}

		/// <summary>This object and its descendants, depth first; inactive ones only when asked.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> result = new List<T>();
			Collect(this, includeInactive, result);
			return result.ToArray();
		}

		private static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			foreach (Component c in go.m_Components)
			{
				if (c is T)
					result.Add((T)(object)c);
			}
			foreach (Transform child in go.m_Transform.m_Children)
				Collect(child.gameObject, includeInactive, result);
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		// Lifecycle state, kept by EngineLoop.
		internal bool m_Awoken;
		internal bool m_On;        // OnEnable called and not yet OnDisable
		internal bool m_StartQueued; // Start queued (once in a lifetime)
		internal bool m_Started;
		internal bool m_Deferred;  // waiting for the scene build to end

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject != null ? m_GameObject.transform : null; }
		}

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return m_GameObject.GetComponent(type);
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return m_GameObject.GetComponentInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		/// <summary>Switching it on an active object calls OnEnable/OnDisable.</summary>
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				if (m_GameObject == null || m_Destroyed)
					return;
				if (value)
					EngineLoop.Activate(this);
				else
					EngineLoop.Deactivate(this, false);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_Enabled && !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy; }
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			if (type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type))
				return null;
			return (ScriptableObject)Activator.CreateInstance(type, true);
		}
	}
}

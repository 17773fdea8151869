// Stand-in for UnityEngine (engine): a scene file's object references, made up while the host builds a scene.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// While EngineLoop.BuildingScene (and FillSceneReferences) is on, a component added to a scene
	/// object gets its null serialized references of a Component, GameObject or ScriptableObject
	/// type, depth first:
	/// - a UIViewController type: the scene's one instance of it (made on first need under the
	///   scene's root);
	/// - another component: the nearest creator of that type up the filling chain, or the one a
	///   root object of the scene carries, else a new
	///   child named after the field carrying it; a field named "...Prefab" gets an inactive
	///   template instead (a root of its own, kept across scene loads);
	/// - a GameObject: a new child (or a template for "...Prefab");
	/// - a ScriptableObject: Resources.Load(type name), else an empty one.
	/// Lists and arrays get an empty one, and a serializable class a new one with its references
	/// filled the same way ("prefab" or "...Prefab" makes a template); abstract types stay
	/// null.
	/// </summary>
	internal static class SceneFill
	{
		private const int MaxDepth = 8;
		private const int MaxNesting = 64;

		private static List<Component> s_Chain = new List<Component>();
		private static Transform s_SceneRoot;
		private static int s_Nesting;

		internal static void Fill(Component c)
		{
			if (!EngineLoop.FillSceneReferences || s_Chain.Count >= MaxDepth || s_Nesting >= MaxNesting)
				return;
			Transform root = Root(c.transform);
			if (!c.gameObject.activeInHierarchy && !root.gameObject.m_FillTemplate)
				return;
			if (s_Chain.Count == 0)
				s_SceneRoot = root.gameObject.m_Template ? null : root;
			s_Chain.Add(c);
			s_Nesting++;
			try
			{
				foreach (FieldInfo field in Object.SerializedFields(c.GetType()))
				{
					if (field.GetValue(c) != null)
						continue;
					try
					{
						object value = Make(field, c);
						if (value != null)
							field.SetValue(c, value);
					}
					catch (Exception e)
					{
						Debug.LogWarning("Scene fill: " + c.GetType().Name + "." + field.Name + ": " + e.Message);
					}
				}
			}
			finally
			{
				s_Nesting--;
				s_Chain.RemoveAt(s_Chain.Count - 1);
			}
		}

		private static object Make(FieldInfo field, Component owner)
		{
			Type type = field.FieldType;
			// As Unity's serializer, a scene never holds a null list, array or serializable class.
			if (type.IsArray)
				return Array.CreateInstance(type.GetElementType(), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return Activator.CreateInstance(type);
			if (!typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type) && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type != typeof(string))
				return FillNested(JsonUtility.FromJson("{}", type), owner);
			if (type.IsAbstract || type.IsGenericType)
				return null;
			bool prefab = field.Name.EndsWith("Prefab", StringComparison.OrdinalIgnoreCase);
			if (type == typeof(GameObject))
				return NewObject(field.Name, owner, prefab);
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (IsViewController(type))
					return SceneInstance(type);
				// Every object carries a transform: a transform field is the owner's own child.
				if (!prefab && !typeof(Transform).IsAssignableFrom(type))
				{
					// Creators of the owner, nearest first (the owner itself is last in the chain).
					for (int i = s_Chain.Count - 2; i >= 0; i--)
					{
						if (type.IsInstanceOfType(s_Chain[i]))
							return s_Chain[i];
					}
					// A component that a root object of the scene carries is the scene's one.
					foreach (GameObject root in EngineLoop.s_Objects)
					{
						if (root.transform.m_Parent == null && !root.m_Destroyed && !root.m_Template && root.GetComponent(type) != null)
							return root.GetComponent(type);
					}
				}
				GameObject go = NewObject(field.Name, owner, prefab);
				return typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type))
				return Resources.Load(type.Name, type) ?? ScriptableObject.CreateInstance(type);
			return null;
		}

		/// <summary>A serializable class held by a component: the scene holds its object references
		/// too, made as the owner's own.</summary>
		private static object FillNested(object value, Component owner)
		{
			foreach (FieldInfo field in Object.SerializedFields(value.GetType()))
			{
				if (field.GetValue(value) == null && typeof(Object).IsAssignableFrom(field.FieldType))
					field.SetValue(value, Make(field, owner));
			}
			return value;
		}

		private static GameObject NewObject(string name, Component owner, bool template)
		{
			GameObject go = new GameObject(name);
			if (template)
			{
				go.SetActive(false);
				go.m_FillTemplate = true;
				Object.DontDestroyOnLoad(go);
			}
			else
			{
				go.transform.SetParent(owner.transform, false);
			}
			return go;
		}

		private static bool IsViewController(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				if (t.Name == "UIViewController")
					return true;
			}
			return false;
		}

		/// <summary>The live scene instance of exactly that type, or a new one under the scene root,
		/// filled with a chain of its own.</summary>
		private static Component SceneInstance(Type type)
		{
			foreach (GameObject go in EngineLoop.s_Objects)
			{
				if (go.m_Destroyed || Root(go.transform).gameObject.m_Template)
					continue;
				foreach (Component c in go.m_Components)
				{
					if (c.GetType() == type && !c.m_Destroyed)
						return c;
				}
			}
			GameObject made = new GameObject(type.Name);
			if (s_SceneRoot != null)
				made.transform.SetParent(s_SceneRoot, false);
			List<Component> chain = s_Chain;
			Transform sceneRoot = s_SceneRoot;
			s_Chain = new List<Component>();
			try
			{
				return made.AddComponent(type);
			}
			finally
			{
				s_Chain = chain;
				s_SceneRoot = sceneRoot;
			}
		}

		private static Transform Root(Transform t)
		{
			while (t.m_Parent != null)
				t = t.m_Parent;
			return t;
		}
	}
}

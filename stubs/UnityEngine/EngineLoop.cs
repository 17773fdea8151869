// Stand-in for UnityEngine (engine): the player loop — lifecycle messages, frames, destruction, scene loading (host-facing).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// What the engine's player loop does, driven by the host. Lifecycle methods (Awake, OnEnable,
	/// Start, Update, OnDisable, OnDestroy) are found by name on the component's runtime type,
	/// walking up to its bases: the first one found runs, private ones included. An exception thrown
	/// by one is logged and the loop goes on, as in the engine.
	/// </summary>
	public static class EngineLoop
	{
		/// <summary>Builds the named scene; called by SceneManager.LoadScene after unloading.</summary>
		public static Action<string> SceneBuilder;

		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested;

		/// <summary>Whether a scene build fills null references (see SceneFill); on by default.</summary>
		public static bool FillSceneReferences = true;

		private static bool s_BuildingScene;

		/// <summary>
		/// The host sets this around building a scene. Meanwhile AddComponent fills the scene's
		/// references and Awake/OnEnable wait; they run, in order, when it is set back to false.
		/// </summary>
		public static bool BuildingScene
		{
			get { return s_BuildingScene; }
			set
			{
				s_BuildingScene = value;
				if (!value)
					FlushDeferred();
			}
		}

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		private static readonly List<Component> s_Components = new List<Component>();
		private static readonly List<Component> s_Updaters = new List<Component>();
		private static readonly List<Component> s_PendingStart = new List<Component>();
		private static readonly List<Component> s_Deferred = new List<Component>();
		private static readonly List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();
		private static string s_PendingScene;
		private static bool s_InFrame;
		internal static int s_FrameSerial;

		/// <summary>Game time at the end of the current frame (or now, between frames).</summary>
		internal static double NowScaled
		{
			get { return Time.s_Time + (s_InFrame ? Time.deltaTime : 0f); }
		}

		internal static double NowRealtime
		{
			get { return Time.s_Realtime + (s_InFrame ? Time.unscaledDeltaTime : 0f); }
		}

		/// <summary>
		/// One frame of deltaTime seconds (unscaled): pending Start calls, Update, coroutines,
		/// Invoke calls, the destroy queue and a requested scene load; then time advances.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			s_FrameSerial++;
			s_InFrame = true;
			Time.BeginFrame(deltaTime);
			try
			{
				RunStarts();
				foreach (Component c in s_Updaters.ToArray())
				{
					if (c.m_On && c.m_Started && !c.m_Destroyed)
						Call(c, "Update");
				}
				Coroutines.RunCoroutines();
				Coroutines.RunInvokes();
				RunDestroyQueue();
				if (s_PendingScene != null)
					LoadPendingScene();
			}
			finally
			{
				s_InFrame = false;
				Time.EndFrame(deltaTime);
				s_Objects.RemoveAll(o => o.m_Destroyed);
				s_Components.RemoveAll(c => c.m_Destroyed);
				s_Updaters.RemoveAll(c => c.m_Destroyed);
			}
		}

		/// <summary>Sends OnApplicationFocus/Pause/Quit (method, with arg when it takes one) to every
		/// live MonoBehaviour of an active object.</summary>
		public static void Broadcast(string method, object arg)
		{
			foreach (Component c in s_Components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_Destroyed || !c.m_Awoken || !c.gameObject.activeInHierarchy)
					continue;
				MethodInfo m = FindMethod(c.GetType(), method);
				if (m != null)
					Call(c, m, m.GetParameters().Length == 1 ? new object[] { arg } : null);
			}
		}

		// ---- lifecycle ----

		private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		/// <summary>The most derived method of that name taking at most one parameter, private ones included.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				}
			}
			s_Methods[key] = found;
			return found;
		}

		internal static void Call(Component c, string name)
		{
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null || m.GetParameters().Length != 0)
				return;
			object result = Call(c, m, null);
			// An IEnumerator Start runs as a coroutine.
			IEnumerator routine = result as IEnumerator;
			MonoBehaviour mb = c as MonoBehaviour;
			if (routine != null && mb != null)
				mb.StartCoroutine(routine);
		}

		internal static object Call(Object target, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		internal static void Register(Component c)
		{
			if (c is Transform)
				return;
			s_Components.Add(c);
			if (FindMethod(c.GetType(), "Update") != null)
				s_Updaters.Add(c);
		}

		/// <summary>Right after AddComponent: scene filling while a scene is built, then Awake/OnEnable.</summary>
		internal static void Added(Component c)
		{
			if (s_BuildingScene)
			{
				Defer(c);
				SceneFill.Fill(c);
			}
			Activate(c);
		}

		private static void Defer(Component c)
		{
			if (c.m_Deferred)
				return;
			c.m_Deferred = true;
			s_Deferred.Add(c);
		}

		private static void FlushDeferred()
		{
			Component[] waiting = s_Deferred.ToArray();
			s_Deferred.Clear();
			foreach (Component c in waiting)
				c.m_Deferred = false;
			foreach (Component c in waiting)
				Activate(c);
		}

		/// <summary>Awake (once) and OnEnable when the object is active (and the behaviour enabled).</summary>
		internal static void Activate(Component c)
		{
			if (c.m_Destroyed || c is Transform || c.m_GameObject == null || !c.m_GameObject.activeInHierarchy)
				return;
			if (s_BuildingScene || c.m_Deferred)
			{
				Defer(c);
				return;
			}
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				Call(c, "Awake");
				if (c.m_Destroyed || !c.m_GameObject.activeInHierarchy)
					return;
			}
			Behaviour b = c as Behaviour;
			if (c.m_On || (b != null && !b.m_Enabled))
				return;
			c.m_On = true;
			Call(c, "OnEnable");
			if (!c.m_StartQueued && !c.m_Destroyed)
			{
				c.m_StartQueued = true;
				s_PendingStart.Add(c);
			}
		}

		/// <summary>OnDisable when it was enabled; a deactivated object also loses its coroutines.</summary>
		internal static void Deactivate(Component c, bool objectDeactivated)
		{
			if (c.m_On)
			{
				c.m_On = false;
				Call(c, "OnDisable");
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (objectDeactivated && mb != null)
				mb.StopAllCoroutines();
		}

		/// <summary>Brings the object and its children in line with activeInHierarchy.</summary>
		internal static void Refresh(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c.m_Destroyed || c is Transform)
					continue;
				if (go.activeInHierarchy)
					Activate(c);
				else
					Deactivate(c, true);
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
				Refresh(child.gameObject);
		}

		/// <summary>Start runs once, before the first Update, when the component is enabled on an active object.</summary>
		private static void RunStarts()
		{
			for (int i = 0; i < s_PendingStart.Count; i++)
			{
				Component c = s_PendingStart[i];
				if (!c.m_Destroyed && !c.m_On)
					continue;
				s_PendingStart.RemoveAt(i--);
				if (c.m_Destroyed)
					continue;
				c.m_Started = true;
				Call(c, "Start");
			}
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object obj, float delay)
		{
			s_DestroyQueue.Add(new KeyValuePair<Object, double>(obj, delay > 0f ? NowScaled + delay : double.MinValue));
		}

		private static void RunDestroyQueue()
		{
			double now = NowScaled;
			for (int i = 0; i < s_DestroyQueue.Count; i++)
			{
				if (s_DestroyQueue[i].Value > now)
					continue;
				Object obj = s_DestroyQueue[i].Key;
				s_DestroyQueue.RemoveAt(i--);
				DestroyNow(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
				return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
			{
				DestroyTree(go);
				Transform parent = go.transform.m_Parent;
				if (parent != null)
					parent.m_Children.Remove(go.transform);
			}
			else if (c is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
			}
			else if (c != null)
			{
				DestroyComponent(c);
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		private static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is Transform))
					DestroyComponent(c);
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
				DestroyTree(child.gameObject);
			go.transform.m_Destroyed = true;
			go.m_Destroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed)
				return;
			Deactivate(c, true);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
				mb.CancelInvoke();
			if (c.m_Awoken)
				Call(c, "OnDestroy");
			c.m_Destroyed = true;
			if (c.m_GameObject != null)
				c.m_GameObject.m_Components.Remove(c);
		}

		// ---- scenes ----

		internal static void RequestScene(string name)
		{
			s_PendingScene = name;
		}

		/// <summary>Destroys every root not kept by DontDestroyOnLoad, then builds the scene.</summary>
		private static void LoadPendingScene()
		{
			string name = s_PendingScene;
			s_PendingScene = null;
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.m_Destroyed && !go.m_Keep && go.transform.m_Parent == null)
					DestroyNow(go);
			}
			if (SceneBuilder != null)
				SceneBuilder(name);
		}
	}
}

// Stand-in for UnityEngine (engine): MonoBehaviour with coroutines and Invoke, and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs coroutines and delayed Invoke calls without an engine by keeping them in static lists
	/// inside Coroutines. A coroutine runs up to its first yield when started, then resumes at most
	/// once per frame serial, once its wait is over: scaled seconds, another coroutine finishing, a
	/// CustomYieldInstruction no longer waiting, or an object whose bool isDone turns true.
	/// Stopping or cancelling only marks entries, and they are removed after the next pass over
	/// each list.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine at once up to its first yield; the rest follows frame by frame.
		/// Refused (null) on an inactive object, as the engine does.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutines.Start(this, routine, null);
		}

		/// <summary>The named method of this object (private ones too), returning IEnumerator.</summary>
		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = EngineLoop.FindMethod(GetType(), methodName);
			if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
			IEnumerator routine = (IEnumerator)method.Invoke(this, args);
			return Coroutines.Start(this, routine, methodName);
		}

		public void StopCoroutine(Coroutine routine)
		{
			Coroutines.Stop(c => c == routine && c.m_Owner == this);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Coroutines.Stop(c => c.m_Routine == routine && c.m_Owner == this);
		}

		public void StopCoroutine(string methodName)
		{
			Coroutines.Stop(c => c.m_MethodName == methodName && c.m_Owner == this);
		}

		public void StopAllCoroutines()
		{
			Coroutines.Stop(c => c.m_Owner == this);
		}

		/// <summary>Calls the named method (private ones too) after time seconds of game time.</summary>
		public void Invoke(string methodName, float time)
		{
			Coroutines.AddInvoke(this, methodName, time);
		}

		public void CancelInvoke()
		{
			Coroutines.CancelInvokes(this);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal double m_ResumeAt;
		internal int m_SteppedInFrame;
		internal bool m_Done;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		/// <summary>Scaled game time.</summary>
		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>Waits while keepWaiting is true, checked once a frame.</summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private double m_Until = -1;

		/// <summary>Unscaled time: goes on while timeScale is 0.</summary>
		public WaitForSecondsRealtime(float time)
		{
			waitTime = time;
		}

		public float waitTime { get; set; }

		public override bool keepWaiting
		{
			get
			{
				if (m_Until < 0)
					m_Until = EngineLoop.NowRealtime + waitTime;
				if (EngineLoop.NowRealtime < m_Until)
					return true;
				m_Until = -1;
				return false;
			}
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private readonly Func<bool> m_Predicate;

		public WaitUntil(Func<bool> predicate)
		{
			m_Predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return !m_Predicate(); }
		}
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		private readonly Func<bool> m_Predicate;

		public WaitWhile(Func<bool> predicate)
		{
			m_Predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return m_Predicate(); }
		}
	}

	/// <summary>Running coroutines and pending Invoke calls, stepped by EngineLoop.Frame.</summary>
	internal static class Coroutines
	{
		private static readonly List<Coroutine> s_Running = new List<Coroutine>();

		private class PendingInvoke
		{
			internal MonoBehaviour owner;
			internal MethodInfo method;
			internal double due;
			internal bool cancelled;
		}

		private static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null || owner.m_Destroyed)
				return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Routine = routine;
			co.m_MethodName = methodName;
			co.m_Stack.Push(routine);
			s_Running.Add(co);
			Step(co);
			return co;
		}

		internal static void Stop(Predicate<Coroutine> match)
		{
			foreach (Coroutine co in s_Running)
			{
				if (match(co))
					co.m_Done = true;
			}
		}

		/// <summary>Runs the coroutine until it yields something to wait for; nested enumerators
		/// run inside it, and a CustomYieldInstruction is checked from the next frame on.</summary>
		private static void Step(Coroutine co)
		{
			co.m_SteppedInFrame = EngineLoop.s_FrameSerial;
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					co.m_Done = true;
					return;
				}
				if (co.m_Done)
					return;
				if (!more)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0)
						co.m_Done = true;
					continue;
				}
				object yielded = top.Current;
				IEnumerator nested = yielded as IEnumerator;
				if (nested != null && !(nested is CustomYieldInstruction))
				{
					co.m_Stack.Push(nested);
					continue;
				}
				co.m_Wait = yielded;
				WaitForSeconds seconds = yielded as WaitForSeconds;
				if (seconds != null)
					co.m_ResumeAt = EngineLoop.NowScaled + seconds.m_Seconds;
				return;
			}
		}

		private static bool Ready(Coroutine co)
		{
			object wait = co.m_Wait;
			if (wait == null)
				return true;
			if (wait is WaitForSeconds)
				return EngineLoop.NowScaled >= co.m_ResumeAt;
			Coroutine other = wait as Coroutine;
			if (other != null)
				return other.m_Done;
			CustomYieldInstruction custom = wait as CustomYieldInstruction;
			if (custom != null)
				return !custom.keepWaiting;
			PropertyInfo isDone = wait.GetType().GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public);
			if (isDone != null && isDone.PropertyType == typeof(bool))
				return (bool)isDone.GetValue(wait);
			// Any other yielded value counts as finished, WaitForEndOfFrame included, so that wait
			// resumes on the next frame's pass; Unity instead resumes it at the end of the same
			// frame, after rendering.
			return true;
		}

		internal static void RunCoroutines()
		{
			foreach (Coroutine co in s_Running.ToArray())
			{
				if (!co.m_Done && co.m_SteppedInFrame != EngineLoop.s_FrameSerial && Ready(co))
					Step(co);
			}
			s_Running.RemoveAll(co => co.m_Done);
		}

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float time)
		{
			MethodInfo method = EngineLoop.FindMethod(owner.GetType(), methodName);
			if (method == null || method.GetParameters().Length != 0)
			{
				Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			PendingInvoke invoke = new PendingInvoke();
			invoke.owner = owner;
			invoke.method = method;
			invoke.due = EngineLoop.NowScaled + time;
			s_Invokes.Add(invoke);
		}

		internal static void CancelInvokes(MonoBehaviour owner)
		{
			foreach (PendingInvoke invoke in s_Invokes)
			{
				if (invoke.owner == owner)
					invoke.cancelled = true;
			}
		}

		internal static void RunInvokes()
		{
			foreach (PendingInvoke invoke in s_Invokes.ToArray())
			{
				if (invoke.cancelled || EngineLoop.NowScaled < invoke.due)
					continue;
				invoke.cancelled = true;
				if (invoke.owner != null)
					EngineLoop.Call(invoke.owner, invoke.method, null);
			}
			s_Invokes.RemoveAll(i => i.cancelled);
		}
	}
}

// Stand-in for UnityEngine.Events (engine): UnityEvent, UnityEvent<T> and the UnityAction delegates.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>Runtime listeners only; Invoke calls the listeners present when it starts, in order.</summary>
	public class UnityEvent
	{
		private readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void RemoveListener(UnityAction call)
		{
			listeners.RemoveAll(l => l.Equals(call));
		}

		public void Invoke()
		{
			foreach (var listener in listeners.ToArray())
			{
				listener();
			}
		}
	}

	public class UnityEvent<T0>
	{
		private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			listeners.Add(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			listeners.RemoveAll(l => l.Equals(call));
		}

		public void Invoke(T0 arg0)
		{
			foreach (var listener in listeners.ToArray())
			{
				listener(arg0);
			}
		}
	}
}

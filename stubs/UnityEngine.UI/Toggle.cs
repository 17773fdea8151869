// Stand-in for UnityEngine.UI (engine): Toggle and ToggleGroup (a group keeps one toggle on).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		[SerializeField] private bool m_IsOn;

		// Not serialized: the scene builder wires a toggle to its group.
		private ToggleGroup m_Group;

		private ToggleEvent m_OnValueChanged = new ToggleEvent();

		public ToggleEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				if (m_Group != null)
				{
					m_Group.UnregisterToggle(this);
				}
				m_Group = value;
				if (m_Group != null)
				{
					m_Group.RegisterToggle(this);
					if (m_IsOn)
					{
						m_Group.NotifyToggleOn(this);
					}
				}
			}
		}

		/// <summary>Setting a new value fires onValueChanged; turning on turns the group's others off.</summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
				{
					return;
				}
				// The group's only toggle that is on stays on unless the group allows none.
				if (!value && m_Group != null && !m_Group.allowSwitchOff && !m_Group.AnyOtherToggleOn(this))
				{
					return;
				}
				m_IsOn = value;
				if (m_IsOn && m_Group != null)
				{
					m_Group.NotifyToggleOn(this);
				}
				m_OnValueChanged.Invoke(m_IsOn);
			}
		}
	}

	public class ToggleGroup : EventSystems.UIBehaviour
	{
		[SerializeField] private bool m_AllowSwitchOff;

		private readonly List<Toggle> toggles = new List<Toggle>();

		public bool allowSwitchOff
		{
			get { return m_AllowSwitchOff; }
			set { m_AllowSwitchOff = value; }
		}

		internal void RegisterToggle(Toggle toggle)
		{
			if (!toggles.Contains(toggle))
			{
				toggles.Add(toggle);
			}
		}

		internal void UnregisterToggle(Toggle toggle)
		{
			toggles.Remove(toggle);
		}

		internal bool AnyOtherToggleOn(Toggle toggle)
		{
			return toggles.Exists(t => t != toggle && t.isOn);
		}

		internal void NotifyToggleOn(Toggle toggle)
		{
			foreach (var other in toggles.ToArray())
			{
				if (other != toggle)
				{
					other.isOn = false;
				}
			}
		}

		private void Start()
		{
			// A group that must keep one on turns its first toggle on when none is.
			if (!m_AllowSwitchOff && toggles.Count > 0 && !toggles.Exists(t => t.isOn))
			{
				toggles[0].isOn = true;
			}
		}
	}
}

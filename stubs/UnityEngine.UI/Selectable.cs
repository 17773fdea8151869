// Stand-in for UnityEngine.UI (engine): Selectable and Button.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		[SerializeField] private bool m_Interactable = true;

		// Not serialized: as a scene's control, it draws with the Graphic on its own object.
		private Graphic m_TargetGraphic;

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public Graphic targetGraphic
		{
			get
			{
				if (m_TargetGraphic == null)
				{
					// A scene's control comes with its Image; one is added when the object has none.
					m_TargetGraphic = GetComponent<Graphic>();
					if (m_TargetGraphic == null)
					{
						m_TargetGraphic = gameObject.AddComponent<Image>();
					}
				}
				return m_TargetGraphic;
			}
			set { m_TargetGraphic = value; }
		}

		public Image image
		{
			get { return targetGraphic as Image; }
			set { m_TargetGraphic = value; }
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}
	}
}

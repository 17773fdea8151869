// Stand-in for UnityEngine.EventSystems (engine): UIBehaviour, PointerEventData and the pointer handler interface.
namespace UnityEngine.EventSystems
{
	/// <summary>Base of the UI components.</summary>
	public abstract class UIBehaviour : MonoBehaviour
	{
	}

	/// <summary>Data of one pointer event (nothing is raycast, so it carries nothing).</summary>
	public class PointerEventData
	{
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}
}

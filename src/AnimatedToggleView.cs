/*
 * Holds an Animator and a handler for a toggle's value changes; the handler does nothing with the
 * new value.
 */
using UnityEngine;

public class AnimatedToggleView : MonoBehaviour
{
	public Animator animationController;

	public void OnToggleValueChanged(bool isOn)
	{
	}
}

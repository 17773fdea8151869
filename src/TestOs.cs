/*
 * Diagnostic MonoBehaviour that logs frame timing every frame, plus the focus and pause callbacks
 * Unity sends when the app loses or regains focus.
 */
using UnityEngine;

public class TestOs : MonoBehaviour
{
	private void Update()
	{
		Debug.Log("DeltaTime: "+Time.deltaTime);
		Debug.Log("UnscaledTime: "+Time.unscaledTime);
	}

	private void OnApplicationFocus(bool hasFocus)
	{
		Debug.Log("OnApplicationFocus, has focus: "+hasFocus);
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		Debug.Log("OnApplicationPause: "+pauseStatus);
	}
}

/*
 * Base class for short-lived text labels. Setup writes the text and calls the overridable
 * ShowProgress, which by default destroys the object after showingTime real-time seconds.
 */
using System.Collections;
using TMPro;

namespace RalmeNex.MySelfieStory2.UI
{
	public class LabelEffect : RectObject
	{
		public TextMeshProUGUI label;
		public float showingTime = 1.5f;

		public virtual void Setup(string text)
		{
			label.text = text;
			ShowProgress ();
		}

		public virtual void ShowProgress()
		{
			StartCoroutine (WaitForDestroy());
		}

		IEnumerator WaitForDestroy()
		{
			while(true)
			{
				yield return new UnityEngine.WaitForSecondsRealtime(showingTime);
				Destroy (gameObject);
				yield break;
			}
		}
	}
}

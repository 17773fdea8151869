/*
 * Controls the blur distance of a material. Blur stops any running fade and applies the full
 * blurDistance, while BlurFadeOut lerps the distance to zero over fadeTime using scaled time.
 */
using UnityEngine;
using System.Collections;

public class SpriteBlur : MonoBehaviour 
{
	public Material spriteBlurMaterial;
	public float blurDistance = 0.015f;
	public float fadeTime = 1f;

	public void Blur()
	{
		StopAllCoroutines ();
		
		SetBlur(blurDistance);
	}
	
	public void BlurFadeOut()
	{
		StartCoroutine (BlurFadeOutProgress ());
	}
	
	void SetBlur(float d)
	{
		spriteBlurMaterial.SetFloat ("_Distance", d);
	}
	
	IEnumerator BlurFadeOutProgress()
	{
		float timer = 0f;

		while (true) 
		{
			yield return null;
			
			timer += Time.deltaTime;
			float d = Mathf.Lerp (blurDistance, 0, Mathf.Clamp01(timer / fadeTime));
			SetBlur (d);
			
			// The loop ends once timer exceeds fadeTime, and by then the last SetBlur has already
			// applied 0.
			if(timer > fadeTime)
				yield break;
		}
	}
}

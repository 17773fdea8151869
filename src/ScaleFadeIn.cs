/*
 * Grows its transform from zero to the scale it had at Awake over time seconds of scaled time. It
 * then sets that exact scale and removes this component.
 */
using UnityEngine;

public class ScaleFadeIn : MonoBehaviour {

    public Transform goTransform;
    public float time = 1;
    Vector3 targetScale = Vector3.zero;

    float timer;

    public Transform GoTransform {
        get
        {
            if (goTransform == null) {
                goTransform = transform;
            }
            return goTransform;
        }
    }

    private void Awake() {
        targetScale = GoTransform.localScale;
        GoTransform.localScale = Vector3.zero;
        timer = 0;
    }

    void Update () {
        timer += Time.deltaTime;
        if (timer < time) {
            // Example: with time 1 and 0.25 s elapsed, the scale is a quarter of the target.
            GoTransform.localScale = Vector3.Lerp(Vector3.zero, targetScale, timer / time);
        } else {
            GoTransform.localScale = targetScale;
            DestroyImmediate(this);
        }
	}
}

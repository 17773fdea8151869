/*
 * Moves its transform left by speed units per second of unscaled time, so it keeps moving while
 * the time scale is zero.
 */
using UnityEngine;

public class MoveForward : MonoBehaviour {

    public Transform goTransform;
    public float speed = 1;

    public Transform GoTransform {
        get {
            if (goTransform == null) {
                goTransform = transform;
            }
            return goTransform;
        }
    }
	
	void Update () {
        GoTransform.position += Vector3.left * speed * Time.unscaledDeltaTime;
	}
}

/*
 * Spins its object one full turn around the Z axis over shakeTime seconds, then destroys it. Start
 * first moves it up to its grandparent, drops it slightly and shrinks it to 0.8 scale.
 */
using UnityEngine;

    public class BallShakerCollider : MonoBehaviour 
    {
        public Transform goTransform;
        public Vector2[] colliderPoints;

        public Transform GoTransform
        {
            get
            {
                if(goTransform == null)
                    goTransform = transform;

                return goTransform;
            }
        }

        [ContextMenu("UpdateColliderPoints")]
        public void UpdateColliderPoints()
        {
            (gameObject.GetComponent<Collider2D>() as EdgeCollider2D).points = colliderPoints;
        }

        float timer = 0;
        public float shakeTime = 1;

        void Start()
        {
            // Needs a parent, since parent.parent is read from it; the object is re-parented one
            // level higher.
            GoTransform.SetParent(GoTransform.parent.parent);
            GoTransform.localPosition = Vector3.up * - 0.1f;
            GoTransform.localScale = Vector3.one * 0.8f;
        }

        void Update()
        {
            // Destroy takes effect at the end of the frame, so the rest of this Update still runs
            // once.
            if(timer > shakeTime)
                Destroy(gameObject);

            timer += Time.deltaTime;

            // On the last frame timer / shakeTime can exceed 1; Slerp clamps it, so the angle
            // stops at 360.
            Vector3 eulerAngles = Vector3.Slerp(Vector3.zero,Vector3.forward * 360, timer / shakeTime);

            GoTransform.rotation = Quaternion.Euler(eulerAngles);
        }
    }

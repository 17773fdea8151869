using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace RalmeNex.MySelfieStory2.BallsGame
{
    public class InputController : MonoBehaviour
    {
        public event Action<Ball> onBallTouched;
        public float touchRadius = 0.4f;

        private void Update()
        {
            CheckInput();
        }

        private void CheckInput()
        {
            // Only the press frame is handled. Among colliders within touchRadius, the Ball whose
            // centre is nearest the ray origin wins.
            if (Input.GetMouseButtonDown(0))
            {
                var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                var point = new Vector2(ray.origin.x, ray.origin.y);
                var dists = Physics2D.OverlapCircleAll(point, touchRadius);
                Ball item = null;
                var minShift = float.MaxValue;
                foreach (var dist in dists)
                {
                    var tempBall = dist.GetComponent<Ball>();
                    if (tempBall != null)
                    {
                        var shift = (tempBall.transform.position - ray.origin).sqrMagnitude;
                        if (shift < minShift)
                        {
                            minShift = shift;
                            item = tempBall;
                        }
                    }
                }
                // If that nearest ball is not touchable, the tap is dropped, with no fallback to
                // other balls.
                if (item != null && item.IsTouchable && onBallTouched != null)
                {
                    onBallTouched(item);
                    return;
                }
            }
        }

    }
}

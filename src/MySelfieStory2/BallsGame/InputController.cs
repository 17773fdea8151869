/*
 * On each press of the primary mouse button, turns the screen point into a world point and
 * collects colliders within touchRadius of it. It picks the Ball closest to the ray origin and
 * raises onBallTouched if that ball is touchable.
 */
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
            if (Input.GetMouseButtonDown(0))
            {
                var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                var point = new Vector2(ray.origin.x, ray.origin.y);
                var colliders = Physics2D.OverlapCircleAll(point, touchRadius);
                Ball nearestBall = null;
                var minShift = float.MaxValue;
                foreach (var collider in colliders)
                {
                    var ball = collider.GetComponent<Ball>();
                    if (ball != null)
                    {
                        // Squared distance keeps the same order as true distance without a square
                        // root.
                        var shift = (ball.transform.position - ray.origin).sqrMagnitude;
                        if (shift < minShift)
                        {
                            minShift = shift;
                            nearestBall = ball;
                        }
                    }
                }
                // Only the nearest ball is considered, so a touchable ball farther away in the
                // circle is ignored when the nearest one is not touchable.
                if (nearestBall != null && nearestBall.IsTouchable && onBallTouched != null)
                {
                    onBallTouched(nearestBall);
                    return;
                }
            }
        }

    }
}

/*
 * Owns the balls in a cup. Balls are added either at once at a given position, or through a queue
 * that a coroutine started in Start drains one per spawnInterval, spawning each at spawnPoint plus
 * a horizontal offset with a fade-in. SpawnBall parents, names and registers every ball in the
 * list; RemoveBall unregisters it and calls the ball's Remove. ReplaceBall and ReplaceRandomBall
 * swap a live ball for a new prefab at the same position, adding the new ball's replace effect if
 * it has one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
    public class CupController : MonoBehaviour
    {
        public Transform goTransform;
        public Vector3 spawnPoint;
        public Vector2[] colliderPoints;
        /// <summary>
        /// Only grows, so each spawned ball gets a distinct name suffix.
        /// </summary>
        public int spawnedBallCount = 0;

        public List<Ball> balls = new List<Ball>();
        /// <summary>
        /// Queued entries hold prefabs, not instances, until NextBall spawns them.
        /// </summary>
        Queue<BallsQueueElement> ballsQueue = new Queue<BallsQueueElement>();
        public float spawnInterval = 0.2f;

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

        public int BallsCount
        {
            get
            {
                // Includes queued balls that have not spawned yet.
                return balls.Count + ballsQueue.Count;
            }
        }

        public bool IsAnyTouchableBall
        {
            get
            {
                foreach (Ball ball in balls)
                {
                    if (ball.IsTouchable)
                        return true;
                }
                // Queued entries are judged by their prefab's IsTouchable; ToArray walks a copy of
                // the queue.
                foreach (BallsQueueElement element in  ballsQueue.ToArray())
                {
                    if (element.prefab.IsTouchable)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Live balls only, of the Brush, Rainbow, MegaLike, Filter or Crop types.
        /// </summary>
        public List<Ball> BonusBalls
        {
            get
            {
                var bonusBalls = new List<Ball>();
                foreach (Ball ball in balls)
                {
                    if ( ball.ballType == BallType.Brush ||  ball.ballType == BallType.Rainbow  || ball.ballType == BallType.MegaLike || ball.ballType == BallType.Filter || ball.ballType == BallType.Crop )
                        bonusBalls.Add(ball);
                }
                return bonusBalls;
            }
        }

        /// <summary>
        /// Only Default and Dislike balls can be picked by ReplaceRandomBall.
        /// </summary>
        List<Ball> ReplacingBalls
        {
            get
            {
                var replacingBalls = new List<Ball>();
                foreach (Ball ball in balls)
                {
                    if( ball.ballType == BallType.Default || ball.ballType == BallType.Dislike)
                        replacingBalls.Add(ball);
                }
                return replacingBalls;
            }
        }

        void Start()
        {
            StartCoroutine("NextBall");
        }


        IEnumerator NextBall()
        {
            while(true)
            {
                // Waits before each check, so at most one ball spawns per interval: five queued
                // balls at 0.2 take about 1.0 second.
                yield return new WaitForSeconds(spawnInterval);
                if(ballsQueue.Count > 0)
                {
                    BallsQueueElement element = ballsQueue.Dequeue();
                    // The offset runs along world right from the cup's spawn point.
                    Vector3 position = GoTransform.position + spawnPoint + Vector3.right * element.positionOffset;
                    Ball ball = SpawnBall(element.prefab, position, true);
                    ball.SetColor(element.color);
                }
            }
        }

           struct BallsQueueElement
           {
               public Ball prefab;
               public BallColor color;
               public float positionOffset;
           }

           public void AddBall(Ball prefab, BallColor color, Vector3 position)
           {
               Ball ball = SpawnBall(prefab, position, false);
               ball.SetColor(color);
           }

           public void AddBall(Ball prefab, BallColor color, float positionOffset)
           {
               BallsQueueElement element = new BallsQueueElement()
               {
                   prefab = prefab,
                   color = color,
                   positionOffset = Mathf.Sign(positionOffset) * Mathf.Clamp(Mathf.Abs(positionOffset), 0, 2),
               };
               ballsQueue.Enqueue(element);
           }

           public void AddBall(Ball prefab, BallColor color)
           {
               BallsQueueElement element = new BallsQueueElement()
               {
                   prefab = prefab,
                   color = color,
                   positionOffset = Random.Range(-2f, 2f)
               };
               ballsQueue.Enqueue(element);
           }


           public Ball ReplaceBall(Ball ball, Ball ballPrefab, BallColor color = BallColor.AnyColor)
           {
               // Position is read before the old ball is removed.
               Vector3 spawnPos = ball.GoTransform.position;
               RemoveBall(ball);
               Ball spawnedBall = SpawnBall(ballPrefab, spawnPos);
               spawnedBall.SetColor(color);
               GameObject replaceEffect = spawnedBall.replaceEffect;
               if (replaceEffect != null)
               {
                   GameObject effect = Instantiate(replaceEffect, spawnedBall.GoTransform.position, Quaternion.identity);
                   // Parented so the effect follows the new ball.
                   effect.transform.parent = spawnedBall.GoTransform;
               }
               return spawnedBall;
           }

           /// <summary>
           /// Unlike ReplaceBall, no color is set on the new ball; nothing happens when no Default
           /// or Dislike ball is live.
           /// </summary>
           public void ReplaceRandomBall(Ball ballPrefab)
           {
               List<Ball> replacingBalls = this.ReplacingBalls;
               if (replacingBalls.Count > 0)
               {
                   // The int overload excludes the upper bound, so the index is always valid.
                   int index = Random.Range(0, replacingBalls.Count);
                   Ball ball = replacingBalls[index];
                   Vector3 spawnPos = ball.GoTransform.position;
                   RemoveBall(ball);
                   Ball spawnedBall = SpawnBall(ballPrefab, spawnPos);
                   GameObject replaceEffect = spawnedBall.replaceEffect;
                   if (replaceEffect != null)
                   {
                       GameObject effect = Instantiate(replaceEffect, spawnedBall.GoTransform.position, Quaternion.identity);
                       effect.transform.parent = spawnedBall.GoTransform;
                   }
               }
           }

           public Ball SpawnBall(Ball prefab, Vector3 position, bool showSpawnEffect = false)
           {
               Ball ball = Instantiate(prefab, position, Quaternion.identity);
               // Parented under the cup so balls move with it.
               ball.GoTransform.parent = GoTransform;
               spawnedBallCount++;
               ball.name = prefab.name + "_" + spawnedBallCount;
               if (showSpawnEffect)
               {
                   ball.gameObject.AddComponent<ScaleFadeIn>();
               }
               balls.Add(ball);
               return ball;
           }

           /// <summary>
           /// The parameter hides the field named balls; RemoveBall still edits the field.
           /// </summary>
           public void RemoveBalls(List<Ball> balls)
           {
               foreach (Ball ball in balls)
               {
                   RemoveBall(ball);
               }
           }

           public void RemoveBall(Ball ball)
           {
               // List.Remove returns false for a ball not in the list, and ball.Remove is still
               // called.
               balls.Remove(ball);
               ball.Remove();
           }
    }
}

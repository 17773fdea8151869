/*
 * Ball that adds bonusSteps moves to the game's progress in PerformGameChanges and uses the
 * Default type's destroy effect for its colour.
 */
using System;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
    public class BallSteps : Ball
    {
        public int bonusSteps = 3;

        public override void PerformGameChanges(Game game)
        {
            game.Progress.AddSteps(bonusSteps);
        }
        public override GameObject destroyEffect
        {
            get
            {
                return (GameObject)Resources.Load("Effects/" + BallType.Default + "/Destroy/" + ballColor, typeof(GameObject));
            }
        }
    }
}

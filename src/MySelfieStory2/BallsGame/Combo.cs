/*
 * Tracks one combo chain of balls. NewCombo seeds it with a ball and recursively gathers the balls
 * each member emits, giving each item an activation time built from its emitter's delay.
 * UpdateCombo, called with elapsed time, activates items whose time has come and ends the combo
 * once none are left, raising onComboActiveStateChanged on each change. Score and BonusCombo total
 * over all items.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
    public class Combo 
    {
        /// <summary>
        /// Replaced with a new list by NewCombo, so references to the old list go stale.
        /// </summary>
        public List<ComboItem> comboItems = new List<ComboItem>();
        public event System.Action<ComboItem> onComboItemActivated;
        public System.Action<bool> onComboActiveStateChanged;

        /// <summary>
        /// Seconds since NewCombo; advanced after the item check, so items due at 0 fire on the
        /// first update.
        /// </summary>
        private float comboTime = 0;

        public List<Ball> Balls
        {
            get
            {
                List<Ball> balls = new List<Ball>();
                foreach (ComboItem comboItem in comboItems)
                {
                    balls.Add(comboItem.ball);
                }
                return balls;
            }
        }

        /// <summary>
        /// Reads each ball's own isActivated flag, which is separate from the item's activated
        /// flag.
        /// </summary>
        public List<Ball> ActivatedBalls
        {
            get
            {
                List<Ball> balls = new List<Ball>();
                foreach (ComboItem comboItem in comboItems)
                {
                    if (comboItem.ball.isActivated)
                        balls.Add(comboItem.ball);
                }
                return balls;
            }
        }

        public int Score
        {
            get
            {
                int score = 0;
                foreach (ComboItem comboItem in comboItems)
                {
                    score += comboItem.score;
                }
                return score;
            }
        }

        public int BonusCombo
        {
            get
            {
                int bonusCombo = 0;
                foreach (ComboItem comboItem in comboItems)
                {
                    // An item keeps bonusCombo only if it and every emitter up its chain allow
                    // combo bonus.
                    if(comboItem.bonusCombo)
                        bonusCombo++;
                }
                return bonusCombo;
            }
        }

        private bool isActive = false;
        public bool IsActive
        {
            get
            {
                return isActive;
            }
            private set
            {
                // The handler runs before isActive is assigned, so reading IsActive inside it
                // still gives the old value.
                if (value != isActive)
                {
                    if (onComboActiveStateChanged != null)
                        onComboActiveStateChanged(value);
                }
                isActive = value;
            }
        }

        public int ScoreMultiplier
        {
            get; private set;
        }

        public void NewCombo(Ball ball, int scoreMultiplier)
        {
            // Calls are ignored while a combo is running.
            if (IsActive)
                return;

            this.ScoreMultiplier = scoreMultiplier;
            comboItems = new List<ComboItem>();
            comboTime = 0;
            List<ComboItem> firstItems = new List<ComboItem>();
            firstItems.Add(new ComboItem(ball, null, ScoreMultiplier));
            AddComboItems(firstItems);
            // Set after all items are gathered, so listeners see the full item list.
            IsActive = true;
        }

        public void ActivateItem(ComboItem item)
        {
            item.Activate();
            
            if (onComboItemActivated != null)
                onComboItemActivated(item);
        }

        public void UpdateCombo(float gametime)
        {
            if (!IsActive)
                return;

            bool isComboItemLeft = false; //did we activate all the combo items or not

            foreach (ComboItem comboItem in comboItems)
            {
                if (!comboItem.activated)
                {
                    isComboItemLeft = true;
                    if (comboItem.activationTime <= comboTime)
                    {
                        ActivateItem(comboItem);
                    }
                }
            }
            // An item activated in this pass still counts as left, so the combo ends on the
            // following call after the last activation.
            IsActive = isComboItemLeft;
            comboTime += gametime;
        }

        /// <summary>
        /// Adds each item whose ball isn't already in the combo, lets its emitter activate the
        /// ball, numbers it, then builds child items from each new ball's GetEmissionBalls and
        /// recurses. The duplicate check stops cycles between balls that emit each other.
        /// </summary>
        private void AddComboItems(List<ComboItem> items)
        {
            List<ComboItem> newComboItems = new List<ComboItem>();
            // Number each new item gets: e.g. with two balls already activated, a new ball that
            // becomes activated gets num 3, while one that doesn't gets num 2.
            int activatedCount = ActivatedBalls.Count;
            foreach (ComboItem item in items)
            {
                // Balls is rebuilt from comboItems on each pass, so duplicates within the same
                // batch are skipped too.
                if (!Balls.Contains(item.ball))
                {
                    // For the seed item the emitter is the ball itself.
                    item.emitBall.ActivateEmissionBall(item.ball);
                    if (item.ball.isActivated)
                        activatedCount++;
                    
                    item.num = activatedCount;

                    newComboItems.Add(item);
                    comboItems.Add(item);
                }
            }
            if (newComboItems.Count > 0)
            {
                List<ComboItem> emissionItems = new List<ComboItem>();
                foreach (ComboItem item in newComboItems)
                {
                    List<Ball> emissionBalls = item.ball.GetEmissionBalls();
                    foreach (Ball ball in emissionBalls)
                    {
                        emissionItems.Add(new ComboItem(ball, item, ScoreMultiplier));
                    }
                }
                // Recursion stops once no new balls emit anything.
                if (emissionItems.Count > 0)
                    AddComboItems(emissionItems);
            }
        }

    }

    [System.Serializable]
    public class ComboItem
    {
        public Ball ball;
        public float activationTime;
        public int num;
        public int scoreMultiplier;

        public bool activated;
        public Ball emitBall;
        public bool bonusCombo = true;

        private int emissionNum = 1;

        /// <summary>
        /// A seed item emits itself at time 0 with depth 1. A child is due at its emitter's time
        /// plus the emitter ball's ActivationDelay, one level deeper: with a root delay of 0.2 and
        /// a child delay of 0.3, the child fires at 0.2 and the grandchild at 0.5.
        /// </summary>
        public ComboItem(Ball ball, ComboItem emitItem, int scoreMultiplier)
        {
            this.ball = ball;
            this.scoreMultiplier = scoreMultiplier;
            if (emitItem != null)
            {
                emitBall = emitItem.ball;
                activationTime = emitItem.activationTime + emitBall.ActivationDelay;
                emissionNum = emitItem.emissionNum + 1;
                bonusCombo = ball.bonusForCombo && emitItem.bonusCombo;
            }
            else
            {
                emitBall = this.ball;
                bonusCombo = emitBall.bonusForCombo;
            }
        }

        public int score
        {
            get
            {
                // The combo number from AddComboItems feeds the ball's score, then the multiplier
                // scales it.
                return ball.GetScoreWithComboNum(num) * scoreMultiplier;
            }
        }

        /// <summary>
        /// The emitter ball performs the emission on this item's ball, passing depth, combo number
        /// and multiplier, then the item is marked done.
        /// </summary>
        public void Activate()
        {
            if (emitBall == null)
                emitBall = ball;
            emitBall.PerformEmissionBall(ball, emissionNum, num, scoreMultiplier);
            activated = true;
        }
    }
}

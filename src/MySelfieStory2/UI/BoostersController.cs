/*
 * Builds a row of booster slots under this transform. Both Init overloads end in the BallType
 * version. It destroys the previously created slots, then instantiates one prefab per type,
 * parents it here at unit scale and initializes it with the shared consumable controller and the
 * level id. Terminate destroys the slots the same way.
 */
using UnityEngine;
using RalmeNex.MySelfieStory2.BallsGame;

namespace RalmeNex.MySelfieStory2.UI
{
    using System.Collections.Generic;

    public class BoostersController : MonoBehaviour
    {
        public ConsumableViewController consumableController;
        public BoosterController boosterCtrlPrefab;
        private List<BoosterController> boosterControllers = new List<BoosterController>();

        public void Init(List<Ball> boosters, string levelId)
        {
            var boosterTypes = new List<BallType>();
            foreach (var booster in boosters)
            {
                // Only each ball's type is kept. Duplicate types produce duplicate slots.
                boosterTypes.Add(booster.ballType);
            }
            Init(boosterTypes, levelId);
        }

        public void Init(List<BallType> boosters, string levelId)
        {
            foreach (var controller in boosterControllers)
            {
                Destroy(controller.gameObject);
            }
            boosterControllers.Clear();

            foreach (var boosterType in boosters)
            {
                var booster = Instantiate(boosterCtrlPrefab);
                // SetParent keeps the world transform by default, which can change local scale.
                booster.transform.SetParent(transform);
                // Resetting the scale to one sizes the slot as the prefab intends under this
                // parent.
                booster.transform.localScale = Vector3.one;
                booster.Init(boosterType, consumableController, levelId);
                boosterControllers.Add(booster);
            }
        }

        public void Terminate()
        {
            foreach (var controller in boosterControllers)
            {
                Destroy(controller.gameObject);
            }
            boosterControllers.Clear();
        }
    }
}

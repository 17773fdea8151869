/*
 * Creates one booster button for each booster the level config lists and handles presses. A press
 * first tries to spend a stored booster and add it to the game. If none is stored, it logs the
 * store opening and opens the consumable store, whose callback tries spending again. Init must run
 * first, since the handlers use its game. Terminate unsubscribes and destroys the buttons and
 * drops the game.
 */
using System.Collections.Generic;
using RalmeNex.MySelfieStory2.Analytics;
using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.MySelfieStory2.Boosters;

namespace RalmeNex.MySelfieStory2.UI
{
    using UnityEngine;

    public class InGameBoostersController : MonoBehaviour
    {
        public ConsumableViewController consumableController;
        public InGameBoosterController boosterCtrlPrefab;
        public BoosterInGamePanelView boostersPanelView;
        public Transform boosterPanelTransform;

        private List<InGameBoosterController> boosterControllers = new List<InGameBoosterController>();
        private Game game;

        public void Init(Game game)
        {
            this.game = game;

            foreach (BallType boosterType in game.LevelConfig.AvailableBoosters)
            {
                InGameBoosterController boosterCtrl = Instantiate(boosterCtrlPrefab);
                Transform boosterTransform = boosterCtrl.transform;
                boosterTransform.SetParent(boosterPanelTransform);
                // Reparenting keeps world scale by default, so local scale is reset to 1 to match
                // the panel.
                boosterTransform.localScale = Vector3.one;
                boosterCtrl.onSelected += OnBoosterSelected;
                boosterCtrl.Init(boosterType);
                boosterControllers.Add(boosterCtrl);
            }

            // Uses the first button's icon, so the level config must list at least one booster.
            boostersPanelView.SetOpenBtnIcon(boosterControllers[0].IconSprite);
        }

        public void Terminate()
        {
            foreach (var boosterCtrl in boosterControllers)
            {
                boosterCtrl.onSelected -= OnBoosterSelected;
                Destroy(boosterCtrl.gameObject);
            }

            boosterControllers = new List<InGameBoosterController>();
            game = null;
        }

        private void OnBoosterSelected(InGameBoosterController boosterCtrl)
        {
            if (!TryActivateBooster(boosterCtrl.ballType))
            {
                ExternalAnalytics.LogBoostersStoreOpened(game.LevelConfig.LevelId, true);
                consumableController.Init(boosterCtrl.ballType,
                    (bool state) => { TryActivateBooster(boosterCtrl.ballType); });
            }
        }

        private bool TryActivateBooster(BallType booster)
        {
            if (DataService.TrySpendBooster(booster))
            {
                game.AddBooster(booster);
                UpdateBoosters(booster);
                boostersPanelView.Close();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Refreshes the count on every button; the booster just used sets the open button's icon
        /// and moves to the front of the panel.
        /// </summary>
        private void UpdateBoosters(BallType firstBooster)
        {
            foreach (var boosterController in boosterControllers)
            {
                boosterController.UpdateState();
                if (boosterController.ballType == firstBooster)
                {
                    boostersPanelView.SetOpenBtnIcon(boosterController.IconSprite);
                    boosterController.transform.SetAsFirstSibling();
                }
            }
        }
    }
}

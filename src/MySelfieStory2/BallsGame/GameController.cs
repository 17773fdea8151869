/*
 * Turns Game events into feedback. It spawns effects for the step award, a win, a failure and
 * timer ticks in time levels. At the end of each combo it plays a voice clip chosen by how much
 * level progress that combo added.
 */
using UnityEngine;

namespace RalmeNex.MySelfieStory2.BallsGame
{
    public class GameController : MonoBehaviour
    {
        public Game Game;
        public ScoreVoicesConfig scoreVoiceConfig;
        public GameObject levelCompletedEffect;
        public GameObject levelFailedEffect;
        public GameObject megaPopularEffect;
        public GameObject timeIsOverEffectPrefab;
        public GameObject timeTickEffectPrefab;

        private float currentLevelProgress;

        private void Start()
        {
            Game.Combo.onComboActiveStateChanged += OnComboActivatedHandler;
            Game.onStateUpdated += OnGameStateUpdated;
            // In a running time level, each step change spawns a tick effect while more than 5
            // steps remain and a time-is-over effect from 5 down, for example at 6 and then at 5.
            Game.Progress.onStepChanged += ((GameProgress progress) => { if (Game.IsTimeGame && Game.State == Game.GameState.Playing) { if (progress.Steps > 5) { Instantiate(timeTickEffectPrefab, Vector3.zero, Quaternion.identity); } else { Instantiate(timeIsOverEffectPrefab, Vector3.zero, Quaternion.identity); } } });
        }

        private void OnComboActivatedHandler(bool isActive)
        {
            if (!isActive)
            {
                // Progress gained since the last combo ended picks the clip, for example 0.42 -
                // 0.30 = 0.12; the field starts at 0.
                var progress = Game.Progress.LevelProgress - currentLevelProgress;
                var clip = scoreVoiceConfig.GetVoiceByLevelProgressRate(progress);
                if (clip != null)
                {
                    AudioSource.PlayClipAtPoint(clip, Vector3.zero);
                }
                currentLevelProgress = Game.Progress.LevelProgress;
            }
        }

        private void OnGameStateUpdated(Game game)
        {
            switch (game.State)
            {
                case Game.GameState.StepAward:
                    {
                        Instantiate(megaPopularEffect, Vector3.zero, Quaternion.identity);
                        break;
                    }

                case Game.GameState.Win:
                    {
                        Instantiate(levelCompletedEffect, Vector3.zero, Quaternion.identity);
                        break;
                    }

                case Game.GameState.Failed:
                    {
                        Instantiate(levelFailedEffect, Vector3.zero, Quaternion.identity);
                        break;
                    }
            }
        }
    }
}

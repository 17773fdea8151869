/*
 * Creates on first use a single hidden GameObject that survives scene loads. It calls its
 * subscribers about once per second of unscaled time. Subscribing or unsubscribing creates the
 * ticker if none exists.
 */
using System;
using UnityEngine;

namespace RalmeNex.TimeUtils
{
    public class  TimeTicker : MonoBehaviour
    {
        private static TimeTicker instance;

        private Action onSecondTick;

        private float timer;

        private static TimeTicker Instance
        {
            get
            {
                if(instance == null)
                {
                    GameObject go = new GameObject("TimeTicker");
                    instance = go.AddComponent<TimeTicker>();
                }

                return instance;
            }
        }

        public static void SubscribeForSecondsTick(Action listener)
        {
            Instance.onSecondTick += listener;
        }

        public static void UnsubscribeForSecondsTick(Action listener)
        {
            Instance.onSecondTick -= listener;
        }

        void Start()
        {
            // A TimeTicker not created through Instance destroys itself. If none exists yet,
            // Instance first creates the real one, so the check still fails for this copy.
            if(Instance != this)
            {
                Destroy(gameObject);
                Debug.LogWarning("You should not create TimeTicker by yourself");
                return;
            }

            DontDestroyOnLoad(gameObject);
        }
        
        void Update()
        {
            timer += Time.unscaledDeltaTime;
            if(timer >= 1.0f)
            {
                if(onSecondTick != null)
                {
                    onSecondTick();
                }
                // The timer is reset to zero, so the fraction past one second is lost, and there
                // is at most one tick per frame. Example: frames of 0.4 s reach 0.4, 0.8, 1.2 and
                // tick, so ticks come every 1.2 s.
                timer = 0;
            }
        }
    }
}

/*
 * Tracks the player's privilege card, which is derived from the combined point total, and notifies
 * subscribers when the card changes. A lazily created singleton computes the starting card from
 * DataService.TotalPoints. It then recomputes the card through ConfigService on every total-points
 * update. Subscribing or reading CurrentCard is what creates the instance.
 */
using UnityEngine;
using System;

namespace RalmeNex.MySelfieStory2.Privilege
{
    public class CardService
    {
        private static CardService instance;

        private Action<CardType> onCardUpdated;

        private CardType activeCard;

        private CardService()
        {
            // Reading TotalPoints here also creates DataService and loads its stored record. The
            // handler subscription is never removed, so it lasts as long as this singleton.
            activeCard = ConfigService.GetCurrentCard(DataService.TotalPoints);
            DataService.SubscribeForTotalPointsUpdated(OnPointsUpdatedHandler);
        }

        private static CardService Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CardService();
                }
                return instance;
            }
        }

        public static void SubscribeForCardUpdated(Action<CardType> callback)
        {
            Instance.onCardUpdated += callback;
        }

        public static void UnsubscribeForCardUpdated(Action<CardType> callback)
        {
            Instance.onCardUpdated -= callback;
        }

        public static CardType CurrentCard
        {
            get
            {
                return Instance.ActiveCard;
            }
        }

        private CardType ActiveCard
        {
            get
            {
                return activeCard;
            }
            set
            {
                // Only an actual change of card notifies subscribers, so points gained while
                // staying on the same card raise no onCardUpdated call.
                if (activeCard != value)
                {
                    activeCard = value;
                    if (onCardUpdated != null)
                    {
                        onCardUpdated.Invoke(activeCard);
                    }
                }
            }
        }

        private void OnPointsUpdatedHandler(int totalPoints)
        {
            ActiveCard = ConfigService.GetCurrentCard(totalPoints);
            // Logs on every points update, even when the card stayed the same.
            Debug.Log(ActiveCard.ToString());
        }
    }
}

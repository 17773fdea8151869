/*
 * A single booster slot. Init stores the type, the shared store controller and the level id, then
 * draws the icon, count and selection from the booster data service. A tap toggles selection if at
 * least one booster is owned. Otherwise it logs a store-opened event and opens the consumable
 * store with SelectItem as its callback, so the store can set the selection and trigger a redraw.
 */
using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.MySelfieStory2.Boosters;
using RalmeNex.MySelfieStory2.Analytics;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace RalmeNex.MySelfieStory2.UI
{
    public class BoosterController : MonoBehaviour
    {
        public ConsumableIconsConfig iconConfig;
        public Image itemIcon;
        public Image selectedImage;
        public GameObject plusView;
        public GameObject countView;
        public TextMeshProUGUI countText;
        public AudioSource audioSource;

        private ConsumableViewController consumableController;
        private BallType boosterType;
        private string levelId;

        public void Init(BallType boosterType, ConsumableViewController consumableController, string levelId)
        {
            this.boosterType = boosterType;
            this.consumableController = consumableController;
            this.levelId = levelId;
            UpdateState();
        }

        public void OnSelectBtn()
        {
            audioSource.Play();
            if (DataService.GetBoosterCount(boosterType) > 0)
            {
                SelectItem(!DataService.IsBoosterSelected(boosterType));
            }
            else
            {
                ExternalAnalytics.LogBoostersStoreOpened(levelId, false);
                consumableController.Init(boosterType, SelectItem);
            }                
        }

        void UpdateState()
        {
            itemIcon.sprite = iconConfig.GetSpriteByType(boosterType);
            countText.text = DataService.GetBoosterCount(boosterType).ToString();
            bool isSelected = DataService.IsBoosterSelected(boosterType);
            // A selected slot hides its count and plus views and shows the selected image instead.
            countView.SetActive(!isSelected);
            plusView.SetActive(!DataService.IsBoosterSelected(boosterType));
            selectedImage.enabled = isSelected;
        }

        void SelectItem(bool selected)
        {
            // Every selection change goes through here, so the slot is redrawn right after the
            // stored state changes.
            DataService.SetBoosterSelected(boosterType, selected);
            UpdateState();
        }
    }
}

/*
 * Drives one booster button: it shows the icon the config gives for its ball type and the stored
 * count, plays a sound on press, and passes itself to onSelected.
 */
using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.MySelfieStory2.Boosters;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RalmeNex.MySelfieStory2.UI
{
	public class InGameBoosterController : MonoBehaviour
	{
		public ConsumableIconsConfig iconConfig;
		
        public Action<InGameBoosterController> onSelected;
        public Image itemIcon;
        public TMPro.TextMeshProUGUI countText;
        public AudioSource audioSource;

        
        public BallType ballType;

        public Sprite IconSprite { get { return iconConfig.GetSpriteByType(ballType); } }

        /// <summary>
        /// UpdateState must be called again after the stored count changes; the panel controller
        /// does this after spending.
        /// </summary>
        public void Init(BallType ballType)
        {
            this.ballType = ballType;
            UpdateState();
        }

        public void OnSelectBtn()
        {
            audioSource.Play();
            if (onSelected != null)
            {
                onSelected(this);
            }
        }

        public void UpdateState()
        {
            itemIcon.sprite = IconSprite;
            // Read from DataService on each refresh rather than cached.
            countText.text = DataService.GetBoosterCount(ballType).ToString();
        }
    }
}

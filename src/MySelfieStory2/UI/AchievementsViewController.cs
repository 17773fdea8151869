/*
 * Shows the achievements list. On appearing it creates the view model lazily and subscribes it to
 * updates once. It then sorts the achievements, fills the table with one cell per achievement and
 * scrolls to the first cell whose achievement is not finished. While the screen is visible it
 * listens for state changes and plays a sound when an achievement finishes. On disappearing it
 * stops listening and removes its cells, so the next appearance rebuilds the list.
 */
using UnityEngine;
using System.Collections.Generic;
using RalmeNex.MySelfieStory2.Achievements;
using RalmeNex.AssetBundles;
using RalmeNex.UI;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.Localization;
using TMPro;

namespace RalmeNex.MySelfieStory2.UI
{
    public class AchievementsViewController : UIViewController
    {
        public AchievementsViewModel ViewModel { get; private set; }
        public TextMeshProUGUI title;
        public TableScrollView achievementListView;
        public AchievementView achievementViewPrefab;
        public AudioClip achievementsFinishedSfx;

        /// <summary>
        /// Holds the cells added in ViewWillAppear, so ViewDidAppear can scroll among them and
        /// ViewDidDisappear can remove exactly these.
        /// </summary>
        private List<TableScrollView.Cell> cells = new List<TableScrollView.Cell>();

        public override void ViewWillAppear()
        {
            title.text = LocalizationManager.GetTranslation("Achievements_Title_Label");
            // The view model outlives single appearances, so SubscribeForUpdates runs only once
            // per controller.
            if(ViewModel == null)
            {
                ViewModel = new AchievementsViewModel();
                ViewModel.SubscribeForUpdates();
            }
            ViewModel.SortAchievements();
            cells.AddRange(achievementListView.AddDataList(ViewModel.Achievements, achievementViewPrefab));
            base.ViewWillAppear();
        }

        public override void ViewDidAppear()
        {
            base.ViewDidAppear();
            foreach(TableScrollView.Cell c in cells)
            {
                AchievementViewModel achievementVM = c.Data as AchievementViewModel;
                if(achievementVM != null && achievementVM.State != AchievementState.Finished)
                {
                    achievementListView.GoToCell(c , Vector2.up, Vector2.up, false);
                    break;
                }
            }
            // The handler is attached after appearing and detached first thing in
            // ViewDidDisappear, so sounds play only while the list is visible.
            ViewModel.onAchievementStateUpdated += OnAchievementStateUpdated;
        }

        public override void ViewDidDisappear()
        {
            ViewModel.onAchievementStateUpdated -= OnAchievementStateUpdated;
            achievementListView.RemoveCells(cells);
            cells.Clear();
            base.ViewDidDisappear();
        }

        private void OnAchievementStateUpdated(AchievementViewModel achievement)
        {
            if (achievement.State == AchievementState.Finished && achievementsFinishedSfx != null)
            {
                audioSource.PlayOneShot(achievementsFinishedSfx);
            }
        }
    }
}

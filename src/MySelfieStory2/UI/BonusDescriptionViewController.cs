/*
 * Screen that lists tutorial balls for a level and runs a callback when it closes. Init builds or
 * refreshes a single reused view model and pushes the screen only if there are balls; otherwise
 * the callback runs at once. ViewWillAppear fills the title and table from the model.
 * ViewDidDisappear clears the table, disposes the model and fires the stored callback once.
 */
using System;
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.Tutorial.UITutorial;
using RalmeNex.UI;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Debug = UnityEngine.Debug;

namespace RalmeNex.MySelfieStory2.UI
{
    public class BonusDescriptionViewController: UIViewController
    {
        public TextMeshProUGUI titleText;
        public TutorialBallView ballViewPrefab;
        public TableScrollView tableView;

        public TutorialBallsViewModel ViewModel {get; private set;}

        private Action callback;
        
        public void Init( Action finishCallback )
        {
            Init(string.Empty, finishCallback );
        }
        
        public void Init(string levelId, Action finishCallback )
        {
            if( ViewModel == null )
            {
                ViewModel = new TutorialBallsViewModel(levelId);
            }
            else
            {
                ViewModel.Refresh(levelId);
            }

            if( ViewModel.IsAnyBalls )
            {
                callback = finishCallback;

                // Skipping the push when already current lets Init run on the open screen to
                // replace the callback without pushing it twice.
                if( NavigationController.CurrentScreen != this )
                {
                    NavigationController.Push( this );
                }

            }
            else if( finishCallback != null )
            {
                finishCallback(); 
            }
        }

        
        public override void ViewWillAppear()
        {
            titleText.text = ViewModel.Title;
            tableView.AddDataList( ViewModel.Balls, ballViewPrefab );
            base.ViewWillAppear();
        }

        public override void ViewDidDisappear()
        {
            tableView.RemoveAllCells();
            ViewModel.Dispose();
            base.ViewDidDisappear();
            if( callback != null )
            {
                callback();
                // Cleared so a later disappearance without a new Init runs nothing.
                callback = null;
            }
        }
    }
}

/*
 * Decides, from the stored selfie count, whether the main-menu tutorial runs, whether to reopen
 * the first selfie's details, or whether to report the tutorial as done. With no selfies it locks
 * the listed buttons and shows the intro once, which is remembered in PlayerPrefs. It then places
 * a localized help panel. Terminate undoes the button lock and removes that panel.
 */
using System;
using System.Collections.Generic;
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2;
using RalmeNex.MySelfieStory2.Analytics;
using RalmeNex.MySelfieStory2.UI;
using RalmeNex.MySelfieStory2.Selfies;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace RalmeNex.MySelfieStory2.Tutorial.UITutorial
{
	public class MainMenuTutorialController : MonoBehaviour
	{
		public GameObject avatarView;
		public TutorialIntroViewController introController;
		public List<Button> disabledButtons;

		public RectTransform takeShotPanelParent;
		public TutorialHelpPanel takeShotPanelPrefab;
		public Vector2 takeShotPanelPosition;
		public SelfieDetailsViewController photoDetailsController;


		private TutorialHelpPanel takeShotPanel;
		public string firstSelfieId = "Selfie0001";


		/// <summary>
		/// Stored in PlayerPrefs under one key, so it persists across sessions. Any stored value
		/// above zero counts as shown, and false writes 0 rather than deleting the key.
		/// </summary>
		private bool IsIntroShown
		{
			get{ return PlayerPrefs.GetInt( "Tutorial.Intro", 0 ) > 0; }
			set{ PlayerPrefs.SetInt( "Tutorial.Intro", value ? 1 : 0 ); }
		}


		public void Init( Action alreadyCompletedCallback )
		{
			int count = DataService.GetSelfiesCount();
			// Only these cases return early: no selfies, or one selfie still missing details.
			// Every other case, including two selfies without two published photos, reaches the
			// callback.
			if( count == 0 )
			{
				foreach( var btn in disabledButtons )
				{
					btn.interactable = false;
				}

				if( IsIntroShown == false )
				{
					ExternalAnalytics.LogTutorialStart();
					introController.InitWithCloseCallback( avatarView, StepSecond );
				}
				else
				{
					StepSecond();
				}

				// Returning keeps alreadyCompletedCallback from firing while this step is active.
				return;
			}
			else if( count == 1 )
			{
				//check photo details tutorial completed
				var selfieData = DataService.GetSelfieData( firstSelfieId );
				if( selfieData != null )
				{
					// Any one gap reopens the details screen and skips the callback. For example,
					// two hashtags with no comments is enough.
					if( selfieData.hashtags.Count == 0 || selfieData.comments.Count == 0 || DataService.GetRatingForSelfieData( selfieData ) == 0 )
					{
						photoDetailsController.InitWithSelfie( firstSelfieId, SelfieDetailsViewController.SelfiePanelState.No );
						return;
					}
					else
					{
						ExternalAnalytics.LogTutorialStep( ETutorialStep.PhotoDetails_Step7_1 );
					}
				}
			}
			else if( count == 2 && Timeline.DataService.PublishedPhotosCount == 2 )
			{
				ExternalAnalytics.LogTutorialComplete();
			}
			
			if( alreadyCompletedCallback != null )
			{
				alreadyCompletedCallback();
			}
		}


		public void Terminate()
		{
			foreach( var btn in disabledButtons )
			{
				btn.interactable = true;
			}
			
			if( takeShotPanel != null )
			{
				Destroy( takeShotPanel.gameObject );
				takeShotPanel = null;
			}
		}


		/// <summary>
		/// Runs as the intro's close callback or directly. Setting the flag here makes a later Init
		/// skip the intro and come straight here.
		/// </summary>
		private void StepSecond()
		{
			ExternalAnalytics.LogTutorialStep( ETutorialStep.MainMenu_Step1 );
			IsIntroShown = true;
			takeShotPanel = Instantiate<TutorialHelpPanel>( takeShotPanelPrefab, takeShotPanelParent );
			takeShotPanel.RectTransform.anchoredPosition = takeShotPanelPosition;
			takeShotPanel.SetText( LocalizationManager.GetTranslation( "UITutorial_Step1_Description" ) );
		}
	}
}

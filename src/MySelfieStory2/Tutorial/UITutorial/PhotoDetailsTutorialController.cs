/*
 * Walks the player through the details screen of one selfie: likes, hashtags, comments, then a
 * finish hint. Init picks the first stage whose data is still missing, so a resumed run skips
 * finished stages. Each stage coroutine disables the listed buttons and shows a localized panel
 * after realtime delays. It then makes the stage's own button clickable and waits for a click,
 * which leads to a description panel. The hashtag and comment stages then wait for DataService add
 * events on this selfie before moving on. The finish stage invokes the callback stored by Init.
 */
using System;
using System.Collections;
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
	public class PhotoDetailsTutorialController : MonoBehaviour
	{
		public Button likesBtn;
		public Button hashtagsBtn;
		public Button commentsBtn;
		public Button backBtn;
		public GameObject nextButton;
		public List<Button> disabledButtons;

		public InfoPanel likesIntroPanel;
		public HandPointer likesIntroHandPointer;
		public InfoPanel likesPanel;
		public HandPointer likesHandPointer;

		public InfoPanel hashtagsIntroPanel;
		public HandPointer hashtagsIntroHandPointer;
		public InfoPanel hashtagsPanel;
		public HandPointer hashtagsHandPointer;

		public InfoPanel commentsIntroPanel;
		public HandPointer commentsIntroHandPointer;
		public InfoPanel commentsPanel;
		public HandPointer commentsHandPointer;

		public InfoPanel finishPanel;
		public HandPointer finishHandPointer;
		public TutorialLevelCompletedViewController levelCompletedController;

		/// <summary>
		/// Realtime seconds between a stage's panel appearing and its button becoming clickable. A
		/// fixed further 0.5 s passes before the hand pointer appears.
		/// </summary>
		public float showNextButtonTime = 1f;
		/// <summary>
		/// Only Init calls for this id run the tutorial; any other id gets its callback at once.
		/// </summary>
		public string selfieId = "Selfie0001";

		/// <summary>
		/// Invoked only at the end of ShowTutorialFinish. An Init for another selfie calls its own
		/// callback without storing it.
		/// </summary>
		private Action completedCallback;


		public void Init( string selfieId, Action alreadyCompletedCallback )
		{
			if( selfieId != this.selfieId )
			{
				if( alreadyCompletedCallback != null )
				{
					alreadyCompletedCallback();
				}

				return;
			}

			completedCallback = alreadyCompletedCallback;

			var selfieData = DataService.GetSelfieData( selfieId );
			// Stages are checked in order. For example, likes present with no hashtags resumes at
			// the hashtag stage, and all three present calls the callback with no steps shown.
			if( DataService.GetLikesCountForSelfieData( selfieData ) == 0 )
			{
				StartCoroutine( ShowLikesIntro() );
			}
			else if( selfieData.hashtags.Count == 0 )
			{
				// The hashtag stage starts only after the level-completed screen closes.
				levelCompletedController.InitWithCloseCallback( () =>
						{
							StartCoroutine( ShowHashtagsIntro() );
						} );
			}
			else if( selfieData.comments.Count == 0 )
			{
				StartCoroutine( ShowCommentsIntro() );
			}
			else if( alreadyCompletedCallback != null )
			{
				alreadyCompletedCallback();
			}
		}


		/// <summary>
		/// Stops pending steps, destroys every step's visuals and drops the button listeners and
		/// selfie subscriptions that a step awaiting input left, so a later Init starts clean.
		/// </summary>
		public void Terminate()
		{
			// Stopping coroutines first keeps a pending step from spawning a panel or adding a
			// listener after this cleanup.
			StopAllCoroutines();
			likesIntroPanel.Destroy();
			likesIntroHandPointer.Destroy();
			likesPanel.Destroy();
			likesHandPointer.Destroy();
			hashtagsIntroPanel.Destroy();
			hashtagsIntroHandPointer.Destroy();
			hashtagsPanel.Destroy();
			hashtagsHandPointer.Destroy();
			commentsIntroPanel.Destroy();
			commentsIntroHandPointer.Destroy();
			commentsPanel.Destroy();
			commentsHandPointer.Destroy();
			finishPanel.Destroy();
			finishHandPointer.Destroy();
			likesBtn.onClick.RemoveListener( FinishLikesIntro );
			hashtagsBtn.onClick.RemoveListener( FinishHashtagsIntro );
			commentsBtn.onClick.RemoveListener( FinishCommentsIntro );
			DataService.UnsubscribeForHashtagAddedOrUnholded( HashtagAddedHandler );
			DataService.UnsubscribeForCommentAddedOrUnholded( CommentAddedHandler );
			// Done last so the lock every stage applies is lifted, whichever stage was
			// interrupted.
			EnableButtons( true );
		}


		private void OnDestroy()
		{
			// The selfie service outlives the scene; the buttons and their listeners go with it.
			DataService.UnsubscribeForHashtagAddedOrUnholded( HashtagAddedHandler );
			DataService.UnsubscribeForCommentAddedOrUnholded( CommentAddedHandler );
		}


		private IEnumerator ShowLikesIntro()
		{
			ExternalAnalytics.LogTutorialStep( ETutorialStep.PhotoDetails_Step3 );
			EnableButtons( false );
			// Realtime waits keep the step timing independent of Time.timeScale.
			yield return new WaitForSecondsRealtime( 0.5f );
			likesIntroPanel.Instantiate( LocalizationManager.GetTranslation( "UITutorial_Step3_1_Description" ) );
			yield return new WaitForSecondsRealtime( showNextButtonTime );
			// Only this button is made clickable; the listed buttons stay disabled.
			likesBtn.interactable = true;
			yield return new WaitForSecondsRealtime( 0.5f );
			likesIntroHandPointer.Instantiate();
			// The listener is added last, so taps before the pointer appears do not advance the
			// tutorial.
			likesBtn.onClick.AddListener( FinishLikesIntro );
		}


		private void FinishLikesIntro()
		{
			likesIntroPanel.Destroy();
			likesIntroHandPointer.Destroy();
			// Removing the listener makes the stage advance once, however often the button is
			// tapped.
			likesBtn.onClick.RemoveListener( FinishLikesIntro );
			ExternalAnalytics.LogTutorialStep( ETutorialStep.PhotoDetails_Step3_1 );
			// ShowLikesDescription starts nothing further, so within this class the likes stage
			// leads on only through another Init.
			StartCoroutine( ShowLikesDescription() );
		}


		private IEnumerator ShowLikesDescription()
		{
			EnableButtons( false );
			yield return null;
			likesPanel.Instantiate( LocalizationManager.GetTranslation( "UITutorial_Step3_2_Description" ) );
			likesHandPointer.Instantiate();
		}


		private IEnumerator ShowHashtagsIntro()
		{
			ExternalAnalytics.LogTutorialStep( ETutorialStep.PhotoDetails_Step5 );
			EnableButtons( false );
			yield return new WaitForSecondsRealtime( 0.5f );
			hashtagsIntroPanel.Instantiate( LocalizationManager.GetTranslation( "UITutorial_Step5_1_Description" ) );
			yield return new WaitForSecondsRealtime( showNextButtonTime );
			hashtagsBtn.interactable = true;
			yield return new WaitForSecondsRealtime( 0.5f );
			hashtagsIntroHandPointer.Instantiate();
			hashtagsBtn.onClick.AddListener( FinishHashtagsIntro );
		}


		private void FinishHashtagsIntro()
		{
			hashtagsIntroPanel.Destroy();
			hashtagsIntroHandPointer.Destroy();
			hashtagsBtn.onClick.RemoveListener( FinishHashtagsIntro );
			ExternalAnalytics.LogTutorialStep( ETutorialStep.PhotoDetails_Step5_1 );
			StartCoroutine( ShowHashtagsDescription() );
		}


		private IEnumerator ShowHashtagsDescription()
		{
			EnableButtons( false );
			yield return null;
			hashtagsPanel.Instantiate( LocalizationManager.GetTranslation( "UITutorial_Step5_2_Description" ) );
			hashtagsHandPointer.Instantiate();
			// Subscribing after the panel is shown means only hashtags added from now on can end
			// the stage.
			DataService.SubscribeForHashtagAddedOrUnholded( HashtagAddedHandler );
		}


		private void HashtagAddedHandler( Selfies.SelfieData.SelfieHashtagData hashtagData,
		                                  Selfies.SelfieData selfieData )
		{
			// Events for other selfies, or with holdded set, are ignored and keep the
			// subscription.
			if( selfieData.id != selfieId || hashtagData.holdded )
				return;

			ExternalAnalytics.LogTutorialStep( ETutorialStep.PhotoDetails_Step5_2 );
			hashtagsPanel.Destroy();
			hashtagsHandPointer.Destroy();
			StartCoroutine( ShowCommentsIntro() );
			// Unsubscribing means only the first qualifying hashtag starts the comment stage.
			DataService.UnsubscribeForHashtagAddedOrUnholded( HashtagAddedHandler );
		}


		private IEnumerator ShowCommentsIntro()
		{
			EnableButtons( false );
			yield return new WaitForSecondsRealtime( 0.5f );
			commentsIntroPanel.Instantiate( LocalizationManager.GetTranslation( "UITutorial_Step6_1_Description" ) );
			yield return new WaitForSecondsRealtime( showNextButtonTime );
			commentsBtn.interactable = true;
			yield return new WaitForSecondsRealtime( 0.5f );
			commentsIntroHandPointer.Instantiate();
			commentsBtn.onClick.AddListener( FinishCommentsIntro );
		}


		private void FinishCommentsIntro()
		{
			ExternalAnalytics.LogTutorialStep( ETutorialStep.PhotoDetails_Step6 );
			commentsIntroPanel.Destroy();
			commentsIntroHandPointer.Destroy();
			commentsBtn.onClick.RemoveListener( FinishCommentsIntro );
			StartCoroutine( ShowCommentsDescription() );
		}


		private IEnumerator ShowCommentsDescription()
		{
			EnableButtons( false );
			yield return null;
			commentsPanel.Instantiate( LocalizationManager.GetTranslation( "UITutorial_Step6_2_Description" ) );
			commentsHandPointer.Instantiate();
			// Same pattern as hashtags: CommentAddedHandler ends the stage on the first qualifying
			// comment and then unsubscribes.
			DataService.SubscribeForCommentAddedOrUnholded( CommentAddedHandler );
		}


		private void CommentAddedHandler( Selfies.SelfieData.SelfieCommentData commentData,
		                                  Selfies.SelfieData selfieData )
		{
			if( selfieData.id != selfieId || commentData.holdded )
				return;

			ExternalAnalytics.LogTutorialStep( ETutorialStep.PhotoDetails_Step6_2 );
			commentsPanel.Destroy();
			commentsHandPointer.Destroy();
			StartCoroutine( ShowTutorialFinish() );
			DataService.UnsubscribeForCommentAddedOrUnholded( CommentAddedHandler );
		}


		private IEnumerator ShowTutorialFinish()
		{
			EnableButtons( false );
			yield return new WaitForSecondsRealtime( 0.5f );
			finishPanel.Instantiate( LocalizationManager.GetTranslation( "UITutorial_Step7_1_Description" ) );
			yield return new WaitForSecondsRealtime( showNextButtonTime );
			// The finish stage unlocks the back button rather than a details button. It calls the
			// stored callback only once the pointer is shown.
			backBtn.interactable = true;
			yield return new WaitForSecondsRealtime( 0.5f );
			finishHandPointer.Instantiate();
			if( completedCallback != null )
			{
				completedCallback();
			}
		}


		/// <summary>
		/// Affects only buttons in disabledButtons; other buttons keep the state the stages gave
		/// them.
		/// </summary>
		private void EnableButtons( bool enable )
		{
			foreach( var btn in disabledButtons )
			{
				btn.interactable = enable;
			}
		}


		/// <summary>
		/// Pairs inspector-set spawn data with the most recent instance, which Destroy removes.
		/// </summary>
		[Serializable]
		public class InfoPanel
		{
			public RectTransform parent;
			public TutorialHelpPanel prefab;
			public Vector2 position;
			[HideInInspector]
			public TutorialHelpPanel panel;


			public TutorialHelpPanel Instantiate( string text )
			{
				panel = UnityEngine.Object.Instantiate<TutorialHelpPanel>( prefab, parent );
				panel.RectTransform.anchoredPosition = position;
				panel.SetText( text );
				return panel;
			}


			public void Destroy()
			{
				// The field is not cleared. Unity's == treats a destroyed object as null, so
				// repeated Destroy calls do nothing more.
				if( panel != null )
				{
					UnityEngine.Object.Destroy( panel.gameObject );
				}
			}
		}


		/// <summary>
		/// The same pattern for a plain GameObject pointer, placed through its RectTransform.
		/// </summary>
		[Serializable]
		public class HandPointer
		{
			public RectTransform parent;
			public Vector2 anchoredPosition;
			public GameObject prefab;
			[HideInInspector]
			public GameObject pointer;


			public GameObject Instantiate()
			{
				pointer = UnityEngine.Object.Instantiate<GameObject>( prefab, parent );
				(pointer.transform as RectTransform).anchoredPosition = anchoredPosition;
				return pointer;
			}


			public void Destroy()
			{
				if( pointer != null )
				{
					UnityEngine.Object.Destroy( pointer );
				}
			}
		}
	}
}

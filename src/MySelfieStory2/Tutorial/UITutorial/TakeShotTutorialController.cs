/*
 * Shows the take-shot hint over this object's RectTransform and logs the step, but only for the
 * configured selfie id. Any other id removes an existing hint.
 */
using System;
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.Analytics;
using RalmeNex.MySelfieStory2.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace RalmeNex.MySelfieStory2.Tutorial.UITutorial
{
	[Serializable]
	public class TakeShotTutorialController : RectObject
	{
		public string selfieId;

		public TutorialHelpPanel helpPanelPrefab;
		public Vector2 helpPanelPosition;

		private TutorialHelpPanel helpPanel;


		public void InitWithSelfieId( string selfieId )
		{
			// Each matching call creates a new panel and overwrites helpPanel, so Terminate
			// removes only the latest one.
			if( this.selfieId == selfieId )
			{
				helpPanel = UnityEngine.Object.Instantiate<TutorialHelpPanel>( helpPanelPrefab, RectTransform );
				helpPanel.RectTransform.anchoredPosition = helpPanelPosition;
				helpPanel.SetText( LocalizationManager.GetTranslation( "UITutorial_Step2_Description" ) );

				ExternalAnalytics.LogTutorialStep( ETutorialStep.TakeShot_Step2 );
			}
			else
			{
				Terminate();
			}
		}


		public void Terminate()
		{
			if( helpPanel != null )
			{
				UnityEngine.Object.Destroy( helpPanel.gameObject );
			}
		}
	}
}

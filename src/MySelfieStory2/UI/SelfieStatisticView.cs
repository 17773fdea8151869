/*
 * A label that shows one of four selfie statistics at a time: views count, views growth,
 * attraction or followers growth. A button steps through them in a cycle. Each view-model event
 * has its own handler, which writes the label only when its statistic is the current one, and
 * SetState reuses these handlers to redraw on a switch. Init subscribes all four events and
 * redraws for the current state; Terminate unsubscribes them, and Init calls it first when taking
 * a new model.
 */
using System;
using UnityEngine;
using RalmeNex.MySelfieStory2.Selfies;

namespace RalmeNex.MySelfieStory2.UI
{
	public class SelfieStatisticView : SubstrateLabelView 
	{
	    private enum StatState
	    {
	        ViewsCount,
	        ViewsGrowth,
	        Attraction,
	        FollowersGrowth
	    }

	    public AudioSource audioSource;
	    public AudioClip switchSFX;

	    public SelfieStatisticViewModel ViewModel { get; private set; }

        private StatState state;

        public void Init(SelfieStatisticViewModel viewModel)
		{
            if (ViewModel != null)
            {
                Terminate();
            }

		    ViewModel = viewModel;

		    // The state field persists across Init calls, so a new model shows the statistic last
		    // picked. It starts at ViewsCount, the enum's zero value. The switch sound also plays
		    // here.
		    SetState(state);

		    ViewModel.onViewsCountUpdated += ViewsCountUpdatedHandler;
		    ViewModel.onViewsGrowthUpdated += ViewsGrowthUpdatedHandler;
		    ViewModel.onAttractionUpdated += AttractionUpdatedHandler;
		    ViewModel.onFollowersGrowthUpdated += FollowersGrowthUpdatedHandler;
		}

		public void Terminate()
		{
		    if (ViewModel != null)
		    {
		        ViewModel.onViewsCountUpdated -= ViewsCountUpdatedHandler;
                ViewModel.onViewsGrowthUpdated -= ViewsGrowthUpdatedHandler;
                ViewModel.onAttractionUpdated -= AttractionUpdatedHandler;
                ViewModel.onFollowersGrowthUpdated -= FollowersGrowthUpdatedHandler;
            }

		    ViewModel = null;
		}

		public void OnChangeStateBtn()
		{
		    // The state wraps around: FollowersGrowth is 3, plus one is 4, and 4 mod 4 gives 0,
		    // which is ViewsCount.
		    int newState = (int) state + 1;
            SetState((StatState)(newState % Enum.GetValues(typeof(StatState)).Length));
		}

	    private void SetState(StatState state)
	    {
	        audioSource.PlayOneShot(switchSFX);
	        this.state = state;

	        switch (state)
	        {
	            case StatState.ViewsCount:
	                ViewsCountUpdatedHandler();
	                break;
                case StatState.ViewsGrowth:
	                ViewsGrowthUpdatedHandler();
	                break;
	            case StatState.Attraction:
	                AttractionUpdatedHandler();
	                break;
	            case StatState.FollowersGrowth:
	                FollowersGrowthUpdatedHandler();
	                break;
	            default:
	                break;
	        }
	    }

	    private void ViewsCountUpdatedHandler()
	    {
	        if (state == StatState.ViewsCount)
	        {
	            // Each handler reads ViewModel directly, so it relies on Init having set a model.
	            // Terminate's unsubscribe keeps events from reaching it afterwards.
	            SetLabelText(ViewModel.ViewsCountText);
	        }
	    }

	    private void ViewsGrowthUpdatedHandler()
	    {
	        if (state == StatState.ViewsGrowth)
	        {
	            SetLabelText(ViewModel.ViewsGrowthText);
	        }
	    }

	    private void AttractionUpdatedHandler()
	    {
	        if (state == StatState.Attraction)
	        {
	            SetLabelText(ViewModel.AttractionText);
	        }
	    }

	    private void FollowersGrowthUpdatedHandler()
	    {
	        if (state == StatState.FollowersGrowth)
	        {
	            SetLabelText(ViewModel.FollowersGrowthText);
	        }
	    }
	}
}

/*
 * Keeps one SelfieDetailsShareView child for each entry in the view model's Shares list. Extra
 * children are destroyed from the end and missing ones are instantiated under this RectTransform,
 * then each child shows its share in list order. The model's onShared event is passed on as
 * onSelfieShared, together with the child for that network, or null when none matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RalmeNex.Social;
using RalmeNex.MySelfieStory2.Selfies;

namespace RalmeNex.MySelfieStory2.UI
{
	public class SelfieSharesView : RectObject 
	{
	    public Action<SocialNetworkType, SelfieDetailsShareView> onSelfieShared;

		public SelfieDetailsShareView shareViewPrefab;

		public SelfieSharesViewModel ViewModel { get; private set; }

		private List<SelfieDetailsShareView> views = new List<SelfieDetailsShareView>();

	    public void Show(SelfieSharesViewModel viewModel)
		{
            // The old model is unsubscribed before the swap and the new one subscribed last.
            // Passing the same model again therefore leaves exactly one handler attached.
            if (ViewModel != null)
            {
                ViewModel.onShared -= OnSharedHandler;
            }

            ViewModel = viewModel;

            while (views.Count > ViewModel.Shares.Count)
			{
				var view = views[views.Count - 1];
				views.Remove(view);
				Destroy(view.gameObject);
			}

			while (views.Count < ViewModel.Shares.Count)
			{
				var view = Instantiate(shareViewPrefab, RectTransform);
				views.Add(view);
			}

			for (int i = 0; i < ViewModel.Shares.Count; i++)
			{
				var view = views[i];
				view.Show(ViewModel.Shares[i]);
			}

            ViewModel.onShared += OnSharedHandler;
		}

	    private void OnSharedHandler(SocialNetworkType networkId)
	    {
	        if (onSelfieShared != null)
	        {
	            // The first child whose network matches is reported; null is reported only when no
	            // child matches.
	            foreach (var view in views)
	            {
	                if (view.ViewModel.NetworkId == networkId)
	                {
	                    onSelfieShared(networkId, view);
	                    return;
	                }
	            }

                onSelfieShared(networkId, null);
	        }
	    }
	}
}

/*
 * Switches a share button between three display states: ready with an award amount, loading, and
 * already shared. It does this by toggling child objects and the Button component. Each state sets
 * every part it touches, so the calls can come in any order. loadingView and sharedView are
 * optional and skipped when unassigned; the other references are used without checks.
 */
using UnityEngine;
using UnityEngine.UI;
using RalmeNex.Shop;

public class ShareButtonView : MonoBehaviour 
{
    public Button shareButton;
    public GameObject loadingView;
    public GameObject sharedView;
    public GameObject awardView;
    public Text awardAmountText;
    public Image awardCurrencyIcon;

    [ContextMenu("ShowReadyState")]
    public void ShowReadyState(Money award)
    {
        if (loadingView != null)
        {
            loadingView.SetActive(false);
        }

        if (sharedView != null)
        {
            sharedView.SetActive(false);
        }

        shareButton.enabled = true;

        // The award text is Money.FullText with a leading plus sign.
        awardAmountText.text = string.Format("+{0}", award.FullText);

        awardView.SetActive(true);
    }

    [ContextMenu("ShowLoadingState")]
    public void ShowLoadingState()
    {
        if (loadingView != null)
        {
            loadingView.SetActive(true);
        }

        if (sharedView != null)
        {
            sharedView.SetActive(false);
        }

        // Disabling the Button component, rather than clearing its interactable flag, stops clicks
        // while loading.
        shareButton.enabled = false;

        awardView.SetActive(false);
    }

    [ContextMenu("ShowSharedState")]
    public void ShowSharedState()
    {
        if (loadingView != null)
        {
            loadingView.SetActive(false);
        }

        if (sharedView != null)
        {
            sharedView.SetActive(true);
        }

        shareButton.enabled = false;

        awardView.SetActive(false);
    }
}

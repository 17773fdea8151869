/*
 * Toggles between a loading indicator and an image. SetLoadingState hides the image, and SetImage
 * puts the texture on the RawImage and shows it; the loading view is optional in both.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialImageView : MonoBehaviour 
{
    public GameObject loadingView;
    public GameObject imageView;
    public RawImage image;

	public void SetLoadingState()
    {
        if (loadingView != null)
        {
            loadingView.SetActive(true);
        }

        imageView.SetActive(false);
    }

    public void SetImage(Texture img)
    {
        if (loadingView != null)
        {
            loadingView.SetActive(false);
        }

        image.texture = img;
        imageView.SetActive(true);
    }
}

/*
 * Fills one friend row from a social profile: the first and last name, a network badge sprite and
 * the profile photo. If the photo is already loaded it is shown at once; otherwise a loading state
 * is shown until the image loader calls back.
 */
using RalmeNex.Social;
using UnityEngine;
using UnityEngine.UI;

public class AppFriendView : MonoBehaviour
{
	public Text firstName;
	public Text lastName;
	public SocialImageView photoView;
	public Image socialNetworkLabel;
	public Sprite vkSprite;
	public Sprite fbSprite;

	ISocialProfile profile;

	public void Setup(ISocialProfile profile, SocialNetworkType networkType)
	{
		this.profile = profile;
		firstName.text = profile.Firstname;
		lastName.text = profile.Lastname;
		// Every network type except Facebook gets the VK sprite.
		socialNetworkLabel.sprite = networkType == SocialNetworkType.Facebook ? fbSprite : vkSprite;
		if (profile.Photo != null)
		{
			if (profile.Photo.IsLoaded)
			{
				photoView.SetImage(profile.Photo.Image);
			}
			else
			{
				photoView.SetLoadingState();
				// The callback sets whatever image arrives, even if Setup has since run again for
				// another profile.
				profile.Photo.Load(delegate(ISocialNetworkImage image)
				{
					photoView.SetImage(image.Image);
				});
			}
		}
	}
}

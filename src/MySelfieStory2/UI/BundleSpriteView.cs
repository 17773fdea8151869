/*
 * Binds a UI Image to a sprite that loads from an asset bundle, with a default fallback and an
 * optional loading indicator. It also reports a resource weight to the unloader each time a bound
 * sprite is released.
 */
using RalmeNex.AssetBundles;
using RalmeNex.GameResources;
using UnityEngine;
using UnityEngine.UI;

namespace RalmeNex.MySelfieStory2.UI
{
	public class BundleSpriteView : MonoBehaviour
	{
		public Image image;
		public Sprite defaultSprite;
		public GameObject loadingView;
		/// <summary>
		/// This weight is passed to ResourceUnloader each time Hide releases a bound sprite.
		/// </summary>
		public int spriteResourceWeight = 1;

		public BundleSprite BundleSprite { get; private set; }

		public void Show(BundleSprite bundleSprite)
		{
			if (BundleSprite != null)
			{
				// The old sprite's handlers are removed first, so its pending load cannot
				// overwrite the new one.
				Hide();
			}

			BundleSprite = bundleSprite;
			if (BundleSprite != null)
			{
				// The indicator reflects the current loading state before loading starts; a sprite
				// that is already loaded shows no spinner.
				UpdateLoadingState(BundleSprite.LoadingComplete);
				BundleSprite.onChangeLoadingState += UpdateLoadingState;
				BundleSprite.onSpriteLoaded += OnSpriteUpdatedHandler;
				BundleSprite.LoadSprite();
			}
		}

		public void Hide()
		{
			if (BundleSprite != null)
			{
				BundleSprite.onChangeLoadingState -= UpdateLoadingState;
				BundleSprite.onSpriteLoaded -= OnSpriteUpdatedHandler;
				BundleSprite = null;
				// Showing a new sprite also goes through Hide, so each replacement, and not just
				// each explicit Hide, registers this weight.
				ResourceUnloader.RegisterAssetUnload(spriteResourceWeight);
				image.sprite = defaultSprite;
			}
		}

		void OnSpriteUpdatedHandler(Sprite sprite)
		{
			// A null result shows the default sprite instead.
			image.sprite = sprite != null ? sprite : defaultSprite;
		}

		void UpdateLoadingState(bool loadingComplete)
		{
			if (loadingView != null)
			{
				loadingView.SetActive(!loadingComplete);
			}
		}
	}
}

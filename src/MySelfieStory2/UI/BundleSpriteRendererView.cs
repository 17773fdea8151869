/*
 * Binds a SpriteRenderer to a sprite that loads from an asset bundle. It swaps in the loaded
 * sprite when it arrives, falls back to a default sprite, and toggles an optional loading
 * indicator.
 */
using UnityEngine;
using RalmeNex.AssetBundles;

namespace RalmeNex.MySelfieStory2.UI
{
	public class BundleSpriteRendererView : MonoBehaviour
	{
		public SpriteRenderer spriteRenderer;
		public Sprite defaultSprite;
		public GameObject loadingView;

		public BundleSprite BundleSprite { get; private set; }

		public void Show(BundleSprite bundleSprite)
		{
			// Calling Hide first removes the handlers from the old sprite, so its late load events
			// cannot overwrite the new one.
			if (BundleSprite != null)
			{
				Hide();
			}

			BundleSprite = bundleSprite;
			if (BundleSprite != null)
			{
				// The indicator is set from the current loading state before the handlers are
				// attached and loading starts, so a sprite that is already loaded shows no
				// spinner.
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
				// The default sprite is restored only when something was bound; Hide on an empty
				// view changes nothing.
				spriteRenderer.sprite = defaultSprite;
			}
		}

		void OnSpriteUpdatedHandler(Sprite sprite)
		{
			// A null loaded sprite falls back to the default.
			spriteRenderer.sprite = sprite != null ? sprite : defaultSprite;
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

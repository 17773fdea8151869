/*
 * Runs a spawn timer held in a view model each frame and, when the model reports a bonus ready,
 * shows one flying bonus view picked by the bonus's runtime type. When that view finishes, a
 * completed bonus is applied and may open a follow-up panel, and the timer coroutine is started
 * again. Only one timer loop runs at a time, because the loop ends once a bonus is ready and the
 * finish handler restarts it. Init must come first, since it creates the view model the loop
 * reads.
 */
using System.Collections;
using System.Collections.Generic;
using RalmeNex.MySelfieStory2.FlyBonuses;
using RalmeNex.MySelfieStory2.Wallet;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.UI
{
	public class FlyBonusController : MonoBehaviour
	{
		public MagicBoxViewController magicBoxController;
		
		public HelpFlyBonusDescriptionViewController helpDescriptionController;

		public Transform spawnBonusesRoot;
		
		public FlyBonusView coinBonusViewPrefab;
		public FlyBonusView diamondBonusViewPrefab;
		public FlyBonusView followersBonusViewPrefab;
		public FlyBonusView magicBoxBonusViewPrefab;
		public FlyBonusView followersGrowthBonusViewPrefab;
		public FlyBonusView helperBonusViewPrefab;
		public FlyBonusView hashtagTrendViewPrefab;
		public AudioSource audioSource;
		
		private FlyBonusView currentView;
		
		/// <summary>
		/// Created once in Init and kept on later Init calls, so the timer state carries over.
		/// </summary>
		public FlyBonusesViewModel ViewModel { get; private set; }
		
		public void Init()
		{
			if (ViewModel == null)
			{
				ViewModel = new FlyBonusesViewModel();
			}

			// Clearing first keeps a second Init call from running two loops that would advance
			// the timer twice per frame.
			StopAllCoroutines();
			StartCoroutine("UpdateSpawnInterval");
		}

		public void Terminate()
		{
			if (currentView != null)
			{
				Destroy(currentView.gameObject);
			}
			StopAllCoroutines();
		}

		private void SpawnBonus(FlyBonus bonus)
		{
			// The type checks run in order and the first match wins; a bonus that matches none of
			// them keeps the coin prefab.
			FlyBonusView viewPrefab = coinBonusViewPrefab;
			if (bonus is MagicBoxFlyBonus)
			{
				viewPrefab = magicBoxBonusViewPrefab;
			}
			else if (bonus is FollowersFlyBonus)
			{
				viewPrefab = followersBonusViewPrefab;
			}
			else if (bonus is FollowersMultiplierFlyBonus)
			{
				viewPrefab = followersGrowthBonusViewPrefab;
			}
			else if (bonus is HelperFlyBonus)
			{
				viewPrefab = helperBonusViewPrefab;
			}
			else if (bonus is HashtagTrendFlyBonus)
			{
				HashtagTrendFlyBonus hashtagTrendFlyBonus = bonus as HashtagTrendFlyBonus;
				if (hashtagTrendFlyBonus.IsAvailable)
				{
					viewPrefab = hashtagTrendViewPrefab;
				}
				else
				{
					// An unavailable trend bonus gets no view; reporting it as not completed skips
					// Apply and restarts the timer at once.
					OnFlyBonusFinishedHandler(bonus, false);
					return;
				}
			}
			else if (bonus is WalletFlyBonus)
			{
				WalletFlyBonus walletFlyBonus = bonus as WalletFlyBonus;
				if (walletFlyBonus != null)
				{
					// Coins get the coin prefab; any other currency gets the diamond prefab.
					viewPrefab = walletFlyBonus.Award.CurrencyId == WalletMoneyType.Coins
						? coinBonusViewPrefab
						: diamondBonusViewPrefab;
				}
			}
            
			// Only the latest view is tracked, and Terminate destroys only this one.
			currentView = Instantiate(viewPrefab, spawnBonusesRoot);
			currentView.Init(bonus, audioSource, OnFlyBonusFinishedHandler);
		}

		/// <summary>
		/// Called by the view through the callback given in SpawnBonus, and directly for skipped
		/// bonuses; completed false skips Apply and any follow-up panel.
		/// </summary>
		private void OnFlyBonusFinishedHandler(FlyBonus flyBonus, bool completed)
		{
			if (completed)
			{
				flyBonus.Apply();

				if (flyBonus is MagicBoxFlyBonus)
				{
					magicBoxController.InitWithDefaultBox();
				}
				else if (flyBonus is HelperFlyBonus)
				{
					helpDescriptionController.Init((flyBonus as HelperFlyBonus).ViewModel);
				}
			}
            
			// This restart is the only place the timer resumes after a bonus.
			StartCoroutine("UpdateSpawnInterval");
		}

		private IEnumerator UpdateSpawnInterval()
		{
			while (true)
			{
				yield return null;

				// Unscaled time keeps the timer running while Time.timeScale is 0.
				ViewModel.UpdateTime(Time.unscaledDeltaTime);
				
				FlyBonus bonus;
				// A ready result with a null bonus still ends the loop without a view; after that
				// only another Init call starts the timer again.
				if (ViewModel.IsBonusReady(out bonus))
				{
					if (bonus != null)
					{
						SpawnBonus(bonus);
					}
					
					break;
				}
			}
		}
	}
}

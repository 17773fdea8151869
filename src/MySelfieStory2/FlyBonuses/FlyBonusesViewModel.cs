/*
 * Counts elapsed time and, once the scenario's spawn interval has passed, turns the current selfie
 * count into an award id and a bonus. The caller feeds UpdateTime each frame and polls
 * IsBonusReady; the count starts from stored data and grows on each data-added event.
 */
using UnityEngine;
using RalmeNex.MySelfieStory2.Selfies;


namespace RalmeNex.MySelfieStory2.FlyBonuses
{
	public class FlyBonusesViewModel
	{
		private float spawnIntervalSeconds;
		private float spawnTimer;
		private int selfieCount;

		public FlyBonusesViewModel()
		{
		    spawnIntervalSeconds = ScenarioService.GetSpawnIntervalSeconds();
            selfieCount = Selfies.DataService.GetSelfiesCount();

		    Selfies.DataService.SubscribeForDataAdded(data =>
		    {
		        selfieCount++;
		    });
		}

	    public void UpdateTime(float deltaTime)
	    {
            spawnTimer += deltaTime;
        }

		public bool IsBonusReady(out FlyBonus flyBonus)
		{
            if (spawnTimer >= spawnIntervalSeconds)
		    {
		        int awardId = ScenarioService.GetAwardId(selfieCount);
                flyBonus = ConfigService.GetBonusWithAwardId(awardId);
                // The timer is reset to zero rather than reduced by the interval, so any overshoot
                // past the interval is dropped.
                spawnTimer = 0;
		        return true;
		    }

		    flyBonus = null;
            return false;
		}
	}
}

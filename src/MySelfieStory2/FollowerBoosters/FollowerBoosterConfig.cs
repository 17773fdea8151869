/*
 * Serializable booster settings pairing a booster id with a followers growth rate, grouped into a
 * list.
 */
using System;
using System.Collections.Generic;

namespace RalmeNex.MySelfieStory2.FollowerBoosters
{
	[Serializable]
	public class FollowerBoosterConfig
	{
		public FollowerBoosterId id;
		public float followersGrowthRate;

	}

	[Serializable]
	public class FollowerBoosterConfigs
	{
		public List<FollowerBoosterConfig> boosters;
	}
}

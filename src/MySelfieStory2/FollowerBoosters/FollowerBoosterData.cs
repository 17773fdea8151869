/*
 * Serializable booster state holding boosters with activation and finish times, plus per-booster
 * activation counts. It also has a playTimeBoosters list marked NonSerialized, which keeps that
 * list out of saved data.
 */
using System;
using System.Collections.Generic;

namespace RalmeNex.MySelfieStory2.FollowerBoosters
{


	[Serializable]
	public class FollowerBoostersData
	{

		public List<FollowerBoosterData> boosters = new List<FollowerBoosterData>();

		[NonSerialized]
		public List<FollowerBoosterData> playTimeBoosters = new List<FollowerBoosterData>();

		public List<FollowerBoosterCountData> activatedBoostersCount = new List<FollowerBoosterCountData>();

	}

	[Serializable]
	public class FollowerBoosterData
	{
		public int id;
		public long activeTime;
		public long finishTime;

		public FollowerBoosterData(int id, long activeTime, long finishTime)
		{
			this.id = id;
			this.activeTime = activeTime;
			this.finishTime = finishTime;
		}

	}
}

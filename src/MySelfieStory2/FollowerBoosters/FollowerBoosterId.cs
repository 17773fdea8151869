/*
 * Lists the two follower booster ids, Story and X10.
 */
using UnityEngine;

namespace RalmeNex.MySelfieStory2.FollowerBoosters
{
	public enum FollowerBoosterId
	{
		Story, X10
	}
}

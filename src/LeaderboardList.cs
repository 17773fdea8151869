/*
 * ScriptableObject asset that only holds a serialized list of Leaderboard assets.
 */
using System.Collections.Generic;
using UnityEngine;

using RalmeNex.Social;

public class LeaderboardList : ScriptableObject
{
	public List<Leaderboard> leaderboards;
}

/*
 * Resource asset wrapping the level award table.
 */
using UnityEngine;
using RalmeNex.MySelfieStory2.Wallet;

namespace RalmeNex.MySelfieStory2.Levels
{
	public class LevelAwardConfigsAsset : ScriptableObject
	{
	    public LevelAwardConfigs config;
	}
}

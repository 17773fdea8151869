/*
 * ScriptableObject holding one level's base and balance configs; its asset name serves as the
 * level id and as the prefix of its remote config keys.
 */
using UnityEngine;
using RalmeNex.MySelfieStory2.Wallet;

namespace RalmeNex.MySelfieStory2.Levels
{
	public class LevelConfigAsset : ScriptableObject
	{
        public const string BASE_POSTFIX = "base";
        public const string BALANCE_POSTFIX = "balance";

        public LevelBaseConfig baseConfig;
        public LevelBalanceConfig balanceConfig;
        
        public string LevelId
        {
            get
            {
                return this.name;
            }
        }
	}	
}

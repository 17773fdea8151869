/*
 * Serializable lists of magic box award configs, one list per award kind: wallet money, followers
 * and boosters.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using RalmeNex.MySelfieStory2.Wallet;

namespace RalmeNex.MySelfieStory2.MagicBox
{
    [Serializable]
    public class MagicBoxAwardConfigs
    {
        public List<WalletMagicBoxAwardConfig> walletAwards;
        public List<FollowersMagicBoxAwardConfig> followerAwards;
        public List<BoosterMagicBoxAwardConfig> boosterAwards;
    }
}

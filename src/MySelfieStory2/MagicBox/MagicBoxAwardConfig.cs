using System;
using System.IO;
using UnityEngine;
using RalmeNex.AssetBundles;
using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.MySelfieStory2.Wallet;

namespace RalmeNex.MySelfieStory2.MagicBox
{
    [Serializable]
    public abstract class MagicBoxAwardConfig
    {
        public static readonly string iOSLocalRootUrl = "iOS/";
        public static readonly string androidLocalRootUrl = "Android/";

        public int id;
        public int priceWeight;

        public abstract MagicBoxAward GetAward();
        public abstract string IconId { get; }
        protected abstract string IconPath { get; }

        public string IconFullPath
        {
            get
            {
                string rootUrl = string.Empty;

#if UNITY_IOS
                rootUrl = Path.Combine(Application.streamingAssetsPath, iOSLocalRootUrl);
#elif UNITY_ANDROID
            rootUrl = Path.Combine(Application.streamingAssetsPath, androidLocalRootUrl);
#endif
                return Path.Combine(rootUrl, IconPath);
            }
        }
    }

    [Serializable]
    public class WalletMagicBoxAwardConfig : MagicBoxAwardConfig
    {
        public static readonly string ICON_FOLDER = "WalletPacks";

        public WalletMoney award;
        public string iconId;

        public override string IconId
        {
            get
            {
                return iconId;
            }
        }

        protected override string IconPath
        {
            get
            {
                return Path.Combine(ICON_FOLDER, IconId.ToLower());
            }
        }

        public override MagicBoxAward GetAward()
        {
            return new WalletMagicBoxAward(this);
        }
    }

    [Serializable]
    public class BoosterMagicBoxAwardConfig : MagicBoxAwardConfig
    {
        public static readonly string ICON_FOLDER = "Boosters";

        public BallType boosterId;
        public int count;

        public override string IconId
        {
            get
            {
                return string.Format("Ball{0:D3}", (int)boosterId);
            }
        }

        protected override string IconPath
        {
            get
            {
                return Path.Combine(ICON_FOLDER, IconId.ToLower());
            }
        }

        public override MagicBoxAward GetAward()
        {
            return new BoosterMagicBoxAward(this);
        }
    }

    [Serializable]
    public class FollowersMagicBoxAwardConfig : MagicBoxAwardConfig
    {
        public static readonly string ICON_FOLDER = "Followers";

        public float followersPercent;
        public int minFollowersCount;
        
        public override string IconId
        {
            get
            {
                return "Followers";
            }
        }

        protected override string IconPath
        {
            get
            {
                return Path.Combine(ICON_FOLDER, IconId.ToLower());
            }
        }

        public override MagicBoxAward GetAward()
        {
            return new FollowersMagicBoxAward(this);
        }
    }
}

/*
 * Defines serialized fly bonus award configs, the spawn scenario and upgrade save data, and the
 * bonus objects built from them. ConfigService loads the award configs on first use from a
 * Resources asset through RemoteConfigService, and GetBonusWithAwardId finds a config by id and
 * asks it to create its FlyBonus subclass. The wallet, followers and follower-multiplier bonuses
 * read the award's saved upgrade level from DataService, pick the matching multiplier and compute
 * their value and AwardDescription in the constructor. Apply later hands that precomputed value to
 * the matching service, so a bonus reflects the upgrade level at the moment it was created.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using RalmeNex.MySelfieStory2.ProfileStatistic;

using RalmeNex.RemoteConfig;

using static RalmeNex.Utils.RandomWeight;

namespace RalmeNex.MySelfieStory2.FlyBonuses {

[Serializable]
public abstract class FlyBonusAwardConfig {

  /// <summary>
  /// Each entry maps an upgrade level to the multiplier applied to the award's base value.
  /// </summary>
  [Serializable]
  public struct FlyBonusAwardUpgrade {
    public int upgradeId;
    public float valueMultiplier;
  }

  public int id;
  public List<FlyBonusAwardUpgrade> upgrades;

  /// <summary>
  /// Each subclass creates the FlyBonus type that matches it, passing itself as the config.
  /// </summary>
  public abstract FlyBonus GetFlyBonus();

}

[Serializable]
public class WalletFlyBonusAwardConfig : FlyBonusAwardConfig {

  public Wallet.WalletMoney award;

  public override FlyBonus GetFlyBonus() {
    return new WalletFlyBonus(this);
  }

}

[Serializable]
public class FollowersFlyBonusAwardConfig : FlyBonusAwardConfig {

  public int followersCount;

  public override FlyBonus GetFlyBonus() {
    return new FollowersFlyBonus(this);
  }

}

[Serializable]
public class MagicBoxFlyBonusAwardConfig : FlyBonusAwardConfig {

  public override FlyBonus GetFlyBonus() {
    return new MagicBoxFlyBonus(this);
  }

}

[Serializable]
public class HelperFlyBonusAwardConfig : FlyBonusAwardConfig {

  public override FlyBonus GetFlyBonus() {
    return new HelperFlyBonus(this);
  }

}

[Serializable]
public class FollowersMultiplierFlyBonusAwardConfig : FlyBonusAwardConfig {

  public FollowerBoosters.FollowerBoosterId boosterId;
  public int durationSeconds;

  public override FlyBonus GetFlyBonus() {
    return new FollowersMultiplierFlyBonus(this);
  }

}

[Serializable]
public class HashtagTrendAwardConfig : FlyBonusAwardConfig {

  public override FlyBonus GetFlyBonus() {
    return new HashtagTrendFlyBonus(this);
  }

}

[Serializable]
public class FlyBonusAwardConfigs {

  public List<WalletFlyBonusAwardConfig> walletAwards;
  public List<FollowersFlyBonusAwardConfig> followersAwards;
  public List<MagicBoxFlyBonusAwardConfig> magicBoxAwards;
  public List<FollowersMultiplierFlyBonusAwardConfig> followersGrowthBoxAwards;
  public List<HelperFlyBonusAwardConfig> helperAwards;
  public HashtagTrendAwardConfig hashtagTrendAward;

}

public class FlyBonusAwardConfigsAsset : ScriptableObject {

  public FlyBonusAwardConfigs config;

}

[Serializable]
public class FlyBonusesScenario {

  [Serializable]
  public struct ScenarioItem : WeightValue {

    public int RandomWeight {
      get {
        return weight;
      }
    }

    public int awardId;
    public int selfieCountToUnlock;
    public int weight;

  }

  public List<ScenarioItem> bonuses;
  /// <summary>
  /// Defaults to 60 seconds unless the serialized data sets it.
  /// </summary>
  public int spawnIntervalSeconds = 60;

}

public class FlyBonusesScenarioAsset : ScriptableObject {

  public FlyBonusesScenario scenario;

}

[Serializable]
public class FlyBonusesData {

  [Serializable]
  public struct FlyBonusData {
    public int awardId;
    public int upgradeId;
  }

  /// <summary>
  /// Records the saved upgrade level per award id.
  /// </summary>
  public List<FlyBonusData> upgrades = new List<FlyBonusData>();

}

public abstract class FlyBonus {

  public string AwardDescription { get; protected set; }

  /// <summary>
  /// The base constructor ignores the config; each subclass reads the fields it needs.
  /// </summary>
  public FlyBonus(FlyBonusAwardConfig config) {

  }

  public abstract void Apply();

}

public class WalletFlyBonus : FlyBonus {

  public Wallet.WalletMoney Award { get; private set; }

  public WalletFlyBonus(WalletFlyBonusAwardConfig config) : base(config) {
    // The first upgrade entry whose upgradeId equals the saved level sets the multiplier; with no
    // match the base amount is used unchanged.
    int upgradeLevel = DataService.GetUpgradeLevelForAward(config.id);
    float upgradeMult = 1.0f;
    foreach (FlyBonusAwardConfig.FlyBonusAwardUpgrade upgrade in config.upgrades) {
      if(upgrade.upgradeId == upgradeLevel) {
        upgradeMult = upgrade.valueMultiplier;
        break;
      }
    }

    // The scaled amount is rounded to the nearest integer, e.g. 17 × 1.2 = 20.4 gives 20.
    Award = new Wallet.WalletMoney(config.award.CurrencyId, Mathf.RoundToInt(config.award.Amount * upgradeMult));
    AwardDescription = Award.FullText;
  }

  public override void Apply() {
    Analytics.ExternalAnalytics.LogItemCraftedFromFlyBonus(Award.CurrencyId.ToString(), "money", Award.Amount);
    Wallet.DataService.Deposit(Award);
  }

}

public class FollowersFlyBonus : FlyBonus {

  public int UpgradeLevel { get; private set; }

  public int FollowersCount { get; private set; }

  public FollowersFlyBonus(FollowersFlyBonusAwardConfig config) : base(config) {
    int upgradeLevel = DataService.GetUpgradeLevelForAward(config.id);
    UpgradeLevel = upgradeLevel;
    float upgradeMult = 1.0f;
    foreach (FlyBonusAwardConfig.FlyBonusAwardUpgrade upgrade in config.upgrades) {
      if (upgrade.upgradeId == upgradeLevel) {
        upgradeMult = upgrade.valueMultiplier;
        break;
      }
    }

    // Rounds up rather than to nearest, so 17 followers × 1.2 = 20.4 gives 21.
    FollowersCount = Mathf.CeilToInt(config.followersCount * upgradeMult);
    // Prefixes the count with an inline follower sprite tag for rich text display.
    AwardDescription = string.Format("<sprite name=follower>{0}", FollowersCount);
  }

  public override void Apply() {
    // The analytics item name here is the upgrade level, not an award or currency id.
    Analytics.ExternalAnalytics.LogItemCraftedFromFlyBonus(UpgradeLevel.ToString(), "followers", FollowersCount);
    ProfileStatistic.DataService.AddFollowers(FollowersCount);
  }
}

public class MagicBoxFlyBonus : FlyBonus {

  public MagicBoxFlyBonus(MagicBoxFlyBonusAwardConfig config) : base(config) {

  }

  public override void Apply() {
    
  }


}

public class HelperFlyBonus : FlyBonus {

  public HelpFlyBonusViewModel ViewModel { get; private set; }  

  public HelperFlyBonus(HelperFlyBonusAwardConfig config) : base(config) {
    ViewModel = new HelpFlyBonusViewModel();
  }

  public override void Apply() {
    
  }

}

public class FollowersMultiplierFlyBonus : FlyBonus {

  public FollowerBoosters.FollowerBoosterId BoosterId { get; private set; }
  public float FollowersGrowthRate { get; private set; }
  public int Duration { get; private set; }

  public FollowersMultiplierFlyBonus(FollowersMultiplierFlyBonusAwardConfig config) :base(config) {
    BoosterId = config.boosterId;
    // The growth rate comes only from the booster id; the upgrade multiplier below scales the
    // duration alone.
    FollowersGrowthRate = FollowerBoosters.ConfigService.GetFollowersGrowthRate(BoosterId);

    int upgradeLevel = DataService.GetUpgradeLevelForAward(config.id);
    float upgradeMult = 1.0f;
    foreach (FlyBonusAwardConfig.FlyBonusAwardUpgrade upgrade in config.upgrades) {
      if (upgrade.upgradeId == upgradeLevel) {
        upgradeMult = upgrade.valueMultiplier;
        break;
      }
    }
    // Rounded up, e.g. 300 seconds × 1.5 gives 450.
    Duration = Mathf.CeilToInt(config.durationSeconds * upgradeMult);

    string rateLabel = Localization.LocalizationManager.GetTranslation("Followers_Growth_Label");
    string durationLabel = string.Format(Localization.LocalizationManager.GetTranslation("For_Time_Format"), Utils.ValueFormat.SecondsToString(Duration, true));
    // Three lines: the label, the rate at 150% size followed by "x", then the duration text;
    // ToUpper is applied to the whole string, markup included.
    AwardDescription = string.Format("{0}\n<size=150%>{1}x</size>\n{2}", rateLabel, FollowersGrowthRate, durationLabel ).ToUpper();
  }

  public override void Apply() {
    Analytics.ExternalAnalytics.LogItemCraftedFromFlyBonus(BoosterId.ToString(), "followerMultiplier", FollowersGrowthRate);
    FollowerBoosters.DataService.RefreshPlayTimeBooster(BoosterId, Duration);
  }

}

public class HashtagTrendFlyBonus : FlyBonus {

  public int UpgradeLevel { get; private set; }
  public bool IsAvailable { get; private set; }
  public int TrendId { get; private set; }

  public HashtagTrendFlyBonus(HashtagTrendAwardConfig config) : base(config) {
    int trendId;
    // With no available trend, IsAvailable stays false, AwardDescription stays null and Apply does
    // nothing.
    IsAvailable = HashtagTrends.ScenarioService.TryGetAvailableTrend(out trendId);
    if(IsAvailable) {
      TrendId = trendId;
      AwardDescription = Localization.LocalizationManager.GetTranslation(Localization.Terms.Notification_TrendHashtags_Title(TrendId));
    }
  }

  public override void Apply() {
    if (IsAvailable) {
      HashtagTrends.DataService.AddTrend(TrendId);
    }
  }

}

public class ConfigService {
  private const string AWARD_CONFIGS_ASSET_PATH = "FlyBonusAwards";

  private static FlyBonusAwardConfigs awardsConfigs;
  private static FlyBonusAwardConfigs AwardsConfigs {
    get {
      if (awardsConfigs == null) {
        FlyBonusAwardConfigsAsset configsAsset = Resources.Load<FlyBonusAwardConfigsAsset>(AWARD_CONFIGS_ASSET_PATH);
        // The asset must exist under Resources, since its name and config are read without a
        // check; the result is cached after the first load.
        awardsConfigs = RemoteConfigService.GetJsonObject<FlyBonusAwardConfigs>(configsAsset.name, configsAsset.config);
      }
      return awardsConfigs;
    }
  }

  /// <summary>
  /// The single hashtag award is checked first, then each list in a fixed order; the first id match
  /// wins, so an id repeated across lists resolves to the earlier type, and null is returned when
  /// nothing matches. Each call builds a new bonus, rereading the upgrade level.
  /// </summary>
  public static FlyBonus GetBonusWithAwardId(int awardId) {
    FlyBonusAwardConfigs configs = AwardsConfigs;
    if(configs.hashtagTrendAward.id == awardId ) {
      return configs.hashtagTrendAward.GetFlyBonus();
    }

    foreach(WalletFlyBonusAwardConfig walletBonusConfig in configs.walletAwards) {
      if(walletBonusConfig.id == awardId) {
        return walletBonusConfig.GetFlyBonus();
      }
    }

    foreach (FollowersFlyBonusAwardConfig followersBonusConfig in configs.followersAwards) {
      if (followersBonusConfig.id == awardId) {
        return followersBonusConfig.GetFlyBonus();
      }
    }

    foreach (MagicBoxFlyBonusAwardConfig magicBoxBonusConfig in configs.magicBoxAwards) {
      if (magicBoxBonusConfig.id == awardId) {
        return magicBoxBonusConfig.GetFlyBonus();
      }
    }

    foreach (FollowersMultiplierFlyBonusAwardConfig followersMultBonusConfig in configs.followersGrowthBoxAwards) {
      if (followersMultBonusConfig.id == awardId) {
        return followersMultBonusConfig.GetFlyBonus();
      }
    }

    foreach (HelperFlyBonusAwardConfig helperBonusConfig in configs.helperAwards) {
      if (helperBonusConfig.id == awardId) {
        return helperBonusConfig.GetFlyBonus();
      }
    }

    return null;
  }

}

}

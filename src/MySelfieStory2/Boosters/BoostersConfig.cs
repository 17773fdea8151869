/*
 * Defines the serialized booster shop configuration and booster save data, plus services that turn
 * the configuration into shop items. ConfigService builds a booster lookup of price and pack size
 * on first use from a Resources asset, asking RemoteConfigService for a version by the asset's
 * name with the local config passed along. ScenarioService gathers the boosters offered by levels
 * of unlocked selfies. BuyViewModel uses ConfigService to build or update the shop item, icon and
 * count text for one booster at a time.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.MySelfieStory2.Wallet;

using RalmeNex.RemoteConfig;

namespace RalmeNex.MySelfieStory2.Boosters {

[Serializable]
public class ShopItemsConfig {

  [Serializable]
  public struct ShopItemConfig {
    public BallType boosterId;
    public WalletMoney price;
    public int count;
  }

  public List<ShopItemConfig> boosterList;

}

public class ShopItemsConfigAsset : ScriptableObject {

  public ShopItemsConfig config;

}

[Serializable]
public class BoosterData {
  public int id;
  public int count;
  public int selected; // boolean
}

[Serializable]
public class BoostersData {

  public List<BoosterData> boosters = new List<BoosterData>();

}

public class ConfigService {

  public static readonly string iOSLocalImageRootUrl = "iOS/Boosters/";
  public static readonly string androidLocalImageRootUrl = "Android/Boosters/";

  private const string BOOSTER_CONFIGS_ASSET_LIST_ASSET_PATH = "BoostersConfigs";

  private static Dictionary<BallType, ShopItemsConfig.ShopItemConfig> shopItemConfigs;

  /// <summary>
  /// Built once and cached for the process; if the asset is missing the dictionary stays empty, and
  /// a boosterId listed twice makes Add throw.
  /// </summary>
  private static Dictionary<BallType, ShopItemsConfig.ShopItemConfig> ShopItemConfigs {
    get {
      if (shopItemConfigs == null) {
        shopItemConfigs = new Dictionary<BallType, ShopItemsConfig.ShopItemConfig>();

        ShopItemsConfigAsset configAsset = Resources.Load<ShopItemsConfigAsset>(BOOSTER_CONFIGS_ASSET_LIST_ASSET_PATH);
        if (configAsset != null) {
          ShopItemsConfig remoteConfig = RemoteConfigService.GetJsonObject<ShopItemsConfig>(configAsset.name, configAsset.config);

          foreach (ShopItemsConfig.ShopItemConfig shopItemConfig in remoteConfig.boosterList) {
            shopItemConfigs.Add(shopItemConfig.boosterId, shopItemConfig);
          }
        }
      }

      return shopItemConfigs;
    }
  }

  public static Shop.BoosterProduct GetBoosterProduct(BallType boosterId) {
    // The dictionary indexer throws KeyNotFoundException for a booster that has no configured
    // entry.
    ShopItemsConfig.ShopItemConfig itemConfig = ShopItemConfigs[boosterId];
    return new Shop.BoosterProduct(boosterId, itemConfig.count);
  }

  public static RalmeNex.Shop.IPaymentMethod GetBoosterPaymentMethod(BallType boosterId) {
    return new Shop.WalletPaymentMethod(ShopItemConfigs[boosterId].price);
  }


  // Sprites
  public static string GetBoosterImageId(BallType id) {
    // D3 pads to three digits, so booster value 7 gives "Ball007".
    return string.Format("Ball{0:D3}", (int)id);
  }

  public static string GetBoosterImagePath(BallType id) {
    // Built under streamingAssetsPath with the Android root and a lowercase name, e.g.
    // ".../ball007" for value 7.
    string androidSpritesLocalPath = System.IO.Path.Combine(Application.streamingAssetsPath, androidLocalImageRootUrl);

    return System.IO.Path.Combine(androidSpritesLocalPath, string.Format("ball{0:D3}", (int)id));
  }
}

public class ScenarioService {

  /// <summary>
  /// Returns the union of boosters across all levels of unlocked selfies, without duplicates, in
  /// the order first met.
  /// </summary>
  public static List<BallType> GetAvailableBoosters() {
    List<BallType> boosters = new List<BallType>();

    List<string> unlockedSelfies = Selfies.DataService.GetUnlockedSelfieIds();
    List<string> levelIds = Selfies.ConfigService.GetLevelIdsForSelfies(unlockedSelfies);

    foreach (string levelId in levelIds) {
      Levels.LevelConfig levelConfig = Levels.ConfigService.GetConfig(levelId);
      foreach (BallType booster in levelConfig.AvailableBoosters) {
        if(!boosters.Contains(booster)) {
          boosters.Add(booster);
        }        
      }
    }

    return boosters;
  }
}

public class BuyViewModel {

  public BallType Id { get; private set; }

  public string Title {
    get {
      return ShopItem.Title;
    }
  }

  public string Description {
    get {
      return ShopItem.Description;
    }
  }

  public string CountText { get; private set; }

  public AssetBundles.BundleSprite Icon { get; private set; }
  public RalmeNex.Shop.ShopItem ShopItem { get; private set; }

  public BuyViewModel() {

  }

  public void Refresh(BallType boosterId) {
    // Returns early when the booster is unchanged; since Id starts at default(BallType), a first
    // call with that value also returns here and leaves ShopItem and Icon unset.
    if(Id == boosterId) {
      return;
    }

    Id = boosterId;

    Shop.BoosterProduct boosterProduct = ConfigService.GetBoosterProduct(Id);
    RalmeNex.Shop.IPaymentMethod boosterPaymentMethod = ConfigService.GetBoosterPaymentMethod(Id);

    // Update if created before
    if (ShopItem != null) {
      ShopItem.SetProduct(boosterProduct);
      ShopItem.SetPaymentMethod(boosterPaymentMethod);
    }
    else {
      ShopItem = new RalmeNex.Shop.ShopItem(boosterProduct, boosterPaymentMethod);
    }

    // The previous icon is disposed before being replaced so only one is held per view model.
    if(Icon != null) {
      Icon.Dispose();
    }
    Icon = new AssetBundles.BundleSprite(ConfigService.GetBoosterImageId(Id), ConfigService.GetBoosterImagePath(Id));
    
    // For example, a product count of 5 shows as "x5".
    CountText = string.Format("x{0}", boosterProduct.Count);
  }

}

}

/*
 * Wraps the achievements held by AchievementsManager in view models that format their text, icon
 * and progress for display and pass their change events on. AchievementsViewModel builds one item
 * view model per achievement, can reorder the list, and relays each item's state change through
 * its own callback. An item only hears from its Achievement between its SubscribeForUpdates and
 * Dispose calls, so state events reach the list only while both the list and that item are
 * subscribed. CompletedAchievementsViewModel keeps a live count of achievements that are completed
 * but not yet finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RalmeNex.Localization;

namespace RalmeNex.MySelfieStory2.Achievements {

public class AchievementsViewModel {

  public List<AchievementViewModel> Achievements { get; private set; }

  public Action<AchievementViewModel> onAchievementStateUpdated;

  public AchievementsViewModel() {
    Achievements = new List<AchievementViewModel>();
    List<Achievement> achievements = AchievementsManager.AchievementList;
    foreach (Achievement achievement in achievements) {
      // BestPhoto achievements get the subclass so they also work out IsHidden; every other type
      // uses the base view model, and the list keeps the order of
      // AchievementsManager.AchievementList.
      AchievementViewModel vm = achievement.Type == AchievementType.BestPhoto ? new BestPhotoAchievementViewModel(achievement) : new AchievementViewModel(achievement);
      Achievements.Add(vm);
    }
  }

  public void SortAchievements() {
    // Replaces the list with a new one, higher AchievementState enum values first and ties by
    // ascending Id; anyone holding the old list reference keeps the old order, but the items and
    // their subscriptions are the same objects.
    Achievements = Achievements.OrderByDescending(a => a.State)
                               .ThenBy(a => a.Id)
                               .ToList();
  }

  /// <summary>
  /// Each call adds the relay once more to every item, so calling it twice makes each state change
  /// notify twice.
  /// </summary>
  public void SubscribeForUpdates() {
    foreach (AchievementViewModel achievement in Achievements) {
      achievement.onStateUpdated += NotifyAchievementStateUpdated;
    }
  }

  /// <summary>
  /// Removes only the list's relay from the items now in the list; the items' own subscriptions to
  /// their achievements stay until each item's Dispose is called.
  /// </summary>
  public void Dispose() {
    foreach (AchievementViewModel achievement in Achievements) {
      achievement.onStateUpdated -= NotifyAchievementStateUpdated;
    }
  }

  private void NotifyAchievementStateUpdated(AchievementViewModel achievement) {
    if (onAchievementStateUpdated != null) {
      onAchievementStateUpdated.Invoke(achievement);
    }
  }

}

public class AchievementViewModel {

  public int Id {
    get {
      return achievement.Id;
    }
  }

  public AssetBundles.BundleSprite Icon { get; private set; }

  public string Title {
    get {
      // The title term uses both the type's numeric value and ContentId, so two achievements of
      // the same type can have different titles, while the description below depends on the type
      // alone.
      return LocalizationManager.GetTranslation(Terms.Achievement_Title((int)achievement.Type, achievement.ContentId));
    }
  }

  public string Description {
    get {
      return LocalizationManager.GetTranslation(Terms.Achievement_Description((int)achievement.Type));
    }
  }

  public string TargetText {
    get {
      // For example, Count 3 and TargetCount 10 gives "3 / 10".
      return string.Format("{0} / {1}", achievement.Count, achievement.TargetCount);
    }
  }

  public string GetRewardButtonLabel {
    get {
      string label = LocalizationManager.GetTranslation("Achievement_GetRewardButton_Label");
      return string.Format("{0}  {1}", label, achievement.Award.FullText);
    }
  }

  public string RewardLabel {
    get {
      string label = LocalizationManager.GetTranslation("Achievement_Reward_Label");
      return string.Format("{0}  {1}", label, achievement.Award.FullText);
    }
  }

  public string FinishedLabel {
    get {
      return LocalizationManager.GetTranslation("Achievement_Finished_Label");
    }
  }

  public float Progress {
    get {
      return achievement.Progress;
    }
  }

  public AchievementState State {
    get {
      return achievement.State;
    }
  }

  public Action<AchievementViewModel> onProgressUpdated;
  public Action<AchievementViewModel> onStateUpdated;

  private Achievement achievement;

  public AchievementViewModel(Achievement achievement) {
    this.achievement = achievement;
    // Id reads the stored achievement, so the field must be assigned before the icon id and path
    // are looked up from ConfigService.
    Icon = new RalmeNex.AssetBundles.BundleSprite(ConfigService.GetAchievementIconId(Id), ConfigService.GetAchievementIconPath(Id));
  }

  /// <summary>
  /// The private handlers swap the achievement's raw arguments for this view model, so listeners
  /// read Progress or State from it.
  /// </summary>
  public void SubscribeForUpdates() {
    achievement.onProgressUpdated += NotifyProgressUpdated;
    achievement.onStateUpdated += NotifyStateUpdated;
  }

  public void Dispose() {
    achievement.onProgressUpdated -= NotifyProgressUpdated;
    achievement.onStateUpdated -= NotifyStateUpdated;
  }

  public void Finish() {
    achievement.Finish();
  }

  private void NotifyProgressUpdated(float progress, Achievement achievement) {
    if (onProgressUpdated != null) {
      onProgressUpdated.Invoke(this);
    }
  }

  private void NotifyStateUpdated(AchievementState state, Achievement achievement) {
    if (onStateUpdated != null) {
      onStateUpdated.Invoke(this);
    }
  }

}

public class BestPhotoAchievementViewModel : AchievementViewModel {

  public bool IsHidden { get; private set; }

  public BestPhotoAchievementViewModel(Achievement achievement) : base(achievement) {
    // IsHidden is true when no selfie data exists for the achievement's ContentId; for any other
    // type it stays false.
    if (achievement.Type == AchievementType.BestPhoto) {
      string selfieId = achievement.ContentId;
      IsHidden = !Selfies.DataService.IsDataExist(selfieId);
    }
  }

}

public class CompletedAchievementsViewModel {

  public Action<int> onCountUpdated;

  private int count;

  public int Count {
    get {
      return count;
    }
    // The callback fires only when the value actually changes, with the new count.
    private set {
      if (count != value) {
        count = value;
        if (onCountUpdated != null) {
          onCountUpdated.Invoke(count);
        }
      }
    }
  }

  /// <summary>
  /// Finished achievements are skipped and never listened to; completed ones are counted through
  /// the setter, and the rest are watched for later changes.
  /// </summary>
  public CompletedAchievementsViewModel() {
    List<Achievement> achievements = AchievementsManager.AchievementList;
    foreach (Achievement achievement in achievements) {
      if (achievement.State != AchievementState.Finished) {
        achievement.onStateUpdated += OnAchievementStateUpdated;
        if (achievement.State == AchievementState.Completed) {
          Count++;
        }
      }
    }
  }

  /// <summary>
  /// Completed adds one and Finished removes one and detaches, so an achievement stops counting
  /// once finished; for example two completed, then one finished, leaves a count of 1.
  /// </summary>
  private void OnAchievementStateUpdated(AchievementState state, Achievement achievement) {
    if (state == AchievementState.Completed) {
      Count++;
    }
    else if (state == AchievementState.Finished) {
      Count--;
      achievement.onStateUpdated -= OnAchievementStateUpdated;
    }
  }

}

}

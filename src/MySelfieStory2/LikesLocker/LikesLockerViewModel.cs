/*
 * Presents the likes locker. Localized texts are fetched once at construction, while Refresh
 * re-evaluates the locker against selfies lacking a likes rating and republishes its target ids.
 */
using System.Collections.Generic;
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.Selfies;

namespace RalmeNex.MySelfieStory2.LikesLocker {
    public class LikesLockerViewModel {
        public LikesLockerViewModel() {
            Title = LocalizationManager.GetTranslation("LikesLocker_Title");
            SubTitle = LocalizationManager.GetTranslation("LikesLocker_Subtitle");
            Description = LocalizationManager.GetTranslation("LikesLocker_Description");
            TargetSelfies = new List<string>();

            Refresh();
        }

        public string Title { get; private set; }
        public string SubTitle { get; private set; }
        public string Description { get; private set; }
        public List<string> TargetSelfies { get; private set; }
        public bool IsActive {
            get { return TargetSelfies.Count > 0; }
        }

        public void Refresh() {
            List<string> selfieWithEmptyLikes = Selfies.DataService.GetSelfieWithNoLikesRating();
            ScenarioService.UpdateLocker(selfieWithEmptyLikes);
            // UpdateLocker runs first, so this reads the targets it may have just cleared or
            // chosen. IsActive is true whenever the list is non-empty.
            TargetSelfies = LikesLocker.DataService.TargetSelfies;
        }
    }
}

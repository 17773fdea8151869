/*
 * Builds display data for a helper fly bonus from HelpersScenario.GetHelper: the selfie id, its
 * small image as a bundle sprite, which content kind the help concerns, and a localized
 * description. When no helper is found, IsHelperExist stays false and the other properties keep
 * their defaults. The owner calls Dispose to release the sprite.
 */
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.AssetBundles;
using RalmeNex.Localization;

namespace RalmeNex.MySelfieStory2.FlyBonuses
{
    public class HelpFlyBonusViewModel
    {
        public enum HelpContentType
        {
            Likes,
            Hashtags,
            Comments,
        }

        public HelpFlyBonusViewModel()
        {
            var helper = HelpersScenario.GetHelper();
            if (helper != null)
            {
                IsHelperExist = true;
                SelfieId = helper.SelfieId;
                var selfieConfig = Selfies.ConfigService.GetConfig(SelfieId);
                Image = new BundleSprite(selfieConfig.ImageId, selfieConfig.SmallImageUrl);

                // Two help types map to Likes and two map to Hashtags, so ContentType alone does
                // not identify the case; the description term keeps the distinction.
                switch (helper.HelperType)
                {
                    case HelpersScenario.FlyBonusHelper.HelpType.NoLikes:
                        ContentType = HelpContentType.Likes;
                        descriptionTerm = "FlyBonus_NoLikes_Description";
                        break;

                    case HelpersScenario.FlyBonusHelper.HelpType.NoGoldenLike:
                        ContentType = HelpContentType.Likes;
                        descriptionTerm = "FlyBonus_NoGoldenLike_Description";
                        break;

                    case HelpersScenario.FlyBonusHelper.HelpType.NoHashtags:
                        ContentType = HelpContentType.Hashtags;
                        descriptionTerm = "FlyBonus_NoHashtags_Description";
                        break;

                    case HelpersScenario.FlyBonusHelper.HelpType.FewHashtags:
                        ContentType = HelpContentType.Hashtags;
                        descriptionTerm = "FlyBonus_FewHashtags_Description";
                        break;

                    case HelpersScenario.FlyBonusHelper.HelpType.FewComments:
                        ContentType = HelpContentType.Comments;
                        descriptionTerm = "FlyBonus_FewComments_Description";
                        break;
                }
            }
        }
        
        public bool IsHelperExist { get; private set; }
        public string SelfieId { get; private set; }
        public HelpContentType ContentType { get; private set; }

        /// <summary>
        /// Holds a localization key rather than text; Description translates it on every get.
        /// </summary>
        string descriptionTerm;
		public string Description 
		{
            get
            {
                return LocalizationManager.GetTranslation(descriptionTerm);
            }
		}

        public BundleSprite Image { get; private set; }

		public void Dispose() {
            // Image is only created when a helper exists, hence the null check.
            if (Image != null) Image.Dispose();
        }
    }
}

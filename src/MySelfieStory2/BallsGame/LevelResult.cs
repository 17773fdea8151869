/*
 * Holds a level's earlier score and rating, given to the constructor, beside the outcome of the
 * latest attempt. SetResult derives that outcome's rating, rating progress and award from the
 * level config. Until SetResult runs, LikesCount and Rating stay 0 and IsCompleted is false.
 */
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.Levels;
using RalmeNex.MySelfieStory2.Wallet;
using RalmeNex.MySelfieStory2.Utils;

namespace RalmeNex.MySelfieStory2.BallsGame
{
    public class LevelResult
    {
        public LevelResult(LevelConfig levelConfig, int score, int rating, int attempts)
        {
            LevelConfig = levelConfig;
            // The score and rating passed in are kept as the previous values; LikesCount and
            // Rating are filled only by SetResult.
            this.PreviousLikesCount = score;
            this.PreviousRating = rating;
            this.Attempts = attempts;
        }

        public LevelConfig LevelConfig
        {
            get; private set;
        }
        public int PreviousLikesCount { get; private set; }
        public int PreviousRating { get; private set; }
        public int LikesCount { get; private set; }
        public int Rating { get; private set; }
        public int Attempts { get; private set; }
        public string RatingText
        {
            get
            {
                return LocalizationManager.GetTranslation(Terms.Selfie_Upgrade_Likes_Award_Title(this.Rating));
            }
        }
        public float RatingProgress { get; private set; }
        public WalletMoney Award { get; private set; }
        public string AwardText
        {
            get
            {
                var format = LocalizationManager.GetTranslation("WalletMoney_Award_Format");
                return string.Format(format, Award.FullText);
            }
        }
        public bool IsCompleted
        {
            get
            {
                return Rating > 0;
            }
        }
        public float AttractionRate
        {
            get; private set;
        }
        public string AttractionRateText
        {
            get
            {
                return ValueFormat.AttractionRate(this.AttractionRate);
            }
        }

        /// <summary>
        /// Rating, rating progress and award all come from the config for the given score. Each
        /// call also adds one to Attempts, so calling it twice counts two attempts.
        /// </summary>
        public void SetResult(int score, float attractionRate)
        {
            LikesCount = score;
            Rating = LevelConfig.GetRating(LikesCount);
            RatingProgress = LevelConfig.GetRatingProgress(LikesCount);
            Award = LevelConfig.GetAward(Rating);
            AttractionRate = attractionRate;
            Attempts++ ;
        }
    }
}

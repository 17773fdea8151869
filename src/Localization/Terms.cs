/*
 * Central table of localization term keys. Fixed keys are compile-time string constants, and the
 * static methods build keys that vary by an id, a count or a key fragment by filling a pattern
 * with string.Format. Nothing here translates: each result is a term key of the kind
 * LocalizationManager.GetTranslation takes. Because the constants are const, their values are
 * copied into any other assembly that uses them, so a changed value needs those assemblies
 * rebuilt. Every plural helper routes through PluralTerm, which appends one of three case suffixes
 * chosen from the count.
 */
namespace RalmeNex.Localization
{
	public class Terms
	{
		public const string GameName="GameName";

		/// <summary>
		/// The key string is HeroName_Label, with no underscore between Hero and Name, so the
		/// translation table has to use that spelling.
		/// </summary>
		public const string Hero_Name_Label="HeroName_Label";

		public const string Story_Title="Story_Title";

		public const string For_Time_Format="For_Time_Format";

		public const string Followers_Growth_Label="Followers_Growth_Label";

		public const string Unlock_Shot_Title="Unlock_Shot_Title";

		public const string Unlock_Now_Label="Unlock_Now_Label";

		public const string Unlock_Shot_CloseBtn_Title="Unlock_Shot_CloseBtn_Title";

		public const string Loading_Label="Loading_Label";

		public const string Settings_Title_Label="Settings_Title_Label";

		public const string Music_Label="Music_Label";

		public const string Sound_Label="Sound_Label";

		public const string Reminder_Label="Reminder_Label";

		public const string Linked_Accounts_Label="Linked_Accounts_Label";

		public const string Follow_Us_Label="Follow_Us_Label";

		public const string VK_Games_Community_Label="VK_Games_Community_Label";

		public const string Copyright_Label="Copyright_Label";

		public const string Privacy_Policy_Label="Privacy_Policy_Label";

		public const string Logout_Label="Logout_Label";

		public const string Invite_Friends_Label="Invite_Friends_Label";

		public const string RateUs_Rate_Title="RateUs_Rate_Title";

		public const string RateUs_Intro_Description="RateUs_Intro_Description";

		public const string RateUs_Feedback_Description="RateUs_Feedback_Description";

		public const string RateUs_Rate_Description_Format="RateUs_Rate_Description_Format";

		public const string RateUs_RateBtn_Title="RateUs_RateBtn_Title";

		public const string RateUs_FeedbackBtn_Title="RateUs_FeedbackBtn_Title";

		public const string QuitApp_Title="QuitApp_Title";

		public const string QuitApp_Description="QuitApp_Description";

		public const string Quit_Button_Label="Quit_Button_Label";

		public const string Resume_Button_Label="Resume_Button_Label";

		public const string Game_Multiplier_Description="Game_Multiplier_Description";

		public const string Game_TargetScore_Format="Game_TargetScore_Format";

		public const string Game_LeftSteps_Label="Game_LeftSteps_Label";

		public const string Game_Pause_TargetLikes_Format="Game_Pause_TargetLikes_Format";

		public const string Game_Pause_Title="Game_Pause_Title";

		public const string GameOver_Title_Taps="GameOver_Title_Taps";

		public const string GameOver_Title_Seconds="GameOver_Title_Seconds";

		public const string GameOver_PlayOn_Label="GameOver_PlayOn_Label";

		public const string GiveUp_Button_Label="GiveUp_Button_Label";

		public const string GameFinish_Title="GameFinish_Title";

		public const string GameFinish_Description="GameFinish_Description";

		public const string GameFinish_OK_Button_Label="GameFinish_OK_Button_Label";

		public const string Tutorial_OK_Button_Label="Tutorial_OK_Button_Label";

		/// <summary>
		/// The two default-ball steps are fixed keys in the same Tutorial_&lt;id&gt;_StepN shape
		/// that Get_Tutorial_Bonus_Step0 and Get_Tutorial_Bonus_Step1 build, so passing
		/// "DefaultBall" to those methods yields these same keys.
		/// </summary>
		public const string Tutorial_DefaultBall_Step0="Tutorial_DefaultBall_Step0";

		public const string Tutorial_DefaultBall_Step1="Tutorial_DefaultBall_Step1";

		/// <summary>
		/// Steps split into parts, such as Step0_1 to Step0_4, are separate keys, and only some
		/// steps have a NextBtnLabel key next to their description.
		/// </summary>
		public const string UITutorial_Step0_1_Description="UITutorial_Step0_1_Description";

		public const string UITutorial_Step0_1_NextBtnLabel="UITutorial_Step0_1_NextBtnLabel";

		public const string UITutorial_Step0_2_Description="UITutorial_Step0_2_Description";

		public const string UITutorial_Step0_2_NextBtnLabel="UITutorial_Step0_2_NextBtnLabel";

		public const string UITutorial_Step0_3_Description="UITutorial_Step0_3_Description";

		public const string UITutorial_Step0_3_NextBtnLabel="UITutorial_Step0_3_NextBtnLabel";

		public const string UITutorial_Step0_4_Description="UITutorial_Step0_4_Description";

		public const string UITutorial_Step0_4_NextBtnLabel="UITutorial_Step0_4_NextBtnLabel";

		public const string UITutorial_Step1_Description="UITutorial_Step1_Description";

		public const string UITutorial_Step2_Description="UITutorial_Step2_Description";

		public const string UITutorial_Step3_1_Description="UITutorial_Step3_1_Description";

		public const string UITutorial_Step3_2_Description="UITutorial_Step3_2_Description";

		public const string UITutorial_Step4_Description="UITutorial_Step4_Description";

		public const string UITutorial_Step4_NextBtnLabel="UITutorial_Step4_NextBtnLabel";

		public const string UITutorial_Step5_1_Description="UITutorial_Step5_1_Description";

		public const string UITutorial_Step5_2_Description="UITutorial_Step5_2_Description";

		public const string UITutorial_Step6_1_Description="UITutorial_Step6_1_Description";

		public const string UITutorial_Step6_2_Description="UITutorial_Step6_2_Description";

		public const string UITutorial_Step7_1_Description="UITutorial_Step7_1_Description";

		public const string UITutorial_Bonuses_Title="UITutorial_Bonuses_Title";

		public const string UITutorial_NewBonuses_Title="UITutorial_NewBonuses_Title";

		public const string FlyBonus_NoLikes_Description="FlyBonus_NoLikes_Description";

		public const string FlyBonus_NoGoldenLike_Description="FlyBonus_NoGoldenLike_Description";

		public const string FlyBonus_NoHashtags_Description="FlyBonus_NoHashtags_Description";

		public const string FlyBonus_FewHashtags_Description="FlyBonus_FewHashtags_Description";

		public const string FlyBonus_FewComments_Description="FlyBonus_FewComments_Description";

		public const string FlyBonus_NextButtonLabel="FlyBonus_NextButtonLabel";

		public const string OfflineActivity_Title_Label="OfflineActivity_Title_Label";

		public const string OfflineActivity_Description_Format="OfflineActivity_Description_Format";

		public const string OfflineActivity_OkButton_Label="OfflineActivity_OkButton_Label";

		public const string LikesLocker_Title="LikesLocker_Title";

		public const string LikesLocker_Subtitle="LikesLocker_Subtitle";

		public const string LikesLocker_Description="LikesLocker_Description";

		public const string Achievements_Title_Label="Achievements_Title_Label";

		public const string Achievement_Reward_Label="Achievement_Reward_Label";

		public const string Achievement_GetRewardButton_Label="Achievement_GetRewardButton_Label";

		public const string Achievement_Finished_Label="Achievement_Finished_Label";

		public const string Promotions_Title_Label="Promotions_Title_Label";

		public const string Promotions_Empty_Label="Promotions_Empty_Label";

		public const string NotificationCenter_Title_Label="NotificationCenter_Title_Label";

		public const string NotificationCenter_Empty_Label="NotificationCenter_Empty_Label";

		public const string OpenCommunity_Button_Label="OpenCommunity_Button_Label";

		public const string Join_Community_Description="Join_Community_Description";

		public const string MagicBox_Close_Button="MagicBox_Close_Button";

		public const string Connect_To_Social_Network_Format="Connect_To_Social_Network_Format";

		public const string Invite_Friends_From_Social_Network_Format="Invite_Friends_From_Social_Network_Format";

		public const string Invite_Friends_Empty_List="Invite_Friends_Empty_List";

		public const string Invite_Friends_Button_InviteState="Invite_Friends_Button_InviteState";

		public const string Invite_Friends_Button_InvitedState="Invite_Friends_Button_InvitedState";

		public const string Invite_Friends_Button_ErrorState="Invite_Friends_Button_ErrorState";

		public const string Selfie_Performance_Hint_Text="Selfie_Performance_Hint_Text";

		public const string Selfie_Feature_New_Title="Selfie_Feature_New_Title";

		public const string Selfie_Feature_Promo_Title="Selfie_Feature_Promo_Title";

		public const string Selfie_Feature_Top_Title="Selfie_Feature_Top_Title";

		public const string Selfie_Feature_Trend_Title="Selfie_Feature_Trend_Title";

		public const string Selfie_Hashtags_Panel_Title="Selfie_Hashtags_Panel_Title";

		public const string Selfie_Hashtags_Panel_Description="Selfie_Hashtags_Panel_Description";

		public const string Selfie_Hashtags_Panel_Unlock_Label_Format="Selfie_Hashtags_Panel_Unlock_Label_Format";

		public const string Selfie_Hashtags_Panel_MatchHashtags_Label="Selfie_Hashtags_Panel_MatchHashtags_Label";

		public const string Selfie_Hashtags_Panel_NoHashtags_Label="Selfie_Hashtags_Panel_NoHashtags_Label";

		public const string Selfie_Hashtags_Panel_Published_Label="Selfie_Hashtags_Panel_Published_Label";

		public const string Selfie_Hashtags_More_Format="Selfie_Hashtags_More_Format";

		public const string Selfie_Hashtags_Panel_MatchHashtags_Help_Label="Selfie_Hashtags_Panel_MatchHashtags_Help_Label";

		public const string Selfie_Comments_Panel_Title="Selfie_Comments_Panel_Title";

		public const string Selfie_Comments_Panel_Description="Selfie_Comments_Panel_Description";

		public const string Selfie_Comments_Panel_Unlock_Label_Format="Selfie_Comments_Panel_Unlock_Label_Format";

		public const string Selfie_Comments_SeeAll_Format="Selfie_Comments_SeeAll_Format";

		public const string Selfie_Shares_Panel_Title="Selfie_Shares_Panel_Title";

		public const string Selfie_Shares_Panel_Description="Selfie_Shares_Panel_Description";

		public const string Selfie_Likes_Panel_Title="Selfie_Likes_Panel_Title";

		public const string Selfie_Likes_Panel_SelectBoosters_Label="Selfie_Likes_Panel_SelectBoosters_Label";

		public const string Selfie_Likes_Panel_Play_Button_Label="Selfie_Likes_Panel_Play_Button_Label";

		public const string Selfie_Upgrade_New_Label="Selfie_Upgrade_New_Label";

		public const string Selfie_Upgrade_Share_Button_Label="Selfie_Upgrade_Share_Button_Label";

		public const string Selfie_Upgrade_Views_Growth_Format="Selfie_Upgrade_Views_Growth_Format";

		public const string Selfie_Upgrade_Photo_Attraction_Rate_Format="Selfie_Upgrade_Photo_Attraction_Rate_Format";

		public const string Selfie_Upgrade_Photo_Attraction_Format="Selfie_Upgrade_Photo_Attraction_Format";

		public const string Selfie_Upgrade_Hashtag_Award_OK_Button_Label="Selfie_Upgrade_Hashtag_Award_OK_Button_Label";

		public const string Selfie_Upgrade_Comment_Award_OK_Button_Label="Selfie_Upgrade_Comment_Award_OK_Button_Label";

		public const string Selfie_Upgrade_Share_Award_OK_Button_Label="Selfie_Upgrade_Share_Award_OK_Button_Label";

		public const string Selfie_Upgrade_Likes_Award_OK_Button_Label="Selfie_Upgrade_Likes_Award_OK_Button_Label";

		public const string Selfie_Upgrade_Likes_Award_DoubleReward_Button_Label="Selfie_Upgrade_Likes_Award_DoubleReward_Button_Label";

		public const string Selfie_Upgrade_Comment_Award_Title="Selfie_Upgrade_Comment_Award_Title";

		public const string Selfie_Upgrade_Share_Award_Title="Selfie_Upgrade_Share_Award_Title";

		public const string WalletMoney_Award_Format="WalletMoney_Award_Format";

		public const string LeftTime_Label="LeftTime_Label";

		public const string Finished_Label="Finished_Label";

		public const string Free_Label="Free_Label";

		public const string Followers_Label="Followers_Label";

		public const string His_Label="His_Label";

		public const string Her_Label="Her_Label";

		public const string Promotion_Description_Format="Promotion_Description_Format";

		public const string Privilege_NewCard_Title_Label="Privilege_NewCard_Title_Label";

		public const string Privilege_NewCard_Description_Label="Privilege_NewCard_Description_Label";

		public const string Privilege_NewCard_CloseButton_Label="Privilege_NewCard_CloseButton_Label";

		public const string Privilege_AddPoints_Label_Format="Privilege_AddPoints_Label_Format";

		public const string Privilege_Points_Label="Privilege_Points_Label";

		public const string Privilege_GetFirstCard_Label="Privilege_GetFirstCard_Label";

		public const string Privilege_YourCard_Label="Privilege_YourCard_Label";

		public const string Privilege_OtherCards_Label="Privilege_OtherCards_Label";

		public const string Privilege_PointsBalance_Label_Format="Privilege_PointsBalance_Label_Format";

		public const string Privilege_Feature_Coins_Description_Format="Privilege_Feature_Coins_Description_Format";

		public const string Privilege_Feature_Diamonds_Description_Format="Privilege_Feature_Diamonds_Description_Format";

		public const string Privilege_Feature_LessAds_Description_Format="Privilege_Feature_LessAds_Description_Format";

		public const string Privilege_Feature_Selected_Description="Privilege_Feature_Selected_Description";

		public const string Privilege_Feature_Premium_Description="Privilege_Feature_Premium_Description";

		public const string Privilege_Feature_Coins_Hint_Format="Privilege_Feature_Coins_Hint_Format";

		public const string Privilege_Feature_Diamonds_Hint_Format="Privilege_Feature_Diamonds_Hint_Format";

		public const string Privilege_Feature_LessAds_Hint_Format="Privilege_Feature_LessAds_Hint_Format";

		public const string Privilege_Feature_Selected_Hint="Privilege_Feature_Selected_Hint";

		public const string Privilege_Feature_Premium_Hint="Privilege_Feature_Premium_Hint";

		public const string Privilege_GetFirstCard_Description="Privilege_GetFirstCard_Description";

		public const string ReminderScreen_Title="ReminderScreen_Title";

		public const string ReminderScreen_Description="ReminderScreen_Description";

		public const string ReminderScreen_Ok_Button_Label="ReminderScreen_Ok_Button_Label";

		public const string ReminderScreen_Skip_Button_Label="ReminderScreen_Skip_Button_Label";

		public const string Notification_Author_Title_Format="Notification_Author_Title_Format";

		public const string Notification_Author_Description_Format="Notification_Author_Description_Format";

		public const string Notification_BestPhoto_Title="Notification_BestPhoto_Title";

		public const string Notification_BestPhoto_Description_Format="Notification_BestPhoto_Description_Format";

		public const string Notification_HashtagPack_Title="Notification_HashtagPack_Title";

		public const string Notification_PhotoOfYou_Title="Notification_PhotoOfYou_Title";

		public const string Notification_PhotoOfYou_Description="Notification_PhotoOfYou_Description";

		public const string Notification_TrendAuthor_Title_Format="Notification_TrendAuthor_Title_Format";

		public const string Notification_TrendAuthor_Description="Notification_TrendAuthor_Description";

		public const string Notification_TrendHashtags_Description_Format="Notification_TrendHashtags_Description_Format";

		/// <summary>
		/// Keyed by a numeric ball id: ball 3 gives Ball_Title_3 here and Ball_Description_3 from
		/// the method below.
		/// </summary>
		public static string Get_Tutorial_Bonus_Title(int ballId)
		{
			return string.Format("Ball_Title_{0}",ballId);
		}

		public static string Get_Tutorial_Bonus_Description(int ballId)
		{
			return string.Format("Ball_Description_{0}",ballId);
		}

		/// <summary>
		/// The bonus id is text: "DefaultBall" gives Tutorial_DefaultBall_Step0, the same value as
		/// the constant above. A null id formats as empty and gives Tutorial__Step0.
		/// </summary>
		public static string Get_Tutorial_Bonus_Step0(string BonusId)
		{
			return string.Format("Tutorial_{0}_Step0",BonusId);
		}

		/// <summary>
		/// Step1 counterpart: "DefaultBall" gives Tutorial_DefaultBall_Step1.
		/// </summary>
		public static string Get_Tutorial_Bonus_Step1(string BonusId)
		{
			return string.Format("Tutorial_{0}_Step1",BonusId);
		}

		/// <summary>
		/// Shares the Tutorial_&lt;id&gt;_Step0 pattern with Get_Tutorial_Bonus_Step0, so the same
		/// id returns the same key from both methods.
		/// </summary>
		public static string Get_Tutorial_Intro_Step0(string id)
		{
			return string.Format("Tutorial_{0}_Step0",id);
		}

		/// <summary>
		/// The type number comes first and the content id second: (2, "abc") gives
		/// Achievement_Title_2_abc. An empty or null content id leaves a trailing underscore, as in
		/// Achievement_Title_2_.
		/// </summary>
		public static string Achievement_Title(int achievementType,string contentId)
		{
			return string.Format("Achievement_Title_{0}_{1}",achievementType,contentId);
		}

		/// <summary>
		/// Depends only on the type number, so every content id of one type shares a description;
		/// type 2 gives Achievement_Description_2.
		/// </summary>
		public static string Achievement_Description(int achievementType)
		{
			return string.Format("Achievement_Description_{0}",achievementType);
		}

		/// <summary>
		/// Each of the three card methods appends the card id to a fixed prefix; card 1 gives
		/// Privilege_CurrentCard_Store_Description_1.
		/// </summary>
		public static string Privilege_CurrentCard_Store_Description(int cardId)
		{
			return string.Format("Privilege_CurrentCard_Store_Description_{0}",cardId);
		}

		/// <summary>
		/// The id comes after the word Format, so card 2 gives
		/// Privilege_GetPointsForCard_Description_Format_2.
		/// </summary>
		public static string Privilege_GetPointsForCard_Description_Format(int cardId)
		{
			return string.Format("Privilege_GetPointsForCard_Description_Format_{0}",cardId);
		}

		public static string Privilege_ByCard_Description(int cardId)
		{
			return string.Format("Privilege_ByCard_Description_{0}",cardId);
		}

		/// <summary>
		/// Id_ is inserted before the number, so trend 4 gives
		/// Notification_TrendHashtags_Title_Id_4. The TrendHashtags description above is one fixed
		/// key for every trend.
		/// </summary>
		public static string Notification_TrendHashtags_Title(int trendId)
		{
			return string.Format("Notification_TrendHashtags_Title_Id_{0}",trendId);
		}

		/// <summary>
		/// The key has no Title word: promotion 7 gives Promotion_7.
		/// </summary>
		public static string Promotion_Title(int promoId)
		{
			return string.Format("Promotion_{0}",promoId);
		}

		/// <summary>
		/// Each reminder method picks one text variant by number; id 2 gives
		/// Reminder_NewPhoto_Text_2.
		/// </summary>
		public static string Reminder_NewPhoto_Text(int id)
		{
			return string.Format("Reminder_NewPhoto_Text_{0}",id);
		}

		/// <summary>
		/// Id 2 gives Reminder_NewPhotoOfYou_Text_2.
		/// </summary>
		public static string Reminder_NewPhotoOfYou_Text(int id)
		{
			return string.Format("Reminder_NewPhotoOfYou_Text_{0}",id);
		}

		/// <summary>
		/// The key ends in Term, not Text: id 1 gives Reminder_NewAuthor_Term_1.
		/// </summary>
		public static string Reminder_NewAuthor_Term(int id)
		{
			return string.Format("Reminder_NewAuthor_Term_{0}",id);
		}

		/// <summary>
		/// The gap id goes in the middle and the text id at the end. (3, 1) gives
		/// Reminder_Offline_3_Text_1, so swapping the arguments selects a different key.
		/// </summary>
		public static string Reminder_Offline_Text(int gapId,int id)
		{
			return string.Format("Reminder_Offline_{0}_Text_{1}",gapId,id);
		}

		/// <summary>
		/// Same argument order as Reminder_Offline_Text: (3, 1) gives
		/// Reminder_OfflineWithPhoto_3_Text_1.
		/// </summary>
		public static string Reminder_OfflineWithPhoto_Text(int gapId,int id)
		{
			return string.Format("Reminder_OfflineWithPhoto_{0}_Text_{1}",gapId,id);
		}

		/// <summary>
		/// Only the text id varies, because the 30minutes part is fixed; id 2 gives
		/// Reminder_Offline30minutesWithPromo_Text_2.
		/// </summary>
		public static string Reminder_Offline30minutesWithPromo_Text(int id)
		{
			return string.Format("Reminder_Offline30minutesWithPromo_Text_{0}",id);
		}

		/// <summary>
		/// Id 0 gives WalletMoney_Type_Title_Id_0. Negative ids are not rejected and give keys such
		/// as WalletMoney_Type_Title_Id_-1.
		/// </summary>
		public static string WalletMoney_Type_Title(int id)
		{
			return string.Format("WalletMoney_Type_Title_Id_{0}",id);
		}

		/// <summary>
		/// The rating follows Rating_, so rating 5 gives Selfie_Upgrade_Share_Award_Title_Rating_5.
		/// </summary>
		public static string Selfie_Upgrade_Likes_Award_Title(int rating)
		{
			return string.Format("Selfie_Upgrade_Share_Award_Title_Rating_{0}",rating);
		}

		/// <summary>
		/// The prefix StoreFeature has no underscore inside it, so feature "abc" gives
		/// StoreFeature_abc.
		/// </summary>
		public static string Store_Feature_Label(string featureId)
		{
			return string.Format("StoreFeature_{0}",featureId);
		}

		/// <summary>
		/// One id addresses both hashtag keys: 12 gives Hashtag_12 here and Hashtag_Relevance_12
		/// from HashtagRelevance.
		/// </summary>
		public static string Hashtag(int id)
		{
			return string.Format("Hashtag_{0}",id);
		}

		public static string HashtagRelevance(int id)
		{
			return string.Format("Hashtag_Relevance_{0}",id);
		}

		/// <summary>
		/// Author name and fame share the id: author 7 gives CommentAuthor_Name_7 and
		/// CommentAuthor_Fame_7.
		/// </summary>
		public static string CommentAuthorName(int id)
		{
			return string.Format("CommentAuthor_Name_{0}",id);
		}

		public static string CommentAuthorFame(int id)
		{
			return string.Format("CommentAuthor_Fame_{0}",id);
		}

		/// <summary>
		/// Comment(7) gives Comment_7. Nothing here ties a comment id to an author id.
		/// </summary>
		public static string Comment(int id)
		{
			return string.Format("Comment_{0}",id);
		}

		/// <summary>
		/// Box 1 gives MagicBox_Open_Title_1.
		/// </summary>
		public static string MagicBox_Open_Title(int id)
		{
			return string.Format("MagicBox_Open_Title_{0}",id);
		}

		/// <summary>
		/// Here the id comes first and the fixed text last: "abc" gives abc_Product_Title, and the
		/// description method gives abc_Product_Description. A null id gives _Product_Title.
		/// </summary>
		public static string BoosterProduct_Title(string id)
		{
			return string.Format("{0}_Product_Title",id);
		}

		public static string BoosterProduct_Description(string id)
		{
			return string.Format("{0}_Product_Description",id);
		}

		/// <summary>
		/// Appends _Short to whatever it is given, so "abc" gives abc_Short; a whole key can be
		/// passed to get its short variant.
		/// </summary>
		public static string TimeInterval_Short(string id)
		{
			return string.Format("{0}_Short",id);
		}

		/// <summary>
		/// Counts 1, 3 and 5 give Second_Nominative, Second_Genetive_Singular and
		/// Second_Genetive_Plural.
		/// </summary>
		public static string Seconds_Plural(int count)
		{
			return Terms.PluralTerm("Second",count);
		}

		/// <summary>
		/// 21 gives Minute_Nominative because counts past 20 use their last digit, while 11 gives
		/// Minute_Genetive_Plural.
		/// </summary>
		public static string Minutes_Plural(int count)
		{
			return Terms.PluralTerm("Minute",count);
		}

		/// <summary>
		/// 24 gives Hour_Genetive_Singular; 25 and 0 give Hour_Genetive_Plural.
		/// </summary>
		public static string Hours_Plural(int count)
		{
			return Terms.PluralTerm("Hour",count);
		}

		/// <summary>
		/// 101 gives Day_Nominative but 111 gives Day_Genetive_Plural, since above 100 the last two
		/// digits decide when they are 20 or less.
		/// </summary>
		public static string Days_Plural(int count)
		{
			return Terms.PluralTerm("Day",count);
		}

		/// <summary>
		/// 2 gives Month_Genetive_Singular and 12 gives Month_Genetive_Plural.
		/// </summary>
		public static string Months_Plural(int count)
		{
			return Terms.PluralTerm("Month",count);
		}

		/// <summary>
		/// A negative count such as -1 is at most 20 and is used as is, so it falls to
		/// Year_Genetive_Plural.
		/// </summary>
		public static string Years_Plural(int count)
		{
			return Terms.PluralTerm("Year",count);
		}

		/// <summary>
		/// The base word is Photo: 31 gives Photo_Nominative and 52 gives Photo_Genetive_Singular.
		/// </summary>
		public static string Photo_Plural(int count)
		{
			return Terms.PluralTerm("Photo",count);
		}

		/// <summary>
		/// The base word already ends in s, so the keys read Followers_Nominative and so on. 1000
		/// gives Followers_Genetive_Plural because its last two digits are 0.
		/// </summary>
		public static string Followers_Plural(int count)
		{
			return Terms.PluralTerm("Followers",count);
		}

		/// <summary>
		/// Both 3 and 1023 give Views_Genetive_Singular; for 1023 the last two digits, 23, are
		/// above 20, so the last digit 3 decides.
		/// </summary>
		public static string Views_Plural(int count)
		{
			return Terms.PluralTerm("Views",count);
		}

		/// <summary>
		/// 1 and 1021 give Comments_Nominative, while 1011 gives Comments_Genetive_Plural because
		/// its last two digits, 11, are 20 or less.
		/// </summary>
		public static string Comments_Plural(int count)
		{
			return Terms.PluralTerm("Comments",count);
		}

		/// <summary>
		/// Returns baseTerm plus one of three suffixes. _Nominative is used when the reduced count
		/// is 1 and _Genetive_Singular when it is 2 to 4. _Genetive_Plural covers everything else,
		/// including 0 and every negative count. int.MaxValue ends in 47, which is above 20, so it
		/// reduces to 7 and takes the plural.
		/// </summary>
		private static string PluralTerm(string baseTerm,int count)
		{
			// Counts up to 20 are used directly so 11 to 14 take the plural; 21 to 100 use the
			// last digit; above 100 the last two digits when they are 20 or less, else the last
			// digit. Examples: 3 gives 3, 23 gives 3, 112 gives 12, 101 gives 1, 122 gives 2.
			int lastDigits=(count<=20)?count:((count<=100||count%100>20)?(count%10):(count%100));
			// Reached for 1, for 21 through 91 ending in 1, for 101, and above that for counts
			// ending in 1 whose last two digits exceed 20, such as 121. 11 and 111 never reach
			// here.
			if(lastDigits==1)
			{
				return string.Format("{0}{1}",baseTerm,"_Nominative");
			}
			// Two to four form; covers 2 to 4, 22 to 24, 102 to 104 and 122 to 124.
			if(lastDigits>1&&lastDigits<5)
			{
				return string.Format("{0}{1}",baseTerm,"_Genetive_Singular");
			}
			// Everything else, for example 0, 5 to 20, round tens such as 30, and negative counts.
			return string.Format("{0}{1}",baseTerm,"_Genetive_Plural");
		}

		/// <summary>
		/// "abc" gives Value_Multiplier_abc.
		/// </summary>
		public static string Value_Multiplier(string id)
		{
			return string.Format("Value_Multiplier_{0}",id);
		}
	}
}

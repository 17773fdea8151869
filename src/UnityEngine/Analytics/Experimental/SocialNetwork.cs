/*
 * Social networks that can be named in analytics data.
 */
namespace UnityEngine.Analytics.Experimental
{
    public enum SocialNetwork
    {
        None,
        Facebook,
        Twitter,
        Instagram,
        GooglePlus,
        Pinterest,
        WeChat,
        Weibo,
        QQ,
        Zhihu,
        VK,
        OK_ru
    }
}

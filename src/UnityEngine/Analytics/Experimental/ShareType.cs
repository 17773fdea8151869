/*
 * Kinds of content that can be shared.
 */
namespace UnityEngine.Analytics.Experimental
{
    public enum ShareType
    {
        None,
        TextOnly,
        Image,
        Video,
        Invite,
        Achievement
    }
}

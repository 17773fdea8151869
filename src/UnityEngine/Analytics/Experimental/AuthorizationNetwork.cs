/*
 * Identifies which network a user authorised through.
 */
namespace UnityEngine.Analytics.Experimental
{
    public enum AuthorizationNetwork
    {
        None,
        Internal,
        Facebook,
        Twitter,
        Google,
        GameCenter
    }
}

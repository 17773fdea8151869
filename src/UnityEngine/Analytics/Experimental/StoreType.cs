/*
 * Store kinds, either soft or premium.
 */
namespace UnityEngine.Analytics.Experimental
{
    public enum StoreType
    {
        Soft,
        Premium
    }
}

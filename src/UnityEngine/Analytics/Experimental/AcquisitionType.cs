/*
 * Acquisition kinds, either soft or premium.
 */
namespace UnityEngine.Analytics.Experimental
{
    public enum AcquisitionType
    {
        Soft,
        Premium
    }
}

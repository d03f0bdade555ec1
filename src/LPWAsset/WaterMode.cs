/*
 * Declares a flags enum in which Simple is zero, and Reflective and Refractive are separate bits
 * that can be combined, giving 3 for both.
 */
namespace LPWAsset
{
    [System.Flags]
    public enum WaterMode
    {
        Simple = 0,
        Reflective = 1,
        Refractive = 2,
    }
}

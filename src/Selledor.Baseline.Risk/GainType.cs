/*
 * Enumerates the gain categories Cost, Benefit and Summary.
 */
namespace Selledor.Baseline.Risk
{
    public enum GainType
    {
        Cost,
        Benefit,
        Summary
    }
}

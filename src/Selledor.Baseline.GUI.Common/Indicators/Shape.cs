/*
 * Lists the two shapes an indicator can take: triangle or diamond.
 */
namespace Selledor.Baseline.GUI.Common.Indicators
{
    public enum Shape
    {
        Triangle,
        Diamond
    }
}

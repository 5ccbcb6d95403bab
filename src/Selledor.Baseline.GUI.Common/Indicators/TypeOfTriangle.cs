/*
 * Lists the two orientations a triangle may have: horizontal or vertical.
 */
namespace Selledor.Baseline.GUI.Common.Indicators
{
    public enum TypeOfTriangle
    {
        Horizontal,
        Vertical
    }
}

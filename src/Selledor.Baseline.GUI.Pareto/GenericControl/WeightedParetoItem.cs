/*
 * Declares two delegates that hand their handlers a WeightedParetoItem together with its index.
 */
using System.Drawing;
using System.Windows.Forms;


namespace Selledor.Baseline.GUI.Pareto.GenericControl
{
    public delegate void ItemSelection(int index, WeightedParetoControl.WeightedParetoItem anItem);
    /// <summary>
    /// Also passes a Rectangle and a Point.
    /// </summary>
    public delegate void ItemRightClickEventHandler(Rectangle rect, WeightedParetoControl.WeightedParetoItem anItem, Point location, int index);
}

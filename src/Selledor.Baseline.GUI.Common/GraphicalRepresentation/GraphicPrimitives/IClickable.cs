/*
 * Declares a hit test: whether a given point lies inside the element.
 */
namespace Selledor.Baseline.GUI.Common.GraphicalRepresentation.GraphicPrimitives
{
    using System.Drawing;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public interface IClickable
    {
        bool Contains(Point p);
    }
}

namespace Selledor.Baseline.GUI.Common.GraphicalRepresentation.GraphicPrimitives
{
    /// <summary>
    /// Element that can be linked from a point to another using the RubberBand class.
    /// </summary>
    public interface ILinkeableGraphicPrimitive
    {
        /// <summary>
        /// Flag to indicate whether this element is valid for being linked.
        /// </summary>
        bool IsLinkeable();
        /// <summary>
        /// Checked after IsLinkeable, to tell whether this element may be joined to the given one.
        /// </summary>
        bool CanLinkTo(ILinkeableGraphicPrimitive primitive);
    }
}

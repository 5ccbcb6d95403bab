/*
 * Contract for painting one HierarchicalRelationship onto a Canvas, so each implementation chooses
 * how links are drawn.
 */
namespace SelleDor.Components.WinForms.HierarchicalComponent
{
    using System.Drawing;

    /// <summary>
    /// Draws a relationship.
    /// </summary>
    public interface IHierarchicalRelationshipLookAndFeel
    {
        void DrawRelationship(HierarchicalRelationship aRelationship, Canvas aCanvas);
    }
}

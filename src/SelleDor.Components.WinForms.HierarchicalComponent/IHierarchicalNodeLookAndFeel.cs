namespace SelleDor.Components.WinForms.HierarchicalComponent
{
    using System.Drawing;

    /// <summary>
    /// Draws a node.
    /// </summary>
    public interface IHierarchicalNodeLookAndFeel
    {
        void DrawNode(HierarchicalNode aNode, Canvas canvas);
    }
}

namespace SelleDor.Components.WinForms.HierarchicalComponent
{
    using System.Drawing;

    /// <summary>
    /// Draws what a control shows besides its nodes and relationships.
    /// </summary>
    public interface IHierarchicalControlLookAndFeel
    {
        void DrawBackground(BaseHierarchicalControl aControl, Canvas canvas);

        void DrawDecoration(BaseHierarchicalControl aControl, Canvas canvas);

        /// <summary>
        /// Called after a node was moved by hand; true when the relationships were re-routed.
        /// </summary>
        bool NodeMoved(BaseHierarchicalControl aControl, HierarchicalNode node);
    }
}

namespace SelleDor.Components.WinForms.HierarchicalComponent
{
    using System.Drawing;

    /// <summary>
    /// Sizes a node.
    /// </summary>
    public interface IHierarchicalNodeLayout
    {
        void DoNodeLayout(HierarchicalNode aNode);
    }
}

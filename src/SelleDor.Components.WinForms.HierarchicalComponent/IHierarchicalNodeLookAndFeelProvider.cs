namespace SelleDor.Components.WinForms.HierarchicalComponent
{
    using System.Drawing;

    /// <summary>
    /// Hands a node its layout and its look.
    /// </summary>
    public interface IHierarchicalNodeLookAndFeelProvider
    {
        IHierarchicalNodeLayout NodeLayout { get; }

        IHierarchicalNodeLookAndFeel NodeLookAndFeel { get; }
    }
}

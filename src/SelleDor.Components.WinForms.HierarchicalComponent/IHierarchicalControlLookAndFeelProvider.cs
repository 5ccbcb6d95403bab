namespace SelleDor.Components.WinForms.HierarchicalComponent
{
    using System.Drawing;

    /// <summary>
    /// Hands a control its layout, its look and those of the nodes and relationships it creates.
    /// </summary>
    public interface IHierarchicalControlLookAndFeelProvider
    {
        IHierarchicalControlLayout ControlLayout { get; }

        IHierarchicalControlLookAndFeel ControlLookAndFeel { get; }

        IHierarchicalNodeLookAndFeelProvider NodeLookAndFeelProvider { get; }

        IHierarchicalRelationshipLookAndFeelProvider RelationshipLookAndFeelProvider { get; }
    }
}

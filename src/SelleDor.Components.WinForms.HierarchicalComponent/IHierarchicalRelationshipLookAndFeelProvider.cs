namespace SelleDor.Components.WinForms.HierarchicalComponent
{
    using System.Drawing;

    /// <summary>
    /// Hands a relationship its layout and its look.
    /// </summary>
    public interface IHierarchicalRelationshipLookAndFeelProvider
    {
        IHierarchicalRelationshipLayout RelationshipLayout { get; }

        IHierarchicalRelationshipLookAndFeel RelationshipLookAndFeel { get; }
    }
}

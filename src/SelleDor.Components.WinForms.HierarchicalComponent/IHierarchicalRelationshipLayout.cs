namespace SelleDor.Components.WinForms.HierarchicalComponent
{
    using System.Drawing;

    /// <summary>
    /// Routes a relationship and finds a node's neighbours for keyboard moves.
    /// </summary>
    public interface IHierarchicalRelationshipLayout
    {
        void DoRelationshipLayout(HierarchicalRelationship aRelationship);

        HierarchicalNode GetRightNode(HierarchicalNode node);

        HierarchicalNode GetLeftNode(HierarchicalNode node);

        HierarchicalNode GetUpperNode(HierarchicalNode node);

        HierarchicalNode GetLowerNode(HierarchicalNode node);
    }
}

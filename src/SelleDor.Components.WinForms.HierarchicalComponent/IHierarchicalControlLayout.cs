namespace SelleDor.Components.WinForms.HierarchicalComponent
{
    using System.Drawing;

    /// <summary>
    /// Places the nodes of a control and routes its relationships.
    /// </summary>
    public interface IHierarchicalControlLayout
    {
        void DoControlLayout(BaseHierarchicalControl aControl);
    }
}

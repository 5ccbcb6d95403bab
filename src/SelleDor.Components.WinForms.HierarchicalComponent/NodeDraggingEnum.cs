namespace SelleDor.Components.WinForms.HierarchicalComponent
{
    /// <summary>
    /// Whether a control lets its nodes be dragged.
    /// </summary>
    public enum NodeDraggingEnum
    {
        None,
        LayoutAllMovedIfNeeded,
    }
}

namespace SelleDor.Components.WinForms.HierarchicalComponent
{
    using System;

    /// <summary>
    /// The sides a GrowablePanel grows towards when it becomes active.
    /// </summary>
    [Flags]
    public enum GrowDirectionEnum
    {
        Right = 1,
        Left = 2,
        Up = 4,
        Center = 8,
        // Anchored at the top right corner, as the minimap in the path view's corner: it grows
        // down, and to the left of its right edge.
        DownRight = Left | 16,
    }
}

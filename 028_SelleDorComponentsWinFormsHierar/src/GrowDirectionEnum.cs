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
        DownRight = 16,
    }
}

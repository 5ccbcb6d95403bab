/*
 * Key event data for the hierarchical component; it adds nothing to KeyEventArgs beyond its own
 * type.
 */
namespace SelleDor.Components.WinForms.HierarchicalComponent
{
    using System;
    using System.Windows.Forms;

    public class HierarchicalKeyEventArgs : KeyEventArgs
    {
        public HierarchicalKeyEventArgs(Keys keyData) : base(keyData) { }
    }
}

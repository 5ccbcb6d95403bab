/*
 * Stacks CollapsableToolbarItem sections top to bottom inside a panel, each as wide as the panel
 * and as tall as it currently is. The list _items decides the order; AddItemAtIndex and RemoveItem
 * change it, keep the child controls in step and lay out again. A section's close box reaches this
 * class through item_Closing, which lets listeners cancel before the section is removed.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Common.CollapsableToolbars
{
    /// <summary>
    /// A scrolling column of collapsable sections, one per hosted control, in the order they were
    /// placed.
    /// </summary>
    public class CollapsableToolbar : Panel
    {
        private readonly List<CollapsableToolbarItem> _items = new List<CollapsableToolbarItem>();

        /// <summary>
        /// Raised before a section is closed with its close box; Cancel keeps it.
        /// </summary>
        public event CollapsableToolbarItemEventHandler CollapsableToolbarItemClosing;

        public IList<CollapsableToolbarItem> Items
        {
            // Callers get a read-only view, so sections can only be added or removed through this
            // class.
            get { return _items.AsReadOnly(); }
        }

        public CollapsableToolbarItem AddItem(string caption, Control control)
        {
            return AddItemAtIndex(caption, control, _items.Count, SystemColors.ControlLight);
        }

        /// <summary>
        /// An index past the end appends the section.
        /// </summary>
        public CollapsableToolbarItem AddItemAtIndex(string caption, Control control, int index, Color color)
        {
            CollapsableToolbarItem item = new CollapsableToolbarItem(caption, control);
            item.Color = color;
            item.Closing += item_Closing;
            // The index is clamped to the list: -3 becomes 0, and 10 with two sections becomes 2,
            // which appends.
            _items.Insert(System.Math.Min(System.Math.Max(0, index), _items.Count), item);
            Controls.Add(item);
            LayoutItems();
            return item;
        }

        public void RemoveItem(CollapsableToolbarItem item)
        {
            // Only a section that is in the list is unhooked and removed; any other is ignored.
            if (_items.Remove(item))
            {
                item.Closing -= item_Closing;
                Controls.Remove(item);
                LayoutItems();
            }
        }

        private void item_Closing(object sender, CollapsableToolbarItemEventArgs e)
        {
            if (CollapsableToolbarItemClosing != null)
                CollapsableToolbarItemClosing(this, e);
            if (!e.Cancel)
                RemoveItem(e.Item);
        }

        private void LayoutItems()
        {
            // Starting from AutoScrollPosition.Y, which is zero or negative, places the sections
            // relative to the scrolled content.
            int top = AutoScrollPosition.Y;
            foreach (CollapsableToolbarItem item in _items)
            {
                item.SetBounds(0, top, ClientSize.Width, item.Height);
                top += item.Height;
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            LayoutItems();
        }
    }
}

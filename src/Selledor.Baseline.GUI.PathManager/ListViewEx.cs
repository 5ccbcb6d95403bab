namespace Selledor.Baseline.GUI.PathManager
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Arguments of a click on a sub item of a ListViewEx.
    /// </summary>
    public class SubItemEventArgs : EventArgs
    {
        private ListViewItem item;
        private int subItem;

        public SubItemEventArgs(ListViewItem item, int subItem)
        {
            this.item = item;
            this.subItem = subItem;
        }

        public ListViewItem Item { get { return item; } }

        public int SubItem { get { return subItem; } }
    }

    /// <summary>
    /// Arguments raised when in-place editing of a sub item ends. DisplayText is the text the sub
    /// item shows afterwards; a handler may change it.
    /// </summary>
    public class SubItemEndEditingEventArgs : SubItemEventArgs
    {
        private string displayText;

        public SubItemEndEditingEventArgs(ListViewItem item, int subItem, string displayText)
            : base(item, subItem)
        {
            this.displayText = displayText;
        }

        public string DisplayText
        {
            get { return displayText; }
            set { displayText = value; }
        }
    }

    /// <summary>
    /// A ListView in details view whose sub items are edited in place by a control the owner
    /// hands to StartEditing.
    /// </summary>
    public class ListViewEx : ListView
    {
        private bool doubleClickActivation;
        private Control editor;
        private ListViewItem editItem;
        private int editSubItem;

        public event SubItemEventHandler SubItemClicked;
        public event SubItemEndEditingEventHandler SubItemEndEditing;

        public ListViewEx()
        {
            FullRowSelect = true;
            View = View.Details;
        }

        /// <summary>
        /// When true a double click, else a single click, raises SubItemClicked.
        /// </summary>
        public bool DoubleClickActivation
        {
            get { return doubleClickActivation; }
            set { doubleClickActivation = value; }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!doubleClickActivation && e.Button == MouseButtons.Left)
                RaiseSubItemClicked(e.Location);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (doubleClickActivation)
                RaiseSubItemClicked(PointToClient(Control.MousePosition));
        }

        private void RaiseSubItemClicked(Point pt)
        {
            ListViewHitTestInfo hit = HitTest(pt);
            if (hit.Item == null || hit.SubItem == null)
                return;
            OnSubItemClicked(new SubItemEventArgs(hit.Item, hit.Item.SubItems.IndexOf(hit.SubItem)));
        }

        protected virtual void OnSubItemClicked(SubItemEventArgs e)
        {
            if (SubItemClicked != null)
                SubItemClicked(this, e);
        }

        protected virtual void OnSubItemEndEditing(SubItemEndEditingEventArgs e)
        {
            if (SubItemEndEditing != null)
                SubItemEndEditing(this, e);
        }

        /// <summary>
        /// Shows the editor over the sub item until it loses focus, Enter accepts or Escape
        /// cancels.
        /// </summary>
        public void StartEditing(Control c, ListViewItem item, int subItem)
        {
            if (editor != null)
                EndEditing(true);
            EnsureVisible(item.Index);
            Rectangle rect = item.SubItems[subItem].Bounds;
            if (subItem == 0)
                rect.Width = Columns[0].Width;
            Point location = Parent.PointToClient(PointToScreen(rect.Location));
            c.Parent = Parent;
            c.Bounds = new Rectangle(location, new Size(rect.Width, Math.Max(rect.Height, c.Height)));
            c.BringToFront();
            c.Visible = true;
            c.Focus();

            editor = c;
            editItem = item;
            editSubItem = subItem;
            editor.Leave += new EventHandler(editor_Leave);
            editor.KeyPress += new KeyPressEventHandler(editor_KeyPress);
        }

        private void editor_Leave(object sender, EventArgs e)
        {
            EndEditing(true);
        }

        private void editor_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Return)
            {
                EndEditing(true);
                e.Handled = true;
            }
            else if (e.KeyChar == (char)Keys.Escape)
            {
                EndEditing(false);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Ends the current edit; with acceptChanges the sub item takes the handler's display
        /// text.
        /// </summary>
        public void EndEditing(bool acceptChanges)
        {
            if (editor == null)
                return;
            Control c = editor;
            editor = null;
            c.Leave -= new EventHandler(editor_Leave);
            c.KeyPress -= new KeyPressEventHandler(editor_KeyPress);

            SubItemEndEditingEventArgs e = new SubItemEndEditingEventArgs(editItem, editSubItem,
                acceptChanges ? c.Text : editItem.SubItems[editSubItem].Text);
            OnSubItemEndEditing(e);
            editItem.SubItems[editSubItem].Text = e.DisplayText;
            c.Visible = false;
            editItem = null;
        }
    }
}

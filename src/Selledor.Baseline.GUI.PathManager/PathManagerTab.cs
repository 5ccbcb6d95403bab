/*
 * Lets the user rename a tab in place: StartRenameTab lays a TextBox over the tab header in the
 * parent's controls, Enter or losing focus commits, and Escape cancels. A commit raises
 * AfterLabelEdit, whose handler can set Cancel to keep the old text, and every ending removes and
 * disposes the box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Selledor.Baseline.GUI.PathManager
{
    internal class PathManagerTabControl : TabControl
    {
        private TextBox textBoxDiagramName;
        private TabPage tabPageRenaming;

        public event PathManagerTabControlLabelEditEventHandler AfterLabelEdit;

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
        }

        private void textBoxDiagramName_Leave(object sender, EventArgs e)
        {
            if (!TabRenaming)
            {
                return;
            }

            EndRenameTab(false);
        }

        /// <summary>
        /// Only Enter and Escape, character 27, end the rename; other keys edit the text normally.
        /// </summary>
        private void textBoxDiagramName_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!TabRenaming)
            {
                return;
            }

            if (e.KeyChar == '\r')
            {
                EndRenameTab(false);
            }
            if (e.KeyChar == (char)27)
            {
                EndRenameTab(true);
            }
        }

        /// <summary>
        /// A rename already in progress is committed before the new one starts. It needs a Parent,
        /// since the box lives in the parent's control collection.
        /// </summary>
        public void StartRenameTab(TabPage tabPageRenaming)
        {
            if (TabRenaming)
            {
                EndRenameTab(false);
            }

            textBoxDiagramName = new TextBox();
            Parent.Controls.Add(textBoxDiagramName);
            textBoxDiagramName.Leave += new EventHandler(textBoxDiagramName_Leave);
            textBoxDiagramName.KeyPress +=
                new KeyPressEventHandler(textBoxDiagramName_KeyPress);

            this.tabPageRenaming = tabPageRenaming;

            Point loc;
            // GetTabRect is in this control's coordinates, so adding Location converts it to the
            // parent's coordinates where the box sits. The selected tab is nudged by one pixel in
            // each direction.
            Rectangle rect = GetTabRect(TabPages.IndexOf(tabPageRenaming));
            loc = rect.Location;
            loc.Offset(Location);

            if (tabPageRenaming == SelectedTab)
            {
                loc.Offset(1, 1);
            }

            textBoxDiagramName.Text = tabPageRenaming.Text;
            textBoxDiagramName.Location = loc;
            textBoxDiagramName.Size = GetTabRect(TabPages.IndexOf(tabPageRenaming)).Size;

            textBoxDiagramName.BringToFront();
            textBoxDiagramName.Visible = true;
            textBoxDiagramName.Focus();
        }

        protected bool TabRenaming
        {
            get { return (tabPageRenaming != null); }
        }

        /// <summary>
        /// With bCancel true the event is not raised at all, and the tab keeps its text.
        /// </summary>
        protected void EndRenameTab(bool bCancel)
        {
            if (!bCancel)
            {
                PathManagerTabControlLabelEditEventArgs evArgs =
                    new PathManagerTabControlLabelEditEventArgs(
                        tabPageRenaming, 
                        textBoxDiagramName.Text);
                OnAfterLabelEdit(evArgs);

                if (!evArgs.Cancel)
                {
                    tabPageRenaming.Text = textBoxDiagramName.Text;
                }
            }

            // Cleared before hiding and removing the box, so a Leave raised by losing focus finds
            // no rename in progress and returns instead of ending the rename twice.
            tabPageRenaming = null;
            textBoxDiagramName.Visible = false;
            Parent.Controls.Remove(textBoxDiagramName);
            textBoxDiagramName.Leave -= new EventHandler(textBoxDiagramName_Leave);
            textBoxDiagramName.KeyPress -= 
                new KeyPressEventHandler(textBoxDiagramName_KeyPress);
            textBoxDiagramName.Dispose();
            textBoxDiagramName = null;
        }

        protected virtual void OnAfterLabelEdit(
            PathManagerTabControlLabelEditEventArgs e)
        {
            if (AfterLabelEdit != null)
            {
                AfterLabelEdit(this, e);
            }
        }

    }

    /// <summary>
    /// Carries the tab and the proposed label. Cancel starts false, and a handler sets it to reject
    /// the new text.
    /// </summary>
    public class PathManagerTabControlLabelEditEventArgs : System.ComponentModel.CancelEventArgs
    {
        private TabPage tabPage;
        private string strText;

        public PathManagerTabControlLabelEditEventArgs(
            TabPage tabPage, 
            string strText) : base(false)
        {
            this.tabPage = tabPage;
            this.strText = strText;
        }

        public virtual TabPage TabPage
        {
            get { return tabPage; }
        }

        public virtual string Label
        {
            get { return strText; }
        }
    }
}

/*
 * Shows a fixed-size window listing users, one per row, with their name and account, plus OK and
 * Cancel buttons. The caller sets UserList, which rebuilds the rows and stores each User in its
 * row's Tag, then shows the form. Afterwards the caller reads SelectedUser, which turns the
 * selected row back into its User only when the form closed with OK. OK stays disabled until a row
 * is selected. Double-clicking a selected row closes the form with OK.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SelleDor.Baseline.Security.Common;

namespace Selledor.Baseline.GUI.UserSelectionDialog
{
    /// <summary>
    /// Lists the users given in UserList by name and account; SelectedUser is the one picked when
    /// the dialog is accepted, null otherwise.
    /// </summary>
    public class SingleUserSelectionDialog : Form
    {
        /// <summary>
        /// Protected, so subclasses can reach the list. Each row's Tag holds the User object that
        /// row shows.
        /// </summary>
        protected readonly ListView list = new ListView();
        private readonly Button ok = new Button();
        private IList<User> userList = new List<User>();

        public SingleUserSelectionDialog()
        {
            Text = "Select a user";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(400, 300);

            list.Name = "Users";
            list.View = View.Details;
            list.FullRowSelect = true;
            list.HideSelection = false;
            list.MultiSelect = false;
            list.Columns.Add("Name", 180);
            list.Columns.Add("Account", 190);
            list.SetBounds(12, 12, 376, 244);
            // Keeps OK in step with the selection. OK is enabled while a row is selected and
            // disabled again when the selection is cleared.
            list.SelectedIndexChanged += delegate { ok.Enabled = list.SelectedItems.Count > 0; };
            // Setting DialogResult on a modal form closes it, so a double-click acts like OK. The
            // count check ignores double-clicks that leave nothing selected.
            list.DoubleClick += delegate { if (list.SelectedItems.Count > 0) DialogResult = DialogResult.OK; };
            Controls.Add(list);

            ok.Text = "OK";
            ok.Enabled = false;
            // Clicking OK closes the form with DialogResult.OK without needing a click handler.
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(232, 266, 75, 24);
            Controls.Add(ok);
            // Enter maps to OK through AcceptButton, and Escape maps to Cancel through
            // CancelButton below.
            AcceptButton = ok;

            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(313, 266, 75, 24);
            Controls.Add(cancel);
            CancelButton = cancel;
        }

        public IList<User> UserList
        {
            get { return userList; }
            // Replaces all rows rather than appending to them. A null value throws in the foreach
            // after the list has already been cleared.
            set
            {
                userList = value;
                list.Items.Clear();
                foreach (User user in userList)
                {
                    ListViewItem item = new ListViewItem(user.Name);
                    item.SubItems.Add(user.UserName);
                    // SelectedUser casts this Tag back, so it returns the same User object the
                    // caller passed in.
                    item.Tag = user;
                    list.Items.Add(item);
                }
            }
        }

        public User SelectedUser
        {
            get
            {
                // Returns null after Cancel, after closing by any other means, or when no row is
                // selected. Before the form closes DialogResult is not OK, so this also returns
                // null.
                if (DialogResult != DialogResult.OK || list.SelectedItems.Count == 0)
                    return null;
                return (User)list.SelectedItems[0].Tag;
            }
        }
    }
}

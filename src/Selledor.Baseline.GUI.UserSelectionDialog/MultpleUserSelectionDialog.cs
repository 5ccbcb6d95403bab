using System.Collections.Generic;
using System.Windows.Forms;
using SelleDor.Baseline.Security.Common;

namespace Selledor.Baseline.GUI.UserSelectionDialog
{
    /// <summary>
    /// The user list of SingleUserSelectionDialog where several users may be picked; SelectedUsers
    /// is empty unless the dialog is accepted.
    /// </summary>
    public class MultpleUserSelectionDialog : SingleUserSelectionDialog
    {
        public MultpleUserSelectionDialog()
        {
            Text = "Select users";
            list.MultiSelect = true;
        }

        public IList<User> SelectedUsers
        {
            get
            {
                List<User> selected = new List<User>();
                if (DialogResult == DialogResult.OK)
                {
                    foreach (ListViewItem item in list.SelectedItems)
                        selected.Add((User)item.Tag);
                }
                return selected;
            }
        }
    }
}

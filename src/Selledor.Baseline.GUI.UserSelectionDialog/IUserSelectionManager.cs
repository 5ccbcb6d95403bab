/*
 * Declares operations for picking one or several users through a dialog, and for listing users
 * keyed by their security identifier.
 */
using System.Collections.Generic;
using System.Security.Principal;
using Selledor.Baseline.GUI.UserSelectionDialog;
using SelleDor.Baseline.Security.Common;

namespace Selledor.Baseline.GUI.UserSelectionDialog
{
    public interface IUserSelectionManager
    {
        User ShowSingleUserSelectionDialog();

        Dictionary<SecurityIdentifier, User> GetUserMappingList();

        IList<User> ShowMultipleUserSelectionDialog();
    }
}

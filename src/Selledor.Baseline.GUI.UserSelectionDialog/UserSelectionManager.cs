/*
 * Connects a user service to the selection dialogs in two forms. One form returns User objects and
 * a dictionary keyed by Sid. The other flattens each user to a Name:UserName:Sid string for
 * callers that handle only plain text. Every method fetches a fresh list from
 * UserService.GetBaselineUsers, so that property must be set before any call. The dialog methods
 * all follow the same order: create the dialog, assign the users, block in ShowDialog, then read
 * the selection before the using block disposes the dialog.
 */
using System.Collections.Generic;
using System.Security.Principal;
using SelleDor.Baseline.Security.Common;

namespace Selledor.Baseline.GUI.UserSelectionDialog
{
    /// <summary>
    /// A text-only counterpart of IUserSelectionManager, implemented through the shared UserString
    /// formatter.
    /// </summary>
    public interface INativeUserSelectionManager
    {
        string ShowSingleUserSelectionDialog();

        string[] GetUserMappingList();
    }

    public class UserListManager : IUserSelectionManager, INativeUserSelectionManager
    {
        /// <summary>
        /// The source of users for every operation; it is queried on each call, and results are
        /// never cached between calls.
        /// </summary>
        private IUserService userService;

        public IUserService UserService
        {
            get { return userService; }
            set { userService = value; }
        }

        #region IUserSelectionManager Implementation
        User IUserSelectionManager.ShowSingleUserSelectionDialog()
        {
            using ( SingleUserSelectionDialog dialog = new SingleUserSelectionDialog() )
            {
                dialog.UserList = userService.GetBaselineUsers();
                dialog.ShowDialog();
                // The selection is returned exactly as the dialog reports it, including null when
                // nothing was chosen, unlike the string variant, which maps that case to an empty
                // string.
                return dialog.SelectedUser;
            }
        }

        Dictionary<SecurityIdentifier, User> IUserSelectionManager.GetUserMappingList()
        {
            var users = userService.GetBaselineUsers();
            Dictionary<SecurityIdentifier, User> subscriberReferenceMapping = new Dictionary<SecurityIdentifier, User>();

            foreach ( var userTuple in users )
            {
                // The indexer is used instead of Add so that a repeated Sid overwrites the earlier
                // entry rather than throwing. For example, two users sharing one Sid leave a
                // single entry that holds the later of the two.
                subscriberReferenceMapping[userTuple.Sid] = userTuple;
            }

            return subscriberReferenceMapping;
        }
        #endregion

        #region INativeUserSelectionManager Implementation

        string INativeUserSelectionManager.ShowSingleUserSelectionDialog()
        {
            using ( SingleUserSelectionDialog dialog = new SingleUserSelectionDialog() )
            {
                dialog.UserList = userService.GetBaselineUsers();
                dialog.ShowDialog();
                // When nothing is selected the method returns an empty string, so string callers
                // always get a non-null result.
                if ( dialog.SelectedUser != null)
                {
                    User user = dialog.SelectedUser;
                    return this.UserString( user );
                }
                return "";
            }
        }

        string[] INativeUserSelectionManager.GetUserMappingList()
        {
            var users = userService.GetBaselineUsers();
            List<string> output = new List<string>();
            foreach ( var user in users )
            {
                // Every user becomes one formatted string, and the array keeps the service's
                // order.
                output.Add( this.UserString( user ) );
            }

            return output.ToArray();
        }

        #endregion

        /// <summary>
        /// Joins the three fields with colons. For example, Name "X", UserName "D\\x" and a Sid
        /// produce "X:D\\x:" followed by the Sid's S-1- string form.
        /// </summary>
        private string UserString( User user )
        {
            return string.Format( "{0}:{1}:{2}", user.Name, user.UserName, user.Sid );
        }

        /// <summary>
        /// Runs the same load, show and read sequence as the single-user dialog, returning the
        /// dialog's SelectedUsers list as it stands.
        /// </summary>
        IList<User> IUserSelectionManager.ShowMultipleUserSelectionDialog()
        {
            using (MultpleUserSelectionDialog dialog = new MultpleUserSelectionDialog())
            {
                dialog.UserList = userService.GetBaselineUsers();
                dialog.ShowDialog();
                return dialog.SelectedUsers;
            }
        }
    }
}

using System.Collections.Generic;
using System.DirectoryServices;
using System.Security.Principal;

namespace Selledor.Utils.ActiveDirectory
{
    /// <summary>
    /// Represents an object which provides the list of Active Directory group members.
    /// </summary>
    public class GroupMembersProvider : IGroupMembersProvider
    {
        private string _distinguishedName;
        private ILdapEntryProvider _ldapEntryProvider;

        /// <summary>
        /// Represents an object which provides the list of Active Directory group members.
        /// </summary>
        /// <param name="distinguishedName">The distinguished name of the active directory group to read Members for.</param>
        /// <param name="provider">an Ldap Entry provider.</param>
        public GroupMembersProvider(ILdapEntryProvider provider, string distinguishedName)
        {
            // Only the empty string is rejected here. A null DN is accepted and fails later in
            // Group.fill().
            if (string.Empty == distinguishedName) throw new System.ArgumentException("Distinguished name cannot be empty.");

            _ldapEntryProvider = provider;
            _distinguishedName = distinguishedName;
        }

        /// <summary>
        /// Returns a List of filled User objects which represent the current members of the group.
        /// </summary>
        /// <returns>A List of User objects based on the group distinguished name.</returns>
        public List<User> GetUsers()
        {
            List<User> result = new List<User>();

            Group members = new Group(_ldapEntryProvider);
            // The group is read again from the directory on every call; nothing is cached between
            // calls.
            members.fill(_distinguishedName);

            // Each member costs one more directory lookup. Any member that cannot be filled aborts
            // the whole call with an ActiveDirectoryException.
            foreach (User member in members.Members)
            {
                member.fill();
                result.Add(member);
            }

            return result;
        }

        /// <summary>
        /// A string representation of the group's distinguished name.
        /// </summary>
        public string GroupDistinguishedName
        {
            get
            {
                return _distinguishedName;
            }
            set
            {
                if (string.Empty == value) throw new System.ArgumentException("Distinguished name cannot be empty.");
                _distinguishedName = value;

                // Update has an empty body, so setting the DN changes only the stored name;
                // members are read again on the next GetUsers.
                Update();
            }
        }

        /// <summary>
        /// Determines whether a Security Identifier exists in the 
        /// list of users which represent the Active Directory group.
        /// </summary>
        /// <param name="user">the user security identifier.</param>
        /// <returns>True, if the user Sid exists in the group.</returns>
        public bool IsGroupMember(SecurityIdentifier user)
        {
            List<User> users = GetUsers();

            // The match is on the SID, which fill() has just set for every member. Only direct
            // members are checked.
            return users.Exists(groupUser => groupUser.Sid.Equals(user));
        }

        /// <summary>
        /// Retrieves the latest list of users which represent the group membership.
        /// </summary>
        public void Update()
        {
        }
    }
}

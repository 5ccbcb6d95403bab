using System.Collections.Generic;
using System.Security.Principal;

namespace Selledor.Utils.ActiveDirectory
{
    /// <summary>
    /// The members are the group's direct "member" values, each returned as a filled User.
    /// </summary>
    public interface IGroupMembersProvider
    {
        /// <summary>
        /// Returns a List of filled User objects which represent the current members of the group.
        /// </summary>
        /// <returns>A List of User objects based on the group distinguished name.</returns>
        List<User> GetUsers();

        /// <summary>
        /// A string representation of the group's distinguished name.
        /// </summary>
        string GroupDistinguishedName {get;set;}

        /// <summary>
        /// Determines whether a Security Identifier exists in the 
        /// list of users which represent the Active Directory group.
        /// </summary>
        /// <param name="user">the user security identifier.</param>
        /// <returns>True, if the user Sid exists in the group.</returns>
        bool IsGroupMember(SecurityIdentifier user);

        /// <summary>
        /// Retrieves the latest list of users which represent the group membership.
        /// </summary>
        void Update();
    }
}

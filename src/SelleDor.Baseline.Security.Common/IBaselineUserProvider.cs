/*
 * Declares user lookups by name or SecurityIdentifier, filling in a user's data, listing a named
 * group's users and testing group membership.
 */
using System.Security.Principal;
using System.Collections.Generic;
namespace SelleDor.Baseline.Security.Common
{
    public interface IBaselineUserProvider
    {
        User GetUser(string username);
        User GetUser(SecurityIdentifier sid);
        User GetUserData(User user);
        IList<User> GetUsers(string groupname);
        bool IsGroupMember(User user, string groupname);
        bool IsGroupMember(SecurityIdentifier sid, string groupname);
    }
}

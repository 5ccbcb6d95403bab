/*
 * Declares two user contracts. IUserProvider exposes the user through properties: the user, an
 * identity with its SecurityIdentifier, a filled user and a Host, plus a check for whether the
 * identity is available.
 */
using System.Security.Principal;

namespace SelleDor.Baseline.Security.Common
{
    public interface IUserProvider
    {
        User User { get; }

        User Identity { get; }
        SecurityIdentifier IdentitySid { get; }
        bool IsIdentityAvailable();

        User FilledUser { get; }
        Host UserHost { get; }
    }

    /// <summary>
    /// Mirrors IUserManager but takes User objects instead of SecurityIdentifier values and has no
    /// fill flags, with its under-user queries fixed to the current user; UserServiceProxyCache
    /// implements it by wrapping another IUserService.
    /// </summary>
    public interface IUserService
    {
        User GetServerUser();
        User GetUserData(User user);
        User GetCurrentUser();
        System.Collections.Generic.IList<User> GetActiveUsers();
        System.Collections.Generic.IList<User> GetActiveUsers(bool includesBbs);
        System.Collections.Generic.IList<User> GetActiveUsers(System.Guid projectId);
        System.Collections.Generic.IList<User> GetActiveUsers(System.Guid? projectId, bool includeBbs);
        System.Collections.Generic.IList<User> GetUsersUnderCurrentUser();
        System.Collections.Generic.IList<User> GetUsersUnderCurrentUser(bool includeBbs);
        System.Collections.Generic.IList<User> GetUsersUnderCurrentUser(System.Guid projectId);
        System.Collections.Generic.IList<User> GetUsersUnderCurrentUser(System.Guid? projectId, bool includeBbs);
        System.Collections.Generic.IList<User> GetBaselineUsers();
        System.Collections.Generic.IList<User> GetBaselineAdministrators();
        bool IsBaselineUser(User user);
        bool IsBaselineAdministrator(User user);
    }
}

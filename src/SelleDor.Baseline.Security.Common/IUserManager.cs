/*
 * Declares the user queries behind the security layer: the server and current user or principal,
 * lookup by SecurityIdentifier, and lists and tests of baseline users and administrators.
 * GetActiveUsers and GetUsersUnderUser each come as a family of overloads. The broadest form takes
 * a nullable project id, an includeBbs flag and a fill flag, and the shorter forms take a subset
 * of these.
 */
using System.Collections.Generic;
using System.Security.Principal;

namespace SelleDor.Baseline.Security.Common
{
    public interface IUserManager
    {
        User GetServerUser();
        IPrincipal GetCurrentPrincipal();
        User GetCurrentUser();
        User GetCurrentUser(bool fill);
        User GetUserFromSid(SecurityIdentifier sid);
        IList<User> GetActiveUsers(bool fill);
        IList<User> GetActiveUsers(bool includesBbs, bool fill);        
        IList<User> GetActiveUsers(System.Guid projectId, bool fill);
        /// <summary>
        /// The broadest GetActiveUsers form; the three shorter overloads each take only some of
        /// these parameters.
        /// </summary>
        IList<User> GetActiveUsers(System.Guid? projectId, bool includeBbs, bool fill);
        IList<User> GetUsersUnderUser(SecurityIdentifier userSid, bool fill);        
        IList<User> GetUsersUnderUser(SecurityIdentifier userSid, bool includeBbs, bool fill);
        IList<User> GetUsersUnderUser(SecurityIdentifier userSid, System.Guid projectId, bool fill);
        IList<User> GetUsersUnderUser(SecurityIdentifier userSid, System.Guid? projectId, bool includeBbs, bool fill);
        IList<User> GetBaselineUsers();
        IList<User> GetBaselineAdministrators();
        bool IsBaselineUser(SecurityIdentifier userSid);
        bool IsBaselineServerUser(SecurityIdentifier userSid);
        bool IsBaselineAdministrator(SecurityIdentifier userSid);
    }        
}

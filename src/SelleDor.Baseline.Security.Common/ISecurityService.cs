/*
 * Declares entity privilege operations that take User objects rather than SecurityIdentifier
 * values, and lookups for the current user. Per-entity results come back as Selledor.Utils Pair
 * values, each matching one user with one privilege.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using Selledor.Utils;

namespace SelleDor.Baseline.Security.Common
{
    public interface ISecurityService
    {
        void AddPrivilege(System.Guid entityId, User user, Privilege privilege);

        void SetPrivilege(System.Guid entityId, User user, Privilege privilege);

        void RemovePrivilege(System.Guid entityId, User user);

        Privilege GetPrivilege(System.Guid entityId, User user);

        IList<User> GetEntityUsers(System.Guid entityId);

        IList<Pair<User, Privilege>> GetEntityPrivileges(System.Guid entityId);

        Privilege GetCurrentUserPrivilege(System.Guid entityId);

        /// <summary>
        /// The interface alone does not define how this differs from GetCurrentUserPrivilege.
        /// </summary>
        Privilege GetCurrentUserEffectivePrivilege(System.Guid entityId);

        IDictionary<System.Guid, Privilege> GetCurrentUserPrivileges();
    }
}

/*
 * Declares how access rights on entities keyed by Guid are stored. An entity is registered with an
 * owner's SecurityIdentifier, and each user on it holds one Privilege that can be added, set, read
 * or removed. The mapping can be queried per entity or per user.
 */
using System.Collections.Generic;
using System.Security.Principal;

namespace SelleDor.Baseline.Security.Common
{
    public interface IAuthorizationManager
    {
        void AddEntity(System.Guid id, SecurityIdentifier owner);

        void RemoveEntity(System.Guid id);

        void AddPrivilege(System.Guid id, SecurityIdentifier user, Privilege privilege);

        void RemovePrivilege(System.Guid id, SecurityIdentifier user);

        Privilege GetPrivilege(System.Guid id, SecurityIdentifier user);

        void SetPrivilege(System.Guid id, SecurityIdentifier user, Privilege privilege);

        bool IsEntityUser(System.Guid id, SecurityIdentifier user);

        IList<SecurityIdentifier> GetEntityUsers(System.Guid id);
        
        IDictionary<SecurityIdentifier, Privilege> GetEntityPrivileges(System.Guid id);
        
        /// <summary>
        /// The per-user view of the same mapping, keyed by entity id.
        /// </summary>
        IDictionary<System.Guid, Privilege> GetUserPrivileges(SecurityIdentifier user);

        bool EntityExists(System.Guid id);
    }
}

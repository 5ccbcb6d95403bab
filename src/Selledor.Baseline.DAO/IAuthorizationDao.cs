/*
 * Declares storage for access control on Guid-identified entities: each entity is added with an
 * owner SID, and each pair of entity and user SID maps to a Privilege that can be read per entity
 * or per user.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using SelleDor.Baseline.Security.Common;

namespace Selledor.Baseline.DAO
{
	public interface IAuthorizationDao
	{
		bool EntityExists(Guid id);

		void AddEntity(Guid id, SecurityIdentifier owner);

		void RemoveEntity(Guid id);

        void AddPrivilege(Guid id, SecurityIdentifier user, Privilege privilege);

        void RemovePrivilege(Guid id, SecurityIdentifier user);

        Privilege GetPrivilege(Guid id, SecurityIdentifier user);

        void SetPrivilege(Guid id, SecurityIdentifier user, Privilege privilege);

		IList<Guid> GetEntities();

		IList<SecurityIdentifier> GetEntityUsers(Guid id);

        /// <summary>
        /// Keyed by user SID, while GetUserPrivileges is keyed by entity id.
        /// </summary>
        IDictionary<SecurityIdentifier, Privilege> GetEntityPrivileges(Guid id);

        IDictionary<Guid, Privilege> GetUserPrivileges(SecurityIdentifier user);
	}
}

/*
 * Declares how to query, take and release locks on a whole project or on one entity inside it,
 * with projects given as a Schema or a Guid and holders identified by a Windows
 * SecurityIdentifier.
 */
using Selledor.Baseline.XMLEntities;
using System;
using System.Security.Principal;

namespace Selledor.Baseline.Locking.Common
{
    public interface ILockManager
    {
        bool IsLocked(Schema project);
        bool IsLocked(Guid projectId);
        bool IsLocked(Schema project, Guid entity);
        SecurityIdentifier GetLockingUser(Schema project);
        SecurityIdentifier GetLockingUser(Schema project, Guid entity);
        SecurityIdentifier GetLockingUser(Guid projectId);
        /// <summary>
        /// Taking a lock needs a Schema, while releasing one also accepts the project's Guid.
        /// </summary>
        void Lock(Schema project, SecurityIdentifier user);
        void Lock(Schema project,Guid entity,SecurityIdentifier user);
        void Unlock(Guid project, SecurityIdentifier user);
        void Unlock(Guid project, Guid entity, SecurityIdentifier user);
        void Unlock(Schema project, SecurityIdentifier user);
        void Unlock(Schema project, Guid entity, SecurityIdentifier user);
    }
}

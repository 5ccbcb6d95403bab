/*
 * Declares a Guid-based locking contract whose holders are security-layer User objects, covering
 * project and entity locks plus a listing of locks grouped per project.
 */
using System;
using System.Collections.Generic;

namespace Selledor.Baseline.Locking.Common
{
    public interface ILockService
    {
        /// <summary>
        /// Only a project-level check is declared here; no overload takes an entity Guid.
        /// </summary>
        bool IsLocked(Guid projectId);
        SelleDor.Baseline.Security.Common.User GetLockingUser(Guid project);
        SelleDor.Baseline.Security.Common.User GetLockingUser(Guid project, Guid entity);
        void Lock(Guid project, SelleDor.Baseline.Security.Common.User user);
        void Lock(Guid project, Guid entity, SelleDor.Baseline.Security.Common.User user);
        void Unlock(Guid project, SelleDor.Baseline.Security.Common.User user);
        void Unlock(Guid project, Guid entity, SelleDor.Baseline.Security.Common.User user);
        List<ProjectLocksList> GetLocks();
    }
}

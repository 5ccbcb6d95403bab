/*
 * Holds the data shapes for reporting locks. LockInfo describes one project-wide or entity lock
 * held by a SecurityIdentifier. The serializable ProjectLocksList groups ProjectLock entries under
 * a project's id, name and creation date, and each entry names its holder as a security-layer
 * User; ILockService.GetLocks returns a list of these.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace Selledor.Baseline.Locking.Common
{
    /// <summary>
    /// As a struct it is copied on assignment, so changing a field on a copy leaves the original
    /// LockInfo untouched.
    /// </summary>
    public struct LockInfo
    {
        public Guid project;
        public Guid entity;
        /// <summary>
        /// When true, ToString reports the whole project as locked and ignores entity.
        /// </summary>
        public bool isGlobal;
        public SecurityIdentifier user;
        public DateTime lockDate;
        public string projectName;
        public DateTime projectCreationDate;
        public bool isLockPresent;

        /// <summary>
        /// Picks its wording from isGlobal, so a non-global lock prints as "Summary lock. Summary
        /// &lt;entity&gt; in project &lt;project&gt; locked by &lt;user&gt;"; user is dereferenced
        /// directly, so it must be non-null here.
        /// </summary>
        public override string ToString()
        {
            if(isGlobal)
            {
                return "Global Project lock. Proyect " + project.ToString() + " locked by " + user.ToString();
            }
            else
            {
                return "Summary lock. Summary " + entity.ToString() +" in project "+project.ToString()+" locked by "+user.ToString();
            }
        }
    }
    [Serializable]
    public class ProjectLocksList
    {
        private Guid id;
        private string name;
        private DateTime creationDate;
        /// <summary>
        /// Starts as an empty list so a new instance never exposes a null Locks, though the setter
        /// accepts any replacement.
        /// </summary>
        private List<ProjectLock> locks = new List<ProjectLock>();

        public Guid Id
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        public DateTime CreationDate
        {
            get
            {
                return creationDate;
            }

            set
            {
                creationDate = value;
            }
        }

        public List<ProjectLock> Locks
        {
            get
            {
                return locks;
            }

            set
            {
                locks = value;
            }
        }
    }

    /// <summary>
    /// Carries the same project, entity, global flag and date as LockInfo, but names the holder as
    /// a User object and is marked serializable.
    /// </summary>
    [Serializable]
    public class ProjectLock
    {
        private Guid lockEntity;
        private Guid lockProject;
        private bool isGlobal;
        private DateTime lockDate;
        private SelleDor.Baseline.Security.Common.User lockingUser;

        public Guid LockEntity
        {
            get
            {
                return lockEntity;
            }

            set
            {
                lockEntity = value;
            }
        }

        public Guid LockProject
        {
            get
            {
                return lockProject;
            }

            set
            {
                lockProject = value;
            }
        }

        public bool IsGlobal
        {
            get
            {
                return isGlobal;
            }

            set
            {
                isGlobal = value;
            }
        }

        public DateTime LockDate
        {
            get
            {
                return lockDate;
            }

            set
            {
                lockDate = value;
            }
        }

        public SelleDor.Baseline.Security.Common.User LockingUser
        {
            get
            {
                return lockingUser;
            }

            set
            {
                lockingUser = value;
            }
        }
    }
}

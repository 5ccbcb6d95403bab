/*
 * Declares storage for locks that a user SID holds on a project, or on one summary within a
 * project, and for listing them.
 */
using System;
using System.Security.Principal;
using Selledor.Baseline.Locking.Common;

namespace Selledor.Baseline.DAO
{
	public interface ILockDao
	{
		void SaveLock(Guid project, SecurityIdentifier user);

		void SaveLock(Guid project, Guid summary, SecurityIdentifier user);
		
		void RemoveLock(Guid project);

		void RemoveLock(Guid project, Guid summary);

		LockInfo[] LockLisk();
		
		LockInfo[] LockLisk(Guid project);
	}
}

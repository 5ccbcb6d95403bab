/*
 * Declares storage for per-portfolio locks, each held by a single user SID.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace Selledor.Baseline.DAO
{
	/// <summary>
	/// Pairs a portfolio id with the SID of its lock holder; Locks returns these keyed by string.
	/// </summary>
	public struct PortfolioLockInfo
	{
		public Guid portfolio;
		public SecurityIdentifier user;
	}

	public interface IPortfolioLockDao
	{
		void AddLock(Guid portfolio, SecurityIdentifier user);

		void RemoveLock(Guid portfolio, SecurityIdentifier user);

		bool IsLocked(Guid portfolio);

		bool IsLockedBy(Guid portfolio, SecurityIdentifier user);

		SecurityIdentifier GetLockOwner(Guid portfolio);

		Dictionary<string, PortfolioLockInfo> Locks();
	}
}

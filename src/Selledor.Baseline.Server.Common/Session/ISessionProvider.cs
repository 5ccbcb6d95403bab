/*
 * Declares checks for whether a session exists, by user or by id, and calls that return the
 * current session, with or without first reassigning its host.
 */
using System;
using SelleDor.Baseline.Security.Common;

namespace Selledor.Baseline.Server.Common.Session
{
    public interface ISessionProvider
    {
        bool SessionExists(User user);

        bool SessionExist(Guid id);

        ISession GetSession();
        ISession ReassignHostAndGetSession();
    }
}

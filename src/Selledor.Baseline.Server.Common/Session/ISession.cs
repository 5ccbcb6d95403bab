/*
 * Defines the session model. ISession exposes the session's owner, host, status and time-to-live,
 * along with commit and rollback calls and typed component lookup. ISessionInternal adds access
 * tracking, a host setter, TTL registration and component registration. ISessionComponent
 * describes the disposable units registered into a session, each with its own owner, host, Commit,
 * Rollback and main interface.
 */
using System;
using SelleDor.Baseline.Security.Common;

namespace Selledor.Baseline.Server.Common.Session
{
    [Serializable]
    public enum SessionStatus
    {
        /// <summary>
        /// This value is zero, so a default-initialized SessionStatus reads as N_A.
        /// </summary>
        N_A  = 0x00,
        Active = 0x01,
        Suspended   = 0x02,
        Disposed  = 0x03
    }

    public interface ISession
    {
        Guid Id { get; }

        User Owner { get; }

        SessionStatus Status { get; }

        Host UserHost { get; }

        TimeSpan Ttl { get; }

        void Commit();

        void Rollback();

        void CommitAndClose();

        void RollbackAndClose();

        void KeepAlive();

        T GetComponent<T>();

        object GetComponent(Type componentType);
    }

    public interface ISessionInternal:ISession, IDisposable
    {
        DateTime LastAccess { get; set; }

        TimeSpan LastAccessPeriod { get; }

        void RegisterAccess();

        void RenewComponentsLifeTime();

        void SetUserHost(Host newHost);

        void RegisterComponent(ISessionComponent component);

        void RegisterTtl(TimeSpan ttl);
    }

    public interface ISessionComponent:IDisposable
    {
        User Owner { get; set;}

        Host UserHost { get; set; }

        void Initialize();

        void Commit();

        void Rollback();

        /// <summary>
        /// Returns a Type, the same kind of argument that ISession.GetComponent(Type) accepts.
        /// </summary>
        Type GetMainInterface();
    }
}

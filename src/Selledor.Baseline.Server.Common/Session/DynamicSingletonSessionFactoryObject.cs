using System;
using Spring.Objects.Factory;

namespace Selledor.Baseline.Server.Common.Session
{
    /// <summary>
    /// Hands out one session for the whole process: the first GetObject asks the session provider
    /// for it, later ones give the same session until ForgetSession drops it.
    /// </summary>
    public class DynamicSingletonSessionFactoryObject : IFactoryObject
    {
        private static readonly object sessionLock = new object();
        private static ISession session;

        private ISessionProvider sessionProvider;

        public ISessionProvider SessionProvider
        {
            get { return sessionProvider; }
            set { sessionProvider = value; }
        }

        public object GetObject()
        {
            lock (sessionLock)
            {
                if (session == null)
                    session = sessionProvider.GetSession();
                return session;
            }
        }

        public static void ForgetSession()
        {
            lock (sessionLock)
            {
                session = null;
            }
        }

        public bool IsSingleton
        {
            get { return true; }
        }

        public Type ObjectType
        {
            get { return typeof(ISession); }
        }
    }
}

/*
 * Supplies the identity of whoever made the current call, read from log4net's ThreadContext
 * properties of the executing thread. A call flagged as local under
 * LocalInvocationMarkerAroundAdvice.IS_LOCAL_INVOCATION resolves to the Windows user running this
 * process. Otherwise the SID stored under THREAD_CONTEXT_PROPERTY_NAME stands for the remote
 * caller. Whatever sets those properties must therefore do so on the same thread before these
 * members are read.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Security.Principal;

using Selledor.Utils.ActiveDirectory;
using SelleDor.Baseline.Security.Common;
using User = SelleDor.Baseline.Security.Common.User;

using log4net;

namespace Selledor.Utils.AOP
{
	public class RemoteClientUserProvider : IUserProvider
	{
        /// <summary>
        /// The name of the keyname in the request header hash table used to store the requesdting user SID (Security Identifier).
        /// </summary>
        public static readonly string REQUEST_HEADER_PROPERTY_NAME = "__logged_user_sid__";
        /// <summary>
        /// The ThreadContext key under which the remote caller's SecurityIdentifier is expected.
        /// </summary>
        public static readonly string THREAD_CONTEXT_PROPERTY_NAME = "Selledor.Utils.Aop.RemoteClientIdentity";

        private ILdapEntryProvider entryProvider;
        
        #region Properties

        public ILdapEntryProvider EntryProvider
        {
            get { return this.entryProvider; }
            set { this.entryProvider = value; }
        }
         
        #endregion

        
        #region IUserProvider Members

        public SecurityIdentifier IdentitySid
        {
            get 
			{
                // The local flag takes precedence over any stored remote SID, so a local call
                // always reports the process user.
                if (ThreadContext.Properties[LocalInvocationMarkerAroundAdvice.IS_LOCAL_INVOCATION] != null
                    && (bool)ThreadContext.Properties[LocalInvocationMarkerAroundAdvice.IS_LOCAL_INVOCATION])
                {
                    return WindowsIdentity.GetCurrent().User;
					
				}
                // Without the local flag, this is the stored value cast to SecurityIdentifier,
                // which is null when nothing was stored.
                return (SecurityIdentifier)ThreadContext.Properties[THREAD_CONTEXT_PROPERTY_NAME];
            }
        }

        public User User
        {
            get { return Identity; }
        }

        public User Identity
        {
            get
            {
                if (ThreadContext.Properties[LocalInvocationMarkerAroundAdvice.IS_LOCAL_INVOCATION] != null 
                    && (bool)ThreadContext.Properties[LocalInvocationMarkerAroundAdvice.IS_LOCAL_INVOCATION])
                {
                    return new User(WindowsIdentity.GetCurrent().User);

                }
                else if (IsIdentityAvailable())
                {
                    // Only reached when the local flag is not set, so IdentitySid here returns the
                    // stored remote SID.
                    return new User(IdentitySid);
                }
                else
                {
                    // With no identity at all, the anonymous Windows account is returned rather
                    // than null, so callers always get a User.
                    return new User(WindowsIdentity.GetAnonymous().User);
                }
            }
        }

        public bool IsIdentityAvailable()
        {
            try
            {
                return ThreadContext.Properties[THREAD_CONTEXT_PROPERTY_NAME] != null 
                    || 
                    (ThreadContext.Properties[LocalInvocationMarkerAroundAdvice.IS_LOCAL_INVOCATION] != null
                    && (bool)ThreadContext.Properties[LocalInvocationMarkerAroundAdvice.IS_LOCAL_INVOCATION]);
            }
            catch
            {
                return false;
            }
        }

        public User FilledUser
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public Host UserHost
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }
        #endregion
    }
}

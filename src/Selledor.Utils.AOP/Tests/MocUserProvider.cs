/*
 * Test IUserProvider that answers every identity query from a single User built from the SID of
 * the account running the process. IsIdentityAvailable just reports the IsSetted flag, which
 * starts false, so a test controls availability directly.
 */
using System;
using System.Security.Principal;

using SelleDor.Baseline.Security.Common;

namespace Selledor.Utils.AOP.Tests
{
	public class MocUserProvider : IUserProvider
	{
        /// <summary>
        /// WindowsIdentity.GetCurrent is called when the object is constructed, so the default SID
        /// is that of the process account.
        /// </summary>
        User defaultIdentity = new User(WindowsIdentity.GetCurrent().User);
        private bool isSetted;
		public bool IsSetted
		{
			get{ return isSetted;}
			set{ isSetted = value;}
		}

		public User DefaultIdentity
		{
			get{ return this.defaultIdentity;}
			set{ this.defaultIdentity = value;}
		}
        public SecurityIdentifier DefaultSid
        {
            get { return this.defaultIdentity.Sid; }
            // The setter changes the Sid of the shared User, so User, Identity and IdentitySid all
            // return the new value afterwards.
            set { this.defaultIdentity.Sid = value; }
        }

        public User User
        {
            get { return this.defaultIdentity; }
        }

        public User Identity
        {
            get { return this.defaultIdentity; }
        }

		public bool IsIdentityAvailable()
		{            
			return IsSetted;
		}

        public SecurityIdentifier IdentitySid
        {
            get { return this.defaultIdentity.Sid; }
        }

        public User FilledUser
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public Host UserHost
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }
	}
}

/*
 * Supplies the user identity from a fixed table of names mapped to SIDs rather than from the
 * caller. Users is filled first, then CurrentUser picks one entry, and User, Identity and
 * IdentitySid look that entry up on every read.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;

using Selledor.Utils.ActiveDirectory;
using SelleDor.Baseline.Security.Common;
using User = SelleDor.Baseline.Security.Common.User;

namespace Selledor.Utils.AOP
{
	public class PropertyUserProvider : IUserProvider
	{
		private string currentUser;
		private Dictionary<string, SecurityIdentifier> users;
        private ILdapEntryProvider entryProvider;

		public PropertyUserProvider()
		{
			this.users = new Dictionary<string, SecurityIdentifier>();
		}

		#region IUserProvider Members

		public string CurrentUser
		{
			get{ return this.currentUser;}
			set{ 
				// Names missing from Users are rejected, and ContainsKey throws on a null name, so
				// CurrentUser can only be set once Users holds that name.
				if(!users.ContainsKey(value)){
					throw new Exception("Unkown user.");
				}
				this.currentUser = value;
			}
		}
		
		public Dictionary<string, SecurityIdentifier> Users
		{
			get{ return users;}
			// Replacing the table does not recheck currentUser, so a name missing from the new
			// table makes the lookups below throw KeyNotFoundException.
			set{ users = value;}
		}

        public ILdapEntryProvider EntryProvider
        {
            get { return this.entryProvider; }
            set { this.entryProvider = value; }
        }

        public User User
        {
            get { return new User(users[this.currentUser]); }
        }

		public User Identity
		{
			get
			{ 
				return new User(users[this.currentUser]);
			}
		}

        public SecurityIdentifier IdentitySid
        {
            get { return users[currentUser]; }
        }

		public  bool IsIdentityAvailable()
		{
			// Until CurrentUser is set, the lookups above would index with a null key and throw,
			// so this is the check to make first.
			return null != currentUser;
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

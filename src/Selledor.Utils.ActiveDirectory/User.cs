using System;
using System.DirectoryServices;
using System.Collections.Generic;
using System.Security.Principal;

namespace Selledor.Utils.ActiveDirectory
{
    /// <summary>
    /// Represents an entry in the LDAP server for a User object.
    /// </summary>
    public class User
    {
        private string distinguishedName;

        /// <summary>
        /// The user's distinguished name.  NULL if the object is created without a
        /// distinguished name.
        /// </summary>
        public string DistinguishedName
        {
            get { return distinguishedName; }
        }

        /// <summary>
        /// The common name (CN) of the user, taken from the distinguished name
        /// </summary>
        public string Cn
        {
            get
            {
                // Only the first RDN is kept: "CN=Ann Lee,OU=Staff,DC=x" gives "CN=Ann Lee", then
                // the text after the first '=' gives "Ann Lee". Throws if no DN is set, and an
                // escaped comma inside the CN cuts the name short.
                string cnStr = distinguishedName.Split(new string[] { "," }, 2, System.StringSplitOptions.RemoveEmptyEntries)[0];
                string name = cnStr.Split(new string[] {"="}, 2, System.StringSplitOptions.RemoveEmptyEntries)[1];
                return name;
            }
        }

        /// <summary>
        /// The login name (sAMAccountName) of the user in the active directory domain
        /// </summary>
        public string LoginName
        {
            get { return loginName; }
            set { loginName = value; }
        }
        private string loginName;

        /// <summary>
        /// The long name of the user in the active directory domain
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private string name;

        /// <summary>
        /// The email of the user in the active directory domain
        /// </summary>
        public string Email
        {
            get { return email; }
            set { email = value; }
        }
        private string email;

        /// <summary>
        /// The path to the users home directory on the server
        /// </summary>
        public string HomeDirectory
        {
            get { return homeDirectory; }
            set { homeDirectory = value; }
        }
        private string homeDirectory;

        /// <summary>
        /// The network drive letter that will mount the user's home folder when loggin in
        /// </summary>
        public string HomeDrive
        {
            get { return homeDrive; }
            set { homeDrive = value; }
        }
        private string homeDrive;

        /// <summary>
        /// The User Principal Name (UPN) is an Internet-style logon name for a user based 
        /// on the Internet standard RFC 822. The UPN is shorter than the distinguished 
        /// name and easier to remember. By convention, the UPN maps to the user e-mail name.
        /// </summary>
        public string Principal
        {
            get { return principal; }
            set { principal = value; }   
        }
        private string principal;

        /// <summary>
        /// The user's 128-bit globally unique identifier on the LDAP server.
        /// </summary>
        /// <remarks>
        /// The user's GUID can be specified when instantiating a User object.
        /// Also, the GUID can be refreshed or reset using the fill method, 
        /// passing in the GUID.
        /// </remarks>
        public Guid? Guid
        {
            get { return guid; }
            set { guid = value; }
        }
        private Guid? guid;

        /// <summary>
        /// The Security Identifier (SID) of the user in the active directory domain
        /// </summary>
        public SecurityIdentifier Sid
        {
            get { return sid; }
            set { sid = value; }
        }
        private SecurityIdentifier sid;

        /// <summary>
        /// A collection of the Active Directory groups that the user belongs to.
        /// </summary>
        public List<Group> Groups
        {
            get { return groups; }
        }
        private List<Group> groups;

        private ILdapEntryProvider entryProvider;

        /// <summary>
        /// Indicates whether or not the User object has been populated with LDAP entry information.
        /// </summary>
        public bool Filled
        {
            get { return filled; }
        }
        private bool filled;

        public User(ILdapEntryProvider provider)
        {
            entryProvider = provider;
        }

        public User(ILdapEntryProvider provider, String dn)
            : this(provider)
        {
            // Only the first three characters are checked, case-insensitively, so "CN=" and "cn="
            // both pass. A DN shorter than three characters throws ArgumentOutOfRangeException
            // instead, and a null DN throws NullReferenceException.
            if (!dn.Substring(0, 3).ToLower().Equals("cn=")) 
                throw new System.ArgumentException("The DN appears to by invalid");

            distinguishedName = dn;
        }

        public User(ILdapEntryProvider provider, System.Guid guid)
            : this(provider)
        {
            this.guid = guid;
        }

        public User(ILdapEntryProvider provider, System.Security.Principal.SecurityIdentifier sid)
            : this(provider)
        {
            this.sid = sid;
        }

        /// <summary>
        /// Either value may be null; fill() searches by the principal name first and uses the login
        /// name only when the principal is null.
        /// </summary>
        public User(ILdapEntryProvider provider, string sAMAccountName, string userPrincipalName)
            : this(provider)
        {
            loginName = sAMAccountName;
            principal = userPrincipalName;
        }

        /// <summary>
        /// Fills in the user's properties from the given LDAP entry.
        /// </summary>
        /// <param name="de">a Directory entry object</param>
        public void fill(DirectoryEntry de)
        {
            // Each attribute missing from the entry comes back as null. A multi-valued attribute
            // would make the string cast throw.
            distinguishedName = (String)de.Properties["distinguishedName"].Value;
            loginName = (String)de.Properties["sAMAccountName"].Value;
            name = (String)de.Properties["name"].Value;
            homeDirectory = (String)de.Properties["homeDirectory"].Value;
            homeDrive = (String)de.Properties["homeDrive"].Value;
            principal = (String)de.Properties["userPrincipalName"].Value;
            // Only the mail read is guarded, so an error here leaves email unchanged instead of
            // aborting the fill.
            try
            {
                email = (String)de.Properties["mail"].Value;
            }
            catch { };
            guid = de.Guid;
            // The SID is read from its binary form starting at offset 0. An entry without
            // objectSid makes this constructor throw.
            sid = new SecurityIdentifier((byte[])de.Properties["objectSid"].Value, 0);
            
            // The group list is rebuilt on every fill, so a refill drops groups the user has since
            // left. The groups are created by DN only and stay unfilled until each one is filled.
            groups = new List<Group>();
            foreach (String group in de.Properties["memberOf"])
            {
                groups.Add(new Group(entryProvider, group));
            }

            // Filled is set only once every property has been read; an exception earlier leaves it
            // at its previous value.
            filled = true;
        }

        /// <summary>
        /// Fills in the user's properties from the LDAP entry found by the distinguished name,
        /// SID, GUID, principal name or login name, whichever is set first.  The user needs
        /// to be filled after instanciation in order to access the rest of the properties.
        /// </summary>
        /// <exception cref="ActiveDirectoryException">
        /// Thrown when there is no user information provided.
        /// </exception>
        public void fill()
        {
            try
            {
                DirectoryEntry de;

                // The lookup order is DN, SID, GUID, principal, then login name. The first
                // non-null key wins, so fill(sid) and fill(guid) clear the higher-priority keys
                // before searching.
                if (distinguishedName != null)
                    de = entryProvider.GetEntry(distinguishedName);
                else if (sid != null)
                {
                    string filter = "(&(objectClass=user)(objectSid={0}))";
                    // Binary attributes are matched in the filter as escaped bytes, for example
                    // "\01\05\00...", built by Tools.quote.
                    Byte[] bytes = new Byte[sid.BinaryLength];
                    sid.GetBinaryForm(bytes, 0);
                    // Every search is rooted at "CN=Users" under the default naming context, so
                    // users elsewhere in the directory are not found this way.
                    de = entryProvider.SearchOne("CN=Users", String.Format(filter, Tools.quote(bytes)));
                }
                else if (guid != null)
                {
                    string filter = "(&(objectClass=user)(objectGUID={0}))";
                    de = entryProvider.SearchOne("CN=Users", String.Format(filter, Tools.quote(guid.Value.ToByteArray())));
                }
                else if (principal != null)
                {
                    string filter = "(&(objectClass=user)(userPrincipalName={0}))";
                    de = entryProvider.SearchOne("CN=Users", String.Format(filter, Tools.escape(principal)));
                }
                else if (loginName != null)
                {
                    string filter = "(&(objectClass=user)(sAMAccountName={0}))";
                    de = entryProvider.SearchOne("CN=Users", String.Format(filter, Tools.escape(loginName)));
                }
                else
                    throw new Exception("The user object must contains some information.");

                fill(de);
                // The entry is closed only after fill has read everything from it. If fill throws,
                // Close is skipped.
                de.Close();
            }
            catch (Exception ex)
            {
                // Every failure, including "no key set" and "not found", becomes an
                // ActiveDirectoryException carrying only the message; the original stack and inner
                // exception are lost.
                throw new ActiveDirectoryException(ex.Message);
            }
        }

        /// <summary>
        /// Overload of the fill method which takes a SecurityIdentifier as the search property
        /// on LDAP servers.
        /// </summary>
        /// <param name="sid">The desired user's sid.</param>
        public void fill(System.Security.Principal.SecurityIdentifier sid)
        {
            // The DN is cleared because it takes precedence over the SID in fill(). A GUID set
            // earlier is left as it is, but the SID is checked before it.
            distinguishedName = null;
            this.sid = sid;
            fill();
        }

        ///<summary>
        ///Overload of the fill method which takes a guid as the search property
        ///on LDAP servers.
        ///</summary>
        ///<param name="guid">The desired guid</param>
        public void fill(Guid guid)
        {
            distinguishedName = null;
            sid = null;
            this.guid = guid;
            fill();
        }

        /// <summary>
        /// Replaces the provider used for this lookup and for the groups created during the fill.
        /// </summary>
        public void fill(ILdapEntryProvider provider)
        {
            entryProvider = provider;
            fill();
        }

        public override bool Equals(object obj)
        {
            User other = obj as User;

            if (other == null) return false;

            // Identity is the GUID alone. Two unfilled users without a GUID compare equal, since
            // both hold a null Guid?.
            return guid.Equals(other.guid);
        }

        public override int GetHashCode()
        {
            return guid.GetHashCode();
        }
    }
}

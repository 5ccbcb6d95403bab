using System;
using System.DirectoryServices;
using System.Collections.Generic;
using System.Security.Principal;

namespace Selledor.Utils.ActiveDirectory
{
    /// <summary>
    /// Represents an entry in the LDAP server for a Group object.
    /// </summary>
    public class Group
    {
        private string distinguishedName;

        /// <summary>
        /// The group's distinguished name.  NULL if the object is created without a
        /// distinguished name.
        /// </summary>
        public string DistinguishedName
        {
            get { return distinguishedName; }
        }

        /// <summary>
        /// The full name of the group on the LDAP server.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private string name;

        /// <summary>
        /// The group's 128-bit globally unique identifier on the LDAP server.
        /// </summary>
        /// <remarks>
        /// The group's GUID can be specified when instantiating a Group object.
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
        /// The Security Identifier (SID) of the Group in the active directory domain.
        /// </summary>
        /// <remarks>
        /// The group's SID can be specified when instantiating a Group object.
        /// Also, the SID can be refreshed or reset using the fill method, 
        /// passing in the SID.
        /// </remarks>
        public SecurityIdentifier Sid
        {
            get { return sid; }
            set { sid = value; }
        }
        private SecurityIdentifier sid;

        /// <summary>
        /// The login name of the Group in the active directory domain.
        /// </summary>
        private string loginName;

        /// <summary>
        /// The list of users that are members of the group.
        /// </summary>
        public List<User> Members
        {
            get { return members; }    
        }
        private List<User> members;

        private ILdapEntryProvider entryProvider;

        /// <summary>
        /// Indicates whether or not the Group object has been populated with LDAP entry information.
        /// </summary>
        public bool Filled
        {
            get { return filled; }
        }
        private bool filled;

        public Group(ILdapEntryProvider provider)
        {
            entryProvider = provider;
        }

        public Group(ILdapEntryProvider provider, String dn)
            : this(provider)
        {
            // Same prefix rule as User: a DN must start with "cn=" in any case, be at least three
            // characters long and not be null.
            if (!dn.Substring(0, 3).ToLower().Equals("cn="))
                throw new System.ArgumentException("The DN appears to by invalid");

            distinguishedName = dn;
        }

        public Group(ILdapEntryProvider provider, System.Guid guid)
            : this(provider)
        {
            this.guid = guid;
        }

        public Group(ILdapEntryProvider provider, System.Security.Principal.SecurityIdentifier sid)
            : this(provider)
        {
            this.sid = sid;
        }

        /// <summary>
        /// The name is used as a search key before the login name, and it matches the directory
        /// "name" attribute, not sAMAccountName.
        /// </summary>
        public Group(ILdapEntryProvider provider, string name, string loginName)
            : this(provider)
        {
            this.name = name;
            this.loginName = loginName;
        }

        /// <summary>
        /// Overload of the fill method which takes a distinguished name as the search property
        /// on LDAP servers.
        /// </summary>
        /// <param name="distinguishedName">The desired path on the LDAP server.</param>
        public void fill(string distinguishedName)
        {
            // Setting the DN makes it the first key tried by fill(), whatever SID or GUID was set
            // earlier.
            this.distinguishedName = distinguishedName;
            fill();
        }

        /// <summary>
        /// Fills in the group's properties from the given LDAP entry.
        /// </summary>
        /// <param name="de">a Directory entry object</param>
        public void fill(DirectoryEntry de)
        {
            distinguishedName = (String)de.Properties["distinguishedName"].Value;
            name = (String)de.Properties["name"].Value;
            guid = de.Guid;
            // The binary objectSid is required; an entry without one makes this constructor throw.
            sid = new SecurityIdentifier((byte[])de.Properties["objectSid"].Value, 0);
            loginName = (String)de.Properties["sAMAccountName"].Value;

            members = new List<User>();
            // Every "member" value is taken as a User DN, so nested groups and other objects show
            // up as User instances too. Each one's DN must start with "cn=" or the User
            // constructor throws.
            foreach (String group in de.Properties["member"])
            {
                members.Add(new User(entryProvider, group));
            }

            filled = true;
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
        /// Overload of the fill method which takes a SecurityIdentifier as the search property
        /// on LDAP servers.
        /// </summary>
        /// <param name="sid">The desired group's sid.</param>
        public void fill(System.Security.Principal.SecurityIdentifier sid)
        {
            distinguishedName = null;
            this.sid = sid;
            fill();
        }

        /// <summary>
        /// Fills in the group's properties from the LDAP entry found by the distinguished name,
        /// SID, GUID, name or login name, whichever is set first.  The group needs to be filled
        /// after instanciation in order to access the rest of the properties.
        /// </summary>
        /// <exception cref="ActiveDirectoryException">
        /// Thrown when there is no group information provided.
        /// </exception>
        public void fill()
        {
            try
            {
                DirectoryEntry de;

                // The lookup order is DN, SID, GUID, name, then login name. As with User, every
                // search is restricted to "CN=Users".
                if (distinguishedName != null)
                    de = entryProvider.GetEntry(distinguishedName);
                else if (sid != null)
                {
                    string filter = "(&(objectClass=group)(objectSid={0}))";
                    Byte[] bytes = new Byte[sid.BinaryLength];
                    sid.GetBinaryForm(bytes, 0);
                    de = entryProvider.SearchOne("CN=Users", String.Format(filter, Tools.quote(bytes)));
                }
                else if (guid != null)
                {
                    string filter = "(&(objectClass=group)(objectGUID={0}))";
                    de = entryProvider.SearchOne("CN=Users", String.Format(filter, Tools.quote(guid.Value.ToByteArray())));
                }
                else if (name != null)
                {
                    string filter = "(&(objectClass=group)(name={0}))";
                    de = entryProvider.SearchOne("CN=Users", String.Format(filter, Tools.escape(name)));
                }
                else if (loginName != null)
                {
                    string filter = "(&(objectClass=group)(sAMAccountName={0}))";
                    de = entryProvider.SearchOne("CN=Users", String.Format(filter, Tools.escape(loginName)));
                }
                else
                    throw new Exception("The user object must contains some information.");

                fill(de);
                de.Close();
            }
            catch (Exception ex)
            {
                // Every failure is wrapped with only its message, as in User.fill().
                throw new ActiveDirectoryException(ex.Message);
            }
        }

        public void fill(ILdapEntryProvider provider)
        {
            entryProvider = provider;
            fill();
        }

        public override bool Equals(object obj)
        {
            Group other = obj as Group;

            if (other == null) return false;

            // Equality uses only the GUID; unfilled groups without a GUID are all equal.
            return guid.Equals(other.guid);
        }

        public override int GetHashCode()
        {
            return guid.GetHashCode();
        }
    }
}

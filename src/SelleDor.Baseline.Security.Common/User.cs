/*
 * Holds a Windows account's details keyed by its security identifier. Equality, hashing and both
 * comparison operators look only at the SID, so two users with the same SID but different names
 * compare equal. Loaded and Authenticated can only be switched on from inside this assembly.
 * Custom serialization writes every field as a string or boolean and rebuilds the SID and the
 * optional Guid from strings on read.
 */
using System;
using System.Text;
using System.Runtime.Serialization;
using System.Security.Principal;

namespace SelleDor.Baseline.Security.Common
{
    /// <summary>
    /// The user of SecCenter. Encapsulates properties of a user.
    /// </summary>
    [Serializable]
    public class User : ISerializable
    {
        /// <summary>
        /// The one field that equality and hashing rest on; the parameterless constructor leaves it
        /// unset.
        /// </summary>
        private SecurityIdentifier sid;
        private Guid? guid = null;
        private string userName = null;
        private string name = null;
        private string principalName = null;
        private string email = null;
        private bool loaded = false;
        private bool authenticated = false;

        public SecurityIdentifier Sid
        {
            get { return sid; }
            set { sid = value; }
        }

        public Guid? Guid
        {
            get { return guid; }
            set { guid = value; }
        }

        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string PrincipalName
        {
            get { return principalName; }
            set { principalName = value; }
        }
        public string Email
        {
            get { return email; }
            set { email = value; }
        }

        public bool Loaded
        {
            get { return loaded; }
        }
        public bool Authenticated
        {
            get { return authenticated; }
        }

        public User()
        {
        }
        /// <summary>
        /// The string is parsed by SecurityIdentifier and must be in the standard "S-1-..." form.
        /// </summary>
        public User(string sidString)
        {
            this.sid = new SecurityIdentifier(sidString);
        }
        public User(SecurityIdentifier sid)
        {
            this.sid = sid;
        }

        /// <summary>
        /// These flags can only be set, never cleared, and only by code in the same assembly.
        /// </summary>
        internal void SetLoaded()
        {
            loaded = true;
        }
        internal void SetAuthenticated()
        {
            authenticated = true;
        }

        #region serialization
        public User(SerializationInfo info, StreamingContext context)
        {
            // An empty string stands for a missing Guid, matching what GetObjectData writes when
            // guid is null.
            string tempGuidString = info.GetString("guid");
            if (!tempGuidString.Equals(string.Empty))
                guid = new Guid(tempGuidString);

            userName = info.GetString("userName");
            name = info.GetString("name");
            principalName = info.GetString("principalname");
            email = info.GetString("email");
            // Each key must match the one written in GetObjectData exactly, including the
            // lowercase "principalname".
            sid = new SecurityIdentifier(info.GetString("sid"));
            loaded = info.GetBoolean("loaded");
            authenticated = info.GetBoolean("authenticated");
        }
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            string tempGuidString = string.Empty;
            if (guid != null)
                tempGuidString = guid.Value.ToString();

            info.AddValue("guid", tempGuidString);
            info.AddValue("userName", userName);
            info.AddValue("name", name);
            info.AddValue("principalname", principalName);
            info.AddValue("email", email);
            info.AddValue("sid", sid.ToString());
            info.AddValue("loaded", loaded);
            info.AddValue("authenticated", authenticated);
        }
        #endregion serialization

        #region comparison
        public override bool Equals(object obj)
        {
            // Passing a bare SecurityIdentifier compares it straight with this user's sid, so a
            // user can equal a SID object.
            if (obj is SecurityIdentifier) return sid.Equals(obj);
            // SecurityIdentifier overloads ==, so this compares SID values rather than references.
            return ((obj is User) && (sid == ((User)obj).sid));
        }
        public override int GetHashCode()
        {
            return sid.GetHashCode();
        }
        /// <summary>
        /// The right operand is typed object so that user == sid also works through Equals; a null
        /// left side equals only null.
        /// </summary>
        public static bool operator ==(User a, object b)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, null))
            {
                return b == null;
            }
            return a.Equals(b);
        }
        public static bool operator !=(User a, object b)
        {
            return !(a == b);
        }
        #endregion comparison

        public static User Current
        {
            get
            {
                // Each read builds a new User from the current Windows identity with only the SID
                // filled in.
                return new User(WindowsIdentity.GetCurrent().User);
            }
        }

        /// <summary>
        /// Returns a string that represents the user.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // With name "Test User" and userName "tuser" this gives "Test User (tuser)"; with only
            // userName it gives "tuser (S-1-...)"; otherwise just the SID.
            if (userName != null && name != null)
                return String.Format("{0} ({1})", name, userName);
            
            if (userName != null)
                return String.Format("{0} ({1})", userName, sid);

            return String.Format("{0}", sid);
        }
    }
}

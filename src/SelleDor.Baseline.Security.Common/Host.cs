using System;
using System.Net;

namespace SelleDor.Baseline.Security.Common
{
    /// <summary>
    /// Class that encapslates the ip address and name of a host within the domain.
    /// </summary>
    [Serializable]
    public class Host
    {
        private IPAddress _ip;  // the IP address of the client
        private string _name;   // the client name

        /// <summary>
        /// Create a new host
        /// </summary>
        /// <param name="ip">The host's ip address.</param>
        public Host(IPAddress ip)
        {
            this._ip = ip;
        }

        /// <summary>
        /// Gets the Ip address of the host.
        /// </summary>
        public IPAddress IP
        {
            get
            {
                return this._ip;
            }
        }

        /// <summary>
        /// Get and sets the name of the host.
        /// </summary>
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        /// <summary>
        /// Two hosts are equal when their IP addresses match. The name is ignored, and a subclass
        /// instance never equals a base instance because the exact runtime types must match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            
            return this._ip.Equals(((Host)obj)._ip);
        }

        /// <summary>
        /// Hashes the IP alone so it stays consistent with Equals. A null IP would throw here and
        /// in Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return this._ip.GetHashCode();
        }

        public override string ToString()
        {
            return this._ip.ToString();
        }

        /// <summary>
        /// Casting to object for the null checks keeps them from re-entering this operator.
        /// </summary>
        public static bool operator ==(Host a, Host b)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            return a.Equals(b);
        }

        public static bool operator !=(Host a, Host b)
        {
            return !(a == b);
        }
    }
}

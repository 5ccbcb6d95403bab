using System;

namespace SelleDor.Utils.Remoting
{
    /// <summary>
    /// Remoting channel schemes a Baseline server is reached by; the names are the URL schemes.
    /// </summary>
    public enum Protocols
    {
        http,
        tcp
    }

    /// <summary>
    /// Where a Baseline server listens. Port and Application are empty when the URL has none.
    /// </summary>
    [Serializable]
    public class BaselineServer
    {
        private Protocols protocol = Protocols.http;
        private string host = string.Empty;
        private string port = string.Empty;
        private string application = string.Empty;

        public Protocols Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }

        public string Host
        {
            get { return host; }
            set { host = value; }
        }

        public string Port
        {
            get { return port; }
            set { port = value; }
        }

        public string Application
        {
            get { return application; }
            set { application = value; }
        }

        /// <summary>
        /// protocol://host[:port][/application], the base that service names are appended to.
        /// </summary>
        public string Url
        {
            get
            {
                string url = protocol + "://" + host;
                if (!string.IsNullOrEmpty(port))
                    url += ":" + port;
                if (!string.IsNullOrEmpty(application))
                    url += "/" + application;
                return url;
            }
        }
    }
}

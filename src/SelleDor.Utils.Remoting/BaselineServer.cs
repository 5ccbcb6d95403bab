using System;
using System.Net.Sockets;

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
    /// How a client signs in to a Baseline server: with a Baseline user and password, as the
    /// Windows user, or to an Express server, which asks for neither.
    /// </summary>
    public enum AuthenticationTypes
    {
        BaselineSecurity,
        Integrated,
        Express
    }

    public enum ConnectionStatus
    {
        Disconnected,
        Connected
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
        private AuthenticationTypes authenticationType = AuthenticationTypes.BaselineSecurity;
        private string userName = string.Empty;
        private string password = string.Empty;
        private ConnectionStatus connectionStatus = ConnectionStatus.Disconnected;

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
            get { return UrlOf(protocol.ToString(), host, port, application); }
        }

        internal static string UrlOf(string protocol, string host, string port, string application)
        {
            string url = protocol + "://" + host;
            if (!string.IsNullOrEmpty(port))
                url += ":" + port;
            if (!string.IsNullOrEmpty(application))
                url += "/" + application;
            return url;
        }

        public AuthenticationTypes AuthenticationType
        {
            get { return authenticationType; }
            set { authenticationType = value; }
        }

        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        /// <summary>
        /// Empty while no password is kept for the server.
        /// </summary>
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        public ConnectionStatus ConnectionStatus
        {
            get { return connectionStatus; }
        }

        /// <summary>
        /// Checks that the server answers at its host and port (80 for http when none is given)
        /// and sets ConnectionStatus; a failure is not thrown.
        /// </summary>
        public void Connect()
        {
            int portNumber;
            if (!int.TryParse(port, out portNumber))
                portNumber = protocol == Protocols.http ? 80 : 0;
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(host, portNumber);
                }
                connectionStatus = ConnectionStatus.Connected;
            }
            catch (Exception)
            {
                connectionStatus = ConnectionStatus.Disconnected;
            }
        }
    }
}

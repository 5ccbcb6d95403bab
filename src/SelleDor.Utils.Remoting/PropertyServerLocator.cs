/*
 * Describes a server address as four independent strings, each set through its own property with
 * no checks. Url is not stored: every read builds it again from the current parts through
 * BaselineServer.UrlOf, so it always reflects the latest values.
 */
namespace SelleDor.Utils.Remoting
{
    /// <summary>
    /// A server locator whose pieces are set one by one.
    /// </summary>
    public class PropertyServerLocator : IServerLocator
    {
        private string protocol;
        private string host;
        private string port;
        private string application;

        public string Protocol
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
        /// protocol://host[:port][/application].
        /// </summary>
        public string Url
        {
            get { return BaselineServer.UrlOf(protocol, host, port, application); }
        }
    }
}

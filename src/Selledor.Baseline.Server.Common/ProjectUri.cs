/*
 * Parses a project URI once into its protocol, server, port, application and project parts and two
 * query flags, and keeps them read-only. Service addresses are built by putting the server parts
 * back into a base URL and adding a service name. ToString rebuilds the project URI the same way.
 * AreTheSameServer parses the other URI and compares only the server parts, leaving out the
 * project and the flags.
 */
using System;

namespace Selledor.Baseline.Server.Common
{
    /// <summary>
    /// Names a project on a Baseline server:
    /// protocol://server[:port][/application]/projectId[?IntegratedSecurity=true|?Express=true].
    /// The services of that server are reached at protocol://server[:port][/application]/service.
    /// </summary>
    public class ProjectUri
    {
        private readonly string protocol;
        private readonly string server;
        private readonly int port;
        private readonly string application;
        private readonly string project;
        private readonly bool integratedSecurity;
        private readonly bool isForExpressServer;

        public ProjectUri(string uri)
        {
            // Text that System.Uri cannot parse, a relative URI included, throws here, so no
            // partly built ProjectUri is ever made.
            Uri parsed = new Uri(uri);
            protocol = parsed.Scheme;
            server = parsed.Host;
            port = parsed.IsDefaultPort || parsed.Port < 0 ? 0 : parsed.Port;

            // Example: /app/sub/42/ trims to app/sub/42, so the project is 42 and the application
            // is app/sub. With one segment, last is -1, so the whole path is the project and the
            // application is null.
            string path = parsed.AbsolutePath.Trim('/');
            int last = path.LastIndexOf('/');
            project = Uri.UnescapeDataString(path.Substring(last + 1));
            application = last < 0 ? null : Uri.UnescapeDataString(path.Substring(0, last));

            // An empty query splits into one empty option, which matches neither flag. Each option
            // must match in full, in any case, and any other option is ignored.
            foreach (string option in parsed.Query.TrimStart('?').Split('&'))
            {
                if (option.Equals("IntegratedSecurity=true", StringComparison.OrdinalIgnoreCase))
                    integratedSecurity = true;
                else if (option.Equals("Express=true", StringComparison.OrdinalIgnoreCase))
                    isForExpressServer = true;
            }
        }

        public string Protocol
        {
            get { return protocol; }
        }

        public string Server
        {
            get { return server; }
        }

        /// <summary>
        /// 0 when the URI gives no port.
        /// </summary>
        public int Port
        {
            get { return port; }
        }

        /// <summary>
        /// null when the URI gives no application.
        /// </summary>
        public string Application
        {
            get { return application; }
        }

        /// <summary>
        /// The project id, as written in the URI.
        /// </summary>
        public string Project
        {
            get { return project; }
        }

        public bool IntegratedSecurity
        {
            get { return integratedSecurity; }
        }

        public bool IsForExpressServer
        {
            get { return isForExpressServer; }
        }

        private string ServerUrl
        {
            get
            {
                // A port is written only when nonzero and an application only when non-null, which
                // is how the constructor records that they are absent.
                string url = protocol + "://" + server;
                if (port != 0)
                    url += ":" + port;
                if (application != null)
                    url += "/" + application;
                return url;
            }
        }

        public string GetServiceUrl(string serviceName)
        {
            return ServerUrl + "/" + serviceName;
        }

        /// <summary>
        /// Whether the other URI names a project on the same server: same protocol, server (in any
        /// case), port and application.
        /// </summary>
        public bool AreTheSameServer(string uri)
        {
            ProjectUri other = new ProjectUri(uri);
            // The application is compared with case, unlike the server.
            return protocol == other.protocol
                && string.Equals(server, other.server, StringComparison.OrdinalIgnoreCase)
                && port == other.port
                && application == other.application;
        }

        public override string ToString()
        {
            string uri = ServerUrl + "/" + project;
            // When both flags are set, only IntegratedSecurity is written, so parsing the result
            // loses the Express flag.
            if (integratedSecurity)
                uri += "?IntegratedSecurity=true";
            else if (isForExpressServer)
                uri += "?Express=true";
            return uri;
        }
    }
}

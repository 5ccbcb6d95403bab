/*
 * Presents the server held in ServerProvider through the IServerLocator properties, reading
 * ServerProvider.Server afresh on each access, so a later reassignment changes what every property
 * returns and a null server makes any read throw.
 */
using System;

namespace SelleDor.Utils.Remoting
{
    class ServerProviderServerLocator : IServerLocator
    {
        public string Protocol
        {
            get
            {
                // Gives the Protocols member name matching the value, or null when no member has
                // that value.
                return Enum.GetName(typeof(Protocols), ServerProvider.Server.Protocol);
            }
        }

        public string Host
        {
            get
            {
                return ServerProvider.Server.Host;
            }
        }

        public string Port
        {
            get
            {
                return ServerProvider.Server.Port;
            }
        }

        public string Application
        {
            get
            {
                return ServerProvider.Server.Application;
            }
        }

        public string Url
        {
            get
            {
                return ServerProvider.Server.Url;
            }
        }
    }
}

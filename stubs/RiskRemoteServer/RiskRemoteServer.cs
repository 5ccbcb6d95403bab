// Stand-in for the absent risk server: it serves the engine's own SimulationControllerFactoryImpl
// over .NET remoting (HTTP) at /RiskRemoteService, the address the remote risk client asks for.
// The factory itself is not a MarshalByRefObject, so, as the original exporter did, it is handed
// on through a remotable object that forwards each call.
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using Selledor.Baseline.Risk;

namespace RiskRemoteServer
{
    public class RiskRemoteServer
    {
        public const string ServiceName = "RiskRemoteService";

        /// <summary>
        /// Serves the factory on the given port of this machine and gives the channel, so that it
        /// can be stopped.
        /// </summary>
        public static HttpChannel Start(int port)
        {
            HttpChannel channel = new HttpChannel(port);
            ChannelServices.RegisterChannel(channel, false);
            RemotingServices.Marshal(new ExportedFactory(new SimulationControllerFactoryImpl()), ServiceName, typeof(SimulationControllerFactory));
            return channel;
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 7080;
            Start(port);
            Console.WriteLine("Serving http://localhost:{0}/{1}; press Enter to stop.", port, ServiceName);
            Console.ReadLine();
        }

        private class ExportedFactory : MarshalByRefObject, SimulationControllerFactory
        {
            private readonly SimulationControllerFactory target;

            public ExportedFactory(SimulationControllerFactory target)
            {
                this.target = target;
            }

            public SimulationController NewMontecarloSimulationController()
            {
                return target.NewMontecarloSimulationController();
            }

            public SimulationController NewLichtenbergSimulationController()
            {
                return target.NewLichtenbergSimulationController();
            }

            public override object InitializeLifetimeService()
            {
                return null;
            }
        }
    }
}

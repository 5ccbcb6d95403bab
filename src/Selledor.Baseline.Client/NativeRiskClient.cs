/*
 * Exposes a simulation controller for risk analysis to native callers: a subclass supplies the
 * controller factory, either a remoting proxy to a risk service or a local implementation.
 * CreateSimulator must run first, since every other call goes through the controller it sets.
 * GetResult keeps the last result so a poll with no new data still returns something.
 * ReleaseSimulator clears the controller until the next CreateSimulator.
 */
using System;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml.XPath;
using Selledor.Baseline.Portfolio;
using Selledor.Util;
using log4net;
using Selledor.Baseline.Risk;
using Spring.Remoting;
using Selledor.Baseline.Configuration;

namespace Selledor.Baseline.Client
{
    public abstract class NativeRiskClient : INativeRiskClient
    {
        /// <summary>
        /// Controller built by the latest CreateSimulator; null before it and after
        /// ReleaseSimulator.
        /// </summary>
        protected NativeSimulationController currentController;
        protected SimulationControllerFactory controllerFactory;

        /// <summary>
        /// Most recent non-null result, replayed by GetResult while no newer one exists.
        /// </summary>
        protected string lastResult;

		private static readonly log4net.ILog logger = log4net.LogManager.GetLogger (
		   typeof (NativeRiskClient) );



        #region INativeRiskClient Members

        /// <summary>
        /// Only an exact empty string skips the configuration step; any other value is passed to
        /// the new controller.
        /// </summary>
        public void CreateSimulator (string project, SimulationType type, string config)
		{
			CreateSimulator (project, type);
			if (config != string.Empty)
			{
				this.currentController.SetConfiguration (config);
			}
		}

        /// <summary>
        /// Only Montecarlo and Lichtenberg build a controller; any other type keeps the previous
        /// controller, which then gets the new target.
        /// </summary>
        public void CreateSimulator(string project, SimulationType type)
        {
            switch (type)
            {
                case SimulationType.Montecarlo:
                    this.currentController = (NativeSimulationController)this.controllerFactory.NewMontecarloSimulationController();
                    break;
                case SimulationType.Lichtenberg:
                    this.currentController = (NativeSimulationController)this.controllerFactory.NewLichtenbergSimulationController();
                    break;
            }
            this.currentController.SetTarget(project);
        }

        public void SetProject(string project)
        {
            this.currentController.SetTarget(project);
        }

        public void SetConfiguration(string configuration)
        {
            this.currentController.SetConfiguration(configuration);
        }

        public void StartTimeSimulation()
        {
            this.currentController.StartTimeSimulation();
        }

        public void StartCostSimulation()
        {
            this.currentController.StartCostSimulation();
        }

        public void StartCashflowSimulation()
        {
            currentController.StartCashflowSimulation();
        }

        /// <summary>
        /// A null result means nothing new yet: the cached result is returned with finished="true"
        /// rewritten to finished="false", so a caller polling before completion never treats an old
        /// snapshot as final. With no cached result it returns an empty string.
        /// </summary>
        public string GetResult()
        {
            string result = null;
            try
            {
                result = currentController.GetResult();
                if (result == null)
                {
                    if (lastResult == null)
                    {
                        return string.Empty;
                    }
                    return this.lastResult.Replace("finished=\"true\"", "finished=\"false\"");
                }
                else
                {
                    lastResult = result;
                    return result;
                }
            }
            catch (Exception e)
            {
                logger.Error("An error has ocurred executing GetResult(): "+e.Message + "\r\n" + e.StackTrace);
                throw;
            }
        }

        public void AbortSimulation()
        {
            this.currentController.StopSimulation();
        }

        public void ReleaseSimulator()
        {
            this.currentController = null;
        }

        public bool NewResultAvailable()
        {
            try
            {
                return currentController.NewResultAvailable();
            }
            catch (Exception e)
            {
                logger.Error("An error has ocurred executing NewResultAvailable(): " + e.Message + "\r\n" + e.StackTrace);
                throw;
            }
        }

        #endregion

        protected IConfiguration config = new HashmapConfiguration();
    }
	
	public class NativeRemoteRiskClient : NativeRiskClient
	{
		public NativeRemoteRiskClient () : base ()
		{
			config ["Remoting.ServerProtocol"] = "http";
			config ["Remoting.ServerLocation"] = "localhost";
			config ["Remoting.ServerPort"] = "7080";

			// Puebo el objeto con la referencia al server.
			SaoFactoryObject factory = new SaoFactoryObject ();
			factory.ServiceInterface = typeof (SimulationControllerFactory);
			factory.ServiceUrl = config.StringValue ("Remoting.ServerProtocol")
				+ "://" 
				+ config.StringValue ("Remoting.ServerLocation")
				+ ":"
				+ config.LongValue ("Remoting.ServerPort")
				+ "/RiskRemoteService";

			this.controllerFactory = (SimulationControllerFactory)factory.GetObject ();
		}
	}
	
	public class NativeLocalRiskClient : NativeRiskClient
	{
		public NativeLocalRiskClient () : base ()
		{
			this.controllerFactory = new SimulationControllerFactoryImpl ();
		}
	}
}

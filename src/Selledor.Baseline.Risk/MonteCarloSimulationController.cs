using Selledor.Baseline.Parsers.XMLExport;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.Config;
using Selledor.Baseline.Risk.Result;
using Selledor.Baseline.XMLEntities;
using Project = Selledor.Baseline.ProjectModel.Project;
using MetaEntity = Selledor.Baseline.ProjectModel.MetaEntity;
using Selledor.Util;
using Selledor.Utils.Time;
using log4net;
using System.Threading;
using schema = Selledor.Baseline.XMLEntities;

namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// Monte Carlo Simulation Controller to be remoted and used by Primavera.
    /// 
    /// It is possible to use this class locally via direct object creation and method calls.
    /// However, to anable simulation interruption this class provides some helper methods.Each 
    /// helper creates a thread, which is responsible to call the real method, What can allow 
    /// the thread interruption.
    /// </summary>
    public class MontecarloSimulationController : System.MarshalByRefObject, ManagedSimulationController, NativeSimulationController, SimulationController
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(MontecarloSimulationController));
        //Reference for project that is to be simulated.
        private Project targetProject;

        // Selected simulation infromation
        private RiskConfig config;

        // reference for the thread that is currently running the simulation
        private Thread currentThread;

        //Stores the simulation results
        private ResultBag resultBag;

        //Stores the very monte carlo simulator
        private MonteCarloRiskSimulator simulator;

        //Stores the last exception if an exception happens inside of the current thread.
        private SimulationException lastException;

        //Constructor
        public MontecarloSimulationController()
        {
            logger.Debug("New MontecarloSimulationController created.");
            simulator = new MonteCarloRiskSimulator();
            config = DefaultConfiguration();
        }


        /// <summary>
        /// Helper method that creates a thread to run the time simulation.
        /// </summary>
        private void PrepareAndStartThread(ThreadStart threadDelegate)
        {
            // Locking keeps two start calls from both passing the IsAlive check; the result bag is
            // replaced before the thread starts, so polling never sees the previous run's results.
            lock (this)
            {
                if ((currentThread != null) && currentThread.IsAlive)
                {
                    throw new SimulationException("There is a simulation running. A single Simulation Controller can't run more than une simulation simultaneously");
                }
                lastException = null;
                resultBag = new SingleResultBag();
                simulator.ResultBag = resultBag;
                currentThread = new Thread(threadDelegate);
                currentThread.Start();
            }

        }

        /// <summary>
        /// Starts either a time simulation
        /// </summary>
        public void StartTimeSimulation()
        {
            // Exceptions are caught inside the thread and stored in lastException, so they reach
            // the caller through the next poll instead of terminating the process.
            PrepareAndStartThread(delegate
            {
                try
                {
                    logger.Info(string.Format("Starting time risk simulation with {0} iterations over the project {1} ({2}).", config.time_simulation.iterations, targetProject.Name, targetProject.Id));
                    simulator.PerformTimeRiskSimulation(targetProject, config);
                    logger.Info("Simulation finised.");
                }
                catch (ThreadAbortException)
                {
                    logger.Debug("Simulation aborted.");
                }
                catch (System.Exception exception)
                {
                    // Only the message and stack trace are kept, not the original exception
                    // object.
                    lastException = new SimulationException("The simulator thrown an unexpected exception: \"" + exception.Message + "\" in " + exception.StackTrace ); ;
                    logger.Warn("The simulation thrown an exception", exception);
                }
            });
        }



        /// <summary>
        /// Starts adCost simulation.
        /// </summary>
        public void StartCostSimulation()
        {
            PrepareAndStartThread(delegate
            {
                try
                {
                    logger.Info(string.Format("Starting time cost simulation with {0} iterations over the project {1} ({2}).", config.cost_simulation.iterations, targetProject.Name, targetProject.Id));
                    simulator.PerformCostRiskSimulation(targetProject, config);
                    logger.Info("Simulation finised.");
                }
                catch (ThreadAbortException)
                {
                    logger.Debug("Simulation aborted.");
                }
                catch (System.Exception exception)
                {
                    lastException = new SimulationException("The simulator thrown an unexpected exception: \"" + exception.Message + "\" in " + exception.StackTrace);
                    logger.Warn("The simulation thrown an exception", exception);
                }
            });
        }

        /// <summary>
        /// Starts cashflow simulation
        /// </summary>
        public void StartCashflowSimulation()
        {
            PrepareAndStartThread(delegate
            {
                try
                {
                    logger.Info(string.Format("Starting cashflow risk simulation with {0} iterations over the project {1} ({2}).", config.cashflow_simulation.iterations, targetProject.Name, targetProject.Id));
                    simulator.PerformCashflowRiskSimulation(targetProject, config);
                    logger.Debug("Simulation finised.");
                }
                catch (ThreadAbortException)
                {
                    logger.Info("Simulation aborted.");
                }
                catch (System.Exception exception)
                {
                    lastException = new SimulationException("The simulator thrown an unexpected exception: \"" + exception.Message + "\" in " + exception.StackTrace);
                    logger.Warn("The simulation thrown an exception", exception);
                }
            });
        }

        /// <summary>
        /// Stops the current simulation.
        /// </summary>
        public void StopSimulation()
        {
            // Abort sends ThreadAbortException to the worker, which the delegates catch. This
            // method then spins until the thread has fully ended, so the caller can start a new
            // run immediately afterwards.
            logger.Info("Simulation abort request received.");
            if (currentThread != null && currentThread.IsAlive)
            {
                currentThread.Abort();
                while (currentThread.IsAlive)
                {
                    Thread.Sleep(5);
                }
            }
        }

        /// <summary>
        /// Verifies if there's a new result available.
        /// </summary>
        public bool NewResultAvailable()
        {
            // A stored worker failure is rethrown on every poll until a new simulation starts and
            // clears it.
            if (lastException != null)
            {
                throw lastException;
            }

            return (resultBag != null) && resultBag.NewResultAvailable;            
        }


        /// <summary>
        /// Sets the current project to be simulated.
        /// </summary>
        public void SetTarget(MetaEntity target)
        {
            // The cast throws InvalidCastException when the target is not a Project.
            targetProject = (Project)target;
        }

        /// <summary>
        /// Sets the simulation configuration.
        /// </summary>
        public void SetConfiguration(RiskConfig config)
        {
            this.config = config;
        }

        /// <summary>
        /// Gets the current simulation consolidated result, will return null if there is not any result yet.
        /// </summary>
        public ResultCollection GetResult()
        {
            if (lastException != null)
            {
                throw lastException;
            }

            if (resultBag != null)
            {
                return resultBag.GetConsolidatedResult();
            }

            return null;
        }

        /// <summary>
        /// Sets the current project to be simulated, received as xml data
        /// </summary>
        void NativeSimulationController.SetTarget(string target)
        {
            // The XML is deserialized into the schema model, which is then converted into a
            // Project with interval-based working calendars.
            PortfolioDeserializer deserializer = new PortfolioDeserializer(new IntervalBasedWorkingCalendar(), new IntervalBasedWorkingCalendarFactory());
            //Convert the string to a schema object
            schema.Schema schemaTarget = Util.Serialization.DeserializeFromString<schema.Schema>(target);
            targetProject = deserializer.Deserialize(schemaTarget).Project;
        }

        /// <summary>
        /// Sets the simulation configuration, sent in xml format.
        /// </summary>
        void NativeSimulationController.SetConfiguration(string config)
        {
            RiskConfig riskConfig = Util.Serialization.DeserializeFromString<RiskConfig>(config);
            this.config = riskConfig;
        }

        /// <summary>
        /// Gets the current simulation consolidated result (in XML format), will return null if there is not any result yet.
        /// </summary>
        string NativeSimulationController.GetResult()
        {
            if (lastException != null)
            {
                throw lastException;
            }

            // Returns null both when no run has started and when the bag has no consolidated
            // result yet.
            if (resultBag != null)
            {
                ResultCollection result = resultBag.GetConsolidatedResult();
                if (result != null)
                {
                    return Util.Serialization.SerializeToString<ResultCollection>(result);
                }
                return null;
            }

            return null;
        }

        /// <summary>
        /// Parameter settings for remoting sponsoring process.
        /// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.Infrastructure)]
        public override object InitializeLifetimeService()
        {
            // The lease only lasts one minute and is renewed for one minute on each call, so a
            // remote client has to keep calling at least once a minute or the controller is
            // collected; with a zero sponsorship timeout, sponsors are not waited for.
            System.Runtime.Remoting.Lifetime.ILease lease = (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();
            if (lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial)
            {
                lease.InitialLeaseTime = System.TimeSpan.FromMinutes(1);
                lease.RenewOnCallTime = System.TimeSpan.FromMinutes(1);
                lease.SponsorshipTimeout = System.TimeSpan.FromMinutes(0);
            }
            return lease;
        }

        /// <summary>
        /// Creates a standard configuration
        /// </summary>
        private RiskConfig DefaultConfiguration()
        {
            // Defaults are 5000 iterations for every simulation type; time snapshots every 500
            // iterations, while cost and cashflow snapshot every 1000.
            RiskConfig config = new RiskConfig();

            config.time_simulation = new TimeSimulation();
            config.time_simulation.iterations = 5000;
            config.time_simulation.partial_iterations = 500;
            config.time_simulation.paretto_size = 10;
            config.time_simulation.discard_external_risk = false;
            config.time_simulation.base_config = new SimulationConfig();
            config.time_simulation.base_config.cashflow_function = true;
            config.time_simulation.base_config.entity_pareto = true;
            config.time_simulation.base_config.path_pareto = true;
            config.time_simulation.base_config.percentiles = true;
            config.time_simulation.base_config.critical_path_pareto = true;
            config.time_simulation.base_config.critical_task_pareto = true;
            config.time_simulation.base_config.histogram = true;

            config.cost_simulation = new CostSimulation();
            config.cost_simulation.iterations = 5000;
            config.cost_simulation.partial_iterations = 1000;
            config.cost_simulation.paretto_size = 10;
            config.cost_simulation.discard_external_risk = false;
            config.cost_simulation.base_config = new SimulationConfig();
            config.cost_simulation.base_config.cashflow_function = true;
            config.cost_simulation.base_config.entity_pareto = true;
            config.cost_simulation.base_config.path_pareto = true;
            config.cost_simulation.base_config.percentiles = true;
            config.cost_simulation.base_config.histogram = true;
            config.cost_simulation.base_config.critical_path_pareto = true;
            config.cost_simulation.base_config.critical_task_pareto = true;

            config.cashflow_simulation = new CashflowSimulation();
            config.cashflow_simulation.iterations = 5000;
            config.cashflow_simulation.partial_iterations = 1000;
            config.cashflow_simulation.paretto_size = 10;
            config.cashflow_simulation.discard_external_risk = false;
            config.cashflow_simulation.base_config = new SimulationConfig();
            config.cashflow_simulation.base_config = new SimulationConfig();
            config.cashflow_simulation.base_config.cashflow_function = true;
            config.cashflow_simulation.base_config.entity_pareto = true;
            config.cashflow_simulation.base_config.path_pareto = true;
            config.cashflow_simulation.base_config.percentiles = true;
            config.cashflow_simulation.base_config.critical_path_pareto = true;
            config.cashflow_simulation.base_config.critical_task_pareto = true;
            config.cashflow_simulation.base_config.histogram = true;

            return config;
        }
     }
}

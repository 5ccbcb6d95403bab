/*
 * Exposes LichtenbergRiskSimulator through simulation-controller interfaces, running each
 * simulation on a background thread and reporting progress through polling. A caller sets a target
 * and a configuration, either as objects or as serialized strings through the native interface,
 * starts one of three simulations, then polls NewResultAvailable and GetResult. Exceptions caught
 * on the worker thread are stored in lastException and rethrown by the polling methods until the
 * next start. One controller runs one simulation at a time; StopSimulation aborts the worker and
 * waits for it. Deriving from MarshalByRefObject lets callers in another application domain use it
 * by reference.
 */
using System;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.Config;
using Selledor.Baseline.Risk.Result;
using Selledor.Baseline.Parsers.XMLExport;
using Selledor.Util;
using System.Threading;
using Selledor.Utils.Time;
using log4net;
using Selledor.Baseline.XMLEntities;
using Project = Selledor.Baseline.ProjectModel.Project;
using MetaEntity = Selledor.Baseline.ProjectModel.MetaEntity;

using Selledor.Baseline.Tracking.Common;



namespace Selledor.Baseline.Risk
{
    public class LichtenbergSimulationController : MarshalByRefObject,ManagedSimulationController,NativeSimulationController,SimulationController
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(LichtenbergSimulationController));

        /// <summary>
        /// Set by either SetTarget; if it is still null when a run starts, the worker's first log
        /// call throws, and the general catch records that as lastException.
        /// </summary>
        Project targetProject;
        
        RiskConfig config;
        
        /// <summary>
        /// Replaced by a new SingleResultBag on every start, so results from an earlier run are
        /// never mixed in.
        /// </summary>
        ResultBag resultBag;

        LichtenbergRiskSimulator simulator;

        /// <summary>
        /// Written by the worker thread and read by the polling methods; cleared at each start.
        /// </summary>
        SimulationException lastException;

        Thread currentThread;

        /// <summary>
        /// A default configuration is installed so a simulation can start without SetConfiguration.
        /// </summary>
        public LichtenbergSimulationController()
        {
            logger.Debug("New LichtenbergSimulationController created.");
            simulator = new LichtenbergRiskSimulator();
            config = DefaultConfiguration();
        }

        // Common behaviour for starting a simulation in a new thread
        private void PrepareAndStartThread(ThreadStart threadDelegate)
        {

            // Checking for a live thread and starting the new one happen under one lock, so two
            // concurrent starts cannot both pass the check.
            lock (this)
            {
                if (currentThread != null && currentThread.IsAlive)
                {
                    throw new SimulationException("There is a simulation running. A single Simulation Controller can't run more than une simulation simultaneously");
                }

                lastException = null;
                resultBag = new SingleResultBag();
                // The simulator writes into the same bag instance that GetResult and
                // NewResultAvailable read.
                simulator.ResultBag = resultBag;
                currentThread = new Thread(threadDelegate);
                currentThread.Start();
            }
        }

        

        // Set the target project, the simulator does not write in it
        public void SetTarget(MetaEntity target)
        {
            // The cast throws InvalidCastException when the entity is not a Project.
            targetProject = (Project)target;
            
        }

        // set the Simulationconfiuration as it is
        public void SetConfiguration(RiskConfig config)
        {
            this.config = config;
        }

        // The most recente result available
        public Selledor.Baseline.Risk.Result.ResultCollection GetResult()
        {
            // A recorded failure takes precedence over any partial result.
            if (lastException != null)
                throw lastException;

            if (resultBag != null)
            {
                // While a run is in progress this returns whatever the bag has consolidated so
                // far.
                return resultBag.GetConsolidatedResult();
            }
            return null;
        }

        // for every simulation we compute the result in a thread
        // and return inmediatly

        // Start the Time Simulation based on the current configuration over the target Project
        public void StartTimeSimulation()
        {
            // No exception leaves the worker thread; each one is logged and, except for an abort,
            // turned into lastException for the pollers.
            PrepareAndStartThread(delegate()
            {
                try
                {
                    logger.Info(String.Format("Starting time risk simulation with over the project {0} ({1}).", targetProject.Name, targetProject.Id));
                    simulator.PerformTimeRiskSimulation(targetProject, config);
                    logger.Info("Simulation finised.");

                }
                catch (ModelException e)
                {
                    logger.Warn("There is some compatibility problem with the project model:" + e.Message, e);

                    // A ModelException is kept as the inner exception, so its details stay
                    // reachable from the SimulationException.
                    lastException = new SimulationException(
                        "There is some compatibility problem with the project model:", e);
                }
                catch (ThreadAbortException e)
                {
                    // lastException stays null on an abort, and the runtime raises
                    // ThreadAbortException again at the end of this catch block.
                    logger.Debug("Simulation aborted.");
                }
                catch (Exception e)
                {
                    // Other exceptions are folded into message text together with their stack
                    // trace instead of being kept as the inner exception.
                    lastException = new SimulationException("The simulator thrown an unexpected exception: \"" + e.Message + "\" in " + e.StackTrace);
                    logger.Warn("The simulation thrown an exception", e);
                }
            });
        }

        // Start the Cost Simulation based on the current configuration over the target Project
        public void StartCostSimulation()
        {
            // Same thread, logging and error-capture pattern as the time simulation, running the
            // cost chain instead.
            PrepareAndStartThread(delegate()
            {
                try
                {
                    logger.Info(String.Format("Starting cost risk simulation with over the project {0} ({1}).", targetProject.Name, targetProject.Id));
                    simulator.PerformCostRiskSimulation((Project)targetProject, config);
                    logger.Info("Simulation finised.");
                }
                catch (ModelException e)
                {
                    logger.Warn("There is some compatibility problem with the project model:"+e.Message,e);

                    lastException= new SimulationException(
                        "There is some compatibility problem with the project model:",e);
                }
                catch (ThreadAbortException e)
                {
                    logger.Debug("Simulation aborted.");
                }
                catch (Exception e)
                {
                    lastException = new SimulationException("The simulator thrown an unexpected exception: \"" + e.Message + "\" in " + e.StackTrace);
                    logger.Warn("The simulation thrown an exception", e);
                }
            });
        }

        // Start the CashFlow Simulation based on the current configuration over the target Project
        public void StartCashflowSimulation()
        {
            // Same pattern again, running the cashflow chain.
            PrepareAndStartThread(delegate()
            {
                try
                {
                    logger.Info(String.Format("Starting cashflow risk simulation with over the project {0} ({1}).", targetProject.Name, targetProject.Id));
                    simulator.PerformCashflowRiskSimulation((Project)targetProject, config);
                    logger.Info("Simulation finised.");
                }
                catch (ModelException e)
                {
                    logger.Warn("There is some compatibility problem with the project model:" + e.Message, e);

                    lastException = new SimulationException(
                        "There is some compatibility problem with the project model:", e);
                }
                catch (ThreadAbortException e)
                {
                    logger.Debug("Simulation aborted.");
                }
                catch (Exception e)
                {
                    lastException = new SimulationException("The simulator thrown an unexpected exception: \"" + e.Message + "\" in " + e.StackTrace);
                    logger.Warn("The simulation thrown an exception", e);
                }
            });
        }

        // Aborts the running simulation and waits until it finished, it may take some time. If there are no simulations running it should have no effects
        public void StopSimulation()
        {
            logger.Info("Simulation abort request received.");
            
            // Runs without the start lock; after Abort it polls every 5 ms with no timeout until
            // the thread ends.
            if (currentThread != null && currentThread.IsAlive)
            {
                currentThread.Abort();
                while (currentThread.IsAlive)
                {
                    Thread.Sleep(5);
                }
            }
        }
       
        // true if there is a new result
        public Boolean NewResultAvailable()
        {
            if (lastException != null)
                throw lastException;

            // False before the first start, because resultBag is still null.
            return resultBag !=null && resultBag.NewResultAvailable;
        }

        // Native methods bellow work with serialized content

        void NativeSimulationController.SetTarget(String target)
        {
            // The portfolio is rebuilt with interval-based working calendars, and only its Project
            // is kept as the target.
            WorkingCalendarFactory calendarFactory = new IntervalBasedWorkingCalendarFactory();
            WorkingCalendar calendar = new IntervalBasedWorkingCalendar();
            PortfolioDeserializer deserializer = new PortfolioDeserializer(calendar, calendarFactory);

            Schema schema = Util.Serialization.DeserializeFromString<Schema>(target);

            targetProject = deserializer.Deserialize(schema).Project;
        }

        void NativeSimulationController.SetConfiguration(String config)
        {
            // The string is deserialized into a RiskConfig and stored through the object overload.
            this.SetConfiguration(Util.Serialization.DeserializeFromString<RiskConfig>(config));
        }

        String NativeSimulationController.GetResult()
        {
            // Same precedence as the object overload, but the result is serialized to a string; it
            // returns null when there is no bag or nothing consolidated yet.
            if (lastException !=null)
                throw lastException;
            if (resultBag != null)
            {
                ResultCollection result = resultBag.GetConsolidatedResult();
                if (result != null)
                {
                    return Util.Serialization.SerializeToString<ResultCollection>(result);        
                }
                else
                    return null;
            }
            return null;
        }


        /// <summary>
        /// Every section gets a Pareto size of 10, keeps external risks and turns on its Pareto and
        /// cashflow flags; only the time section also enables variance_pareto, and fields not set
        /// here keep their defaults.
        /// </summary>
        private RiskConfig DefaultConfiguration()
        {
            RiskConfig config = new RiskConfig();

            config.time_simulation = new TimeSimulation();
            config.time_simulation.paretto_size = 10;
            config.time_simulation.discard_external_risk = false;
            config.time_simulation.base_config = new SimulationConfig();
            config.time_simulation.base_config.cashflow_function = true;
            config.time_simulation.base_config.entity_pareto = true;
            config.time_simulation.base_config.path_pareto = true;
            config.time_simulation.base_config.variance_pareto = true;

            config.cost_simulation = new CostSimulation();
            config.cost_simulation.paretto_size = 10;
            config.cost_simulation.discard_external_risk = false;
            config.cost_simulation.base_config = new SimulationConfig();
            config.cost_simulation.base_config.cashflow_function = true;
            config.cost_simulation.base_config.entity_pareto = true;
            config.cost_simulation.base_config.path_pareto = true;

            config.cashflow_simulation = new CashflowSimulation();
            config.cashflow_simulation.paretto_size = 10;
            config.cashflow_simulation.discard_external_risk = false;
            config.cashflow_simulation.base_config=new SimulationConfig();
            config.cashflow_simulation.base_config = new SimulationConfig();
            config.cashflow_simulation.base_config.cashflow_function = true;
            config.cashflow_simulation.base_config.entity_pareto = true ;
            config.cashflow_simulation.base_config.path_pareto = true;
            

            return config;
        }

    
    }
}

using Selledor.Baseline.Repository;
using Selledor.Baseline.Risk.Config;
using Selledor.Baseline.Risk.Result;
using Selledor.Baseline.Parsers;
using Selledor.Baseline.Portfolio;
using Selledor.Baseline.ProjectModel;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selledor.Baseline.Risk.RiskCache
{
    /// <summary>
    /// Implementation of a risk cache service that performs a new simulation on every request.
    /// </summary>
    public class NonCaheRiskCacheService : IRiskCacheService
    {
        #region Attributes

        /// <summary>
        /// Logger of NonCaheRiskCacheService.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(NonCaheRiskCacheService));

        /// <summary>
        /// Holds the project repository that is used to retrieve schema data.
        /// </summary>
        private IRepository projectRepository;

        /// <summary>
        /// Holds the simulator that will be use to perform risk simulations.
        /// </summary>
        private RestrictedProjectSimulator simulator;

        /// <summary>
        /// Holds the serialization factory used to obtain serializer for the repository.
        /// </summary>
        private IPortfolioSerializationFactory serializationFactory;
        #endregion

        #region Properties

        /// <summary>
        /// Simulator used to perform the simulations.
        /// </summary>
        public RestrictedProjectSimulator Simulator
        {
            get { return simulator; }
            set { simulator = value; }
        }

        /// <summary>
        /// Project repository that is used to retrieve project schemata.
        /// </summary>
        public IRepository ProjectRepository
        {
            get { return projectRepository; }
            set { projectRepository = value; }
        }

        /// <summary>
        /// Serialization factory that is used to determine the serializer that will be used to 
        /// deserializer the project schema from repository.
        /// </summary>
        public IPortfolioSerializationFactory SerializationFactory
        {
            get { return serializationFactory; }
            set { serializationFactory = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Obtains all the results for the requested targets for the project in the specified time and according to the 
        /// restrictions that are in the restrictionsValues parameter. This function will decompose the project into a 
        /// WBS-based project to perform the risk calculations there; thousands iterations are required for an accurated
        /// calculation and we do not want to perform it with multiactivity-based projects.
        /// </summary>
        /// <param name="projectId">Project identifier.</param>
        /// <param name="timestamp">Timestamp at which we want to obtain the project.</param>
        /// <param name="targets">List of targets whose risk results are wanted.</param>
        /// <param name="restrictionsValues">List of restrictions that apply.</param>
        /// <param name="config">Configuration to use in the simulation.</param>
        /// <returns>A multitarget indexed collection of results, each entry being a result of each target in the targets collection.</returns>
        public IMultiTargetResult GetProjectTimeRiskResults(Guid projectId, DateTime timestamp, ISet<Target> targets, IMultiTargetResult restrictionsValues, RiskConfig config,List<PortfolioRelationship> portfolioRels)
        {
            logger.Info("Obtaining the results for project " + projectId + " with te timestamp " + timestamp);
            logger.Debug("Getting the project from the repository");
            // The snapshot is read from the repository and deserialized on every call; nothing is
            // kept between calls, so two calls with the same id and timestamp pay for two loads
            // and two simulations.
            ProjectSchema actualProject = serializationFactory.NewDeserializer().Deserialize(projectRepository.Snapshot(projectId, timestamp));

            // The configuration is stored on the shared simulator instance instead of being passed
            // per call, so concurrent requests through one service can overwrite each other's
            // configuration before the simulation reads it.
            simulator.Configuration = config;
                        
            // Incoming and outgoing relations must be filled before simulating, because the
            // restriction list is built from the project's incoming relationships; without this
            // step no portfolio restriction would be applied.
            new ProjectManipulationHelper().FillProjectIncomingOurgoingRelations(actualProject, portfolioRels);

            logger.Debug("Running the risk simulation");
            // The returned collection holds the project target plus every task and milestone
            // result the simulator produced, which can be more than the targets requested.
            return simulator.PerformTimeRiskSimulation(actualProject, targets, restrictionsValues);
        }

        /// <summary>
        /// Obtains all the results for the requested targets for the project in the specified time and according to the 
        /// restrictions that are in the restrictionsValues parameter. This function will decompose the project into a 
        /// WBS-based project to perform the risk calculations there; thousands iterations are required for an accurated
        /// calculation and we do not want to perform it with multiactivity-based projects.
        /// </summary>
        /// <param name="project">Project schema.</param>
        /// <param name="targets">List of targets whose risk results are wanted.</param>
        /// <param name="restrictionsValues">List of restrictions that apply.</param>
        /// <param name="config">Configuration to use in the simulation.</param>
        /// <returns>A multitarget indexed collection of results, each entry being a result of each target in the targets collection.</returns>
        public IMultiTargetResult GetProjectTimeRiskResults(Baseline.ProjectModel.ProjectSchema project, ISet<Target> targets, IMultiTargetResult restrictionsValues, RiskConfig config, List<PortfolioRelationship> portfolioRels)
        {
            logger.Info(string.Format("Obtaining the results for project {0} ({1}) with te timestamp {2}",project.Project.Name
                ,project.Project.Id,project.Snapshot_timestamp));

            // The supplied schema is modified in place by the relation filling below, so the
            // caller's object carries the added relations after this call.
            simulator.Configuration = config;                        
            new ProjectManipulationHelper().FillProjectIncomingOurgoingRelations(project, portfolioRels);

            logger.Debug("Running the risk simulation");
            // Restriction lookup happens inside this call; a related project whose result is
            // missing from restrictionsValues makes it throw a SimulationException.
            var rtn = simulator.PerformTimeRiskSimulation(project, targets, restrictionsValues);
            
            return rtn;
        }

        /// <summary>
        /// Obtains the results for the requested target for the project in the specified time and according to the 
        /// restrictions that are in the restrictionsValues parameter. This function will decompose the project into a 
        /// WBS-based project to perform the risk calculations there; thousands iterations are required for an accurated
        /// calculation and we do not want to perform it with multiactivity-based projects.
        /// </summary>
        /// <param name="projectId">Project identifier.</param>
        /// <param name="timestamp">Timestamp at which we want to obtain the project.</param>
        /// <param name="target">Target whose risk result is wanted.</param>
        /// <param name="restrictionsValues">List of restrictions that apply.</param>
        /// <param name="config">Configuration to use in the simulation.</param>
        /// <returns>The risk result of the requested target.</returns>
        public RiskResult GetProjectTimeRiskResult(Guid projectId, DateTime timestamp, Target target, IMultiTargetResult restrictionsValues, RiskConfig config, List<PortfolioRelationship> portfolioRels)
        {
            logger.Info(string.Format("Obtaining a single result for project {0} with te timestamp {1} at the target {2} {3}",
                projectId, timestamp, target.Type.ToString(), target.EntityId));
            logger.Debug("Getting the project from the repository");
            ProjectSchema actualProject = serializationFactory.NewDeserializer().Deserialize(projectRepository.Snapshot(projectId, timestamp));

            simulator.Configuration = config;
            // A one-element set is enough because the simulation configuration is built from
            // whatever targets are passed here.
            ISet<Target> targets = new HashSet<Target>(new Target[] { target });

            new ProjectManipulationHelper().FillProjectIncomingOurgoingRelations(actualProject, portfolioRels);

            logger.Debug("Running the risk simulation");
            // The indexer throws KeyNotFoundException if the simulator produced no result for this
            // target, for example a task or milestone id that is not in the project.
            return simulator.PerformTimeRiskSimulation(actualProject, targets, restrictionsValues)[target];
        }

        /// <summary>
        /// Obtains the results for the requested target for the project in the specified time and according to the 
        /// restrictions that are in the restrictionsValues parameter. This function will decompose the project into a 
        /// WBS-based project to perform the risk calculations there; thousands iterations are required for an accurated
        /// calculation and we do not want to perform it with multiactivity-based projects.
        /// </summary>
        /// <param name="project">Project schema.</param>
        /// <param name="target">Target whose risk result is wanted.</param>
        /// <param name="restrictionsValues">List of restrictions that apply.</param>
        /// <param name="config">Configuration to use in the simulation.</param>
        /// <returns>The risk result of the requested target.</returns>
        public RiskResult GetProjectTimeRiskResult(Baseline.ProjectModel.ProjectSchema project, Target target, IMultiTargetResult restrictionsValues, RiskConfig config, List<PortfolioRelationship> portfolioRels)
        {
            logger.Info(string.Format("Obtaining the results for project {0} ({1}) with te timestamp {2} at the target {3} {4}", project.Project.Name
                , project.Project.Id, project.Snapshot_timestamp,target.Type.ToString(),target.EntityId));

            simulator.Configuration = config;
            // Summary and project targets add no task or milestone configuration; a project target
            // is still found because the project duration is always added to the results.
            ISet<Target> targets = new HashSet<Target>(new Target[] { target });

            new ProjectManipulationHelper().FillProjectIncomingOurgoingRelations(project, portfolioRels);

            logger.Debug("Running the risk simulation");
            // The indexer throws KeyNotFoundException if the simulator produced no result for this
            // target.
            return simulator.PerformTimeRiskSimulation(project, targets, restrictionsValues)[target];
        }


        /// <summary>
        /// Obtains the results for the cost risk simulation, basically the time risk result of the project plus its estimated cost and the 
        /// cost risk objective for the project.
        /// </summary>
        /// <param name="project">Project that will be used to perform the simulation.</param>
        /// <param name="riskConfig">Configuration that will be used to perform the simulation.</param>
        /// <returns>New collection with the results of thr projects under the project and the payment risk calculated for the project.</returns>
        public IMultiTargetResult GetProjectCostRiskResults(ProjectSchema project, RiskConfig riskConfig)
        {
            logger.Info(string.Format("Obtaining the results for project {0} ({1}) with te timestamp {2}", project.Project.Name
                , project.Project.Id, project.Snapshot_timestamp));

            // Cost simulation takes no restrictions and no portfolio relations, so only the
            // configuration needs setting.
            simulator.Configuration = riskConfig;
            logger.Debug("Running the risk simulation");
            // The result holds a single entry keyed by the project target.
            return simulator.PerformCostRiskSimulation(project);
        }

        /// <summary>
        /// Obtains the results for the cost risk simulation, basically the time risk result of the project plus its estimated cost and the 
        /// cost risk objective for the project.
        /// </summary>
        /// <param name="projectId">Identifier of the project that will be used to perform the simulation.</param>
        /// <param name="timestamp">Simulation timestamp.</param>
        /// <param name="riskConfig">Configuration that will be used to perform the simulation.</param>
        /// <returns>New collection with the results of thr projects under the project and the payment risk calculated for the project.</returns>
        public IMultiTargetResult GetProjectCostRiskResults(Guid projectId, DateTime timestamp, RiskConfig riskConfig)
        {
            logger.Info(string.Format("Obtaining a single result for project {0} with te timestamp {1}", projectId, timestamp));
            logger.Debug("Getting the project from the repository");

            ProjectSchema actualProject = serializationFactory.NewDeserializer().Deserialize(projectRepository.Snapshot(projectId, timestamp));
            simulator.Configuration = riskConfig;
            logger.Debug("Running the risk simulation");
            // Unlike the time methods, no portfolio relations are filled here because cost
            // simulation does not use restrictions.
            return simulator.PerformCostRiskSimulation(actualProject);
        }

        /// <summary>
        /// Obtains the results for the flows risk simulation, basically the time risk result of the project plus its estimated cost and the 
        /// cost risk objective for the project.
        /// </summary>
        /// <param name="project">Project used to perform the simulation.</param>
        /// <param name="riskConfig">Configuration that will be used to perform the simulation.</param>
        /// <returns>New collection with the results of thr projects under the project and the payment risk calculated for the project.</returns>
        public IMultiTargetResult GetProjectCashflowRiskResults(ProjectSchema project, RiskConfig riskConfig)
        {
            logger.Info(string.Format("Obtaining the results for project {0} ({1}) with te timestamp {2}", project.Project.Name
                , project.Project.Id, project.Snapshot_timestamp));

            simulator.Configuration = riskConfig;
            logger.Debug("Running the risk simulation");
            // The result holds two entries, one for the WBS summary root and one for the BBS
            // summary root.
            return simulator.PerformCashflowRiskSimulation(project);
        }

        /// <summary>
        /// Obtains the results for the flows risk simulation, basically the time risk result of the project plus its estimated cost and the
        /// cost risk objective for the project.
        /// </summary>
        /// <param name="projectId">Identifier of the project that will be used to perform the simulation.</param>
        /// <param name="timestamp">Simulation timestamp.</param>
        /// <param name="riskConfig">Configuration that will be used to perform the simulation.</param>
        /// <returns>New collection with the results of thr projects under the project and the payment risk calculated for the project.</returns>
        public IMultiTargetResult GetProjectCashflowRiskResults(Guid projectId, DateTime timestamp, RiskConfig riskConfig)
        {
            logger.Info(string.Format("Obtaining a single result for project {0} with te timestamp {1}", projectId, timestamp));
            logger.Debug("Getting the project from the repository");

            ProjectSchema actualProject = serializationFactory.NewDeserializer().Deserialize(projectRepository.Snapshot(projectId, timestamp));
            simulator.Configuration = riskConfig;
            logger.Debug("Running the risk simulation");
            // Relations are not filled for cashflow simulation because it does not use
            // restrictions.
            return simulator.PerformCashflowRiskSimulation(actualProject);
        }
        #endregion
    }
}

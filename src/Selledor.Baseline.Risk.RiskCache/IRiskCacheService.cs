using Selledor.Baseline.Portfolio;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.Config;
using Selledor.Baseline.Risk.Result;
using System;
using System.Collections.Generic;

namespace Selledor.Baseline.Risk.RiskCache
{
    /// <summary>
    /// Interface to create a service that could be used to connect with any Risk simulation service.
    /// </summary>
    public interface IRiskCacheService
    {

        /// <summary>
        /// Obtains all the results for the requested targets for the project in the specified time and according to the 
        /// restrictions that are in the restrictionsValues parameter.
        /// </summary>
        /// <param name="projectId">Identifier of the project.</param>
        /// <param name="timestamp">Timestamp at which we want to obtain the project.</param>
        /// <param name="targets">List of targets whose risk results are wanted.</param>
        /// <param name="restrictionsValues">List of restrictions that apply.</param>
        /// <param name="config">Configuration to use in the simulation.</param>
        /// <returns>A multitarget indexed collection of results, each entry being a result of each target in the targets collection.</returns>
        IMultiTargetResult GetProjectTimeRiskResults(Guid projectId, DateTime timestamp, ISet<Target> targets, IMultiTargetResult restrictionsValues, RiskConfig config,List<PortfolioRelationship> portfolioRels);

        /// <summary>
        /// Obtains all the results for the requested targets for the project in the specified time and according to the 
        /// restrictions that are in the restrictionsValues parameter.
        /// </summary>
        /// <param name="project">Project object to use as input project.</param>
        /// <param name="targets">List of targets whose risk results are wanted.</param>
        /// <param name="restrictionsValues">List of restrictions that apply.</param>
        /// <param name="config">Configuration to use in the simulation.</param>
        /// <returns>A multitarget indexed collection of results, each entry being a result of each target in the targets collection.</returns>
        IMultiTargetResult GetProjectTimeRiskResults(ProjectSchema project, ISet<Target> targets, IMultiTargetResult restrictionsValues, RiskConfig config,List<PortfolioRelationship> portfolioRels);

        /// <summary>
        /// Obtains the results for the requested target for the project in the specified time and according to the 
        /// restrictions that are in the restrictionsValues parameter.
        /// </summary>
        /// <param name="projectId">Identifier of the project.</param>
        /// <param name="timestamp">Timestamp at which we want to obtain the project.</param>
        /// <param name="target">Target whose risk result is wanted.</param>
        /// <param name="restrictionsValues">List of restrictions that apply.</param>
        /// <param name="config">Configuration to use in the simulation.</param>
        /// <returns>The risk result of the requested target.</returns>
        RiskResult GetProjectTimeRiskResult(Guid projectId, DateTime timestamp, Target target, IMultiTargetResult restrictionsValues, RiskConfig config, List<PortfolioRelationship> portfolioRels);

        /// <summary>
        /// Obtains the results for the requested target for the project in the specified time and according to the 
        /// restrictions that are in the restrictionsValues parameter.
        /// </summary>
        /// <param name="project">Project object to use as input project.</param>
        /// <param name="target">Target whose risk result is wanted.</param>
        /// <param name="restrictionsValues">List of restrictions that apply.</param>
        /// <param name="config">Configuration to use in the simulation.</param>
        /// <returns>The risk result of the requested target.</returns>
        RiskResult GetProjectTimeRiskResult(ProjectSchema project, Target target, IMultiTargetResult restrictionsValues, RiskConfig config,List<PortfolioRelationship> portfolioRels);


        /// <summary>
        /// Obtains the results for the cost risk simulation, basically the time risk result of the project plus its estimated cost and the 
        /// cost risk objective for the project.
        /// </summary>
        /// <param name="project">Project that will be used to perform the simulation.</param>
        /// <param name="riskConfig">Configuration that will be used to perform the simulation.</param>
        /// <returns>New collection with the results of thr projects under the project and the payment risk calculated for the project.</returns>
        IMultiTargetResult GetProjectCostRiskResults(ProjectSchema project, RiskConfig riskConfig);

        /// <summary>
        /// Obtains the results for the cost risk simulation, basically the time risk result of the project plus its estimated cost and the 
        /// cost risk objective for the project.
        /// </summary>
        /// <param name="projectId">Identifier of the project that will be used to perform the simulation.</param>
        /// <param name="timestamp">Simulation timestamp.</param>
        /// <param name="riskConfig">Configuration that will be used to perform the simulation.</param>
        /// <returns>New collection with the results of thr projects under the project and the payment risk calculated for the project.</returns>
        IMultiTargetResult GetProjectCostRiskResults(Guid projectId, DateTime timestamp, RiskConfig riskConfig);

        /// <summary>
        /// Obtains the results for the cashflow risk simulation, basically the time risk result of the project plus its estimated cost and the 
        /// cost risk objective for the project.
        /// </summary>
        /// <param name="currProject">Project that will be used to perform the simulation.</param>
        /// <param name="riskConfig">Configuration that will be used to perform the simulation.</param>
        /// <returns>New collection with the results of thr projects under the project and the payment risk calculated for the project.</returns>
        IMultiTargetResult GetProjectCashflowRiskResults(ProjectSchema currProject, RiskConfig riskConfig);

        /// <summary>
        /// Obtains the results for the cashflow risk simulation, basically the time risk result of the project plus its estimated cost and the
        /// cost risk objective for the project.
        /// </summary>
        /// <param name="guid">Identifier of the project that will be used to perform the simulation.</param>
        /// <param name="dateTime">Simulation timestamp.</param>
        /// <param name="riskConfig">Configuration that will be used to perform the simulation.</param>
        /// <returns>New collection with the results of thr projects under the project and the payment risk calculated for the project.</returns>
        IMultiTargetResult GetProjectCashflowRiskResults(Guid guid, DateTime dateTime, RiskConfig riskConfig);
    }
}

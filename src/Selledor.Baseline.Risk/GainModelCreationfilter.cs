/*
 * Builds a model's gain hierarchy and indexes its nodes by Id; subclasses supply the risk maths
 * through two abstract hooks. Apply wraps those hooks in delegates for a GainHierarchyFactory and
 * configures the factory from TimeAdapter and ResultsConfiguration. It then stores the hierarchy
 * in the model's gains field and a Guid-to-node dictionary in modelProperty under
 * "idToGainNodeDictionary". ResultsConfiguration must be set before Apply, because Apply reads its
 * discard flag.
 */
using System;
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.Config;

using Selledor.Baseline.Tracking.Common;

namespace Selledor.Baseline.Risk
{
    public abstract class GainModelCreationfilter : ModelFilter
    {
        public ITimeAdapter TimeAdapter { get; set; }
        #region Results Configuration
        /// <summary>
        /// Configuration section read by Apply; if it is null, Apply throws when it reads
        /// discard_external_risk.
        /// </summary>
        protected Simulation resultsConfiguration;

        public Selledor.Baseline.Risk.Config.Simulation ResultsConfiguration
        {
            get { return resultsConfiguration; }
            set { resultsConfiguration = value; }
        }

        #endregion
        #region External Risk Fuction Specialization

        /// <summary>
        /// Hook handed to the factory as an ExternalRiskFunction delegate; it returns the
        /// distribution that results from applying the listed external risks to originalRisk.
        /// </summary>
        protected abstract RiskDistribution ExternalRiskFunctionImpl(
                RiskDistribution originalRisk,
                List<ExternalRiskValues> externalRisks);

        #endregion

        #region Local Correctional Factor Specialization

        /// <summary>
        /// Hook handed to the factory as a LocalCorrectionalFactorFunction delegate; it returns a
        /// multiplier derived from the external risks.
        /// </summary>
        protected abstract double LocalCorrectionalFactorImpl(
            List<ExternalRiskValues> externalRisks);

        #endregion

        public override void Apply(Model projectModel)
        {
            Project project = projectModel.project;
            GainHierarchyFactory gainHierarchyFactory = new GainHierarchyFactory(
                new ExternalRiskFunction(ExternalRiskFunctionImpl),
                new LocalCorrectionalFactorFunction(LocalCorrectionalFactorImpl));
            gainHierarchyFactory.TimeAdapter = TimeAdapter;
            // External risks take part in the hierarchy unless this configuration section discards
            // them.
            gainHierarchyFactory.IncludeExternalRisks
                = !resultsConfiguration.discard_external_risk;
            gainHierarchyFactory.ProjectModel = projectModel;
            gainHierarchyFactory.LarsUseMeanAsBestcaseWorstcaseReference = true;
            projectModel.gains
                 = gainHierarchyFactory.CreateGainHierarchy(project);
            // Later filters look nodes up by Id through this key, so it must be written after
            // gains is assigned.
            projectModel.modelProperty["idToGainNodeDictionary"]
                 = this.CreateGuidGainMapping(projectModel.gains);
        }

        /// <summary>
        /// Iterative depth-first walk with an explicit stack, so deep hierarchies don't grow the
        /// call stack; each visited node is keyed by its Id, and a later node with a duplicate Id
        /// overwrites the earlier one.
        /// </summary>
        protected Dictionary<Guid, GainHierarchy> CreateGuidGainMapping(GainHierarchy hierarchy)
        {
            Dictionary<Guid, GainHierarchy> ret = new Dictionary<Guid, GainHierarchy>();
            Stack<GainHierarchy> iterationStack = new Stack<GainHierarchy>();
            iterationStack.Push(hierarchy);
            while (iterationStack.Count > 0)
            {
                GainHierarchy hierarchyNode = iterationStack.Pop();
                ret[hierarchyNode.Id] = hierarchyNode;
                foreach (GainHierarchy childNode in hierarchyNode.Children)
                {
                    iterationStack.Push(childNode);
                }
            }
            return ret;
        }
    }
}

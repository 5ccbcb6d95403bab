/*
 * Gain-model filter for portfolios that builds the hierarchy with an
 * EnterpriseGainHierarchyFactory fed by task and benefit leaf data. Its hooks leave risks
 * untouched: the external-risk function returns the input distribution and the correction factor
 * is 1.0. The overriding Apply reads neither TimeAdapter nor ResultsConfiguration.
 */
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Tracking.Common;

namespace Selledor.Baseline.Risk
{
    public class LichtenbergEnterpriseGainModelCreationfilter:GainModelCreationfilter
    {

        /// <summary>
        /// Leaf data for the portfolio's tasks; Apply hands it to the enterprise factory, so set it
        /// first.
        /// </summary>
        public LeafEntityProjectData TaskProjectData { get; set; }

         public LeafEntityProjectData BenefitProjectData { get; set; }

        public LichtenbergEnterpriseGainModelCreationfilter()
        {
            this.TimeAdapter = new DurationTimeAdapter();
        }

        #region External Risk Fuctions

        protected override RiskDistribution ExternalRiskFunctionImpl(RiskDistribution originalRisk, List<ExternalRiskValues> externalRisks)
        {
            return originalRisk;
        }

        #endregion

        #region Local Correctional Factor

        protected override double LocalCorrectionalFactorImpl(
            List<ExternalRiskValues> externalRisks)
        {
            return 1.0;
        }

        #endregion

        /// <summary>
        /// Replaces the base Apply; the factory gets only the model, then the same Id mapping is
        /// written so lookups through "idToGainNodeDictionary" keep working.
        /// </summary>
        public override void Apply(Model projectModel)
        {
            Project project = projectModel.project;
            EnterpriseGainHierarchyFactory enterpriseGainHierarchyFactory
                = new EnterpriseGainHierarchyFactory(TaskProjectData,BenefitProjectData);
                
            enterpriseGainHierarchyFactory.ProjectModel = projectModel;
            projectModel.gains
                 = ((GainHierarchyFactory)enterpriseGainHierarchyFactory).CreateGainHierarchy(project);
            projectModel.modelProperty["idToGainNodeDictionary"]
                 = this.CreateGuidGainMapping(projectModel.gains);
        }
    }
}

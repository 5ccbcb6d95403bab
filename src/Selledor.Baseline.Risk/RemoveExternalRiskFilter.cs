/*
 * Strips external risk from the project digest when the configuration asks for it, separately for
 * time, cost and cash flow. Each section runs only if its config block is present and its
 * discard_external_risk flag is set.
 */
using System.Collections.Generic;
using Selledor.Baseline.Risk.Config;
using Selledor.Baseline.ProjectModel;
using Task = Selledor.Baseline.ProjectModel.Task;

namespace Selledor.Baseline.Risk
{
    internal class RemoveExternalRiskFilter : ModelFilter
    {
        private RiskConfig config;

        public override void Initialize(Model projectModel)
        {
            config = (RiskConfig)projectModel.modelProperty[ModelConst.RISK_SIMULATION_CONFIG];
        }

       

        public override void Apply(Model projectModel)
        {
            if (config.time_simulation != null && config.time_simulation.discard_external_risk)
            {
                // Both time-risk digests are replaced by empty sets and each task's time
                // associations by an empty array, so no external time factor remains.
                projectModel.projectDigest.WBSLevelTimeRiskDigest = new HashSet<ExternalRiskAssociation>();
                projectModel.projectDigest.externalTimeRiskDigest = new HashSet<ExternalRiskAssociation>();
                foreach(KeyValuePair<Task, ProjectDigest.TaskValue> entry in projectModel.projectDigest.taskDigest)
                {
                    entry.Value.extTimeRiskAssoc = new ExternalRiskAssociation[0];
                }
            }

            if(config.cost_simulation != null && config.cost_simulation.discard_external_risk)
            {
                projectModel.projectDigest.externalCostRiskDigest = new HashSet<ExternalRiskAssociation>();
                foreach (KeyValuePair<Task, ProjectDigest.TaskValue> entry in projectModel.projectDigest.taskDigest)
                {
                    // With an empty extCostRiskAssoc, CostCalculationFilter.Apply multiplies by no
                    // factor, and each task cost equals its raw draw.
                    entry.Value.extCostRiskAssoc = new ExternalRiskAssociation[0];
                }
            }

            if (config.cashflow_simulation != null && config.cashflow_simulation.discard_external_risk)
            {
                // Cash flow discarding clears the same cost digest and task cost associations as
                // the cost block, and it also clears every benefit's gain associations.
                projectModel.projectDigest.externalCostRiskDigest = new HashSet<ExternalRiskAssociation>();
                foreach (KeyValuePair<Task, ProjectDigest.TaskValue> entry in projectModel.projectDigest.taskDigest)
                {
                    entry.Value.extCostRiskAssoc = new ExternalRiskAssociation[0];
                }

                foreach (KeyValuePair<Benefit, ProjectDigest.BenefitValue> entry in projectModel.projectDigest.benefitDigest)
                {
                    entry.Value.extGainRiskAssoc = new ExternalRiskAssociation[0];
                }
            }
        }

        public override void Finish()
        {
            config = null;
        }
    }
}

/*
 * Runs the cost side of the simulation. Initialize creates the GainDataCollecter, publishes it
 * under COST_SIMULATION_COLLECTER and registers one list per configured summary. Each Apply draws
 * one cost per task, scales it by the task's external cost risk factors, then appends the project
 * total and one total per summary for that iteration.
 */
using System;
using System.Collections.Generic;
using Selledor.Baseline.Risk.Config;
using Selledor.Baseline.ProjectModel;

using Task = Selledor.Baseline.ProjectModel.Task;
namespace Selledor.Baseline.Risk
{
    internal class CostCalculationFilter : ModelFilter
    {
        private IDictionary<LeafEntity, LeafEntityRiskGeneration> taskCostGenerator;
        private IDictionary<ExternalRiskAssociation, ExternalRiskFactorGeneration> extrCostRiskGenerator;
        private GainDataCollecter costCollecter;
        private RiskConfig riskConfig;

        public override void Initialize(Model projectModel)
        {
           
            taskCostGenerator = (IDictionary<LeafEntity, LeafEntityRiskGeneration>)projectModel.modelProperty[ModelConst.LEAF_ENTITY_RANDOM_GENERATOR];
            extrCostRiskGenerator = (IDictionary<ExternalRiskAssociation, ExternalRiskFactorGeneration>)projectModel.modelProperty[ModelConst.EXTERNAL_COST_RISK_RANDOM_GENERATOR];
            riskConfig = (RiskConfig)projectModel.modelProperty[ModelConst.RISK_SIMULATION_CONFIG];

           
            // The collector is sized by the configured iteration count, and the summary lists use
            // the same capacity.
            costCollecter = new GainDataCollecter(riskConfig.cost_simulation.iterations);
            projectModel.modelProperty.Add(ModelConst.COST_SIMULATION_COLLECTER, costCollecter);
            if (riskConfig.cost_simulation.summaries_config != null)
            {
                ProjectModel.Summary summary;
                foreach (Selledor.Baseline.Risk.Config.Summary summaryInfo in riskConfig.cost_simulation.summaries_config)
                {
                    // Each configured summary id must parse as a Guid and exist in guidToSummary,
                    // or the lookup fails.
                    summary = projectModel.projectDigest.guidToSummary[new Guid(summaryInfo.id)];
                    costCollecter.summaryCollecter.Add(summary, new List<double>(riskConfig.cost_simulation.iterations));
                }
            }
        }
        public override void Apply(Model projectModel)
        {
            double sumCost = 0;
            LeafEntityRiskGeneration entityRiskGen;
            double currentCost;
            //Calculate cost for each task, and accumulate total project risk
            foreach (Task task in projectModel.projectDigest.taskDigest.Keys)
            {
                entityRiskGen = taskCostGenerator[task];
                // The raw draw is stored on the generator before external factors are applied, so
                // both the raw and the adjusted value remain available for this iteration.
                currentCost = entityRiskGen.randomGenerator.GenerateNumber();
                entityRiskGen.generatedNumber = currentCost;

                for (int i = 0; i < projectModel.projectDigest.taskDigest[task].extCostRiskAssoc.Length; i++)
                {
                    ExternalRiskAssociation association = projectModel.projectDigest.taskDigest[task].extCostRiskAssoc[i];
                    // Factors multiply in sequence: a draw of 100 with factors 1.1 and 0.9 gives
                    // 99. The factor is read as already stored, since this filter does not draw
                    // it. With no associations the cost is the raw draw.
                    currentCost *= extrCostRiskGenerator[association].generatedFactor;
                }

                entityRiskGen.generatedNumberWithExtRiskInfluence = currentCost;
                sumCost += currentCost;
            } //end FOREach
            // One project total is appended per Apply call.
            costCollecter.gainCollecter.Add(sumCost);

            ProjectModel.Summary summary;
            List<double> aux;
            IList<LeafEntity> currentSummaryTasks;
            double currentValue;
            foreach (KeyValuePair<ProjectModel.Summary, List<double>> kvPair in costCollecter.summaryCollecter)
            {
                summary = kvPair.Key;
                aux = kvPair.Value;
                currentSummaryTasks = projectModel.projectDigest.summaryDigest[summary];
                currentValue = 0;

                for (int i = 0; i < currentSummaryTasks.Count; i++)
                {
                    // Summary totals reuse the factor-adjusted costs just computed, looked up
                    // through the cost generators, instead of drawing again.
                    currentValue += taskCostGenerator[currentSummaryTasks[i]].generatedNumberWithExtRiskInfluence;
                }

                aux.Add(currentValue);

            }
        }

        public override void Finish()
        {
            // This clears only this filter's references; it does not remove the collector from
            // modelProperty.
            taskCostGenerator = null;
            extrCostRiskGenerator = null;
            riskConfig = null;
            costCollecter = null;
        }
    }
}

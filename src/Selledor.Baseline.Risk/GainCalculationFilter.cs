/*
 * Runs the benefit side of one Monte Carlo iteration on each Apply. Initialize creates the shared
 * GainDataCollecter, with one list per configured summary, and publishes it in the model's
 * property bag for later filters. Apply draws a fresh number for each benefit and multiplies in
 * the current factor of every external risk associated with that benefit. It stores both values on
 * the benefit's generator entry, then appends the iteration's total and each summary's sum to the
 * collector. Finish drops the references.
 */
using System;
using System.Collections.Generic;
using Selledor.Utils;
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.Risk
{
    class GainCalculationFilter : ModelFilter
    {
        private IDictionary<LeafEntity, LeafEntityRiskGeneration> benefitGainGenerator;
        private IDictionary<ExternalRiskAssociation, ExternalRiskFactorGeneration> extrCostRiskGenerator;
        private GainDataCollecter gainCollecter;
        private Selledor.Baseline.Risk.Config.RiskConfig riskConfig;

        public override void Initialize(Model projectModel)
        {
            benefitGainGenerator = (IDictionary<LeafEntity, LeafEntityRiskGeneration>)projectModel.modelProperty["leafEntityRandomGenerator"];
            extrCostRiskGenerator = (IDictionary<ExternalRiskAssociation, ExternalRiskFactorGeneration>)projectModel.modelProperty["externalCostRiskRandomGenerator"];
            riskConfig = (Selledor.Baseline.Risk.Config.RiskConfig)projectModel.modelProperty["riskSimulationConfig"];
            // The configured iteration count only sizes the collector; nothing here stops Apply
            // from running more times.
            gainCollecter = new GainDataCollecter(riskConfig.cashflow_simulation.iterations);

            if (riskConfig.cashflow_simulation.summaries_config != null)
            {
                foreach (Selledor.Baseline.Risk.Config.Summary sconf in riskConfig.cashflow_simulation.summaries_config)
                {
                    Summary summary = projectModel.projectDigest.guidToSummary[new Guid(sconf.id)];
                    gainCollecter.summaryCollecter.Add(summary, new List<double>(riskConfig.cashflow_simulation.iterations));
                }
            }

            // Add throws if the key is already present, and Finish does not remove it, so a second
            // Initialize on the same model fails.
            projectModel.modelProperty.Add("cashflowSimulationCollecter", gainCollecter);
        }

        public override void Apply(Model projectModel)
        {
            double gain = 0;

            foreach (Benefit b in projectModel.projectDigest.benefitDigest.Keys)
            {
                LeafEntityRiskGeneration generation = benefitGainGenerator[b];
                // generatedNumber keeps the value from before any risk is applied;
                // CashflowParetoDataFilter reads it as the inherent value.
                double referenceTimeValue = generation.randomGenerator.GenerateNumber();
                generation.generatedNumber = referenceTimeValue;

                for (int i = 0; i < projectModel.projectDigest.benefitDigest[b].extGainRiskAssoc.Length; i++)
                {
                    ExternalRiskAssociation extRAsoc = projectModel.projectDigest.benefitDigest[b].extGainRiskAssoc[i];
                    // Factors compound: 1000 with factors 0.9 and 1.2 gives 1080. This relies on
                    // the factors already being generated for the current iteration.
                    referenceTimeValue *= extrCostRiskGenerator[extRAsoc].generatedFactor;
                }
                generation.generatedNumberWithExtRiskInfluence = referenceTimeValue;
                gain += referenceTimeValue;
            }

            gainCollecter.gainCollecter.Add(gain);

            foreach (KeyValuePair<Summary, List<double>> entry in gainCollecter.summaryCollecter)
            {
                Summary summary = entry.Key;
                List<double> collector = entry.Value;
                IList<LeafEntity> leaves = projectModel.projectDigest.summaryDigest[summary];
                double summaryValue = 0;
                bool containsBenefits = false, containsTasks = false;

                for (int i = 0; i < leaves.Count; i++)
                {
                    if (leaves[i] is Task)
                        containsTasks = true;
                    else if (leaves[i] is Benefit)
                        containsBenefits = true;

                    // Every leaf, task or benefit, is looked up in benefitGainGenerator and
                    // contributes its value from the current iteration.
                    summaryValue += benefitGainGenerator[leaves[i]].generatedNumberWithExtRiskInfluence;
                }
               
                // The check runs only after the whole summary has been summed, so a mixed summary
                // fails on the first iteration.
                if (containsTasks && containsBenefits)
                    throw new Exception("a Summary cannot contain both tasks and benefits");

                // Benefit summaries are stored negated; CashflowSimulationResultFillingFilter
                // negates them back when it builds summary cashflows.
                if( containsBenefits)
                    collector.Add(-summaryValue);
                else {
                    collector.Add(summaryValue);
                }
            }

        }

        public override void Finish()
        {
            benefitGainGenerator = null;
            extrCostRiskGenerator = null;
            riskConfig = null;
            gainCollecter = null;
        }
    }
}

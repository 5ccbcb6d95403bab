/*
 * Accumulates per-iteration statistics for a pareto view of benefits and of the external risks
 * that act on them. Initialize takes the shared random-generator maps and the cashflow collector
 * from the model's property bag, so the collector must already be registered under
 * "cashflowSimulationCollecter". It then creates one value record per benefit and per
 * benefit/external-risk pair. Each Apply draws nothing itself: it reads the numbers already
 * generated for the current iteration and adds them as observations, so it must run after
 * generation for that iteration. Finish drops the references.
 */
using System.Collections.Generic;
using Selledor.Utils;
using Selledor.Baseline.ProjectModel;
                    
namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// structures all important statistical data for the pareto in the LeafEntity-structure: 
    /// </summary>
    class CashflowParetoDataFilter : ModelFilter
    {
        /// <summary>
        /// Keyed by leaf; Apply reads both the inherent generatedNumber and
        /// generatedNumberWithExtRiskInfluence from these entries.
        /// </summary>
        private IDictionary<LeafEntity, LeafEntityRiskGeneration> benefitGainGenerator;
        private IDictionary<ExternalRiskAssociation, ExternalRiskFactorGeneration> extrCostRiskGenerator;
        private GainDataCollecter gainCollecter;

        public override void Initialize(Model projectModel)
        {
            benefitGainGenerator = (IDictionary<LeafEntity, LeafEntityRiskGeneration>)projectModel.modelProperty["leafEntityRandomGenerator"];
            extrCostRiskGenerator = (IDictionary<ExternalRiskAssociation, ExternalRiskFactorGeneration>)projectModel.modelProperty["externalCostRiskRandomGenerator"];
            gainCollecter = ((GainDataCollecter)projectModel.modelProperty["cashflowSimulationCollecter"]);
            
            foreach (KeyValuePair<Benefit, ProjectDigest.BenefitValue> entry in projectModel.projectDigest.benefitDigest)
            {
                Benefit benefit = entry.Key;
                ProjectDigest.BenefitValue benefitValue = entry.Value;
                LeafEntityValues leafValues = new LeafEntityValues();
                // Add throws if the benefit is already present, so Initialize must run only once
                // against a given collector.
                gainCollecter.leafEntityCollecter.Add(benefit, leafValues);

                for (int i = 0; i < benefitValue.extGainRiskAssoc.Length; i++)
                {
                    ExternalRisk riskObject = benefitValue.extGainRiskAssoc[i].ExternalRisk;
                    ExternalRiskGainValue valueObject;

                    // An external risk shared by several benefits gets a single record, and each
                    // benefit adds its own entry into that record's benefitAffected.
                    if (!gainCollecter.extRiskCollecter.TryGetValue(riskObject, out valueObject))
                    {
                        valueObject = new ExternalRiskGainValue();
                        valueObject.benefitAffected = new Dictionary<LeafEntity, ExternalRiskLeafValues>();
                        gainCollecter.extRiskCollecter.Add(riskObject, valueObject);
                    }

                    ExternalRiskLeafValues leafERValue = new ExternalRiskLeafValues(benefitValue.extGainRiskAssoc[i]);
                    // Dictionary.Add throws if one benefit lists the same external risk twice.
                    valueObject.benefitAffected.Add(benefit, leafERValue);
                    valueObject.extRiskAssocData = new Dictionary<ExternalRiskAssociation, EntityGainValue>();
                }
            }
        }

        public override void Apply(Model projectModel)
        {
            //Benefit Pareto base (inherent pareto)
            foreach (KeyValuePair<LeafEntity, LeafEntityValues> entry in gainCollecter.leafEntityCollecter)
            {
                LeafEntity leaf = entry.Key;
                EntityGainValue inherentValues = entry.Value.inherentValues;
                EntityGainValue affectedValues = entry.Value.affectedValues;

                LeafEntityRiskGeneration generatedValue = benefitGainGenerator[leaf];
                inherentValues.entityData.AddObservation(generatedValue.generatedNumber);
                inherentValues.entityPercentiles.AddObservation(generatedValue.generatedNumber);

                // A value exactly equal to PlannedCost increments neither counter.
                if (generatedValue.generatedNumber > (double)leaf.PlannedCost)
                    inherentValues.lessThanPlanned++;
                else if (generatedValue.generatedNumber < (double)leaf.PlannedCost)
                    inherentValues.moreThanPlanned++;

                // The affected series records the value after every external factor was multiplied
                // in, so it can be set against the inherent series above.
                affectedValues.entityData.AddObservation(generatedValue.generatedNumberWithExtRiskInfluence);
                affectedValues.entityPercentiles.AddObservation(generatedValue.generatedNumberWithExtRiskInfluence);
            }

            //ExternalRisks Pareto base
            foreach (KeyValuePair<ExternalRisk, ExternalRiskGainValue> entryER in gainCollecter.extRiskCollecter)
            {
                ExternalRiskGainValue extRGainV = entryER.Value;
                ExternalRisk er = entryER.Key;

                foreach (KeyValuePair<LeafEntity, ExternalRiskLeafValues> entryBenAffRisk in extRGainV.benefitAffected)
                {
                    LeafEntity lEnt = entryBenAffRisk.Key;
                    ExternalRiskAssociation erAsoc = entryBenAffRisk.Value.externalRiskAssociation;
                    Selledor.Utils.Statistics.IncrementalMeanAndVariance meanVar = entryBenAffRisk.Value.meanAndVariance;
                    PercentileEstimator percentileEstimator = entryBenAffRisk.Value.percentileEstimator;

                    LeafEntityRiskGeneration gainEntityGenerator = benefitGainGenerator[lEnt];
                    // The factor is a multiplier, so gainValue is the benefit's inherent value
                    // scaled by this one risk alone; for example 1000 * 0.9 gives 900, and the
                    // percentile observation below is then -100.
                    double solPercent = extrCostRiskGenerator[erAsoc].generatedFactor;
                    double gainValue = gainEntityGenerator.generatedNumber * solPercent;

                    EntityGainValue leafERValues;
                    // Created lazily on the first iteration that reaches this association, then
                    // reused by every later iteration.
                    if (!extRGainV.extRiskAssocData.TryGetValue(erAsoc, out leafERValues))
                    {
                        leafERValues = new EntityGainValue();
                        extRGainV.extRiskAssocData.Add(erAsoc, leafERValues);
                    }

                    leafERValues.entityData.AddObservation(solPercent);
                    percentileEstimator.AddObservation(gainValue - gainEntityGenerator.generatedNumber);
                    meanVar.AddObservation(gainValue);

                    // A factor of 1 leaves the value unchanged: above 1 counts as more, below 1 as
                    // less, and exactly 1 counts as neither.
                    double planedValue = 1;
                    if (solPercent > planedValue)
                        leafERValues.moreThanPlanned++;
                    else if (solPercent < planedValue)
                        leafERValues.lessThanPlanned++;
                }

            }
        }

        /// <summary>
        /// After this, Initialize must run again before Apply can be used.
        /// </summary>
        public override void Finish()
        {
            gainCollecter = null;
            benefitGainGenerator = null;
            extrCostRiskGenerator = null;
        }
    }
}

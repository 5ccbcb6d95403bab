/*
 * Turns the samples gathered during a Monte Carlo simulation into statistics on the gain hierarchy
 * and into RiskResult objects. Initialize fetches the risk config, cost collecter, hierarchy root,
 * id-to-node map, association values map and optional cashflow collecter.
 * FillAbstractGainStructure writes means, variances, best and worst case shares, effective
 * external risk values and cost variations onto the nodes, then asks the parent node for its
 * correctional factor. ResetAbstractGainStructure zeroes most of those fields. GenerateRiskResult
 * reads a node's mean and variance, so FillAbstractGainStructure must run for that node first.
 */
using System;
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.Config;
using Selledor.Baseline.Risk.Result;
using Selledor.Utils.Statistics;
using DistributionPercentiles = Selledor.Baseline.ProjectModel.DistributionPercentiles;

namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// Base filter that holds the result collection filled in by the Monte Carlo result filters.
    /// </summary>
    internal abstract class MonteCarloResultFilter : GainResultFilter {
        /// <summary>
        /// Stays null until a caller sets Result, since this class never creates it.
        /// </summary>
        protected ResultCollection result;

        public ResultCollection Result {
            get { return result; }
            set { result = value; }
        }
    }

    /// <summary>
    /// Subclasses call the protected helpers between Initialize and Finish; each helper looks nodes
    /// up in guidGainMapping, so every id passed in must be a key of that map.
    /// </summary>
    internal class MCGainResultFilter : MonteCarloResultFilter {
        protected GainDataCollecter costCollecter;
        /// <summary>
        /// Null unless the model has a "cashflowSimulationCollecter" entry.
        /// </summary>
        protected GainDataCollecter gainCollecter;
        protected RiskConfig riskConfig;
        protected GainHierarchy projectGainHierarchy;
        /// <summary>
        /// Leaf entity nodes are cast to MonteCarloGain and parent and summary nodes to
        /// MonteCarloGainSummary, so a node of any other type makes the cast throw.
        /// </summary>
        protected IDictionary<Guid, GainHierarchy> guidGainMapping;
        /// <summary>
        /// Holds the per-association results that Fill writes and Reset zeroes; they are updated in
        /// place.
        /// </summary>
        protected IDictionary<ExternalRiskAssociation, ExternalRiskValues> riskAssocToRiskValue;

        public override void Initialize(Model projectModel)
        {
            riskConfig = (RiskConfig)projectModel.modelProperty["riskSimulationConfig"];
            costCollecter = (GainDataCollecter)projectModel.modelProperty["costSimulationCollecter"];
            projectGainHierarchy = (GainHierarchy)projectModel.modelProperty["projectGainHierarchy"];
            guidGainMapping = (IDictionary<Guid, GainHierarchy>)projectModel.modelProperty["idToGainNodeDictionary"];
            riskAssocToRiskValue = 
                (IDictionary<ExternalRiskAssociation, ExternalRiskValues>)projectModel.modelProperty["riskAssocValuesDictionary"];

            if (projectModel.modelProperty.ContainsKey("cashflowSimulationCollecter"))
            {
                gainCollecter = (GainDataCollecter)projectModel.modelProperty["cashflowSimulationCollecter"];
            }
        }

        /// <summary>
        /// Clears the config, collecter and hierarchy references, so Initialize must run again
        /// before the helpers are used.
        /// </summary>
        public override void Finish()
        {
            riskConfig = null;
            costCollecter = null;
            projectGainHierarchy = null;
            guidGainMapping = null;
            gainCollecter = null;
        }
        
        /// <summary>
        /// Fill in all the elements from the gain structures that can be filled in from the valueCollecter
        /// </summary>
        /// <param name="parentNodeId">The node that this collecter structure belongs to</param>
        /// <param name="collecter">The value collecter for this parent node structure</param>
        protected void FillAbstractGainStructure(Guid parentNodeId, GainDataCollecter collecter, 
            bool isCostForCashflow)
        {
            // Only means are negated for cash flow: a mean of 500 becomes -500, while the variance
            // stays the same because flipping the sign of every sample does not change it.
            double sizeFactor = isCostForCashflow ? -1.0 : 1.0;
            GainHierarchy parentStructure = guidGainMapping[parentNodeId];

            RiskDistribution riskDistribution = new RiskDistribution();
            // gainCollecter holds one total per pass for the parent node.
            double[] parentValues = collecter.gainCollecter.ToArray();

            riskDistribution.Mean = sizeFactor * StatisticsUtils.Mean(parentValues);
            riskDistribution.Var = StatisticsUtils.Variance(parentValues);

            ((MonteCarloGainSummary)parentStructure).AffectedRisk = riskDistribution;

            // generated external risk values
            foreach (KeyValuePair<ExternalRisk, ExternalRiskGainValue> entry in collecter.extRiskCollecter)
            {
                ExternalRisk externalRisk = entry.Key;
                ExternalRiskGainValue externalRiskValue = entry.Value;

                // for each external risk there are many generated values for different benefits
                foreach (KeyValuePair<ExternalRiskAssociation, EntityGainValue> entry2 in externalRiskValue.extRiskAssocData)
                {
                    ExternalRiskAssociation externalRiskAssociation = entry2.Key;
                    // The indexer throws if an association seen during the simulation has no entry
                    // in the model's values map.
                    ExternalRiskValues valuesPerBenefitAndExternalRisk = riskAssocToRiskValue[externalRiskAssociation];

                    // These statistics describe the sampled risk factor that CostParetoDataFilter
                    // records, not a cost.
                    valuesPerBenefitAndExternalRisk.inherentMean = entry2.Value.entityData.mean;
                    valuesPerBenefitAndExternalRisk.inherentVar = entry2.Value.entityData.variance;
                    valuesPerBenefitAndExternalRisk.inherentStd = Math.Sqrt(valuesPerBenefitAndExternalRisk.inherentVar);

                    // Shares come from the tallies, e.g. 3 passes below plan and 1 above give best
                    // 0.75 and worst 0.25; with no tallies both default to 0.5.
                    double moreLess = entry2.Value.lessThanPlanned + entry2.Value.moreThanPlanned;
                    if (moreLess > 0)
                    {
                        valuesPerBenefitAndExternalRisk.bestCaseContribution = entry2.Value.lessThanPlanned / moreLess;
                        valuesPerBenefitAndExternalRisk.worstCaseContribution = entry2.Value.moreThanPlanned / moreLess;
                    }
                    else
                    {
                        valuesPerBenefitAndExternalRisk.bestCaseContribution = 0.5;
                        valuesPerBenefitAndExternalRisk.worstCaseContribution = 0.5;
                    }
                }
            }

            // calculate effective value for external risks
            foreach (KeyValuePair<ExternalRisk, ExternalRiskGainValue> entry in collecter.extRiskCollecter)
            {
                ExternalRisk externalRisk = entry.Key;
                ExternalRiskGainValue externalRiskValue = entry.Value;

                // This loop needs the inherentMean and inherentStd written by the loop above, so
                // the two must stay in this order.
                foreach (LeafEntity leafEntity in externalRiskValue.benefitAffected.Keys)
                {
                    EntityGainValue values = collecter.leafEntityCollecter[leafEntity].inherentValues;
                    IncrementalMeanAndVariance extRiskMeanAndVariance = externalRiskValue.benefitAffected[leafEntity].meanAndVariance;
                    PercentileEstimator percentileEstimator = externalRiskValue.benefitAffected[leafEntity].percentileEstimator;

                    ExternalRiskValues extrRiskValue = riskAssocToRiskValue[externalRiskValue.benefitAffected[leafEntity].externalRiskAssociation];
                    // realN scales the factor's spread by the task's mean cost, e.g. std 0.1, task
                    // mean 1000 and factor mean 1.05 give about 95.2; an inherentMean of 0 makes
                    // it infinite.
                    double realN = Math.Abs(extrRiskValue.inherentStd * values.entityData.mean / extrRiskValue.inherentMean);
                    // Values add onto what these fields already hold, so Reset must zero them
                    // before another fill.
                    extrRiskValue.efectiveVar += realN;
                    if (externalRisk.Distribution.Percentiles == DistributionPercentiles.Item90_10)
                    {
                        // Twice the upper percentile of a zero-mean normal gives the width of the
                        // symmetric band. With realN 20 and 90/10 percentiles this is about 2 × 1.2816 × 20 ≈
                        // 51.3.
                        extrRiskValue.effectiveValue += new NormalDist(0.0, realN * realN).InvCDF(0.9) * 2.0;
                    }
                    else if (externalRisk.Distribution.Percentiles == DistributionPercentiles.Item80_20)
                    {
                        // For 80/20 the band is 2 × 0.8416 × realN, about 1.68 realN.
                        extrRiskValue.effectiveValue += new NormalDist(0.0, realN * realN).InvCDF(0.8) * 2.0;
                    }
                    else
                    {
                        // Any other percentile setting uses the 99th percentile, giving about 4.65
                        // realN.
                        extrRiskValue.effectiveValue += new NormalDist(0.0, realN * realN).InvCDF(0.99) * 2.0;
                    }
                }
            }

            // generated task values
            foreach (KeyValuePair<LeafEntity, LeafEntityValues> entry in collecter.leafEntityCollecter)
            {
                MonteCarloGain parentStruct = (MonteCarloGain)(guidGainMapping[entry.Key.Id]);

                EntityGainValue inherentValues = entry.Value.inherentValues;
                EntityGainValue affectedValues = entry.Value.affectedValues;
                RiskDistribution hierarchyRiskData = new RiskDistribution();

                // Inherent risk comes from the plain draws, while affected risk below comes from
                // the draws with external risk influence.
                hierarchyRiskData.Mean = sizeFactor * inherentValues.entityData.mean;
                hierarchyRiskData.Var = inherentValues.entityData.variance;
                parentStruct.InherentRisk = hierarchyRiskData;

                // Same share rule as for associations, where a pass counts only when the task's
                // draw differs from its planned cost.
                double moreLess = inherentValues.lessThanPlanned + inherentValues.moreThanPlanned;
                if (moreLess > 0)
                {
                    parentStruct.BestCaseContribution = inherentValues.lessThanPlanned / moreLess;
                    parentStruct.WorstCaseContribution = inherentValues.moreThanPlanned / moreLess;
                }
                else
                {
                    parentStruct.BestCaseContribution = 0.5;
                    parentStruct.WorstCaseContribution = 0.5;
                }

                RiskDistribution hierarchyAffectedRiskData = new RiskDistribution();
                hierarchyAffectedRiskData.Mean = sizeFactor * entry.Value.affectedValues.entityData.mean;
                hierarchyAffectedRiskData.Var = entry.Value.affectedValues.entityData.variance;
                parentStruct.AffectedRisk = hierarchyAffectedRiskData;

                // CostVariation is the symmetric band width of a zero-mean normal, taking affected
                // variance when include_er_in_pareto is set and inherent variance otherwise; e.g.
                // variance 400 with 80/20 gives 2 × 0.8416 × 20 ≈ 33.7.
                if (entry.Key.Distribution.Percentiles == DistributionPercentiles.Item90_10)
                {
                    if (!riskConfig.time_simulation.include_er_in_pareto)
                    {
                        parentStruct.CostVariation = new NormalDist(0.0, hierarchyRiskData.Var).InvCDF(0.9) * 2.0;
                    }
                    else
                    {
                        parentStruct.CostVariation = new NormalDist(0.0, hierarchyAffectedRiskData.Var).InvCDF(0.9) * 2.0;
                    }
                }
                else if (entry.Key.Distribution.Percentiles == DistributionPercentiles.Item80_20)
                {
                    if (!riskConfig.time_simulation.include_er_in_pareto)
                    {
                        parentStruct.CostVariation = new NormalDist(0.0, hierarchyRiskData.Var).InvCDF(0.8) * 2.0;
                    }
                    else
                    {
                        parentStruct.CostVariation = new NormalDist(0.0, hierarchyAffectedRiskData.Var).InvCDF(0.8) * 2.0;
                    }
                }
                else
                {
                    if (!riskConfig.time_simulation.include_er_in_pareto)
                    {
                        parentStruct.CostVariation = new NormalDist(0.0, hierarchyRiskData.Var).InvCDF(0.99) * 2.0;
                    }
                    else
                    {
                        parentStruct.CostVariation = new NormalDist(0.0, hierarchyAffectedRiskData.Var).InvCDF(0.99) * 2.0;
                    }
                }
                // A NaN or infinite variation is stored as 0.
                if (double.IsNaN(parentStruct.CostVariation) || double.IsInfinity(parentStruct.CostVariation))
                {
                    parentStruct.CostVariation = 0.0;
                }
            }

            // Summary nodes get only affected risk, computed from their own per-pass totals and
            // negated the same way.
            foreach(KeyValuePair<Selledor.Baseline.ProjectModel.Summary, List<double>> entry in collecter.summaryCollecter)
            {
                GainHierarchy parentStruct = guidGainMapping[entry.Key.Id];
                RiskDistribution hierarchyRiskData = new RiskDistribution();

                parentValues = entry.Value.ToArray();

                hierarchyRiskData.Mean = sizeFactor * StatisticsUtils.Mean(parentValues);
                hierarchyRiskData.Var = StatisticsUtils.Variance(parentValues);
                ((MonteCarloGainSummary)parentStruct).AffectedRisk = hierarchyRiskData;
            }

            // Called last, once every leaf, association and summary value has been written.
            parentStructure.CalculateTotalCorrectionalFactor();
        }

        /// <summary>
        /// Reset the previously entered values from the gain pareto structure
        /// </summary>
        /// <param name="parentNodeId">The node that this collecter structure belongs to</param>
        /// <param name="collecter">The value collecter for this parent node structure</param>
        protected void ResetAbstractGainStructure(Guid parentNodeId, GainDataCollecter collecter)
        {
            // Only the association values reached through this collecter are cleared;
            // contributions go to 0.0 here, not to the 0.5 that Fill uses when nothing was
            // tallied.
            foreach (KeyValuePair<ExternalRisk, ExternalRiskGainValue> entry in collecter.extRiskCollecter)
            {
                ExternalRisk externalRisk = entry.Key;
                ExternalRiskGainValue externalRiskValue = entry.Value;

                // clean all observations added
                foreach (KeyValuePair<ExternalRiskAssociation, EntityGainValue> entry2 in externalRiskValue.extRiskAssocData)
                {
                    ExternalRiskAssociation externalRiskAssociation = entry2.Key;
                    ExternalRiskValues riskValue = riskAssocToRiskValue[externalRiskAssociation];

                    riskValue.inherentMean = 0.0;
                    riskValue.inherentVar = 0.0;
                    riskValue.inherentStd = 0.0;
                    riskValue.bestCaseContribution = 0.0;
                    riskValue.worstCaseContribution = 0.0;
                }
            }

            foreach (KeyValuePair<ExternalRisk, ExternalRiskGainValue> entry in collecter.extRiskCollecter)
            {
                ExternalRisk externalRisk = entry.Key;
                ExternalRiskGainValue externalRiskValue = entry.Value;

                // reset effective value for external risks
                foreach (LeafEntity leafEntity in externalRiskValue.benefitAffected.Keys)
                {
                    ExternalRiskValues extrRiskValue = riskAssocToRiskValue[externalRiskValue.benefitAffected[leafEntity].externalRiskAssociation];
                    // Zeroing is needed because Fill adds onto these two fields.
                    extrRiskValue.efectiveVar = 0.0;
                    extrRiskValue.effectiveValue = 0.0;
                }
            }

            // clean the tasks of all observations
            foreach (KeyValuePair<LeafEntity, LeafEntityValues> entry in collecter.leafEntityCollecter)
            {
                MonteCarloGain parentStruct = (MonteCarloGain)(guidGainMapping[entry.Key.Id]);
                parentStruct.BestCaseContribution = 0.0;
                parentStruct.WorstCaseContribution = 0.0;
                RiskDistribution hierarchyRiskData = new RiskDistribution();
                parentStruct.AffectedRisk = hierarchyRiskData;
                // Both risks receive the same new default RiskDistribution instance.
                parentStruct.InherentRisk = hierarchyRiskData;
                parentStruct.CostVariation = 0.0;
            }
        }

        /// <summary>
        /// Builds a result for one node; planned cost is summed from entitiesInsideSummary, mean
        /// and variance come from the node, and histogram, percentiles, entity pareto and cash flow
        /// function are added only when their config flag is true.
        /// </summary>
        protected RiskResult GenerateRiskResult(Guid entityId, List<double> sourceData, 
			SimulationConfig config, int paretoSize, DateTime baseDate, IList<LeafEntity> entitiesInsideSummary)
		{
			RiskResult riskResult = new RiskResult();
            riskResult.base_date = baseDate;
            riskResult.base_dateSpecified = true;

            GainHierarchy parentStructure = guidGainMapping[entityId];

            riskResult.planned_cost = 0;
            foreach (LeafEntity leafEntity in entitiesInsideSummary)
            {
                // Each planned cost is cast to long before it is added, so benefits, whose planned
                // cost BenefitGainRandomGeneratorsFilter negates, lower the total.
                riskResult.planned_cost += (long)leafEntity.PlannedCost;
            }

            // ToArray copies the samples, so sorting leaves sourceData in its order, and histogram
            // and percentiles both receive the sorted copy.
            double[] sortedValues = sourceData.ToArray();
            Array.Sort(sortedValues);

			riskResult.mean = parentStructure.GetAffectedInherentRisk().Mean;
			riskResult.variance = parentStructure.GetAffectedInherentRisk().Var;
			
            if (config.histogram == true)
			{
				// The histogram takes the node's variance, not one computed from these samples.
				riskResult.histogram = StatisticsUtils.Histogram(sortedValues, riskResult.variance);
			}
			if (config.percentiles == true)
			{
				double[] values = StatisticsUtils.Percentiles(sortedValues);
				riskResult.percentiles = Array.ConvertAll(values, 
				    delegate(double perc) {
                        return new RiskResultPercentile() { value = perc };
                    });
			}
            if (config.entity_pareto == true)
			{
                // The third argument is true when the config leaves external risks out of the
                // pareto.
                riskResult.entity_pareto = ComputeEntityParetto(parentStructure, paretoSize, !riskConfig.time_simulation.include_er_in_pareto);
			}
            if (config.cashflow_function == true)
            {
                riskResult.cashflow_function = ComputeCashflowFunction(parentStructure);
            }
			riskResult.calculation_method = CalculationMethod.MonteCarlo;
			
			return riskResult;
		}

        /// <summary>
        /// Returns the band width summed in FillAbstractGainStructure, which reads 0 after a reset.
        /// </summary>
        protected override double ComputeEfectiveCost(ExternalRiskValues externalRiskValue)
        {
            return externalRiskValue.effectiveValue;
        }
	}
}

/*
 * Collects per-pass cost statistics for tasks and for the external risks that affect them.
 * Initialize fetches the task and external-risk generator dictionaries and the cost collecter from
 * the model. It then gives every task its own value record and registers each task under every
 * external risk it is associated with, so one external risk shared by several tasks gets a single
 * entry. Each Apply call adds the numbers the generators currently hold as observations, so it
 * must follow the filters that draw those numbers for the pass. Finish drops the three references.
 */
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.Config;
using Selledor.Baseline.Risk.RandomGenerators;
using Selledor.Utils.Statistics;

using Task = Selledor.Baseline.ProjectModel.Task;
namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// Initialise the model with all the necessary structure and objects to be 
    /// later calculated.
    /// </summary>
    internal class CostParetoDataFilter : ModelFilter
    {
        /// <summary>
        /// Keyed by task and built by TaskCostRandomGeneratorsFilter.
        /// </summary>
        private IDictionary<LeafEntity, LeafEntityRiskGeneration> taskCostGenerator;
        /// <summary>
        /// Keyed by association; built by ExternalCostRiskRandomGeneratorsFilter, with a factor
        /// drawn into each entry by ExternalCostRiskFactorFilter.
        /// </summary>
        private IDictionary<ExternalRiskAssociation, ExternalRiskFactorGeneration> extrCostRiskGenerator;
        private GainDataCollecter costCollecter;

        public override void Initialize(Model projectModel)
        {
            taskCostGenerator = ((IDictionary<LeafEntity, LeafEntityRiskGeneration>)projectModel.modelProperty["leafEntityRandomGenerator"]);
            extrCostRiskGenerator = ((IDictionary<ExternalRiskAssociation, ExternalRiskFactorGeneration>)projectModel.modelProperty["externalCostRiskRandomGenerator"]);
            costCollecter = (GainDataCollecter)projectModel.modelProperty["costSimulationCollecter"];

            foreach (KeyValuePair<Task, ProjectDigest.TaskValue> entry in projectModel.projectDigest.taskDigest)
            {
                Task task = entry.Key;
                ProjectDigest.TaskValue tValue = entry.Value;
                LeafEntityValues collecterValues = new LeafEntityValues();
                // Apply casts every key of this collecter back to Task, so only tasks may be added
                // to it.
                costCollecter.leafEntityCollecter.Add(task, collecterValues);

                for (int i = 0; i < tValue.extCostRiskAssoc.Length; i++)
                {
                    // per project
                    ExternalRisk externalRisk = tValue.extCostRiskAssoc[i].ExternalRisk;
                    ExternalRiskGainValue externalRiskValue;
                    
                    // The first task seen for an external risk creates that risk's record, and
                    // later tasks linked to the same risk reuse it.
                    if (!costCollecter.extRiskCollecter.TryGetValue(externalRisk, out externalRiskValue))
                    {
                        externalRiskValue = new ExternalRiskGainValue();
                        externalRiskValue.benefitAffected = new Dictionary<LeafEntity, ExternalRiskLeafValues>();
                        costCollecter.extRiskCollecter.Add(externalRisk, externalRiskValue);
                    }

                    // per entity
                    ExternalRiskLeafValues valuesPerBenefitAndExternalRisk = new ExternalRiskLeafValues(tValue.extCostRiskAssoc[i]);
                    // Stores the association's per-task accumulators, which Apply fills and
                    // FillAbstractGainStructure in MCGainResultFilter reads.
                    externalRiskValue.benefitAffected.Add(task, valuesPerBenefitAndExternalRisk);
                    externalRiskValue.extRiskAssocData = new Dictionary<ExternalRiskAssociation, EntityGainValue>();
                }
            }
        }

        public override void Apply(Model projectModel)
        {
            foreach(KeyValuePair<LeafEntity, LeafEntityValues> entry in costCollecter.leafEntityCollecter)
            {
                Task task = (Task)entry.Key;
                EntityGainValue inherentValues = entry.Value.inherentValues;
                EntityGainValue affectedValues = entry.Value.affectedValues;
                // The indexer throws if a task has no generator, so the tasks here must match
                // those TaskCostRandomGeneratorsFilter walked.
                LeafEntityRiskGeneration randomGenerator = taskCostGenerator[task];

                // The inherent record gets the plain draw, while the affected record below gets
                // the draw with external risk influence; each feeds a running mean and variance
                // and a percentile estimator.
                inherentValues.entityData.AddObservation(randomGenerator.generatedNumber);
                inherentValues.entityPercentiles.AddObservation(randomGenerator.generatedNumber);

                double inherentMean = inherentValues.entityData.mean;
                // A draw equal to the planned cost counts in neither tally, e.g. planned 1000 with
                // draws 1100, 900 and 1000 gives one more and one less.
                if(randomGenerator.generatedNumber > (double)task.PlannedCost)
                {
                    inherentValues.moreThanPlanned += 1;
                }
                else if(randomGenerator.generatedNumber < (double)task.PlannedCost)
                {
                    inherentValues.lessThanPlanned += 1;
                }

                affectedValues.entityData.AddObservation(randomGenerator.generatedNumberWithExtRiskInfluence);
                affectedValues.entityPercentiles.AddObservation(randomGenerator.generatedNumberWithExtRiskInfluence);
            }

            foreach (KeyValuePair<ExternalRisk, ExternalRiskGainValue> entry in costCollecter.extRiskCollecter)
            {
                ExternalRisk externalRisk = entry.Key;
                ExternalRiskGainValue externalRiskValue = entry.Value;

                foreach(KeyValuePair<LeafEntity, ExternalRiskLeafValues> entry2 in externalRiskValue.benefitAffected)
                {
                    Task task = (Task)entry2.Key;
                    ExternalRiskAssociation externalRiskAssociation = entry2.Value.externalRiskAssociation;
                    IncrementalMeanAndVariance meanAndVariance = entry2.Value.meanAndVariance;
                    PercentileEstimator percentileEstimator = entry2.Value.percentileEstimator;
                    LeafEntityRiskGeneration taskCostRandomGenerator = taskCostGenerator[task];

                    // This factor was drawn for this association in the current pass, and cost
                    // scales the task's inherent draw by it.
                    double externalRiskFactor = extrCostRiskGenerator[externalRiskAssociation].generatedFactor;
                    // E.g. a draw of 1000 with factor 1.2 gives cost 1200; the percentile
                    // estimator then receives 200, the extra cost from this risk, and the mean and
                    // variance receive 1200.
                    double cost = taskCostRandomGenerator.generatedNumber * externalRiskFactor;

                    EntityGainValue values;
                    // per entity
                    if(!externalRiskValue.extRiskAssocData.TryGetValue(externalRiskAssociation, out values))
                    {
                        values = new EntityGainValue();
                        externalRiskValue.extRiskAssocData[externalRiskAssociation] = values;
                    }

                    // Only the factor itself is observed here, so this mean and variance describe
                    // the multiplier rather than a cost.
                    values.entityData.AddObservation(externalRiskFactor);

                    percentileEstimator.AddObservation(cost - taskCostRandomGenerator.generatedNumber);
                    meanAndVariance.AddObservation(cost);

                    // A factor above 1 raises cost and counts as worse than planned, below 1 as
                    // better; exactly 1 counts in neither.
                    if (externalRiskFactor > 1.0)
                    {
                        values.moreThanPlanned += 1;
                    }
                    else if (externalRiskFactor < 1.0)
                    {
                        values.lessThanPlanned += 1;
                    }
                }
            }
        }

        /// <summary>
        /// Drops the references taken in Initialize, which must run again before another Apply.
        /// </summary>
        public override void Finish()
        {
            costCollecter = null;
            taskCostGenerator = null;
            extrCostRiskGenerator = null;
        }
    }
}

/*
 * Collects simulation results, each tagged with the probability registered before it ran, and
 * merges them into one probability-weighted ResultCollection on demand. ResultBag runs adding and
 * consolidation under a lock on the instance and tracks whether anything arrived since the last
 * consolidation. PartiaProbabilisticlResultBag keeps the whole history and, on consolidation,
 * groups project, milestone and task results by id, giving each its own ResultConsolidator. A
 * ResultConsolidator normalizes the weights, mixes means and variances, and passes paretos to a
 * ParetoConsolidator, which merges them, sorts them by descending percentage and cuts them to the
 * configured size.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Selledor.Baseline.Risk.Result;
using Selledor.Baseline.Risk.Config;
using Selledor.Utils;

namespace Selledor.Baseline.Risk
{
    #region ResultBag Family
    /// <summary>
    /// This class will be used by the ProbabilisticRiskClaculator, that is supposed to add every result
    /// calculated in each thread. It should also have a method to be called in the final index of calculation.
    /// This class must have a good stragety to save memory since this result may be a huge amount of data.
    /// </summary>
    public abstract class ResultBag
    {
        /// <summary>
        /// Every add sets this to true and every consolidation sets it to false, so it answers
        /// whether anything arrived since the last GetConsolidatedResult.
        /// </summary>
        private bool newResultAvailable = false;

        /// <summary>
        /// This method should store the received result keeping with the appropriate memory management. This method
        /// will be called by ProbabilisticRiscCalculator in each thread whenever there is a new result available.
        /// </summary>
        public void AddNewResult(ResultCollection result) 
        {
            // Both public entry points lock the same object, so the Impl methods of one bag never
            // run concurrently. The flag also changes inside that lock, so no add can slip between
            // a consolidation and its reset.
            lock (this)
            {
                AddNewResultImpl(result);
                newResultAvailable = true;
            }
        }

        protected abstract void AddNewResultImpl(ResultCollection result);

        /// <summary>
        /// This method is used to retrive a ResultCollection that consolidates all simulation results stored.
        /// </summary>
        public ResultCollection GetConsolidatedResult()
        {
            ResultCollection result;
            lock (this)
            {
                result = GetConsolidatedResultImpl();
                // Because this is cleared under the lock, any result added after this
                // consolidation sets the flag again.
                newResultAvailable = false;
            }
            return result;
        }

        protected abstract ResultCollection GetConsolidatedResultImpl();

        public bool NewResultAvailable
        {
            get
            {
                // This is read without the lock; a bool read is atomic, but the value may already
                // be outdated when the caller acts on it.
                return newResultAvailable;
            }
        }
    }

    /// <summary>
    /// This class is supposed to store the ResultCollection of each index tota probabilistic one. This class will just save each result with its
    /// probability to analyse it later. This class will be useful when the configured number of iterations is less than the number of probabilistic indices.
    /// </summary>
    public class PartiaProbabilisticlResultBag : ResultBag
    {
        /// <summary>
        /// The weight attached to every result added until the next RegisterSimulationProcess call;
        /// it starts at 0.
        /// </summary>
        private double currentProbability;
        private RiskConfig config;
        private List<Pair<ResultCollection, double>> resultHistory = new List<Pair<ResultCollection,double>>();

        public PartiaProbabilisticlResultBag(RiskConfig config)
        {
            this.config = config;
        }

        /// <summary>
        /// Registers that, from that moment on, the next simulation will be executed with that according probability.
        /// </summary>
        public void RegisterSimulationProcess(double probability) 
        {
            // This is not locked and is not tied to a specific result. It must be called before
            // the results of the matching simulation are added, or they carry the previous
            // probability.
            currentProbability = probability;
        }

        #region ResultBag Members

        protected override void AddNewResultImpl(ResultCollection result)
        {
            // Every result stays in the history. Each consolidation builds fresh consolidators
            // from all of them, so calling GetConsolidatedResult again reprocesses everything.
            this.resultHistory.Add(new Pair<ResultCollection, double>(result, currentProbability));
        }

        protected override ResultCollection GetConsolidatedResultImpl()
        {
            // Limits the length of every merged pareto produced below.
            int parettosize = config.time_simulation.paretto_size;
            ResultConsolidator overall = new ResultConsolidator(parettosize);
            Dictionary<string, ResultConsolidator> milestoneConsolidators = new Dictionary<string, ResultConsolidator>();
            Dictionary<string, ResultConsolidator> taskConsolidators = new Dictionary<string, ResultConsolidator>();
            foreach (Pair<ResultCollection, double> initialResult in resultHistory) {
                ResultCollection result = initialResult.A;
                overall.AddResult(result.time_risk_result.project_duration, initialResult.B);
                if (result.time_risk_result.milestones_duration != null) {
                    foreach (MilestoneResult milestoneResult in result.time_risk_result.milestones_duration) {
                        // Consolidators are created lazily per id. An item that appears in only
                        // some results is weighted among those alone, because Consolidate
                        // normalizes by its own sum: with weights 0.2 and 0.3, the item gets 0.4
                        // and 0.6.
                        if (!milestoneConsolidators.ContainsKey(milestoneResult.id))
                            milestoneConsolidators[milestoneResult.id] = new ResultConsolidator(parettosize);
                        milestoneConsolidators[milestoneResult.id].AddResult(milestoneResult.result, initialResult.B);
                    }
                }
                if (result.time_risk_result.tasks_duration != null) {
                    foreach (TaskResult taskResult in result.time_risk_result.tasks_duration) {
                        if (!taskConsolidators.ContainsKey(taskResult.id))
                            taskConsolidators[taskResult.id] = new ResultConsolidator(parettosize);
                        taskConsolidators[taskResult.id].AddResult(taskResult.result, initialResult.B);
                    }
                }
            }
            ResultCollection consolidated = new ResultCollection();
            consolidated.time_risk_result = new TimeRiskResult();
            // The merged result is always marked finished, whatever the individual results said.
            consolidated.time_risk_result.finished = true;
            consolidated.time_risk_result.project_duration = overall.Consolidate();
            // The array stays null when no result had milestones, which matches the null checks
            // applied to the inputs.
            if (milestoneConsolidators.Count > 0) {
                consolidated.time_risk_result.milestones_duration = new MilestoneResult[milestoneConsolidators.Count];
                int i = 0;
                // The output order follows dictionary enumeration, not the order in which the
                // results were added.
                foreach (KeyValuePair<string, ResultConsolidator> itemConsolidator in milestoneConsolidators) {
                    MilestoneResult itemConsolidatedResult = new MilestoneResult();
                    itemConsolidatedResult.id = itemConsolidator.Key;
                    itemConsolidatedResult.result = itemConsolidator.Value.Consolidate();
                    consolidated.time_risk_result.milestones_duration[i++] = itemConsolidatedResult;
                }
            }
            if (taskConsolidators.Count > 0) {
                consolidated.time_risk_result.tasks_duration = new TaskResult[taskConsolidators.Count];
                int i = 0;
                foreach (KeyValuePair<string, ResultConsolidator> itemConsolidator in taskConsolidators) {
                    TaskResult itemConsolidatedResult = new TaskResult();
                    itemConsolidatedResult.id = itemConsolidator.Key;
                    itemConsolidatedResult.result = itemConsolidator.Value.Consolidate();
                    consolidated.time_risk_result.tasks_duration[i++] = itemConsolidatedResult;
                }
            }
            return consolidated;
        }

        #endregion
    }
    #endregion

    #region ResultConsolidators
    /// <summary>
    /// Merges the weighted results of one measure into a single RiskResult. Totals, partial results
    /// and paretos live in fields that Consolidate does not reset, so each instance is meant for
    /// one Consolidate call after all of its AddResult calls.
    /// </summary>
    class ResultConsolidator
    {
        int parettoSize;

        public int ParettoSize
        {
            get { return parettoSize; }
            // The setter changes only this copy; the ParetoConsolidator keeps the size given to
            // the constructor.
            set { parettoSize = value; }
        }

        public ResultConsolidator(int parettoSize)
        {
            this.parettoSize = parettoSize;
            this.paretoConsolidator = new ParetoConsolidator(parettoSize);
            results = new List<Pair<RiskResult, double>>();
        }

        public void AddResult(RiskResult result, double p)
        {
            this.results.Add(new Pair<RiskResult, double>(result, p));
        }

        /// <summary>
        /// Copies only the mean and variance, together with the already normalized probability.
        /// </summary>
        public PartialResult GeneratePartialResult(RiskResult result, double p)
        {
            return new PartialResult()
                       {
                           mean = result.mean,
                           variance = result.variance,
                           probability = p
                       };
        }

        private ParetoConsolidator paretoConsolidator;

        private List<PartialResult> partialResults = new List<PartialResult>();

        private double totalMean;
        private double totalVariance;
        private DateTime? baseDate = null;
        private CalculationMethod calcMethod;
        private List<Pair<RiskResult, double>> results;

        public RiskResult Consolidate()
        {
            // The raw weights are scaled to sum to 1. For example, 0.1 and 0.3 give a total of 0.4
            // and distNorm 2.5, so the probabilities become 0.25 and 0.75. If all weights are 0,
            // distNorm is infinity and each probability becomes NaN.
            double totalDistNorm = 0;
            double distNorm = 0;

            // computes the normalization factors
            foreach (Pair<RiskResult, double> initialResult in results) {
                totalDistNorm += initialResult.B;
            }
            distNorm = 1 / totalDistNorm;

            foreach (Pair<RiskResult, double> initialResult in results) {
                RiskResult result = initialResult.A;
                double prob = initialResult.B * distNorm;
                partialResults.Add(GeneratePartialResult(result, prob));
                // This is overwritten on each pass, so the last result's calculation method ends
                // up in the output.
                calcMethod = result.calculation_method;
                // keeps the first base date found
                if (!baseDate.HasValue && result.base_dateSpecified) {
                    baseDate = result.base_date;
                }

                // The mean is the probability-weighted average, for example 10 at 0.25 and 20 at
                // 0.75 give 17.5. The variance is the same weighted average of the individual
                // variances.
                totalMean += result.mean * prob;
                totalVariance += result.variance * prob;

                // Paretos are passed on with the normalized probability, not the raw weight.
                if (result.entity_pareto != null) {
                    paretoConsolidator.AddEntityPareto(result.entity_pareto, prob);
                }

                if (result.path_pareto != null) {
                    paretoConsolidator.AddPathPareto(result.path_pareto, prob);
                }

                if (result.variance_pareto != null) {
                    paretoConsolidator.AddVariancePareto(result.variance_pareto, prob);
                }
            }

            RiskResult rResult = new RiskResult();
            rResult.partial_results = partialResults.ToArray();

            if (baseDate.HasValue) {
                rResult.base_date = baseDate.Value;
                rResult.base_dateSpecified = true;
            } else {
                rResult.base_dateSpecified = false;
            }

            rResult.calculation_method = calcMethod;

            // Each pareto field is set only if at least one input carried that pareto; otherwise
            // it keeps its default.
            if (paretoConsolidator.EntityParetoCount > 0) {
                rResult.entity_pareto = paretoConsolidator.ConsolidateEntityPareto();
            }

            if (paretoConsolidator.VarianceParetoCount > 0) {
                rResult.variance_pareto = paretoConsolidator.ConsolidateVariancePareto();
            }

            if (paretoConsolidator.PathParetoCount > 0) {
                rResult.path_pareto = paretoConsolidator.ConsolidatePathPareto();
            }

            rResult.mean = totalMean;
            rResult.variance = totalVariance;

            return rResult;
        } //Consolidate()
    }

    /// <summary>
    /// Keeps, per pareto kind, every input array with its probability, and merges each kind
    /// separately on request.
    /// </summary>
    class ParetoConsolidator
    {
        public int ParettoSize
        {
            get { return parettoSize; }
            set { parettoSize = value; }
        }

        public int PathParetoCount
        {
            get { return pathPareto.Count; }
        }

        public int VarianceParetoCount
        {
            get { return variancePareto.Count; }
        }

        public int EntityParetoCount
        {
            get { return entityPareto.Count; }
        }

        /// <summary>
        /// With the parameterless constructor this stays 0, and any non-empty consolidated pareto
        /// is then cut to an empty array.
        /// </summary>
        int parettoSize;

        private List<Pair<Entity[], double>> entityPareto = new List<Pair<Entity[], double>>();
        private List<Pair<Entity[], double>> variancePareto = new List<Pair<Entity[], double>>();
        private List<Pair<Result.Path[], double>> pathPareto = new List<Pair<Result.Path[], double>>();

        public ParetoConsolidator()
        {
        }

        public ParetoConsolidator(int parettoSize)
        {
            this.parettoSize = parettoSize;
        }

        public void AddEntityPareto(Entity[] values, double probability)
        {
            entityPareto.Add(new Pair<Entity[],double>(values, probability));
        }

        public void AddVariancePareto(Entity[] values, double probability)
        {
            variancePareto.Add(new Pair<Entity[], double>(values, probability));
        }

        public void AddPathPareto(Result.Path[] values, double probability)
        {
            pathPareto.Add(new Pair<Result.Path[], double>(values, probability));
        }

        public Entity[] ConsolidateEntityPareto()
        {
            // This is the expected total, weighted by probability and read from the first element
            // of each array. For example, totals 100 at 0.25 and 120 at 0.75 give 115. Empty
            // arrays add nothing.
            double totalDuration = 0;

            foreach (Pair<Entity[], double> current in entityPareto)
            {
                if (current.A.Length > 0)
                {
                    //all entities in "current" come from the same measure, thus
                    //all of them will have the same duration.
                    totalDuration += current.A[0].total_value * current.B;
                }
            }

            //dictionary which stores the consolidated paretos
            Dictionary<Entity, Entity> consolidators = new Dictionary<Entity, Entity>();

            // Entries merge when an incoming entity is equal to a stored consolidator under
            // Entity's Equals and GetHashCode. The key is the new consolidator object, not the
            // incoming entity.
            foreach (Pair<Entity[], double> current in entityPareto)
            {
                double probability = current.B;

                foreach (Entity entity in current.A)
                {
                    if (consolidators.ContainsKey(entity))
                    {
                        Entity consolidator = consolidators[entity];
                        // Each share is re-expressed against the expected total. For example, 40%
                        // of 100 at 0.25 gives 40*0.25*100/115 ≈ 8.70, and 30% of 120 at 0.75 adds
                        // ≈ 23.48, for about 32.17.
                        consolidator.percentage += entity.percentage * probability * entity.total_value / totalDuration;
                        consolidator.negative_percentage += entity.negative_percentage * probability * entity.total_value / totalDuration;
                        consolidator.positive_percentage += entity.positive_percentage * probability * entity.total_value / totalDuration;
                    }
                    else
                    {
                        Entity consolidator = new Entity();
                        consolidator.id = entity.id;
                        consolidator.type = entity.type;
                        consolidator.name = entity.name;
                        consolidator.percentage = entity.percentage * probability * entity.total_value / totalDuration;
                        consolidator.negative_percentage = entity.negative_percentage * probability * entity.total_value / totalDuration;
                        consolidator.positive_percentage = entity.positive_percentage * probability * entity.total_value / totalDuration;
                        // Every merged entity reports the expected total, not its own input's
                        // total.
                        consolidator.total_value = totalDuration;
                        consolidators[consolidator] = consolidator;
                    }
                }
            }


            // generates the array
            Entity[] result = new Entity[consolidators.Values.Count];
            // The array is sized from the same Values collection, so CopyTo fills it exactly.
            consolidators.Values.CopyTo(result, 0);

            // sorts the array
            Array.Sort(result, new Comparison<Entity>((Entity a, Entity b) => b.percentage < a.percentage? -1 : b.percentage > a.percentage? 1 : 0 ));

            // trims the clasification to the configured hight tier
            if (result.Length > parettoSize) {
                // The sort above orders by descending percentage, so truncation keeps the largest
                // contributors.
                Array.Resize(ref result, parettoSize);
            }

            return result;
        } //ConsolidateEntityPareto()

        /// <summary>
        /// Unlike the other two merges, percentages are neither weighted nor summed here. Each id
        /// keeps the values from its first occurrence, taken in the order the results were
        /// consolidated.
        /// </summary>
        public Entity[] ConsolidateVariancePareto()
        {
            //dictionary which stores the consolidated paretos
            //only consolidate by means of id,
            //only "unique" entities are kept and order will
            //be defined by percentage
            //aggregation does not make sense
            Dictionary<string, Entity> consolidators = new Dictionary<string, Entity>();

            foreach (Pair<Entity[], double> current in variancePareto)
            {
                foreach (Entity entity in current.A)
                {
                    // Later entities with an id already seen are ignored, even if their percentage
                    // is higher.
                    if (!consolidators.ContainsKey(entity.id))
                        consolidators[entity.id] = entity;
                }
            }

            // generates the array
            Entity[] result = new Entity[consolidators.Values.Count];
            consolidators.Values.CopyTo(result, 0);

            // sorts the array
            Array.Sort(result, new Comparison<Entity>((Entity a, Entity b) =>
                b.percentage < a.percentage ? -1 : b.percentage > a.percentage ? 1 : 0));

            // trims the clasification to the configured hight tier
            if (result.Length > parettoSize)
            {
                Array.Resize(ref result, parettoSize);
            }

            return result;
        } //ConsolidateVariancePareto()

        public Result.Path[] ConsolidatePathPareto()
        {
            double totalDuration = 0;

            // This uses the same weighted-total rule as the entity pareto. It reads the first path
            // of each array even if that path's percentage is NaN and is skipped below.
            foreach (Pair<Result.Path[], double> current in pathPareto)
            {
                if (current.A.Length > 0)
                {
                    //all of them will have the same duration.
                    totalDuration += current.A[0].total_value * current.B;
                }
            }

            //dictionary which stores the consolidated paretos
            Dictionary<Result.Path, Result.Path> consolidators = new Dictionary<Result.Path, Result.Path>();

            foreach (Pair<Result.Path[], double> current in pathPareto)
            {
                double probability = current.B;

                foreach (Result.Path path in current.A)
                {
                    // Paths with a NaN percentage are dropped entirely, so they never reach the
                    // output or the sort.
                    if (!double.IsNaN(path.percentage)) {
                        if (consolidators.ContainsKey(path))
                        {
                            Result.Path consolidator = consolidators[path];
                            consolidator.percentage += path.percentage * probability * path.total_value / totalDuration;
                            consolidator.negative_percentage += path.negative_percentage * probability * path.total_value / totalDuration;
                            consolidator.positive_percentage += path.positive_percentage * probability * path.total_value / totalDuration;
                        }
                        else
                        {
                            Result.Path consolidator = new Result.Path();
                            consolidator.anchor_reference = path.anchor_reference;
                            consolidator.percentage = path.percentage * probability * path.total_value / totalDuration;
                            consolidator.negative_percentage = path.negative_percentage * probability * path.total_value / totalDuration;
                            consolidator.positive_percentage = path.positive_percentage * probability * path.total_value / totalDuration;
                            consolidator.total_value = totalDuration;
                            // Here the key is the incoming path rather than the new consolidator,
                            // so later matches are looked up against the first input path's
                            // equality.
                            consolidators[path] = consolidator;
                        }
                    }
                }
            }


            // generates the array
            Result.Path[] result = new Result.Path[consolidators.Count];
            consolidators.Values.CopyTo(result, 0);

            // sorts the array
            Array.Sort(result, new Comparison<Result.Path>((Result.Path a, Result.Path b) => b.percentage < a.percentage ? -1 : b.percentage > a.percentage ? 1 : 0 ));

            // trims the clasification to the configured hight tier
            if (result.Length > parettoSize) {
                // Truncation after the descending sort keeps the paths with the highest
                // percentages.
                Array.Resize(ref result, parettoSize);
            }

            return result;
        } //ConsolidatePathPareto()
    }
    #endregion

    /// <summary>
    /// Maps Guids to RiskResults and adds no members of its own.
    /// </summary>
    public class LeafEntityProjectData : Dictionary<Guid, RiskResult>
	{
	}
}

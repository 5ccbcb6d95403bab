/*
 * Builds the final cost or cashflow risk results from the gain hierarchy once simulation has run.
 * ApplyCost or ApplyCashflow first stores the pareto size and the cashflow flag. It then calls
 * NodeResult for the project root and for the configured or digested summaries and tasks, and
 * writes the result into the shared globalResult. NodeResult adds ancestor external risks to a
 * node for the duration of the call, reads its affected distribution, optionally computes pareto
 * and cashflow data, then strips the added risks again. Defining TRACE keeps the Trace calls in
 * this file compiled, since those calls are conditional on that symbol.
 */
#define TRACE
namespace Selledor.Baseline.Risk
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Selledor.Baseline.ProjectModel;
    using Selledor.Baseline.Risk.Result;
    using Selledor.Baseline.Risk.Config;
    using Selledor.Baseline.Parsers;
    using Selledor.Utils.Statistics;
    using Selledor.Utils;
    using Task = Selledor.Baseline.ProjectModel.Task;
    using DistributionPercentiles = Selledor.Baseline.ProjectModel.DistributionPercentiles;

    //This filter is used to generate all results after the simulation is performed
    internal abstract class LichtenbergGainResultFilter : GainResultFilter
    {
        /// <summary>
        /// Stamped on every NodeResult as base_date.
        /// </summary>
        public DateTime BaseDate
        {
            get { return baseDate; }
            set { baseDate = value; }
        }

        public ResultBag OutputResultBag
        {
            get { return outputResultBag; }
            set { outputResultBag = value; }
        }

        public RiskConfig ResultsConfiguration
        {
            get { return resultsConfiguration; }
            set { resultsConfiguration = value; }
        }

        private ResultBag outputResultBag;
        private RiskConfig resultsConfiguration;
        private int parettoSize;
        private DateTime baseDate;
        private bool isCashflow;

        /// <summary>
        /// Shared by ApplyCost and ApplyCashflow; each fills only its own member, and the
        /// subclasses add the collection to the output bag.
        /// </summary>
        protected ResultCollection globalResult = new ResultCollection();

        private static String Lars_DumpExternalRiskValues(ExternalRiskValues extrisk)
        {
            return string.Empty;
        }

        private static String Lars_DumpMeanStddev(GainHierarchy gain)
        {
            return string.Empty;
        }

        protected void ApplyCost(Model project)
        {
            CostSimulation RiskGainParam;
            CostRiskResult risk;

            RiskGainParam = this.resultsConfiguration.cost_simulation;

            // NodeResult reads parettoSize and isCashflow, so both must be set before its first
            // call here.
            this.parettoSize = RiskGainParam.paretto_size;
            this.isCashflow = false;

            risk = new CostRiskResult();
            risk.finished = true;
            // Root result for the whole gain hierarchy, built with the base configuration.
            risk.project_cost = NodeResult(project.gains, RiskGainParam.base_config);

            {
                // Maps gain node ids to hierarchy nodes; every task and summary id used below must
                // be a key, or the lookup throws KeyNotFoundException.
                Dictionary<Guid, GainHierarchy> dict = (Dictionary<Guid, GainHierarchy>)project.modelProperty["idToGainNodeDictionary"];

                // Trace-only dump of the root's external risks; it changes no state.
                foreach (ExternalRiskValues evalue in project.gains.ExternalRisks)
                {
                    double mean, partialStd, partialVar, finalVar, finalValue;
                    mean = evalue.inherentMean;
                    partialStd = evalue.inherentStd;
                    partialVar = evalue.inherentVar;
                    finalVar = evalue.efectiveVar;
                    finalValue = evalue.effectiveValue;
                    System.Diagnostics.Trace.WriteLine(String.Format("Extrisk {0}: effValue={1} effVar={2} (inhMean={3} inhVar{4}", evalue.risk.Name, finalValue, finalVar, mean, partialVar));
                }

                IDictionary<Task, ProjectDigest.TaskValue> taskDigest = project.projectDigest.taskDigest;

                // Trace-only dump for each task of its local and affected distributions,
                // correctional factors and its own external risks.
                foreach (Task t in taskDigest.Keys)
                {
                    Guid taskKey = t.Id;
                    RiskDistribution locDist = dict[taskKey].GetInherentRisk();
                    double locMean = locDist.Mean, locVar = locDist.Var;

                    RiskDistribution totalDist = dict[taskKey].GetAffectedInherentRisk();
                    double totMean = totalDist.Mean, totVar = totalDist.Var;

                    System.Diagnostics.Trace.WriteLine(String.Format("Task {0}: mean={1} var={2} (locmean={3} locvar{4}", t.Name, totMean, totVar, locMean, locVar));
                    var gainNode = dict[taskKey];
                    System.Diagnostics.Trace.WriteLine(String.Format(" LocalCorrectionalFactor={0} ParentTotalCorrectionalFactor={1} TotalCorrectionalFactor={2} AbsoluteParetoValue={3}",
                        gainNode.LocalCorrectionalFactor,
                        gainNode.ParentTotalCorrectionalFactor,
                        gainNode.TotalCorrectionalFactor,
                        gainNode.AbsoluteParettoValue));

                    List<ExternalRiskValues> erv = dict[taskKey].ExternalRisks;
                    foreach (ExternalRiskValues evalue in erv)
                    {
                        System.Diagnostics.Trace.WriteLine(String.Format("- Extrisk {0}: inherentMean={1} inherentStd={2} inherentVar={3} efectiveVat={4} priorityFigure={5} bestCaseContribution={6} worstCaseContribution={7}",
                            evalue.risk.Name, evalue.inherentMean, evalue.inherentStd, evalue.inherentVar, evalue.efectiveVar,
                            evalue.priorityFigure, evalue.bestCaseContribution, evalue.worstCaseContribution));
                    }
                }
                System.Diagnostics.Trace.WriteLine("Orin: Trace write");
                System.Diagnostics.Trace.TraceInformation("Orin: TraceInformation");

              
                // Configured summaries: each id string is parsed as a Guid, which throws on a
                // malformed id, and each summary uses its own SimulationConfig.
                if ( RiskGainParam.summaries_config != null )
                {
                    Dictionary<Guid, GainHierarchy> dict2 = (Dictionary<Guid, GainHierarchy>)project.modelProperty["idToGainNodeDictionary"];
                    List<SummaryResult> summary_results = new List<SummaryResult>();
                    foreach (Config.Summary summary in RiskGainParam.summaries_config)
                    {
                        SummaryResult sResult = new SummaryResult();
                        sResult.id = summary.id;
                        sResult.result = NodeResult(dict2[new Guid(summary.id)], summary.config);
                        summary_results.Add(sResult);
                    }
                    risk.summaries_cost = summary_results.ToArray();
                }

                { // Summaries
                    // Digest summaries: a result is built for every summary in the project digest,
                    // with ancestor external risks propagated.
                    Dictionary<Guid, GainHierarchy> dict2 = (Dictionary<Guid, GainHierarchy>)project.modelProperty["idToGainNodeDictionary"];
                    SimulationConfig summaryWorkConfig = new SimulationConfig();
                    summaryWorkConfig.wbs_propagate_external_risks = true;

                    IDictionary<ProjectModel.Summary, IList<LeafEntity>> summaryDigest = project.projectDigest.summaryDigest;

                    List<SummaryResult> rl = new List<SummaryResult>();
                    foreach (ProjectModel.Summary node in summaryDigest.Keys)
                    {
                        Guid key = node.Id;
                        RiskDistribution locDist = dict2[key].GetInherentRisk();
                        double locMean = locDist.Mean, locVar = locDist.Var;

                        RiskDistribution totalDist = dict2[key].GetAffectedInherentRisk();
                        double totMean = totalDist.Mean, totVar = totalDist.Var;

                        // partial_results keeps the node's local inherent mean and variance, while
                        // the mean and variance set here are replaced below by NodeResult's
                        // figures.
                        PartialResult[] prAlibi = new PartialResult[] { new PartialResult() { mean = locMean, variance = locVar } };
                        RiskResult rrAlibi = new RiskResult() { mean = totMean, variance = totVar, partial_results = prAlibi };
                        SummaryResult srAlibi = new SummaryResult() { id = key.ToString(), result = rrAlibi};
                        
                        // With propagation on, this result includes the external risks of every
                        // ancestor in the hierarchy.
                        RiskResult actualResult = NodeResult(dict2[key], summaryWorkConfig);
                        rrAlibi.mean = actualResult.mean;
                        rrAlibi.variance = actualResult.variance;
                        rl.Add(srAlibi);
                    }
                    
                    // Assigns summaries_cost again, so this digest-based array replaces any
                    // configured summaries set above.
                    risk.summaries_cost = rl.ToArray();
                   
                } //EOB Summaries
                { // Tasks
                    // Tasks follow the same pattern as the digest summaries and fill tasks_cost.
                    Dictionary<Guid, GainHierarchy> dict2 = (Dictionary<Guid, GainHierarchy>)project.modelProperty["idToGainNodeDictionary"];
                    SimulationConfig summaryWorkConfig = new SimulationConfig();
                    summaryWorkConfig.wbs_propagate_external_risks = true;

                    List<TaskResult> rl = new List<TaskResult>();
                    foreach (Task task in taskDigest.Keys)
                    {
                        Guid key = task.Id;
                        RiskDistribution locDist = dict2[key].GetInherentRisk();
                        double locMean = locDist.Mean, locVar = locDist.Var;

                        RiskDistribution totalDist = dict2[key].GetAffectedInherentRisk();
                        double totMean = totalDist.Mean, totVar = totalDist.Var;

                        PartialResult[] prAlibi = new PartialResult[] { new PartialResult() { mean = locMean, variance = locVar } };
                        RiskResult rrAlibi = new RiskResult() { mean = totMean, variance = totVar, partial_results = prAlibi };
                        TaskResult srAlibi = new TaskResult() { id = key.ToString(), result = rrAlibi };

                        RiskResult actualResult = NodeResult(dict2[key], summaryWorkConfig);
                        rrAlibi.mean = actualResult.mean;
                        rrAlibi.variance = actualResult.variance;
                        rl.Add(srAlibi);
                    }
                    risk.tasks_cost = rl.ToArray();
                    
                } // EOB Tasks
                // Only the cost member of the shared collection is set here.
                globalResult.cost_risk_result = risk;
            }
        }

        protected void ApplyCashflow(Model project)
        {
            CashflowSimulation RiskGainParam;
            CashflowRiskResult risk;

            RiskGainParam = this.resultsConfiguration.cashflow_simulation;

            this.parettoSize = RiskGainParam.paretto_size;
            // Setting isCashflow makes NodeResult negate the means for this run.
            this.isCashflow = true;

            risk = new CashflowRiskResult();
            risk.finished = true;
            risk.project_cashflow = NodeResult(project.gains, RiskGainParam.base_config);

            

            // Only configured summaries are produced for cashflow; without summaries_config,
            // summaries_cashflow is not assigned.
            if (RiskGainParam.summaries_config != null)
            {
                Dictionary<Guid, GainHierarchy> dict = (Dictionary<Guid, GainHierarchy>)project.modelProperty["idToGainNodeDictionary"];
                List<SummaryResult> summary_results = new List<SummaryResult>();
                foreach (Config.Summary summary in RiskGainParam.summaries_config)
                {
                    SummaryResult sResult = new SummaryResult();
                    sResult.id = summary.id;
                    sResult.result = NodeResult(dict[new Guid(summary.id)], summary.config);
                    summary_results.Add(sResult);
                }
                risk.summaries_cashflow = summary_results.ToArray();
            }

            globalResult.cashflow_risk_result = risk;
        }

        /// <summary>
        /// Returns the mean, variance, planned cost and optional pareto and cashflow data for one
        /// node. The node's ExternalRisks list is changed during the call and trimmed again at the
        /// end, so calls must not overlap on the same node.
        /// </summary>
        private RiskResult NodeResult(GainHierarchy node, SimulationConfig nodeConfig)
        {
            RiskResult result = new RiskResult();

            List<ExternalRiskValues> ancestorsExternalRisks = new List<ExternalRiskValues>();

            if (nodeConfig.wbs_propagate_external_risks)
            {
                // compile external risks from ancestors
                ancestorsExternalRisks = this.CompileAncestorsExternalRisks(node);
                // Appended before ResetExternalRisks and GetAffectedInherentRisk, so that those
                // calls see the ancestor risks too.
                node.ExternalRisks.AddRange(ancestorsExternalRisks);
            }
            node.ResetExternalRisks();
            RiskDistribution myRisk = node.GetAffectedInherentRisk();
            // Cashflow results flip the sign of the mean; for example, an affected mean of 500 is
            // reported as -500, and the variance is unchanged.
            if (isCashflow) result.mean = -myRisk.Mean;
            else result.mean = myRisk.Mean;
            result.variance = myRisk.Var;

            result.base_date = this.baseDate;
            result.base_dateSpecified = true;

            //cost element
            result.planned_cost = node.PlannedCost;
            result.planned_costSpecified = true;

            //entity pareto
            if (nodeConfig.entity_pareto)
            {
                node.CalculateTotalCorrectionalFactor();
                // The third argument is true when include_er_in_pareto is off; it is read from the
                // time simulation config even for cost and cashflow runs.
                result.entity_pareto = ComputeEntityParetto(node, parettoSize, !resultsConfiguration.time_simulation.include_er_in_pareto);
            }

            //cashflow distribution
            if (nodeConfig.cashflow_function)
            {
                result.cashflow_function = ComputeCashflowFunction(node);
                if (isCashflow)
                    foreach (CashflowValue value in result.cashflow_function)
                        value.mean = -value.mean;
            }

            // Removes every entry that appears in the ancestor list; without this step, ancestor
            // risks would pile up on the node across calls and be collected again by its
            // descendants.
            node.ExternalRisks.RemoveAll(new Predicate<ExternalRiskValues>(obj => ancestorsExternalRisks.Contains(obj)));

            result.calculation_method = CalculationMethod.MonteCarlo;

            return result;
        }

        /// <summary>
        /// Walks Parent links up to the root, nearest ancestor first; the root itself yields an
        /// empty list.
        /// </summary>
        private List<ExternalRiskValues> CompileAncestorsExternalRisks(GainHierarchy node)
        {
            List<ExternalRiskValues> externalRisks = new List<ExternalRiskValues>();
            GainHierarchy parentNode = node.Parent;
            while (parentNode != null)
            {
                externalRisks.AddRange(parentNode.ExternalRisks);
                parentNode = parentNode.Parent;
            }
            return externalRisks;
        }

        /// <summary>
        /// Returns twice the chosen quantile of a zero-mean normal with the effective variance: the
        /// 0.9 quantile for 90/10 percentiles, 0.8 for 80/20, and 0.99 otherwise.
        /// </summary>
        protected override double ComputeEfectiveCost(ExternalRiskValues externalRiskValue)
        {
            // An efectiveVar of 1 gives InvCDF(0.9) ≈ 1.2816, so a 90/10 risk returns about 2.563.
            NormalDist dist = new NormalDist(0, externalRiskValue.efectiveVar);
            if (externalRiskValue.risk.Distribution.Percentiles == DistributionPercentiles.Item90_10)
                return dist.InvCDF(0.9) * 2;
            if (externalRiskValue.risk.Distribution.Percentiles == DistributionPercentiles.Item80_20)
                return dist.InvCDF(0.8)*2;
            return dist.InvCDF(0.99) * 2;
        }
    }
}

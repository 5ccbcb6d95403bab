/*
 * Sets up the per-edge risk statistics that later Lichtenberg steps read. It walks the nodes in
 * topological order, and for each outgoing edge mapped to a step it derives a mean and variance
 * from the task's distribution, scaled by the step's share of the task's planned duration, then
 * folds in external risks. Edges with no step become deterministic and muted tasks get zero
 * spread. Project-level external risks are prepared before the loop because ApplyExternalRisks
 * reads them, and restrictions are applied after it so their values win.
 */
using Selledor.Baseline.ProjectModel;
using System;
using System.Collections.Generic;
using Selledor.Utils;

using Selledor.Baseline.Risk.RandomGenerators;
using Selledor.Baseline.Risk.Config;
using Selledor.Utils.Time;
using Task = Selledor.Baseline.ProjectModel.Task;
using Distribution = Selledor.Baseline.ProjectModel.Distribution;

namespace Selledor.Baseline.Risk
{
    public class LichtenbergInitialazingFilter : ModelFilter
    {
        /// <summary>
        /// Filled by PrepareGlobalExeternalRisks before the edge loop and read by
        /// ApplyExternalRisks for every unmuted step edge; the graph model holds the same list
        /// object.
        /// </summary>
        List<ExternalRiskValues> globalExternalRisks;
        /// <summary>
        /// Copied from the risk config in Apply; when false, ApplyExternalRisks leaves the
        /// task-based best and worst case contributions unchanged.
        /// </summary>
        bool includeErInPareto;
        /// <summary>
        /// Kept so the helper methods can read modelProperty, including the optional global
        /// distribution.
        /// </summary>
        Model projectModel;

        public override void Apply(Model projectModel)
        {
            // Must be stored before the helpers run, since ApplyExternalRisks reads this field
            // rather than a parameter.
            this.projectModel = projectModel;
            Node[] nodes = projectModel.graphModel.topologicalOrder;
            Dictionary<Edge, Step> edgeStepDict = (Dictionary<Edge, Step>)projectModel.modelProperty["edgesStepDictionary"];

            ITimeAdapter timeAdapter = (ITimeAdapter)projectModel.modelProperty["timeAdapter"];

            IDictionary<Task, ProjectDigest.TaskValue> taskDigest = projectModel.projectDigest.taskDigest;
            RiskConfig riskSimulationConfig = (RiskConfig)this.projectModel.modelProperty["riskSimulationConfig"];
            includeErInPareto = riskSimulationConfig.time_simulation.include_er_in_pareto;

            // Runs before the loop because ApplyExternalRisks adds every global risk's
            // contributions into each edge's totals.
            PrepareGlobalExeternalRisks(projectModel);

            for (int i = 0; i < nodes.Length; i++)
            {
                for (int j = 0; j < nodes[i].sucessors.Length; j++)
                {
                    Edge edge = nodes[i].sucessors[j];
                    // Edges without a step fall to the else branch and become deterministic.
                    if (edgeStepDict.ContainsKey(edge))
                    {
                        Step step = edgeStepDict[edge];
                        edge.step = step;
                        Task task = (Task)step.Task;
                        // Muted tasks get zero inherent mean and spread; the original values and
                        // the best and worst case contributions are not set on this path.
                        if (task.Muted)
                        {
                            edge.inherentVar = 0;
                            edge.inherentStd = 0;
                            edge.inherentMean = 0;
                        }
                        else
                        {
                            Distribution distribution;
                            // When a global distribution is configured it replaces every task's
                            // own distribution type.
                            if (projectModel.modelProperty.ContainsKey("globalRiskDistribution"))
                            {
                                distribution = (Distribution)this.projectModel.modelProperty["globalRiskDistribution"];
                            }
                            else
                            {
                                distribution = task.Distribution;
                            }

                            // A and B of the returned pair are used below as the task's mean and
                            // standard deviation.
                            Pair<double, double> taskDist = RandomGeneratorFactory.GetDistributionValues(distribution, task.DurationRisk, task, timeAdapter);
                            edge.bestCaseContribution = LichtenbergHelper.CalculateBestCaseContribution(taskDist, timeAdapter.GetDuration(task.Start, task.PlannedDuration)); ;
                            // Keeps the best and worst case shares summing to 1.
                            edge.worstCaseContribution = 1 - edge.bestCaseContribution;
                            double functionalDate = (timeAdapter.GetDuration(step.End.GetTimeStamp()) - timeAdapter.GetDuration(step.Start.GetTimeStamp()));

                            double taskDuration = timeAdapter.GetDuration(task.Start, task.PlannedDuration);

                            // Example: a step lasting 3 on a task with planned duration 10 gives
                            // 0.3; with A = 10 and B = 4 the step gets mean 3, variance 16 × 0.3 =
                            // 4.8 and std about 2.19, so the variance, not the std, scales with
                            // the step's share.
                            double stepProportion = functionalDate / taskDuration; //it should be a value between 0 and 1. 
                            edge.inherentMean = taskDist.A * stepProportion;
                            edge.inherentVar = (taskDist.B * taskDist.B) * stepProportion;
                            edge.inherentStd = Math.Sqrt(edge.inherentVar);
                            // The original values keep the task-only figures; ApplyExternalRisks
                            // then overwrites the inherent ones and compares against originalVar.
                            edge.originalMean = edge.inherentMean;
                            edge.originalStd = edge.inherentStd;
                            edge.originalVar = edge.inherentVar;


                            ApplyExternalRisks(taskDigest, edge, task, taskDist, stepProportion);
                        }
                    }
                    else
                    {
                        // Mean is the edge's fixed weight and variance is zero, so such edges add
                        // time but no uncertainty.
                        edge.inherentVar = edge.originalVar = 0;
                        edge.inherentStd = edge.originalStd = 0;
                        edge.inherentMean = edge.originalMean = edge.weigth;
                    }
                }
            }
            // Runs last so restriction values overwrite whatever the loop assigned to the
            // restricted edges and their lag edges.
            PrepareRestrictions(projectModel);
            
        }

        /// <summary>
        /// For each restriction, the mapped edge takes the restriction's mean and variance, with
        /// std as the square root of the variance. The first successor of that edge's destination
        /// node becomes a deterministic lag edge: its weight and mean equal the lag, its spread is
        /// zero, and it is marked as a relationship with forced slack. The destination node must
        /// have at least one successor.
        /// </summary>
        private void PrepareRestrictions(Model projectModel)
        {
            IDictionary<Restriction, Edge> restrictionsEdges = (IDictionary<Restriction, Edge>)projectModel.modelProperty["restrictionsEdgesDictionary"];
            foreach (KeyValuePair<Restriction, Edge> rePair in restrictionsEdges)
            {
                Restriction restriction = rePair.Key;
                Edge restrictedEdge = rePair.Value;

                restrictedEdge.originalMean = restrictedEdge.inherentMean = (double)restriction.Mean;
                restrictedEdge.originalVar
                    = restrictedEdge.inherentVar = (double)restriction.Variance;
                restrictedEdge.originalStd = restrictedEdge.inherentStd = Math.Sqrt(restriction.Variance);

                Edge lagEdge = restrictedEdge.dest.sucessors[0];
                lagEdge.IsRelationship = true;
                lagEdge.weigth = (double)restriction.Lag;
                lagEdge.forceSlack = true;
                lagEdge.inherentMean = lagEdge.originalMean = (double)restriction.Lag;
                lagEdge.inherentStd = lagEdge.originalStd = 0;
                lagEdge.inherentVar = lagEdge.originalVar = 0;
            }


        }

        /// <summary>
        /// Builds one ExternalRiskValues for each project-level association whose association and
        /// risk are both unmuted, using the global distribution when one is configured. The graph
        /// model and globalExternalRisks receive the same list object, and an empty digest yields
        /// an empty list.
        /// </summary>
        void PrepareGlobalExeternalRisks(Model projectModel)
        {
            List<ExternalRiskValues> externalRiskValuesList = new List<ExternalRiskValues>();
            foreach (ExternalRiskAssociation riskAssociation in projectModel.projectDigest.WBSLevelTimeRiskDigest)
            {
                if ((!riskAssociation.Muted) && (!riskAssociation.ExternalRisk.Muted))
                {
                    ExternalRiskValues externalRiskValues = new ExternalRiskValues();
                    Distribution distribution;
                    if (projectModel.modelProperty.ContainsKey("globalRiskDistribution"))
                    {
                        distribution = (Distribution)projectModel.modelProperty["globalRiskDistribution"];
                    }
                    else
                    {
                        distribution = riskAssociation.ExternalRisk.Distribution;
                    }

                    var riskdist = new RiskDistribution(RandomGeneratorFactory.GetDistributionValues(distribution, riskAssociation.Risk));
                    externalRiskValues.risk = riskAssociation.ExternalRisk;
                    externalRiskValues.inherentMean = riskdist.Mean;
                    externalRiskValues.inherentVar = riskdist.Var;
                    externalRiskValues.inherentStd = riskdist.Std;

                    externalRiskValues.worstCaseContribution = LichtenbergExternalRiskFunctions.NegativeInfluence(riskdist);
                    externalRiskValues.bestCaseContribution = LichtenbergExternalRiskFunctions.PositiveInfluence(riskdist);
                    externalRiskValuesList.Add(externalRiskValues);
                }
            }

            projectModel.graphModel.globalExternalRisks = externalRiskValuesList;
            globalExternalRisks = externalRiskValuesList;
        }

        /// <summary>
        /// Attaches task-level external risks to a step edge and adjusts its figures. Each unmuted
        /// association yields an ExternalRiskValues that is added to edge.externalRisks, and its
        /// best and worst case contributions are summed. The inherent mean, std and variance are
        /// then replaced by the task distribution combined with those task risks and scaled by
        /// stepProportion. The task must have an entry in taskDigest.
        /// </summary>
        void ApplyExternalRisks(IDictionary<Task, ProjectDigest.TaskValue> taskDigest, Edge edge, Task task, Pair<double, double> taskDist, double stepProportion)
        {
            RiskDistribution taskRiskDistribution = new RiskDistribution(taskDist);
            double erWorstCase = 0;
            double erBestCase = 0;
            foreach (ExternalRiskAssociation riskAssociation in taskDigest[task].extTimeRiskAssoc)
            {
                if ((!riskAssociation.Muted) && (!riskAssociation.ExternalRisk.Muted))
                {

                    ExternalRiskValues externalRiskValues = new ExternalRiskValues();
                    Distribution distribution;
                    if (projectModel.modelProperty.ContainsKey("globalRiskDistribution"))
                    {
                        distribution = (Distribution)projectModel.modelProperty["globalRiskDistribution"];
                    }
                    else
                    {
                        distribution = riskAssociation.ExternalRisk.Distribution;
                    }

                    var riskdist = new RiskDistribution(RandomGeneratorFactory.GetDistributionValues(distribution, riskAssociation.Risk));

                    externalRiskValues.inherentStd = riskdist.Std;
                    externalRiskValues.inherentVar = riskdist.Var;
                    externalRiskValues.inherentMean = riskdist.Mean;
                    externalRiskValues.risk = riskAssociation.ExternalRisk;
                    externalRiskValues.bestCaseContribution = LichtenbergExternalRiskFunctions.PositiveInfluence(riskdist);
                    externalRiskValues.worstCaseContribution = LichtenbergExternalRiskFunctions.NegativeInfluence(riskdist);
                    erBestCase += externalRiskValues.bestCaseContribution;
                    erWorstCase += externalRiskValues.worstCaseContribution;
                    
                    edge.externalRisks.Add(externalRiskValues);
                }
                
            }
            // Only the edge's own task-level risks enter the inherent figures; global risks are
            // left out here.
            RiskDistribution errbRiskDistribution = LichtenbergExternalRiskFunctions.ApplyExternalRisks(taskRiskDistribution, edge.externalRisks, true, false, stepProportion);
            edge.inherentMean = errbRiskDistribution.Mean;
            edge.inherentStd = errbRiskDistribution.Std;
            edge.inherentVar = errbRiskDistribution.Var;
            // aplying global external risk 
            foreach (ExternalRiskValues externalRiskValues in globalExternalRisks)
            {
                // Global risks count toward the normalized shares even though they did not shape
                // the inherent values above.
                erBestCase += externalRiskValues.bestCaseContribution;
                erWorstCase += externalRiskValues.worstCaseContribution;
            }
            double sum;
            // Normalizes so the two shares sum to 1, so totals of 0.6 and 0.2 become 0.75 and
            // 0.25. With no contributing risks, or a total that is not positive, both shares fall
            // back to 0.5.
            if ((erBestCase + erWorstCase) > 0)
            {
                sum = erBestCase + erWorstCase;
                erBestCase = erBestCase / sum;
                erWorstCase = erWorstCase / sum;
            }
            else
            {
                erBestCase = erWorstCase = 0.5;
            }
            
            // A copy is extended so edge.externalRisks keeps only task-level risks, while
            // globalAffectedInherentRisk reflects task and global risks together.
            List<ExternalRiskValues> stepExternalRisks = new List<ExternalRiskValues>(edge.externalRisks);
            stepExternalRisks.AddRange(globalExternalRisks);
            edge.globalAffectedInherentRisk = LichtenbergExternalRiskFunctions.ApplyExternalRisks(taskRiskDistribution, stepExternalRisks, false, false, stepProportion);

            if (includeErInPareto)
            {
                // Weight is the share of the global-affected variance that comes from external
                // risks, e.g. 4 against an original 3 gives 0.25; a zero variance there gives a
                // weight of zero.
                double weight = edge.globalAffectedInherentRisk.Var > 0 ? Math.Abs(edge.globalAffectedInherentRisk.Var - edge.originalVar) / edge.globalAffectedInherentRisk.Var : 0;
                // Blends the task's own shares with the normalized external shares by weight. With
                // weight 0.25, best 0.4 and erBestCase 0.8, the result is 0.3 + 0.2 = 0.5. Because
                // both pairs sum to 1, the blended pair does too.
                edge.bestCaseContribution = (edge.bestCaseContribution * (1 - weight)) + (erBestCase * weight);
                edge.worstCaseContribution = (edge.worstCaseContribution * (1 - weight)) + (erWorstCase * weight);
            }
        }
    } // end of class
} // end of name space Selledor.Baseline.Risk

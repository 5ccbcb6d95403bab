/*
 * Prepares every graph edge for risk propagation by giving it an inherent mean, variance and
 * standard deviation. Nodes are walked in topological order and each outgoing edge is checked
 * against the edge-to-step map. Mapped edges take their figures from their task's RiskResult, and
 * the rest become deterministic with their weight as mean. The original fields copy the inherent
 * values, so later stages can change the inherent ones and still read the starting point.
 */
using System;
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.Result;
using Selledor.Utils;
using Selledor.Utils.Statistics;

namespace Selledor.Baseline.Risk
{
    internal class LichtenbergEnterpriseInitializingFilter:ModelFilter
    {
        public override void Apply(Model projectModel)
        {
            Node[] arr = projectModel.graphModel.topologicalOrder;

            // Both model properties must be present with these types, or the indexer or the cast
            // throws.
            Dictionary<Edge, Step> dict = (Dictionary<Edge, Step>)projectModel.modelProperty["edgesStepDictionary"];
            LeafEntityProjectData taskProjectData = (LeafEntityProjectData)projectModel.modelProperty["taskProjectsData"];
            for (int i = 0; i < arr.Length; i++)
                for (int j = 0; j < arr[i].sucessors.Length; j++)
                    if (dict.ContainsKey(arr[i].sucessors[j]))
                    {
                        Edge edge = arr[i].sucessors[j];
                        edge.step = dict[edge];

                        Task task = dict[edge].Task as Task;
                        RiskResult RR = (RiskResult)(taskProjectData[task.Id]);
                        Pair<double, double> caseValues = RR.DurationBestAndWorstCases;
                        

                        edge.bestCaseContribution = caseValues.A;
                        edge.worstCaseContribution = caseValues.B;

                        edge.inherentMean = RR.mean;
                        edge.inherentVar = RR.variance;
                        // The task result stores variance, so std is its square root; for example,
                        // variance 4 gives std 2.
                        edge.inherentStd = Math.Sqrt(RR.variance);
                        edge.originalMean = edge.inherentMean;
                        edge.originalStd = edge.inherentStd;
                        edge.originalVar = edge.inherentVar;
                        edge.globalAffectedInherentRisk = new RiskDistribution(edge.inherentMean, edge.inherentStd);
                    }
                    else
                    {
                        Edge edge = arr[i].sucessors[j];
                        edge.inherentVar = edge.originalVar = 0;
                        edge.inherentStd = edge.originalStd = 0;
                        // Unmapped edges carry no uncertainty: zero variance and std, and their
                        // weight as the mean.
                        edge.inherentMean = edge.originalMean = edge.weigth;
                        
                    }
            // Resets the global external risk list to empty on every run.
            projectModel.graphModel.globalExternalRisks = new List<ExternalRiskValues>();
        }
    }
}

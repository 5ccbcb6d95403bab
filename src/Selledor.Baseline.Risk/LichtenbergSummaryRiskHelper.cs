/*
 * Approximates a summary (WBS) task's risk distribution from the accumulated risks of its tasks.
 * GetSummaryRisks reads the model's graph and picks the accumulated mean and std of those summary
 * tasks that have no other task of the same summary downstream. ArrayRisk merges these in pairwise
 * rounds; each merge yields a shifted distribution and splits criticality between the original
 * inputs behind each side. The result keeps the mean of the final merge and uses as std the square
 * root of the inputs' variances, each weighted by its final criticality index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// Helper class to compute the risk probability distribution
    /// of a summary task/wbs
    /// </summary>
    internal static class LichtenbergSummaryRiskHelper
    {
        /// <summary>
        /// Compues a risk probability distribution that is better aproximation
        /// of the real probability distribution of an array of risk
        /// </summary>
        /// <param name="risks">Array of risk to be aggregeted
        /// in a best consolidated risk
        /// </param>
        /// <returns></returns>
        public static RiskDistribution ArrayRisk(RiskDistribution[] risks)
        {
            // An empty array gives a zero-mean, zero-std distribution, and a single risk is
            // returned as the same instance without any merging.
            if (risks.Length == 0)
                return new RiskDistribution(0.0, 0.0);
            if (risks.Length==1)
                return risks[0];

            List<VirtualMeb> initialVirtualList
                = FromRiskToVirtualMebs(risks);
            
            Queue<VirtualMeb> queue = new Queue<VirtualMeb>();
           
            foreach (VirtualMeb virtualMeb in initialVirtualList)
            {
                // Each original input lists itself among its antecessors, so criticality updates
                // made during merges reach it.
                virtualMeb.antecessors.Add(virtualMeb);
                queue.Enqueue(virtualMeb);
            }
            /*Lichtenberg Time Risk Analysis Algoritm*/
            while (queue.Count > 1)
            {
                // Each round pairs neighbours and carries an odd one over unchanged, so 5 inputs
                // go to 3, then 2, then 1.
                Queue<VirtualMeb> queueIterationNext = new Queue<VirtualMeb>();
                while (queue.Count >= 2)
                {

                    VirtualMeb m1 = queue.Dequeue();
                    VirtualMeb m2 = queue.Dequeue();
                    VirtualMeb m = ComputesMeb(m1, m2);
                    queueIterationNext.Enqueue(m);
                    
                }
                if (queue.Count == 1)
                {
                    queueIterationNext.Enqueue(queue.Dequeue());
                }
                queue = queueIterationNext;
            }
            /*--------------------------------------------*/
            VirtualMeb ret = queue.Dequeue();
            // Weights each original variance by its final criticality; for example, variances 4
            // and 1 with indices 0.7 and 0.3 give 3.1, so the std is about 1.76.
            double totalVariance = 0;
            
            initialVirtualList
                .ForEach((m) => 
                {
                    totalVariance += m.risk.Var
                        * m.criticalityIndex;
                }
            );

            return
                new RiskDistribution(
                    ret.risk.Mean,
                    Math.Sqrt(totalVariance));  
        }

        /// <summary>
        /// Merges two nodes into one: the side with the larger mean dominates, and ties go to m2.
        /// The result's mean is the dominant mean plus ci times the average std, and its std is
        /// that average; the dominant side's originals keep 1-ci of their criticality and the other
        /// side's keep ci.
        /// </summary>
        private static VirtualMeb ComputesMeb(VirtualMeb m1, VirtualMeb m2)
        {
            VirtualMeb m = new VirtualMeb();

            double typicalDeviation =
                    (m1.risk.Std + 
                    m2.risk.Std
                    ) / 2;
            double diffMean = Math.Abs(m1.risk.Mean - m2.risk.Mean);
            double ci = 0.0;
            // ci stays 0 when the average std is 0, which avoids dividing by zero, or when the
            // normalized mean gap is at least 4.18737752. For example, (12, 2) and (10, 4) give an
            // average std of 3 and a ratio of about 0.667, so ci is computed.
            if (typicalDeviation != 0 && (diffMean / typicalDeviation) < 4.18737752)
            {
                ci = LichtenbergPropageteRiskFilter.EnhasedCriticalityIndexFunction(
                    (diffMean) / typicalDeviation);
            }

            
            /*In Lichtenberg paper, here m2_was_simpler
             is defined as constant 1.0. This simplification 
            causes ignition of the accumulated risk 
            of the path with less critical index,
            this does not reflect in the real risk path 
            non appropem risk path with zero mean risk and 
            with non zero deviation does not influences in the
            accumulates mean path, in this scenario critical index
            of non null deviations part is not annihilated. *
             */
            double localCiA;
            double localCiB;    
         
            if (m1.risk.Mean > m2.risk.Mean)
            {
                localCiA = 1.0 - ci;
                localCiB = ci;
                // With ci 0 the dominant distribution is taken unchanged.
                if (ci == 0.0)
                {
                    m.risk = m1.risk;
                }
                else
                {
                    m.risk = new RiskDistribution(
                    (ci * typicalDeviation) + m1.risk.Mean,
                    typicalDeviation);
                }
                

            }
            else
            {
                localCiA = ci;
                localCiB = 1.0 - ci;
                if (ci == 0.0)
                {
                    m.risk = m2.risk;
                }
                else {
                    m.risk = new RiskDistribution(
                    (ci * typicalDeviation) + m2.risk.Mean,
                    typicalDeviation);
                }

            }

            // Every original under each side is scaled, so after all rounds an original's index is
            // the product of its shares along its chain of merges.
            m1.antecessors.ForEach
                (
                    m_ =>
                    m_.criticalityIndex
                        = m_.criticalityIndex * localCiA
                );

            m2.antecessors.ForEach
                (
                    m_ =>
                    m_.criticalityIndex
                        = m_.criticalityIndex * localCiB
                );

            // The merged node carries all originals for later rounds; it is not in
            // initialVirtualList, so it adds nothing to totalVariance itself.
            m.antecessors.AddRange(m1.antecessors);
            m.antecessors.AddRange(m2.antecessors);
            return m;
        }

        private static List<VirtualMeb> FromRiskToVirtualMebs(RiskDistribution[] risks)
        {
            List<VirtualMeb> ret = new List<VirtualMeb>();

            VirtualMeb vm;

            foreach (RiskDistribution risk in risks)
            {
                vm = new VirtualMeb();
                // Every input starts fully critical, with index 1.0.
                vm.criticalityIndex = 1.0;
                vm.risk = risk;
                ret.Add(vm);
            }

            return ret;
        }

        /// <summary>
        /// Needs "relanchorsToNodesDictionary" in modelProperty and accMean/accStd already set on
        /// the nodes; each task maps to the graph node of its last step marker.
        /// </summary>
        public static RiskDistribution[] GetSummaryRisks(Guid summary, Model projectModel)
        {
            ISet<Task> stasks = getSummaryTasks(summary, projectModel);
            IDictionary<RelationshipAnchor, Node> a2n = (IDictionary<RelationshipAnchor, Node>)projectModel.modelProperty["relanchorsToNodesDictionary"];
            ISet<Node> summaryTasksNodes = new HashSet<Node>();
            foreach (Task t in stasks)
            {
                summaryTasksNodes.Add(    
                    a2n[(RelationshipAnchor)t.StepMarkers[t.StepMarkers.Count-1]]);
            }
            List<RiskDistribution> accomulated = new List<RiskDistribution>();
            foreach (Node node in summaryTasksNodes)
            {
                // Only summary tasks with no other summary task reachable downstream contribute,
                // since later nodes on the same path already accumulate the earlier ones.
                if (IsLastSummaryTaskInPath(node, summaryTasksNodes))
                { 
                    accomulated.Add(new RiskDistribution(node.accMean,node.accStd));
                }
            
            }
            return accomulated.ToArray();
        
        }

        private static ISet<Task> getSummaryTasks(Guid summary, Model projectModel)
        {
            ISet<Task> sumario = new HashSet<Task>();
            // The summary Guid resolves through the digest to its leaf list; each leaf is cast to
            // Task, and that cast throws for any other kind of leaf.
            IList<LeafEntity> tarefas = (IList<LeafEntity>)projectModel.projectDigest.summaryDigest[
                                                        projectModel.projectDigest.guidToSummary[summary]];
            foreach (LeafEntity leaf in tarefas)
            {
                sumario.Add((Task)leaf);
            }
            return sumario;
        }

        /// <summary>
        /// Walks every successor reachable from the node depth-first and returns false at the first
        /// node that belongs to the summary's set; it returns true when none can be reached.
        /// </summary>
        static private Boolean IsLastSummaryTaskInPath(Node targetNode, ISet<Node> summaryTasksNodes)
        {
            Stack<Node> iterationNodeSet = new Stack<Node>();
            foreach (Edge edge in targetNode.sucessors)
            {
                iterationNodeSet.Push(edge.dest);
            }


            while (iterationNodeSet.Count > 0)
            {
                Node nextNode = iterationNodeSet.Pop();
                if (summaryTasksNodes.Contains(nextNode))
                {
                    return false;
                }
                foreach (Edge edge in nextNode.sucessors)
                {
                    iterationNodeSet.Push(edge.dest);
                }
            }
            return true;
        }

        /// <summary>
        /// A working node in the merge: its risk, the criticality index used only for original
        /// inputs, and the originals merged into it.
        /// </summary>
        private class VirtualMeb
        {
            public RiskDistribution risk;
            public double criticalityIndex;
            public List<VirtualMeb> antecessors = new List<VirtualMeb>();
        }
    }
}

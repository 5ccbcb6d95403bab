/*
 * Rewrites the project graph so that each edge whose step holds a Task with IsImpactRisk set
 * becomes a probabilistic split. An edge from A to B is replaced by two parallel branches that
 * rejoin at B. One branch carries the original edge between two new virtual nodes. The other
 * carries a new slack edge holding the edge's planned weight. The pair is recorded in the model's
 * BranchMap with probabilities p and 1 - p, and the four new nodes go into the graph through
 * InsertNodes.
 */
using System;
using System.Collections.Generic;

using Selledor.Baseline.ProjectModel;
using Selledor.Utils.Statistics;
using Selledor.Utils.Time;
using Selledor.Utils;
using Selledor.Baseline.Tracking.Common;

namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// NOTE: This filter assumes that the BranchMap has been loaded with
    /// a initial conditional branch and corresponding edges 
    /// connecting it to the rest of the model DAG.
    /// </summary>
    public class LichtenbergImpactRiskAdapterFilter : ModelFilter
    {
        public override void Apply(Model projectModel)
        {
            BranchMap branchMap = (BranchMap)projectModel.modelProperty["probBranchToEdgeList"];
            Dictionary<Edge, Step> edgeStep = (Dictionary<Edge, Step>)projectModel.modelProperty["edgesStepDictionary"];
            projectModel.graphModel.ReindexNodes();

            for (int t = 0; t < projectModel.graphModel.topologicalOrder.Length; t++)
            {

                Node v = projectModel.graphModel.topologicalOrder[t];
                List<Edge> edgesToAddImpactRisk = null;

                // Impact-risk edges are gathered first and changed only after the scan ends,
                // because CreateImpactRiskMesh resizes and rewrites v.sucessors.
                for (int s = 0; s < v.sucessors.Length; s++)
                {
                    Edge e = v.sucessors[s];
                    // Only edges that have an edgeStep entry whose Task is a Task with
                    // IsImpactRisk qualify; the list is created lazily, so nodes without such
                    // edges allocate nothing.
                    if (edgeStep.ContainsKey(e) && edgeStep[e].Task is Task && ((Task)edgeStep[e].Task).IsImpactRisk)
                    {
                        if (edgesToAddImpactRisk == null)
                        {
                            edgesToAddImpactRisk = new List<Edge>();
                        }
                        // is impact risk
                        edgesToAddImpactRisk.Add(e);
                    }

                }


                if (edgesToAddImpactRisk != null)
                {
                    foreach (Edge e in edgesToAddImpactRisk)
                    {
                        // add impact risks
                        CreateImpactRiskMesh(projectModel, e, branchMap, ((Task)edgeStep[e].Task).ImpactRiskProbability);
                        // Each mesh hands four virtual nodes to InsertNodes, so t moves on by four
                        // per mesh; for example, two impact-risk edges on one node move t forward
                        // by eight before the loop's own increment.
                        t = t + 4;
                    }
                }
            }

        }

        /// <summary>
        /// Splits impactRiskEdge (A to B) into a risk branch A, riskIn, riskOut, B that reuses the
        /// edge object, and a slack branch A, originalIn, originalOut, B; p is the probability
        /// given to the risk branch.
        /// </summary>
        internal void CreateImpactRiskMesh(Model projectModel, Edge impactRiskEdge, BranchMap branchMap, double p)
        {
            Node[] sorted = projectModel.graphModel.topologicalOrder;
            // Captured before any rewiring; it is the position later passed to InsertNodes.
            int impactRiskOrder = impactRiskEdge.source.order;


            Node originalNodeA = impactRiskEdge.source;
            Node originalNodeB = impactRiskEdge.dest;

            Node virtualRiskIn = new Node();
            Node virtualRiskOut = new Node();
            Node virtualOriginalIn = new Node();
            Node virtualOriginalOut = new Node();

            virtualRiskIn.type = NodeType.VIRTUAL;
            virtualRiskOut.type = NodeType.VIRTUAL;
            virtualOriginalIn.type = NodeType.VIRTUAL;
            virtualOriginalOut.type = NodeType.VIRTUAL;

            // A gains one successor slot: the edge's old slot now points to the risk branch and
            // the new last slot to the slack branch, so A's other successors keep their indices.
            Array.Resize(ref originalNodeA.sucessors, originalNodeA.sucessors.Length + 1);

            originalNodeA.sucessors[impactRiskEdge.indexAsSucessor] = new Edge(originalNodeA, virtualRiskIn);
            originalNodeA.sucessors[originalNodeA.sucessors.Length - 1] = new Edge(originalNodeA, virtualOriginalIn);

            // Example: p = 0.3 records the risk branch with 0.3 and the slack branch with 0.7.
            AddBranchToMap(branchMap, originalNodeA, originalNodeA.sucessors[impactRiskEdge.indexAsSucessor], originalNodeA.sucessors[originalNodeA.sucessors.Length - 1], p);

            // The original Edge object is moved rather than replaced, so lookups keyed on it, such
            // as edgeStep, still find it between the two risk nodes.
            impactRiskEdge.source = virtualRiskIn;
            impactRiskEdge.dest = virtualRiskOut;

            virtualRiskIn.predecessors = new Edge[] { originalNodeA.sucessors[impactRiskEdge.indexAsSucessor] };
            virtualRiskIn.sucessors = new Edge[] { impactRiskEdge };


            virtualRiskOut.predecessors = new Edge[] { impactRiskEdge };
            virtualRiskOut.sucessors = new Edge[] { new Edge(virtualRiskOut, originalNodeB) };


            Edge impactRiskSlack = new Edge(virtualOriginalIn, virtualOriginalOut);
            virtualOriginalIn.predecessors = new Edge[] { originalNodeA.sucessors[originalNodeA.sucessors.Length - 1] };
            virtualOriginalIn.sucessors = new Edge[] { impactRiskSlack };

            virtualOriginalOut.predecessors = new Edge[] { impactRiskSlack };
            virtualOriginalOut.sucessors = new Edge[] { new Edge(virtualOriginalOut, originalNodeB) };

            // B likewise keeps the edge's old predecessor slot for the risk branch and appends the
            // slack branch, so B ends with one more predecessor than before.
            Array.Resize(ref originalNodeB.predecessors, originalNodeB.predecessors.Length + 1);

            originalNodeB.predecessors[impactRiskEdge.indexAsPredecessor] = virtualRiskOut.sucessors[0];
            originalNodeB.predecessors[originalNodeB.predecessors.Length - 1] = virtualOriginalOut.sucessors[0];

            impactRiskSlack.inherentMean = impactRiskEdge.plannedWeigth;
            impactRiskSlack.step = impactRiskEdge.step;
            // Add the new nodes

            Node[] nds = new Node[]{virtualRiskIn, virtualRiskOut, virtualOriginalIn, virtualOriginalOut};
            projectModel.graphModel.InsertNodes(impactRiskOrder, nds);
        }

        /// <summary>
        /// Each call adds an entry under a new ProbabilisticRelationship key, mapping to the two
        /// branch edges with probabilities p and 1 - p, which sum to 1.
        /// </summary>
        private void AddBranchToMap(BranchMap branchMap, Node nA, Edge edgeA, Edge edgeB, double p)
        {
            ProbabilisticRelationship p1 = new ProbabilisticRelationship();
            branchMap[p1] = new List<Pair<Edge, double>>(new Pair<Edge, double>[] { new Pair<Edge, double>(edgeA, p), new Pair<Edge, double>(edgeB, 1 - p) });
        }
    }
}

/*
 * Samples which branch of each probabilistic relationship is active in the current scenario and
 * disables the rest on the graph built by GanttModelCreationFilter. Reset re-enables everything
 * before the next scenario.
 */
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.RandomGenerators;
using Selledor.Baseline.Tracking.Common;

namespace Selledor.Baseline.Risk
{
    internal class ProbabilisticBranchFilter : ModelFilter
    {
        private IDictionary<RelationshipAnchor, Node> relAnchors2Nodes;

        public override void Initialize(Model projectModel)
        {
            relAnchors2Nodes = (IDictionary<RelationshipAnchor, Node>)projectModel.modelProperty[ModelConst.RELANCHORS_TO_NODES_DICTIONARY];
        }

       

        public override void Apply(Model projectModel)
        {
            double randomN;
            double probabilityAcum;
            foreach(ProbabilisticRelationship probRelation in projectModel.project.ProbabilisticRelationships)
            {
                // One draw is made per relationship, and the associations split the interval in
                // their listed order.
                randomN = Uniform01RandomGenerator.GetInstance().GenerateNumber();
                probabilityAcum = 0;
                foreach(ProbabilisticAssociation probAssoc in probRelation.To)
                {
                    if(probAssoc.TrackingBranchSatate == BranchState.None)
                    {
                        // A branch is kept when the draw falls in [acc, acc + p). With
                        // probabilities 0.3 and 0.7 and a draw of 0.45, the first range [0, 0.3)
                        // misses and is disabled, while the second, [0.3, 1.0), keeps its branch.
                        // If the probabilities sum to no more than the draw, every untracked
                        // branch is disabled.
                        if (!(probabilityAcum <= randomN && randomN < probabilityAcum + probAssoc.Probability))
                        {
                            BranchUtils.MarkBrachAsDisabled(relAnchors2Nodes[probRelation.From], relAnchors2Nodes[probAssoc.Anchor]);
                        }
                    }
                    else if(probAssoc.TrackingBranchSatate == BranchState.Discarded)
                    {
                        BranchUtils.MarkBrachAsDisabled(relAnchors2Nodes[probRelation.From], relAnchors2Nodes[probAssoc.Anchor]);
                    }

                   

                    // Accumulation also runs for tracked branches, so they still take up their
                    // slice of the interval.
                    probabilityAcum += probAssoc.Probability;
                }// end of foreach ProbAssoc


            }
        }

        public override void Reset(Model projectModel)
        {
            // This is the same reset as in ConditionalBranchFilter: every node in the order and
            // all of its incoming edges become enabled.
            Node[] orderedNodes = projectModel.graphModel.topologicalOrder;
            for (int i = 0; i < orderedNodes.Length; i++)
            {
                for (int j = 0; j < orderedNodes[i].predecessors.Length; j++)
                {
                    orderedNodes[i].predecessors[j].enabled = true;
                }
                orderedNodes[i].enabled = true;
            }
        }

        public override void Finish()
        {
            relAnchors2Nodes = null;
        }
    }
}

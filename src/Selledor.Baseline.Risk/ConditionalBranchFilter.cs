/*
 * Decides, for each scenario, which conditional branches of the scheduling graph stay active.
 * Initialize reads the anchor-to-node dictionary and the time adapter that
 * GanttModelCreationFilter.Apply stores in the model, so that filter must have run first. Apply
 * disables branches by comparing the weight on each relationship's source node with each branch's
 * limits. Reset re-enables every node and incoming edge before the next scenario.
 */
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Utils.Time;
using Selledor.Baseline.Tracking.Common;

namespace Selledor.Baseline.Risk
{
    internal class ConditionalBranchFilter : ModelFilter
    {
        private IDictionary<RelationshipAnchor, Node> relAnchors2Nodes;
        private ITimeAdapter timeAdapter;

        public override void Initialize(Model projectModel)
        {
            relAnchors2Nodes = (IDictionary<RelationshipAnchor, Node>)projectModel.modelProperty[ModelConst.RELANCHORS_TO_NODES_DICTIONARY];
            timeAdapter = (ITimeAdapter)projectModel.modelProperty[ModelConst.TIME_ADAPTER];
        }

        public override void Apply(Model projectModel)
        {
            double weightPath;
            int lowerLimit;
            int upperLimit;
            foreach(ConditionalRelationship condRelation in projectModel.project.ConditionalRelationships)
            {
                // The branch test uses the pathWeight held on the node of the relationship's From
                // anchor. It is read once and shared by all of that relationship's associations.
                weightPath = relAnchors2Nodes[condRelation.From].pathWeight;
                foreach (ConditionalAssociation condAssoc in condRelation.To)
                {
                    if(condAssoc.TrackingBranchSatate == BranchState.None)
                    {
                        // Both limits are cast to int, so fractional durations are truncated.
                        lowerLimit = (int)timeAdapter.GetDuration(condAssoc.LimitInferior);
                        upperLimit = (int)timeAdapter.GetDuration(condAssoc.LimitSuperior);

                        // A branch stays enabled only when weightPath lies in the half-open range
                        // (lower, upper]. With limits 5 and 10, a weight of 10 keeps it and a
                        // weight of 5 disables it.
                        if (!(lowerLimit < weightPath && weightPath <= upperLimit))
                        {
                            BranchUtils.MarkBrachAsDisabled(relAnchors2Nodes[condRelation.From], relAnchors2Nodes[condAssoc.Anchor]);
                        }
                    }
                    else if(condAssoc.TrackingBranchSatate == BranchState.Discarded)
                    {
                        // Branches discarded by tracking are disabled without testing limits; any
                        // other tracked state leaves the branch as it is.
                        BranchUtils.MarkBrachAsDisabled(relAnchors2Nodes[condRelation.From], relAnchors2Nodes[condAssoc.Anchor]);
                    }
                    
                }// end of foreach CondAssoc
            }// end of foreach condRelation
        }

        public override void Reset(Model projectModel)
        {
            // Sets enabled back to true for every node in the topological order and for each of
            // its predecessor edges, so a scenario does not start with branches disabled by the
            // previous Apply.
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
            timeAdapter = null;
        }
    }
}

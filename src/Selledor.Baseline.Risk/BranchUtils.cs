using Selledor.Baseline.ProjectModel;
using Selledor.Utils;
using System.Collections.Generic;

namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// Contains methods to basic operation on branches.
    /// </summary>
    internal static class BranchUtils
    {

        /// <summary>
        /// Mark a given brach in the model digraph as disabled for Simulation.
        /// </summary>
        /// <param name="sourceNode">branch node diverge from this node</param>
        /// <param name="destNode">branch node converge to this node</param>
        public static void MarkBrachAsDisabled(Node sourceNode, Node destNode)
        {
            // Disables the branch edge and then spreads the disabled state downstream to nodes
            // whose only incoming edges are disabled ones.
            Stack<Node> stack = new Stack<Node>();

            // Mark the edge in the branch as disabled
            destNode.EdgeToPredecessor(sourceNode).enabled = false;

            // Starting from the node connected to the "destNode" through the disabled
            // edge, disable all nodes and edges in the digraph that belongs to the respective
            // branch

            stack.Push(destNode);

            while (stack.Count > 0)
            {
                Node curr = stack.Pop();

                // Check if the node has other path besides the disabled one.
                bool otherPath = false;
                bool disabledIncomingBranch = false;

                foreach (Edge e in curr.predecessors)
                {
                    if (e.enabled)
                    {
                        otherPath = true;
                    }
                    else
                    {
                        disabledIncomingBranch = true;
                    }
                }

                // The node belong to the disabled branch only if it doesnt have other path to any of its
                // predecessors. 
                if ((disabledIncomingBranch) && (!(otherPath)))
                {
                    curr.enabled = false;

                    // Push all the successors of the current node.
                    foreach (Edge e in curr.sucessors)
                    {
                        // Since the node belongs to the disable branch, so its outgoing edges too. However we might find out
                        // that a particular successor doesnt belong to the disabled branch later in the iteration, in which case
                        // we re-enable the edge later.
                        e.enabled = false;
                        // A node reached from several disabled routes may be pushed and handled
                        // more than once.
                        stack.Push(e.dest);
                    }
                }

                if (disabledIncomingBranch)
                {
                    if (otherPath)
                    {
                        // A task marker reached through another route re-enables its chain of
                        // predecessors that carry the same id, meaning nodes of the same task.
                        if (curr.type == NodeType.STEP_MARKER && curr.anchor>0)
                        {
                            Node currPos = curr;
                            Node prev = null;
                            // The loop ends when a pass finds no same-id predecessor, so currPos
                            // stays unchanged.
                            while (!(currPos == prev))
                            {
                                prev = currPos;
                                foreach(Edge predecessor in currPos.predecessors)
                                {
                                    if (predecessor.source.id == currPos.id)
                                    {
                                        predecessor.enabled = true;
                                        predecessor.source.enabled = true;
                                        currPos = predecessor.source;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the model association list and stores it in the project model object.
        /// </summary>
        /// <param name="projectModel">with retrieved information from project parameter</param>
        /// <returns>creates the mapping between model probabilistic relationship to respective
        /// risk network changing edges</returns> 
        public static BranchMap GetBranchMapping(Model projectModel)
        {
            // Requires modelProperty to hold "relanchorsToNodesDictionary"; a missing key throws.
            var prs = projectModel.project.ProbabilisticRelationships;
            IDictionary<RelationshipAnchor, Node> relAnchorToNode =
                (IDictionary<RelationshipAnchor, Node>)projectModel.modelProperty["relanchorsToNodesDictionary"];

            BranchMap result = new BranchMap();

            foreach (ProbabilisticRelationship pr in prs)
            {
                // This will keep track of the edges that leaves the node representing the relationship anchor
                List<Pair<Edge, double>> sucessorEdges = new List<Pair<Edge, double>>();
                result[pr] = sucessorEdges;
                foreach (ProbabilisticAssociation assoc in pr.To)
                {
                    // Get the edge which leaves the node representing the relationship anchor in the model
                    // to the node representing the model association.
                    Edge outgoingEdge = relAnchorToNode[pr.From].EdgeToSucessor(
                                relAnchorToNode[assoc.Anchor]);

                    double a = 0;
                    // Tracked branch state overrides the planned probability: a branch marked
                    // taken counts as 1, not taken as 0, and only an undefined one uses the
                    // association's probability.
                    switch (assoc.TrackingBranchSatate)
                    {
                        case Tracking.Common.BranchState.None:
                            a = assoc.Probability;
                            break;
                        case Tracking.Common.BranchState.Discarded:
                            a = 0;
                            break;
                        case Tracking.Common.BranchState.Selected:
                            a = 1;
                            break;
                    }
                    sucessorEdges.Add(new Pair<Edge, double>(outgoingEdge, a));
                }
            }

            // The map is also stored on the model so later steps can read it.
            projectModel.modelProperty["probBranchToEdgeList"] = result;
            
            return result;
        }

        /// <summary>
        /// Generates all the path configuration (taken branches) respective to that model.
        /// </summary>
        /// <param name="probRelToEdge">branch map containing all relationship with several associations </param>
        public static List<PathConfiguration> GeneratePathConfigurations(BranchMap probRelToEdge)
        {
            // Builds the cartesian product of branch choices, whose count is the product of the
            // associations per relationship; for example, 2 and 3 give 6 configurations.
            List<PathConfiguration> configurations = new List<PathConfiguration>();
            foreach(KeyValuePair<ProbabilisticRelationship, List<Pair<Edge,double>>> branch in probRelToEdge)
            {
                // First iteration
                if (configurations.Count == 0)
                {
                    // for all edges leaving the node, create a
                    // configuration coresponding only to that particular edge
                    // set the configurations probability accordingly
                    foreach (Pair<Edge,double> branchProb in branch.Value)
                    {
                        PathConfiguration newConfiguration = new PathConfiguration();
                        newConfiguration.AddBranchStatus(new BranchStatus(branchProb.A.source.order, branchProb.A.indexAsSucessor));
                        newConfiguration.Probability = branchProb.B;
                        configurations.Add(newConfiguration);
                    }
                }else
                {
                    List<PathConfiguration> newConfigurations = new List<PathConfiguration>();
                    foreach (PathConfiguration config in configurations)
                    {
                        foreach (Pair<Edge,double> branchProb in branch.Value)
                        {
                            PathConfiguration newConfiguration = new PathConfiguration(config);
                            newConfiguration.AddBranchStatus(new BranchStatus(branchProb.A.source.order, branchProb.A.indexAsSucessor));
                            // Multiplies the per-branch probabilities, which treats the branches
                            // as independent.
                            newConfiguration.Probability *= branchProb.B;
                            newConfigurations.Add(newConfiguration);
                        }
                    }
                    configurations = newConfigurations;
                }
            }
            // With no probabilistic relationships the list is empty, not one default
            // configuration.
            return configurations;
        }
    }
}

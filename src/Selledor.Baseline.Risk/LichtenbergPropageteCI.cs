/*
 * Propagates criticality indices backwards through the graph and derives a priority figure for
 * each edge. Nodes are visited in reverse topological order, so every successor edge already has
 * its index when NodeCI sums them, and the FINISH node seeds the process with 1. Each of a node's
 * one or two predecessor edges gets the node's index times its own local index, and a priority
 * equal to its inherent variance times that index.
 */
using Selledor.Baseline.ProjectModel;
using System;
using Selledor.Utils;


namespace Selledor.Baseline.Risk
{
    [Obsolete]
    public class LichtenbergPropageteCI : ModelFilter
    {
        public override void Apply(Model projectModel)
        {
            Node[] nodes = projectModel.graphModel.topologicalOrder;
            for (int i = nodes.Length - 1; i >= 0; i--)
            {
                Node currentNode = nodes[i];
                double criticalityIndex = NodeCI(currentNode);
                // Only one or two predecessors are handled, matching the binary graph; nodes with
                // none or more than two leave their incoming edges unchanged. Example: a node
                // index of 0.8, a local index of 0.5 and a variance of 9 give 0.4 and 3.6.
                switch (currentNode.predecessors.Length)
                {
                    case 1:
                        currentNode.predecessors[0].criticalityIndex = criticalityIndex * currentNode.predecessors[0].localCriticalityIndex;
                        currentNode.predecessors[0].priorityFigure = currentNode.predecessors[0].inherentVar * currentNode.predecessors[0].criticalityIndex;
                        break;
                    case 2:
                        currentNode.predecessors[0].criticalityIndex = criticalityIndex * currentNode.predecessors[0].localCriticalityIndex;
                        currentNode.predecessors[1].criticalityIndex = criticalityIndex * currentNode.predecessors[1].localCriticalityIndex;
                        currentNode.predecessors[0].priorityFigure = currentNode.predecessors[0].inherentVar * currentNode.predecessors[0].criticalityIndex;
                        currentNode.predecessors[1].priorityFigure = currentNode.predecessors[1].inherentVar * currentNode.predecessors[1].criticalityIndex;
                        break;
                    default: //for the firstNode no local CI is calculated

                        break;

                }
            }

        }

        private double NodeCI(Node node)
        {
            if (node.sucessors.Length == 1)
            {
                return node.sucessors[0].criticalityIndex;
            }
            else if (node.sucessors.Length > 1) //only relations  until now
            {
                double accum = 0;
                foreach (Edge succEdge in node.sucessors)
                {
                    accum += succEdge.criticalityIndex;
                }
                return accum;
            }
            else if ((node.sucessors.Length == 0) && (node.type == NodeType.FINISH))
            {
                return 1;
            }
            else
            {
                throw new Exception("The only node allowed to have got cero sucessors is the Finish node (f). Current node index: " + node.order);
            }
        }
    }
}

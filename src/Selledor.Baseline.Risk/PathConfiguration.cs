/*
 * Restricts the graph to one path by disabling the nodes and edges outside a chosen set of
 * branches. A PathConfiguration maps a node index to the single successor chosen at that node,
 * along with a probability; nodes with no entry keep every successor. The filter disables
 * everything, re-enables the first node, then walks the nodes in order. From each enabled node it
 * enables every allowed outgoing edge and that edge's destination, so reachability spreads
 * forward. Reset re-enables all nodes and edges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selledor.Baseline.Risk;

namespace Selledor.Baseline.Risk
{
    public class LichtenbergApplyPathConfiguration : ModelFilter
    {
        PathConfiguration pathConfiguration;
        public PathConfiguration PathConfiguration
        {
            get { return pathConfiguration; }
            set { pathConfiguration = value; }
        }

        public override void Apply(Model projectModel)
        {
            if (pathConfiguration == null) return;

            Node[] nodes = projectModel.graphModel.topologicalOrder;

            this.SetAllNoodesAndEdgeStatus(nodes, false);

            nodes[0].enabled = true;

            for (int i = 0; i < nodes.Length; i++)
            {
                for (int j = 0; j < nodes[i].sucessors.Length; j++)
                {
                    // This relies on the array being in topological order, so a node is enabled by
                    // its predecessors before it is visited.
                    if (nodes[i].enabled)
                    {
                        // Example: an entry mapping node 2 to successor 1 keeps only node 2's
                        // second outgoing edge, while a node with no entry keeps all of its edges.
                        if (this.pathConfiguration.Contains(i, j))
                        {
                            nodes[i].sucessors[j].enabled = true;
                            nodes[i].sucessors[j].dest.enabled = true;
                        }
                    }
                }
            }
        }
        private void SetAllNoodesAndEdgeStatus(Node[] nodes, bool value)
        {
            for (int i = 0; i < nodes.Length; i++)
            {
                nodes[i].enabled = value;
                for (int j = 0; j < nodes[i].sucessors.Length; j++)
                {
                    nodes[i].sucessors[j].enabled = value;
                }
            }
        }

        public override void Reset(Model projectModel)
        {
            Node[] nodes = projectModel.graphModel.topologicalOrder;
            this.SetAllNoodesAndEdgeStatus(nodes, true);
        }
    }

    public struct BranchStatus
    {
        public int nodeIndex;
        public int sucessorIndex;

        public BranchStatus(int nodeIndex, int sucessorIndex)
        {
            this.nodeIndex = nodeIndex;
            this.sucessorIndex = sucessorIndex;
        }

        public override string ToString()
        {
            return string.Format("{0}--({1})-->", nodeIndex, sucessorIndex);
        }

        public override bool Equals(object obj)
        {
            if (obj is BranchStatus)
            {
                BranchStatus tmp = (BranchStatus)obj;
                return (tmp.nodeIndex == this.nodeIndex && tmp.sucessorIndex == this.sucessorIndex);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Summing the two hashes gives equal structs equal hashes, though (1,2) and (2,1)
            // collide.
            return this.nodeIndex.GetHashCode() + this.sucessorIndex.GetHashCode();
        }
    }

    /*
     * El objetivo de esta clase es mantener la configuración de los pesos cuando se desea eliminar un path
     */
    public class PathConfiguration : ICloneable
    {
        Dictionary<int, BranchStatus> branchesMap;
        double probability;
        public double Probability
        {
            get { return probability; }
            set { probability = value; }
        }

        public PathConfiguration()
        {
            this.branchesMap = new Dictionary<int, BranchStatus>();
        }

        public PathConfiguration(PathConfiguration b)
        {
            // The map is copied so that a clone can change its branches independently, and
            // BranchStatus entries are copied by value.
            this.branchesMap = new Dictionary<int, BranchStatus>(b.branchesMap);
            this.probability = b.probability;
        }

        public void AddBranchStatus(BranchStatus branch)
        {
            // Entries are keyed by node index, so a later branch for the same node replaces the
            // earlier one, leaving at most one successor per node.
            this.branchesMap[branch.nodeIndex] = branch;
        }

        public bool Contains(int nodeInndex, int sucessorIndex)
        {
            if (!this.branchesMap.ContainsKey(nodeInndex)) return true;
            return this.branchesMap[nodeInndex].sucessorIndex == sucessorIndex;
        }

        public override string ToString()
        {
            string res = "Probability: " + this.probability + " :: ";
            foreach (BranchStatus branch in this.branchesMap.Values)
            {
                res += branch.ToString() + " ";
            }
            return res;
        }

        #region ICloneable
        public object Clone()
        {
            return new PathConfiguration(this);
        }
        #endregion
    }
}

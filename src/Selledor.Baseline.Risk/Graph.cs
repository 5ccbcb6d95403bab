/*
 * Holds the graph's nodes in topological order along with global external risk values. Reindexing
 * writes each node's position into its order field and each edge's slot within its node's
 * successor and predecessor arrays. Any change to the array must be followed by reindexing, which
 * InsertNodes does itself.
 */
using System;
using System.Collections.Generic;

namespace Selledor.Baseline.Risk
{
	public class Graph
	{
		public Node[] topologicalOrder;
		public List<ExternalRiskValues> globalExternalRisks;

		public void ReindexNodes()
		{
			for (int i = 0; i < topologicalOrder.Length; i++)
			{
				// After this, a node's order equals its index in topologicalOrder, which is what
				// Node.ToString prints.
				this.topologicalOrder[i].order = i;
                if (topologicalOrder[i].sucessors != null)
                    for (int j = 0; j < topologicalOrder[i].sucessors.Length; j++)
                    {
                        // indexAsSucessor is the edge's slot in its source's successor array, and
                        // indexAsPredecessor is its slot in its destination's predecessor array.
                        topologicalOrder[i].sucessors[j].indexAsSucessor = j;
                    }
                if (topologicalOrder[i].predecessors != null)
                    for (int j = 0; j < topologicalOrder[i].predecessors.Length; j++)
                    {
                        topologicalOrder[i].predecessors[j].indexAsPredecessor = j;
                    }
			}
		}

		public void InsertNodes(int index, Node[] newNodes)
		{
			Node[] topoTmp = this.topologicalOrder;
			int newLength = newNodes.Length;
			Array.Resize<Node>(ref topoTmp,this.topologicalOrder.Length + newLength);

			// New nodes go right after position index. Example: length 4, index 1, two new nodes:
			// old 0..1 stay, new nodes take 2..3, old 2..3 move to 4..5. An index of -1 inserts at
			// the front.
			Array.Copy(this.topologicalOrder, topoTmp, index + 1);
			Array.Copy(newNodes, 0, topoTmp, index + 1, newLength);
			Array.Copy(this.topologicalOrder, index + 1, topoTmp, index + newLength + 1, this.topologicalOrder.Length - index - 1);

			this.topologicalOrder = topoTmp;
			this.ReindexNodes();
		}

		public override string ToString()
		{
			string str = "";

			for (int i = 0; i < topologicalOrder.Length; i++)
			{
				str += string.Format("{0}: {1} [{2}]", i, topologicalOrder[i], topologicalOrder[i].type);
				str += string.Format("  - Mean: {0} - Var: {1}\n", topologicalOrder[i].accMean, topologicalOrder[i].accVar);
				for (int j = 0; j < topologicalOrder[i].sucessors.Length; j++)
				{
					str += string.Format("->\t{0}: {1} - Mean: {2} - Var: {3}\n", j, Array.IndexOf(topologicalOrder, topologicalOrder[i].sucessors[j].dest), topologicalOrder[i].sucessors[j].inherentMean, topologicalOrder[i].sucessors[j].inherentVar);
				}
				for (int k = 0; k < topologicalOrder[i].predecessors.Length; k++)
				{
					str += string.Format("<-\t{0}: {1}\n", k, Array.IndexOf(topologicalOrder, topologicalOrder[i].predecessors[k].source));
				}
			}
			return str;
		}
	}
}

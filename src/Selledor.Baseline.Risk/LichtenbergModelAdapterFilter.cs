/*
 * Reshapes the project graph so that no node has more than two predecessors. Apply scans the
 * topological order and lets SplitNode replace each node with more than two incoming edges by a
 * tree of binary MEB merge nodes. It then grows the order array, inserts the new nodes directly
 * before the original node, and re-indexes the graph. The last node of the order is marked FINISH.
 */
using Selledor.Baseline.ProjectModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Selledor.Utils;

namespace Selledor.Baseline.Risk
{
    public class LichtenbergModelAdapterFilter : ModelFilter
    {
        public override void Apply(Model projectModel)
        {
            Node[] nodes = projectModel.graphModel.topologicalOrder;

            Dictionary<int, Node[]> meBinaryNodes = new Dictionary<int, Node[]>();
            int totalToInsert = 0;
            for (int i = 0; i < nodes.Length; i++)
            {
                if (nodes[i].predecessors.Length > 2)
                {
                    Node[] binaryMeNodes = SplitNode(nodes, i);
                    meBinaryNodes[i] = binaryMeNodes;
                    totalToInsert += (binaryMeNodes.Length - 1); //the last element is the original MergeEvent node that must not copied
                }
            }
            // Set before insertion; new nodes land before each split node, so the last node stays
            // last.
            nodes[nodes.Length-1].type = NodeType.FINISH;
            if (totalToInsert > 0)
            {
                Array.Resize<Node>(ref projectModel.graphModel.topologicalOrder, nodes.Length + totalToInsert);
                nodes = projectModel.graphModel.topologicalOrder;
                int numInserted = 0;
                foreach (KeyValuePair<int, Node[]> keyPair in meBinaryNodes)
                {
                    int qElementsToInsert = keyPair.Value.Length - 1;
                    // Keys are original indices, added in ascending order, and earlier insertions
                    // shift later ones by numInserted. Example: a node at index 5 split into three
                    // takes slots 5 to 7, with the original node at 7 and everything after it
                    // moved two places right.
                    int newBaseIndex = keyPair.Key + numInserted;
                    //moving the array side
                    for (int k = nodes.Length - qElementsToInsert - 1; k > newBaseIndex; k--)
                    {
                        nodes[k + qElementsToInsert] = nodes[k];
                    }
                    //inserting the new element
                    for (int k = 0; k < keyPair.Value.Length; k++)
                    {
                        nodes[newBaseIndex + k] = keyPair.Value[k];
                    }
                    numInserted += qElementsToInsert;
                }

            }
            projectModel.graphModel.ReindexNodes();
        }

        /**
         * usefull for lichtenberg baseline algorithm
         */
        Node[] SplitNode(Node[] nodes, int i)
        {
            // Pairs incoming edges level by level into new MEB nodes, carrying an odd edge over to
            // the next level, until two remain for the original node. Five edges give M1(e1,e2)
            // and M2(e3,e4), then M3(M1,M2), which leaves M3 and e5 on the original node. The
            // result [M1, M2, M3, node] keeps every MEB after its inputs.
            List<Node> binaryNodes = new List<Node>();

            Queue<Edge> edgesQueue = new Queue<Edge>();
            Node node = nodes[i];
            for (int j = 0; j < node.predecessors.Length; j++) 
            { edgesQueue.Enqueue(node.predecessors[j]); }
            
            while (edgesQueue.Count > 2)
            {
                Queue<Edge> predEdgesQueue = new Queue<Edge>();
                while (edgesQueue.Count >= 2) //save operation
                {
                    Node newMERNode = new Node();
                    newMERNode.type = NodeType.MEB;
                    // the binary is fixed in the specific start date of 
                    // the MEB node that is been switched with.
                    newMERNode.fixedStart = node.fixedStart;
                    newMERNode.startDate = node.startDate;
                    binaryNodes.Add(newMERNode);
                    // The outgoing edge starts without a destination; that is set when the edge is
                    // dequeued at the next level or attached to the original node.
                    newMERNode.sucessors = new Edge[] { new Edge(newMERNode, null) };
                    Edge edge1 = edgesQueue.Dequeue();
                    Edge edge2 = edgesQueue.Dequeue();
                    edge1.dest = newMERNode;
                    edge2.dest = newMERNode;
                    newMERNode.predecessors = new Edge[] { edge1, edge2 };
                    predEdgesQueue.Enqueue(newMERNode.sucessors[0]);
                }
                if (edgesQueue.Count == 1) { predEdgesQueue.Enqueue(edgesQueue.Dequeue()); }
                edgesQueue = predEdgesQueue;
            }
            binaryNodes.Add(node);
            Edge lastEdge1 = edgesQueue.Dequeue();
            Edge lastEdge2 = edgesQueue.Dequeue();
            lastEdge1.dest = node;
            lastEdge2.dest = node;
            node.predecessors = new Edge[] { lastEdge1, lastEdge2 };
            return binaryNodes.ToArray();
        }

    }
}

using Selledor.Utils;
using System;
using System.Collections.Generic;

namespace Selledor.Baseline.Risk
{
    /// <summary>
    /// Provides methods for basics operation on graph. No effort is currently done to make this operations
    /// efficient.
    /// </summary>
    internal static class GraphUtils
    {
        
        /// <summary>
        /// Given a directed graph, returns all the larges path from the start node to the last node. Note that
        /// is assumed that there is at least one to reach the final node from the start node.
        /// </summary>
        /// <param name="digraph">array containing the graph; array is sorted in topological order</param>
        /// <returns>list of paths</returns>
        public static IList<Path> LargestPath(Node[] digraph)
        {
            // Uses the last node in topological order as the target.
            return LargestPath(digraph, digraph[digraph.Length - 1]);
        }

        /// <summary>
        /// Given a directed graph, returns all the longest path from the start node to the specified last node. Note
        /// that is assumed that there is at least one path to reach the target node from the start node.
        /// </summary>
        /// <param name="digraph">array containing the graph; array is sorted in topological order</param>
        /// <param name="lastNode">the target node</param>
        /// <returns>list of paths</returns>
        public static IList<Path> LargestPath(Node[] digraph, Node lastNode)
        {
            // Walks backwards from the target and follows only predecessors lying on a
            // maximum-weight route, branching a copy of the path at every tie.
            IList<Path> result = new List<Path>();
            Stack<Path> stack = new Stack<Path>();
            Path startPath = new Path();
            startPath.AddFirst(lastNode);
            stack.Push(startPath);
            while (stack.Count >= 1)
            {
                Path partialPath = stack.Pop();
                Node firstNode = partialPath.First;
                while (firstNode != null)
                {
                    if (firstNode.predecessors.Length == 0)
                    {
                        firstNode = null;
                        break;
                    }
                    Node pathCandidate = null;
                    List<Node> predecessors = new List<Node>();
                    for (int i = 0; i < firstNode.predecessors.Length; i++)
                    {
                        Edge e = firstNode.predecessors[i];
                        // Weights are rounded to 3 decimals so that accumulated floating-point
                        // error does not break the equality test for ties.
                        double predPathWeight = Math.Round(e.source.pathWeight+e.weigth,3);
                        double currPathWeight = Math.Round(firstNode.pathWeight,3);
                        if (predPathWeight == currPathWeight)
                        {
                            predecessors.Add(e.source);
                        }
                    }
                    int numPred = predecessors.Count;
                    // If no predecessor matches, the path stops here even though it has not
                    // reached a start node.
                    if (numPred > 0)
                    {
                        for (int i = 1; i < numPred; i++)
                        {
                            // Each extra tied predecessor gets its own copy of the path pushed on
                            // the stack; the first one continues the current path.
                            Path newPath = new Path(partialPath);
                            newPath.AddFirst(predecessors[i]);
                            stack.Push(newPath);
                        }
                        pathCandidate = predecessors[0];
                        partialPath.AddFirst(pathCandidate);
                    }
                    firstNode = pathCandidate;
                }
                result.Add(partialPath);
            }
            return result;
        }

        /// <summary>
        /// Return a list of all the path from the given digraph start node to the given target node
        /// </summary>
        /// <param name="digraph">array containing the graph; array is sorted in topological order</param>
        /// <param name="lastNode">target node</param>
        /// <returns>list of paths</returns>
        public static IList<Path> AllPath(Node[] digraph, Node lastNode)
        {
            // Same backward walk as LargestPath without the weight test, so the number of paths
            // can grow exponentially with the number of branches.
            IList<Path> result = new List<Path>();
            Stack<Path> stack = new Stack<Path>();
            Path startPath = new Path();
            startPath.AddFirst(lastNode);
            stack.Push(startPath);
            while (stack.Count >= 1)
            {
                Path partialPath = stack.Pop();
                Node firstNode = partialPath.First;
                while (firstNode != null)
                {
                    if (firstNode.predecessors.Length == 0)
                    {
                        firstNode = null;
                        break;
                    }
                    Node pathCandidate = null;
                    List<Node> predecessors = new List<Node>();
                    for (int i = 0; i < firstNode.predecessors.Length; i++)
                    {
                        predecessors.Add(firstNode.predecessors[i].source);
                    }
                    int numPred = predecessors.Count;
                    if (numPred > 0)
                    {
                        for (int i = 1; i < numPred; i++)
                        {
                            Path newPath = new Path(partialPath);
                            newPath.AddFirst(predecessors[i]);
                            stack.Push(newPath);
                        }
                        pathCandidate = predecessors[0];
                        partialPath.AddFirst(pathCandidate);
                    }
                    firstNode = pathCandidate;
                }
                result.Add(partialPath);
            }
            return result;
        }

        /// <summary>
        /// Create an array of graph nodes representing all the graph nodes in topological order.
        /// </summary>
        /// <param name="nodeSucessors">a dictionary between graph nodes and its successors</param>
        /// <param name="start">the graph start node</param>
        /// <returns>the array of graph nodes sorted in topological order</returns>
        public static Node[] CreateTopologicalOrder(IDictionary<Node, List<Node>> nodeSucessors, Node start)
        {
            // The output is sized by the dictionary keys, so every node, including those without
            // successors, must be a key.
            Node[] result = new Node[nodeSucessors.Keys.Count];
            IDictionary<Node, bool> visited = new Dictionary<Node, bool>();
            Stack<Node> stack = new Stack<Node>();
            HashSet<Node> expanded = new HashSet<Node>();

            stack.Push(start);
            // The array is filled from the end, because a node is written only after all its
            // successors are done, which gives start-first order.
            long currIndex = result.Length - 1;
            while (!(stack.Count==0))
            {
                Node node = stack.Peek();
                List<Node> sucessors = nodeSucessors[node];
                // A node is removed from the stack only once all its successors have been placed;
                // otherwise its unvisited successors are pushed and it is checked again later.
                if (sucessors.Count == 0 || Tools.ContainsAll(visited.Keys,sucessors))
                {
                    stack.Pop();
                    // A node can be pushed several times through different predecessors; only its
                    // first completion writes it.
                    if (!(visited.ContainsKey(node)))
                    {
                        result[currIndex--] = node;
                        visited.Add(node, true);
                    }
                }else
                {
                    // A node expanded a second time lies on a cycle, which has no topological order.
                    if (!expanded.Add(node))
                        throw new ArgumentException("No topological order found");
                    foreach (Node succ in sucessors)
                    {
                        if (!(visited.ContainsKey(succ)))
                        {
                            stack.Push(succ);
                        }
                    }
                }
            }
            return result;
        }
    }
}

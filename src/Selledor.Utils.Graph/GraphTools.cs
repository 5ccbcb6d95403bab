using System;
using System.Collections.Generic;
using System.Linq;
using Selledor.Utils;

// Provides utilities for working with graphs.
namespace Selledor.Utils.Graph
{
    public abstract class GraphTools
    {
        /// <summary>Returns the level order for the graph. Each level of
        /// the graph contains elements that have the same number of
        /// ancestors as all others on the same level.</summary>
        /// <typeparam name="T">The tag class of the nodes.</typeparam>
        /// <param name="aGraph">The graph to return the level order for.</param>
        /// <returns>A list of lists of elements containing the tags of the nodes.</returns>
        public static List<List<T>> CreateLevelOrder<T>(Graph<T> aGraph)
        {
            IList<T> nodes = aGraph.Nodes;
            List<T> initial = new List<T>();

            foreach (T node in nodes)
            {
                // Roots are nodes with no predecessors. If every node is on a cycle, no roots
                // exist and the result is one empty level.
                if (aGraph.Indegree(node) <= 0)
                    initial.Add(node);
            }

            List<List<T>> result = new List<List<T>>();
            result.Add(initial);
            // Expands successors level by level. A node already in the next level is not added
            // again, and when a cycle is reachable from a root this loop stops after one more
            // level than there are nodes.
            while (initial.Count > 0 && result.Count <= nodes.Count)
            {
                IList<T> thisLevel = initial.AsReadOnly();
                initial = new List<T>();
                foreach (T node in thisLevel)
                {
                    foreach (T successor in aGraph.Successors(node))
                    {
                        if (!initial.Contains(successor))
                            initial.Add(successor);
                    }
                }
                if (initial.Count > 0)
                    result.Add(initial);
            }

            List<T> seen = new List<T>();
            List<List<T>> orderedResult = new List<List<T>>();
            {
                // Walks levels from deepest to shallowest and keeps the first time each node
                // appears. Each node therefore lands on its longest-path depth. Example: with
                // edges a→b, a→c, b→c, c is found at levels 1 and 2 and is kept only at 2.
                for (int i = (result.Count - 1); i >= 0; i--)
                {
                    List<T> level = new List<T>();
                    foreach (T node in result[i])
                    {
                        // List.Contains makes this O(n) per check.
                        if (!seen.Contains(node))
                        {
                            seen.Add(node);
                            level.Add(node);
                        }
                    }
                    orderedResult.Insert(0, level);
                }
                return orderedResult;
            }
        }

        /// <summary>Sorts the nodes of the given graph in topological order.</summary>
        /// <typeparam name="T">The tag class of the nodes.</typeparam>
        /// <param name="aGraph">The graph to perform the sort on.</param>
        /// <returns>A list of elements containing the tags of the nodes of the graph.</returns>
        public static List<T> CreateTopologicalOrder<T>(Graph<T> aGraph)
        {
            foreach (T rootNode in aGraph.Nodes)
            {
                List<T> result = CreateTopologicalOrder(aGraph, rootNode);
                // Accepts a start node only if its traversal reaches every node. With more than
                // one root, or disconnected parts, no start succeeds and the level order is used.
                if (result.Count == aGraph.Nodes.Count)
                    return result;
            }
            if (!HasACycle(aGraph))
                return CreateLevelOrder(aGraph).SelectMany(level => level).ToList();
            throw new ArgumentException("No topological order found");
        }

        /// <summary>Returns the topological order for the graph beginning at the given node.</summary>
        /// <typeparam name="T">The tag class of the nodes.</typeparam>
        /// <param name="aGraph">The graph to return the topological order for.</param>
        /// <param name="rootNode">The node to start sorting from.</param>
        /// <returns>A list of elements containing the tags of the nodes of the graph.</returns>
        public static List<T> CreateTopologicalOrder<T>(Graph<T> aGraph, T rootNode)
        {
            List<T> result = new List<T>();
            IDictionary<T, bool> visited = new Dictionary<T, bool>();
            Stack<T> stack = new Stack<T>();
            HashSet<T> expanded = new HashSet<T>();
            
            stack.Push(rootNode);
            while (stack.Count > 0)
            {
                T node = stack.Peek();

                List<T> successors = aGraph.Successors(node);
                // A node is emitted only after all its successors are emitted, so reversing gives
                // sources first. On a cycle, a node would be expanded a second time, and an empty
                // list is returned.
                if (successors.Count == 0 || Tools.ContainsAll(visited.Keys, successors))
                {
                    stack.Pop();
                    // The same node can be pushed more than once through different paths, so later
                    // pops of an already-emitted node are ignored.
                    if (!visited.ContainsKey(node))
                    {
                        result.Add(node);
                        visited.Add(node, true);
                    }
                }
                else
                {
                    if (!expanded.Add(node))
                        return new List<T>();
                    foreach (T successor in successors)
                    {
                        if (!visited.ContainsKey(successor))
                            stack.Push(successor);
                    }
                }
            }
            result.Reverse();
            return result;
        }

        /// <summary>Returns whether or not the graph has a loop.</summary>
        /// <typeparam name="T">The tag class of the nodes.</typeparam>
        /// <param name="aGraph">The graph to check for a cycle.</param>
        /// <returns>Returns true if the graph has a cycle.</returns>
        public static bool HasACycle<T>(Graph<T> aGraph)
        {
            IList<T> nodes = aGraph.Nodes;
            IDictionary<T, int> marks = new Dictionary<T, int>();
            foreach (T node in nodes)
                marks[node] = 2;            // mark all nodes as white initially, or unvisited.

            foreach (T node in nodes)
            {
                if (2 == marks[node])
                {
                    marks[node] = 1;        // mark node as grey, or partially visited.
                    Stack<T> stack = new Stack<T>();
                    HashSet<T> expanded = new HashSet<T>();
                    foreach (T successor in aGraph.Successors(node))
                    {
                        stack.Push(successor);
                    }
                    while (stack.Count != 0)
                    {
                        T successor = stack.Pop();
                        // This reports only cycles that return to the current root. A cycle met
                        // below it is not reported here, and the expanded set stops that search
                        // from looping forever. It is reported when one of its own nodes is the
                        // root.
                        if (1 == marks[successor])
                        {
                            return true;
                        }
                        else if (2 == marks[successor] && expanded.Add(successor))
                        {
                            foreach (T sub in aGraph.Successors(successor))
                            {
                                stack.Push(sub);
                            }
                        }
                    }
                    // Nodes reached during the search keep mark 2, so each of them is searched
                    // again as its own root later.
                    marks[node] = 0;        // mark node as black, or visited.
                }
            }
            return false;
        }
    }
}

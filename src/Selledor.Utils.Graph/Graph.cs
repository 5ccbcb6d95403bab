using System;
using System.Collections.Generic;
using System.Linq;

// Support for working with graphs of elements.
//
// The graph supports working with nodes of any type and
// arbitrary edges between nodes.
namespace Selledor.Utils.Graph
{
    /// <summary>
    /// Directed graph keyed by element value. Each element maps to one Node, so elements must have
    /// stable Equals and GetHashCode while they are in the graph. Edges are kept twice, as Node
    /// successor/predecessor links and as Edge objects in _edges, and every mutator must update
    /// both.
    /// </summary>
    public class Graph<T>
    {
        /// <summary>Tracks cycle detection state for a node.</summary>
        private enum CycleDetectionState { Black, Grey, White };

        /// <summary>The edges connecting the nodes of the graph.</summary>
        private List<Edge<T>> _edges;

        /// <summary>A map off all tags to the associated nodes.</summary>
        private Dictionary<T, Graph<T>.Node> _nodes;

        /// <summary>A delegate for creating a graph containing elements of another type.</summary>
        /// <typeparam name="S">The element type for the target graph.</typeparam>
        /// <param name="t">The element to translate.</param>
        /// <returns>The copied element.</returns>
        public delegate S TranslateDelegate<S>(T t);

        /// <summary>Creates a new graph instance.</summary>
        public Graph()
        {
            _edges = new List<Edge<T>>();
            _nodes = new Dictionary<T, Node>();
        }

        /// <summary>Copies this graph.</summary>
        /// <typeparam name="S">The element type of the target graph.</typeparam>
        /// <param name="translator">The delegate to use for creating new elements.</param>
        /// <returns>A copy of the graph.</returns>
        public Graph<S> Copy<S>(Graph<T>.TranslateDelegate<S> translator)
        {
            Dictionary<T, S> newNodes = new Dictionary<T, S>();
            Graph<S> result = new Graph<S>();
            S target;

            // All nodes are translated before any edge is copied, because AddEdgeBetween on the
            // result requires both ends to exist already. If two elements translate to equal
            // values they merge into one node in the copy. Edge properties are not carried over.
            foreach (KeyValuePair<T, Graph<T>.Node> node in _nodes)
            {
                target = translator(node.Key);
                newNodes[node.Key] = target;
                result.AddNode(target);
            }
            foreach (Edge<T> edge in _edges)
            {
                // Duplicate edges are copied one for one, so the copy keeps the same edge count.
                result.AddEdgeBetween(newNodes[edge.Source], newNodes[edge.Target]);
            }
            return result;
        }

        // Adds a new node to the graph.
        public virtual void AddNode(T value)
        {
            // Re-adding an existing value keeps its Node and links.
            if (!_nodes.ContainsKey(value))
                _nodes[value] = new Node(value);
        }

        /// <summary>Adds the nodes contained in a collection to the graph.</summary>
        /// <param name="values">A collection of values to add to the graph.</param>
        public virtual void AddNodes(ICollection<T> values)
        {
            // Same keep-on-duplicate behaviour as AddNode, applied to each value.
            foreach (T value in values)
                AddNode(value);
        }

        // Removes a node and its successor/predecessor edges from the graph.
        public virtual void RemoveNode(T value)
        {
            if (!_nodes.ContainsKey(value))
                throw new ArgumentException("Node does not belong to the graph.");

            Node node = _nodes[value];
            // Successors and Predecessors return copies, so RemoveEdgeBetween can change the
            // node's own lists while these loops run.
            List<Node> successors = node.Successors;
            List<Node> predecessors = node.Predecessors;
            foreach (var successor in successors)
                RemoveEdgeBetween(node.Tag, successor.Tag);

            // A self-loop appears in both lists. The second removal then finds no link and no Edge
            // left, so nothing further changes.
            foreach (var predecessor in predecessors)
                RemoveEdgeBetween(predecessor.Tag, node.Tag);

            // The node is removed last because RemoveEdgeBetween throws unless both ends are still
            // in _nodes.
            _nodes.Remove(value);
        }

        // Adds a single edge to the graph for the given source and target.
        public virtual void AddEdgeBetween(T source, T target)
        {
            // Nothing checks for an existing edge here. Adding the same pair twice creates two
            // links and two Edge objects, and each needs its own RemoveEdgeBetween.
            if (!_nodes.ContainsKey(source) || !_nodes.ContainsKey(target))
                throw new ArgumentException("Nodes must belong to the graph.");

            Node sourceNode = _nodes[source];
            Node targetNode = _nodes[target];

            sourceNode.AddSuccessor(targetNode);
            targetNode.AddPredecessor(sourceNode);

            _edges.Add(new Edge<T>(source, target));
        }

        // Removes the edge for the given source and target.
        public virtual void RemoveEdgeBetween(T source, T target)
        {
            if (!_nodes.ContainsKey(source) || !_nodes.ContainsKey(target))
                throw new ArgumentException("Nodes must belong to the graph.");

            Node sourceNode = _nodes[source];
            Node targetNode = _nodes[target];

            sourceNode.RemoveSuccessor(targetNode);
            targetNode.RemovePredecessor(sourceNode);

            // Removes only the first matching Edge. If no edge exists, EdgeFor returns null,
            // Remove(null) returns false, and the call changes nothing.
            _edges.Remove(EdgeFor(source, target));
        }

        // Checks if the graph contains the given node.
        public virtual bool Contains(T value)
        {
            foreach (T nodeValue in _nodes.Keys)
            {
                // Linear scan with Equals instead of a dictionary lookup. It costs O(n) and throws
                // if a stored key is null.
                if (nodeValue.Equals(value))
                    return true;
            }
            return false;
        }

        // Checks if the graph contains an edge from source to target.
        public virtual bool ContainsEdgeBetween(T source, T target)
        {
            // Linear scan over every edge, O(edges) per call.
            return _edges.Exists(edge =>
            {
                T edgeSource = edge.Source;
                return edgeSource.Equals(source) && edge.Target.Equals(target);
            });
        }

        /// <summary>Checks if the graph would contain a cycle if
        /// the given edge, from source to target, or the given
        /// nodes were added to the graph.</summary>
        /// <param name="source">The source of the edge.</param>
        /// <param name="target">The target of the edge.</param>
        /// <returns>Returns true if the graph would contain a cycle.</returns>
        public bool CreatesCycle(T source, T target)
        {
            if (!_nodes.ContainsKey(source))
                throw new ArgumentException("Source is not part of the graph.");

            if (!_nodes.ContainsKey(target))
                throw new ArgumentException("Target is not part of the graph.");

            // When the edge already exists this returns false without checking, even if the graph
            // already contains a cycle.
            if (!ContainsEdgeBetween(source, target))
            {
                // The search starts from the source and target only. Any cycle the new edge closes
                // must pass through source, so a cycle elsewhere that does not reach these nodes
                // is not reported.
                List<Node> nodes = new List<Node>();
                nodes.Add(_nodes[source]);
                nodes.Add(_nodes[target]);
                // The edge is added temporarily and removed again after the search. The graph is
                // left as it was, but any exception from DetectCycle would leave the edge in
                // place.
                AddEdgeBetween(source, target);

                bool result = DetectCycle(nodes);
                RemoveEdgeBetween(source, target);
                return result;
            }
            return false;
        }

        // Returns whether the graph has a cycle, or not.
        public bool HasCycle()
        {
            return DetectCycle(_nodes.Values);
        }

        // Detects cycles in the given graph beginning at the given nodes.
        private bool DetectCycle(IEnumerable<Node> nodes)
        {
            // Every node is reset to White before each run, because marks left over from an
            // earlier run would hide unvisited nodes.
            foreach (Node node in _nodes.Values)
                node.Mark = CycleDetectionState.White;

            foreach (Node node in nodes)
            {
                if (CycleDetectionState.White == node.Mark && Visit(node))
                    return true;
            }
            return false;
        }

        // Tracks visited node successors for the given node on the graph.
        private bool Visit(Node v)
        {
            // Grey marks nodes on the current DFS path. Reaching a Grey node again means a back
            // edge, which is a cycle. Black nodes are finished and skipped.
            v.Mark = CycleDetectionState.Grey;
            foreach (Node y in v.Successors)
            {
                // A self-loop is found here at once, because v is already Grey.
                if (CycleDetectionState.Grey == y.Mark)
                    return true;

                if (CycleDetectionState.White == y.Mark && Visit(y))
                    return true;
            }
            v.Mark = CycleDetectionState.Black;
            return false;
        }

        /// <summary>Saves a key/value pair in the properties registry of the
        /// edge specified by the source and target nodes.</summary>
        /// <param name="source">The edge source node.</param>
        /// <param name="target">The edge target node.</param>
        /// <param name="key">The key for the value to save.</param>
        /// <param name="value">The value to save.</param>
        public void SavePropertyForEdge(T source, T target, string key, Object value)
        {
            // EdgeFor returns null when no edge exists, so this throws NullReferenceException.
            // With duplicate edges, only the first one is used.
            Edge<T> edge = EdgeFor(source, target);
            edge.SaveProperty(key, value);
        }

        /// <summary>Retrieves a value form the properties registry of an edge.</summary>
        /// <param name="source">The edge source node.</param>
        /// <param name="target">The edge target node.</param>
        /// <param name="key">The key of the value to retrieve.</param>
        /// <returns>The value saved for the given key.</returns>
        public Object GetPropertyValueForEdge(T source, T target, string key)
        {
            Edge<T> edge = EdgeFor(source, target);
            return edge.GetPropertyValue(key);
        }

        /// <summary>Removes a key/value pair from the properties registry of an edge.</summary>
        /// <param name="source">The edge source node.</param>
        /// <param name="target">The edge target node.</param>
        /// <param name="key">The key of the property to remove.</param>    
        public void RemovePropertyForEdge(T source, T target, string key)
        {
            Edge<T> edge = EdgeFor(source, target);
            edge.RemoveProperty(key);
        }

        /// <summary>
        /// The graph nodes.
        /// </summary>
        public virtual IList<T> Nodes
        {
            // Returns a snapshot. Changing the list does not change the graph, and each access
            // allocates a new list.
            get { return new List<T>(_nodes.Keys); }
        }

        /// <summary>
        /// The graph edges.
        /// </summary>
        public virtual IList<Edge<T>> Edges
        {
            // New list, but it holds the same Edge objects, so setting Source or Target changes
            // the stored edge without updating the node links.
            get { return new List<Edge<T>>(_edges); }
        }

        /// <summary>Returns a list of successors for the given value.</summary>
        /// <param name="aValue">The value to return successors for.</param>
        /// <returns>The list of successors for the given value.</returns>
        public List<T> Successors(T aValue)
        {
            // Throws KeyNotFoundException for an unknown value. A duplicate edge lists its
            // successor twice.
            return _nodes[aValue].Successors.ConvertAll(delegate(Node aNode) { return aNode.Tag; });
        }

        /// <summary>Returns a list of predecessors for the given value.</summary>
        /// <param name="aValue">The value to return predecessors for.</param>
        /// <returns>The list of predecessors for the given value.</returns>
        public List<T> Predecessors(T aValue)
        {
            return _nodes[aValue].Predecessors.ConvertAll(delegate(Node aNode) { return aNode.Tag; });
        }

        /// <summary>Returns the indegree for the given value.</summary>
        /// <param name="aValue">The value to retrieve the indegree for.</param>
        /// <returns>The indegree for the value.</returns>
        public int Indegree(T aValue)
        {
            return _nodes[aValue].Indegree;
        }

        /// <summary>Returns the outdegree for the given value.</summary>
        /// <param name="aValue">The value to retrieve the outdegree for.</param>
        /// <returns>The outdegree for the value.</returns>
        public int Outdegree(T aValue)
        {
            return _nodes[aValue].Outdegree;
        }

        /// <summary>Returns the edge from the given source to the given target.</summary>
        /// <param name="source">The source node for the edge.</param>
        /// <param name="target">The target node for the edge.</param>
        /// <returns>The edge from the source node to the target node.</returns>
        private Edge<T> EdgeFor(T source, T target)
        {
            return _edges.Find(anEdge =>
            {
                T edgeSource = anEdge.Source;
                return edgeSource.Equals(source) && anEdge.Target.Equals(target);
            });
        }

        /// <summary>A node in the graph.</summary>
        private class Node
        {
            private T _model;
            private CycleDetectionState _mark;
            private List<Node> _successors;
            private List<Node> _predecessors;

            public Node(T model)
            {
                _model = model;
                _successors = new List<Node>();
                _predecessors = new List<Node>();
            }

            public T Tag
            {
                get { return _model; }
            }

            public CycleDetectionState Mark
            {
                get { return _mark; }
                set { _mark = value; }
            }

            public int Indegree
            {
                // Counts links, so duplicate edges are counted each time.
                get { return _predecessors.Count; }
            }

            public int Outdegree
            {
                get { return _successors.Count; }
            }

            public List<Node> Successors
            {
                // Copied so callers can add or remove edges while iterating.
                get { return new List<Node>(_successors); }
            }

            public List<Node> Predecessors
            {
                get { return new List<Node>(_predecessors); }
            }

            public void AddSuccessor(Node node)
            {
                _successors.Add(node);
            }

            public void RemoveSuccessor(Node node)
            {
                // List.Remove drops only the first occurrence, matching one AddSuccessor per edge.
                _successors.Remove(node);
            }

            public void AddPredecessor(Node node)
            {
                _predecessors.Add(node);
            }

            public void RemovePredecessor(Node node)
            {
                _predecessors.Remove(node);
            }
        }
    }
}

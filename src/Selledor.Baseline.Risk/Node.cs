using System;
using Selledor.Utils;

namespace Selledor.Baseline.Risk
{
	/// <summary>
	/// A vertex of the risk graph; edges carry the weights and distributions between vertices.
	/// </summary>
	public class Node
	{
		public Guid id;
		public string entityName;
		public int anchor;

		public NodeType type;
		public Edge[] predecessors;
        public Edge[] sucessors;

        /// <summary>
        /// Disabled nodes belong to a probabilistic branch switched off by the current path
        /// configuration.
        /// </summary>
        public bool enabled = true;

        /// <summary>
        /// Position in Graph.topologicalOrder; set by Graph.ReindexNodes and used by ToString and
        /// path configurations.
        /// </summary>
        public int order;

        /// <summary>
        /// Generic boolean variable to mark a Node
        /// </summary>
        public bool flagA;
        /// <summary>
        /// Generic boolean variable to mark a Node
        /// </summary>
        public bool flagB;
        /// <summary>
        /// Generic boolean variable to mark a Node
        /// </summary>
        public bool flagC;

		/// <summary>
		/// Holds the Node's etk mean
		/// </summary>
		public double inherentMean;

		/// <summary>
		/// Holds the Node's etk standard deviation
		/// </summary>
		public double inherentStd;

        /// <summary>
        /// Holds the Node's etk variance
        /// </summary>
        public double inherentVar;

		/// <summary>
		/// Holds the Node's etk propagated mean
		/// </summary>
		public double accMean;

		/// <summary>
		/// Holds the Node's etk propagated std
		/// </summary>
		public double accStd;

		/// <summary>
		/// Holds the Node's etk propagated var
		/// </summary>
		public double accVar;

        /// <summary>
        /// Holds an auxiliary mean
        /// </summary>
        public double auxMean;

        /// <summary>
        /// Holds an auxiliary std
        /// </summary>
        public double auxStd;

        /// <summary>
        /// Holds an auxiliary var
        /// </summary>
        public double auxVar;

        public int  pathCount;
        public double accP;

        public PathNodeValues[] pathValues;
        
        public bool fixedStart;
        public int startDate;

        /// <summary>
		/// Holds the Node's etkPath propagated risk
		/// </summary>
		public double pathWeight;

        /// <summary>
        /// Holds the Node's etkPath propagated risk
        /// </summary>
        public double plannedPathWeight;              

		/// <summary>
		/// Starts with empty edge arrays instead of null so callers can iterate without checks.
		/// </summary>
		public Node()
		{
			this.predecessors = new Edge [0];
			this.sucessors = new Edge [0];
			this.entityName = "";
		}

		public Node(Guid id, int anchor, NodeType type, string name)
			: this()
		{			
			this.id = id;
			this.anchor = anchor;
			this.type = type;
			this.entityName = name;
		}

		public Node(Guid id, int anchor, NodeType type)
			: this(id, anchor, type, "")
		{
		}

		/// <summary>
		/// Matches by reference; throws when no successor edge leads to the given node.
		/// </summary>
		public Edge EdgeToSucessor(Node sucessor)
		{
			foreach (Edge e in sucessors)
			{
				if (e.dest == sucessor)
				{
					return e;
				}
			}
			throw new Exception("sucessor: invalid parameter");
		}

		/// <summary>
		/// Matches by reference; throws when no predecessor edge comes from the given node.
		/// </summary>
		public Edge EdgeToPredecessor(Node predecessor)
		{
			foreach (Edge e in this.predecessors)
			{
				if (e.source == predecessor)
				{
					return e;
				}
			}
			throw new Exception("predecessor: invalid parameter");
		}

		public override string ToString()
		{
			if (enabled)
			{
				return string.Format("({0})",  order);
			}
			else
			{
				// Tildes mark a disabled node in debug output.
				return string.Format("(~{0}~)",  order);
			}
		}
	}
}

using System.Collections.Generic;
using Selledor.Utils;
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.Risk
{
	/// <summary>
	/// A directed link from source to dest; the weight and risk values on it drive propagation
	/// through the graph.
	/// </summary>
	public class Edge
	{
		public Node source;
		public Node dest;

        public bool enabled = true;

		public double weigth;

		/// <summary>
		/// Index of this edge in source.sucessors; kept current by Graph.ReindexNodes.
		/// </summary>
		public int indexAsSucessor;
		/// <summary>
		/// Index of this edge in dest.predecessors; kept current by Graph.ReindexNodes.
		/// </summary>
		public int indexAsPredecessor;

		/// <summary>
		/// Generic boolean variable to mark an Edge
		/// </summary>
		public bool flagA;
		/// <summary>
		/// Generic boolean variable to mark an Edge
		/// </summary>
		public bool flagB;
		/// <summary>
		/// Generic boolean variable to mark an Edge
		/// </summary>
		public bool flagC;

		/// <summary>
		/// Holds the Edge's etk mean
		/// </summary>
		public double inherentMean;

		/// <summary>
		/// Holds the Edge's etk standard deviation
		/// </summary>
		public double inherentStd;

        /// <summary>
        /// Holds the Edge's etk variance
        /// </summary>
        public double inherentVar;

        public List<ExternalRiskValues> externalRisks = new List<ExternalRiskValues>();

        public RiskDistribution globalAffectedInherentRisk;

		/// <summary>
		/// Holds the Edge's etk propagated mean
		/// </summary>
		public double accMean;

		/// <summary>
		/// Holds the Edge's etk propagated std
		/// </summary>
		public double accStd;

		/// <summary>
		/// Holds the Edge's etk propagated var
		/// </summary>
		public double accVar;

        public double criticalityIndex;

        public double priorityFigure;
        public double localCriticalityIndex;

		/// <summary>
		/// The original* values hold mean, variance and deviation apart from the inherent and
		/// accumulated ones, so later steps can start again from them.
		/// </summary>
		public double originalMean;
		public double originalVar;
		public double originalStd;

        public Step step;

        public double bestCaseContribution;
        public double worstCaseContribution;

		public bool forceSlack;

        public bool canIncrease;

        public double plannedWeigth;

		public Edge()
		{
		}

		/// <summary>
		/// Leaves dest null; the caller must set it before the edge is used in the graph.
		/// </summary>
		public Edge(Node source, double weight)
			: this()
		{
			this.source = source;
			this.weigth = weight;
		}

		/// <summary>
		/// Does not chain to this(), unlike the overload above; weight stays 0 and canIncrease
		/// false.
		/// </summary>
		public Edge(Node source, Node dest)
		{
			this.source = source;
			this.dest = dest;
		}

		public Edge(Node source, Node dest, double weight)
		{
			this.source = source;
			this.dest = dest;
			this.weigth = weight;
		}

        public Edge(Node source, Node dest, double weight, bool canIncrease)
        {
            this.source = source;
            this.dest = dest;
            this.weigth = weight;
            this.canIncrease = canIncrease;
        }

        private bool isRelationship = false;

        public bool IsRelationship
        {
            get { return isRelationship; }
            set { isRelationship = value; }
        }

		public override string ToString()
		{
			if (enabled)
			{
				return string.Format("{0}-{1}--{2}->{3}", source, indexAsSucessor, indexAsPredecessor, dest);
			}
			else
			{
				// Tildes mark a disabled edge, matching Node.ToString.
				return string.Format("{0}~{1}~~{2}~>{3}", source, indexAsSucessor, indexAsPredecessor, dest);
			}
		}
	}
}

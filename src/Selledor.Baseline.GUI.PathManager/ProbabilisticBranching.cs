/*
 * A branching whose targets each carry a probability, kept in a dictionary beside the base class's
 * target list. Targets come in through AddAssociationNode, which adds the node and records its
 * probability, and RemoveNode clears both. Links are drawn as dashed pens, and at zoom 1 or more a
 * pie decoration per link shows the target's share, starting after the shares of the entries
 * enumerated before it.
 */
using System;
using System.Collections.Generic;
using SelleDor.Components.WinForms.HierarchicalComponent;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.GUI.Common;
using System.Drawing.Drawing2D;

namespace Selledor.Baseline.GUI.PathManager
{
    class ProbabilisticBranching : AssociationBranching
    {
        #region Members

        private Dictionary<HierarchicalNode, double> pDistribution;

        #endregion

        #region Constructor & Destructor

        public ProbabilisticBranching(PathViewNode nodeFrom)
		:base(nodeFrom)
        {
            pDistribution = new Dictionary<HierarchicalNode, double>();
        }

        #endregion

        #region Public Implementation

        public double ProbabilityFor(HierarchicalNode node)
        {
            // Throws KeyNotFoundException for a node that was never added with a probability.
            return pDistribution[node];
        }
        #endregion

        #region Branching Overrides

        // make sure pDistribution is up to date
        internal override void RemoveNode(PathViewNode node)
        {
            pDistribution.Remove(node);
            base.RemoveNode(node);
        }

        public override void AddAssociationNode(PathViewNode node, Association association)
        {
            // The association must be a ProbabilisticAssociation, or the cast throws
            // InvalidCastException.
            ProbabilisticAssociation pa = (ProbabilisticAssociation)association;
            this.AddProbabilisticTarget(node, pa.Probability);
        }

        protected void AddProbabilisticTarget(PathViewNode node, Double dProbability)
        {
            // The indexer, unlike Add, overwrites an existing entry, so adding a node again
            // replaces its probability.
            this.AddNode(node);
            // Now we need to update the dictionary
            pDistribution[node] = dProbability;
        }

        public override void ConfigurePen(HierarchicalNode nodeTo, System.Drawing.Pen pen, bool bSelected)
        {
          pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
          // Alpha 128 makes the unselected pen half-transparent blue.
          pen.Color = bSelected ? System.Drawing.Color.YellowGreen : System.Drawing.Color.FromArgb(128, System.Drawing.Color.Blue);
          base.ConfigurePenForReadOnly(pen);
        }

        internal override void DrawRelationshipDecorations(Canvas aCanvas, PathViewRelationship relationship)
        {
          // No decorations are drawn when zoomed out below 1.
          if (aCanvas.Zoom < 1.0) return;
          double citystart = 0;
          // Sums the probabilities of entries enumerated before the target to get the pie's start:
          // with A 0.2, B 0.5, C 0.3 and target C, the start is 0.7, so the slice runs from 70
          // percent over 30 percent.
          foreach (KeyValuePair<HierarchicalNode,double> keyValue in this.pDistribution)
          {
            if (keyValue.Key == relationship.Target) break;
            citystart += keyValue.Value;
          }
          {
            // The pie sits a quarter of the way along the link's first segment, with size 10.
            System.Drawing.Point location = PathViewLookAndFeel.PointInSegment(relationship.AllKnots[0].Location, relationship.AllKnots[1].Location, .25f);
            aCanvas.FillPercentageClockSizeInPixels(System.Drawing.Brushes.LightSeaGreen, System.Drawing.Brushes.YellowGreen, location, 10,  (float)(citystart*100), (float)(this.ProbabilityFor(relationship.Target)*100) );
          }
          return;
        }

        #endregion
    }
}

/*
 * Defines a branching whose nodes join through an association, and a conditional kind that labels
 * each joined node with a number and draws that number on its link. The number is the
 * association's position in its conditional relationship's target list, plus one.
 * AddAssociationNode records the number before calling AddNode, and RemoveNode drops it before the
 * base removal, so the number map and the branching's nodes stay in step. Conditional links are
 * drawn with a dotted pen, and their numbers are drawn only at zoom 1 or above.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using CanvasTypes = SelleDor.Components.WinForms.HierarchicalComponent;

using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.GUI.PathManager
{
   public abstract class AssociationBranching: Branching
   {
      ///////////////////////////////////////////////////
      // Class Constructors:   
      public AssociationBranching(PathViewNode nodeFrom) : base(nodeFrom)
      {
      }

      ///////////////////////////////////////////////////
      // Class Public Methods:
      public abstract void AddAssociationNode(
         PathViewNode node, Association association);
   } // Class: AssociationBranching   
 
   internal class ConditionalBranching : AssociationBranching
   {
      ///////////////////////////////////////////////////
      // Class Constructors:   
      public ConditionalBranching(PathViewNode nodeFrom) : base(nodeFrom)
      {
         nodeIndex = new Dictionary<CanvasTypes.HierarchicalNode, int>();
      }

      ///////////////////////////////////////////////////
      // Class Public Methods:
      public override void AddAssociationNode(
         PathViewNode node, Association association)
      {
         int index = 0;
         ConditionalAssociation conditionalAssociation 
                                  = (ConditionalAssociation)association;
         // IndexOf is zero-based, so the +1 makes the first target show "1". An association
         // missing from To gives -1 and therefore the number 0.
         index = conditionalAssociation.Relationship.To.IndexOf(
            conditionalAssociation) + 1;

         // The indexer overwrites, so adding the same node twice replaces its number instead of
         // throwing.
         nodeIndex[node] = index;
         AddNode(node);
      }

      internal override void RemoveNode(PathViewNode node)
      {
         nodeIndex.Remove(node);         
         base.RemoveNode(node);
      }

      #region Drawing

      public override void ConfigurePen(CanvasTypes.HierarchicalNode nodeTo, Pen pen, bool bSelected)
      {
         pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
         // Selected links are yellow-green, and the others are red at alpha 128, which makes them
         // half transparent.
         pen.Color = bSelected 
             ? Color.YellowGreen 
             : Color.FromArgb(128, Color.Red);
         ConfigurePenForReadOnly(pen);
      }

      internal override void DrawRelationshipDecorations(CanvasTypes.Canvas aCanvas, PathViewRelationship relationship)
      {
         if (aCanvas.Zoom < 1F) return;

         Font font = new Font(FONTSIGN_NAME, 8, FontStyle.Bold);

         // The number sits a quarter of the way along the first segment, from knot 0 to knot 1.
         // The target node must already be in nodeIndex, or the lookup throws
         // KeyNotFoundException.
         aCanvas.DrawSignSizeInPixels(
            this.nodeIndex[relationship.PathViewNodeTarget].ToString(),
            font,
            Brushes.LightSeaGreen, 
            Brushes.White, 
            PathViewLookAndFeel.PointInSegment(
               relationship.AllKnots[0].Location, 
               relationship.AllKnots[1].Location,
               0.25f), 
            10);
         font.Dispose();
      }
 
      #endregion   

      ///////////////////////////////////////////////////
      // Class Private members:
      private const string FONTSIGN_NAME = "Tahoma";
      private Dictionary<CanvasTypes.HierarchicalNode, int> nodeIndex;

   } // Class: ConditionalBranching
}

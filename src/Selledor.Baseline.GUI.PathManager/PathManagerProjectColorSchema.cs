/*
 * Groups the item color schemas for tasks, milestones and summaries. The array constructor uses
 * colors 0 and 1 for tasks and summaries and colors 2 and 3 for milestones, so it needs at least
 * four colors.
 */
using System.Drawing;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Tracking.Common;

namespace Selledor.Baseline.GUI.PathManager
{
   // class PathManagerProjectColorSchema
   /// <summary>
   /// Provides the color schemas of various classes in a Path Manager window.  
   /// </summary>
   public class PathManagerProjectColorSchema
   {
      // class Attributes:
      public PathManagerItemColorSchema Task;
      public PathManagerItemColorSchema Milestone;
      public PathManagerItemColorSchema Summary;

      ///////////////////////////////////////////////////
      // Class Constructors:

      public PathManagerProjectColorSchema(Color[] colors)
      {
         Task      = new PathManagerItemColorSchema(colors[0], colors[1]);
         Milestone = new PathManagerItemColorSchema(colors[2], colors[3]);
         // Summary has the same colors as Task but is a separate instance, so changing one's
         // ShowSessionDirty leaves the other alone.
         Summary   = new PathManagerItemColorSchema(colors[0], colors[1]);
      }

      public PathManagerProjectColorSchema(
         PathManagerItemColorSchema task, 
         PathManagerItemColorSchema milestone, 
         PathManagerItemColorSchema summary)
      {
         // The given schemas are stored as references, so one instance passed for several kinds is
         // shared by them.
         Task      = task;
         Milestone = milestone;
         Summary   = summary;
      }

   } // Class: PathManagerProjectColorSchema
}

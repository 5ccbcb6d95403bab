/*
 * Holds color pairs for items in several categories: muted, session-dirty, one per tracking state,
 * and default. AssignColorsTo picks one pair for an item in that order of priority. Every
 * constructor copies the arrays it is given, so later changes to the caller's arrays leave the
 * schema unchanged. Every TaskStates value gets an entry. MainColor is the first default color.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Tracking.Common;

namespace Selledor.Baseline.GUI.PathManager
{
   // class PathManagerItemColorSchema
   /// <summary>
   /// Provides the color schemas of various items in a Path Manager window. 
   /// </summary>
   public class PathManagerItemColorSchema
   {
      /// <summary>
      /// AssignColorsTo reads indexes 0 and 1 of these arrays, so each one needs at least two
      /// colors.
      /// </summary>
      private Color[] colorsDefault;
      private Color[] colorsMuted;
      private Color[] colorsDirty;

      // Based on tracking status
      private Dictionary<TaskStates, Color[]> dicColorsPerTaskState = new
         Dictionary<TaskStates, Color[]>();

      private Color  colorMain;
      /// <summary>
      /// When this is false, dirty items fall through to their tracking or default colors.
      /// </summary>
      private bool   showSessionDirty = true;

      ///////////////////////////////////////////////////
      // Public properties

      public Color[] Default { get { return colorsDefault; } }
      public Color   MainColor { get { return colorMain; } }

      public bool    ShowSessionDirty 
      {
         get { return showSessionDirty; }
         set { showSessionDirty = value; }      
      }


      

      ///////////////////////////////////////////////////
      // Class Constructors:

      public PathManagerItemColorSchema(Color color0, Color color1)
      {
         // With this constructor every category holds the same pair, so items look the same
         // whatever their state.
         colorsDefault = new Color[]{color0, color1};
         colorsMuted  = new Color[]{color0, color1};
         colorsDirty = new Color[]{color0, color1};

         foreach(TaskStates state in Enum.GetValues(typeof(TaskStates)))
         {
            dicColorsPerTaskState[state] = new Color[]{color0, color1};
         }

         colorMain = color0;
      }

      public PathManagerItemColorSchema(Color[] colorsDefault)
      {
         this.colorsDefault = new Color[colorsDefault.Length];
         this.colorsMuted  = new Color[colorsDefault.Length];
         this.colorsDirty  = new Color[colorsDefault.Length];

         colorsDefault.CopyTo(this.colorsDefault, 0);
         colorsDefault.CopyTo(this.colorsMuted, 0);
         colorsDefault.CopyTo(this.colorsDirty, 0);

         Color[] colors;
         foreach(TaskStates state in Enum.GetValues(typeof(TaskStates)))
         {
            colors = new Color[colorsDefault.Length];
            colorsDefault.CopyTo(colors, 0);
            dicColorsPerTaskState[state] = colors;
         }
   
         // An empty array makes this throw IndexOutOfRangeException.
         colorMain = colorsDefault[0];
      }

      public PathManagerItemColorSchema(
         Color[] colorsDefault, 
         Color[] colorsPending, 
         Color[] colorsFinisehd, 
         Color[] colorsInProgress, 
         Color[] colorsDelayed,
         Color[] colorsMuted,
         Color[] colorsDirty)
      {
         this.colorsDefault = new Color[colorsDefault.Length];
         this.colorsMuted    = new Color[colorsMuted.Length];
         this.colorsDirty    = new Color[colorsDirty.Length];

         colorsDefault.CopyTo(this.colorsDefault, 0);
         colorsMuted.CopyTo(this.colorsMuted, 0);
         colorsDirty.CopyTo(this.colorsDirty, 0);

         Color[] colors;
         foreach(TaskStates state in Enum.GetValues(typeof(TaskStates)))
         {
            // Each state starts with its own copy of the defaults, which the given arrays then
            // overwrite from index 0. A shorter array replaces only the leading colors: default
            // [A, B, C] with finished [X] gives [X, B, C]. CopyTo throws if a given array is
            // longer than colorsDefault.
            colors = new Color[colorsDefault.Length];
            colorsDefault.CopyTo(colors, 0);
            dicColorsPerTaskState[state] = colors;
         }

         // States are set in pairs that share colors, such as Finished with Discared and
         // InProgress with UnattendedInPogress. States not named here keep the defaults.
         colorsFinisehd.CopyTo(
            dicColorsPerTaskState[TaskStates.Finished], 0);
         colorsFinisehd.CopyTo(
            dicColorsPerTaskState[TaskStates.Discared], 0);

         colorsInProgress.CopyTo(
            dicColorsPerTaskState[TaskStates.InProgress], 0);
         colorsInProgress.CopyTo(
            dicColorsPerTaskState[TaskStates.UnattendedInPogress], 0);

         colorsDelayed.CopyTo(
            dicColorsPerTaskState[TaskStates.Delayed], 0);
         colorsDelayed.CopyTo(
            dicColorsPerTaskState[TaskStates.UnattendedDelayed], 0);

         colorsPending.CopyTo(
            dicColorsPerTaskState[TaskStates.Pending], 0);
         colorsPending.CopyTo(
            dicColorsPerTaskState[TaskStates.Future], 0);

         colorMain = colorsDefault[0];
      }

      /// <summary>
      /// Assigns <see cref="PathManagerItem.Color"/> and 
      /// <see cref="PathManagerItem.Color2"/> of provided 
      /// <see cref="PathManagerItem"/> on the basis of the associated anchor 
      /// container and the state of this schema.  If an anchor container is 
      /// not provided then the colors assigned are those defined as the 
      /// default of this schema.   
      /// </summary>
      /// <param name="item">
      /// <see cref="PathManagerItem"/> to which colors should be assigned.
      /// </param>
      public void AssignColorsTo(PathManagerItem item)
      {
         bool assignDefault = true;
         Color item1 = Color.Black;
         Color item2 = Color.Black;         
         // An item with no anchor container gets the default colors.
         if (null != item.AnchorContainer)
         {
            bool isMuted = false;
            bool isSessionDirty = false;
            // The muted and dirty flags are read only for containers with more than one anchor.
            // Such containers are cast to Task and LeafEntity. Other containers go straight to the
            // tracking check.
            if (item.AnchorContainer.AnchorsCount > 1)
            {
               isMuted = ((Task)item.AnchorContainer).Muted;
               isSessionDirty = ((LeafEntity)item.AnchorContainer).IsSessionDirty 
                  && showSessionDirty;
            }

            if (isMuted)
            {
               item1 = colorsMuted[0];
               item2 = colorsMuted[1];
               assignDefault = false;
            }
            else if (isSessionDirty)
            {
               item1 = colorsDirty[0];
               item2 = colorsDirty[1];
               assignDefault = false;
            }
            else if ((null != item.AnchorContainer.Tracking)
                    && (dicColorsPerTaskState.ContainsKey(
                           item.AnchorContainer.Tracking.Status)))
            {
               item1 = dicColorsPerTaskState[
                  item.AnchorContainer.Tracking.Status][0];
               item2 = dicColorsPerTaskState[
                  item.AnchorContainer.Tracking.Status][1];
               assignDefault = false;
            }            
         }

         if (assignDefault)
         {
            item1 = colorsDefault[0];
            item2 = colorsDefault[1];
         }
         item.Color  = item1;
         item.Color2 = item2;
      }


   } // Class: PathManagerItemColorSchema
}

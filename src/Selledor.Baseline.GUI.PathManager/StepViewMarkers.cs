/*
 * Holds the data behind a step view: containers of position-sorted markers, links that join two
 * markers with a lag and an arrow path, and cancelable event arguments for proposed link and lag
 * changes. Positions and lengths are mutable StepViewMeasure objects holding a long. A container
 * renumbers its markers after each add, remove or length change, so each marker's Number matches
 * its index in the sorted list. Adding and removing first ask the owning StepView through its
 * Internal methods. The list is changed and the controls laid out again only when that call
 * succeeds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.PathManager
{
   /// <summary>
   /// Joins a source marker to a target marker with an integer lag that can be changed later; the
   /// arrow path starts empty.
   /// </summary>
   internal class StepViewLink
   {
      StepViewMarker stepSource;
      StepViewMarker stepTarget;
      GraphicsPath pathArrow;
      int iLag;

      public StepViewLink(StepViewMarker source, StepViewMarker target, int lag)
      {
         stepSource = source;
         stepTarget = target;
         iLag = lag;
         pathArrow = new GraphicsPath();
      }

      public GraphicsPath Arrow 
      {
         get { return pathArrow; }
      }

      public StepViewMarker Source
      {
         get { return stepSource; }
      }

      public StepViewMarker Target
      {
         get { return stepTarget; }
      }

      public int Lag
      {
         get { return iLag; }
         set { iLag = value; }
      }
   }

   public class StepViewMarkerContainer
   {
      StepViewMeasure length;
      StepView stepView;
      object objTag;
      string strName;
      bool bFixedStart;
      List<StepViewMarker> stepMarkers;
      StepViewMarker markerFirst, markerLast;

      public StepViewMarkerContainer(StepView stepView, string strName) 
      {
         this.stepView = stepView;
         // A new container starts in two-marker mode with length 100 and no fixed start.
         Reset(new StepViewMeasure(100), strName, false, false);
      }

      /// <summary>
      /// This overload passes true for bSingleMarker, so it builds a single marker at zero and
      /// lengthNew is not used.
      /// </summary>
      public void Reset(StepViewMeasure lengthNew, string strName, bool bFixedStart)
      {
         Reset(lengthNew, strName, true, bFixedStart);
      }

      /// <summary>
      /// Each call discards the previous marker list. In two-marker mode the first marker sits at 0
      /// and the last at the given length. In single-marker mode the length is zero and FirstMarker
      /// and LastMarker are the same object.
      /// </summary>
      public void Reset(StepViewMeasure lengthNew, string strName, bool  bSingleMarker, bool bFixedStart)
      {
         this.strName = strName;
         stepMarkers = new List<StepViewMarker>();
         this.bFixedStart = bFixedStart;

         if (!bSingleMarker)
         {
            // Copied so that later changes to the caller's measure do not change this container's
            // length.
            length = new StepViewMeasure(lengthNew);
            markerFirst = new StepViewMarker(this, new StepViewMeasure(0));
            markerLast = new StepViewMarker(this, new StepViewMeasure(length));
            markerFirst.InternalSetNumber(0);
            markerLast.InternalSetNumber(1);
            stepMarkers.Add(markerFirst);
            stepMarkers.Add(markerLast);
         }
         else
         {
            length = new StepViewMeasure(0);
            markerFirst = new StepViewMarker(this, new StepViewMeasure(0));
            markerLast = markerFirst;
            markerFirst.InternalSetNumber(0);
            stepMarkers.Add(markerFirst);
         }
      }

      public bool FixedStart
      {
         get { return bFixedStart; }
      }

      public string Name
      {
         get { return strName; }
      }

      public StepViewMarker LastMarker
      {
         get { return markerLast; }
      }

      public StepViewMarker FirstMarker
      {
         get { return markerFirst; }
      }

      /// <summary>
      /// Counts the gaps between markers: a fresh two-marker container gives 1, a single-marker one
      /// gives 0.
      /// </summary>
      public int StepCount
      {
         get { return stepMarkers.Count - 1; }
      }

      public StepViewMeasure Length
      {
         get { return length; }
         // A single-marker container ignores new lengths. Otherwise the length may only grow:
         // going from 100 to 150 adds a new last marker at 150 and keeps the old one at 100 as an
         // inner marker; setting 100 or less throws.
         set 
         {
            if (stepMarkers.Count == 1)
            {
               return;
            }
            if (value.Length <= length.Length)
            {
               throw new ArgumentException("Invalid length due to existing markers"); ;
            }

            StepViewMarker  svm = LastMarker;
            length = value;

            // The marker gets its own copy of the length, so later changes to value do not move
            // it.
            markerLast = new StepViewMarker(svm.MarkerContainer, new StepViewMeasure(length));
            stepMarkers.Add(markerLast);
            // Sorting puts the new last marker at the end before the numbers are reassigned.
            stepMarkers.Sort();

            //update stepMarker numbers
            for (int i = 0; i < stepMarkers.Count; i++)
            {
               stepMarkers[i].InternalSetNumber(i);
            }
         }
      }

      protected StepView StepView
      {
         get { return stepView; }
      }

      public IList<StepViewMarker> StepMarkers
      {
         // Callers get a read-only view, so markers can only be added or removed through the
         // methods that keep the order and numbering.
         get { return stepMarkers.AsReadOnly(); }
      }

      /// <summary>
      /// The position must lie between 0 and Length, both ends included. If the StepView returns
      /// null, the list is left unchanged and null is returned. Markers at equal positions compare
      /// as 0, so their relative order after sorting is not fixed.
      /// </summary>
      public StepViewMarker AddStepMarker(StepViewMeasure position)
      {
         if (position.Length < 0)
         {
            throw new ArgumentException("Position can't be negative");
         }
         if (position.Length > this.Length.Length)
         {
            throw new ArgumentException("Position can't be greater to task length");
         }

         StepViewMarker svm = StepView.InternalAddStepMarker(this, position);
         if (svm != null)
         {
            this.stepMarkers.Add(svm);
            this.stepMarkers.Sort();

            //update stepMarker numbers
            for (int i = 0; i < stepMarkers.Count; i++)
            {
               stepMarkers[i].InternalSetNumber(i);
            }

            StepView.LayoutControls();     
         }
         return svm;
      }

      public void RemoveStepMarker(StepViewMarker stepMarker)
      {
         // The ends are checked against the marker's own container. In a single-marker container
         // the only marker is the first one, so removing it throws.
         if (stepMarker == stepMarker.MarkerContainer.StepMarkers[0])
         {
            throw new ArgumentException("The first step marker can't be removed");
         }
         if (stepMarker == stepMarker.MarkerContainer.StepMarkers[stepMarker.MarkerContainer.StepMarkers.Count - 1])
         {
            throw new ArgumentException("The last step marker can't be removed");
         }

         // The marker leaves the list only if the StepView agrees to remove it; otherwise nothing
         // changes.
         if (StepView.InternalRemoveStepMarker(stepMarker))
         {
            this.stepMarkers.Remove(stepMarker);

            //update stepMarker numbers
            for (int i = 0; i < stepMarkers.Count; i++)
            {
               stepMarkers[i].InternalSetNumber(i);
            }

            StepView.LayoutControls();
         }
      }

      public object Tag
      {
         get { return objTag; }
         set { objTag = value; }
      }
   }

   /// <summary>
   /// Orders markers by position only; Number stays -1 until a container assigns it.
   /// </summary>
   public class StepViewMarker:IComparable<StepViewMarker>
   {
      StepViewMarkerContainer task;
      StepViewMeasure position;
      object objTag;
      int iNumber = -1;

      public StepViewMarker(StepViewMarkerContainer task, StepViewMeasure position)
      {
         this.task = task;
         this.position = position;
      }

      public StepViewMeasure Position
      {
         get { return position; }
      }

      internal void InternalSetNumber(int iNumber)
      {
         this.iNumber = iNumber;
      }

      public int  Number
      {
         get { return iNumber; }
      }

       public StepViewMarkerContainer MarkerContainer
       {
           get { return task; }
       }
       public object Tag
       {
           get { return objTag; }
           set { objTag = value; }
       }

#region IComparable<StepViewMarker> Members

       /// <summary>
       /// Equal positions return 0, which is why markers at the same position have no defined order
       /// after sorting.
       /// </summary>
       public int CompareTo(StepViewMarker other)
       {
          if (Position.Length > other.Position.Length)
          {
             return 1;
          }
          else 
          if (Position.Length < other.Position.Length)
          {
             return -1;
          }
          else
          {
             return 0;
          }
       }

#endregion
   }

   /// <summary>
   /// A reference type with a public field: Add and direct writes change the instance in place, so
   /// every holder of the same object sees the new length.
   /// </summary>
   public class StepViewMeasure
   {
      public long Length;
      
      public StepViewMeasure(long iLength)
      {
         Length = iLength;
      }

      public StepViewMeasure(StepViewMeasure copyMeasure)
      {
         Length = copyMeasure.Length;
      }

      public void Add(StepViewMeasure measure)
      {
         Length += measure.Length;
      }
   }

   /// <summary>
   /// Carries a proposed lag for the link between source and target. Cancel starts false, and a
   /// handler can set it to true.
   /// </summary>
   public class LagChangedCancelEventArgs : CancelEventArgs
   {
      int lag;
      StepViewMarker source;
      StepViewMarker target;

      public LagChangedCancelEventArgs(StepViewMarker source, StepViewMarker target, int lag)
      {
         this.lag = lag;
         this.source = source;
         this.target = target;
      }

      public virtual int Lag
      {
         get { return lag; }
      }

      public virtual StepViewMarker Source
      {
         get { return source; }
      }

      public virtual StepViewMarker Target
      {
         get { return target; }
      }
   }

   /// <summary>
   /// Base constructor is called with false, so Cancel starts false until a handler sets it.
   /// </summary>
   public class StepMarkersLinkCancelEventArgs : CancelEventArgs
   {
      StepViewMarker source;
      StepViewMarker target;

      public StepMarkersLinkCancelEventArgs(StepViewMarker source, StepViewMarker target):base(false)
      {
         this.source = source;
         this.target = target;
      }

      public virtual StepViewMarker Source
      {
         get { return source; }
      }

      public virtual StepViewMarker Target
      {
         get { return target; }
      }
   }

   /// <summary>
   /// Describes moving one end of the current link to the changed marker. With prevSource A,
   /// prevTarget B, changed C and targetChanged true, Source gives A and Target gives C. With
   /// targetChanged false, Source gives C and Target gives B.
   /// </summary>
   public class StepMarkersChangeCurrentLinkCancelEventArgs : CancelEventArgs
   {
      StepViewMarker prevSource;
      StepViewMarker prevTarget;
      StepViewMarker changed;
      bool targetChanged;

      public StepMarkersChangeCurrentLinkCancelEventArgs(StepViewMarker prevSource, StepViewMarker prevTarget, StepViewMarker changed, bool targetChanged):base(false)
      {
         this.prevSource = prevSource;
         this.prevTarget = prevTarget;
         this.changed = changed;
         this.targetChanged = targetChanged;
      }

      public virtual StepViewMarker Source
      {
         get  {return SourceChanged ? changed : PrevSource ; }
      }

      public virtual StepViewMarker Target
      {
         get { return TargetChanged ? changed : PrevTarget; }
      }

      public virtual StepViewMarker PrevSource
      {
         get { return prevSource; }
      }

      public virtual StepViewMarker PrevTarget
      {
         get { return prevTarget;}
      }

      public virtual StepViewMarker Changed
      {
         get { return changed; }
      }

      public virtual bool TargetChanged
      {
         get { return targetChanged; }
      }

      /// <summary>
      /// Defined as the negation of TargetChanged, so exactly one end is reported as changed.
      /// </summary>
      public virtual bool SourceChanged
      {
         get {return !TargetChanged; }
      }
   }
}

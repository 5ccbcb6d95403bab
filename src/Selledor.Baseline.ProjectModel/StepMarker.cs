using System;

using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Tracking.Common;
using Selledor.Utils.Time;

namespace Selledor.Baseline.ProjectModel {
  /// <summary>
  /// This class represents a step in a task.
  /// </summary>
  /// <remarks>
  /// This class encapsulates a position and a cost percent in a given task. The cost percent must be between 0 and 100 and the position between 0 and the planned duration of the task.
  /// </remarks>
  public class StepMarker : RelationshipAnchor {
    #region Attributes
    private Int64 position;
    private Single costPercent;
    private LeafEntity leaf;
    private String name;
    private Int32 order;
    #endregion
    #region Accessors / Mutators
    public override Int32 Order {
      get { return this.order; }
      set { this.order = value; }
    }
    public String Name {
      get {return this.name; }
      set { this.name = value; }
    }
    public LeafEntity Leaf {
      get { return this.leaf;}
      set { this.leaf = value;}
    }
    public Int64 Position {
      // A muted leaf reports position 0; GetPosition returns the stored value regardless.
      get { return (this.leaf.Muted)?0:this.position;}
      set { this.position = value;}
    }
    public Single CostPercent {
      // A muted leaf reports 0 cost; GetCostPercent gives the stored value.
      get { return (this.leaf.Muted) ? 0 : this.costPercent; }
      set { this.costPercent = value;}
    }
    #endregion
    #region Accessors / Mutators - Middle (non property but with the exact logic in it)
    public Int64 GetPosition() {
      return this.position;
    }
    public Single GetCostPercent() {
      return this.costPercent;
    }
    #endregion
    #region Constructors
    public StepMarker(Int64 position, Single costPercent, LeafEntity task, String name) {
      // Cost percent must lie in 0 to 100, both ends included.
      if (0 > costPercent || costPercent > 100) {
        throw new ArgumentOutOfRangeException(I18n.InvalidStepCost);
      }
      // Position must lie between 0 and the task's planned duration, both ends included.
      if (0 > position || position > task.PlannedDuration) {
        throw new ArgumentOutOfRangeException(I18n.InvalidStepPosition);
      }
      this.name = name;
      this.position = position;
      this.costPercent = costPercent;
      this.leaf = task;
    }
    public StepMarker(Int64 position, Single costPercent, LeafEntity task)
      : this(position, costPercent, task, "") {
    }
    #endregion
    #region Public operations
    public override TimePoint GetTimeStamp() {
      // Offsets the leaf's start by the raw position, ignoring muting; the long is narrowed to
      // int.
      return new DynamicTimePoint((Int32)this.position, this.leaf.Start);
    }
    public override IAnchorContainer Container{
      get { return (IAnchorContainer)this.leaf; }
    }
    public override Boolean IsFinished() {
      Boolean isFinished = false;
      if(Container.Tracking.Status == TaskStates.Finished)
      {
        isFinished = true;
      }
      else if(Container.Tracking.Status == TaskStates.InProgress ||
              Container.Tracking.Status == TaskStates.UnattendedInPogress)
      {
        // While the task is running, the marker counts as done once the current step has moved
        // past its order, as for the anchors that the controller locks: the marker that starts
        // the current step is already reached.
        if(Container.Tracking.CurrentStep > this.order)
        {
          isFinished = true;
        }
      }

      return isFinished;
    }

    public override Boolean IsInProgress() {
      Boolean isInProgress = false;
      if (Container.Tracking.Status == TaskStates.InProgress ||
          Container.Tracking.Status == TaskStates.UnattendedInPogress) {
        // Steps are counted from 1 and orders from 0, so the marker with order n is in progress at
        // step n + 1.
        if (Container.Tracking.CurrentStep == this.order + 1) {
          isInProgress = true;
        }
      }

      return isInProgress;
    }
    #endregion
  }
}

using System;

using Selledor.Baseline.ProjectModel;
using Selledor.Utils.Time;

namespace Selledor.Baseline.ProjectModel {
  /// <summary>
  /// This class encapsulates a step within a task.
  /// </summary>
  /// <remarks>
  /// A step is a checkpoint where you can say that a task has reached some percentage of its life.
  /// <para>
  /// The class is composed of two elements: start and end. The start element is the marker where the step begins.
  /// </para>
  /// </remarks>
  public class Step {
    #region Atributes
    private StepMarker start;
    private StepMarker end;
    private LeafEntity leaf;
    private Int32 order;
    #endregion
    #region Accessors and mutators
    public Int32 Order {
      get { return this.order; }
      set { this.order = value; }
    }
    public LeafEntity Task {
      get { return this.leaf; }
      set { this.leaf = value; }
    }
    public StepMarker Start {
      get { return this.start; }
      set { this.start = value; }
    }
    public StepMarker End {
      get { return this.end; }
      set { this.end = value; }
    }
    public String Name {
      // Throws when either marker is null.
      get { return this.start.Name + " -> " + this.end.Name; }
    }
    public Int64 Length {
      // Uses the markers' Position property, so it is 0 when the leaf is muted. Example: positions
      // 3 and 8 give 5.
      get { return (end.Position - start.Position); }
    }
    #endregion

    #region Constructors
    public Step(StepMarker start, StepMarker end, LeafEntity task) {
      this.start = start;
      this.end = end;
      this.leaf = task;
    }
    #endregion
    #region Public operations
    /// <summary>
    /// Same result as Length.
    /// </summary>
    public Int64 Lenght() {
      return (this.end.Position - this.start.Position);
    }
    #endregion
  }
}

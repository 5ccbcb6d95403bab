/*
 * Models rules that decide whether a tracked entity may be modified, given its TrackingProperties
 * and optionally the index of the step a change would affect. The abstract base offers a
 * one-argument overload that passes -1 as the step. The Or combinator asks its second rule only
 * when the first refuses. The delegate form ANDs a list of callbacks.
 */
using Selledor.Baseline.ProjectModel.Tracking;

namespace Selledor.Baseline.ProjectModel {
  internal abstract class ProjectControllerTrackingRestriction {
    /// <param name="trackingProps">trackingProp
    /// </param>
    public abstract bool CanModifyWithStatus(TrackingProperties trackingProps, int iStepToBeAffected);
    /// <param name="trackingProps">trackingProp
    /// </param>
    public bool CanModifyWithStatus(TrackingProperties trackingProps) {
      // Passes -1 as the step index, and step-aware delegates receive that value unchanged.
      return CanModifyWithStatus(trackingProps, -1);
    }
  }

  /// <summary>
  /// Shortcircuited Or
  /// </summary>
  internal class ShortCircuitedOrProjectControllerTrackingRestriction : ProjectControllerTrackingRestriction {
    /// <summary>
    /// These are the two rules being combined, and restriction2 is consulted only when restriction1
    /// returns false.
    /// </summary>
    private ProjectControllerTrackingRestriction restriction1, restriction2;

    /// <param name="restriction1"></param>
    /// <param name="restriction2"></param>
    public ShortCircuitedOrProjectControllerTrackingRestriction(ProjectControllerTrackingRestriction restriction1, ProjectControllerTrackingRestriction restriction2) {
      this.restriction1 = restriction1;
      this.restriction2 = restriction2;
    }

    public override bool CanModifyWithStatus(TrackingProperties trackingProps, int iStepToBeAffected) { 
      // The || short-circuits, so if restriction1 allows the change then restriction2 is never
      // invoked and any side effects in it do not run.
      return 
        restriction1.CanModifyWithStatus(trackingProps, iStepToBeAffected) ||
        restriction2.CanModifyWithStatus(trackingProps, iStepToBeAffected);
    }
  }

  /// <summary>
  /// Encapsulates a bool delegate that is exectued every time
  /// controller tests for restrictions to modify an entity according
  /// to its tracking status.
  /// </summary>
  internal class DelegateProjectControllerTrackingRestriction : ProjectControllerTrackingRestriction {
    /// <param name="trackingProps">trackingProps</param>
    public delegate bool CanModifyDelegate(TrackingProperties trackingProps);
    /// <param name="trackingProps">trackingProps</param>
    public delegate bool CanModifyDelegateWithStep(TrackingProperties trackingProps, int iStepToBeAffected);

    /// <summary>
    /// Only one of these two lists is filled, depending on which constructor ran. The other stays
    /// null, and CanModifyWithStatus uses that to choose its branch.
    /// </summary>
    private System.Collections.Generic.IList<CanModifyDelegate> canModifyBlocks;
    private System.Collections.Generic.IList<CanModifyDelegateWithStep> canModifyWithStepBlocks;

    public DelegateProjectControllerTrackingRestriction(CanModifyDelegateWithStep canModifyWithStepBlock) {
      this.canModifyWithStepBlocks = new System.Collections.Generic.List<CanModifyDelegateWithStep>();
      this.canModifyWithStepBlocks.Add(canModifyWithStepBlock);
    }

    public DelegateProjectControllerTrackingRestriction(CanModifyDelegate canModifyBlock) {
      this.canModifyBlocks = new System.Collections.Generic.List<CanModifyDelegate>();
      this.canModifyBlocks.Add(canModifyBlock);
    }

    /// <summary>
    /// Copies the array into a new list, so later changes to the array do not affect this
    /// restriction. An empty array gives an empty list, which makes CanModifyWithStatus return
    /// true.
    /// </summary>
    public DelegateProjectControllerTrackingRestriction(CanModifyDelegate[] canModifyBlocks) {
      this.canModifyBlocks = new System.Collections.Generic.List<CanModifyDelegate>(canModifyBlocks);
    }

    /// <summary>
    /// Checks each delegate for its return value, asumes TRUE.
    /// </summary>
    public override bool CanModifyWithStatus(TrackingProperties trackingProps, int iStepToBeAffected) {
      // Starts true and is ANDed with each delegate's result, and once it is false, && skips
      // invoking the rest. For example, delegates returning true, false and true give false, and
      // the third one is never called.
      bool exceptions = true;

      if (canModifyBlocks != null) {
        foreach (CanModifyDelegate block in canModifyBlocks) {
          exceptions = exceptions && block.Invoke(trackingProps);
        }
      } else if (canModifyWithStepBlocks != null) {
        foreach (CanModifyDelegateWithStep block in canModifyWithStepBlocks) {
          exceptions = exceptions && block.Invoke(trackingProps, iStepToBeAffected);
        }
      } else {
        exceptions = false;
      }

      return exceptions;
    }
  }
}

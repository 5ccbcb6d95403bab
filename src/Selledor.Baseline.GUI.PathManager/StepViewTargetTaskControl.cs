/*
 * Receives drops of an Int32 marker index and reports them as links between the dragged marker and
 * a marker of this task bar. Here each marker is its own step, because the two index mappings both
 * return their argument. Drops are refused until AcceptDragging is set to true. While it is true,
 * OnDragOver lights the allowable marker under the cursor and allows the drag's own effect there.
 * OnDragDrop then raises MarkerLink with the source index and the target marker. The two small
 * argument classes carry the marker indices for these events and for the drag events of the source
 * control.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.PathManager
{
  public class StepViewTargetTaskControl : StepViewTaskControl
  {
    StepViewTaskControl.StepLookVariation variationLighted;
    StepViewTaskControl.StepLookVariation variationNormal;
    StepViewTaskControl.StepLookVariation variationAllowable;

    public StepViewTargetTaskControl()
    {
      // Dropping starts off, so a drag over the control is refused until the owner sets
      // AcceptDragging.
      bAcceptDragging = false;
      this.AllowDrop = true;
    }

    /// <summary>
    /// Markers and steps share one numbering here, so step 4 is marker 4.
    /// </summary>
    protected override int MainMarkerForStep(int iStep)
    {
      return iStep;
    }

    protected override int StepForMarker(int iMarker)
    {
      return iMarker;
    }

    public Boolean AcceptDragging
    {
      get { return bAcceptDragging; }
      set
      {
        bAcceptDragging = value;

        // Both branches repaint every allowable marker, as their allowable look depends on this
        // flag; turning it off also clears any light.
        if (value == false)
        {
          if (LightedMarker != -1)
            LightedMarker = -1;

          foreach (Int32 iAllowableMarker in iAllowableMarkers)
            InvalidateMarker(iAllowableMarker);
        }
        else
        {
          foreach (Int32 iAllowableMarker in iAllowableMarkers)
            InvalidateMarker(iAllowableMarker);
        }
      }
    }

    protected override void OnDragLeave(EventArgs e)
    {
      if (Enabled)
      {
        // Clears the light when a drag leaves, so no marker stays lit after it.
        LightedMarker = -1;
      }

      base.OnDragLeave(e);
    }

    protected override void OnDragDrop(DragEventArgs drgevent)
    {
      if (Enabled)
      {
        // The drag coordinates are on screen, so they are turned into client coordinates before
        // marker lookup.
        int iMarkerInPoint = PointToMarker(PointToClient(new Point(drgevent.X, drgevent.Y)));

        if (iAllowableMarkers.Contains(iMarkerInPoint))
        {
          drgevent.Effect = DragDropEffects.Move;

          // A drop over an allowable marker whose data holds no Int32 still gets Move but raises
          // no event. Example: source marker 3 dropped on allowable marker 5 raises MarkerLink(3,
          // 5).
          if (
            (drgevent.Data.GetDataPresent(typeof(Int32))))
            OnMarkerLink(new MarkerLinkEventArgs(
              (Int32)drgevent.Data.GetData(typeof(Int32)),
              iMarkerInPoint));
        }
        else
          drgevent.Effect = DragDropEffects.None;
      }

      base.OnDragDrop(drgevent);
    }

    protected override void OnDragOver(DragEventArgs drgevent)
    {
      if (Enabled)
      {
        int iMarkerInPoint = -1;
        Point ptCursor = PointToClient(new Point(drgevent.X, drgevent.Y));

        // The effect is reset on each call, so while AcceptDragging is false every point refuses
        // the drop.
        drgevent.Effect = DragDropEffects.None;
        if (AcceptDragging)
        {
          iMarkerInPoint = PointToMarker(ptCursor);

          if (iAllowableMarkers.Contains(iMarkerInPoint))
            LightedMarker = iMarkerInPoint;
          else
            LightedMarker = -1;

          // The source's allowed effect is passed through only over an allowable marker; elsewhere
          // the drop is refused.
          drgevent.Effect =
            AcceptDragging && (iAllowableMarkers.Contains(iMarkerInPoint))
            ? drgevent.AllowedEffect
            : DragDropEffects.None;
        }
      }

      base.OnDragOver(drgevent);
    }

    protected override StepViewTaskControl.StepLookVariation CurrentVariationForStep(int iStep)
    {
      return CurrentVariationForMarker(MainMarkerForStep(iStep));
    }

    protected override StepViewTaskControl.StepLookVariation CurrentVariationForMarker(int iMarker)
    {
      Boolean bLighted = false;
      Boolean bAllowable = false;
      // With the identity mapping, iStep equals iMarker, so the allowable check is on the marker
      // itself.
      int iStep = StepForMarker(iMarker);

      if (AcceptDragging)
      {
        if (iAllowableMarkers.Contains(iStep))
        {
          if (LightedMarker == iMarker)
            bLighted = true;
          else
            bAllowable = true;
        }
      }

      // LightedMarker and MenuSelectedMarker light a marker even when dropping is off. Example:
      // accepting, allowable {1,4}, LightedMarker 4 gives 1 allowable, 4 lit, others normal.
      bLighted =
        bLighted ||
        (LightedMarker == iMarker) ||
        (MenuSelectedMarker == iMarker) ||
        false;

      if (bLighted)
        return variationLighted;

      if (bAllowable)
        return variationAllowable;

      return variationNormal;
    }

    protected override System.Collections.Generic.IList<StepViewTaskControl.StepLookVariation> StepLookVariations()
    {
      if (variationNormal != null)
        variationNormal.DisposeBrushes();
      if (variationLighted != null)
        variationLighted.DisposeBrushes();
      if (variationAllowable != null)
        variationAllowable.DisposeBrushes();

      // As in the source control, this is a vertical gradient at least one pixel tall, with task
      // or milestone colours chosen by marker count.
      Rectangle rectAll = new Rectangle(0, 0, 1, Math.Max(Height, 1));

      Brush brushNormal =
        new System.Drawing.Drawing2D.LinearGradientBrush(
          rectAll,
          iMarkers.Count > 1 ? ColorTask : ColorMilestone,
          iMarkers.Count > 1 ? ColorTask2 : ColorMilestone2,
          270f);

      Brush brushLighted =
        new System.Drawing.Drawing2D.HatchBrush(
          System.Drawing.Drawing2D.HatchStyle.Percent30,
          iMarkers.Count > 1 ? ColorTask : ColorMilestone,
          iMarkers.Count > 1 ? ColorTask2 : ColorMilestone2);

      // The allowable gradient runs the other way up, so allowable markers stand out from the
      // normal ones in the bar's own colours.
      Brush brushAllowable =
        new System.Drawing.Drawing2D.LinearGradientBrush(
          rectAll,
          iMarkers.Count > 1 ? ColorTask : ColorMilestone,
          iMarkers.Count > 1 ? ColorTask2 : ColorMilestone2,
          90f);

      variationNormal = new StepViewTaskControl.StepLookVariation(brushNormal);
      variationLighted = new StepViewTaskControl.StepLookVariation(brushLighted);
      variationAllowable = new StepViewTaskControl.StepLookVariation(brushAllowable);

      // The order is normal, lighted, allowable, the same objects CurrentVariationForMarker
      // returns.
      return new System.Collections.Generic.List<StepViewTaskControl.StepLookVariation>(new StepViewTaskControl.StepLookVariation[] { variationNormal, variationLighted, variationAllowable });
    }

    [Category("Action")]
    public event MarkerLinkEventHandler MarkerLink;

    protected virtual void OnMarkerLink(MarkerLinkEventArgs e)
    {
      if (MarkerLink != null)
        MarkerLink(this, e);
    }
  }

  /// <summary>
  /// Holds the dragged marker index read from the drop data and the marker it was dropped on; both
  /// are fixed at construction.
  /// </summary>
  public class MarkerLinkEventArgs
  {
    int iSourceMarker;
    int iTargetMarker;

    public MarkerLinkEventArgs(Int32 iSourceMarker, Int32 iTargetMarker)
    {
      this.iSourceMarker = iSourceMarker;
      this.iTargetMarker = iTargetMarker;
    }

    public virtual Int32 SourceMarker
    {
      get { return iSourceMarker; }
    }

    public virtual Int32 TargetMarker
    {
      get { return iTargetMarker; }
    }
  }

  /// <summary>
  /// Carries the single marker index for MarkerDragStart and MarkerDragEnd.
  /// </summary>
  public class MarkerEventArgs
  {
    int iMarker;

    public MarkerEventArgs(Int32 iMarker)
    {
      this.iMarker = iMarker;
    }

    public virtual Int32 Marker
    {
      get { return iMarker; }
    }
  }
}

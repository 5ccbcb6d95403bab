/*
 * Lets the user drag an allowable marker out of this task bar as a move, and shows which markers
 * can be dragged. While the pointer is over the control, OnMouseMove lights the allowable marker
 * under it. A left press on an allowable marker sets DraggingMarker and raises MarkerDragStart,
 * then runs DoDragDrop with the marker index as Int32 data. DoDragDrop does not return until the
 * drag ends, so MarkerDragEnd and the reset of DraggingMarker follow it. CurrentVariationForMarker
 * reads bMouseOver, LightedMarker, MenuSelectedMarker and DraggingMarker to pick one of the three
 * looks that StepLookVariations builds.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;

namespace Selledor.Baseline.GUI.PathManager
{
  public class StepViewSourceTaskControl : StepViewTaskControl
  {
    /// <summary>
    /// Set while the pointer is inside the enabled control; with more than one marker, allowable
    /// markers take the allowable look only while this is true.
    /// </summary>
    Boolean bMouseOver;
    /// <summary>
    /// Shown by OnGiveFeedback whenever the current drag effect is Move.
    /// </summary>
    Cursor cursorLink;

    StepViewTaskControl.StepLookVariation variationLighted;
    StepViewTaskControl.StepLookVariation variationNormal;
    StepViewTaskControl.StepLookVariation variationAllowable;

    /// <summary>
    /// Index of the marker being dragged out, or -1 when no drag is running.
    /// </summary>
    int iDraggingMarker = -1;

    public StepViewSourceTaskControl()
    {
      this.AllowDrop = false;
      using (MemoryStream ms = new MemoryStream(Selledor.Baseline.GUI.PathManager.Properties.Resources.LinkCursor))
        cursorLink = new Cursor(ms);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      if (Enabled)
      {
        // A marker that is not allowable leaves the light where it was: moving from allowable
        // marker 2 onto marker 3, which is not allowable, keeps 2 lit, and only a point on no
        // marker (-1) clears it.
        int iMarkerInPoint = PointToMarker(e.Location);

        if (iMarkerInPoint >= 0)
        {
          if (iAllowableMarkers.Contains(iMarkerInPoint))
            LightedMarker = iMarkerInPoint;
        }
        else
          LightedMarker = -1;
      }

      base.OnMouseMove(e);
    }

    protected override void OnMouseEnter(EventArgs e)
    {
      if (Enabled)
      {
        // Every allowable marker is repainted because its look depends on bMouseOver.
        bMouseOver = true;
        foreach (Int32 iAllowableMarker in iAllowableMarkers)
          InvalidateMarker(iAllowableMarker);
      }

      base.OnMouseEnter(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      if (Enabled)
      {
        bMouseOver = false;
        foreach (Int32 iAllowableMarker in iAllowableMarkers)
          InvalidateMarker(iAllowableMarker);
        // The light is cleared as well, so no marker stays lit once the pointer has gone.
        LightedMarker = -1;
      }

      base.OnMouseLeave(e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      // The base handler runs before any drag starts, whatever the button or Enabled state.
      base.OnMouseDown(e);

      if (Enabled)
      {
        if (e.Button != MouseButtons.Left)
          return;

        int iMarkerInPoint = PointToMarker(e.Location);

        if ((iMarkerInPoint >= 0) && (iAllowableMarkers.Contains(iMarkerInPoint)))
        {
          DraggingMarker = iMarkerInPoint;

          OnMarkerDragStart(new MarkerEventArgs(iMarkerInPoint));

          // This blocks until the drop or cancel, so the lines after it run once the drag has
          // ended.
          DoDragDrop(iMarkerInPoint, DragDropEffects.Move);

          OnMarkerDragEnd(new MarkerEventArgs(iMarkerInPoint));

          DraggingMarker = -1;

          // The cursor is set back because OnGiveFeedback changed it during the drag.
          Cursor = Cursors.Default;
        }
      }
    }

    protected override void OnQueryContinueDrag(QueryContinueDragEventArgs qcdevent)
    {
      base.OnQueryContinueDrag(qcdevent);
    }

    protected override void OnGiveFeedback(GiveFeedbackEventArgs gfbevent)
    {
      // Without this, the system would replace the cursors set below with its own drag cursors.
      gfbevent.UseDefaultCursors = false;

      if (gfbevent.Effect == DragDropEffects.Move)
        Cursor.Current = cursorLink;
      else
        Cursor.Current = Cursors.No;

      base.OnGiveFeedback(gfbevent);
    }

    protected Int32 DraggingMarker
    {
      get { return iDraggingMarker; }
      set
      {
        // An equal value returns early, so no repaint is done.
        if (value == DraggingMarker)
          return;

        int iOldDraggingMarker = DraggingMarker;
        iDraggingMarker = value;
        InvalidateMarker(iDraggingMarker);
        // The old marker is repainted too, so it drops its lit look when the drag ends and the
        // value goes back to -1.
        InvalidateMarker(iOldDraggingMarker);
      }
    }

    protected override StepViewTaskControl.StepLookVariation CurrentVariationForStep(int iStep)
    {
      return CurrentVariationForMarker(MainMarkerForStep(iStep));
    }

    /// <summary>
    /// Lit beats allowable, which beats normal. Example: hovered, markers {0,1,2}, allowable {1,2},
    /// LightedMarker 2 gives marker 1 allowable, marker 2 lit and marker 0 normal.
    /// </summary>
    protected override StepViewTaskControl.StepLookVariation CurrentVariationForMarker(int iMarker)
    {
      Boolean bLighted = false;
      Boolean bAllowable = false;

      if (iMarkers.Count > 1)
      {
        if (bMouseOver)
        {
          if (iAllowableMarkers.Contains(iMarker))
          {
            bAllowable = true;

            if (LightedMarker == iMarker)
              bLighted = true;
          }
        }
        else if (LightedMarker == iMarker)
          bLighted = true;

        bLighted =
          bLighted ||
          (MenuSelectedMarker == iMarker) ||
          (DraggingMarker == iMarker) ||
          false;
      }
      else
      {
        // With one marker, only index 0 is checked, and it never takes the allowable look, only
        // lit or normal.
        if (bMouseOver && iAllowableMarkers.Contains(0) && (LightedMarker == 0))
          bLighted = true;

        if (MenuSelectedMarker == 0)
          bLighted = true;

        if (DraggingMarker == 0)
          bLighted = true;
      }

      if (bLighted)
        return variationLighted;

      if (bAllowable)
        return variationAllowable;

      return variationNormal;
    }

    protected override System.Collections.Generic.IList<StepViewTaskControl.StepLookVariation> StepLookVariations()
    {
      // Brushes from an earlier call are released before the fields are replaced with new ones.
      if (variationNormal != null)
        variationNormal.DisposeBrushes();
      if (variationLighted != null)
        variationLighted.DisposeBrushes();
      if (variationAllowable != null)
        variationAllowable.DisposeBrushes();

      // The gradient spans the control's height; Math.Max keeps the rectangle at least one pixel
      // tall, since a gradient brush needs a non-empty rectangle.
      Rectangle rectAll = new Rectangle(0, 0, 1, Math.Max(Height, 1));

      // Task colours are used when there is more than one marker, milestone colours otherwise; all
      // three brushes follow the same choice.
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

      // The list holds the normal, lighted and allowable looks in that order, the same objects
      // CurrentVariationForMarker returns.
      return new System.Collections.Generic.List<StepViewTaskControl.StepLookVariation>(new StepViewTaskControl.StepLookVariation[] { variationNormal, variationLighted, variationAllowable });
    }

    [Category("Action")]
    public event MarkerEventHandler MarkerDragStart;

    protected virtual void OnMarkerDragStart(MarkerEventArgs e)
    {
      if (MarkerDragStart != null)
        MarkerDragStart(this, e);
    }

    [Category("Action")]
    public event MarkerEventHandler MarkerDragEnd;

    protected virtual void OnMarkerDragEnd(MarkerEventArgs e)
    {
      if (MarkerDragEnd != null)
        MarkerDragEnd(this, e);
    }
  }
}

/*
 * A step view control used to pick one anchor marker. It maps marker and step indexes one to one.
 * A left click on a marker, or setting SelectedMarker, stores the index, repaints the old and new
 * markers, and raises MarkerSelected. The selected marker and the lighted marker are both painted
 * with a hatched brush, and every other marker with a vertical gradient.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.PathManager
{
  /// <summary>
  /// Anchor picker of the branching dialogs: markers and steps map one to one, like the target
  /// bar, and a click on a marker selects it and raises MarkerSelected.
  /// </summary>
  public class StepViewSelectorTaskControl : StepViewTaskControl
  {
    StepViewTaskControl.StepLookVariation variationLighted;
    StepViewTaskControl.StepLookVariation variationNormal;
    /// <summary>
    /// -1 means no marker is selected.
    /// </summary>
    int iSelectedMarker = -1;

    /// <summary>
    /// Identity mapping, so marker n is step n.
    /// </summary>
    protected override int MainMarkerForStep(int iStep)
    {
      return iStep;
    }

    protected override int StepForMarker(int iMarker)
    {
      return iMarker;
    }

    /// <summary>
    /// Setting it repaints the old and new marker and raises MarkerSelected, so the owner fills
    /// its lists for the selected anchor.
    /// </summary>
    public int SelectedMarker
    {
      get { return iSelectedMarker; }
      set
      {
        // The old value is kept so its marker can be repainted without the highlight.
        int iOld = iSelectedMarker;
        iSelectedMarker = value;
        // Indexes outside 0 to Count - 1, such as -1, skip the repaint. MarkerSelected is still
        // raised for every assignment, even when the value has not changed.
        if (iOld >= 0 && iOld < iMarkers.Count)
          InvalidateMarker(iOld);
        if (value >= 0 && value < iMarkers.Count)
          InvalidateMarker(value);
        OnMarkerSelected(new MarkerEventArgs(value));
      }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      if (Enabled && e.Button == MouseButtons.Left)
      {
        // Only a non-negative result from PointToMarker selects a marker. Clicks outside the
        // markers leave the selection as it was.
        int iMarker = PointToMarker(e.Location);
        if (iMarker >= 0)
          SelectedMarker = iMarker;
      }
      base.OnMouseDown(e);
    }

    protected override StepViewTaskControl.StepLookVariation CurrentVariationForStep(int iStep)
    {
      return CurrentVariationForMarker(MainMarkerForStep(iStep));
    }

    protected override StepViewTaskControl.StepLookVariation CurrentVariationForMarker(int iMarker)
    {
      // The selected marker and the marker under the light share the same hatched look.
      if (iMarker == iSelectedMarker || iMarker == LightedMarker)
        return variationLighted;
      return variationNormal;
    }

    protected override System.Collections.Generic.IList<StepViewTaskControl.StepLookVariation> StepLookVariations()
    {
      // The previous variations' brushes are disposed before new ones replace them on each call.
      if (variationNormal != null)
        variationNormal.DisposeBrushes();
      if (variationLighted != null)
        variationLighted.DisposeBrushes();

      // The rectangle is 1 wide and at least 1 high, because a gradient brush cannot be built from
      // a zero-height rectangle.
      Rectangle rectAll = new Rectangle(0, 0, 1, Math.Max(Height, 1));

      // With more than one marker the task colours are used; with zero or one marker the milestone
      // colours are used. The 270-degree angle makes the gradient vertical.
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

      variationNormal = new StepViewTaskControl.StepLookVariation(brushNormal);
      variationLighted = new StepViewTaskControl.StepLookVariation(brushLighted);

      // The list holds the normal variation first and the lighted variation second.
      return new System.Collections.Generic.List<StepViewTaskControl.StepLookVariation>(new StepViewTaskControl.StepLookVariation[] { variationNormal, variationLighted });
    }

    [Category("Action")]
    public event MarkerEventHandler MarkerSelected;

    protected virtual void OnMarkerSelected(MarkerEventArgs e)
    {
      if (MarkerSelected != null)
        MarkerSelected(this, e);
    }
  }
}

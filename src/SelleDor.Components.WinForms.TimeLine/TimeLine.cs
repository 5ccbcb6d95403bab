/*
 * Draws a scrolling time line for a TimeLineInterval, mapping time points to pixel columns through
 * a TimeLineLayouter that the layouter manager swaps to zoom. Markers live as
 * DiscreteTimeLinePoint objects in pixel-keyed SortedList layers, one per role and one per
 * attribute type, filled on demand for the pixels scrolled into view. Attribute icons are laid out
 * above the band from the attribute layers and linked to their time points, so hovering a marker
 * highlights its icons. A three-state mouse machine turns a press and drag into a moving
 * selection, committed on release unless IntervalChanged cancels it, and scrolling shifts a cached
 * bitmap so only the exposed strip is repainted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using Selledor.Utils.Time;
using System.Collections;
using Selledor.Utils.Events;
using System.Linq;
using Selledor.Baseline.GUI.Common.Events;
using SelleDor.Components.WinForms.SliderControl;
using Drawing2D = System.Drawing.Drawing2D;

namespace SelleDor.Components.WinForms.TimeLine
{
    public partial class TimeLine : UserControl
    {        
        /// <summary>
        /// One icon drawn above the band for an attribute type. It stands for one or more markers
        /// of that type whose icons would otherwise overlap, keeps hover and selection flags, and
        /// repaints its own bounds through the owning control whenever a flag actually changes.
        /// </summary>
        private class TimeLineAttributeIcon
        {
            private TimeLine timeLine;
            private ITimeLinePointAttributeType attributeType;
            /// <summary>
            /// Private copy of the markers grouped under this icon; the list constructor copies the
            /// caller's list, so later changes to that list do not reach the icon.
            /// </summary>
            private List<DiscreteTimeLinePoint> discreteTimePoints;
                        
            /// <summary>
            /// Set while this icon is part of the committed selection's ends, through
            /// SelectTimeLineAttributeIcons.
            /// </summary>
            private bool bSelected;
            /// <summary>
            /// Set by ordinary hovering over a marker linked to this icon, or over the icon itself.
            /// </summary>
            private bool bHovered;
            /// <summary>
            /// Set while the end of an interval being dragged rests on a marker linked to this
            /// icon; painted the same way as bHovered.
            /// </summary>
            private bool bHoveredEnd;

            /// <summary>
            /// Position in time-line coordinates, meaning pixel x before the scroll offset is
            /// added, as computed by CalculateAttributeIconsLayoutForVisiblePoints; used for hit
            /// testing, painting and invalidation.
            /// </summary>
            private Rectangle rectBounds;

            public TimeLineAttributeIcon(TimeLine timeLine, ITimeLinePointAttributeType attributeType, List<DiscreteTimeLinePoint> discreteTimePoints, Rectangle rectBounds)
            {
                this.timeLine = timeLine;
                this.discreteTimePoints = new List<DiscreteTimeLinePoint>();
                this.discreteTimePoints.AddRange(discreteTimePoints);
                this.attributeType = attributeType;
                this.rectBounds = rectBounds;
            }
            /// <summary>
            /// Single-marker form used when the layout starts a new icon; further markers that fall
            /// under the same icon are added with AddDiscreteTimeLinePoint.
            /// </summary>
            public TimeLineAttributeIcon(TimeLine timeLine, ITimeLinePointAttributeType attributeType, DiscreteTimeLinePoint discreteTimePoint, Rectangle rectBounds)
            {
                this.timeLine = timeLine;
                this.discreteTimePoints = new List<DiscreteTimeLinePoint>();
                this.discreteTimePoints.Add(discreteTimePoint);
                this.attributeType = attributeType;
                this.rectBounds = rectBounds;
            }
            public void AddDiscreteTimeLinePoint(DiscreteTimeLinePoint dtp)
            {
                discreteTimePoints.Add(dtp);
            }
            public ITimeLinePointAttributeType AttributeType 
            {
                get { return attributeType; } 
            }
            public Rectangle Bounds
            {
                get { return rectBounds; }
            }
            public IList<DiscreteTimeLinePoint> DiscreteTimeLinePoints
            {
                // Wrapped read-only so markers can be added only through AddDiscreteTimeLinePoint.
                get { return discreteTimePoints.AsReadOnly(); }
            }
            public IList<ITimeLinePoint> TimeLinePoints
            {
                // Flattens the time points of every grouped marker into a new list in marker
                // order; a time point held by two markers appears twice.
                get 
                {
                    List<ITimeLinePoint> result = new List<ITimeLinePoint>();
                    foreach (DiscreteTimeLinePoint dtp in discreteTimePoints)
                    {
                        result.AddRange(dtp.TimeLinePoints);
                    }
                    return result;
                }
            }
            public int Arity
            {
                // Total number of time points across the grouped markers; for example markers
                // holding 3 and 1 points give 4.
                get 
                { 
                    int result = 0;
                    foreach (DiscreteTimeLinePoint dtp in discreteTimePoints)
                    {
                        result += dtp.TimeLinePoints.Count;
                    }
                    return result;
                }
            }
            public bool Selected
            {
                get { return bSelected; }
            }
            public bool Hovered
            {
                get { return bHovered; }
            }
            public bool HoveredEnd
            {
                get { return bHoveredEnd; }
            }
            /// <summary>
            /// Returns early when the value is unchanged, so repeated calls with the same flag
            /// cause no repaint; the hover setters below follow the same rule.
            /// </summary>
            internal void Internal_SetSelectedValue(bool bValue)
            {
                if (bValue == bSelected)
                {
                    return;
                }
                else
                {
                    bSelected = bValue;
                    Invalidate();
                }
            }
            internal void Internal_SetHoveredValue(bool bValue)
            {
                if (bValue == bHovered)
                {
                    return;
                }
                else
                {
                    bHovered = bValue;
                    Invalidate();
                }
            }
            internal void Internal_SetHoveredEndValue(bool bValue)
            {
                if (bValue == bHoveredEnd)
                {
                    return;
                }
                else
                {
                    bHoveredEnd = bValue;
                    Invalidate();
                }
            }
            /// <summary>
            /// Bounds are in time-line coordinates, so the owner shifts them by the scroll offset
            /// before invalidating the control area.
            /// </summary>
            private void Invalidate()
            {
                this.timeLine.InvalidateInTimeLineCoords(Bounds);
            }
        }
        /// <summary>
        /// A pair of end points that may arrive in either order. LeftTimeLinePoint and
        /// RightTimeLinePoint sort them on each read, and Changed records whether From or To was
        /// assigned after construction, which OnMouseUp uses to decide whether a drag is committed.
        /// </summary>
        private class TimeLineIntervalSelection
        {
            private bool bChanged;
            private ITimeLinePoint from;
            private ITimeLinePoint to;
            /// <summary>
            /// The copy starts with Changed false even when the source had it true, so a stored
            /// selection never looks modified.
            /// </summary>
            public TimeLineIntervalSelection(TimeLineIntervalSelection copy)
            {
                this.from = copy.From;
                this.to = copy.To;
                this.bChanged = false;
            }
            /// <summary>
            /// Zero-length selection used as the start of a drag; both ends are the same point
            /// until To is moved.
            /// </summary>
            public TimeLineIntervalSelection(ITimeLinePoint init)
            {
                this.from = init;
                this.to = init;
                this.bChanged = false;
            }
            public TimeLineIntervalSelection( ITimeLinePoint left, ITimeLinePoint right)
            {
                this.from = left;
                this.to = right;
                this.bChanged = false;
            }            
            public ITimeLinePoint LeftTimeLinePoint
            {
                // When From lies after To the ends swap; for example From at 10:00 and To at 08:00
                // gives 08:00 here and 10:00 on the right.
                get { return From.SmallerOrEqualsThan(To) ? From : To; }
            }
            public ITimeLinePoint RightTimeLinePoint
            {
                get { return From.SmallerOrEqualsThan(To) ? To : From; }
            }
            public ITimeLinePoint From
            {
                get { return from;  }
                set { from = value; bChanged = true;  }
            }
            public ITimeLinePoint To
            {
                get { return to; }
                set { to = value; bChanged=true; }
            }
            /// <summary>
            /// Pixel position in time-line coordinates under the given layouter, so the same
            /// selection yields new pixels after a zoom.
            /// </summary>
            public int Left(TimeLineLayouter layouter)
            {
                return layouter.PixelPositionForTimePoint(LeftTimeLinePoint);
            }

            public int Right(TimeLineLayouter layouter)
            {
                return layouter.PixelPositionForTimePoint(RightTimeLinePoint);
            }
            public bool Changed
            {
                get { return bChanged; }
                set { bChanged=value; }
            }
            /// <summary>
            /// Narrows the caller's pixel range to its overlap with this selection: iLeft is raised
            /// to the selection's left pixel and iRight lowered to its right pixel. With a visible
            /// range 0..399 and a selection at 100..600 the result is 100..399; a selection wholly
            /// outside the range leaves iLeft greater than iRight.
            /// </summary>
            public void DrawLimits(TimeLineLayouter layouter, ref int iLeft, ref int iRight)
            {
                iLeft = Math.Max(iLeft, Left(layouter));
                iRight = Math.Min(iRight, Right(layouter));
            }
        }
        /// <summary>
        /// A coloured span added by AddBackgroundInterval; PaintTimeLineRectangle draws Color1 to
        /// Color2 as a vertical gradient over the band, on top of the layouter's own background
        /// spans.
        /// </summary>
        private struct TimeLineCustomBackground
        {
            public TimeLineIntervalSelection Interval;
            public Color Color1;
            public Color Color2;
            public bool Background;
            public TimeLineCustomBackground(TimeLineIntervalSelection interval, Color color1, Color color2, bool background)
            {
                Interval = interval;
                Color1 = color1;
                Color2 = color2;
                Background = background;
            }
        }
        /// <summary>
        /// MouseMove is the idle state with hover tracking; PreMainIntervalSelection follows a left
        /// press on an ordinary point until the pointer moves more than 3 px; MainIntervalSelection
        /// lasts while one end of the moving selection follows the pointer.
        /// </summary>
        private enum MouseStateEnum { MouseMove, MainIntervalSelection, PreMainIntervalSelection};
        // time line members
        private      AttributedTimeLineInterval attributedInterval;
        /// <summary>
        /// iLeftLimit and iRightLimit bound the pixel range, in time-line coordinates, whose
        /// markers have already been computed; both zero means nothing has been computed and
        /// ValidateMarkerList rebuilds from the visible range.
        /// </summary>
        private      int iLeftLimit;
        private      int iRightLimit;
        /// <summary>
        /// Pixel columns of the interval's two limits under the current layouter; recomputed every
        /// time the layouter or the interval is replaced, and used for clipping, fit-on-screen and
        /// the black limit bars.
        /// </summary>
        private      int iPixelLocationForLeftIntervalBound;
        private      int iPixelLocationForRightIntervalBound;
        /// <summary>
        /// Source of replacement layouters for zooming and fitting; it can be changed through the
        /// LayouterManager property.
        /// </summary>
        private ITimeLineLayouterManager layouterManager;
        private TimeLineLayouter layouter;
        /// <summary>
        /// Scroll offset: control x equals time-line x plus this value, so a larger offset moves
        /// the content right and shows earlier pixels.
        /// </summary>
        private      int iTimeLineOffset;
        // mouse management members
        private MouseStateEnum mouseState;
        /// <summary>
        /// Committed selection drawn in red; null when nothing is selected, which
        /// HasSelectedInterval and the bound getters check.
        /// </summary>
        private TimeLineIntervalSelection timeLineMainIntervalSelection;
        /// <summary>
        /// Bound markers of the committed selection in the selection layer; OnMouseDown compares
        /// the pressed marker with them by reference to start dragging one end.
        /// </summary>
        private DiscreteTimeLinePoint markerForMainIntervalLeftBound;
        private DiscreteTimeLinePoint markerForMainIntervalRightBound;
        /// <summary>
        /// Marker flagged for the open pop-up menu, either a reused selection marker or one created
        /// in the menu layer.
        /// </summary>
        private DiscreteTimeLinePoint markerForPopUpMenu;
        /// <summary>
        /// True when markerForPopUpMenu is an existing selection marker, which ClearPopUpMenuMarker
        /// only unflags; false when it was created in the menu layer and must be removed.
        /// </summary>
        private bool bMarkerForPopUpMenuExists;
        // private members for doublebuffering
        private Bitmap bmpShadow = new Bitmap(1, 1);
        /// <summary>
        /// bmpShadow holds the last full rendering and bmpShadowBack is scratch space for shifting
        /// it during a scroll; both start at 1x1 and are grown in OnSizeChanged.
        /// </summary>
        private Bitmap bmpShadowBack = new Bitmap(1, 1);
       
        // temporary variables
        SortedList<int, DiscreteTimeLinePoint> timeLineMenuMarkerLayer = new SortedList<int, DiscreteTimeLinePoint>();
        /// <summary>
        /// Layers map pixel column to marker, so each layer holds at most one marker per column and
        /// SortedList.Add throws on a second one at the same key.
        /// </summary>
        SortedList<int, DiscreteTimeLinePoint> timeLineMainMarkerLayer = new SortedList<int, DiscreteTimeLinePoint>();
        SortedList<int, DiscreteTimeLinePoint> timeLineSelectionLayer = new SortedList<int, DiscreteTimeLinePoint>();
        SortedList<int, DiscreteTimeLinePoint> timeLineUserLayer = new SortedList<int, DiscreteTimeLinePoint>();
        List<SortedList<int, DiscreteTimeLinePoint>> timeLineAttributeLayers = new List<SortedList<int, DiscreteTimeLinePoint>>();
        /// <summary>
        /// Layer order is menu, user, selection, main, then attribute layers in registration order;
        /// hit testing searches in this order and painting walks it backwards, so earlier layers
        /// win clicks and are drawn on top.
        /// </summary>
        List<SortedList<int, DiscreteTimeLinePoint>> timeLineLayers = new List<SortedList<int, DiscreteTimeLinePoint>>();
        /// <summary>
        /// Coloured spans added by AddBackgroundInterval, painted in insertion order so later
        /// entries cover earlier ones.
        /// </summary>
        private List<TimeLineCustomBackground> listCustomBackgroundIntervals = new List<TimeLineCustomBackground>();
        /// <summary>
        /// Position in this list matches the position of the type's layer in
        /// timeLineAttributeLayers; TimeLineLayerForAttributeType relies on that alignment.
        /// </summary>
        List<ITimeLinePointAttributeType> pointAttributeTypes;
        /// <summary>
        /// Per-type images for the normal, hovered, selected and menu states, filled by
        /// AddAttributeType.
        /// </summary>
        Dictionary<ITimeLinePointAttributeType, Image> dicAttributeImage;
        Dictionary<ITimeLinePointAttributeType, Image> dicAttributeImageHover;
        Dictionary<ITimeLinePointAttributeType, Image> dicAttributeImageSelected;
        Dictionary<ITimeLinePointAttributeType, Image> dicAttributeImageMenu;
        /// <summary>
        /// Per-type painter used for the markers in that type's layer.
        /// </summary>
        Dictionary<ITimeLinePointAttributeType, ITimeLinePointPainter> dicAttributePainters;
        /// <summary>
        /// Rebuilt from scratch on every icon layout, in type order and then pixel order, which is
        /// also the hit-test order.
        /// </summary>
        List<TimeLineAttributeIcon> attributeIcons;        
        /// <summary>
        /// Icons currently carrying each flag; kept so the next update can clear flags on icons
        /// that are no longer included.
        /// </summary>
        List<TimeLineAttributeIcon> attributeIconsSelected = new List<TimeLineAttributeIcon>();
        List<TimeLineAttributeIcon> attributeIconsHovered = new List<TimeLineAttributeIcon>();
        List<TimeLineAttributeIcon> attributeIconsHoveredEnd = new List<TimeLineAttributeIcon>();
        /// <summary>
        /// Time point to the icons that show it; rebuilt with each layout and used to highlight
        /// icons from markers and selection ends.
        /// </summary>
        Dictionary<ITimeLinePoint, List<TimeLineAttributeIcon>> dicTimePointsToAttributeIcons;
        /// <summary>
        /// True when the bounded interval fits inside the control; the offset is then pinned and
        /// the TimeLineOffset setter does nothing.
        /// </summary>
        private bool bFitOnScreen;
        /// <summary>
        /// Marker, or synthesized point, under the last mouse press; reused by click, double click
        /// and the menu handlers.
        /// </summary>
        private DiscreteTimeLinePoint timeLinePointMouseDown;
        /// <summary>
        /// Marker under the pointer in idle state, kept so the previous one can be unhovered.
        /// </summary>
        private DiscreteTimeLinePoint timeLinePointCustomHovered;
        /// <summary>
        /// Marker under the dragged end of the moving selection; its leftmost point becomes the
        /// selection's To.
        /// </summary>
        private DiscreteTimeLinePoint timeLinePointCustomHoveredSelectionEnd;
        /// <summary>
        /// Selection drawn in yellow while an end is dragged or after a menu command starts one;
        /// null when none is in progress.
        /// </summary>
        private TimeLineIntervalSelection timeLineMovingIntervalSelection;
        private Point mouseDownPositionInTimeLineCoordinatesMenu;
        /// <summary>
        /// Press position in time-line coordinates; OnDoubleClick reads it because double-click
        /// carries no location.
        /// </summary>
        private Point mouseDownPositionInTimeLineCoordinates;        
        private DiscreteTimeLinePoint timeLinePointMenuOver;
        private Point ptMousePositionMenu;
        /// <summary>
        /// Stored from the latest right press and mouse release.
        /// </summary>
        private Point ptMouseUp;
        private Color colorTimeLine = Color.SkyBlue;
        /// <summary>
        /// Default gradient colours for ordinary days and week-end days, copied into each layouter
        /// given to the control.
        /// </summary>
        private Color colorWeekDayBackground1 = Color.FromArgb(164, 185, 206);
        private Color colorWeekDayBackground2 = Color.FromArgb(194, 218, 242);
        private Color colorWeekEndDayBackground1 = Color.FromArgb(195, 200, 206);
        private Color colorWeekEndDayBackground2 = Color.FromArgb(230, 236, 242);
        /// <summary>
        /// Clamp range for the offset, set by CalculateFitOnScreen; the initial extremes mean no
        /// clamping until it runs.
        /// </summary>
        private int iMaxOffset = Int32.MaxValue;
        private int iMinOffset = Int32.MinValue;
        /// <summary>
        /// Pixels kept between a bounded interval limit and the control edge when scrolled fully to
        /// that side.
        /// </summary>
        private int iMargin = 20;
        /// <summary>
        /// The order here matters: the layouter must exist before the limit pixels are taken, and
        /// the collections and layers must exist before InitializeComponent, because setting the
        /// designer Size there raises OnSizeChanged, which lays out markers and icons.
        /// </summary>
        public TimeLine()
        {
            // Starts with an interval unbounded on both sides whose reference point is today.
            attributedInterval = new AttributedTimeLineInterval(new TimeLineInterval(new DateTimeLine.DateTimeInfinitePoint(false), new DateTimeLine.DateTimeInfinitePoint(true), new DateTimeLine.DateTimePoint(DateTime.Today)));

            layouterManager = new DefaultLayoutManager();
            layouter = new DateTimeLine.HourLayouter(attributedInterval.Interval, 1, 60);
            // The layouter keeps its own copies of the background colours, so they are pushed into
            // it here and again in SetLayouter.
            layouter.WeekDayBackgroundColor1 = WeekDayBackgroundColor1;
            layouter.WeekDayBackgroundColor2 = WeekDayBackgroundColor2;
            layouter.WeekEndDayBackgroundColor1 = WeekEndDayBackgroundColor1;
            layouter.WeekEndDayBackgroundColor2 = WeekEndDayBackgroundColor2;            
            iPixelLocationForLeftIntervalBound = Layouter.PixelPositionForTimePoint(attributedInterval.Interval.LeftLimit);
            iPixelLocationForRightIntervalBound = Layouter.PixelPositionForTimePoint(attributedInterval.Interval.RightLimit);
            mouseState = MouseStateEnum.MouseMove;
            timeLineMainIntervalSelection = null;
            InitializeAvailableAttributeTypes();
            attributeIcons = new List<TimeLineAttributeIcon>();
            dicTimePointsToAttributeIcons = new Dictionary<ITimeLinePoint, List<TimeLineAttributeIcon>>();
            InitializeAvailableMarkerLayers();
            InitializeComponent();
            // The end labels are created by InitializeComponent, so their captions can only be set
            // after it.
            UpdateBoundsLabels();
        }
        /// <summary>
        /// Creates the empty per-type registries; attribute types are then added one by one through
        /// AddAttributeType.
        /// </summary>
        private void InitializeAvailableAttributeTypes()
        {
            pointAttributeTypes = new List<ITimeLinePointAttributeType>();
            dicAttributeImage = new Dictionary<ITimeLinePointAttributeType, Image>();
            dicAttributeImageHover = new Dictionary<ITimeLinePointAttributeType, Image>();
            dicAttributeImageSelected = new Dictionary<ITimeLinePointAttributeType, Image>();
            dicAttributeImageMenu = new Dictionary<ITimeLinePointAttributeType, Image>();
            dicAttributePainters = new Dictionary<ITimeLinePointAttributeType, ITimeLinePointPainter>();
        }
        /// <summary>
        /// Builds the four fixed layers in hit-test order; attribute layers are appended after them
        /// by AddAttributeType, and timeLineAttributeLayers itself is not reset here.
        /// </summary>
        private void InitializeAvailableMarkerLayers()
        {
            timeLineLayers = new List<SortedList<int, DiscreteTimeLinePoint>>();
            timeLineMenuMarkerLayer = new SortedList<int, DiscreteTimeLinePoint>();
            timeLineLayers.Add(timeLineMenuMarkerLayer);
            timeLineUserLayer = new SortedList<int, DiscreteTimeLinePoint>();
            timeLineLayers.Add(timeLineUserLayer);
            timeLineSelectionLayer = new SortedList<int, DiscreteTimeLinePoint>();
            timeLineLayers.Add(timeLineSelectionLayer);
            timeLineMainMarkerLayer = new SortedList<int, DiscreteTimeLinePoint>();
            timeLineLayers.Add(timeLineMainMarkerLayer);
        }

        /// <summary>
        /// Stores the span and repaints only the part of the band it covers, clipped to what is
        /// visible instead of repainting the whole control.
        /// </summary>
        public  void AddBackgroundInterval(ITimeLinePoint from, ITimeLinePoint to, Color color1, Color color2, bool bBackground)
        {
            TimeLineCustomBackground tlcb = new TimeLineCustomBackground(new TimeLineIntervalSelection(from, to), color1, color2, bBackground);
            listCustomBackgroundIntervals.Add(tlcb);
            int iLeft, iRight;
            iLeft = VisibleTimeLineRectangleInTimeLineCoords.Left;
            iRight = VisibleTimeLineRectangleInTimeLineCoords.Right;
            // For example a visible band 0..399 and a span at pixels 120..250 invalidates x 120
            // with width 131, between the inner top and bottom of the band.
            tlcb.Interval.DrawLimits(Layouter, ref iLeft, ref iRight);
            InvalidateInTimeLineCoords(new Rectangle(

                iLeft,
                TimeLineInnerTop,

                iRight - iLeft + 1,
                TimeLineInnerBottom - TimeLineInnerTop + 1));
            
        }

        /// <summary>
        /// Removes every span and repaints the whole control, since the cleared spans may be
        /// anywhere.
        /// </summary>
        public void ClearBackgroundIntervals()
        {
            listCustomBackgroundIntervals.Clear();
            this.Invalidate();
        }
        
        /// <summary>
        /// Registers the images and painter for a type and appends one new marker layer to both
        /// layer lists, keeping the type index equal to its layer index. The normal image must not
        /// be null, because the icon layout reads its width and height. Registering the same type
        /// twice adds it to the list twice while the dictionary entries are overwritten, and
        /// IndexOf then finds the first layer.
        /// </summary>
        public void AddAttributeType(ITimeLinePointAttributeType attributeType, Image imgAttrIcon, Image imAttrIconHover, Image imgAttrIconSelect, Image imgAttrIconMenu, ITimeLinePointPainter painter)
        {   
            pointAttributeTypes.Add(attributeType);
            dicAttributeImage[attributeType] = imgAttrIcon;
            dicAttributeImageHover[attributeType] = imAttrIconHover;
            dicAttributeImageSelected[attributeType] = imgAttrIconSelect;
            dicAttributeImageMenu[attributeType] = imgAttrIconMenu;
            dicAttributePainters[attributeType] = painter;            
            // ADD CREATED LAYER FOR T
            SortedList<int, DiscreteTimeLinePoint> markerLayer = new SortedList<int, DiscreteTimeLinePoint>();
            timeLineAttributeLayers.Add(markerLayer);
            timeLineLayers.Add(markerLayer);
        }
        
        /// <summary>
        /// Every point is checked before any attribute is added, so an out-of-range point leaves
        /// the interval unchanged; points[i] is paired with attributes[i], and a shorter attribute
        /// list throws after the earlier pairs were added.
        /// </summary>
        public void AddAttributes(IList<ITimeLinePoint> points, IList<ITimeLinePointAttribute> attributes)
        {
            foreach(ITimeLinePoint point in points)
            {
                if (!Interval.Contains(point, true))
                {
                    throw new ArgumentException("TimePoint out of Interval");
                }
            }
            for(int i=0;i<points.Count;i++)
            {
                AttributedInterval.AddAttribute(points[i], attributes[i]);                
            }
            // Rebuilds the attribute layers over the whole pixel range already computed and then
            // re-lays the icons, so new attributes appear without scrolling.
            ReCalculateAttributeLocationInPixelIntervalForTimeLineInterval(iLeftLimit, iRightLimit);
            CalculateAttributeIconsLayoutForVisiblePoints();
            Invalidate();
        }
        /// <summary>
        /// Single-point form with the same range check and the same rebuild of attribute layers and
        /// icons.
        /// </summary>
        public void AddAttribute(ITimeLinePoint point, ITimeLinePointAttribute attribute)
        {
            if (!Interval.Contains(point, true))
            {
                throw new ArgumentException("TimePoint out of Interval");
            }
            AttributedInterval.AddAttribute(point, attribute);
            ReCalculateAttributeLocationInPixelIntervalForTimeLineInterval(iLeftLimit, iRightLimit);
            CalculateAttributeIconsLayoutForVisiblePoints();
            Invalidate();
        }
        /// <summary>
        /// Removes the point's attributes of the given type and rebuilds attribute layers and icons
        /// for the computed range.
        /// </summary>
        public void RemoveAttributes(ITimeLinePoint point, ITimeLinePointAttributeType attributeType)
        {

            if (!Interval.Contains(point, true))
            {
                throw new ArgumentException("TimePoint out of Interval");
            }
            AttributedInterval.RemoveAttribute(point, attributeType);
            ReCalculateAttributeLocationInPixelIntervalForTimeLineInterval(iLeftLimit, iRightLimit);
            CalculateAttributeIconsLayoutForVisiblePoints();
            Invalidate();
        }
        /// <summary>
        /// Collects the matching points first and then removes them, so the collection being read
        /// is not changed while it is enumerated.
        /// </summary>
        public void RemoveAttributesBetween(ITimeLinePoint from, ITimeLinePoint to, ITimeLinePointAttributeType attributeType, bool bIncludeFrom, bool IncludeTo)
        {
            IList<ITimeLinePoint> ptsBetween = AttributedInterval.AttributedPointsBetween(new TimeLineInterval(from, to), attributeType, bIncludeFrom, IncludeTo);
            foreach (ITimeLinePoint point in ptsBetween)
            {
                AttributedInterval.RemoveAttribute(point, attributeType);
            }

            ReCalculateAttributeLocationInPixelIntervalForTimeLineInterval(iLeftLimit, iRightLimit);
            CalculateAttributeIconsLayoutForVisiblePoints();
            Invalidate();
        }
        /// <summary>
        /// Replaces the interval with a new AttributedTimeLineInterval, so all attributes are
        /// dropped, and clears every layer including user markers and the committed selection. The
        /// marker cache is reset to empty, the fit range is recomputed and the markers are filled
        /// for the new visible range before a full repaint.
        /// </summary>
        public void SetTimeLineBoundsWithReferencePoint(ITimeLinePoint left, ITimeLinePoint right, ITimeLinePoint referencePoint)
        {            
            attributedInterval = new AttributedTimeLineInterval(new TimeLineInterval(left, right, referencePoint));
            Layouter.SetReferencePoint(attributedInterval.Interval.ReferencePoint);
            iLeftLimit = 0;
            iRightLimit = 0;
            iPixelLocationForLeftIntervalBound = Layouter.PixelPositionForTimePoint(attributedInterval.Interval.LeftLimit);
            iPixelLocationForRightIntervalBound = Layouter.PixelPositionForTimePoint(attributedInterval.Interval.RightLimit);
            foreach (var markerLayer in timeLineLayers)
            {
                markerLayer.Clear();
            }
            timeLineMainIntervalSelection = null;
            markerForMainIntervalLeftBound = null;
            markerForMainIntervalRightBound = null;
            iTimeLineOffset = CalculateFitOnScreen();
            // bRedraw false only clamps the offset and fills markers; the closing Invalidate does
            // the drawing.
            UpdateOffset(iTimeLineOffset, false);            
            ValidateMarkerList();
            Invalidate();             
        }
        /// <summary>
        /// Uses the left limit as reference unless it is infinite, in which case the right limit is
        /// used.
        /// </summary>
        public void SetTimeLineBounds(ITimeLinePoint left, ITimeLinePoint right)
        {
            SetTimeLineBoundsWithReferencePoint(left, right, left.IsInfinite ? right : left);
        }
        /// <summary>
        /// Copies the control's background colours into the new layouter and switches to it,
        /// centring on the current reference point.
        /// </summary>
        public  void SetLayouter(TimeLineLayouter layouter)
        {
            layouter.WeekDayBackgroundColor1 = WeekDayBackgroundColor1;
            layouter.WeekDayBackgroundColor2 = WeekDayBackgroundColor2;
            layouter.WeekEndDayBackgroundColor1 = WeekEndDayBackgroundColor1;
            layouter.WeekEndDayBackgroundColor2 = WeekEndDayBackgroundColor2;
            ChangeLayouterTo(layouter, Interval.ReferencePoint);
        }                
        /// <summary>
        /// The manager picks a layouter that fits left..right into the current width; the view is
        /// then centred on midPoint.
        /// </summary>
        public void FitZoomTo(ITimeLinePoint left, ITimeLinePoint right, ITimeLinePoint midPoint)
        {
            int iWidth = Width;
            ChangeLayouterTo(LayouterManager.FitZoomTo(Interval, Layouter, iWidth, left, right), midPoint);
        }        
        /// <summary>
        /// Does nothing when the manager reports that no closer zoom exists; ZoomOut follows the
        /// same rule in the other direction.
        /// </summary>
        public void ZoomIn(ITimeLinePoint pointCenter)
        {
            if (CanZoomIn)
            {
                ChangeLayouterTo(LayouterManager.ZoomIn(Interval, Layouter), pointCenter);
            }
        }
        public void ZoomOut(ITimeLinePoint pointCenter)
        {
            if (CanZoomOut)
            {
                ChangeLayouterTo(LayouterManager.ZoomOut(Interval, Layouter), pointCenter);                
            }
        }        
        /// <summary>
        /// Starts a moving selection whose fixed end is the right limit and whose To is the given
        /// point; the committed selection is kept, but its bound markers are cleared while the
        /// moving one is shown.
        /// </summary>
        public void InfiniteSelectionIntervalFrom(ITimeLinePoint from)
        {
            if (timeLineMainIntervalSelection != null)
            {
                ClearMarkerLayer(timeLineSelectionLayer);
            }
            timeLineMovingIntervalSelection = new TimeLineIntervalSelection(Interval.RightLimit, from);
            Invalidate();
        }
        /// <summary>
        /// Same as above with the left limit as the fixed end.
        /// </summary>
        public void InfiniteSelectionIntervalTo(ITimeLinePoint to)
        {
            if (timeLineMainIntervalSelection != null)
            {
                ClearMarkerLayer(timeLineSelectionLayer);
            }
            timeLineMovingIntervalSelection = new TimeLineIntervalSelection(Interval.LeftLimit, to);
            Invalidate();
        }
        public IList<ITimeLinePoint> AttributedDatesBetween(ITimeLinePointAttributeType attributeType, ITimeLinePoint from, ITimeLinePoint to)
        {
            // Both ends are included in the search.
            return AttributedInterval.AttributedPointsBetween(new TimeLineInterval(from, to), attributeType, true, true);
        }
        public int AttributesCount(ITimeLinePointAttributeType attributeType, ITimeLinePoint date)
        {
            // Number of attributes of the given type stored at exactly this point.
            return AttributedInterval.AttributesForPoint(date, attributeType).Count;
        }
        public Color WeekDayBackgroundColor1
        {
            get { return colorWeekDayBackground1; }
            set { colorWeekDayBackground1 = value; Invalidate(); }
        }
        public Color WeekDayBackgroundColor2
        {
            get { return colorWeekDayBackground2; }
            set { colorWeekDayBackground2 = value; Invalidate(); }
        }
        public Color WeekEndDayBackgroundColor1
        {
            get { return colorWeekEndDayBackground1; }
            // The week-end colours are also pushed into the current layouter, which draws the
            // week-end spans.
            set { colorWeekEndDayBackground1 = value; layouter.WeekEndDayBackgroundColor1 = WeekEndDayBackgroundColor1; Invalidate(); }
        }
        public Color WeekEndDayBackgroundColor2
        {
            get { return colorWeekEndDayBackground2; }
            set { colorWeekEndDayBackground2 = value; layouter.WeekEndDayBackgroundColor2 = WeekEndDayBackgroundColor2; Invalidate();}
        }
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // The slider is null until InitializeComponent creates it, so a colour set earlier
                // only reaches the control.
                if (slider != null)
                {
                    slider.BackColor = value;
                }
                base.BackColor = value;
            }
        }
        public bool HasSelectedInterval
        {
            get
            {
                // True while a committed selection exists; a moving selection being dragged does
                // not count.
                return !(timeLineMainIntervalSelection == null);
            }
        }
        public ITimeLinePoint SelectedIntervalLeft
        {
            get
            {
                // Null without a selection; otherwise the earlier of the two stored ends, whatever
                // order they were given in.
                if (timeLineMainIntervalSelection == null)
                {
                    return null;
                }
                return timeLineMainIntervalSelection.LeftTimeLinePoint;
            }
        }
        public ITimeLinePoint SelectedIntervalRight
        {
            get
            {
                if (timeLineMainIntervalSelection == null)
                {
                    return null;
                }
                return timeLineMainIntervalSelection.RightTimeLinePoint;
            }
        }
        public TimeLineInterval Interval
        {
            get
            {
                return AttributedInterval.Interval;
            }
        }
        public AttributedTimeLineInterval AttributedInterval
        {
            get
            {
                return attributedInterval;
            }
        }
        public int TimeLineOffset
        {
            // Setting the offset is ignored while the interval fits on screen or when the value is
            // unchanged; otherwise it is clamped and the view scrolls with an immediate redraw.
            get { return iTimeLineOffset; }
            set
            {                
                if (bFitOnScreen) return;
                if (iTimeLineOffset == value) return;
                UpdateOffset(value, true);
            }
        }
        /// <summary>
        /// Clamps and stores the offset, fills markers for newly visible pixels, and with bRedraw
        /// scrolls the cached image instead of repainting everything.
        /// </summary>
        private void UpdateOffset(int value, bool bRedraw)
        {
            UpdateBoundsLabels();
            // Clamp into iMinOffset..iMaxOffset; for example with a range of -640..20 a request of
            // 50 becomes 20.
            value = Math.Max(iMinOffset, value);
            value = Math.Min(iMaxOffset, value);
            int iPrev = iTimeLineOffset;
            iTimeLineOffset = value;
            // Markers for pixels that just came into view must exist before the exposed strip is
            // painted.
            ValidateMarkerList();
            // Callers passing false invalidate the control themselves afterwards.
            if (!bRedraw) return;
            // Direct draw for fast repaint
            Graphics g = Graphics.FromImage(bmpShadowBack);
            // The current image is copied to the back buffer so it can be drawn back shifted onto
            // bmpShadow.
            g.DrawImage(bmpShadow, 0, 0);
            g.Dispose();

            int iOffsetChange;
            Rectangle rectPaint;
            // Offset going from 0 to -30 moves the content 30 px left, so the repainted strip is x
            // Width-30 with width 30 on the right; going from 0 to 25 repaints x 0 with width 25
            // on the left.
            if (iTimeLineOffset < iPrev)
            {
                iOffsetChange = iTimeLineOffset - iPrev;
                rectPaint = new Rectangle(this.Width + iOffsetChange, 0, -iOffsetChange, bmpShadow.Height);
            }
            else
            {
                iOffsetChange = iTimeLineOffset - iPrev;
                rectPaint = new Rectangle(0, 0, iOffsetChange, bmpShadow.Height);
            };

            Graphics grfxBit = Graphics.FromImage(bmpShadow);
            // Reuses every pixel still visible by drawing the old image shifted by the offset
            // change, then renders only the exposed strip.
            grfxBit.DrawImage(bmpShadowBack, iOffsetChange, 0);
            PaintOnGraphics(grfxBit, rectPaint);
            grfxBit.Dispose();

            // Draws straight onto the screen for a quick scroll instead of waiting for a paint
            // message.
            Graphics grfx = CreateGraphics();
            grfx.DrawImage(bmpShadow, 0, 0);
            grfx.Dispose();
        }
        /// <summary>
        /// Sets the allowed offset range and returns a starting offset. Graphics x = timeline pixel
        /// + offset, so a larger offset shows earlier pixels. If both ends are infinite there is no
        /// limit and the result is 0. If only the left end is bounded, the offset is capped at margin
        /// - left bound pixel. If only the right end is bounded, it is floored at Width - 2 *
        /// margin - right bound pixel. Both bounded, e.g. left 0, right 1000, Width 400, margin 20: the range is
        /// -640..20, so the right bound can stop 40 px from the right edge. If the span plus 2 *
        /// margin is narrower than Width (left 0, right 300: 340 &lt; 400), the offset is pinned to
        /// (400 - 300) / 2 = 50, which centres the interval, and the slider is hidden.
        /// </summary>
        private int CalculateFitOnScreen()
        {
            int result=0;
            iMinOffset = Int32.MinValue;
            iMaxOffset = Int32.MaxValue;
            if (!Interval.IsBounded)
            {
                bFitOnScreen = false;
                if(Interval.IsLeftBounded && !Interval.IsRightBounded)
                {
                    iMaxOffset = iMargin - iPixelLocationForLeftIntervalBound;
                    result = iMaxOffset;
                }
                else if (!Interval.IsLeftBounded && Interval.IsRightBounded)
                {
                    iMinOffset = Width - iMargin*2 - iPixelLocationForRightIntervalBound;
                    result = iMinOffset;
                }
            }
            else
            {
                iMaxOffset = iMargin - iPixelLocationForLeftIntervalBound;
                iMinOffset = -(iPixelLocationForRightIntervalBound - this.Width + iMargin * 2);
                result = iMaxOffset;
                // The test is strict: a span of 360 px plus 40 px of margin equals a width of 400
                // and does not count as fitting, so the slider stays visible.
                bFitOnScreen = iPixelLocationForRightIntervalBound - iPixelLocationForLeftIntervalBound + iMargin * 2 < Width;
                if (bFitOnScreen)
                {
                    result = (Width - (iPixelLocationForRightIntervalBound - iPixelLocationForLeftIntervalBound)) / 2 - iPixelLocationForLeftIntervalBound;
                    iMaxOffset = result;
                    iMinOffset = result;
                }
            }
            slider.Visible = !bFitOnScreen;
            return result;
        }
        /// <summary>
        /// The left caption names the start of the time unit under the leftmost visible pixel and
        /// the right caption the end of the unit under the rightmost one.
        /// </summary>
        private void UpdateBoundsLabels()
        {
            ITimeLinePoint left = Layouter.IntervalForPixel(LeftMostVisiblePixel).LeftLimit;
            ITimeLinePoint right = Layouter.IntervalForPixel(RightMostVisiblePixel).RightLimit;
            lblLeftEnd.Text = Layouter.EndCaptionFor(left);
            lblRightEnd.Text = Layouter.EndCaptionFor(right);            
        }
        /// <summary>
        /// Both zoom checks defer to the layouter manager for the current interval and layouter.
        /// </summary>
        public bool CanZoomIn
        {
            get { return LayouterManager.CanZoomIn(Interval, Layouter); }
        }
        public bool CanZoomOut
        {
            get { return LayouterManager.CanZoomOut(Interval, Layouter); }
        }
        private int LeftMostVisiblePixel
        {
            // Control x 0 maps to time-line x minus the offset; an offset of -640 makes pixel 640
            // the leftmost visible one.
            get { return -TimeLineOffset; }
        }
        private int RightMostVisiblePixel
        {
            // One pixel beyond the last visible column, since control columns run from 0 to Width
            // - 1.
            get { return LeftMostVisiblePixel + Width; }
        }
        public ITimeLineLayouterManager LayouterManager
        {
            get { return layouterManager; }
            set { layouterManager = value; }
        }
        private TimeLineLayouter Layouter
        {
            get { return layouter; }
        }
        /// <summary>
        /// Switches layouter and rebuilds everything that depends on pixel positions. User markers
        /// are snapshotted first because their pixel keys become invalid; all layers are cleared,
        /// the cache is reset, the limit pixels and fit range are recomputed and markers are
        /// refilled. The view is then centred, the selection rebuilt at its new pixels and the user
        /// markers re-added at theirs.
        /// </summary>
        private void ChangeLayouterTo(TimeLineLayouter newLayouter, ITimeLinePoint pointCenter)
        {
            SortedList<int, DiscreteTimeLinePoint> oldUserLayer = new SortedList<int, DiscreteTimeLinePoint>();
            // The snapshot holds the markers themselves, so their time points survive the clearing
            // of the layer below.
            foreach (var k in timeLineUserLayer)
            {
                oldUserLayer.Add(k.Key, k.Value);
            }
            foreach (var markerLayer in timeLineLayers)
            {
                ClearMarkerLayer(markerLayer);
            }
            layouter = newLayouter;
            iLeftLimit = 0;
            iRightLimit = 0;
            iPixelLocationForLeftIntervalBound = Layouter.PixelPositionForTimePoint(attributedInterval.Interval.LeftLimit);
            iPixelLocationForRightIntervalBound = Layouter.PixelPositionForTimePoint(attributedInterval.Interval.RightLimit);            
            // Clamps to the new fit range without redrawing; the centring below and the final
            // Invalidate repaint.
            UpdateOffset(CalculateFitOnScreen(), false);
            ValidateMarkerList();
            CalculateAttributeIconsLayoutForVisiblePoints();
            if (!bFitOnScreen)
            {
                // Goes through the TimeLineOffset setter, so the centring is clamped to the new
                // range and drawn at once.
                TimeLineOffset = TimeLineOffsetForCenterOn(pointCenter);
            }
            if (timeLineMainIntervalSelection != null)
            {
                // The selection keeps its time points, so re-selecting rebuilds its bound markers
                // at the new pixels; this path raises IntervalChanged again.
                SelectIntervalSelection(timeLineMainIntervalSelection.LeftTimeLinePoint, timeLineMainIntervalSelection.RightTimeLinePoint);
            }
            UpdateBoundsLabels();
            // Re-adds each time point of the old user markers at its pixel under the new layouter;
            // points that now share a column merge into one marker.
            foreach (var k in oldUserLayer)
            {
                foreach (ITimeLinePoint point in k.Value.TimeLinePoints)
                {
                    SetUserMarker(point);
                }
            }
            Invalidate();
        }        
        public void CenterOn(ITimeLinePoint pointCenter)
        {
            TimeLineOffset = TimeLineOffsetForCenterOn(pointCenter);
        }
        /// <summary>
        /// Offset that places the point at the control's middle; with Width 400 and the point at
        /// pixel 1000 the result is -800, so it is drawn at x 200.
        /// </summary>
        private int TimeLineOffsetForCenterOn(ITimeLinePoint pointCenter)
        {
            int iCenterPosition = Layouter.PixelPositionForTimePoint(pointCenter);            
            return Width / 2 - iCenterPosition;
        }
        /// <summary>
        /// Builds the icon list for the visible part of the band. For each type the layer is walked
        /// in pixel order; a marker inside the previous icon's span [Left, Right) joins that icon,
        /// otherwise a new icon is centred on it, pushed right past the previous icon of the same
        /// type and raised above any icon already occupying its columns.
        /// </summary>
        private void CalculateAttributeIconsLayoutForVisiblePoints()
        {
            Rectangle rectPoints = VisibleTimeLineRectangleInTimeLineCoords;
            Rectangle? prevBound;
            SortedList<int, Rectangle> mapIconsPositions = new SortedList<int, Rectangle>();
            attributeIcons.Clear();
            dicTimePointsToAttributeIcons.Clear();
            // Top of the first icon row; each stacked icon goes its height plus 2 px higher, so a
            // third stacked icon can reach negative y.
            int iLocationY = 14;
            foreach (ITimeLinePointAttributeType attrType in pointAttributeTypes)
            {
                prevBound = null;
                int iLocationX = 0;
                int iIconWidth = dicAttributeImage[attrType].Width;
                int iIconHeight = dicAttributeImage[attrType].Height;
                TimeLineAttributeIcon tlai = null;
                foreach (var p in TimeLineLayerForAttributeType(attrType))
                {
                    DiscreteTimeLinePoint dtp = p.Value;
                    if ((rectPoints.Left <= dtp.TimeLinePosition) && (dtp.TimeLinePosition <= rectPoints.Right))
                    {
                        // With 16 px icons, markers at 100 and 105 share the icon spanning
                        // 92..108; a marker at 110 is outside it and gets a new icon at max(102,
                        // 108) = 108.
                        if (!prevBound.HasValue || !((prevBound.Value.Left <= dtp.TimeLinePosition) && (dtp.TimeLinePosition < prevBound.Value.Right)))
                        {
                            iLocationX = dtp.TimeLinePosition - iIconWidth / 2;
                            if (prevBound.HasValue)
                            {
                                iLocationX = Math.Max(iLocationX, prevBound.Value.Right);
                            }
                            prevBound = new Rectangle(iLocationX, iLocationY, iIconWidth, iIconHeight);
                            for (int i = prevBound.Value.Left; i < prevBound.Value.Right; i++)
                            {
                                if (mapIconsPositions.ContainsKey(i))
                                {
                                    // Raises the icon above whatever icon occupies each column it
                                    // covers; with an occupant at top 14 and height 12 the new top
                                    // becomes min(14 - 12 - 2, 14) = 0.
                                    prevBound = new Rectangle(prevBound.Value.X, Math.Min(mapIconsPositions[i].Top - iIconHeight - 2, prevBound.Value.Top), iIconWidth, iIconHeight);
                                }
                            }
                            for (int i = prevBound.Value.Left; i < prevBound.Value.Right; i++)
                            {
                                // Records this icon as the occupant of its columns, so later icons
                                // of this or a following type stack above it.
                                mapIconsPositions[i] = prevBound.Value;
                            }
                            tlai = new TimeLineAttributeIcon(this, attrType, dtp, prevBound.Value);
                            attributeIcons.Add(tlai);
                            // Links every time point of the marker to the icon, so hovering or
                            // selecting that point highlights the icon.
                            foreach (ITimeLinePoint point in dtp.TimeLinePoints)
                            {
                                if (!dicTimePointsToAttributeIcons.ContainsKey(point))
                                {
                                    dicTimePointsToAttributeIcons[point] = new List<TimeLineAttributeIcon>();
                                }
                                dicTimePointsToAttributeIcons[point].Add(tlai);
                            }
                        }
                        else
                        {
                            // tlai is set here, because this branch needs prevBound, which is
                            // assigned together with tlai.
                            tlai.AddDiscreteTimeLinePoint(dtp);
                            foreach (ITimeLinePoint point in dtp.TimeLinePoints)
                            {
                                if (!dicTimePointsToAttributeIcons.ContainsKey(point))
                                {
                                    dicTimePointsToAttributeIcons[point] = new List<TimeLineAttributeIcon>();
                                }
                                dicTimePointsToAttributeIcons[point].Add(tlai);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Makes sure markers exist for the whole visible range and returns whether any range was
        /// computed. With an empty cache it computes the visible range and returns at once;
        /// otherwise it computes only the missing piece on each side, so with 0..400 cached and
        /// 300..700 visible just 401..700 is added.
        /// </summary>
        private bool ValidateMarkerList()
        {
            bool result = false;
            if ((iLeftLimit == 0) && (iRightLimit == 0))
            {
                CalculateLocationInPixelIntervalForTimeLineInterval(Interval, LeftMostVisiblePixel, RightMostVisiblePixel);
                return true;
            }
            if (LeftMostVisiblePixel < iLeftLimit)
            {
                CalculateLocationInPixelIntervalForTimeLineInterval(Interval, LeftMostVisiblePixel, iLeftLimit - 1);
                result = true;
            }
            if (RightMostVisiblePixel > iRightLimit)
            {
                CalculateLocationInPixelIntervalForTimeLineInterval(Interval, iRightLimit + 1, RightMostVisiblePixel);
                result = true;
            }
            // Icons are re-laid on every call that reaches here, since the visible range changes
            // with each scroll even when no markers were added.
            CalculateAttributeIconsLayoutForVisiblePoints();
            return result;
        }
        /// <summary>
        /// Widens the cached limits, asks the layouter for tick positions in the pixel range and
        /// stores them in the main layer, then stores every attributed point of the time span
        /// covering those pixels in its type's layer. The span runs from the start of the unit
        /// under iPixelFrom to the end of the unit under iPixelTo.
        /// </summary>
        public void CalculateLocationInPixelIntervalForTimeLineInterval(TimeLineInterval interval, int iPixelFrom, int iPixelTo)
        {
            iLeftLimit = Math.Min(iLeftLimit, iPixelFrom);
            iRightLimit = Math.Max(iRightLimit, iPixelTo);
            foreach (var markerPosition in Layouter.PositionsForPixelInterval(interval, iPixelFrom, iPixelTo))
            {
                SetTimePointPosition(markerPosition.Value, markerPosition.Key, Layouter.PainterForTimePoint(markerPosition.Value), timeLineMainMarkerLayer);
            }
            TimeLineInterval tlInterval = new TimeLineInterval(
                Layouter.IntervalForPixel(iPixelFrom).LeftLimit, 
                Layouter.IntervalForPixel(iPixelTo).RightLimit);
            foreach (ITimeLinePoint timePoint in AttributedInterval.AttributedPointsBetween(tlInterval, true, false))
            {
                foreach (ITimeLinePointAttribute attribute in AttributedInterval.AttributesForPoint(timePoint))
                {
                    // Attributes are placed by their own pixel, not by the tick positions, so
                    // several attributes in one column share one marker through
                    // SetTimePointPosition.
                    SetTimePointPosition(timePoint, Layouter.PixelPositionForTimePoint(timePoint), AttributeMarkerPainterForType(attribute.Type), TimeLineLayerForAttributeType(attribute.Type));
                }
            }
        }
        /// <summary>
        /// Rebuilds only the attribute layers for the given range and leaves the main tick layer as
        /// it is; callers pass the cached limits so the whole computed range is refreshed.
        /// </summary>
        public void ReCalculateAttributeLocationInPixelIntervalForTimeLineInterval(int iPixelFrom, int iPixelTo)
        {
            iLeftLimit = Math.Min(iLeftLimit, iPixelFrom);
            iRightLimit = Math.Max(iRightLimit, iPixelTo);
            foreach (ITimeLinePointAttributeType attrType in pointAttributeTypes)
            {
                TimeLineLayerForAttributeType(attrType).Clear();
            }


            TimeLineInterval tlInterval = new TimeLineInterval(
                Layouter.IntervalForPixel(iPixelFrom).LeftLimit,
                Layouter.IntervalForPixel(iPixelTo).RightLimit);
            foreach (ITimeLinePoint timePoint in AttributedInterval.AttributedPointsBetween(tlInterval, true, false))
            {
                foreach (ITimeLinePointAttribute attribute in AttributedInterval.AttributesForPoint(timePoint))
                {
                    SetTimePointPosition(timePoint, Layouter.PixelPositionForTimePoint(timePoint), AttributeMarkerPainterForType(attribute.Type), TimeLineLayerForAttributeType(attribute.Type));
                }
            }
        }
        /// <summary>
        /// Keeps one user marker per pixel column: a point landing in an occupied column joins that
        /// marker unless it is already there, and the marker's area is repainted in both cases.
        /// </summary>
        public DiscreteTimeLinePoint SetTimePointUser(ITimeLinePoint timePoint, int iPosition)
        {
            DiscreteTimeLinePoint markerPosition;
            if (!timeLineUserLayer.ContainsKey(iPosition))
            {
                markerPosition = new DiscreteTimeLinePoint(timePoint, iPosition, this,
                new TimeLinePuntualSelectionPainter(Color.FromArgb(127, 85, 255)), 5, 5);
                timeLineUserLayer.Add(iPosition, markerPosition);
            }
            else
            {
                markerPosition = timeLineUserLayer[iPosition];
                if (!markerPosition.TimeLinePoints.Contains(timePoint))
                {
                    markerPosition.AddTimeLinePoint(timePoint);
                }
            }
            markerPosition.Representation.Invalidate();
            return markerPosition;

        }
        /// <summary>
        /// Adds a marker to the menu layer; Add throws if one already sits at that pixel, which is
        /// why SetPopUpMenuMarker clears the previous one first.
        /// </summary>
        public DiscreteTimeLinePoint SetTimePointForPopUpMenu(ITimeLinePoint timePoint, int iPosition)
        {
            DiscreteTimeLinePoint markerPosition = new DiscreteTimeLinePoint(timePoint, iPosition, this,
                new MenuSelectionPainter(ColorTimeLine), 3, 3);
            timeLineMenuMarkerLayer.Add(iPosition, markerPosition);
            return markerPosition;
        }
        /// <summary>
        /// Bound marker used when both selection ends fall in the same pixel column, since two
        /// markers in one column would collide in the selection layer.
        /// </summary>
        public DiscreteTimeLinePoint SetTimePointForSinglePointIntervalBound(ITimeLinePoint timePoint, int iPosition)
        {
            DiscreteTimeLinePoint markerPosition =
                new DiscreteTimeLinePoint(timePoint, iPosition, this, 
                    new TimeLineIntervalBoundPainter(), 11, 5);
            timeLineSelectionLayer.Add(iPosition, markerPosition);
            return markerPosition;
        }
        /// <summary>
        /// Bound marker for one end of a selection; bLeft and bInclude go to the painter, which
        /// draws the end accordingly.
        /// </summary>
        public DiscreteTimeLinePoint SetTimePointForIntervalBound(ITimeLinePoint timePoint, int iPosition, bool bLeft, bool bInclude)
        {
            DiscreteTimeLinePoint markerPosition =
                new DiscreteTimeLinePoint(timePoint, iPosition, this, 
                    new TimeLineIntervalBoundPainter(bLeft, bInclude), 11, 5);
            timeLineSelectionLayer.Add(iPosition, markerPosition);
            return markerPosition;
        }
        /// <summary>
        /// For attribute layers a point landing in an occupied column is merged into the existing
        /// marker and that marker is returned; otherwise a new marker is created whose last size
        /// argument depends on whether the point lies in the interval.
        /// </summary>
        public DiscreteTimeLinePoint SetTimePointPosition(ITimeLinePoint timePoint, int iPosition, ITimeLinePointPainter painter, SortedList<int, DiscreteTimeLinePoint> layer)
        {
            bool bIsInInterval = Interval.Contains(timePoint, true, false);
            DiscreteTimeLinePoint markerPosition = null;
            if (timeLineAttributeLayers.Contains(layer))
            {
                if (layer.ContainsKey(iPosition))
                {
                    layer[iPosition].AddTimeLinePoint(timePoint);
                    return layer[iPosition];
                }
                markerPosition =
                    new DiscreteTimeLinePoint(timePoint, iPosition, this, painter, 3, bIsInInterval ? 3 : 0);;
            }
            if (layer == timeLineMainMarkerLayer)
            {
                markerPosition =
                    new DiscreteTimeLinePoint(timePoint, iPosition, this, painter, 3, bIsInInterval ? 3 : 0);
                
            }
            layer.Add(iPosition, markerPosition);
            return markerPosition;
        }
        private ITimeLinePointPainter AttributeMarkerPainterForType(ITimeLinePointAttributeType type)
        {
            return dicAttributePainters[type];
        }
        /// <summary>
        /// Part of the band that is both visible and inside the interval, in control coordinates.
        /// With an offset of 50 and the left limit at pixel 0 the leftmost visible pixel is -50, so
        /// the band starts at x 50; beyond the limits it is cut to the control edges.
        /// </summary>
        private Rectangle VisibleTimeLineRectangleInGraphicCoords
        {
            get
            {
                int iLeft = iPixelLocationForLeftIntervalBound < LeftMostVisiblePixel ? 0 : -(LeftMostVisiblePixel - iPixelLocationForLeftIntervalBound);
                int iRight = RightMostVisiblePixel < iPixelLocationForRightIntervalBound ? Width : Width - (RightMostVisiblePixel - iPixelLocationForRightIntervalBound);
                return new Rectangle(iLeft, TimeLineTop, iRight-iLeft+1, TimeLineBottom-TimeLineTop+1);
            }
        }        
        /// <summary>
        /// Same rectangle in time-line coordinates, used to clip icons, selections and background
        /// spans.
        /// </summary>
        private Rectangle VisibleTimeLineRectangleInTimeLineCoords
        {
            get
            {
                return RectangleToTimeLineCoords(VisibleTimeLineRectangleInGraphicCoords);
            }
        }
        /// <summary>
        /// Vertical layout in control pixels: band 27..45, inner fill 29..43, marker 26..46, large
        /// marker 23..49 and captions 50..66.
        /// </summary>
        private int TimeLineInnerTop
        {
            get { return TimeLineTop + 2; }
        }
        private int TimeLineInnerBottom
        {
            get { return TimeLineBottom - 2; }
        }
        private int TimeLineTop
        {
            get { return 27; }
        }
        private int TimeLineBottom
        {
            get { return 45; }
        }
        private int TimeLinePointMarkerTop
        {
            get { return TimeLineTop - 1; }
        }
        private int TimeLinePointMarkerBottom
        {
            get { return TimeLineBottom + 1; }
        }
        public int TimeLinePointBigMarkerTop
        {
            get { return TimeLineTop - 4; }
        }
        public int TimeLinePointBigMarkerBottom
        {
            get { return TimeLineBottom + 4; }
        }
        private int TimeLineReferencesTop
        {
            get { return TimeLinePointBigMarkerBottom + 1; }
        }
        private int TimeLineReferencesBottom
        {
            get { return TimeLineReferencesTop + 16; }
        }
        /// <summary>
        /// Depends on pointAttributeTypes and timeLineAttributeLayers sharing indices; an
        /// unregistered type gives index -1 and the indexer throws ArgumentOutOfRangeException.
        /// </summary>
        private SortedList<int, DiscreteTimeLinePoint> TimeLineLayerForAttributeType(ITimeLinePointAttributeType type)
        {
            return timeLineAttributeLayers[pointAttributeTypes.IndexOf(type)];
        }
        private int TimeLineLayersCount
        {
            get
            {
                return timeLineLayers.Count;
            }
        }
        /// <summary>
        /// The markers are copied out before clearing so each can still invalidate its area; the
        /// following repaint then finds the layer empty and draws the band without them.
        /// </summary>
        private void ClearMarkerLayer(SortedList<int, DiscreteTimeLinePoint> layer)
        {
            DiscreteTimeLinePoint[] backupMarkerPositions = new DiscreteTimeLinePoint[layer.Count];
            layer.Values.CopyTo(backupMarkerPositions, 0);
            layer.Clear();
            foreach (var dtp in backupMarkerPositions)
            {
                dtp.Representation.Invalidate();
            }
        }        
        /// <summary>
        /// Clears the clip rectangle in control coordinates, then translates the graphics by the
        /// offset so everything else is drawn in time-line coordinates within iX1..iX2. Drawing
        /// order gives the layering: band and backgrounds, limit bars, committed selection, moving
        /// selection, icons, marker layers and captions last.
        /// </summary>
        private void PaintOnGraphics(Graphics grfxBitmap, Rectangle rectClip)
        {
            SolidBrush resetBrush = new SolidBrush(BackColor);
            Pen resetPen = new Pen(BackColor);
            grfxBitmap.FillRectangle(resetBrush, rectClip);
            grfxBitmap.DrawRectangle(resetPen, rectClip);            
            resetPen.Dispose();
            resetBrush.Dispose();
            int iDeltaX = TimeLineOffset;
            grfxBitmap.TranslateTransform(iDeltaX, 0);
            int iX1 = rectClip.Left - iDeltaX;
            int iX2 = rectClip.Right - iDeltaX;
            PaintTimeLineRectangle(grfxBitmap,  iX1, iX2);
            if (Interval.IsLeftBounded)
            {
                    // A 3 px black bar just left of the left limit pixel; the right bar starts at
                    // the right limit pixel, so both sit outside the interval.
                    grfxBitmap.FillRectangle(Brushes.Black, iPixelLocationForLeftIntervalBound - 3, TimeLineTop - 1, 3, TimeLineBottom - TimeLineTop + 3);
            }            
            if (Interval.IsRightBounded)
            {                
                    grfxBitmap.FillRectangle(Brushes.Black, iPixelLocationForRightIntervalBound, TimeLineTop - 1, 3, TimeLineBottom - TimeLineTop + 3);
            }
            // The committed selection is drawn red to pink and the moving selection yellow to
            // white, the latter painted on top.
            Brush brush = new Drawing2D.LinearGradientBrush(new Rectangle(0, TimeLineTop, 1, TimeLineBottom - TimeLineTop), Color.Red, Color.Pink, 270f);
            PaintTimeLineIntervalSelection(grfxBitmap, brush, iX1, iX2, timeLineMainIntervalSelection);
            brush.Dispose();
            brush = new Drawing2D.LinearGradientBrush(new Rectangle(0, TimeLineTop, 1, TimeLineBottom - TimeLineTop), Color.Yellow, Color.White, 270f);
            PaintTimeLineIntervalSelection(grfxBitmap, brush, iX1, iX2, timeLineMovingIntervalSelection);
            brush.Dispose();
            // PAINT ATTRIBUTES
            PaintTimeLineAttributes(grfxBitmap,  iX1, iX2);
            // PAINT MARKERLINE
            for (int i = TimeLineLayersCount - 1; i >= 0; i--)
            {
                // Walks the layers backwards so the menu layer, first in the list, is painted last
                // and ends up on top.
                PaintTimeLineMarkers(grfxBitmap,  iX1, iX2, timeLineLayers[i]);                
            }
            PaintTimeLineReferences(grfxBitmap, iX1, iX2, timeLineMainMarkerLayer);
            // Undoes the translation so the caller's graphics is left as it was received.
            grfxBitmap.TranslateTransform(-iDeltaX, 0);
        }

        /// <summary>
        /// Renders the clip region into bmpShadow and copies just that region to the screen,
        /// keeping the cache current for the scroll shift in UpdateOffset; bmpShadow must be at
        /// least control size, which OnSizeChanged ensures.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {                        
            Graphics grfxBitmap = Graphics.FromImage(bmpShadow);
            PaintOnGraphics(grfxBitmap, e.ClipRectangle);
            e.Graphics.DrawImage(bmpShadow, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
            grfxBitmap.Dispose();
            base.OnPaint(e);
        }
        public Color ColorTimeLine
        {
            get { return colorTimeLine; }
            set {colorTimeLine = value; }
        }
        /// <summary>
        /// Writes a caption in each gap between consecutive main markers, starting at the earlier
        /// marker, and one after the last marker running to the end of the paint range; the
        /// layouter chooses the text to fit the given rectangle.
        /// </summary>
        private void PaintTimeLineReferences(Graphics grfx, int iFrom, int iTo, SortedList<int, DiscreteTimeLinePoint> markers)
        {
            DiscreteTimeLinePoint prevMark = null, mark = null;
            Rectangle visibleRect = new Rectangle(iFrom, 0, iTo - iFrom + 1, Height);
            foreach (var p in markers)
            {
                mark = p.Value;
                if (prevMark != null)
                {
                    Rectangle prevMarkBounds = prevMark.Representation.Bounds(TimeLineReferencesTop, TimeLineReferencesBottom);
                    Rectangle markBounds = mark.Representation.Bounds(TimeLineReferencesTop, TimeLineReferencesBottom);
                    // The caption rectangle spans from one marker to the next inclusively; markers
                    // at 100 and 160 give a width of 61.
                    Rectangle rectIntersect = new Rectangle(new Point(prevMark.TimeLinePosition, prevMarkBounds.Y), new Size(mark.TimeLinePosition - prevMark.TimeLinePosition + 1, prevMarkBounds.Height));
                    if (rectIntersect.IntersectsWith(visibleRect))
                    {
                        string sCaption = Layouter.CaptionFor(prevMark.LeftMostTimeLinePoint, rectIntersect, SystemFonts.SmallCaptionFont);
                        grfx.DrawString(sCaption, SystemFonts.DialogFont, Brushes.Black, rectIntersect.Location);
                    }
                }
                prevMark = mark;
            }
            if (mark != null)
            {
                Rectangle markBoundsLast = new Rectangle(new Point(mark.TimeLinePosition, TimeLineReferencesTop), new Size(iTo - mark.TimeLinePosition + 1, TimeLineReferencesBottom - TimeLineReferencesTop + 1));
                string sCaption = Layouter.CaptionFor(mark.LeftMostTimeLinePoint, markBoundsLast, SystemFonts.DialogFont);
                grfx.DrawString(sCaption, SystemFonts.DialogFont, Brushes.Black, markBoundsLast.Location);
            }
        }
        /// <summary>
        /// Fills the selection clipped to the paint range, the interval and the selection's own
        /// ends, within the inner band.
        /// </summary>
        private void PaintTimeLineIntervalSelection(Graphics grfx, Brush brush, int iFrom, int iTo, TimeLineIntervalSelection intervalSelection)
        {
            if (intervalSelection == null) return;
            int iLeft = Math.Max(iFrom, iPixelLocationForLeftIntervalBound);
            int iRight = Math.Min(iTo, iPixelLocationForRightIntervalBound);
            intervalSelection.DrawLimits(Layouter, ref iLeft, ref iRight);            
            grfx.FillRectangle(brush, new Rectangle(                
                iLeft,
                TimeLineInnerTop,
                iRight - iLeft+1,
                TimeLineInnerBottom - TimeLineInnerTop+1));
        }
        /// <summary>
        /// Fills the in-interval part of the band with the ordinary-day gradient, then the
        /// layouter's background spans and the custom spans over it, clipped to the interval; parts
        /// outside the interval get a grey gradient, and border lines are drawn across the whole
        /// paint range.
        /// </summary>
        private void PaintTimeLineRectangle(Graphics grfx, int iFrom, int iTo)
        {
            int y1 = TimeLineTop;
            int y2 = TimeLineBottom;
            int iY = y2 - y1;
            // A 1 px wide rectangle spanning the band's height defines the vertical gradient; the
            // brush repeats horizontally, so it works at any x.
            Rectangle dummy = new Rectangle(0, y1, 1, iY);
            int iFromLimit = Math.Max(iPixelLocationForLeftIntervalBound, iFrom);
            int iToLimit = Math.Min(iPixelLocationForRightIntervalBound, iTo);
            
            // Skipped when the paint range lies wholly outside the interval, leaving only the grey
            // fill below.
            if (iToLimit >= iFromLimit)
            {
                //Coordenadas correspondientes a los límites del intervalo.
                Rectangle rectIntervalo = new Rectangle(iFromLimit, y1, iToLimit - iFromLimit+1, y2-y1);                
                Drawing2D.LinearGradientBrush weekDayBrush = new Drawing2D.LinearGradientBrush(dummy,WeekDayBackgroundColor1, WeekDayBackgroundColor2, 270f);
                grfx.FillRectangle(weekDayBrush, rectIntervalo);
                weekDayBrush.Dispose();
                foreach(BackgroundSpan span in Layouter.BackgroundsForPixelInterval(Interval, iFrom, iTo))
                {
                    int iCIFrom = Math.Max(span.Left, iFromLimit);
                    int iCITo = Math.Min(span.Right, iToLimit);
                    Drawing2D.LinearGradientBrush colorIntervalBrush = new Drawing2D.LinearGradientBrush(dummy, span.Color, span.Color2, 270f);
                    Rectangle colorIntervalRectangle = new Rectangle(iCIFrom, y1, iCITo - iCIFrom + 1, y2 - y1);
                    grfx.FillRectangle(colorIntervalBrush, colorIntervalRectangle);
                    colorIntervalBrush.Dispose();

                }
                foreach(TimeLineCustomBackground background in listCustomBackgroundIntervals)
                {
                    // Custom spans are clipped first to the visible band, then to the paint range
                    // and interval limits.
                    int iCIFrom = VisibleTimeLineRectangleInTimeLineCoords.Left;
                    int iCITo = VisibleTimeLineRectangleInTimeLineCoords.Right;
                    background.Interval.DrawLimits(Layouter, ref iCIFrom, ref iCITo);
                    iCIFrom = Math.Max(iCIFrom, iFromLimit);
                    iCITo = Math.Min(iCITo, iToLimit);
                    Drawing2D.LinearGradientBrush colorIntervalBrush = new Drawing2D.LinearGradientBrush(dummy, background.Color1, background.Color2, 270f);
                    Rectangle colorIntervalRectangle = new Rectangle(iCIFrom, y1, iCITo - iCIFrom + 1, y2 - y1);
                    grfx.FillRectangle(colorIntervalBrush, colorIntervalRectangle);
                    colorIntervalBrush.Dispose();
                }
            }
            {
                // This block runs in every case, so the grey outside the limits and the border
                // lines are drawn even when no in-interval part was painted.
                Drawing2D.LinearGradientBrush unavailableBrush = new Drawing2D.LinearGradientBrush(dummy, Color.FromArgb(140, 140, 140), Color.FromArgb(202, 202, 202), 270f);
                if (iFrom < iPixelLocationForLeftIntervalBound)
                {
                    // For example paint range -50..350 with the left limit at 0 fills x -50 with
                    // width 51.
                    grfx.FillRectangle(unavailableBrush, iFrom, y1, Math.Min(iPixelLocationForLeftIntervalBound, iTo) - iFrom + 1, y2 - y1);
                }
                if (iTo>iPixelLocationForRightIntervalBound )
                {
                    grfx.FillRectangle(unavailableBrush, Math.Max(iPixelLocationForRightIntervalBound, iFrom), y1, iTo-Math.Max(iPixelLocationForRightIntervalBound, iFrom)+1, y2 - y1);
                }
                unavailableBrush.Dispose();
                // Black outer lines with grey lines just inside them frame the band at top and
                // bottom.
                grfx.DrawLine(Pens.Black, iFrom, y1, iTo, y1);
                grfx.DrawLine(Pens.Gray, iFrom, y1 + 1, iTo, y1 + 1);
                grfx.DrawLine(Pens.Black, iFrom, y2, iTo, y2);
                grfx.DrawLine(Pens.Gray, iFrom, y2 - 1, iTo, y2 - 1);
            }
        }
        /// <summary>
        /// Paints the markers of one layer that intersect the paint range; hovered markers are held
        /// back and drawn after the rest, so they are not covered by neighbours in the same layer.
        /// </summary>
        private void PaintTimeLineMarkers(Graphics grfx, int iFrom, int iTo, SortedList<int, DiscreteTimeLinePoint> layer)
        {
            List<DiscreteTimeLinePoint> lstMarkersHovered = new List<DiscreteTimeLinePoint>();
            foreach (var p in layer)
            {
                DiscreteTimeLinePoint markerPosition = p.Value;
                // Visibility is tested over the full control height, so a marker extending above
                // or below the band is still drawn.
                Rectangle rectBounds = markerPosition.Representation.Bounds(0, Height);
                Rectangle rectVisible = new Rectangle(iFrom, 0, iTo - iFrom + 1, Height);
                if (rectVisible.IntersectsWith(rectBounds))
                {                    
                    if (markerPosition.Representation.Hovered || markerPosition.Representation.HoveredEnd)
                    {
                        lstMarkersHovered.Add(markerPosition);
                    }
                    else
                    {
                        markerPosition.Representation.Painter.PaintTimeLinePoint(grfx, TimeLinePointMarkerTop, TimeLinePointMarkerBottom, TimeLineInnerTop, TimeLineInnerBottom, markerPosition.Representation);
                    }
                }
            }
            foreach (DiscreteTimeLinePoint markerPosition in lstMarkersHovered)
            {
                markerPosition.Representation.Painter.PaintTimeLinePoint(grfx, TimeLinePointMarkerTop, TimeLinePointMarkerBottom, TimeLineInnerTop, TimeLineInnerBottom, markerPosition.Representation);
            }
        }
        /// <summary>
        /// First draws a faint dotted line from each icon down to the band for every marker it
        /// groups, then the icons over those lines; the hover image takes precedence over the
        /// selected image because it is assigned last.
        /// </summary>
        private void PaintTimeLineAttributes(Graphics grfx, int iFrom, int iTo)
        {
            Pen pen = new Pen(Color.FromArgb(32, Color.Black));
            pen.DashStyle = Drawing2D.DashStyle.Dot;
            foreach (TimeLineAttributeIcon tlai in attributeIcons)
            {
                foreach (DiscreteTimeLinePoint dtp in tlai.DiscreteTimeLinePoints)
                {
                    grfx.DrawLine(pen, dtp.TimeLinePosition, tlai.Bounds.Bottom, dtp.TimeLinePosition, TimeLineTop);
                }
            }
            Image imgAttr;
            foreach (TimeLineAttributeIcon tlai in attributeIcons)
            {
                imgAttr = dicAttributeImage[tlai.AttributeType];
                if (tlai.Selected)
                {
                    imgAttr = dicAttributeImageSelected[tlai.AttributeType];
                }
                if (tlai.Hovered || tlai.HoveredEnd)
                {
                    imgAttr = dicAttributeImageHover[tlai.AttributeType];
                }
                grfx.DrawImage(imgAttr, tlai.Bounds.Location);
            }
            pen.Dispose();
        }
        /// <summary>
        /// Time-line x equals control x minus the offset; the helpers below convert in both
        /// directions, changing only x.
        /// </summary>
        private int ToTimeLineCoords(int i)
        {
            return i - TimeLineOffset;
        }
        private Point PointToTimeLineCoords(Point pt)
        {
            return new Point(pt.X - TimeLineOffset, pt.Y);
        }
        private Rectangle RectangleToTimeLineCoords(Rectangle rect)
        {
            return new Rectangle(PointToTimeLineCoords(rect.Location), rect.Size);            
        }
        private Point PointToGraphics(Point pt)
        {
            return new Point(pt.X + TimeLineOffset, pt.Y);
        }
        private Rectangle RectangleToGraphics(Rectangle rect)
        {
            return new Rectangle(PointToGraphics(rect.Location), rect.Size);
        }
        /// <summary>
        /// Used by icons and markers, which keep their bounds in time-line coordinates.
        /// </summary>
        internal void InvalidateInTimeLineCoords(Rectangle rectInvalidate) 
        {
            Invalidate(RectangleToGraphics(rectInvalidate));
        }
        /// <summary>
        /// Repaints the selection's visible span widened 5 px on each side and covering the large
        /// marker band plus a pixel, so the bound markers that stick out past the band are redrawn
        /// too.
        /// </summary>
        private void InvalidateTimeLineIntervalSelection(TimeLineIntervalSelection interval)
        {
            if (interval == null)
            {
                return;
            }
            int iLeft, iRight;
            iLeft = VisibleTimeLineRectangleInTimeLineCoords.Left;
            iRight = VisibleTimeLineRectangleInTimeLineCoords.Right;
            interval.DrawLimits(Layouter, ref iLeft, ref iRight);
            iLeft -= 5;
            iRight += 5;
            // Height works out to 49 - 23 + 2 = 28 px starting at y 22.
            Rectangle rectInvalidate = new Rectangle(iLeft, TimeLinePointBigMarkerTop-1, iRight - iLeft+1, TimeLinePointBigMarkerBottom - TimeLinePointBigMarkerTop+2);
            Invalidate(RectangleToGraphics(rectInvalidate));
        }
        /// <summary>
        /// Repaints only what differs between two selections: the strip between their left edges
        /// and the strip between their right edges, both clipped to the visible band. Previous
        /// 100..300 and current 100..340 leave the left strip empty and repaint 300..340 with width
        /// 41.
        /// </summary>
        private void InvalidateTimeLineIntervalSelectionDifference(TimeLineIntervalSelection currentInterval, TimeLineIntervalSelection previousInterval)
        {
            int iLeftCurrent, iRightCurrent, iLeftPrevious, iRightPrevious;
            int iOldLeft, iOldRight, iNewLeft, iNewRight;

            iLeftCurrent = VisibleTimeLineRectangleInTimeLineCoords.Left;
            iRightCurrent = VisibleTimeLineRectangleInTimeLineCoords.Right;
         
            iLeftPrevious = VisibleTimeLineRectangleInTimeLineCoords.Left;
            iRightPrevious = VisibleTimeLineRectangleInTimeLineCoords.Right;

            currentInterval.DrawLimits(Layouter, ref iLeftCurrent, ref iRightCurrent);
            previousInterval.DrawLimits(Layouter, ref iLeftPrevious, ref iRightPrevious);
            iOldLeft = Math.Min(iLeftCurrent, iLeftPrevious);
            iOldRight = Math.Max(iLeftCurrent, iLeftPrevious);
            iNewLeft = Math.Min(iRightCurrent, iRightPrevious);
            iNewRight = Math.Max(iRightCurrent, iRightPrevious);
            
            // Equal edges mean no change on that side, so nothing is invalidated there.
            if (iOldLeft != iOldRight)
            {
                Rectangle rectInvalidate = new Rectangle(PointToGraphics(new Point(iOldLeft, 0)).X, TimeLinePointBigMarkerTop - 1, iOldRight - iOldLeft + 1, TimeLinePointBigMarkerBottom - TimeLinePointBigMarkerTop + 2);
                Invalidate(rectInvalidate);
            }
            if (iNewLeft != iNewRight)
            {
                Rectangle rectInvalidate2 = new Rectangle(PointToGraphics(new Point(iNewLeft, 0)).X, TimeLinePointBigMarkerTop, iNewRight - iNewLeft + 1, TimeLinePointBigMarkerBottom - TimeLinePointBigMarkerTop + 1);
                Invalidate(rectInvalidate2);
            }            
        }
        private Image ImageForAttributeType(ITimeLinePointAttributeType attributeType)
        {
            return dicAttributeImage[attributeType];
        }
        /// <summary>
        /// The ends may be given in either order.
        /// </summary>
        public void SelectIntervalSelection(ITimeLinePoint leftBound, ITimeLinePoint rightBound)
        {
            SelectIntervalSelection(new TimeLineIntervalSelection(leftBound, rightBound));
        }
        /// <summary>
        /// Selects the icons linked to either end and clears all hovering, then raises
        /// IntervalChanged with the ends in order. A cancelling handler keeps the previous
        /// selection, though the icon selection is already updated. Otherwise a copy with Changed
        /// false is stored, old and new spans are repainted and the bound markers are rebuilt.
        /// </summary>
        private void SelectIntervalSelection(TimeLineIntervalSelection intervalSelection)
        {
            if (timeLineMovingIntervalSelection != null)
            {
                // The moving selection's area is repainted first, so its yellow span disappears
                // once the committed one is drawn.
                InvalidateTimeLineIntervalSelection(timeLineMovingIntervalSelection);
            }
            List<TimeLineAttributeIcon> listIcons = new List<TimeLineAttributeIcon>();
            if (dicTimePointsToAttributeIcons.ContainsKey(intervalSelection.LeftTimeLinePoint))
            {
                listIcons.AddRange(dicTimePointsToAttributeIcons[intervalSelection.LeftTimeLinePoint]);
            }
            if (dicTimePointsToAttributeIcons.ContainsKey(intervalSelection.RightTimeLinePoint))
            {
                listIcons.AddRange(dicTimePointsToAttributeIcons[intervalSelection.RightTimeLinePoint]);
            }
            SelectTimeLineAttributeIcons(listIcons);
            HoverDiscreteTimeLinePoint(null);            
            HoverEndDiscreteTimeLinePoint(null);
            HoverTimeLineAttributeIcons((TimeLineAttributeIcon)null, false);
            HoverTimeLineAttributeIcons((TimeLineAttributeIcon)null, true);
            TimeLineIntervalChangedEventArgs eventArgs = new TimeLineIntervalChangedEventArgs(intervalSelection.LeftTimeLinePoint, intervalSelection.RightTimeLinePoint);
            OnIntervalChanged(eventArgs);
            if (eventArgs.Cancel)
            {
                return;
            }
            TimeLineIntervalSelection timeLinePreviousMainInterval = timeLineMainIntervalSelection;
            timeLineMainIntervalSelection = new TimeLineIntervalSelection(intervalSelection);
            InvalidateTimeLineIntervalSelection(timeLineMainIntervalSelection);
            if(timeLinePreviousMainInterval != null)
            {
                InvalidateTimeLineIntervalSelection(timeLinePreviousMainInterval);
            }
            
            ClearMarkerLayer(timeLineSelectionLayer);
            // Two bound markers when the ends sit in different columns, a single one when they
            // share a column, because two markers at one pixel key would collide in the selection
            // layer.
            if (timeLineMainIntervalSelection.Left(Layouter) != timeLineMainIntervalSelection.Right(Layouter))
            {
                markerForMainIntervalLeftBound = SetTimePointForIntervalBound(timeLineMainIntervalSelection.LeftTimeLinePoint, timeLineMainIntervalSelection.Left(Layouter), true, true);
                markerForMainIntervalRightBound = SetTimePointForIntervalBound(timeLineMainIntervalSelection.RightTimeLinePoint, timeLineMainIntervalSelection.Right(Layouter), false, true);
            }
            else
            {
                markerForMainIntervalLeftBound = SetTimePointForSinglePointIntervalBound(timeLineMainIntervalSelection.LeftTimeLinePoint, timeLineMainIntervalSelection.Left(Layouter));
            }
        }
        /// <summary>
        /// Clears the selection and its bound markers without raising IntervalChanged.
        /// </summary>
        public void UnselectIntervalSelection()
        {
            if (timeLineMainIntervalSelection == null)
            {
                return;
            }
            TimeLineIntervalSelection selUnselected = timeLineMainIntervalSelection;
            timeLineMainIntervalSelection = null;
            ClearMarkerLayer(timeLineSelectionLayer);
            InvalidateTimeLineIntervalSelection(selUnselected);
        }        
        /// <summary>
        /// Diffs the selected-icon set: icons missing from the new list are unflagged and removed,
        /// new ones are added and flagged; null counts as an empty list, and icons whose flag does
        /// not change cause no repaint.
        /// </summary>
        private void SelectTimeLineAttributeIcons(IList<TimeLineAttributeIcon> newSelectedAttributeIcons)
        {
            if (newSelectedAttributeIcons == null)
            {
                newSelectedAttributeIcons = new List<TimeLineAttributeIcon>();
            }
            foreach (TimeLineAttributeIcon attrIcon in attributeIconsSelected.ToArray())
            {
                if (!newSelectedAttributeIcons.Contains(attrIcon))
                {
                    attributeIconsSelected.Remove(attrIcon);
                    attrIcon.Internal_SetSelectedValue(false);                    
                }
            }
            foreach (TimeLineAttributeIcon attrIcon in newSelectedAttributeIcons)
            {
                if (!attributeIconsSelected.Contains(attrIcon))
                {
                    attributeIconsSelected.Add(attrIcon);
                }
                attrIcon.Internal_SetSelectedValue(true);
            }
        }
        /// <summary>
        /// Single-icon form; null clears every icon from the chosen hover set.
        /// </summary>
        private void HoverTimeLineAttributeIcons(TimeLineAttributeIcon newHoveredAttributeIcon, bool bEnd)
        {
            List<TimeLineAttributeIcon> newHoveredAttributeIcons = new List<TimeLineAttributeIcon>();
            if (newHoveredAttributeIcon != null)
            {
                newHoveredAttributeIcons.Add(newHoveredAttributeIcon);
            }
            HoverTimeLineAttributeIcons(newHoveredAttributeIcons, bEnd);
        }
        /// <summary>
        /// bEnd picks between the ordinary hover set and the dragged-end hover set; the diffing is
        /// the same as for selection.
        /// </summary>
        private void HoverTimeLineAttributeIcons(IList<TimeLineAttributeIcon> newHoveredAttributeIcons, bool bEnd)
        {
            if (newHoveredAttributeIcons == null)
            {
                newHoveredAttributeIcons = new List<TimeLineAttributeIcon>();
            }
            List<TimeLineAttributeIcon> hoveredIcons = !bEnd ? attributeIconsHovered : attributeIconsHoveredEnd;
            foreach (TimeLineAttributeIcon attrIcon in hoveredIcons.ToArray())
            {
                if (!newHoveredAttributeIcons.Contains(attrIcon))
                {
                    hoveredIcons.Remove(attrIcon);
                    if (!bEnd)
                    {
                        attrIcon.Internal_SetHoveredValue(false);
                    }
                    else
                    {
                        attrIcon.Internal_SetHoveredEndValue(false);
                    }
                }
            }
            foreach (TimeLineAttributeIcon attrIcon in newHoveredAttributeIcons)
            {
                if (!hoveredIcons.Contains(attrIcon))
                {
                    hoveredIcons.Add(attrIcon);
                }
                if (!bEnd)
                {
                    attrIcon.Internal_SetHoveredValue(true);
                }
                else
                {
                    attrIcon.Internal_SetHoveredEndValue(true);
                }
            }
        }
        /// <summary>
        /// Moving onto the same marker does nothing; otherwise the previous marker is unhovered,
        /// the new one hovered, and the icon hover set is replaced by the icons linked to any of
        /// its time points, or emptied for null.
        /// </summary>
        private void HoverDiscreteTimeLinePoint(DiscreteTimeLinePoint dtp)
        {            
            if (dtp == timeLinePointCustomHovered)
            {
                return;
            }
            if (timeLinePointCustomHovered != null)
            {
                timeLinePointCustomHovered.Representation.Internal_SetHoveredValue(false);
            }
            timeLinePointCustomHovered = dtp;
            List<TimeLineAttributeIcon> lstTLAI = new List<TimeLineAttributeIcon>();            
            if (timeLinePointCustomHovered != null)
            {
                timeLinePointCustomHovered.Representation.Internal_SetHoveredValue(true);
                foreach (ITimeLinePoint point in timeLinePointCustomHovered.TimeLinePoints)
                {
                    if (dicTimePointsToAttributeIcons.ContainsKey(point))
                    {
                        lstTLAI.AddRange(dicTimePointsToAttributeIcons[point]);
                    }
                }
            }
            HoverTimeLineAttributeIcons(lstTLAI, false);
        }
        /// <summary>
        /// Same as HoverDiscreteTimeLinePoint for the dragged end, using the HoveredEnd flags and
        /// the end hover set.
        /// </summary>
        private void HoverEndDiscreteTimeLinePoint(DiscreteTimeLinePoint dtp)
        {            
            if (dtp == timeLinePointCustomHoveredSelectionEnd)
            {
                return;
            }
            if (timeLinePointCustomHoveredSelectionEnd != null)
            {
                timeLinePointCustomHoveredSelectionEnd.Representation.Internal_SetHoveredEndValue(false);
            }
            timeLinePointCustomHoveredSelectionEnd = dtp;
            List<TimeLineAttributeIcon> lstTLAI = new List<TimeLineAttributeIcon>();
            if (timeLinePointCustomHoveredSelectionEnd != null)
            {
                timeLinePointCustomHoveredSelectionEnd.Representation.Internal_SetHoveredEndValue(true);
                foreach (ITimeLinePoint point in timeLinePointCustomHoveredSelectionEnd.TimeLinePoints)
                {
                    if (dicTimePointsToAttributeIcons.ContainsKey(point))
                    {
                        lstTLAI.AddRange(dicTimePointsToAttributeIcons[point]);
                    }
                }
            }
            HoverTimeLineAttributeIcons(lstTLAI, true);
        }        
        /// <summary>
        /// Flags only the first user marker, in pixel order, that holds the point.
        /// </summary>
        public void SelectUserMarkerAt(ITimeLinePoint point, bool bValue)
        {
            foreach (var p in timeLineUserLayer)
            {
                if (p.Value.TimeLinePoints.Contains(point))
                {
                    p.Value.Representation.Internal_SetSelectedValue(bValue);
                    break;
                }
            }
        }
        /// <summary>
        /// Places the marker at the point's pixel under the current layouter; ChangeLayouterTo
        /// re-adds user markers after a zoom.
        /// </summary>
        public void SetUserMarker(ITimeLinePoint point)
        {
            SetTimePointUser(point, Layouter.PixelPositionForTimePoint(point));
        }
        public void ClearUserMarkers()
        {
            ClearMarkerLayer(timeLineUserLayer);
        }
        /// <summary>
        /// Removes the marker only when it holds exactly this one point; a marker shared with other
        /// points is left as it is.
        /// </summary>
        public void ClearUserMarker(ITimeLinePoint point)
        {
            DiscreteTimeLinePoint dtp = null;
            foreach (var p in timeLineUserLayer)
            {
                if (p.Value.TimeLinePoints.Contains(point))
                {
                    if (p.Value.TimeLinePoints.Count != 1)
                    {
                        break;
                    }
                    dtp = p.Value;
                    break;
                }
            }
            if (dtp != null)
            {
                timeLineUserLayer.Remove(dtp.TimeLinePosition);
                dtp.Representation.Invalidate();
            }            
        }
        /// <summary>
        /// Reuses a selection bound marker that already holds the point and just flags it;
        /// otherwise a new marker is created in the menu layer. Any previous menu marker is cleared
        /// first.
        /// </summary>
        public void SetPopUpMenuMarker(ITimeLinePoint point)
        {
            if (markerForPopUpMenu != null)
            {
                ClearPopUpMenuMarker();
            }
            bool bFoundOnMarkerSelections = false;
            foreach (var p in timeLineSelectionLayer)
            {                
                if (p.Value.TimeLinePoints.Contains(point))
                {
                    markerForPopUpMenu = p.Value;
                    bFoundOnMarkerSelections = true;
                    break;
                }
            }
            if (bFoundOnMarkerSelections)
            {
                bMarkerForPopUpMenuExists = true;
            }
            else
            {
                bMarkerForPopUpMenuExists = false;
                markerForPopUpMenu=SetTimePointForPopUpMenu(point, Layouter.PixelPositionForTimePoint(point));
            }
            
            markerForPopUpMenu.Representation.Internal_SetMenuSelectedValue(true);
            markerForPopUpMenu.Representation.Invalidate();
        }
        /// <summary>
        /// A created marker is removed from the menu layer and its area repainted; a reused
        /// selection marker is only unflagged.
        /// </summary>
        public void ClearPopUpMenuMarker()
        {
            if (markerForPopUpMenu != null)
            {
                if (!bMarkerForPopUpMenuExists)
                {
                    timeLineMenuMarkerLayer.Remove(markerForPopUpMenu.TimeLinePosition);
                    markerForPopUpMenu.Representation.Invalidate();
                }
                else
                {
                    markerForPopUpMenu.Representation.Internal_SetMenuSelectedValue(false);
                }
                markerForPopUpMenu = null;
            }
        }
        /// <summary>
        /// Uses the position of the last press, since the event carries none; an icon there takes
        /// precedence over the time point, and the time-point event carries the leftmost point of
        /// the pressed marker or null.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            TimeLineAttributeIcon tlai;           
            tlai = TimeLineAttributeIconFromPoint(mouseDownPositionInTimeLineCoordinates);
            if (tlai != null)
            {
                OnAttributeIconDoubleClick(new AttributeIconEventArgs(tlai.AttributeType, tlai.TimeLinePoints));                
            }
            else
            {
                OnTimeLineDoubleClick(new ItemEventArgs<ITimeLinePoint>(timeLinePointMouseDown == null ? null : timeLinePointMouseDown.LeftMostTimeLinePoint));            
            }
            base.OnDoubleClick(e);
        }
        /// <summary>
        /// Records the press, finds the marker or synthesized point under it, and acts only in the
        /// idle state. A left press on a bound marker starts dragging that end; a left press
        /// elsewhere starts a zero-length selection; a right press reports the point to
        /// TimeLineMouseDown.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {            
            mouseDownPositionInTimeLineCoordinates = PointToTimeLineCoords(e.Location);
            mouseDownPositionInTimeLineCoordinatesMenu = mouseDownPositionInTimeLineCoordinates;
            timeLinePointMouseDown = DiscreteTimeLinePointFromPoint(mouseDownPositionInTimeLineCoordinates);
            switch (mouseState)
            {
                case MouseStateEnum.MouseMove:
                    if (timeLinePointMouseDown != null)
                    {
                        switch (e.Button)
                        {
                            case MouseButtons.Left:
                                {
                                    if (timeLinePointMouseDown == markerForMainIntervalLeftBound)
                                    {
                                        // From is the right end and To the left end, so dragging
                                        // moves To and with it the left end while the right end
                                        // stays put; Changed is set so a release without moving
                                        // still commits.
                                        timeLineMovingIntervalSelection = new TimeLineIntervalSelection(timeLineMainIntervalSelection.RightTimeLinePoint, timeLineMainIntervalSelection.LeftTimeLinePoint);
                                        timeLineMovingIntervalSelection.Changed = true;
                                        InvalidateTimeLineIntervalSelection(timeLineMovingIntervalSelection);
                                        mouseState = MouseStateEnum.MainIntervalSelection;
                                    }
                                    else if (timeLinePointMouseDown == markerForMainIntervalRightBound)
                                    {
                                        timeLineMovingIntervalSelection = new TimeLineIntervalSelection(timeLineMainIntervalSelection.LeftTimeLinePoint, timeLineMainIntervalSelection.RightTimeLinePoint);
                                        timeLineMovingIntervalSelection.Changed = true;
                                        InvalidateTimeLineIntervalSelection(timeLineMovingIntervalSelection);
                                        mouseState = MouseStateEnum.MainIntervalSelection;
                                    }
                                    else
                                    {
                                        // Enters PreMainIntervalSelection so a plain click does
                                        // not become a selection until the pointer moves far
                                        // enough.
                                        timeLineMovingIntervalSelection = new TimeLineIntervalSelection(timeLinePointMouseDown.LeftMostTimeLinePoint);
                                        mouseState = MouseStateEnum.PreMainIntervalSelection;
                                    }                           
                                    break;
                                }
                            case MouseButtons.Right:
                                {
                                    ptMousePositionMenu = e.Location;
                                    timeLinePointMenuOver = timeLinePointMouseDown;
                                    // Carries the leftmost point of the marker under the press,
                                    // which the menu logic can reuse.
                                    OnTimeLineMouseDown(new ItemMouseEventArgs<ITimeLinePoint>(timeLinePointMenuOver.LeftMostTimeLinePoint, e));
                                    break;
                                }
                        }
                    }
                    // Checked for any button, even when a time point was found as well.
                    TimeLineAttributeIcon tlai;
                    tlai = TimeLineAttributeIconFromPoint(mouseDownPositionInTimeLineCoordinatesMenu);                    
                    if (tlai != null)
                    {
                        HoverTimeLineAttributeIcons(tlai, false);
                        OnAttributeIconMouseDown(new AttributeIconMouseEventArgs(tlai.AttributeType, tlai.TimeLinePoints, e));                                           
                    }
                    break;
                case MouseStateEnum.MainIntervalSelection:
                case MouseStateEnum.PreMainIntervalSelection:
                    break;
                default:
                    {
                        throw new Exception("TimeLine Control: Invalid mouse state at OnMouseDown");
                    }
            }
            base.OnMouseDown(e);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            switch (mouseState)
            {
                case MouseStateEnum.PreMainIntervalSelection:
                    {
                        // Switches to dragging only after more than 3 px of horizontal movement; a
                        // press at 100 switches at 104 but not at 103.
                        if (Math.Abs(mouseDownPositionInTimeLineCoordinates.X - PointToTimeLineCoords(e.Location).X) > 3)
                        {
                            mouseState = MouseStateEnum.MainIntervalSelection;                                                        
                        }
                        break;
                    }
                case MouseStateEnum.MouseMove:
                    {
                        MouseMoveForMouseMoveState(e);                        
                        break;
                    }
                case MouseStateEnum.MainIntervalSelection:
                    {
                        // Resize arrows show while an interval end is being dragged.
                        Cursor = Cursors.SizeWE;
                        MouseMoveForMainIntervalSelectionState(e);
                        break;
                    }
                default:
                    {
                        throw new Exception("TimeLine Control: Invalid mouse state at OnMouseMove");
                    }
            }
            base.OnMouseMove(e);
        }
        /// <summary>
        /// A press released before dragging drops the moving selection; a drag is committed only if
        /// its Changed flag is set, that is if its To was moved or it started on a bound marker.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            ptMouseUp = e.Location;
            switch (mouseState)
            {
                case MouseStateEnum.PreMainIntervalSelection:
                    {
                        timeLineMovingIntervalSelection = null;
                        mouseState = MouseStateEnum.MouseMove;
                        break;
                    }
                case MouseStateEnum.MouseMove:
                    {
                        mouseState = MouseStateEnum.MouseMove;
                        
                        break;
                    }
                case MouseStateEnum.MainIntervalSelection:
                    {
                        if (timeLineMovingIntervalSelection.Changed)
                        {
                            SelectIntervalSelection(timeLineMovingIntervalSelection);
                            timeLineMovingIntervalSelection = null;                            
                        }
                        // Clears the end hover flag on the marker left under the dragged end, so
                        // it is not painted as hovered after the release.
                        if (timeLinePointCustomHoveredSelectionEnd != null)
                        {
                            timeLinePointCustomHoveredSelectionEnd.Representation.Internal_SetHoveredEndValue(false);
                            timeLinePointCustomHoveredSelectionEnd = null;
                        }
                        mouseState = MouseStateEnum.MouseMove;
                        Cursor = Cursors.Default;
                        break;
                    }
                default:
                    {
                        throw new Exception("TimeLine Control: Invalid mouse state at OnMouseUp");
                    }
            }
            base.OnMouseUp(e);
        }
        /// <summary>
        /// Click arrives before MouseUp, so a press that became an interval drag is still in
        /// MainIntervalSelection here and raises no click event. A user marker reports all of its
        /// points; any other marker reports only its leftmost point.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if(mouseState != MouseStateEnum.MainIntervalSelection)
            {
                if(timeLineUserLayer.ContainsValue(timeLinePointMouseDown))
                {
                    OnTimePointUserMarkerClick( new TimeLinePointsEventArgs(timeLinePointMouseDown.TimeLinePoints));
                }
                else if(timeLinePointMouseDown != null)
                {
                    OnTimePointClick ( new TimeLinePointsEventArgs(timeLinePointMouseDown.LeftMostTimeLinePoint));
                }
            }
            base.OnClick(e);
        }
        /// <summary>
        /// Hovers the marker under the pointer; only when there is none are icons hit-tested
        /// directly.
        /// </summary>
        private void MouseMoveForMouseMoveState(MouseEventArgs e)
        {
            DiscreteTimeLinePoint timelinePoint = DiscreteTimeLinePointFromPoint(PointToTimeLineCoords(e.Location));
            TimeLineAttributeIcon tlai = null;
            HoverDiscreteTimeLinePoint(timelinePoint);
            if (timelinePoint == null)
            {
                tlai = TimeLineAttributeIconFromPoint(PointToTimeLineCoords(e.Location));
                HoverTimeLineAttributeIcons(tlai, false);
            }
        }
        /// <summary>
        /// Finds the marker under the pointer's column, or a point clamped to the interval, and
        /// makes it the end hover. The previous state is copied before To moves, so only the strips
        /// that changed are repainted; bound markers are cleared and rebuilt on commit.
        /// </summary>
        private void MouseMoveForMainIntervalSelectionState(MouseEventArgs e)
        {
            HoverEndDiscreteTimeLinePoint(DiscreteTimeLinePointFromPoint(PointToTimeLineCoords(e.Location), true));
            TimeLineIntervalSelection intervalSelection = new TimeLineIntervalSelection(timeLineMovingIntervalSelection);
            ClearMarkerLayer(timeLineSelectionLayer);
            // The end lookup in drag mode always returns a point, so the hover field is set here,
            // and assigning To sets Changed so the release commits.
            timeLineMovingIntervalSelection.To = timeLinePointCustomHoveredSelectionEnd.LeftMostTimeLinePoint;
            InvalidateTimeLineIntervalSelectionDifference(timeLineMovingIntervalSelection, intervalSelection);
        }        
        protected override void OnSizeChanged(EventArgs e)
        {            
            label1.Text = Width.ToString();
            // Centres the slider with the end labels filling the space on each side; at Width 400
            // with a 179 px slider the slider starts at 110, the left label is 100 wide and the
            // right label runs from 289 with width 101.
            slider.Left = (Width - slider.Width) / 2;
            lblLeftEnd.Left = 10;
            lblLeftEnd.Width = Math.Max(0, slider.Left - 10);
            lblRightEnd.Left = slider.Right;
            lblRightEnd.Width = Math.Max(0, Width - lblRightEnd.Left-10);
            slider.Top = Bottom - slider.Height - 5;
            lblLeftEnd.Top = Bottom - lblLeftEnd.Height - 5;
            lblRightEnd.Top = lblLeftEnd.Top;                            
            // The buffers are only grown, never shrunk, and are cleared to the back colour so no
            // stale pixels show before the next paint.
            if ((bmpShadow.Width < Width) || (bmpShadow.Height < Height))
            {
                bmpShadow.Dispose();
                bmpShadow = new Bitmap(Width, Height);
                bmpShadowBack.Dispose();
                bmpShadowBack = new Bitmap(bmpShadow.Width, bmpShadow.Height);
                Graphics g = Graphics.FromImage(bmpShadow);
                g.Clear(BackColor);
                g.Dispose();
                g = Graphics.FromImage(bmpShadowBack);
                g.Clear(BackColor);
                g.Dispose();
            }
            // When the interval fits the offset snaps to the centring value; otherwise the current
            // offset is kept and re-clamped to the new range.
            int iOffset = CalculateFitOnScreen();
            UpdateOffset(bFitOnScreen ? iOffset : iTimeLineOffset, false);            
            ValidateMarkerList();
            Invalidate();            
            base.OnSizeChanged(e);
        }
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (e.KeyChar == 27)
            {
                MessageBox.Show("KEY!");
            }
            base.OnKeyPress(e);
        }
        /// <summary>
        /// Returns the first icon in layout order whose bounds contain the point, or null.
        /// </summary>
        private TimeLineAttributeIcon TimeLineAttributeIconFromPoint(Point pt)
        {
            foreach (TimeLineAttributeIcon tlai in attributeIcons)
            {
                if (tlai.Bounds.Contains(pt))
                {
                    return tlai;
                }
            }
            return null;
        }        
        private DiscreteTimeLinePoint DiscreteTimeLinePointFromPoint(Point pt)
        {
            return DiscreteTimeLinePointFromPoint(pt, false);
        }
        /// <summary>
        /// Searches layers in timeLineLayers order, so menu markers win over user, selection, main
        /// and attribute markers. Dragging tests only the x range, ignoring height. With no match,
        /// a plain lookup synthesizes a point at the start of the time unit under the pixel when
        /// inside the visible band, else null; a drag lookup clamps x to the interval, e.g. bounds
        /// 0..1000 and x -30 give 0.
        /// </summary>
        private DiscreteTimeLinePoint DiscreteTimeLinePointFromPoint(Point pt, bool bDragging)
        {
            foreach (var layer in timeLineLayers)
            {
                foreach (var p in layer)
                {
                    DiscreteTimeLinePoint timelinePoint = p.Value;
                    Rectangle rectangle = timelinePoint.Representation.SelectableBounds(TimeLineTop, TimeLineBottom);
                    if (bDragging)
                    {
                        if ((rectangle.Left > pt.X) || (pt.X > rectangle.Right))
                        {
                            continue;
                        }
                        return timelinePoint;                        
                    }
                    else if (rectangle.Contains(pt))
                    {
                        return timelinePoint;
                    }
                }
            }
            if (!bDragging)
            {
                if (VisibleTimeLineRectangleInTimeLineCoords.Contains(pt))
                {
                    return new DiscreteTimeLinePoint(Layouter.IntervalForPixel(pt.X).LeftLimit, pt.X);
                }
            }
            else
            {
                int iXLocation = pt.X;
                if (iPixelLocationForLeftIntervalBound > pt.X)
                {
                    iXLocation = iPixelLocationForLeftIntervalBound;
                }
                if (iPixelLocationForRightIntervalBound < pt.X)
                {
                    iXLocation = iPixelLocationForRightIntervalBound;
                }
                return new DiscreteTimeLinePoint(Layouter.IntervalForPixel(iXLocation), iXLocation);
            }
            return null;
        }        
        /// <summary>
        /// The zoom items are enabled only when the layouter manager allows that direction.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {            
            zoomInToolStripMenuItem.Enabled = CanZoomIn;
            zoomOutToolStripMenuItem.Enabled = CanZoomOut;
        }        
        /// <summary>
        /// Starts a moving selection with the right limit as the fixed end and the pressed point as
        /// To, and enters drag state so the following mouse movement moves To.
        /// </summary>
        private void fromHere_ToolStripMenuItem_Click(object sender, EventArgs e)
        {            
            if (timeLinePointMouseDown == null)
            {
                return;
            }
            if (timeLineMainIntervalSelection != null)
            {
                ClearMarkerLayer(timeLineSelectionLayer);
            }
            timeLineMovingIntervalSelection = new TimeLineIntervalSelection(Interval.RightLimit, timeLinePointMouseDown.LeftMostTimeLinePoint);
            mouseState = MouseStateEnum.MainIntervalSelection;      
            Invalidate();
        }
        /// <summary>
        /// Same as the item above with the left limit as the fixed end.
        /// </summary>
        private void toHere_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (timeLinePointMouseDown == null)
            {
                return;
            }
            if (timeLineMainIntervalSelection != null)
            {
                ClearMarkerLayer(timeLineSelectionLayer);
            }
            timeLineMovingIntervalSelection = new TimeLineIntervalSelection(Interval.LeftLimit, timeLinePointMouseDown.LeftMostTimeLinePoint);
            mouseState = MouseStateEnum.MainIntervalSelection;
            Invalidate();
        }
        private void zoomInToolStripMenuItem_Click(object sender, EventArgs e)
        {            
        }
        private void zoomOutToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }
        private void selectToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// The menu item's Tag holds the time point; the zero-length selection starting there is
        /// then stretched by mouse movement in drag state.
        /// </summary>
        private void intervalFromToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ITimeLinePoint from = (ITimeLinePoint)((ToolStripMenuItem)sender).Tag;
            ClearMarkerLayer(timeLineSelectionLayer);
            timeLineMovingIntervalSelection = new TimeLineIntervalSelection(from);
            mouseState = MouseStateEnum.MainIntervalSelection; 
        }
        /// <summary>
        /// Commits a selection from the left limit to the tagged point at once, through the usual
        /// IntervalChanged check.
        /// </summary>
        private void intervalStartToToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ITimeLinePoint to = (ITimeLinePoint)((ToolStripMenuItem)sender).Tag;
            SelectIntervalSelection(Interval.LeftLimit, to);
        }
        /// <summary>
        /// Commits a selection from the tagged point to the right limit at once.
        /// </summary>
        private void intervalToEndToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ITimeLinePoint from = (ITimeLinePoint)((ToolStripMenuItem)sender).Tag;
            SelectIntervalSelection(from, Interval.RightLimit);
        }
        /// <summary>
        /// Each event below is raised through a protected virtual On method that invokes it only
        /// when there are subscribers, so derived controls can override the raising.
        /// </summary>
        public event AttributeIconMouseEventHandler AttributeIconMouseDown;
        protected virtual void OnAttributeIconMouseDown(AttributeIconMouseEventArgs e)
        {
            if (AttributeIconMouseDown != null)
            {
                AttributeIconMouseDown(this, e);
            }
        }
        public event AttributeIconEventHandler AttributeIconDoubleClick;
        protected virtual void OnAttributeIconDoubleClick(AttributeIconEventArgs e)
        {
            if (AttributeIconDoubleClick != null)
            {
                AttributeIconDoubleClick(this, e);
            }
        }
        public event EventHandler<ItemEventArgs<ITimeLinePoint>> TimeLineDoubleClick;
        protected virtual void OnTimeLineDoubleClick(ItemEventArgs<ITimeLinePoint> e)
        {
            if (TimeLineDoubleClick != null)
            {
                TimeLineDoubleClick(this, e);
            }
        }
        public event EventHandler<ItemMouseEventArgs<ITimeLinePoint>> TimeLineMouseDown;
        protected virtual void OnTimeLineMouseDown(ItemMouseEventArgs<ITimeLinePoint> e)
        {
            if (TimeLineMouseDown != null)
            {
                TimeLineMouseDown(this, e);
            }
        }
        public event TimeLineSelectionChangedEventHandler SelectionChanged;
        protected virtual void OnSelectionChanged(TimeLineSelectionChangedEventArgs e)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }
        /// <summary>
        /// Raised before a selection is committed; setting Cancel in the arguments keeps the
        /// previous selection.
        /// </summary>
        public event TimeLineIntervalChangedEventHandler IntervalChanged;
        protected virtual void OnIntervalChanged(TimeLineIntervalChangedEventArgs e)
        {
            if (IntervalChanged != null)
            {
                IntervalChanged(this, e);
            }
        }
        public event TimeLinePointsEventHandler TimePointUserMarkerClick;
        protected virtual void OnTimePointUserMarkerClick(TimeLinePointsEventArgs e)
        {
            if (TimePointUserMarkerClick != null)
            {
                TimePointUserMarkerClick(this, e);
            }
        }
        public event TimeLinePointsEventHandler TimePointClick;
        protected virtual void OnTimePointClick(TimeLinePointsEventArgs e)
        {
            if (TimePointClick != null)
            {
                TimePointClick(this, e);
            }
        }
        /// <summary>
        /// The slider's value is subtracted, so a positive step lowers the offset and moves the
        /// content left; the setter ignores it while the interval fits on screen.
        /// </summary>
        private void slider_Slide(object sender, SlideEventArgs e)
        {
            TimeLineOffset -= e.Value;
        }
        private void TimePointPopUpCustomMenuItem_Click(object sender, EventArgs e)
        {            
        }
        private void contextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {            
        }        
    }
}

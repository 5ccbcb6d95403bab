/*
 * Wraps a generic TimeLine control in a UserControl that works in DateTime values, for both .NET
 * callers and COM clients. Public methods turn each DateTime into a DateTimePoint, or into a
 * DateTimeInfinitePoint for an unbounded side, before calling timeLine. The handlers in the middle
 * of the class do the reverse: they turn the ITimeLinePoint values that timeLine raises back into
 * DateTime and raise paired events. Each pair has a .NET event that takes an args object and a COM
 * event that takes flat arguments, where a list of dates becomes one delimited string from
 * DateTimesToString. Five attribute type instances, created once as fields and registered in the
 * constructor, are the keys by which attributes are added, removed, counted and routed. Key
 * preview traps Ctrl with Add or Subtract to zoom around MiddlePoint.
 */
namespace SelleDor.Components.WinForms.TimeLine.DateTimeLine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Selledor.Utils.Events;

    using System.Windows.Forms;
    using System.Runtime.InteropServices;
    using Point = System.Drawing.Point;
    using Selledor.Utils.Time;
    using System.ComponentModel;
    using System.Drawing;
    using System.Diagnostics.CodeAnalysis;

    using Selledor.Baseline.GUI.Common;

    using Selledor.Baseline.GUI.Common.Events;

    /// <summary>
    /// Humongous date line widget in a looooooooonnggg winforms solution!!!!
    /// </summary>
    [ComDefaultInterface(typeof(IDateTimeLine))]
    [ComSourceInterfaces("SelleDor.Components.WinForms.TimeLine.DateTimeLine.IDateTimeLineEvents")]
    [ClassInterface(ClassInterfaceType.None)]
    public class DateTimeLine : UserControl, IDateTimeLine
    {
        /// <summary>
        /// Written between the year, month, day, hour, minute, second and millisecond parts of one
        /// date in DateTimesToString, so a single date has six of these.
        /// </summary>
        private const string COM_DATETIME_PART_SEPARATOR = "#"; 
        /// <summary>
        /// Written after the last part of every date, including the final one, so a list of n dates
        /// yields exactly n terminators and an empty list yields none.
        /// </summary>
        private const string COM_DATETIME_PART_END = ";";

        /// <summary>
        /// These three test events carry fixed payloads and are raised only from the click handlers
        /// of the three buttons, which InitializeComponent creates hidden.
        /// </summary>
        private delegate void OnTest1ComEvent(bool b1);
        private event OnTest1ComEvent OnTest1Com;

        private delegate void OnTest2ComEvent(bool b1,bool b2);
        private event OnTest2ComEvent OnTest2Com;
        

        private delegate void OnTest3ComEvent(bool b1, DateTime dateTimePoint);
        private event OnTest3ComEvent OnTest3Com;

        /// <summary>
        /// These instances are the identity keys for attribute kinds: icon events are routed by
        /// reference comparison against them, and every add, remove, count and query passes the
        /// same instance. Replacing one after the constructor would detach it from what was
        /// registered with timeLine. The two revision fields differ only in their constructor flag.
        /// </summary>
        private DateTimeStartType attributeTypeStart = new DateTimeStartType();
        private DateTimeFinishType attributeTypeFinish = new DateTimeFinishType();
        private DateTimeRevisionType attributeTypeRevision = new DateTimeRevisionType(false);
        private DateTimeRevisionType attributeTypeProjectRevision = new DateTimeRevisionType(true);
        private DateTimeExampleType attributeTypeDocument = new DateTimeExampleType();

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Null until InitializeComponent creates it, which the BackColor setter guards against.
        /// </summary>
        private TimeLine timeLine;
        /// <summary>
        /// The constructor reads images 0 to 12 from this list by index, so reordering the images
        /// in the designer changes which icons each attribute type shows.
        /// </summary>
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;

        public DateTimeLine()
        {
            // Must run first, because it creates timeLine and loads the imageList whose images are
            // read below.
            InitializeComponent();
            // Each type gets four images and a marker painter in its own color. The project
            // revision type reuses the revision type's images 4, 5 and 3 and differs only in its
            // first image and its marker color.
            timeLine.AddAttributeType(attributeTypeRevision, imageList.Images[3], imageList.Images[4], imageList.Images[5], imageList.Images[3], new DateTimeAttributeMarkerPainter(Color.BlueViolet));
            timeLine.AddAttributeType(attributeTypeDocument, imageList.Images[0], imageList.Images[1], imageList.Images[2], imageList.Images[0], new DateTimeAttributeMarkerPainter(Color.Brown));
            timeLine.AddAttributeType(attributeTypeStart, imageList.Images[6], imageList.Images[7], imageList.Images[8], imageList.Images[6], new DateTimeAttributeMarkerPainter(Color.Green));
            timeLine.AddAttributeType(attributeTypeFinish, imageList.Images[9], imageList.Images[10], imageList.Images[11], imageList.Images[9], new DateTimeAttributeMarkerPainter(Color.Red));
            timeLine.AddAttributeType(attributeTypeProjectRevision, imageList.Images[12], imageList.Images[4], imageList.Images[5], imageList.Images[3], new DateTimeAttributeMarkerPainter(Color.GreenYellow));
            // Replaces the DefaultLayoutManager that InitializeComponent assigned. The day
            // layouter is set after this and is built from the current timeLine.Interval.
            timeLine.LayouterManager = new DateTimeLayouterManager();
            timeLine.SetLayouter(new DayLayouter(timeLine.Interval, 1, 60));
        }


        #region Mouse Events
        // ON DOUBLE CLICK
        public event NullableDateTimeComEvent OnDateTimeLineDoubleClickCom;
        public event EventHandler<Selledor.Utils.Events.ItemEventArgs<DateTime?>> DateTimeDoubleClick;
        /// <summary>
        /// Raises the .NET event first, then the COM event. COM gets a non-nullable DateTime plus a
        /// flag, so when no point was hit it receives DateTime.Now with false and has to test the
        /// flag before using the date.
        /// </summary>
        protected virtual void OnDateTimeLineDoubleClick(Selledor.Utils.Events.ItemEventArgs<DateTime?> e)
        {
            if (DateTimeDoubleClick != null) DateTimeDoubleClick(this, e);
            if (OnDateTimeLineDoubleClickCom != null) OnDateTimeLineDoubleClickCom(e.Item != null ? e.Item.Value : DateTime.Now, e.Item != null);
        }

        // on click

        // combining attribute types into one event
        public event DateTimeAttributeComEvent OnDateTimeClickCom;
        public event DateTimeAttributeEventHandler DateTimeClick;

        /// <summary>
        /// Each list-carrying raiser below follows this shape. The .NET event receives the args
        /// object. The COM event receives the dates joined by DateTimesToString together with their
        /// count, so a client can check the count against the terminators it parses.
        /// </summary>
        protected virtual void OnDateTimeClick(DateTimeAttributeEventArgs e)
        {
            if (DateTimeClick != null) DateTimeClick(this, e);
            if (OnDateTimeClickCom != null) OnDateTimeClickCom(DateTimesToString(e.TimeLinePoints), e.TimeLinePoints.Count);
        }

        // user marker clicks
        public event DateTimeAttributeComEvent OnDateTimeUserMarkerClickCom;
        public event DateTimeAttributeEventHandler DateTimeUserMarkerClick;

        protected virtual void OnDateTimeUserMarkerClick(DateTimeAttributeEventArgs e)
        {
            if (DateTimeUserMarkerClick != null) DateTimeUserMarkerClick(this, e);
            if (OnDateTimeUserMarkerClickCom != null) OnDateTimeUserMarkerClickCom(DateTimesToString(e.TimeLinePoints), e.TimeLinePoints.Count);
        }

        // document mouse down clicks

        public event DateTimeAttributeMouseEventHandler DateTimeDocumentMouseDown;

        public event DateTimeAttributeMouseComEvent OnDateTimeDocumentMouseDownCom;


        /// <summary>
        /// The mouse variants also pass the button as its integer enum value, plus the X and Y
        /// coordinates taken from the args.
        /// </summary>
        protected virtual void OnDateTimeDocumentMouseDown(DateTimeAttributeMouseEventArgs e)
        {
            if (DateTimeDocumentMouseDown != null) DateTimeDocumentMouseDown(this, e);
            if (OnDateTimeDocumentMouseDownCom != null)
                OnDateTimeDocumentMouseDownCom(DateTimesToString(e.TimeLinePoints), e.TimeLinePoints.Count, (int)e.Button, e.X, e.Y);
        }

        // document double clicks

        public event DateTimeAttributeComEvent OnDateTimeDocumentDoubleClickCom;
        public event DateTimeAttributeEventHandler DateTimeDocumentDoubleClick;

        protected virtual void OnDateTimeDocumentDoubleClick(DateTimeAttributeEventArgs e)
        {
            if (DateTimeDocumentDoubleClick != null) DateTimeDocumentDoubleClick(this, e);
            if (OnDateTimeDocumentDoubleClickCom != null) OnDateTimeDocumentDoubleClickCom(DateTimesToString(e.TimeLinePoints), e.TimeLinePoints.Count);
        }

        // project revision mouse down clicks

        public event DateTimeAttributeMouseComEvent OnDateTimeProjectRevisionMouseDownCom;
        public event DateTimeAttributeMouseEventHandler DateTimeProjectRevisionMouseDown;


        protected virtual void OnDateTimeProjectRevisionMouseDown(DateTimeAttributeMouseEventArgs e)
        {
            if (DateTimeProjectRevisionMouseDown != null) DateTimeProjectRevisionMouseDown(this, e);
            if (OnDateTimeProjectRevisionMouseDownCom != null)
                OnDateTimeProjectRevisionMouseDownCom(DateTimesToString(e.TimeLinePoints), e.TimeLinePoints.Count, (int)e.Button, e.X, e.Y);
        }

        // project revision double clicks

        public event DateTimeAttributeComEvent OnDateTimeProjectRevisionDoubleClickCom;
        public event DateTimeAttributeEventHandler DateTimeProjectRevisionDoubleClick;

        protected virtual void OnDateTimeProjectRevisionDoubleClick(DateTimeAttributeEventArgs e)
        {
            if (DateTimeProjectRevisionDoubleClick != null) DateTimeProjectRevisionDoubleClick(this, e);
            if (OnDateTimeProjectRevisionDoubleClickCom != null) OnDateTimeProjectRevisionDoubleClickCom(DateTimesToString(e.TimeLinePoints), e.TimeLinePoints.Count);
        }

        // revision mouse down clicks

        public event DateTimeAttributeMouseComEvent OnDateTimeRevisionMouseDownCom;
        public event DateTimeAttributeMouseEventHandler DateTimeRevisionMouseDown;


        protected virtual void OnDateTimeRevisionMouseDown(DateTimeAttributeMouseEventArgs e)
        {
            if (DateTimeRevisionMouseDown != null) DateTimeRevisionMouseDown(this, e);
            if (OnDateTimeRevisionMouseDownCom != null)
                OnDateTimeRevisionMouseDownCom(DateTimesToString(e.TimeLinePoints), e.TimeLinePoints.Count, (int)e.Button, e.X, e.Y);
        }

        // revision double clicks

        public event DateTimeAttributeComEvent OnDateTimeRevisionDoubleClickCom;
        public event DateTimeAttributeEventHandler DateTimeRevisionDoubleClick;

        protected virtual void OnDateTimeRevisionDoubleClick(DateTimeAttributeEventArgs e)
        {
            if (DateTimeRevisionDoubleClick != null) DateTimeRevisionDoubleClick(this, e);
            if (OnDateTimeRevisionDoubleClickCom != null) OnDateTimeRevisionDoubleClickCom(DateTimesToString(e.TimeLinePoints), e.TimeLinePoints.Count);
        }

        // mouse down on date time point

        public event DateTimeLineMouseComEvent OnDateTimePoinMouseDownCom;
        public event DateTimeLineMouseEventHandler DateTimePointMouseDown;


        /// <summary>
        /// For a single point, COM receives the DateTime directly rather than a delimited string.
        /// </summary>
        protected virtual void OnDateTimePointMouseDown(DateTimeLineMouseEventArgs e)
        {
            if (DateTimePointMouseDown != null) DateTimePointMouseDown(this, e);
            if (OnDateTimePoinMouseDownCom != null)
                OnDateTimePoinMouseDownCom(e.TimeLinePoint, (int)e.Button, e.X, e.Y);
        }


        #endregion

        #region Selection & Interval Events
        // SELCTION EVENTS
        // ================================

        // selection changed
        public event NullableDateTimeComEvent OnSelectionChangedCom;
        public event DateTimeLineSelectionChangedEventHandler SelectionChanged;
        /// <summary>
        /// COM receives the date and the None flag side by side. For an empty selection,
        /// timeLine_SelectionChanged builds parameterless args that carry no date from timeLine, so
        /// the client should read the flag first.
        /// </summary>
        protected void OnSelectionChanged(DateTimeLineSelectionChangedEventArgs e)
        {
            if (SelectionChanged != null) SelectionChanged(this, e);
            if (OnSelectionChangedCom != null) OnSelectionChangedCom(e.SelectedTimeLinePoint, e.None);
        }

        // interval changed
        public event IntervalChangedComEvent OnIntervalChangedCom;
        public event DateTimeLineIntervalChangedEventHandler IntervalChanged;
        /// <summary>
        /// For an infinite end, timeLine_IntervalChanged stores DateTime.Today as a placeholder, so
        /// the matching infinite flag decides whether that date means anything. Only .NET handlers
        /// can set Cancel on the args; COM handlers get plain values.
        /// </summary>
        protected void OnIntervalChanged(DateTimeLineIntervalChangedEventArgs e)
        {
            if (IntervalChanged != null) IntervalChanged(this, e);
            if (OnIntervalChangedCom != null) OnIntervalChangedCom(e.Left, e.Right, e.InfiniteLeft, e.InfiniteRight, e.None);
        }
        #endregion

        #region SubControl EventRedirects
        // SUBCONTROLS EVENTS
        
        void timeLine_TimeLineDoubleClick(object sender, Selledor.Utils.Events.ItemEventArgs<ITimeLinePoint> e)
        {
            // A double click with no item yields a null DateTime rather than an error. Any other
            // item must be a DateTimePoint, or the cast throws.
            DateTime? value = null;
            if (e.Item != null)
            {
                value = ((DateTimePoint)e.Item).DateTime;
            }
            OnDateTimeLineDoubleClick(new Selledor.Utils.Events.ItemEventArgs<DateTime?>(value));
        }

        void timeLine_TimePointClick(object sender, TimeLinePointsEventArgs e)
        {
            // Copies each point's DateTime in the order timeLine supplied them. The typed foreach
            // casts every point, so each one must be a DateTimePoint.
            List<DateTime> values = new List<DateTime>();
            foreach (DateTimePoint point in e.TimeLinePoints)
            {
                values.Add(point.DateTime);
            }
            OnDateTimeClick(new DateTimeAttributeEventArgs(values));
        }

        void timeLine_TimePointUserMarkerClick(object sender, TimeLinePointsEventArgs e)
        {
            List<DateTime> values = new List<DateTime>();
            foreach (DateTimePoint point in e.TimeLinePoints)
            {
                values.Add(point.DateTime);
            }
            OnDateTimeUserMarkerClick(new DateTimeAttributeEventArgs(values));
        }

        void timeLine_IntervalChanged(object sender, TimeLineIntervalChangedEventArgs e)
        {
            DateTimeLineIntervalChangedEventArgs eArgs;
            // When e.None is set the args carry no dates. Otherwise each finite end is converted,
            // while an infinite end keeps DateTime.Today and is flagged, because an infinite point
            // is never read as a DateTimePoint here.
            if (e.None)
            {
                eArgs = new DateTimeLineIntervalChangedEventArgs();
            }
            else
            {
                DateTime left = DateTime.Today;
                DateTime right = DateTime.Today;
                if (!e.Left.IsInfinite)
                {
                    left = ((DateTimePoint)e.Left).DateTime;
                }
                if (!e.Right.IsInfinite)
                {
                    right = ((DateTimePoint)e.Right).DateTime;
                }
                eArgs = new DateTimeLineIntervalChangedEventArgs(left, right, e.Left.IsInfinite, e.Right.IsInfinite);
            }
            // The .NET handlers run synchronously inside OnIntervalChanged, so Cancel can be read
            // straight after the call.
            OnIntervalChanged(eArgs);

            // Cancellation is only ever copied back as true. If the handlers leave Cancel false,
            // e.Cancel keeps whatever value it already had.
            if (eArgs.Cancel)
            {
                e.Cancel = true;
            }
        }

        void timeLine_SelectionChanged(object sender, TimeLineSelectionChangedEventArgs e)
        {
            DateTimeLineSelectionChangedEventArgs eArgs;
            // A null selection maps to the parameterless args; any other point is cast to
            // DateTimePoint.
            if (e.SelectedTimeLinePoint == null)
            {
                eArgs = new DateTimeLineSelectionChangedEventArgs();
            }
            else
            {
                eArgs = new DateTimeLineSelectionChangedEventArgs(((DateTimePoint)e.SelectedTimeLinePoint).DateTime);
            }
            OnSelectionChanged(eArgs);

            if (eArgs.Cancel)
            {
                e.Cancel = true;
            }
        }


        // point mouse down:
        void timeLine_TimeLineMouseDown(object sender, Selledor.Baseline.GUI.Common.Events.ItemMouseEventArgs<ITimeLinePoint> e)
        {
            // The original mouse args are passed along so the button and coordinates survive the
            // conversion to a DateTime.
            OnDateTimePointMouseDown(
                new DateTimeLineMouseEventArgs(
                    ((DateTimePoint)e.Item).DateTime,
                    e));
        }

        // item icons:

        void timeLine_AttributeIconDoubleClick(object sender, AttributeIconEventArgs e)
        {
            // Dispatch is by reference equality against the field instances. Icons of the start
            // and finish types match no branch and raise nothing.
            if (e.AttributeType == this.attributeTypeRevision)
            {
                OnDateTimeRevisionDoubleClick(new DateTimeAttributeEventArgs(ToDateTimes(e.TimeLinePoints)));
            }
            else if (e.AttributeType == this.attributeTypeDocument)
            {
                OnDateTimeDocumentDoubleClick(new DateTimeAttributeEventArgs(ToDateTimes(e.TimeLinePoints)));
            }
            else if (e.AttributeType == this.attributeTypeProjectRevision)
            {
                OnDateTimeProjectRevisionDoubleClick(new DateTimeAttributeEventArgs(ToDateTimes(e.TimeLinePoints)));
            }
        }

        void timeLine_AttributeIconMouseDown(object sender, AttributeIconMouseEventArgs e)
        {
            // Same routing as the double-click handler, with the mouse args added. Start and
            // finish icons raise no event here either.
            if (e.AttributeType == this.attributeTypeRevision)
            {
                OnDateTimeRevisionMouseDown(new DateTimeAttributeMouseEventArgs(ToDateTimes(e.TimeLinePoints), e));
            }
            else if (e.AttributeType == this.attributeTypeDocument)
            {
                OnDateTimeDocumentMouseDown(new DateTimeAttributeMouseEventArgs(ToDateTimes(e.TimeLinePoints), e));
            }
            else if (e.AttributeType == this.attributeTypeProjectRevision)
            {
                OnDateTimeProjectRevisionMouseDown(new DateTimeAttributeMouseEventArgs(ToDateTimes(e.TimeLinePoints), e));
            }
        }
        #endregion

        #region Public methods

        #region Units (Private helper methods)

        /// <summary>
        /// For each date this appends seven integer parts joined by the separator and closed by the
        /// terminator, with no zero padding. For example, a minute of 7 appears as 7 and a
        /// millisecond of 5 as 5. Sub-millisecond ticks and the DateTimeKind are not written. An
        /// empty list gives an empty string.
        /// </summary>
        private string DateTimesToString(IList<DateTime> dateTimes)
        {
            string represenation = string.Empty;
            foreach (DateTime dt in dateTimes)
            {
                represenation += dt.Year.ToString() + COM_DATETIME_PART_SEPARATOR + dt.Month.ToString() + COM_DATETIME_PART_SEPARATOR + dt.Day.ToString() + COM_DATETIME_PART_SEPARATOR + dt.Hour.ToString() + COM_DATETIME_PART_SEPARATOR + dt.Minute.ToString() + COM_DATETIME_PART_SEPARATOR + dt.Second.ToString() + COM_DATETIME_PART_SEPARATOR + dt.Millisecond.ToString() + COM_DATETIME_PART_END;
            }
            return represenation;
        }

        /// <summary>
        /// Casts every point to DateTimePoint, so a list holding any other point type throws
        /// InvalidCastException. Order is preserved, and an empty input gives an empty list.
        /// </summary>
        private IList<DateTime> ToDateTimes(IList<ITimeLinePoint> timeLinePoints)
        {
            List<DateTime> values = new List<DateTime>();
            foreach (ITimeLinePoint point in timeLinePoints)
            {
                values.Add(((DateTimePoint)point).DateTime);
            }
            return values;
        }

        /// <summary>
        /// Builds two parallel lists, where index i pairs the point for dates[i] with a fresh
        /// attribute from attributeType. Both lists then go to timeLine in one AddAttributes call.
        /// Duplicate dates produce duplicate pairs; nothing is filtered here.
        /// </summary>
        private void AddMultipleAttributes(IList<DateTime> dates, ITimeLinePointAttributeType attributeType)
        {
            List<ITimeLinePointAttribute> attributes = new List<ITimeLinePointAttribute>();
            List<ITimeLinePoint> points = new List<ITimeLinePoint>();

            foreach (DateTime date in dates)
            {
                points.Add(new DateTimePoint(date));
                attributes.Add(attributeType.CreateAttribute());
            }
            timeLine.AddAttributes(points, attributes);
        }
        #endregion

        #region Colors
        /// <summary>
        /// Sets the color for line in the background of the datetimeline below the icon rows
        /// </summary>
        /// <param name="r">r value</param>
        /// <param name="g">g value</param>
        /// <param name="b">b value</param>
        public void SetBackColor(int r, int g, int b)
        {
            // Goes through the overridden BackColor, so the inner timeLine is recolored too.
            // Color.FromArgb throws ArgumentException for any component outside 0 to 255.
            this.BackColor = Color.FromArgb(r, g, b);
        }

        // backgrounds of the specific days
        public void SetBackColorWeekEndDay(int r, int g, int b, int iColorNumber)
        {
            // Any number other than 1, such as 0 or 3, sets the second color.
            if (1 == iColorNumber)
            {
                WeekEndDayBackgroundColor1 = Color.FromArgb(r, g, b);
            }
            else
            {
                WeekEndDayBackgroundColor2 = Color.FromArgb(r, g, b);
            }
        }
        /// <summary>
        /// These four colors are stored on timeLine only; this control keeps no copy, so reads
        /// always reflect timeLine's current value.
        /// </summary>
        public Color WeekDayBackgroundColor1 { get { return timeLine.WeekDayBackgroundColor1; } set { timeLine.WeekDayBackgroundColor1 = value; } }

        public Color WeekDayBackgroundColor2 { get { return timeLine.WeekDayBackgroundColor2; } set { timeLine.WeekDayBackgroundColor2 = value; } }

        public Color WeekEndDayBackgroundColor1 { get { return timeLine.WeekEndDayBackgroundColor1; } set { timeLine.WeekEndDayBackgroundColor1 = value; } }

        public Color WeekEndDayBackgroundColor2 { get { return timeLine.WeekEndDayBackgroundColor2; } set { timeLine.WeekEndDayBackgroundColor2 = value; } }

        public void SetBackColorWeekDay(int r, int g, int b, int iColorNumber)
        {
            if (1 == iColorNumber)
            {
                WeekDayBackgroundColor1 =  Color.FromArgb(r, g, b);
            }
            else
            {
                WeekDayBackgroundColor2 = Color.FromArgb(r, g, b);
            }
        }

        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // A set before InitializeComponent creates timeLine changes only this control's
                // own color.
                if ( timeLine != null )
                {                
                    timeLine.BackColor = value;
                }
                base.BackColor = value;                
            }
        }
        #endregion

        #region Background Intervals

        /// <summary>
        /// Read-only here; the designer sets the value on timeLine directly.
        /// </summary>
        public int TimeLineOffset { get { return timeLine.TimeLineOffset; } }

        /// <summary>
        /// Adds a background interval for the given range, painted with the given rgb-values
        /// </summary>
        public void AddBackgroundInterval(DateTime from, DateTime to, int r1, int g1, int b1, int r2, int g2, int b2, bool bBackground)
        {
            // Builds opaque colors from the two rgb triples and defers to the Color overload.
            // Out-of-range components throw from Color.FromArgb before timeLine is touched.
            AddBackgroundInterval(from, to, Color.FromArgb(r1, g1, b1), Color.FromArgb(r2, g2, b2), bBackground);
        }

        /// <summary>
        /// Adds a background interval for the given range, painted with the given colors
        /// </summary>
        public void AddBackgroundInterval(DateTime from, DateTime to, Color color1, Color color2, bool bBackground)
        {
            // Both ends are always finite points; this wrapper offers no infinite form of a
            // background interval.
            timeLine.AddBackgroundInterval(new DateTimePoint(from), new DateTimePoint(to), color1, color2, bBackground);
        }

        /// <summary>
        /// Clear all background intervals
        /// </summary>
        public void ClearBackgroundIntervals()
        {
            timeLine.ClearBackgroundIntervals();
        }


        public void SetPopUpMenuMarker(DateTime point)
        {
            // The marker is placed at a point built from the date. ClearPopUpMenuMarker takes no
            // date, so only one marker is addressed through this wrapper.
            timeLine.SetPopUpMenuMarker(new DateTimePoint(point));
        }

        public void ClearPopUpMenuMarker()
        {
            timeLine.ClearPopUpMenuMarker();
        }
        #endregion


        #region Interval Selection

        /// <summary>
        /// Unselect the current interval selection
        /// </summary>
        public void UnselectIntervalSelection()
        {
            timeLine.UnselectIntervalSelection();
        }

        public bool HasSelectedInterval { get { return timeLine.HasSelectedInterval; } }

        /// <summary>
        /// These selection getters read timeLine's ends with no HasSelectedInterval check, so what
        /// they return without a selection depends on timeLine.
        /// </summary>
        public bool IsSelectedIntervalLeftInfinite { get { return ((DateTimePoint)timeLine.SelectedIntervalLeft).IsInfinite; } }

        public bool IsSelectedIntervalRightInfinite { get { return ((DateTimePoint)timeLine.SelectedIntervalRight).IsInfinite; } }

        public DateTime SelectedIntervalLeft { get { return ((DateTimePoint)timeLine.SelectedIntervalLeft).DateTime; } }

        public DateTime SelectedIntervalRight { get { return ((DateTimePoint)timeLine.SelectedIntervalRight).DateTime; } }

        public bool IsLeftBounded { get { return timeLine.Interval.IsLeftBounded; } }

        /// <summary>
        /// LeftBound and RightBound cast the limits to DateTimePoint regardless of IsLeftBounded
        /// and IsRightBounded, so they are meaningful only together with those flags.
        /// </summary>
        public DateTime LeftBound { get { return ((DateTimePoint)timeLine.Interval.LeftLimit).DateTime; } }

        public bool IsRightBounded { get { return timeLine.Interval.IsRightBounded; } }

        public DateTime RightBound { get { return ((DateTimePoint)timeLine.Interval.RightLimit).DateTime; } }

        public bool CanZoomIn { get { return timeLine.CanZoomIn; } }

        public bool CanZoomOut { get { return timeLine.CanZoomOut; } }
        #endregion
        
        #region ToBeSorted?
        /// <summary>
        /// Set the new middle point of the time line, and keep the size of the interval
        /// </summary>
        public void CenterOn( DateTime pointCenter )
        {
            // Only the middle is passed; the width of the interval is kept by timeLine.
            timeLine.CenterOn( new DateTimePoint( pointCenter ) );
        }

        public void SelectUserMarkerAt( DateTime date, bool bValue )
        {
            timeLine.SelectUserMarkerAt( new DateTimePoint( date ), bValue );
        }

        public void ClearUserMarkers()
        {
            timeLine.ClearUserMarkers( );
        }

        public void SetUserMarker( DateTime date )
        {
            timeLine.SetUserMarker( new DateTimePoint( date ) );
        }

        public void ClearUserMarker( DateTime date )
        {
            timeLine.ClearUserMarker( new DateTimePoint( date ) );
        }

        #region Attributes
        public void AddProjectRevision( DateTime projectRevisionDate )
        {
            
            // Each call creates a fresh attribute from the shared type instance;
            // AddProjectRevisions does the same for a batch in one call.
            timeLine.AddAttribute( new DateTimePoint(projectRevisionDate), attributeTypeProjectRevision.CreateAttribute() );
        }

        public void AddProjectRevisions(IList<DateTime> projectRevisionDates)
        {
            AddMultipleAttributes(projectRevisionDates, attributeTypeProjectRevision);
        }

        /// <summary>
        /// Parses the string with DateTimeUtils.StringToDateTimes and adds the result through the
        /// same batched path as AddProjectRevisions.
        /// </summary>
        public void AddProjectRevisionsCom(string datesAsStrings)
        {
            this.AddProjectRevisions(DateTimeUtils.StringToDateTimes(datesAsStrings));
        }

        public void RemoveProjectRevisions(DateTime projectRevisionDate)
        {
            // Removes only attributes of this type at the point built from the exact date passed;
            // other attribute types at that date stay.
            timeLine.RemoveAttributes(new DateTimePoint(projectRevisionDate), attributeTypeProjectRevision);
        }

        public void AddRevision( DateTime revisionDate )
        {
            timeLine.AddAttribute( new DateTimePoint(revisionDate), attributeTypeRevision.CreateAttribute() );
        }

        public void AddRevisions(IList<DateTime> revisionDates)
        {
            AddMultipleAttributes(revisionDates, attributeTypeRevision);
        }

        public void AddRevisionsCom(string datesAsStrings)
        {
            this.AddRevisions(DateTimeUtils.StringToDateTimes(datesAsStrings));
        }

        public void RemoveRevisions(DateTime revisionDate)
        {
            timeLine.RemoveAttributes(new DateTimePoint(revisionDate), attributeTypeRevision);
        }

        public void RemoveRevisionsBetween(DateTime from, DateTime to, bool bIncludeFrom, bool bIncludeTo)
        {
            // The two flags decide whether revisions lying exactly at from or at to are removed
            // too. Project revisions are a separate type and are untouched.
            timeLine.RemoveAttributesBetween(new DateTimePoint(from), new DateTimePoint(to), attributeTypeRevision, bIncludeFrom, bIncludeTo);
        }

        public void AddStart( DateTime startDate )
        {
            timeLine.AddAttribute( new DateTimePoint(startDate), attributeTypeStart.CreateAttribute() );
        }

        public void RemoveStarts( DateTime startDate )
        {
            timeLine.RemoveAttributes( new DateTimePoint(startDate), attributeTypeStart );
        }

        public void AddFinish( DateTime finishDate )
        {
            timeLine.AddAttribute( new DateTimePoint(finishDate), attributeTypeFinish.CreateAttribute() );
        }

        public void RemoveFinishes( DateTime finishDate )
        {
            timeLine.RemoveAttributes( new DateTimePoint(finishDate), attributeTypeFinish );
        }

        public void AddDocument( DateTime documentDate )
        {
            timeLine.AddAttribute( new DateTimePoint(documentDate), attributeTypeDocument.CreateAttribute() );
        }

        public void RemoveDocuments( DateTime documentDate )
        {
            timeLine.RemoveAttributes( new DateTimePoint(documentDate), attributeTypeDocument );
        }

        #endregion

        #region Point or Interval Selection
        public void SelectDate(DateTime date)
        {

        }

        public void SelectInterval(DateTime dateFrom, DateTime dateTo, bool bInfiniteLeft, bool bInfiniteRight)
        {

            // An infinite flag replaces that end with an infinite point, false marking the left
            // side and true the right, and the matching date argument is then ignored. Both flags
            // true selects an interval unbounded on both sides.
            timeLine.SelectIntervalSelection(
                bInfiniteLeft ? (ITimeLinePoint)new DateTimeInfinitePoint(false) : (ITimeLinePoint)new DateTimePoint(dateFrom),
                bInfiniteRight ? (ITimeLinePoint)new DateTimeInfinitePoint(true) : (ITimeLinePoint)new DateTimePoint(dateTo));
        }

        public void SelectInterval(DateTime dateFrom, DateTime dateTo)
        {
            // Both ends are finite here, the same as the four-argument overload with both flags
            // false.
            timeLine.SelectIntervalSelection(new DateTimePoint(dateFrom), new DateTimePoint(dateTo));

        }
        #endregion

        #region Interval

        public void SetBounds(DateTime left, DateTime right, bool bInfiniteLeft, bool bInifiniteRight)
        {
            // Rejects both flags set, because fully infinite bounds go through SetInfiniteBounds,
            // which also supplies a reference point. With one flag set, that side becomes an
            // infinite point and its date is ignored; with neither set, both dates are used as
            // given.
            if (bInfiniteLeft)
            {
                if (bInifiniteRight)
                {
                    throw new ArgumentException("Use SetInfiniteBounds for infinite bounds");
                }
            }
            ITimeLinePoint leftLimit = new DateTimePoint(left),
                           rightLimit = new DateTimePoint(right);
            if (bInfiniteLeft)
            {
                leftLimit = new DateTimeInfinitePoint(false);
            }
            if (bInifiniteRight)
            {
                rightLimit = new DateTimeInfinitePoint(true);
            }

            timeLine.SetTimeLineBounds(leftLimit, rightLimit);
        }

        public DateTime MiddlePoint
        {
            get
            {
                // When both limits are finite, the middle is computed in ticks. For example,
                // limits 10 days apart give left plus 5 days, while a difference of 3 ticks gives
                // left plus 1 tick, because the division truncates. Otherwise the interval's
                // reference point is returned, which SetInfiniteBounds sets. TrappedKeyDown zooms
                // around this value.
                if (timeLine.Interval.IsBounded)
                {
                    DateTime left =((DateTimePoint)timeLine.Interval.LeftLimit).DateTime,
                             right = ((DateTimePoint)timeLine.Interval.RightLimit).DateTime;
                    TimeSpan diff = right - left;
                    diff = TimeSpan.FromTicks(diff.Ticks / 2);
                    return left + diff;
                }
                else
                {
                    return ((DateTimePoint)timeLine.Interval.ReferencePoint).DateTime;
                }
            }
        }

        public void SetInfiniteBounds(DateTime reference)
        {
            // Both limits are infinite, left marked false and right true. The reference date is
            // what MiddlePoint then returns for this unbounded interval.
            timeLine.SetTimeLineBoundsWithReferencePoint(new DateTimeInfinitePoint(false), new DateTimeInfinitePoint(true), new DateTimePoint(reference));            
        }


        /// <summary>
        /// Always returns true
        /// </summary>
        /// <returns>true</returns>
        public bool GetHasSelectedPoint()
        {
            return true;
        }
        /// <summary>
        /// Returns the current date and time
        /// </summary>
        /// <returns>a datetime</returns>
        public DateTime GetSelectedPoint()
        {
            return DateTime.Now;
        }

        /// <summary>
        /// Returns whether an interval is selected
        /// </summary>
        /// <returns>true or false</returns>
        public bool GetHasSelectedInterval()
        {
            // Each of these Get methods returns the property of the same name without any further
            // work.
            return HasSelectedInterval;
        }

        /// <summary>
        /// Returns true or false
        /// </summary>
        /// <returns>true or false</returns>
        public bool GetIsSelectedIntervalLeftInfinite()
        {
            return IsSelectedIntervalLeftInfinite;
        }

        /// <summary>
        /// Returns true or false
        /// </summary>
        /// <returns>true or false</returns>
        public bool GetIsSelectedIntervalRightInfinite()
        {
            return IsSelectedIntervalRightInfinite;
        }

        /// <summary>
        /// Returns the left value of the selected interval
        /// </summary>
        /// <returns>the left value of the selected interval</returns>
        public DateTime GetSelectedIntervalLeft()
        {
            return SelectedIntervalLeft;
        }

        /// <summary>
        /// Returns the right value of the selected interval
        /// </summary>
        /// <returns>the right value of the selected interval</returns>
        public DateTime GetSelectedIntervalRight()
        {
            return SelectedIntervalRight;
        }

        
        public bool GetIsLeftBounded()
        {
            return IsLeftBounded;
        }

        public DateTime GetLeftBound()
        {
            return LeftBound;
        }    
        
        public bool GetIsRightBounded()
        {
            return IsRightBounded;
        }

        public DateTime GetRightBound()
        {
            return RightBound;
        }

        #endregion

        #region Zoom

        public bool GetCanZoomIn()
        {
            return CanZoomIn;
        }

        public bool GetCanZoomOut()
        {
            return CanZoomOut;
        }

        public void ZoomIn(DateTime centerPoint)
        {
            // The given date becomes the zoom center. TrappedKeyDown checks CanZoomIn before
            // calling this, and ZoomOut is guarded the same way with CanZoomOut.
            timeLine.ZoomIn(new DateTimePoint(centerPoint));
        }

        public void ZoomOut(DateTime centerPoint)
        {
            timeLine.ZoomOut(new DateTimePoint(centerPoint));
        }

        public void FitZoomTo(DateTime left, DateTime right)
        {
            // The center is left plus half the tick difference, truncated. If right comes before
            // left, the difference is negative and the center still falls halfway between them.
            TimeSpan diff = new TimeSpan((right-left).Ticks/2);
            timeLine.FitZoomTo(new DateTimePoint(left), new DateTimePoint(right), new DateTimePoint(left+diff));
        }

        public void InfiniteSelectionIntervalFrom(DateTime from)
        {
            timeLine.InfiniteSelectionIntervalFrom(new DateTimePoint(from));
        }

        public void InfiniteSelectionIntervalTo(DateTime to)
        {
            timeLine.InfiniteSelectionIntervalTo(new DateTimePoint(to));
        }

        #endregion

        #region Various project/timestamp specific methods
        public IList<DateTime> DocumentsBetween(DateTime from, DateTime to)
        {
            // Whether dates exactly at from or at to are included is decided by
            // AttributedDatesBetween; this only converts the points it returns.
            return ToDateTimes(timeLine.AttributedDatesBetween(attributeTypeDocument, new DateTimePoint(from), new DateTimePoint(to)));
        }

        public string DocumentsBetweenCom(DateTime from, DateTime to)
        {
            return DateTimesToString(this.DocumentsBetween(from, to));
        }

        public IList<DateTime> RevisionsBetween(DateTime from, DateTime to)
        {
            // Merges plain revision dates with project revision dates. The first list is added
            // whole, and each project revision is added only if that exact date is not already
            // present, so a date holding both kinds appears once. The sort at the end is ascending
            // by DateTime.
            List<DateTime> total = new List<DateTime>();
            total.AddRange(ToDateTimes(timeLine.AttributedDatesBetween(attributeTypeRevision, new DateTimePoint(from), new DateTimePoint(to))));
            IList<DateTime> projectRevisions = ToDateTimes(timeLine.AttributedDatesBetween(attributeTypeProjectRevision, new DateTimePoint(from), new DateTimePoint(to)));
            foreach (DateTime projectR in projectRevisions)
            {
                if (!total.Contains(projectR))
                {
                    total.Add(projectR);
                }
            }
            total.Sort();
            return total;
        }

        public string RevisionsBetweenCom(DateTime from, DateTime to)
        {
            return DateTimesToString(this.RevisionsBetween(from, to));
        }

        public int DocumentsCountOn(DateTime date)
        {
            // Counts attributes of one type at the point for this exact date; the three counters
            // differ only in the type instance they pass.
            return timeLine.AttributesCount(attributeTypeDocument, new DateTimePoint(date));
        }

        public int RevisionsCountOn(DateTime date)
        {
            return timeLine.AttributesCount(attributeTypeRevision, new DateTimePoint(date));
        }

        public int ProjectRevisionsCountOn(DateTime date)
        {
            return timeLine.AttributesCount(attributeTypeProjectRevision, new DateTimePoint(date));
        }

        /// <summary>
        /// Returns the date times of the revisions in the selcted interval. There can be no more revisions than the maximum count. If the number of revisions exceeds
        /// the max count the result will be a uniform scatter of the available revisions
        /// </summary>
        /// <param name="iMaxRevisionCount">the cutoff count</param>
        /// <returns>a string representation of revisions</returns>
        public string GetRevisionsInSelectedIntervalCom(int iMaxRevisionCount)
        {
            return DateTimesToString(GetRevisionsInSelectedInterval(iMaxRevisionCount));
        }

        /// <summary>
        /// Returns the date times of the revisions in the selcted interval. There can be no more revisions than the maximum count. If the number of revisions exceeds
        /// the max count the result will be a uniform scatter of the available revisions
        /// </summary>
        /// <param name="iMaxRevisionCount">the cutoff count</param>
        /// <returns>list of revision dates</returns>
        public IList<DateTime> GetRevisionsInSelectedInterval(int iMaxRevisionCount)
        {
            // The selected ends are read without a HasSelectedInterval check. When there are at
            // most iMaxRevisionCount revisions, all of them are returned, sorted.
            List<DateTime> revisions = new List<DateTime>(RevisionsBetween(this.SelectedIntervalLeft, this.SelectedIntervalRight));
            if (revisions.Count > iMaxRevisionCount)
            {
                // Otherwise iMaxRevisionCount evenly spaced target dates are built across the
                // selection, and each target is matched to its nearest remaining revision.
                IList<DateTime> preferedDates = GetDatesBetween(this.SelectedIntervalLeft, this.SelectedIntervalRight, iMaxRevisionCount);
                Dictionary<DateTime, DateTime> chosenRevisions = new Dictionary<DateTime, DateTime>();
                // foreach preferred date, find its closest revision:
                foreach (DateTime prefDate in preferedDates)
                {
                    // DateTime.MinValue is the starting candidate. It is farther from any target
                    // than any revision inside the selection, so the first revision checked
                    // replaces it.
                    chosenRevisions[prefDate] = DateTime.MinValue;
                    // Because there are more revisions than targets, each target still finds a
                    // revision after earlier choices have been removed from the list.
                    foreach (DateTime revision in revisions)
                    {
                        TimeSpan chosenDiff = prefDate.Subtract(chosenRevisions[prefDate]),
                                 thisDiff = prefDate.Subtract(revision);
                        long chosenTicks = chosenDiff.Ticks, thisTicks = thisDiff.Ticks;
                        // Strict less-than keeps the earlier revision on a tie, since revisions
                        // come in ascending order. For example, a target at noon with revisions at
                        // 11:00 and 13:00 picks 11:00.
                        if (Math.Abs(thisTicks) < Math.Abs(chosenTicks))
                        {
                            chosenRevisions[prefDate] = revision;
                        }
                    }
                    // make sure we choose each date only once
                    revisions.Remove(chosenRevisions[prefDate]);
                }
                // Keys are the targets, so equal targets, as when the selection starts and ends at
                // the same moment, overwrite one another and fewer dates come back. Dictionary
                // order is not guaranteed, which is why the sort below runs in both branches.
                revisions = new List<DateTime>(chosenRevisions.Values);
            }
            // Sorts ascending by DateTime.CompareTo.
            revisions.Sort(delegate(DateTime dt1, DateTime dt2) { return dt1.CompareTo(dt2); });
            return revisions;
        }

        /// <summary>
        /// Get a list of dates with the given length, uniformly distributed between the left bound and right bound of the interval
        /// </summary>
        /// <param name="iDatesCount"></param>
        /// <returns>returns a string with the complete list of dates. Dates are seperated by "#", and the complete is terminated by ";"</returns>
        public string GetUniformDistributionOfDatesInIntervalCom(int iDatesCount)
        {
            return DateTimesToString(GetUniformDistributionOfDatesInInterval(iDatesCount));  
        }

        /// <summary>
        /// Get a list of dates with the given length, uniformly distributed between the left bound and right bound of the interval
        /// </summary>
        /// <param name="iDatesCount"></param>
        /// <returns>returns a List with the complete list of dates.</returns>
        public IList<DateTime> GetUniformDistributionOfDatesInInterval(int iDatesCount)
        {
            return GetDatesBetween(this.SelectedIntervalLeft, this.SelectedIntervalRight, iDatesCount);
        }

        private IList<DateTime> GetDatesBetween(DateTime from, DateTime to, int numberOfDates)
        {
            // Returns numberOfDates dates: none for 0 or less, just from for 1, and otherwise
            // from, evenly spaced points, then to exactly. A negative count throws from the List
            // capacity argument before the checks run.
            IList<DateTime> uniform = new List<DateTime>(numberOfDates);
            if (numberOfDates < 2)
            {
                if (numberOfDates == 1)
                {
                    uniform.Add(from);
                }
                return uniform;
            }
            uniform.Add(from);
            TimeSpan span = to.Subtract(from);
            long ticks = span.Ticks;
            // The step is the tick span divided by the number of gaps, truncated, so any remainder
            // lands in the last gap. For example, 4 dates over 30 hours give from, from plus 10h,
            // from plus 20h and to.
            long interval = ticks / (numberOfDates - 1);
            for (int i = 1; i <= numberOfDates - 2; i++)
            {
                // new DateTime(ticks) gives an Unspecified kind whatever the kind of from. When to
                // lies before from, the step is negative and the points descend.
                DateTime newLine = new DateTime(from.Ticks + interval * i);
                uniform.Add(newLine);
            }
            uniform.Add(to);
            return uniform;
        }
        #endregion

        /// <summary>
        /// Set the language to be used for titles of attributtypes in the .NET version.
        /// </summary>
        /// <param name="lang"></param>
        public void SetLanguage(int lang)
        {
            LanguageManager.SetLanguage(lang);
            // Invalidate(true) repaints child controls as well, so timeLine redraws after the
            // language switch.
            this.Invalidate(true);
        }
        #endregion
        #endregion
        #region Private methods

        private void button1_Click(object sender, EventArgs e)
        {
            // Raises a test COM event with fixed arguments; the three button handlers differ only
            // in the event they raise and its payload.
            if (OnTest1Com != null) OnTest1Com(true);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            if (OnTest2Com != null) OnTest2Com(true, false);
        }

        private void button3_Click(object sender, EventArgs e)
        {
            if (OnTest3Com != null) OnTest3Com(true, DateTime.Now);
        }
        private void timeLine_KeyDown(object sender, KeyEventArgs e)
        {
            
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Mirrors the Win32 MSG layout field by field for PeekMessage; Sequential layout keeps the
        /// fields in declared order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct MSG
        {
            public IntPtr hwnd;
            public int message;
            public IntPtr wParam;
            public IntPtr lParam;
            public int time;
            public int pt_x;
            public int pt_y;
        }

        /// <summary>
        /// Passing 1 as the last argument removes each matched message from the queue instead of
        /// only looking at it.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool PeekMessage([In, Out] ref MSG msg, HandleRef hwnd, int msgMin, int msgMax, int remove);

        /// <summary>
        /// Runs for key messages routed through this control before its children handle them. The
        /// three excluded codes are the same ones purged below, so they never reach TrappedKeyDown.
        /// Every other message gets a KeyEventArgs built from WParam combined with the current
        /// ModifierKeys.
        /// </summary>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            KeyEventArgs ke = null;
            if (( m.Msg != 0x0102 ) && ( m.Msg != 0x0106 ) && ( m.Msg != 0x0286 ))
            {
                // WParam is converted to long before int, so the conversion also works when
                // pointers are 64-bit.
                ke = new KeyEventArgs(((Keys)(int)(long)m.WParam) | ModifierKeys);
                // Only these two codes reach TrappedKeyDown. Any other message keeps Handled and
                // SuppressKeyPress false and falls through to base.
                switch (m.Msg)
                {
                    case 0x0100:
                    case 0x0104:
                        this.TrappedKeyDown(ke);
                        break;
                }
                
                // When a key-down is suppressed, queued messages of the three excluded codes are
                // drained, so none of them follow that key press.
                if (ke.SuppressKeyPress)
                {
                    RemovePendingMessages(0x0102, 0x0102);
                    RemovePendingMessages(0x0106, 0x0106);
                    RemovePendingMessages(0x0286, 0x0286);
                }

                // A handled key returns true and skips base processing; an unhandled key continues
                // normally.
                if (ke.Handled)
                {
                    return ke.Handled;
                }
                
                
            }
            return base.ProcessKeyPreview(ref m);
        }

        private void RemovePendingMessages(int msgMin, int msgMax)
        {
            // Reading Handle on a disposed control throws ObjectDisposedException, so the method
            // returns first.
            if (IsDisposed)
            {
                return;
            }
            // PeekMessage is a Win32 call; elsewhere (Mono) there is no such queue to clear.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return;
            }
            MSG msg = new MSG();
            IntPtr wnd = this.Handle;
            // Loops until PeekMessage finds no more messages in the range for this window. The
            // body is empty because the removal happens inside the call.
            while (PeekMessage(ref msg, new HandleRef(this, wnd), msgMin, msgMax, 1))
            {
                
            }
        }

        private void TrappedKeyDown(KeyEventArgs e)
        {
            // Ctrl with Add or Subtract zooms in or out around MiddlePoint. The key is marked
            // handled and suppressed even when CanZoomIn or CanZoomOut is false, so at a zoom
            // limit it is consumed without effect. Any other key is left untouched.
            bool bStopProcessing = false;
            if ((e.Modifiers & Keys.Control) == Keys.Control)
            {
                // We zoom in and out on Add and Substract
                if (e.KeyCode == Keys.Add)
                {
                    if (this.CanZoomIn)
                    {
                        this.ZoomIn(MiddlePoint);
                    }
                    bStopProcessing = true;
                }
                else if (e.KeyCode == Keys.Subtract)
                {
                    if (this.CanZoomOut)
                    {
                        this.ZoomOut(MiddlePoint);
                    }
                    bStopProcessing = true;
                }
            }
            if (bStopProcessing)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }
        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns imageList. Base disposal then handles
            // the child controls, including timeLine.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls. imageList is loaded from the resource stream, and its 13
        /// images are the ones the constructor indexes. The three test buttons are created hidden,
        /// and timeLine fills the control with each of its nine handled events wired to this class.
        /// The DefaultLayoutManager set here is later replaced by the constructor, and layout is
        /// resumed without forcing a pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DateTimeLine));
            DefaultLayoutManager defaultLayoutManager1 = new DefaultLayoutManager();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.timeLine = new TimeLine();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.FromArgb(255, 0, 128);
            this.imageList.Images.SetKeyName(0, "1.bmp");
            this.imageList.Images.SetKeyName(1, "3.bmp");
            this.imageList.Images.SetKeyName(2, "2.bmp");
            this.imageList.Images.SetKeyName(3, "4.bmp");
            this.imageList.Images.SetKeyName(4, "6.bmp");
            this.imageList.Images.SetKeyName(5, "5.bmp");
            this.imageList.Images.SetKeyName(6, "7.bmp");
            this.imageList.Images.SetKeyName(7, "8.bmp");
            this.imageList.Images.SetKeyName(8, "9.bmp");
            this.imageList.Images.SetKeyName(9, "10.bmp");
            this.imageList.Images.SetKeyName(10, "11.bmp");
            this.imageList.Images.SetKeyName(11, "12.bmp");
            this.imageList.Images.SetKeyName(12, "4.bmp");
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(92, 0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(48, 22);
            this.button1.TabIndex = 1;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(146, 3);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(48, 20);
            this.button2.TabIndex = 2;
            this.button2.Text = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Visible = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(200, 3);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(48, 22);
            this.button3.TabIndex = 3;
            this.button3.Text = "button3";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Visible = false;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // timeLine
            // 
            this.timeLine.BackColor = System.Drawing.Color.White;
            this.timeLine.ColorTimeLine = System.Drawing.Color.Snow;
            this.timeLine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.timeLine.LayouterManager = defaultLayoutManager1;
            this.timeLine.Location = new System.Drawing.Point(0, 0);
            this.timeLine.Name = "timeLine";
            this.timeLine.Size = new System.Drawing.Size(515, 147);
            this.timeLine.TabIndex = 0;
            this.timeLine.TimeLineOffset = 0;
            this.timeLine.WeekDayBackgroundColor1 = System.Drawing.Color.FromArgb(164, 185, 206);
            this.timeLine.WeekDayBackgroundColor2 = System.Drawing.Color.FromArgb(194, 218, 242);
            this.timeLine.WeekEndDayBackgroundColor1 = System.Drawing.Color.FromArgb(195, 200, 206);
            this.timeLine.WeekEndDayBackgroundColor2 = System.Drawing.Color.FromArgb(230, 236, 242);
            this.timeLine.TimeLineDoubleClick += new System.EventHandler<Selledor.Utils.Events.ItemEventArgs<ITimeLinePoint>>(this.timeLine_TimeLineDoubleClick);
            this.timeLine.AttributeIconDoubleClick += new AttributeIconEventHandler(this.timeLine_AttributeIconDoubleClick);
            this.timeLine.TimePointUserMarkerClick += new TimeLinePointsEventHandler(this.timeLine_TimePointUserMarkerClick);
            this.timeLine.SelectionChanged += new TimeLineSelectionChangedEventHandler(this.timeLine_SelectionChanged);
            this.timeLine.KeyDown += new System.Windows.Forms.KeyEventHandler(this.timeLine_KeyDown);
            this.timeLine.TimePointClick += new TimeLinePointsEventHandler(this.timeLine_TimePointClick);
            this.timeLine.IntervalChanged += new TimeLineIntervalChangedEventHandler(this.timeLine_IntervalChanged);
            this.timeLine.AttributeIconMouseDown += new AttributeIconMouseEventHandler(this.timeLine_AttributeIconMouseDown);
            this.timeLine.TimeLineMouseDown += new System.EventHandler<Selledor.Baseline.GUI.Common.Events.ItemMouseEventArgs<ITimeLinePoint>>(this.timeLine_TimeLineMouseDown);
            // 
            // DateTimeLine
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.timeLine);
            this.Name = "DateTimeLine";
            this.Size = new System.Drawing.Size(515, 147);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

/*
 * Draws a chart frame on a host graphic control: background, border, region markers, tick marks,
 * axis labels and dotted grid lines. It also inserts time-view items into a context menu and keeps
 * their check marks in step. Setting Extents, ValueCount, FirstValue, LastValue and the vertical
 * frequencies updates the shared ValueScreenConversor, and CalculateSeparators turns the current
 * separators into label/pixel pairs that DrawControl paints during the host's PrePaint event.
 * CurrentMode, TimeInputMode and CurrentTimeMode decide which horizontal separator and value
 * handler are built. Control and ContextualMenuControl must be assigned before time modes are
 * switched, because measuring, Graphics creation, cross-thread checks and menu check marks all go
 * through them.
 */
using System;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using SelleDor.Baseline.GUI.Common;
using Selledor.Baseline.GUI.Common.Properties;
using Selledor.Baseline.GUI.Common.Separators;
using Selledor.Baseline.GUI.Common.Ruler;
using Selledor.Utils;
using Selledor.Utils.Time;

using Selledor.Baseline.GUI.Common.ValueHandlers;

using System.Windows.Forms;
namespace Selledor.Baseline.GUI.Common
{
	public class RulerComponent : System.ComponentModel.Component
	{
        #region Context Menus

        /// <summary>
        /// Builds a new set of three time-view items and one separator on every call and overwrites
        /// the fields. Later insert, remove and check calls therefore act only on the newest set.
        /// Each Click handler only assigns CurrentTimeMode.
        /// </summary>
        private void InitializeMenuItems()
        {
            this.workingDaysMenuItem = new ToolStripMenuItem();
            this.durationMenuItem = new ToolStripMenuItem();
            this.completionDateMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator = new ToolStripSeparator();

            //
            // workingDaysMenuItem
            //
            this.workingDaysMenuItem.Name = "workingDaysMenuItem";
            this.workingDaysMenuItem.Size = new System.Drawing.Size(164, 22);
            this.workingDaysMenuItem.Text = Resources.mnuWorkingDays;
            this.workingDaysMenuItem.Click += new System.EventHandler(this.workingDaysMenuItem_Click);

            //
            // durationMenuItem
            //
            this.durationMenuItem.Image = global::Selledor.Baseline.GUI.Common.Properties.Resources.Clock16;
            // With no image scaling the 16-pixel icon is drawn at its own size, and white pixels
            // in it are treated as transparent.
            this.durationMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.durationMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.durationMenuItem.Name = "durationMenuItem";
            this.durationMenuItem.Size = new System.Drawing.Size(164, 22);
            this.durationMenuItem.Text = Resources.mnuDuration;
            this.durationMenuItem.Click += new System.EventHandler(this.durationMenuItem_Click);

            //
            // completionDateMenuItem
            //
            this.completionDateMenuItem.Image = global::Selledor.Baseline.GUI.Common.Properties.Resources.Calendar16;
            this.completionDateMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.completionDateMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.completionDateMenuItem.Name = "completionDateMenuItem";
            this.completionDateMenuItem.Size = new System.Drawing.Size(164, 22);
            this.completionDateMenuItem.Text = Resources.mnuCompletionDays;
            this.completionDateMenuItem.Click += new System.EventHandler(this.completionDateMenuItem_Click);

            //
            // toolStripSeparator
            //
            this.toolStripSeparator.Name = "toolStripSeparator";
            this.toolStripSeparator.Size = new System.Drawing.Size(176, 6);
        }

        /// <summary>
        /// Each item goes through MenuItemCheck. Items that are already unchecked are skipped, and
        /// off the UI thread the change is queued with BeginInvoke instead of being applied at
        /// once.
        /// </summary>
        private void UncheckAll()
        {
            MenuItemCheck(this.durationMenuItem, false);
            MenuItemCheck(this.completionDateMenuItem, false);
            MenuItemCheck(this.workingDaysMenuItem, false);
        }

        #region Events

        /// <summary>
        /// The three handlers only set CurrentTimeMode. The setter then rebuilds the separator,
        /// repaints, raises TimeModeChange and moves the check mark, so a click needs no other work
        /// here.
        /// </summary>
        private void workingDaysMenuItem_Click(object sender, EventArgs e)
        {
            CurrentTimeMode = TimeMode.WorkingDays;
        }

        private void durationMenuItem_Click(object sender, EventArgs e)
        {   
            CurrentTimeMode = TimeMode.Duration;
        }

        private void completionDateMenuItem_Click(object sender, EventArgs e)
        {
            // The completion-date item maps to TimeMode.Finalization, which is the name the rest
            // of this class uses for that view.
            CurrentTimeMode = TimeMode.Finalization;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Assigning a menu, even the same one again, recreates the items and then places them
        /// according to the current mode. Assigning null still creates the items, but
        /// UpdateContextualMenu leaves the menu alone.
        /// </summary>
        public ContextMenuStrip ContextualMenuControl
        {
            get
            {
                return _contextualMenuControl;
            }
            set
            {
                _contextualMenuControl = value;
                InitializeMenuItems();
                UpdateContextualMenu();
            }
        }
        ToolStripMenuItem workingDaysMenuItem;
        ToolStripMenuItem durationMenuItem;
        ToolStripMenuItem completionDateMenuItem;
        ToolStripSeparator toolStripSeparator;

        /// <summary>
        /// The Contains check makes removal a no-op for an item that is not in the collection, for
        /// example on the first UpdateContextualMenu call.
        /// </summary>
        private void ContextualMenuItemRemoveInternal(ToolStripItemCollection items, ToolStripItem item)
        {
            if (items.Contains(item))
            {
                items.Remove(item);
            }
        }

        /// <summary>
        /// When the caller is not on the thread that owns the menu, the removal is posted with
        /// BeginInvoke and completes after this method returns. Otherwise it runs immediately.
        /// </summary>
        private void ContextualMenuItemRemove(ToolStripItemCollection items, ToolStripItem item)
        {
            if (_contextualMenuControl.InvokeRequired)
            {
                _contextualMenuControl.BeginInvoke(new ContextualMenuItemRemoveCallBack(ContextualMenuItemRemoveInternal), items, item);
            }
            else
            {
                ContextualMenuItemRemoveInternal(items, item);
            }
        }

        /// <summary>
        /// Matches ContextualMenuItemRemoveInternal so BeginInvoke can pass the collection and the
        /// item as arguments.
        /// </summary>
        private delegate void ContextualMenuItemRemoveCallBack(ToolStripItemCollection items, ToolStripItem item);

        private void ContextualMenuItemInsertInternal(ToolStripItemCollection items, ToolStripItem item, int pos)
        {
            items.Insert(pos, item);
        }

        /// <summary>
        /// Uses the same thread marshalling as ContextualMenuItemRemove. A posted insert runs after
        /// any removals posted earlier from the same thread.
        /// </summary>
        private void ContextualMenuItemInsert(ToolStripItemCollection items, ToolStripItem item, int pos)
        {
            if (_contextualMenuControl.InvokeRequired)
            {
                _contextualMenuControl.BeginInvoke(new ContextualMenuItemInsertCallBack(ContextualMenuItemInsertInternal), items, item, pos);
            }
            else
            {
                ContextualMenuItemInsertInternal(items, item, pos);
            }
        }
        private delegate void ContextualMenuItemInsertCallBack(ToolStripItemCollection items, ToolStripItem item, int pos);


        /// <summary>
        /// Reapplies the resource texts to the three items, for example after the UI culture
        /// changes. The items exist only after ContextualMenuControl has been set.
        /// </summary>
        public void UpdateStrings()
        {
            durationMenuItem.Text = Resources.mnuDuration;
            workingDaysMenuItem.Text = Resources.mnuWorkingDays;
            completionDateMenuItem.Text = Resources.mnuCompletionDays;
        }

        /// <summary>
        /// Removes all four time-view entries, then reinserts them only in Time risk mode, right
        /// after the first separator in the menu, or at the top if there is none. The menu
        /// therefore never holds duplicates. Example: the menu is [A, sep, B], a calendar is used
        /// and input is Date. The insertion index is 2, working days, duration and completion go to
        /// 2, 3 and 4, the own separator goes to 5, and the result is [A, sep, WD, Dur, Comp, sep2,
        /// B].
        /// </summary>
        private void UpdateContextualMenu()
        {
            if(_contextualMenuControl != null)
            {
                ToolStripItemCollection items = _contextualMenuControl.Items;
                ContextualMenuItemRemove(items, completionDateMenuItem);
                ContextualMenuItemRemove(items, durationMenuItem);
                ContextualMenuItemRemove(items, workingDaysMenuItem);
                ContextualMenuItemRemove(items, toolStripSeparator);
                if (_currentMode == GenericBaselineResultControl.TypeOfRisk.Time)
                {
                    int index = 0;
                    int insertionIndex = 0;

                    // Only the first separator counts. Later separators do not move the insertion
                    // point.
                    for (int i = 0; i < items.Count; i++)
                    {
                        if (items[i] is ToolStripSeparator)
                        {
                            insertionIndex = i + 1;
                            break;
                        }
                    }
                    index = 0;
                    // With a calendar, Date input shows all three views and other inputs show
                    // duration and completion. Without a calendar, Date input shows only working
                    // days and other inputs show duration and completion.
                    if (_useCalendar)
                    {
                        if (_timeInputMode == GenericBaselineResultControl.TimeInputType.Date)
                        {
                            ContextualMenuItemInsert(items, workingDaysMenuItem, insertionIndex + index++);
                        }
                        ContextualMenuItemInsert(items, durationMenuItem, insertionIndex + index++);
                        ContextualMenuItemInsert(items, completionDateMenuItem, insertionIndex + index++);
                    }
                    else
                    {
                        if (_timeInputMode == GenericBaselineResultControl.TimeInputType.Date)
                        {
                            ContextualMenuItemInsert(items, workingDaysMenuItem, insertionIndex + index++);
                        }
                        else
                        {
                            ContextualMenuItemInsert(items, durationMenuItem, insertionIndex + index++);
                            ContextualMenuItemInsert(items, completionDateMenuItem, insertionIndex + index++);
                        }
                    }

                    // The own separator always follows the inserted items, which keeps them apart
                    // from the entries that were after the first separator.
                    ContextualMenuItemInsert(items, toolStripSeparator, insertionIndex + index++);
                }
            }
        }

        /// <summary>
        /// Target of the BeginInvoke in MenuItemCheck. It runs on the UI thread.
        /// </summary>
        private void MenuItemCheckInternal(ToolStripMenuItem item, bool value)
        {
            item.Checked = value;
        }

        /// <summary>
        /// Reads Checked on the calling thread and does nothing when the value already matches. The
        /// thread test uses the host graphic control, not the menu, so Control must be set before
        /// any item is checked.
        /// </summary>
        private void MenuItemCheck(ToolStripMenuItem item, bool value)
        {
            if (item.Checked != value)
            {
                if (_control.InvokeRequired)
                {
                    _control.BeginInvoke(new MenuItemCheckCallBack(MenuItemCheckInternal), item, value);
                }
                else
                {
                    item.Checked = value;
                }
            }
        }

        private delegate void MenuItemCheckCallBack(ToolStripMenuItem item, bool value);
        #endregion

        #endregion

        #region Private Fields's
        /// <summary>
        /// Risk type of the chart. None turns off CalculateSeparators, and only Time shows the
        /// time-view menu items and a date-aware horizontal axis.
        /// </summary>
        GenericBaselineResultControl.TypeOfRisk _currentMode = GenericBaselineResultControl.TypeOfRisk.None;
        TimeMode _currentTimeMode = TimeMode.None;
        /// <summary>
        /// Time view remembered when CurrentMode leaves Time and restored when it returns. None
        /// means Time mode has never been left.
        /// </summary>
        TimeMode _lastTimeMode = TimeMode.None;
        GenericBaselineResultControl.TimeInputType _timeInputMode = GenericBaselineResultControl.TimeInputType.None;
        /// <summary>
        /// Offsets from the Extents edges to the plot area. UpdateInternalPadding recomputes them
        /// from tick length, label size and the box margin.
        /// </summary>
        Padding _internalPadding = new Padding();
        /// <summary>
        /// Margin on each side between the plot area (InternalRectangle) and the drawn box
        /// (GlobalRectangle), 20 pixels by default.
        /// </summary>
        Padding _distanceBetweenGeneralBoxAndDrawing = new Padding(20);
        /// <summary>
        /// Maps values to pixels. It is shared with the separators and handed to every region
        /// marker before that marker draws.
        /// </summary>
        Ruler.ValueScreenConversor _conversor;
        /// <summary>
        /// Tick length in pixels. It feeds the left and bottom padding and the label offsets.
        /// </summary>
        int _lilLineSize = 10;
        bool _drawHorizontalBackgroundLines = true;
        bool _drawVerticalBackgroundLines = true;
        bool _drawTopBoundingLine = true;
        bool _drawRightBoundingLine = true;
        /// <summary>
        /// Overwritten whenever UpdateSeparatorAndValueHandlers rebuilds the horizontal axis.
        /// </summary>
        bool _drawFirstAndLast = true;
        bool _drawVerticalLilLines = true;
        bool _drawVerticalValues = true;
        bool _drawHorizontalLilLines = true;
        bool _drawHorizontalValues = true;
        bool _visible = true;
        bool _useCalendar = true;
        #endregion

        #region Colors
        Color _backColor = Color.White;
        Color _gridColor = Color.LightGray;
        Color _axisColor = Color.Black;
        #endregion

        #region Fonts
        /// <summary>
        /// Used for every label and for the text measurement that sizes the padding.
        /// </summary>
        Font _textFont = new Font("Arial", 8);

        #endregion
        
        #region Limits

        bool _drawVerticalZero = true;
        double _maxVerticalFrequency;
        double _minVerticalFrequency;
        bool _drawHorizontalZero = false;



        /// <summary>
        /// Markers drawn in list order on top of the background and beneath the border path.
        /// </summary>
        List<Ruler.RegionMarker> _regions = new List<Ruler.RegionMarker>();

        #endregion

        #region Public Properties

        /// <summary>
        /// Need to be there only due to comptabilities sake.
        /// </summary>
        internal Ruler.ValueScreenConversor Conversor
        {
            get
            {
                return _conversor;
            }
        }

        /// <summary>
        /// Only reshapes the context menu. The current time view and the separator are left
        /// unchanged.
        /// </summary>
        public bool UseCalendar
        {
            get
            {
                return _useCalendar;
            }
            set
            {
                _useCalendar = value;
                UpdateContextualMenu();
            }
        }

        /// <summary>
        /// The setter does not compare with the old value, so assigning the same mode rebuilds
        /// everything again. The field is stored first, so if UpdateSeparatorAndValueHandlers
        /// throws (WorkingDays with Duration input), the field already holds the rejected mode.
        /// TimeModeChange is raised after the rebuild, so listeners receive the new value handler.
        /// </summary>
        public TimeMode CurrentTimeMode
        {

            get
            {
                return _currentTimeMode;
            }
            set
            {
                _currentTimeMode = value;
                UpdateSeparatorAndValueHandlers(_currentTimeMode, _timeInputMode);
                InvokeMethods.ForceInvalidate(_control);
                OnTimeModeChange();
                UpdateTimeMenuItem();
               
            }
        }

        // Property to facilitate geomety calculations, represent the inside rectangle, with only the
        // addition of padding
        private Padding InternalPadding
        {
            get
            {
                return this._internalPadding;
            }
            set
            {
                _internalPadding = value;

            }
        }

        /* Returns the inside region as a rectangle */
        public Rectangle InternalRectangle
        {
            // Plot area inside the padding. Its width comes from InternalWidth and its height can
            // be zero or negative for small extents, which is why callers check Width and Height
            // before using it.
            get
            {
                Padding padding = InternalPadding;
                return new Rectangle(padding.Left, InternalPadding.Top, InternalWidth, InternalHeight);
            }
        }

        /* returns the entire control size.*/
        public Rectangle GlobalRectangle
        {
            // The plot area grown by the box margin on every side. Example: plot (60, 30, 416,
            // 200) with a margin of 20 all round gives (40, 10, 456, 240).
            get
            {
                Padding padding = InternalPadding;
                return new Rectangle(padding.Left - _distanceBetweenGeneralBoxAndDrawing.Left,
                    InternalPadding.Top - _distanceBetweenGeneralBoxAndDrawing.Top, InternalWidth + _distanceBetweenGeneralBoxAndDrawing.Horizontal
                    , InternalHeight + _distanceBetweenGeneralBoxAndDrawing.Vertical);
            }

        }

        /* Calculates the inside rectangle width. */
        private int InternalWidth
        {
            // Rounds the usable width down to a multiple of the value count so each value gets a
            // whole number of pixels. Example: width 500, horizontal padding 80 and 8 values gives
            // 420 / 8 = 52 and a width of 416. With no values it returns 1, not 0.
            get
            {
                if (_valueCount > 0)
                {
                    int width = (_extents.Width - this._internalPadding.Horizontal) / _valueCount;
                    return width * _valueCount;
                }
                else
                    return 1;
            }

        }

        /* Calculates the inside rectangle Height*/
        private int InternalHeight
        {
            get
            {
                return _extents.Height - this.InternalPadding.Vertical;

            }
        }
        /// <summary>
        /// Acts only in Time risk mode. It checks the item for the current view after clearing the
        /// others and skips the work when that item is already checked. Views without an item, such
        /// as None, leave the checks unchanged. It reads the menu item fields directly, so the menu
        /// must already exist.
        /// </summary>
        private void UpdateTimeMenuItem()
        {
            if (_currentMode == GenericBaselineResultControl.TypeOfRisk.Time)
            {
                switch (_currentTimeMode)
                {
                    case TimeMode.Duration:
                        if (!durationMenuItem.Checked)
                        {
                            UncheckAll();
                            this.MenuItemCheck(durationMenuItem, true);
                        }
                        break;
                    case TimeMode.Finalization:
                        if (!completionDateMenuItem.Checked)
                        {
                            UncheckAll();
                            this.MenuItemCheck(this.completionDateMenuItem, true);
                        }
                        break;
                    case TimeMode.WorkingDays:
                        if (!workingDaysMenuItem.Checked)
                        {
                            UncheckAll();
                            this.MenuItemCheck(this.workingDaysMenuItem, true);
                        }
                        break;
                }
            }
        }
        /* Localize and set current separators based on vertical and horizontal */
        private void UpdateSeparatorAndValueHandlers(TimeMode timeMode, GenericBaselineResultControl.TimeInputType timeInput)
        {
            UpdateTimeMenuItem();
            if (timeInput == GenericBaselineResultControl.TimeInputType.Date)
            {
                _horizontalSeparator = new DigitSeparator(Conversor, false);
                if (this._currentMode == GenericBaselineResultControl.TypeOfRisk.Time)
                {
                    NumberAndDateValueHandler numberAndDateValueHandler = new NumberAndDateValueHandler(this._workingCalendar);
                    numberAndDateValueHandler.Mode = timeMode;
                    numberAndDateValueHandler.BaseDate = _baseDate;
                    _horizontalSeparator.ValueHandler = numberAndDateValueHandler;

                }
                else
                {
                    _horizontalSeparator.ValueHandler = new NumberValueHandler();
                }
                OnValueHandlerChange();
                _drawFirstAndLast = (timeMode == TimeMode.WorkingDays);


            }
            else if (timeInput == GenericBaselineResultControl.TimeInputType.Duration)
            {
                //there must be only one horizontal separator... let's work it
                _drawFirstAndLast = (_currentMode != GenericBaselineResultControl.TypeOfRisk.None
                    && _currentMode != GenericBaselineResultControl.TypeOfRisk.Cashflow);
                switch (timeMode)
                {
                    case TimeMode.WorkingDays:
                        // Working days need a calendar and Date input, so this combination is
                        // refused. TimeInputMode and CurrentMode steer away from it before they
                        // reach here.
                        throw (new Exception("Can't show Working Days when input is Duration"));
                    case TimeMode.Duration:
                        _horizontalSeparator = new NumericDateSeparator(Conversor, false);
                        _horizontalSeparator.ValueHandler = new NumberedDateValueHandler();
                        OnValueHandlerChange();
                        break;
                    case TimeMode.Finalization:
                        // The completion-date view builds a new interval calendar here instead of
                        // using the WorkingCalendar property. It sets no handler itself, so the
                        // event reports whatever handler the DateSeparator carries.
                        IntervalBasedWorkingCalendar calendar = new IntervalBasedWorkingCalendar();

                        _horizontalSeparator = new DateSeparator(Conversor,
                            false, calendar, _baseDate, timeMode);
                        OnValueHandlerChange();
                        break;
                }
            }

            CalculateSeparators();

        }

        /// <summary>
        /// Does nothing until a host control is attached. The left margin fits the label of the
        /// maximum frequency truncated to a whole number: text width + 5, at least 30, plus tick
        /// length and box margin. Example: 22.4 px of text gives max(30, 27) = 30, so the left
        /// margin is 10 + 30 + 20 = 60. The bottom margin holds the tick plus two text rows with 5
        /// px gaps plus the box margin: 10 + (13 + 5) * 2 + 20 = 66.
        /// </summary>
        public void UpdateInternalPadding()
        {
            if (this._control != null)
            {
                // Equal minimum and maximum mean the vertical separator produces no labels, so the
                // left margin then only reserves the box margin plus 10.
                bool drawsVerticalText = _maxVerticalFrequency != _minVerticalFrequency;


                SizeF size = _auxGraphics.MeasureString(((long)_maxVerticalFrequency).ToString(), _textFont);
                int newWidth = Math.Max(30, (int)(size.Width) + 5);

                int newHeight = (int)((_drawHorizontalLilLines ? _lilLineSize : 0) +
                    (size.Height + 5.0f) * 2 + _distanceBetweenGeneralBoxAndDrawing.Bottom);

                if (drawsVerticalText)
                {
                    int newLeft = (_drawVerticalLilLines ? _lilLineSize : 0) + newWidth +
                        _distanceBetweenGeneralBoxAndDrawing.Left;
                    _internalPadding = new Padding(
                        newLeft, _distanceBetweenGeneralBoxAndDrawing.Top + 10,
                        _distanceBetweenGeneralBoxAndDrawing.Right + 10, newHeight);

                }
                else
                {
                    _internalPadding = new Padding(
                        _distanceBetweenGeneralBoxAndDrawing.Left + 10,
                        _distanceBetweenGeneralBoxAndDrawing.Top + 10,
                        _distanceBetweenGeneralBoxAndDrawing.Right + 10, newHeight);
                }

            }
        }

        #region Others

        /// <summary>
        /// This setter and the font and color setters below do not repaint or recompute padding.
        /// The change appears on the next paint, and a new font affects layout only after
        /// UpdateInternalPadding and CalculateSeparators run.
        /// </summary>
        public bool DrawVerticalZero
        {
            get
            {
                return _drawVerticalZero;
            }
            set
            {
                _drawVerticalZero = value;
            }
        }

        public bool DrawHorizontalZero
        {
            get
            {
                return _drawHorizontalZero;
            }
            set
            {
                _drawHorizontalZero = value;
            }
        }

        public Font TextFont
        {
            get
            {
                return _textFont;
            }
            set
            {
                _textFont = value;
            }
        }

        public Color AxisColor
        {
            get
            {
                return _axisColor;
            }
            set
            {
                _axisColor = value;
            }
        }

        public Color GridColor
        {
            get
            {
                return _gridColor;
            }
            set
            {
                _gridColor = value;
            }
        }

        public Color BackColor
        {
            get
            {
                return _backColor;
            }
            set
            {
                _backColor = value;
            }
        }

        /// <summary>
        /// Acts only on a real change. Switching to Duration while working days is shown first
        /// moves to completion date, because working days cannot be built from Duration input. That
        /// assignment already rebuilds once, and the call below builds again with the new input.
        /// </summary>
        public GenericBaselineResultControl.TimeInputType TimeInputMode
        {
            get
            {
                return _timeInputMode;
            }
            set
            {
                if (_timeInputMode != value)
                {
                    _timeInputMode = value;
                    if (_timeInputMode == GenericBaselineResultControl.TimeInputType.Duration && CurrentTimeMode == TimeMode.WorkingDays)
                    {
                        CurrentTimeMode = TimeMode.Finalization;
                    }
                    UpdateSeparatorAndValueHandlers(_currentTimeMode, _timeInputMode);
                    UpdateContextualMenu();
                }
            }
        }

        /// <summary>
        /// DrawControl paints nothing while this is false. A repaint is requested only when the
        /// value changes and a host is attached.
        /// </summary>
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    if (_control != null)
                    {
                        InvokeMethods.ForceInvalidate(_control);
                    }

                }
            }
        }

        /// <summary>
        /// UpdateSeparatorAndValueHandlers recomputes this value, so a value set here lasts only
        /// until the next time mode, input, calendar or base date change.
        /// </summary>
        public bool DrawFirstAndLast
        {
            get
            {
                return _drawFirstAndLast;
            }
            set
            {
                _drawFirstAndLast = value;
            }
        }

        public bool DrawTopBoundingLine
        {
            get
            {
                return _drawTopBoundingLine;
            }
            set
            {
                _drawTopBoundingLine = value;
                if (_control != null)
                {
                    InvokeMethods.ForceInvalidate(_control);
                }
            }
        }

        public bool DrawRightBoundingLine
        {
            get
            {
                return _drawRightBoundingLine;
            }
            set
            {
                _drawRightBoundingLine = value;
                if (_control != null)
                {
                    InvokeMethods.ForceInvalidate(_control);
                }
            }
        }

        /// <summary>
        /// Toggling ticks changes the left padding. The conversor's screen rectangle is refreshed
        /// only when Extents, ValueCount or DistanceBetweenGeneralBoxAndDrawing is set.
        /// </summary>
        public bool DrawVerticalLilLines
        {
            get
            {
                return _drawVerticalLilLines;
            }
            set
            {
                _drawVerticalLilLines = value;
                UpdateInternalPadding();
                if (_control != null)
                {
                    InvokeMethods.ForceInvalidate(_control);
                }
            }
        }

        public bool DrawVerticalValues
        {
            get
            {
                return _drawVerticalValues;
            }
            set
            {
                _drawVerticalValues = value;
                if (_control != null)
                {
                    InvokeMethods.ForceInvalidate(_control);
                }
            }
        }

        /// <summary>
        /// Ticks take space below the plot, so the bottom padding and the label baseline both
        /// depend on this flag.
        /// </summary>
        public bool DrawHorizontalLilLines
        {
            get
            {
                return _drawHorizontalLilLines;
            }
            set
            {
                _drawHorizontalLilLines = value;
                UpdateInternalPadding();
                if (_control != null)
                {
                    InvokeMethods.ForceInvalidate(_control);
                }
            }
        }

        public bool DrawHorizontalValues
        {
            get
            {
                return _drawHorizontalValues;
            }
            set
            {
                _drawHorizontalValues = value;
                if (_control != null)
                {
                    InvokeMethods.ForceInvalidate(_control);
                }
            }
        }



        /// <summary>
        /// Padding must be recomputed before InternalRectangle is read, because that property is
        /// built from the padding. The conversor then maps values onto the new plot area.
        /// </summary>
        public Padding DistanceBetweenGeneralBoxAndDrawing
        {
            get
            {
                return _distanceBetweenGeneralBoxAndDrawing;
            }
            set
            {
                _distanceBetweenGeneralBoxAndDrawing = value;

                UpdateInternalPadding();
                _conversor.Screen = this.InternalRectangle;
                if (_control != null)
                {
                    InvokeMethods.ForceInvalidate(_control);
                }
            }
        }

        /// <summary>
        /// One length serves both axes. Vertical labels are placed past it even when vertical ticks
        /// are hidden.
        /// </summary>
        public int LilLineSize
        {
            get
            {
                return _lilLineSize;
            }
            set
            {
                _lilLineSize = value;
                UpdateInternalPadding();
                if (_control != null)
                {
                    InvokeMethods.ForceInvalidate(_control);
                }
            }
        }

        /// <summary>
        /// Used only when Date input is combined with Time risk, where it seeds the number-and-date
        /// handler.
        /// </summary>
        WorkingCalendar _workingCalendar;

        public WorkingCalendar WorkingCalendar
        {
            get
            {
                return _workingCalendar;
            }
            set
            {
                // A new calendar triggers a rebuild only when a time view or an input type is
                // already set. Before that there is no axis to rebuild.
                if (_workingCalendar != value)
                {
                    _workingCalendar = value;
                    if (_currentTimeMode != TimeMode.None ||
                         _timeInputMode != GenericBaselineResultControl.TimeInputType.None)
                    {
                        UpdateSeparatorAndValueHandlers(_currentTimeMode, _timeInputMode);
                    }


                }
            }
        }

        DateTime _baseDate;

        public DateTime BaseDate
        {
            get
            {
                return _baseDate;
            }
            set
            {
                // The separator is rebuilt with the new date before BaseDateChanged is raised, so
                // listeners see the updated axis.
                if (_baseDate != value)
                {
                    _baseDate = value;
                    UpdateSeparatorAndValueHandlers(_currentTimeMode, _timeInputMode);
                    OnBaseDateChanged();
                }
            }
        }

        #endregion

        /// <summary>
        /// Responsible to match current vertical or
        /// Horizontal ruler, as well in with values will be displayed (Number, Date or working days)
        /// depending on the mode
        /// </summary>
        public GenericBaselineResultControl.TypeOfRisk CurrentMode
        {
            get
            {
                return _currentMode;
            }
            set
            {
                // The new risk is stored before any time view is assigned, so
                // UpdateSeparatorAndValueHandlers builds the axis for the new risk. The menu
                // update and ModeChange run last, after the axis is in place.
                if (_currentMode != value)
                {
                    GenericBaselineResultControl.TypeOfRisk oldValue = _currentMode;
                    _currentMode = value;
                    if (_currentMode == GenericBaselineResultControl.TypeOfRisk.Time)
                    {
                        // The first time Time risk is entered, it opens on completion date when a
                        // calendar is in use or input is duration. Otherwise it opens on working
                        // days. After that it reopens on the view last used, or on completion
                        // date if that view was working days and input is now duration.
                        if (_lastTimeMode == TimeMode.None)
                        {
                            if (_useCalendar || _timeInputMode == GenericBaselineResultControl.TimeInputType.Duration)
                            {
                                CurrentTimeMode = TimeMode.Finalization;
                            }
                            else
                            {
                                CurrentTimeMode = TimeMode.WorkingDays;
                            }
                        }
                        else
                        {
                            CurrentTimeMode = (_lastTimeMode == TimeMode.WorkingDays && _timeInputMode == GenericBaselineResultControl.TimeInputType.Duration)
                                ? TimeMode.Finalization : _lastTimeMode;
                        }
                    }
                    else
                    {
                        // Leaving Time saves the view in use so that returning to Time can restore
                        // it.
                        if (oldValue == GenericBaselineResultControl.TypeOfRisk.Time)
                        {
                            _lastTimeMode = CurrentTimeMode;
                        }

                        // Duration input outside Time risk gets a plain numeric axis with ruler
                        // precision. Setting the view to None afterwards still recalculates
                        // positions but leaves this separator in place, because no separator
                        // builder handles None.
                        if (_timeInputMode == GenericBaselineResultControl.TimeInputType.Duration)
                        {
                            _horizontalSeparator = new DigitSeparator(Conversor, false);
                            _horizontalSeparator.ValueHandler = new NumberValueHandler();
                            _horizontalSeparator.ValueHandler.Precision = ValueHandlerPrecision.Ruler;
                            CurrentTimeMode = TimeMode.None;
                            OnValueHandlerChange();

                        }
                        else if (_timeInputMode == GenericBaselineResultControl.TimeInputType.Date)
                        {
                            // With Date input outside Time risk, Finalization produces a
                            // DigitSeparator with a plain number handler. No date handler is
                            // attached.
                            CurrentTimeMode = TimeMode.Finalization;
                        }

                    }
                    this.UpdateContextualMenu();
                    OnModeChange();
                }
            }
        }

        /// <summary>
        /// Padding depends on the width of the maximum label, so it is recomputed here. The min/max
        /// comparison in UpdateInternalPadding uses whatever minimum is set at that moment, so
        /// setting the minimum first lets the padding see both bounds.
        /// </summary>
        public double MaxVerticalFrequency
        {
            get
            {
                return _maxVerticalFrequency;
            }
            set
            {
                _maxVerticalFrequency = value;
                _conversor.LastVValue = value;
                UpdateInternalPadding();
            }
        }

        /// <summary>
        /// Updates only the conversor's lower bound. Padding and label positions follow on the next
        /// UpdateInternalPadding and CalculateSeparators.
        /// </summary>
        public double MinVerticalFrequency
        {
            get
            {
                return _minVerticalFrequency;
            }
            set
            {
                _minVerticalFrequency = value;
                _conversor.FirstVValue = value;
            }
        }


        /// <summary>
        /// Get or Set if the horizontal lines (Left-Right) will be displayed
        /// </summary>
        public bool DrawHorizontalBackgroundLines
        {
            get
            {
                return _drawHorizontalBackgroundLines;
            }
            set
            {
                _drawHorizontalBackgroundLines = value;
            }
        }

        /// <summary>
        /// Get or Set if the vertical lines (Up-Down) will be displayed
        /// </summary>
        public bool DrawVerticalBackgroundLines
        {
            get
            {
                return _drawVerticalBackgroundLines;
            }
            set
            {
                _drawVerticalBackgroundLines = value;
            }
        }

        /// <summary>
        /// Get or Set the extent of the drawing surface.
        /// </summary>
        public Rectangle Extents
        {
            get
            {
                return _extents;
            }
            // Order matters: padding, then the plot rectangle for the conversor, then label
            // positions computed against that rectangle.
            set
            {
                _extents = value;
                UpdateInternalPadding();
                _conversor.Screen = InternalRectangle;
                CalculateSeparators();
            }
        }

        /// <summary>
        /// Get or Set the number of values in the graphic
        /// </summary>
        public int ValueCount
        {
            get
            {
                return _valueCount;
            }
            // Changes how InternalWidth rounds and refreshes the conversor. Labels are not
            // recalculated here, and while the count is 0 CalculateSeparators skips the horizontal
            // axis.
            set
            {
                _valueCount = value;
                _conversor.Screen = InternalRectangle;
            }
        }
        public double FirstValue
        {
            get
            {
                return _firstHorizontalValue;
            }
            // Updates the conversor before raising FirstValueChanged so listeners see a consistent
            // mapping. The event fires even when the value is unchanged.
            set
            {
                double old = _firstHorizontalValue;
                _firstHorizontalValue = value;
                _conversor.FirstHValue = value;

                OnFirstValueChanged(old);

                CalculateSeparators();
            }
        }

        public double LastValue
        {
            get
            {
                return _lastHorizontalValue;
            }
            // Uses the same order as FirstValue: conversor, event with the new and old values,
            // then recalculation.
            set
            {
                double old = _lastHorizontalValue;
                _lastHorizontalValue = value;
                _conversor.LastHValue = value;

                OnLastValueChanged(old);

                CalculateSeparators();
            }
        }

        /// <summary>
        /// Null until a horizontal separator has been built, which first happens when a time view
        /// or risk mode is set.
        /// </summary>
        public IValueHandler ValueHandler
        {
            get
            {
                if (_horizontalSeparator != null)
                {
                    return _horizontalSeparator.ValueHandler;
                }
                return null;
            }
        }

        public GenericBaselineGraphicControl Control
        {
            get
            {
                return _control;
            }
            // Unsubscribes from the previous host so that only one control triggers drawing.
            // Padding is recomputed because measuring is skipped while no host is attached.
            set
            {
                if (_control != null)
                {
                    _control.PrePaint -= new PaintEventHandler(_control_PrePaint);
                }
                _control = value;
                UpdateInternalPadding();
                if (_control != null)
                {
                    _control.PrePaint += new PaintEventHandler(_control_PrePaint);
                }
            }
        }

        public bool VerticalIsPercentage
        {
            get
            {
                return _verticalIsPercentage;
            }
            // Swaps the vertical value handler. Existing labels keep their text until
            // CalculateSeparators runs again.
            set
            {
                _verticalIsPercentage = value;
                if (_verticalSeparator != null)
                {
                    if (value)
                    {
                        _verticalSeparator.ValueHandler = new PercentageValueHandler();
                    }
                    else
                    {
                        _verticalSeparator.ValueHandler = new NumericValueHandler();
                    }
                }
            }
        }
        #endregion

        #region Private Fields

        /// <summary>
        /// Used only to measure text in UpdateInternalPadding.
        /// </summary>
        Graphics _auxGraphics;

        ContextMenuStrip _contextualMenuControl;
        bool _verticalIsPercentage;

        /// <summary>
        /// Each pair holds a label and its pixel position: an x coordinate for the horizontal list
        /// and a y coordinate for the vertical list.
        /// </summary>
        List<Pair<string, int>> _horizontalValues; //value, pos
        List<Pair<string, int>> _verticalValues;

        /// <summary>
        /// Created once in the constructor. The horizontal separator, by contrast, is replaced
        /// whenever the mode, input, calendar or base date changes.
        /// </summary>
        DigitSeparator _verticalSeparator;
        GenericSeparatorCalculator _horizontalSeparator;

        double _firstHorizontalValue;
        double _lastHorizontalValue;
        int _valueCount;
        Rectangle _extents;

        #region Events
        #region LastValueChanged
        /// <summary>
        /// Represents the Arguments of value changed events.
        /// </summary>
        public class ValueChangedEventArgs : EventArgs
        {
            /// <summary>
            /// Value after the change. It is read from the field at raise time, so it equals the
            /// property's current value.
            /// </summary>
            public double NewValue
            {
                get
                {
                    return _newValue;
                }
            }

            public double OldValue
            {
                get
                {
                    return _oldValue;
                }
            }

            double _newValue;
            double _oldValue;

            public ValueChangedEventArgs(double newValue, double oldValue)
            {
                this._newValue = newValue;
                this._oldValue = oldValue;
            }
        }

        public class DateChangedEventArgs : EventArgs
        {
            /// <summary>
            /// Carries only the new date. No old date is reported.
            /// </summary>
            public DateChangedEventArgs(DateTime newDate)
            {
                _date = newDate;
            }

            protected DateTime _date;
            public DateTime NewDate
            {
                get
                {
                    return _date;
                }
            }
        }

        public event EventHandler<ValueChangedEventArgs> LastValueChanged;
        /// <summary>
        /// Raised by LastValue on every assignment, with the already stored new value and the
        /// previous one.
        /// </summary>
        protected virtual void OnLastValueChanged(double oldValue)
        {
            if (LastValueChanged != null)
            {
                LastValueChanged(this, new ValueChangedEventArgs(_lastHorizontalValue, oldValue));
            }
        }
        #endregion
        #region FirstValueChanged
        public event EventHandler<ValueChangedEventArgs> FirstValueChanged;
        protected virtual void OnFirstValueChanged(double oldValue)
        {
            if (FirstValueChanged != null)
            {
                FirstValueChanged(this, new ValueChangedEventArgs(_firstHorizontalValue, oldValue));
            }
        }
        #endregion

        #region BaseDateChanged
        public event EventHandler<DateChangedEventArgs> BaseDateChanged;
        protected virtual void OnBaseDateChanged()
        {
            if (BaseDateChanged != null)
            {
                BaseDateChanged(this, new DateChangedEventArgs(_baseDate));
            }
        }

        #endregion


        #region ValueHandlerChangedEvent
        /// <summary>
        /// These three events pass only the current horizontal value handler, with no sender. They
        /// are not raised while no horizontal separator exists.
        /// </summary>
        public delegate void ValueHandlerEventHandler(IValueHandler valueHandler);
        public event ValueHandlerEventHandler ValueHandlerChange;
        public virtual void OnValueHandlerChange()
        {
            if (ValueHandlerChange != null && _horizontalSeparator != null)
            {
                ValueHandlerChange(_horizontalSeparator.ValueHandler);
            }
        }
        #endregion
        #region TimeModeChange
        public delegate void TimeModeChangeEventHandler(IValueHandler valueHandler);
        public event TimeModeChangeEventHandler TimeModeChange;
        public virtual void OnTimeModeChange()
        {
            if (TimeModeChange != null && _horizontalSeparator != null)
            {
                TimeModeChange(_horizontalSeparator.ValueHandler);
            }
        }
        #endregion
        #region ModeChange

        public delegate void ModeChangeEventHandler(IValueHandler valueHandler);
        public event ModeChangeEventHandler ModeChange;
        public virtual void OnModeChange()
        {
            if (ModeChange != null && _horizontalSeparator != null)
            {
                ModeChange(_horizontalSeparator.ValueHandler);
            }
        }
        #endregion
        #endregion

        GenericBaselineGraphicControl _control;

        /// <summary>
        /// Draws with the paint Graphics of the host, so the ruler is redrawn on every host paint
        /// while it is attached.
        /// </summary>
        void _control_PrePaint(object sender, PaintEventArgs e)
        {
            DrawControl(e.Graphics);

        }
        #endregion

        #region Constructor

        /// <summary>
        /// Creates the conversor from the initial empty layout, which InternalRectangle reports as
        /// (0, 0, 1, 0) because there are no values yet. The vertical separator gets a numeric
        /// handler, and a standalone Control supplies a Graphics for text measurement.
        /// </summary>
        public RulerComponent()
        {
            _conversor = new Ruler.ValueScreenConversor(InternalRectangle);
            _verticalSeparator = new DigitSeparator(_conversor, true);
            _verticalSeparator.ValueHandler = new NumericValueHandler();
            System.Windows.Forms.Control auxControl = new System.Windows.Forms.Control(_control, "");
            _auxGraphics = auxControl.CreateGraphics();
        }

        #endregion

        #region Calculations

        /// <summary>
        /// Begins the separators calculations, mostly the horizontal.
        /// </summary>
        public void CalculateSeparators()
        {
            // Each axis is computed in its own try block, so a failure on one axis does not stop
            // the other. The label list of an axis that fails keeps its previous contents.
            if (_currentMode != GenericBaselineResultControl.TypeOfRisk.None)
            {
                try
                {
                    if (_valueCount > 0 && _horizontalSeparator != null && InternalRectangle.Width > 0)
                    {
                        // Horizontal positions start at the plot's left edge. Each call gives the
                        // separator a new Graphics from the host for measuring labels.
                        _horizontalSeparator.BeginningPosition = this.InternalRectangle.Left;
                        _horizontalSeparator.Font = _textFont;
                        _horizontalSeparator.Graphics = _control.CreateGraphics();
                        _horizontalValues = _horizontalSeparator.GetValuesPositions();
                    }
                }
                catch (Exception)
                {

                    // mesmo com todas as condições atendidas, um objeto nulo está sendo passado, no horizontal separator
                }

                try
                {
                    
                    // Vertical labels are produced only when there is a real range. With minimum
                    // equal to maximum, the previous list is kept but nothing is drawn, because
                    // DrawVerticalSeparators makes the same check.
                    if (InternalRectangle.Height > 0 && _maxVerticalFrequency != _minVerticalFrequency && _verticalSeparator != null)
                    {
                        _verticalSeparator.BeginningPosition = 0;
                        _verticalSeparator.Graphics = _control.CreateGraphics();
                        _verticalSeparator.Font = _textFont;
                         _verticalValues = _verticalSeparator.GetValuesPositions();
                    }
                }
                catch (Exception)
                {
                   
                }
            }
        }
        #endregion

        #region Drawing

        /// <summary>
        /// Draws the control.
        /// </summary>
        public void DrawControl(Graphics g)
        {
            // Paints in a fixed order: background and border with region markers, then horizontal
            // first/last and intermediate labels, then the vertical axis. Nothing is drawn until
            // both separators exist and the box has a positive size.
            if (_visible)
            {
                if (GlobalRectangle.Height > 0 &&
                    GlobalRectangle.Width > 0 && _horizontalSeparator != null &&
                    _verticalSeparator != null)
                {
                    Point topleft = new Point(GlobalRectangle.Left, GlobalRectangle.Top);
                    Point topright = new Point(GlobalRectangle.Right, GlobalRectangle.Top);
                    Point bottomright = new Point(GlobalRectangle.Right, GlobalRectangle.Bottom);
                    Point bottomleft = new Point(GlobalRectangle.Left, GlobalRectangle.Bottom);

                    using (Pen axisPen = new Pen(_axisColor))
                    {
                        // If all four borders will be drawn, just draw a rounded rectangle
                        if (this._drawTopBoundingLine && this._drawRightBoundingLine)
                        {
                            SmoothingMode previous = g.SmoothingMode;
                            g.SmoothingMode = SmoothingMode.AntiAlias;
                            using (SolidBrush back = new SolidBrush(this._backColor))
                            {
                                PaintHelper.FillRoundedRectangleWithAntiAliasedCurves(g, back, GlobalRectangle, 10);
                            }
                            DrawRegions(g);
                            g.DrawPath(axisPen, PaintHelper.GetRoundedRectangle(GlobalRectangle, 10));
                            g.SmoothingMode = previous;
                        }
                        else // Not all will be drawn, must draw individual lines.
                        {
                            using (SolidBrush back = new SolidBrush(this._backColor))
                            {
                                g.FillRectangle(back, GlobalRectangle);
                            }
                            DrawRegions(g);
                            if (_drawTopBoundingLine)
                            {
                                g.DrawLine(axisPen, topleft, topright);
                            }
                            if (_drawRightBoundingLine)
                            {
                                g.DrawLine(axisPen, topright, bottomright);
                            }
                            g.DrawLine(axisPen, bottomright, bottomleft);
                            g.DrawLine(axisPen, bottomleft, topleft);
                        }
                    }

                    if (_valueCount > 0 && _horizontalSeparator != null && InternalRectangle.Width > 0)
                    {
                        try
                        {
                            // Part to draw horizontal localization's
                            try
                            {

                                // First and last labels are centred on the plot's left and right
                                // edges, one text row below the intermediate labels. They are
                                // measured with the regular font and drawn in bold. Each XOR clip
                                // removes that label's rectangle from the clip region, so later
                                // labels and grid lines are not painted over it.
                                if (_drawFirstAndLast)
                                {
                                    using (Font fontb = new Font(_textFont, FontStyle.Bold))
                                    {
                                        SizeF strSize = g.MeasureString(_horizontalSeparator.GetFirstValue(), _textFont);
                                        float heightPoint = GlobalRectangle.Bottom + (_drawHorizontalLilLines ? _lilLineSize : 0) + 5 + strSize.Height;
                                        //Prevent printing
                                        PointF location = new PointF(InternalRectangle.Left - strSize.Width / 2,
                                            heightPoint);
                                        g.DrawString(_horizontalSeparator.GetFirstValue(), fontb, Brushes.Black, location);
                                        g.SetClip(new RectangleF(location, strSize), CombineMode.Xor);

                                        strSize = g.MeasureString(_horizontalSeparator.GetLastValue(), _textFont);
                                        location = new PointF(InternalRectangle.Right - strSize.Width / 2,
                                            heightPoint);
                                        g.DrawString(_horizontalSeparator.GetLastValue(), fontb, Brushes.Black, location);
                                        g.SetClip(new RectangleF(location, strSize), CombineMode.Xor);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                
                            }
                            // Finished drawing horizontal first/last values



                            //Start drawing horizontal intermediate values
                            foreach (Pair<string, int> posic in _horizontalValues)
                            {
                                // Aqui pode começar a definir varios valores do eixo x            
                                string s = posic.A;

                                // Ticks hang down from the box bottom. Labels are centred on the x
                                // position 5 px below the tick end. Positions past the plot's
                                // right edge are skipped.
                                Point p1 = new Point(posic.B, GlobalRectangle.Bottom);
                                Point p2 = new Point(posic.B, GlobalRectangle.Bottom + (_drawHorizontalLilLines ? _lilLineSize : 0));
                                if (posic.B <= InternalRectangle.Right)
                                {
                                    string caption = s;
                                    SizeF stringSize = g.MeasureString(caption, _textFont);
                                    PointF captionPoint = new PointF(posic.B,
                                        p2.Y + 5);
                                    if (_drawHorizontalLilLines)
                                    {
                                        using (Pen pen = new Pen(_axisColor))
                                        {
                                            g.DrawLine(pen, p1, p2);
                                        }
                                    }
                                    if (_drawHorizontalValues)
                                    {
                                        StringFormat format = new StringFormat();
                                        format.Alignment = StringAlignment.Center;
                                        g.DrawString(caption, _textFont, _horizontalSeparator.GetStringBrush(caption), captionPoint, format);
                                    }

                                    if (DrawHorizontalBackgroundLines)
                                    {
                                        // A zero value gets a solid dark gray line when
                                        // DrawHorizontalZero is on. Every other value gets a
                                        // dotted line in the grid color running the full box
                                        // height.
                                        if (_horizontalSeparator.ValueHandler.IsZero(s) && this._drawHorizontalZero)
                                        {
                                            g.DrawLine(Pens.DarkGray, p1,
                                                new Point(p1.X, p1.Y - GlobalRectangle.Height));
                                        }
                                        else
                                        {
                                            using (Pen pen = new Pen(_gridColor))
                                            {
                                                pen.DashStyle = DashStyle.Dot;
                                                g.DrawLine(pen, p1,
                                                    new Point(p1.X, p1.Y - GlobalRectangle.Height));
                                            }
                                        }
                                    }
                                }
                                // Finished Drawing horizontal intermediate values of X axis
                            }
                        }
                        catch (Exception)
                        {
                        }

                    }

                    this.DrawVerticalSeparators(g);
                }
            }
        }

        /// <summary>
        /// Gives each marker the current box and conversor just before it draws, so markers follow
        /// layout changes without a separate notification.
        /// </summary>
        private void DrawRegions(Graphics g)
        {
            foreach (Ruler.RegionMarker region in _regions)
            {
                // We are taking the chance to update this object to the current graphics
                // position values here.
                region.GlobalRectangle = this.GlobalRectangle;
                region.Conversor = this._conversor;

                // Now, let's trust that the region object knows how to handle a draw
                // request.
                region.DrawRegion(g);
            }
        }

        /// <summary>
        /// Vertical ticks point left from the box's left edge. Labels sit 5 px past the tick end,
        /// are right-aligned and vertically centred on the position. Positions at or above the box
        /// top are skipped, and grid lines span the box width.
        /// </summary>
        private void DrawVerticalSeparators(Graphics g)
        {
            if (InternalRectangle.Height > 0 && _maxVerticalFrequency != _minVerticalFrequency && _verticalSeparator != null && _verticalValues != null)
            {
                foreach (Pair<string, int> posic in _verticalValues)
                {
                    // Aqui pode começar a definir varios valores do eixo y                
                    string s = posic.A;
                    Point p1 = new Point(GlobalRectangle.Left, posic.B);
                    Point p2 = new Point(GlobalRectangle.Left - _lilLineSize, posic.B);
                    if (posic.B > GlobalRectangle.Top)
                    {
                        SizeF stringSize = g.MeasureString(s, _textFont);
                        PointF captionPoint = new PointF(p2.X - 5 - stringSize.Width, posic.B - stringSize.Height / 2);

                        if (_drawVerticalLilLines)
                        {
                            using (Pen pen = new Pen(_axisColor))
                            {
                                g.DrawLine(pen, p1, p2);
                            }
                        }
                        if (_drawVerticalValues)
                        {
                            g.DrawString(s, _textFont, _verticalSeparator.ValueHandler.GetStringBrush(s), captionPoint);
                        }

                        if (DrawVerticalBackgroundLines)
                        {

                            // Applies the same zero rule as the horizontal axis: a solid dark gray
                            // line when DrawVerticalZero is on and the label is zero, a dotted
                            // grid-colored line otherwise.
                            if (_verticalSeparator.ValueHandler.IsZero(s) && this._drawVerticalZero)
                            {
                                g.DrawLine(Pens.DarkGray, p1,
                                    new Point(p1.X + GlobalRectangle.Width,
                                    p1.Y));
                            }
                            else
                            {
                                using (Pen pen = new Pen(_gridColor))
                                {
                                    pen.DashStyle = DashStyle.Dot;
                                    g.DrawLine(pen, p1,
                                        new Point(p1.X + GlobalRectangle.Width,
                                        p1.Y));
                                }
                            }
                        }
                    }
                    // finished drawing vertical values of Y axis
                }


            }
        }
        #endregion

        #region Region Markers

        /// <summary>
        /// Disposes every marker, since the component owns them once they are added. No repaint is
        /// requested, so they disappear on the next paint.
        /// </summary>
        public void ClearRegionMarkers()
        {
            foreach (Ruler.RegionMarker region in this._regions)
            {
                region.Dispose();
            }
            this._regions.Clear();
        }

        /// <summary>
        /// Requests a repaint right away, which requires an attached host. Adding the same marker
        /// twice puts it in the list twice, so it is drawn and disposed twice.
        /// </summary>
        public void AddRegionMarker(Ruler.RegionMarker region)
        {
            this._regions.Add(region);
            InvokeMethods.ForceInvalidate(_control);
        }

        public void UpdateRegionMarker(Ruler.RegionMarker region)
        {
        }
        #endregion
    }
}

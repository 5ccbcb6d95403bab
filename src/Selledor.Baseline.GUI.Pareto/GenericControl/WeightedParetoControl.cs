/*
 * Lays out and paints a Windows Forms chart with one horizontal pareto bar per item, each row also
 * carrying a value or percentage column, a name column and optional statistics and cost columns.
 * LoadPareto measures every item's texts to size those columns, finds the largest percentage and
 * weight, and then calls AddValue once per item; AddValue appends to the parallel lists data,
 * rectangles and indexes, so that position i in each list describes the same row. ReloadPareto
 * replays that layout from the items already held whenever the size, bar representation, pareto
 * type or a column option changes. DrawDefinitiveControl paints only from those lists and the
 * column widths, while the mouse and key handlers hit-test the rectangles, move selectedRectangle
 * and raise the selection and click events. The column widths and largestWeight must be computed
 * before any AddValue call, because each rectangle is placed from them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.GUI.Common.ValueHandlers;

namespace Selledor.Baseline.GUI.Pareto.GenericControl
{
    /// <summary>
    /// control that draws paretos in relative scale
    /// </summary>
    public class WeightedParetoControl : GenericBaselineGraphicControl
    {
        #region ParetoType enum
        /// <summary>
        /// where type of pareto can be weighted or not
        /// </summary>
        public enum ParetoType
        {
            /// <summary>
            /// Weighted rows are split around the middle of the bar area into two parts scaled
            /// against the largest weight, and NotWeighted rows are single bars centred and scaled
            /// against the largest percentage. NotAssigned matches no case in AddValue, so an item
            /// added in that state is not stored in data.
            /// </summary>
            Weighted,
            NotWeighted,
            NotAssigned
        }
        #endregion

        #region ParetoItem class
        /// <summary>
        /// class to define a pareto item that is going to be represented on this control
        /// </summary>
        public class WeightedParetoItem
        {
            #region private variables

            private string name;
            private double percentage;
            private double negativePercentage;
            private double positivePercentage;
            /// <summary>
            /// Only the Percentage setter turns this on. The constructors write the percentage
            /// field directly, so an item built through a constructor reports PercentageSet as
            /// false until Percentage is assigned again.
            /// </summary>
            private bool percentageSet = false;
            private Color paretoColor;
            /// <summary>
            /// This is the second gradient colour for double items in the not-weighted drawing,
            /// where the bar runs from OptionalParetoColor to this colour.
            /// </summary>
            private Color paretoColor2 = Color.Black;
            /// <summary>
            /// This is set by the OptionalParetoColor setter, even when the colour assigned equals
            /// the default. GetItemBrush uses the item's own colour only when it is true.
            /// </summary>
            private bool colorSet = false;
            /// <summary>
            /// The GUID is kept as text. GetRectangleFromGuid parses it with new Guid, while
            /// GetItemPosition compares it as a string with Guid.ToString(), which produces
            /// lowercase hyphenated text; a value stored in another format can match the first
            /// method and miss the second.
            /// </summary>
            private string guid = "";
            /// <summary>
            /// Either second-part setter turns this on, and the Total*Percentage getters then add
            /// the second negative and positive parts.
            /// </summary>
            private bool doubleItem = false;
            private double negativePercentage2;
            private double positivePercentage2;
            private double _statsMean;
            private double _statsStdDev;
            /// <summary>
            /// The value -1 means no value. Both drawing paths then fall back to the percentage
            /// text or the not-available text in the left column.
            /// </summary>
            private double value = -1d;

            /// <summary>
            /// These three fields feed the standard deviation bar representation, which AddValue,
            /// SetLargestWidth and the weighted drawing use whenever BarRepresentation is not
            /// Variance.
            /// </summary>
            private double _stddevPercentage;
            private double _stddevNegativePercentage;
            private double _stddevPositivePercentage;

            #endregion

          
            #region public variables

            public string Guid
            {
                get { return guid; }
                set { guid = value; }
            }

            public double Value
            {
                get { return value; }
                set { this.value = value; }
            }

            /// <summary>
            /// Setting this property also flags the item, so GetItemBrush switches from the
            /// control's default colour to this one.
            /// </summary>
            public Color OptionalParetoColor
            {
                get { return paretoColor; }
                set { paretoColor = value; colorSet = true; }
            }

            public Color OptionalParetoColor2
            {
                get { return paretoColor2; }
                set { paretoColor2 = value; }
            }

            /// <summary>
            /// Gets or sets the name.
            /// </summary>
            /// <value>The name.</value>
            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            /// <summary>
            /// Gets or sets the percentage.
            /// </summary>
            /// <value>The percentage.</value>
            public double Percentage
            {
                get { return percentage; }
                set { percentage = value; percentageSet = true; }
            }

            /// <summary>
            /// Gets or sets the negative percentage.
            /// </summary>
            /// <value>The negative percentage.</value>
            public double NegativePercentage
            {
                get { return negativePercentage; }
                set { negativePercentage = value; }
            }

            /// <summary>
            /// Gets or sets the positive percentage.
            /// </summary>
            /// <value>The positive percentage.</value>
            public double PositivePercentage
            {
                get { return positivePercentage; }
                set { positivePercentage = value; }
            }

            /// <summary>
            /// Returns the total positive percentage of the item (taking into account two positive percentages if necessary)
            /// </summary>
            internal double TotalPositivePercentage
            {
                // The getter sums the first positive part and, for double items, the second one,
                // skipping every NaN part. It returns NaN only when all contributing parts are
                // NaN. For example, 0.2 and a NaN second part give 0.2. Because the fields default
                // to 0 and not NaN, an item whose parts were never assigned gives 0, not NaN.
                get
                {
                    double result = 0;
                    bool somethingSet = false;
                    if (!Double.IsNaN(positivePercentage))
                    {
                        result += positivePercentage;
                        somethingSet = true;
                    }
                    if (IsDouble)
                    {
                        if (!Double.IsNaN(positivePercentage2))
                        {
                            result += positivePercentage2;
                            somethingSet = true;
                        }
                    } 
                    if (somethingSet)
                    {
                        return result;
                    }
                    else
                    {
                        return Double.NaN;
                    }
                }
            }

            /// <summary>
            /// Returns the total negative percentage of the item (taking into account two negative percentages if necessary)
            /// </summary>
            internal double TotalNegativePercentage
            {
                // This mirrors TotalPositivePercentage for the negative parts: NaN parts are
                // skipped, the second part counts only for double items, and NaN comes back only
                // when no contributing part is a number.
                get
                {
                    double result = 0;
                    bool somethingSet = false;
                    if (!Double.IsNaN(negativePercentage))
                    {
                        result += negativePercentage;
                        somethingSet = true;
                    }
                    if (IsDouble)
                    {
                        if (!Double.IsNaN(negativePercentage2))
                        {
                            result += negativePercentage2;
                            somethingSet = true;
                        }
                    }
                    if (somethingSet)
                    {
                        return result;
                    }
                    else
                    {
                        return Double.NaN;
                    }
                }
            }


            public double LarsStddev_Percentage
            {
                get { return _stddevPercentage; }
                set { _stddevPercentage = value; }
            }

            public double LarsStddev_NegativePercentage
            {
                get { return _stddevNegativePercentage; }
                set { _stddevNegativePercentage = value; }
            }

            public double LarsStddev_PositivePercentage
            {
                get { return _stddevPositivePercentage; }
                set { _stddevPositivePercentage = value; }
            }

            /// <summary>
            /// Returns the total positive standard deviation percentage of the item
            /// </summary>
            internal double LarsStddev_TotalPositivePercentage
            {
                // Only the single positive standard deviation field contributes, so the result is
                // that field's value, with NaN passed through unchanged.
                get
                {
                    double result = 0;
                    bool somethingSet = false;
                    if (!Double.IsNaN(_stddevPositivePercentage))
                    {
                        result += _stddevPositivePercentage;
                        somethingSet = true;
                    }
                    if (somethingSet)
                    {
                        return result;
                    }
                    else
                    {
                        return Double.NaN;
                    }
                }
            }

            /// <summary>
            /// Returns the total negative standard deviation percentage of the item
            /// </summary>
            internal double LarsStddev_TotalNegativePercentage
            {
                get
                {
                    double result = 0;
                    bool somethingSet = false;
                    if (!Double.IsNaN(_stddevNegativePercentage))
                    {
                        result += _stddevNegativePercentage;
                        somethingSet = true;
                    }
                    if (somethingSet)
                    {
                        return result;
                    }
                    else
                    {
                        return Double.NaN;
                    }
                }
            }

            /// <summary>
            /// The result is the positive share of the standard deviation parts, using the same
            /// rules as RelativePositivePercentage. When both parts are NaN or sum to 0 the share
            /// is 0.5; when only the negative part is a number it is 0; when only the positive part
            /// is a number it is 1.
            /// </summary>
            public double LarsStddev_RelativePositivePercentage
            {
                get
                {
                    if (Double.IsNaN(LarsStddev_TotalPositivePercentage))
                    {
                        if (Double.IsNaN(LarsStddev_TotalNegativePercentage))
                        {
                            return 0.5d;
                        }
                        else
                        {
                            return 0d;
                        }
                    }
                    if (Double.IsNaN(LarsStddev_TotalNegativePercentage))
                    {
                        return 1;
                    }
                    if ((LarsStddev_TotalPositivePercentage + LarsStddev_TotalNegativePercentage) == 0d)
                    {
                        return 0.5d;
                    }
                    return LarsStddev_TotalPositivePercentage / (LarsStddev_TotalPositivePercentage + LarsStddev_TotalNegativePercentage);
                }
            }

            /// <summary>
            /// This is the negative counterpart. In each branch, with finite inputs, it adds up
            /// with LarsStddev_RelativePositivePercentage to 1.
            /// </summary>
            public double LarsStddev_RelativeNegativePercentage
            {
                get
                {
                    if (Double.IsNaN(LarsStddev_TotalNegativePercentage))
                    {
                        if (Double.IsNaN(LarsStddev_TotalPositivePercentage))
                        {
                            return 0.5d;
                        }
                        else
                        {
                            return 0d;
                        }
                    }
                    if (Double.IsNaN(LarsStddev_TotalPositivePercentage))
                    {
                        return 1;
                    }
                    if ((LarsStddev_TotalPositivePercentage + LarsStddev_TotalNegativePercentage) == 0d)
                    {
                        return 0.5d;
                    }
                    return LarsStddev_TotalNegativePercentage / (LarsStddev_TotalPositivePercentage + LarsStddev_TotalNegativePercentage);
                }
            }


            internal bool PercentageSet
            {
                // The flag must have been set through the property, and the value must also be
                // non-zero and not NaN. An explicit 0 therefore counts as unset, and rows with 0
                // show the not-available text.
                get { return ((percentageSet) && (percentage != 0.0) && (!Double.IsNaN(percentage))); }
            }

            internal bool IsDouble
            {
                get { return doubleItem; }
            }

            internal bool ColorSet
            {
                get { return colorSet; }
            }

            public double NegativePercentage2
            {
                get { return negativePercentage2; }
                // Assigning either second part makes the item double, even when the value assigned
                // is NaN, and the second parts of both signs then count in the totals.
                set { negativePercentage2 = value; doubleItem = true; }
            }

            public double PositivePercentage2
            {
                get { return positivePercentage2; }
                set { positivePercentage2 = value; doubleItem = true; }
            }

            /// <summary>
            /// Null means the item has no cost or duration. The cost column then shows "-", and
            /// UpdateCostOrDurationColumnWidth and getMaxCost skip the item.
            /// </summary>
            private double? _costOrDuration = null;
            public double? CostOrDuration
            {
                get { return _costOrDuration; }
                set { _costOrDuration = value; }
            }

            public double StatisticsMean
            {
                get { return _statsMean; }
                set { _statsMean = value; }
            }

            public double StatisticsStdDev
            {
                get { return _statsStdDev; }
                set { _statsStdDev = value; }
            }

            /// <summary>
            /// Returns the realtive positive percentage of the item (taking into account the total positive percentage versus the total negative percentage)
            /// </summary>
            public double RelativePositivePercentage
            {
                // The result is the positive share of the combined totals. For example, totals of
                // 0.3 positive and 0.1 negative give 0.3 / 0.4 = 0.75, and the negative share is
                // then 0.25. Both totals NaN gives 0.5, a NaN positive total with a numeric
                // negative total gives 0, a NaN negative total gives 1, and a zero sum gives 0.5
                // so that no division by zero occurs.
                get
                {
                    if (Double.IsNaN(TotalPositivePercentage))
                    {
                        if (Double.IsNaN(TotalNegativePercentage))
                        {
                            return 0.5d;
                        }
                        else
                        {
                            return 0d;
                        }
                    }
                    if (Double.IsNaN(TotalNegativePercentage))
                    {
                        return 1;
                    }
                    if ((TotalPositivePercentage + TotalNegativePercentage) == 0d)
                    {
                        return 0.5d;
                    }
                    return TotalPositivePercentage / (TotalPositivePercentage + TotalNegativePercentage);
                }
            }

            /// <summary>
            /// Returns the realtive negative percentage of the item (taking into account the total positive percentage versus the total negative percentage)
            /// </summary>
            public double RelativeNegativePercentage
            {
                // This mirrors RelativePositivePercentage, and with finite totals the two shares
                // add up to 1 in every branch.
                get
                {
                    if (Double.IsNaN(TotalNegativePercentage))
                    {
                        if (Double.IsNaN(TotalPositivePercentage))
                        {
                            return 0.5d;
                        }
                        else
                        {
                            return 0d;
                        }
                    }
                    if (Double.IsNaN(TotalPositivePercentage))
                    {
                        return 1;
                    }
                    if ((TotalPositivePercentage + TotalNegativePercentage) == 0d)
                    {
                        return 0.5d;
                    }
                    return TotalNegativePercentage / (TotalPositivePercentage + TotalNegativePercentage);
                }
            }
            #endregion

            #region constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="WeightedParetoItem"/> class.
            /// </summary>
            public WeightedParetoItem()
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="WeightedParetoItem"/> class.
            /// </summary>
            /// <param name="aName">A name.</param>
            /// <param name="aPercentage">A percentage.</param>
            /// <param name="aNegativePercentage">A negative percentage.</param>
            /// <param name="aPositivePercentage">A positive percentage.</param>
            /// <param name="aValue">A value</param>
            public WeightedParetoItem(string aName, double aPercentage, double aNegativePercentage, double aPositivePercentage, float aValue)
                : this(aName, aPercentage, aNegativePercentage, aPositivePercentage)
            {
                // The float argument is widened into the double field after the chained
                // constructors have set the name and the three percentages.
                value = aValue;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="WeightedParetoItem"/> class.
            /// </summary>
            /// <param name="aName">A name.</param>
            /// <param name="aPercentage">A percentage.</param>
            /// <param name="aNegativePercentage">A negative percentage.</param>
            /// <param name="aPositivePercentage">A positive percentage.</param>
            public WeightedParetoItem(string aName, double aPercentage, double aNegativePercentage, double aPositivePercentage)
                : this(aPercentage, aNegativePercentage, aPositivePercentage)
            {
                // The chain runs first, so the percentages are stored before the name.
                name = aName;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="WeightedParetoItem"/> class.
            /// </summary>
            /// <param name="aPercentage">A percentage.</param>
            /// <param name="aNegativePercentage">A negative percentage.</param>
            /// <param name="aPositivePercentage">A positive percentage.</param>
            public WeightedParetoItem(double aPercentage, double aNegativePercentage, double aPositivePercentage)
            {
                // The percentage field is written directly, so percentageSet stays false here.
                percentage = aPercentage;
                negativePercentage = aNegativePercentage;
                positivePercentage = aPositivePercentage;
            }

            

            #endregion
        }
        #endregion

        #region protected variables

        //Minimum width of the cost column
        private const int minCostWidth = 40;

        //Minimum width of the statistics column
        private const int _minStatsWidth = 90;

        //Width of the largest name
        protected float largestNameWidth;

        //Largest percentage of the paretos
        protected double largestPareto;

        //Largest weight of the paretos
        protected double largestWeight;

        //Vertical position of the next item
        protected int currentY;

        //Graphics used to measure strings
        protected Graphics auxGraphics;

        /// <summary>
        /// The not-weighted drawing reassigns this brush for each row and disposes it right after
        /// the fill.
        /// </summary>
        protected Brush paretoBrush;

        protected Brush negativeBrush;

        protected Brush positiveBrush;

        //Header texts
        protected string factorHeader;

        protected string priorityHeader;

        protected string barHeader;

        /// <summary>
        /// LoadPareto and DrawDefinitiveControl hold this lock, so a paint never runs in the middle
        /// of a load on another thread that also takes it.
        /// </summary>
        protected object thisLock = new object();

        //Type of the control
        protected ParetoType typeOfPareto = ParetoType.NotAssigned;

        //Color of the pareto
        protected Color paretoColor = Color.Blue;

        //Negative color inside the WeightedPareto
        protected Color negativeColor = Color.Gray;

        //Positive color inside the WeightedPareto
        protected Color positiveColor = Color.FloralWhite;

        //Distinguished color inside the WeightedPareto
        protected Color distinguishedColor = Color.Coral;

        //Height of each pareto
        protected int itemHeight = 20;

        //Width of the name box
        protected int namesWidth = 60;

        /// <summary>
        /// The DisplayCostOrDuration setter and ReloadPareto reset this width to minCostWidth or 0.
        /// UpdateCostOrDurationColumnWidth then only widens it.
        /// </summary>
        protected int costWidth = minCostWidth;

        //Width of the percentage box
        protected int _statsWidth = 70;

        /// <summary>
        /// This is the width of the leftmost value column. LoadPareto widens it to the widest Value
        /// text, and nothing in this class narrows it again.
        /// </summary>
        protected int percentageAreaWidth = 40;

        //Contains all the data for the paretos
        protected List<WeightedParetoItem> data = new List<WeightedParetoItem>();

        //All the visible rectangles
        protected List<Rectangle> rectangles = new List<Rectangle>();

        //All the visible ids 
        protected List<int> indexes = new List<int>();

        //All the items that are going to be paint with a different color
        protected List<int> distinguisedItems = new List<int>();

        //Font of pareto names
        protected Font theFont = new System.Drawing.Font("Tahoma", 8.0F);

        //Separation between items
        protected int itemVerticalSeparation = 4;

        /// <summary>
        /// This fraction of the control width is reserved for the bar area, and the text columns
        /// share the rest. For example, a width of 500 leaves maxItemSize = 500 - 500 * 0.6 = 200
        /// pixels for the names, value, statistics and cost columns.
        /// </summary>
        protected float paretoMinSize = 0.6f;

        //Current rectangle selected
        protected int selectedRectangle = -1;

        //For changing the gradient to highlight paretos
        protected int dif = 90;

        //Padding for the paretos
        protected Padding internalPadding = new Padding(0);

        //Border color for the headers
        private Color headerBackColor = Color.DarkGray;

        //Bar gradient color
        private Color barBackColor1 = Color.White;

        //Bar gradient color
        private Color barBackColor2 = Color.LightGray;

        //Set this to true if you want to draw the header
        private bool drawHeader = true;

        //Font of the headers
        private Font headerFont = new Font("Tahoma", 8.0F, FontStyle.Bold);

        //Indicates if percentages are displayed
        private bool drawPercentages = true;

        /// <summary>
        /// When this is on, the weighted drawing paints a translucent red line at the middle of the
        /// bar area.
        /// </summary>
        private bool drawVerticalLine = true;

        /// <summary>
        /// The stats column starts visible, but _statsWidth is only raised to _minStatsWidth once
        /// the DisplayStats setter runs or a load measures at least one item.
        /// </summary>
        private bool _isStatsDisplayed = true;

        /// <summary>
        /// The cost column and the statistics values of 10 or more share this formatter. Each use
        /// loads a value and then converts it, so nothing else may load a value between those two
        /// calls.
        /// </summary>
        private NumberValueHandler costValueHandler = new NumberValueHandler();

        /// <summary>
        /// The designer container is created in InitializeComponent and disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets a value indicating whether [draw vertical line].
        /// </summary>
        /// <value><c>true</c> if [draw vertical line]; otherwise, <c>false</c>.</value>
        public bool DrawVerticalLine
        {
            get
            {
                return this.drawVerticalLine;
            }
            set
            {
                this.drawVerticalLine = value;
            }
        }

        /// <summary>
        /// Gets or sets the header font.
        /// </summary>
        /// <value>The header font.</value>
        public Font HeaderFont
        {
            get { return headerFont; }
            // This setter and the other plain colour, font and text setters here do not invalidate
            // the control, so a new value appears at the next repaint.
            set { headerFont = value; }
        }

        public Color BarBackColor1
        {
            get { return barBackColor1; }
            set { barBackColor1 = value; }
        }

        public Color BarBackColor2
        {
            get { return barBackColor2; }
            set { barBackColor2 = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [draw header].
        /// </summary>
        /// <value><c>true</c> if [draw header]; otherwise, <c>false</c>.</value>
        public bool DrawHeader
        {
            get { return drawHeader; }
            // The rows start below the header only when layout runs, so a change here moves
            // existing rows after the next ReloadPareto or LoadPareto.
            set { drawHeader = value; }
        }

        /// <summary>
        /// Gets or sets the header back color.
        /// </summary>
        /// <value>The header back color.</value>
        public Color HeaderBackColor
        {
            get { return headerBackColor; }
            set { headerBackColor = value; }
        }

        /// <summary>
        /// Gets or sets the bar header.
        /// </summary>
        /// <value>The bar header.</value>
        public string BarHeader
        {
            get { return barHeader; }
            set { barHeader = value; }
        }

        /// <summary>
        /// Gets or sets the priority header.
        /// </summary>
        /// <value>The priority header.</value>
        public string PriorityHeader
        {
            get { return priorityHeader; }
            set { priorityHeader = value; }
        }

        /// <summary>
        /// Gets or sets the factor header.
        /// </summary>
        /// <value>The factor header.</value>
        public string FactorHeader
        {
            get { return factorHeader; }
            set { factorHeader = value; }
        }

        /// <summary>
        /// Gets or sets the internal padding.
        /// </summary>
        /// <value>The internal padding.</value>
        public Padding InternalPadding
        {
            get { return internalPadding; }
            // The padding is read during layout and painting, so existing rectangles keep their
            // old offsets until the next reload.
            set { internalPadding = value; }
        }

        /// <summary>
        /// Gets or sets the gradient visual dif.
        /// </summary>
        /// <value>The gradient visual dif.</value>
        public int GradientDif
        {
            get { return dif; }
            set
            {
                // Values outside 0 to 255 are ignored and the previous value is kept. The value is
                // the per-channel colour shift GetItemBrush uses for the bar gradients.
                if ((value >= 0) && (value <= 255))
                {
                    dif = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the item vertical separation.
        /// </summary>
        /// <value>The item vertical separation.</value>
        public int ItemVerticalSeparation
        {
            get { return itemVerticalSeparation; }
            // The separation is added to currentY only during layout, so it takes effect after the
            // next reload.
            set { itemVerticalSeparation = value; }

        }

        /// <summary>
        /// These designer attributes attach to the Font override below, even though the doc comment
        /// sits between them.
        /// </summary>
        [
            System.ComponentModel.Category("Layout"),
            System.ComponentModel.Description("The font used to display text in the control.")
        ]

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>The font.</value>
        public override Font Font
        {
            get { return theFont; }
            set
            {
                // Replacing the font repaints the control but does not re-measure text, so the
                // column widths from the previous font stay until the next load or reload.
                theFont = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the height of the item.
        /// </summary>
        /// <value>The height of the item.</value>
        public int ItemHeight
        {
            get { return itemHeight; }
            set
            {
                // Existing rectangles keep their old height, because only layout reads itemHeight,
                // so Invalidate alone repaints the old geometry.
                itemHeight = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the type of the pareto.
        /// </summary>
        /// <value>The type of the pareto.</value>
        public ParetoType TypeOfPareto
        {
            get
            {
                return typeOfPareto;
            }
            set
            {
                // The layout is rebuilt only when the type really changes. Switching to Weighted
                // runs AddValue's checks on every held item, so this setter throws ParetoException
                // when any item fails CheckIfValuesAreCorrect.
                ParetoType oldParetoType = typeOfPareto;
                typeOfPareto = value;
                if (oldParetoType != value)
                {
                    ReloadPareto();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the pareto color.
        /// </summary>
        /// <value>The color of the pareto.</value>
        public Color ParetoColor
        {
            get { return paretoColor; }
            set { paretoColor = value; }
        }

        /// <summary>
        /// Gets or sets the color of the negative.
        /// </summary>
        /// <value>The color of the negative.</value>
        public Color NegativeColor
        {
            get { return negativeColor; }
            set { negativeColor = value; }
        }

        /// <summary>
        /// Gets or sets the color of the positive.
        /// </summary>
        /// <value>The color of the positive.</value>
        public Color PositiveColor
        {
            get { return positiveColor; }
            set { positiveColor = value; }
        }

        /// <summary>
        /// Gets the size of the pareto.
        /// </summary>
        /// <value>The size of the pareto.</value>
        public Size ParetoSize
        {
            get
            {
                // The height comes from the lowest rectangle bottom plus 3 pixels. For example,
                // with a header, zero padding, rows 20 high and a separation of 4, the rows start
                // at 24, 48 and 72, so the last bottom is 92 and the size is Width by 95. There is
                // no height when no rectangles exist or RiskToBeDrawn finds nothing drawable.
                int maxBottomRectangle = Int32.MinValue;

                foreach (Rectangle r in rectangles)
                {
                    if (r.Bottom > maxBottomRectangle)
                    {
                        maxBottomRectangle = r.Bottom;
                    }
                }

                if (maxBottomRectangle == Int32.MinValue)
                {
                    return Size.Empty;
                }
                else
                {
                    if (RiskToBeDrawn())
                    {
                        return new Size(Width, maxBottomRectangle + 3); // surround the control client area by 3 pixel width
                    }
                    else
                    {
                        return Size.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [draw percentages].
        /// </summary>
        /// <value><c>true</c> if [draw percentages]; otherwise, <c>false</c>.</value>
        public bool DrawPercentages
        {
            get { return drawPercentages; }
            set { drawPercentages = value; }
        }

        private bool isCostDisplayed;
        public bool DisplayCostOrDuration
        {
            get
            {
                return this.isCostDisplayed;
            }
            set
            {
                // The width is reset to its minimum or to 0 before ReloadPareto regrows it from
                // the items' formatted costs.
                isCostDisplayed = value;
                if (value)
                {
                    costWidth = minCostWidth;
                }
                else
                {
                    costWidth = 0;
                }
                ReloadPareto();
                Invalidate();
            }
        }

        public bool DisplayStats
        {
            get
            {
                return _isStatsDisplayed;
            }
            set
            {
                // Showing the column starts it at _minStatsWidth, hiding it sets the width to 0,
                // and the reload then widens it to the widest statistics text.
                _isStatsDisplayed = value;
                if (value)
                {
                    _statsWidth = _minStatsWidth;
                }
                else
                {
                    _statsWidth = 0;
                }
                ReloadPareto();
                Invalidate();
            }
        }

        private ParetoBarRepresentation _barRepresentation;
        public ParetoBarRepresentation BarRepresentation
        {
            get { return _barRepresentation; }
            set
            {
                // The representation chooses which values weighted rows use: Variance uses
                // Percentage and the Total* values, and any other value uses the LarsStddev_*
                // values. The reload recomputes largestWeight and every rectangle from that
                // choice.
                _barRepresentation = value;
                ReloadPareto();
                Invalidate();
            }
        }

        public int CostOrDurationPrecisionCustom
        {
                get { return this.costValueHandler.PrecisionCustom; }
                set
                {
                    // The precision changes the text width of costs and of statistics values of 10
                    // or more, so a relayout happens only when one of those columns is shown.
                    this.costValueHandler.PrecisionCustom = value;
                    if (this.DisplayCostOrDuration || this.DisplayStats)
                    {
                        ReloadPareto();
                        Invalidate();
                    }
                }
        }

        /// <summary>
        /// Gets the header rectangle.
        /// </summary>
        /// <value>The header rectangle.</value>
        protected Rectangle HeaderRectangle
        {
            get
            {
                // Only the header gradient brush uses this rectangle, as its bounds. It is as wide
                // as the bar area, but its left edge is the left padding.
                return new Rectangle(InternalPadding.Left, internalPadding.Top, InternalWidth, itemHeight);
            }
        }

        /// <summary>
        /// Gets the width of the internal.
        /// </summary>
        /// <value>The width of the internal.</value>
        protected int InternalWidth
        {
            get
            {
                // The bar area gets what the four text columns and the padding leave. For example,
                // a width of 500 with names 110, value 40, statistics 90, cost 40 and no padding
                // leaves 500 - 110 - 40 - 90 - 40 = 220.
                return Width - namesWidth - InternalPadding.Horizontal - percentageAreaWidth - _statsWidth - costWidth;
            }
        }

        protected int HorizontalStartPosition
        {
            get
            {
                // This is the left x of the bar area. With the same example it is 0 + 110 + 40 +
                // 90 + 40 = 280, and 280 + 220 reaches the right edge.
                return namesWidth + InternalPadding.Left + percentageAreaWidth + _statsWidth + costWidth;
            }
        }

        #endregion

        #region public EventHandlers
        /// <summary>
        /// Occurs when [item selected].
        /// </summary>
        public event ItemSelection ItemSelected;
        /// <summary>
        /// Occurs when [item double click].
        /// </summary>
        public event ItemSelection ItemDoubleClick;
        /// <summary>
        /// Occurs when [item right click].
        /// </summary>
        public event ItemRightClickEventHandler ItemRightClick;
        /// <summary>
        /// Occurs when [nothing right click].
        /// </summary>
        public event NothingRightClickEventHandler NothingRightClick;
        /// <summary>
        /// Occurs when [item properties requested].
        /// </summary>
        public event ItemSelection ItemPropertiesRequested;

        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="WeightedParetoControl"/> class.
        /// </summary>
        public WeightedParetoControl()
        {
            // User painting into an off-screen buffer lets DrawDefinitiveControl draw the whole
            // control without visible flicker.
            SetStyle(ControlStyles.UserPaint |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer, true);

            // The Graphics of this separate control is used only to measure strings during layout.
            // It lives until Dispose, so layout can measure even before this control has a handle.
            Control aux = new Control("");
            auxGraphics = aux.CreateGraphics();

            InitializeComponent();
            // Custom precision makes CostOrDurationPrecisionCustom govern the digits of costs and
            // of statistics values of 10 or more.
            costValueHandler.Precision = ValueHandlerPrecision.Custom;
        }
        #endregion

        #region public methods

        /// <summary>
        /// Gets the rectangle from the guid in the WeightedPareto.
        /// </summary>
        /// <param name="guid">The guid.</param>
        /// <returns></returns>
        public Rectangle GetRectangleFromGuid(Guid guid)
        {
            //Searching data
            for (int i = 0; i < data.Count; i++)
            {
                // Each item's stored text is parsed and compared with the requested GUID. The
                // index found in data also addresses rectangles, because AddValue adds a stored
                // item and its rectangle together.
                if (new Guid(data[i].Guid) == guid)
                {
                    return rectangles[i];
                }
            }
            return Rectangle.Empty;
        }

        /// <summary>
        /// Distinguishes the paretos.
        /// </summary>
        /// <param name="indexes">The indexes.</param>
        public void DistinguishParetos(List<int> indexes)
        {
            // The caller's list is kept by reference, not copied, so later edits to it change the
            // highlighting. ClearPareto empties that same list object.
            distinguisedItems = indexes;
            ForceInvalidate();
        }

        /// <summary>
        /// Clears the pareto.
        /// </summary>
        /// <param name="refresh">if set to <c>true</c> [refresh].</param>
        /// <param name="initializeParetoType">if set to <c>true</c> [initialize pareto type].</param>
        public virtual void ClearPareto(bool refresh, bool initializeParetoType)
        {
            // All parallel lists and the selection are emptied. The column widths, largestPareto
            // and largestWeight keep their values until the next load.
            data.Clear();
            rectangles.Clear();
            indexes.Clear();
            distinguisedItems.Clear();
            selectedRectangle = -1;

            if (initializeParetoType)
            {
                // The field is written directly, so the TypeOfPareto setter's reload does not run.
                typeOfPareto = ParetoType.NotAssigned;
            }

            if (refresh)
                ForceInvalidate();
        }

        /// <summary>
        /// Reloads the pareto data
        /// </summary>
        public virtual void ReloadPareto()
        {
            // A snapshot is needed because AddValue appends to data again. Iterating data while
            // AddValue grows it would fail.
            List<WeightedParetoItem> auxData = new List<WeightedParetoItem>(data);
            data.Clear();
            rectangles.Clear();
            indexes.Clear();

            int maxItemSize;
            int aux;

            // Column widths are reset to their minimums and then regrown over the items, so a
            // column can shrink after a smaller value or a hidden column.
            costWidth = DisplayCostOrDuration ? minCostWidth : 0;
            _statsWidth = DisplayStats ? _minStatsWidth : 0;
            foreach (WeightedParetoItem item in auxData)
            {
                UpdateCostOrDurationColumnWidth(item);
                UpdateStatsColumnWidth(item);
            }

            // The text columns may take at most the width left after the bar area's 60 percent
            // share. For example, 500 - 500 * 0.6 = 200 pixels.
            maxItemSize = (int)(this.Size.Width - this.Size.Width * paretoMinSize);
            aux = 10;
            // Long names are capped so the bar area keeps its share. For example, with maxItemSize
            // 200, a 150-pixel name, value 40, statistics 90 and cost 40, the needed width is 150
            // + 1 + 10 + 40 + 90 + 40 = 331, which is over 200, so namesWidth becomes 200 - 40 -
            // 90 - 40 = 30 and the names are trimmed with an ellipsis when drawn.
            if (largestNameWidth + 1 + aux + this.percentageAreaWidth + _statsWidth + this.costWidth > maxItemSize)
            {
                namesWidth = maxItemSize - this.percentageAreaWidth - _statsWidth - costWidth;
            }
            else
            {
                namesWidth = (int)largestNameWidth + 1 + aux;
            }

            // Layout restarts at the top padding, and the header height and separation are skipped
            // when a header is drawn.
            currentY = InternalPadding.Top;
            if (drawHeader)
            {
                currentY += itemHeight + itemVerticalSeparation;
            }

            // Every row of a weighted pareto is scaled against the largest weight of all items.
            if (TypeOfPareto == ParetoType.Weighted)
            {
                SetLargestWidth(auxData);
            }

            foreach (WeightedParetoItem item in auxData)
            {
                AddValue(item);
            }

            // The previous selection is reapplied without raising ItemSelected. SelectRectangle
            // throws unless the stored index is -1 or still within rectangles.
            SelectRectangle(selectedRectangle, false);
        }

        /// <summary>
        /// The result is the largest non-null CostOrDuration among the stored items, or null when
        /// no item has one or data is empty.
        /// </summary>
        public double? getMaxCost()
        {
            double? max = null;
            foreach (WeightedParetoItem item in data)
            {
                if (item.CostOrDuration != null)
                {
                    if (max == null)
                    {
                        max = item.CostOrDuration;
                    }
                    else
                    {
                        max = Math.Max((double)max, (double)item.CostOrDuration);
                    }
                }
            }
            return max;
        }

        /// <summary>
        /// Loads the paretos.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        public virtual bool LoadPareto(List<WeightedParetoItem> data)
        {
            // The lock keeps a paint from reading the lists and widths while they are reset and
            // rebuilt here.
            lock (thisLock)
            {
                int maxItemSize;
                int margin;

                selectedRectangle = -1;

                // The widths and maxima restart from 0, so only the incoming items size the
                // columns, apart from percentageAreaWidth, which only grows.
                largestWeight = 0;
                largestPareto = 0;
                largestNameWidth = 0;
                costWidth = 0;
                _statsWidth = 0;

                //Buscamos los items mas grandes dentro del control, para ver el space
                //que hay que reservar para colocarlo
                SizeF strSize;
                // Within this method the parameter named data hides the field, so this loop and
                // the later AddValue loop read the incoming list, while AddValue stores into the
                // field.
                foreach (WeightedParetoItem aux in data)
                {
                    strSize = auxGraphics.MeasureString(aux.Name, theFont);

                    if (strSize.Width > largestNameWidth)
                    {
                        largestNameWidth = strSize.Width;
                    }

                    // Values are formatted with one optional decimal, the same format the drawing
                    // uses. For example, 12.34 measures as "12.3", and the default -1 measures as
                    // "-1".
                    SizeF strSize2 = auxGraphics.MeasureString(aux.Value.ToString("0.#"), theFont);

                    if (strSize2.Width > percentageAreaWidth)
                    {
                        percentageAreaWidth = (int)auxGraphics.MeasureString(aux.Value.ToString("0.#"), theFont).Width + 1;
                    }

                    UpdateCostOrDurationColumnWidth(aux);
                    UpdateStatsColumnWidth(aux);

                    // These maxima use the raw Percentage and totals. For a weighted pareto,
                    // SetLargestWidth recomputes both afterwards from the chosen representation,
                    // while a not-weighted pareto scales its bars by the largestPareto found here.
                    if (!Double.IsNaN(aux.Percentage))
                    {
                        if (aux.Percentage > largestPareto)
                        {
                            largestPareto = aux.Percentage;
                        }

                        if ((Double.IsNaN(aux.TotalPositivePercentage)) && (Double.IsNaN(aux.TotalNegativePercentage)))
                        {
                            // An item with no numeric parts counts half its percentage on each
                            // side. For example, a Percentage of 0.6 with both totals NaN makes
                            // largestWeight at least 0.3.
                            if ((aux.Percentage / 2.0) > largestWeight)
                            {
                                largestWeight = (aux.Percentage / 2.0);
                            }
                        }
                        else
                        {
                            if (!Double.IsNaN(aux.TotalNegativePercentage))
                            {
                                if ((aux.TotalNegativePercentage) > largestWeight)
                                {
                                    largestWeight = (aux.TotalNegativePercentage);
                                }
                            }
                            if (!Double.IsNaN(aux.TotalPositivePercentage))
                            {
                                if ((aux.TotalPositivePercentage) > largestWeight)
                                {
                                    largestWeight = (aux.TotalPositivePercentage);
                                }
                            }
                        }
                    }

                }

                //Ajustamos el nameswidth para que podamos mostrarlos y no se superpongan con la barra de pareto
                maxItemSize = (int)(this.Size.Width - this.Size.Width * paretoMinSize);
                margin = 10;

                // The same cap on the names column as in ReloadPareto, here with the freshly
                // measured widths.
                if (largestNameWidth + 1 + margin + this.percentageAreaWidth + _statsWidth + costWidth > maxItemSize)
                {
                    namesWidth = maxItemSize - this.percentageAreaWidth - _statsWidth - costWidth;
                }
                else
                {
                    namesWidth = (int)largestNameWidth + 1 + margin;
                }
                currentY = InternalPadding.Top;
                if (drawHeader)
                {
                    currentY += itemHeight + itemVerticalSeparation;
                }
                // Every row of a weighted pareto is scaled against the largest weight of all items.
                if (TypeOfPareto == ParetoType.Weighted)
                {
                    // largestWeight must be set before the first AddValue, since every weighted
                    // width and position divides by it.
                    SetLargestWidth(data);
                }

                //Y vamos añadiendo los rectangulos en el sitio adecuado
                foreach (WeightedParetoItem anItem in data)
                {
                    AddValue(anItem);
                }

                // The control height fits the rows when there is something drawable. Otherwise it
                // fills the parent from this control's Top down, which needs a Parent at that
                // point.
                Size newSize = Size;
                if (ParetoSize.Height > 0)
                {
                    newSize.Height = ParetoSize.Height;
                }
                else
                {
                    newSize.Height = Parent.Height - Top;
                }

                //Force control height w/o lose the width:
                InvokeMethods.SetControlSize(this, newSize);

                // The method returns true whenever it returns at all; invalid weighted items
                // surface as a ParetoException from AddValue instead.
                return true;
            }
        }

        private void UpdateCostOrDurationColumnWidth(WeightedParetoItem item)
        {
            if (DisplayCostOrDuration)
            {
                if (item.CostOrDuration != null)
                {
                    costValueHandler.LoadValue(item.CostOrDuration.Value);
                    // The column never drops below minCostWidth and never shrinks within a pass.
                    // For example, a formatted cost 55.3 pixels wide gives max(40, max(costWidth,
                    // 56.3)), truncated to 56.
                    costWidth = (int)(Math.Max(minCostWidth, Math.Max(costWidth, auxGraphics.MeasureString(costValueHandler.ConvertToString(), theFont).Width + 1)));
                }
            }
        }

        private void UpdateStatsColumnWidth(WeightedParetoItem item)
        {
            if (DisplayStats)
            {
                string statsString = FormatStatisticsString(item);
                // The width grows to the measured statistics text plus one pixel, but never below
                // _minStatsWidth, and it is truncated to an int.
                _statsWidth = (int)(Math.Max(_minStatsWidth, Math.Max(_statsWidth, auxGraphics.MeasureString(statsString, theFont).Width + 1)));
            }
        }

        private string FormatStatisticsString(WeightedParetoItem item)
        {
            double mean = item.StatisticsMean;
            double stddev = item.StatisticsStdDev;

            string meanString = "";
            // Values under 10, negatives included, get two fixed decimals, so 3.14159 becomes
            // "3.14". Larger values go through costValueHandler with its custom precision. A full
            // result looks like "3.14 / 0.50".
            if (mean < 10)
            {
                meanString = String.Format("{0:0.00}", mean);
            }
            else
            {
                // Loading a value here replaces the handler's current value, so a caller that
                // loaded a cost must convert it before calling this method.
                costValueHandler.LoadValue(mean);
                meanString = costValueHandler.ConvertToString();
            }

            string stddevString = "";
            if (stddev < 10)
            {
                stddevString = String.Format("{0:0.00}", stddev);
            }
            else
            {
                costValueHandler.LoadValue(stddev);
                stddevString = costValueHandler.ConvertToString();
            }

            return String.Concat(meanString, " / ", stddevString);
        }

        public int GetSelectedRectangle()
        {
            return selectedRectangle;
        }

        /// <summary>
        /// Selects the rectangle.
        /// </summary>
        /// <param name="i">The i.</param>
        /// <param name="throwEvent">if set to <c>true</c> [throw event].</param>
        public void SelectRectangle(int i, bool throwEvent)
        {
            int lastSelectedRectangle = selectedRectangle;
            // Only -1 or an existing row index is accepted; -1 clears the selection.
            if (i >= 0 && i < rectangles.Count || i == -1)
            {
                selectedRectangle = i;

                //Si queremos que lance un evento
                if (throwEvent)
                {
                    if (ItemSelected != null)
                    {
                        if (i != -1)
                        {
                            // indexes[i] equals i, because AddValue appends indexes.Count each
                            // time, so the event receives the row position and its item.
                            ItemSelected(indexes[i], data[i]);
                        }
                        else
                        {
                            ItemSelected(-1, null);
                        }
                    }
                }

                // The repaint happens only when the selection changes, but ItemSelected still
                // fires when the same row is selected again.
                if (i != lastSelectedRectangle)
                {
                    ForceInvalidate();
                }
            }
            else
            {
                // An out-of-range index leaves the current selection untouched and throws.
                throw new ParetoException(Properties.Resources.selectedRectangleNotExistException);
            }
        }

        /// <summary>
        /// Selects the rectangle.
        /// </summary>
        /// <param name="index">The i.</param>
        /// <param name="throwEvent">if set to <c>true</c> [throw event].</param>
        public void SelectItem(int index, bool throwEvent)
        {
            // -1 clears the selection. Any other index that is not in indexes is ignored without
            // an exception.
            if (index != -1)
            {
                if (indexes.Contains(index))
                {
                    // Since indexes[k] equals k, this selects row number index.
                    SelectRectangle(indexes[index], throwEvent);
                }
            }
            else
            {
                SelectRectangle(index, throwEvent);
            }
        }

        /// <summary>
        /// Checks if the percentages of total >= existing - error and they don't exceed the maximun value
        /// </summary>
        /// <param name="aValue"></param>
        /// <param name="aPositive"></param>
        /// <param name="aNegative"></param>
        /// <returns></returns>
        private bool CheckIfValuesAreCorrect(double aValue, double aPositive, double aNegative)
        {
            // The parts must add up to the total within 0.01 before rounding. For example, 0.5 =
            // 0.3 + 0.195 passes with a difference of 0.005, while 0.5 against 0.3 + 0.1 fails.
            // NaN compares false, so a NaN total or part passes this test and the range tests
            // below.
            if (Math.Abs((aValue - aPositive - aNegative)) >= 0.01)
            {
                return false;
            }

            // Rounding to three places lets values such as 1.0004 pass the range checks as 1.0.
            aValue = Math.Round((double)aValue, 3);
            aPositive = Math.Round((double)aPositive, 3);
            aNegative = Math.Round((double)aNegative, 3);

            if (aValue < 0.0 || aValue > 1.0)
            {
                return false;
            }

            if (aPositive < 0.0 || aPositive > 1.0)
            {
                return false;
            }

            if (aNegative < 0.0 || aNegative > 1.0)
            {
                return false;
            }

            return true;
        }
        #endregion

        #region protected methods

        /// <summary>
        /// largestPareto and largestWeight are recomputed from the values of the current bar
        /// representation, so switching between Variance and the standard deviation values rescales
        /// every weighted row.
        /// </summary>
        private void SetLargestWidth(IList<WeightedParetoItem> items)
        {
            largestWeight = 0;
            largestPareto = 0;

            double aPercentage;
            double aNegativePercentage;
            double aPositivePercentage;

            foreach (WeightedParetoItem item in items)
            {

                if (_barRepresentation == ParetoBarRepresentation.Variance)
                {
                    aPercentage = item.Percentage;
                    aNegativePercentage = item.TotalNegativePercentage;
                    aPositivePercentage = item.TotalPositivePercentage;
                }
                else
                {
                    aPercentage = item.LarsStddev_Percentage;
                    aNegativePercentage = item.LarsStddev_TotalNegativePercentage;
                    aPositivePercentage = item.LarsStddev_TotalPositivePercentage;
                }

                // Whether an item counts is decided by its Percentage, whichever representation
                // supplies the compared values.
                if (!Double.IsNaN(item.Percentage))
                {
                    if (aPercentage > largestPareto)
                    {
                        largestPareto = aPercentage;
                    }

                    // With no numeric parts, half of the percentage counts on each side. For
                    // example, a standard deviation percentage of 0.4 gives a weight of 0.2.
                    if ((Double.IsNaN(aPositivePercentage)) && (Double.IsNaN(aNegativePercentage)))
                    {
                        if ((aPercentage / 2.0) > largestWeight)
                        {
                            largestWeight = (aPercentage / 2.0);
                        }
                    }
                    else
                    {
                        if (!Double.IsNaN(aNegativePercentage))
                        {
                            if ((aNegativePercentage) > largestWeight)
                            {
                                largestWeight = (aNegativePercentage);
                            }
                        }
                        if (!Double.IsNaN(item.TotalPositivePercentage))
                        {
                            if ((aPositivePercentage) > largestWeight)
                            {
                                largestWeight = (aPositivePercentage);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the value.
        /// </summary>
        /// <param name="anItem">A item.</param>
        protected virtual void AddValue(WeightedParetoItem anItem)
        {
            //Checking values
            int width = 0;
            int posX = 0;

            // The pareto type decides both the scale and the placement. The row's y position and
            // the list updates after the switch are shared by all cases.
            switch (TypeOfPareto)
            {
                //Calculus for the weighted pareto
                case ParetoType.Weighted:

                    //Checking type, values and adding it to the data
                    if (typeOfPareto != ParetoType.Weighted)
                    {
                        throw new ParetoException(Properties.Resources.paretoNotWeightedException);
                    }

                    // The sum and range checks use Percentage and the Total* values even when the
                    // standard deviation values are drawn.
                    if (
                    !CheckIfValuesAreCorrect(
                                                anItem.Percentage,
                                                anItem.TotalPositivePercentage,
                                                anItem.TotalNegativePercentage
                                            )
                        )
                    {
                        throw new ParetoException(Properties.Resources.wrongValuesException);
                    }
                    // The loaders set the largest weight over all their items before the first
                    // one is added, so every row is laid out against the same maximum.
                    data.Add(anItem);

                    double aPercentage;
                    double aNegativePercentage;
                    double aPositivePercentage;
                    if (_barRepresentation == ParetoBarRepresentation.Variance)
                    {
                        aPercentage = anItem.Percentage;
                        aNegativePercentage = anItem.TotalNegativePercentage;
                        aPositivePercentage = anItem.TotalPositivePercentage;
                    }
                    else
                    {
                        aPercentage = anItem.LarsStddev_Percentage;
                        aNegativePercentage = anItem.LarsStddev_TotalNegativePercentage;
                        aPositivePercentage = anItem.LarsStddev_TotalPositivePercentage;
                    }

                    // Both halves are scaled against largestWeight, so the full bar area spans 2 *
                    // largestWeight. For example, an InternalWidth of 220, a value of 0.5 and a
                    // largestWeight of 0.4 give 220 * 0.5 / 0.8 = 137 pixels. A NaN or zero value
                    // becomes a 1-pixel bar.
                    if (!Double.IsNaN(aPercentage) && (aPercentage != 0))
                    {
                        width = (int)((InternalWidth * aPercentage) / (largestWeight * 2));
                    }
                    else
                    {
                        width = 1;
                    }

                    if (width != 1)
                    {
                        if (!Double.IsNaN(aPositivePercentage))
                        {
                            // The bar starts left of the centre by the positive part's share of
                            // half the area. For example, 110 - 110 * 0.3 / 0.4 = 27.5, plus a
                            // start of 280, gives x 307. With a width of 137 the bar ends at 444,
                            // and the centre is at 390.
                            posX = (int)(((InternalWidth) / 2 - ((InternalWidth / 2) * aPositivePercentage) / largestWeight) + HorizontalStartPosition);
                        }
                        else
                        {
                            if (!Double.IsNaN(aNegativePercentage))
                            {
                                // With no positive part the bar starts at the centre and extends
                                // right.
                                posX = (int)(InternalWidth / 2 + HorizontalStartPosition);
                            }
                            else
                            {
                                // With neither part, half the percentage lies on each side of the
                                // centre, so the bar is centred.
                                posX = (int)((InternalWidth / 2 - ((InternalWidth / 2) * ((aPercentage) / 2)) / largestWeight) + HorizontalStartPosition);
                            }
                        }
                    }
                    else
                    {
                        // A 1-pixel bar marks the centre of the bar area.
                        posX = (int)(InternalWidth / 2 + HorizontalStartPosition);
                    }
                    break;

                //Calculus for the not weighted pareto
                case ParetoType.NotWeighted:

                    // Not-weighted items are stored without any value checks.
                    data.Add(anItem);

                    if (!Double.IsNaN(anItem.Percentage) && (anItem.Percentage != 0))
                    {
                        // The bars are proportional to the largest percentage. For example, 220 *
                        // 0.25 / 0.5 = 110 pixels, centred at (220 - 110) / 2 + 280 = 335.
                        width = (int)(InternalWidth * anItem.Percentage / largestPareto);
                    }
                    else
                    {
                        width = 1;
                    }

                    //Calculamos la posicion del rectangulo
                    posX = (InternalWidth - width) / 2 + HorizontalStartPosition;

                    break;
            }

            // Integer truncation can produce 0, so the width is raised to 1 to keep every row
            // visible and clickable.
            if (width == 0)
            {
                width = 1;
            }

            //Y se lo añadimos a la lista de rectangulos
            rectangles.Add(new Rectangle(posX, currentY, width, itemHeight));
            // Each row starts below the previous one by its height plus the separation, which
            // keeps the rectangles from overlapping.
            currentY += itemHeight + itemVerticalSeparation;
            // The value stored equals the row's own position, so indexes[i] is i.
            indexes.Add(indexes.Count);
        }

        /// <summary>
        /// Determine if the obtained risk is drawable or not
        /// </summary>
        /// <returns></returns>
        private bool RiskToBeDrawn()
        {
            // Nothing is drawable with no items. Otherwise one item with PercentageSet is enough.
            if (data.Count == 0)
            {
                return false;
            }

            bool oneIsDrawable = false;

            foreach (WeightedParetoItem item in data)
            {
                //Everything needs to be different than 0
                if (item.PercentageSet && !Double.IsNaN(item.Percentage) && (item.Percentage != 0.0))
                {
                    oneIsDrawable = true;
                }
            }

            return oneIsDrawable;
        }

        protected void DrawLineBackground(int lineNumber, Graphics g, Rectangle lineRectangle)
        {
            // Even rows get a flat, translucent barBackColor1 fill.
            if (lineNumber % 2 == 0)
            {
                using (Brush br = new SolidBrush(Color.FromArgb(100, barBackColor1)))
                {
                    g.FillRectangle(br, lineRectangle);
                }
            }
            else
            {
                // Odd rows get two mirrored gradients, barBackColor1 to barBackColor2 top down in
                // the upper half and in the opposite direction in the lower half.
                Rectangle topMargin = lineRectangle;
                topMargin.Height /= 2;

                using (Brush br = new System.Drawing.Drawing2D.LinearGradientBrush(topMargin, barBackColor1, barBackColor2, 90f))
                {
                    g.FillRectangle(br, topMargin);
                }

                Rectangle botMargin = topMargin;
                botMargin.Y += botMargin.Height;

                using (Brush br = new System.Drawing.Drawing2D.LinearGradientBrush(botMargin, barBackColor1, barBackColor2, 270))
                {
                    g.FillRectangle(br, botMargin);
                }
            }
        }

        /// <summary>
        /// Draws the control.
        /// </summary>
        /// <param name="g">The graphics to draw on.</param>
        protected override void DrawDefinitiveControl(Graphics g)
        {
            lock (thisLock)
            {
                // Any exception thrown while painting is caught and dropped by the empty catch at
                // the end, so a failure leaves whatever was already drawn.
                try
                {
                    //We check if the risk can be drawn. If not, a message indicating this is shown
                    if (!RiskToBeDrawn())
                    {
                        DrawNoVariance(g);
                    }
                    else
                    {
                        // The whole client area serves as the clip, so every row whose rectangle
                        // lies inside the control is painted.
                        Rectangle clipRectangle = ClientRectangle;

                        //string
                        StringFormat stringFormat = new StringFormat();
                        stringFormat.Alignment = StringAlignment.Near;
                        stringFormat.LineAlignment = StringAlignment.Center;

                        //Trimming
                        stringFormat.Trimming = StringTrimming.EllipsisCharacter;
                        // With no wrapping and ellipsis trimming, a name wider than namesWidth is
                        // cut with an ellipsis instead of spilling into the next column.
                        stringFormat.FormatFlags = StringFormatFlags.NoWrap;

                        //Pintamos la cabecera
                        if (drawHeader)
                        {
                            Font auxFont = headerFont;

                            using (Brush aux = new System.Drawing.Drawing2D.LinearGradientBrush(HeaderRectangle, headerBackColor, System.Drawing.Color.White, 90))
                            {
                                // The header cells follow the column order from left to right:
                                // value column, names, statistics, cost, then the bar area at
                                // HorizontalStartPosition.
                                Rectangle namesHeader = new Rectangle(InternalPadding.Left + percentageAreaWidth, internalPadding.Top, namesWidth - 1, itemHeight);
                                g.FillRectangle(aux, namesHeader);
                                g.DrawString(factorHeader, auxFont, Brushes.Black, namesHeader, stringFormat);

                                Rectangle percentageHeader = new Rectangle(internalPadding.Left, internalPadding.Top, percentageAreaWidth - 1, itemHeight);
                                SelleDor.Baseline.GUI.Common.PaintHelper.FillRoundedRectangleWithAntiAliasedCurves(g, aux, percentageHeader, 5, true, false);
                                g.DrawString(priorityHeader, auxFont, Brushes.Black, percentageHeader, stringFormat);


                                if (_isStatsDisplayed)
                                {
                                    Rectangle statsHeader = new Rectangle(
                                        namesWidth + percentageAreaWidth + InternalPadding.Left,
                                        internalPadding.Top,
                                        _statsWidth - 1,
                                        itemHeight);
                                    g.FillRectangle(aux, statsHeader);
                                    g.DrawString("Stats (m/sd)", auxFont, Brushes.Black, statsHeader, stringFormat);
                                }

                                if (isCostDisplayed)
                                {
                                    Rectangle costHeader = new Rectangle(
                                        namesWidth + percentageAreaWidth + _statsWidth + InternalPadding.Left,
                                        internalPadding.Top,
                                        costWidth - 1,
                                        itemHeight);
                                    g.FillRectangle(aux, costHeader);
                                    g.DrawString(Properties.Resources.costHeader, auxFont, Brushes.Black, costHeader, stringFormat);
                                }

                                Rectangle barHeader = new Rectangle(percentageAreaWidth + namesWidth + _statsWidth + costWidth + InternalPadding.Left, internalPadding.Top, InternalWidth, itemHeight);
                                SelleDor.Baseline.GUI.Common.PaintHelper.FillRoundedRectangleWithAntiAliasedCurves(g, aux, barHeader, 5, false, true);
                                string actualBarHeader = this.barHeader;
                                // The bar header's suffix shows which values the bars use, "
                                // (Var)" for Variance and " (SD)" for the standard deviation
                                // representation.
                                if (_barRepresentation == ParetoBarRepresentation.Variance)
                                {
                                    actualBarHeader += " (Var)";
                                }
                                else
                                {
                                    actualBarHeader += " (SD)";
                                }
                                g.DrawString(actualBarHeader, auxFont, Brushes.Black, barHeader, stringFormat);

                                // The up arrow is centred on the left quarter point of the bar
                                // area and the down arrow on the right quarter point, both drawn 5
                                // pixels above the top padding.
                                if (typeOfPareto == ParetoType.Weighted)
                                {
                                    //Pintamos las flechas indicativas del centro
                                    int width = Properties.Resources.ArrowDown4.Width;
                                    int height = Properties.Resources.ArrowDown4.Height;

                                    int initialPosition = percentageAreaWidth + namesWidth + _statsWidth + costWidth + InternalPadding.Left;

                                    int downLeftPosition = initialPosition + InternalWidth / 4 - width / 2;
                                    int upRightPosition = initialPosition + InternalWidth / 2 + InternalWidth / 4 - width / 2;

                                    Rectangle upRectangle = new Rectangle(new Point(downLeftPosition, internalPadding.Top - 5), new Size(width, height));
                                    Rectangle downRectangle = new Rectangle(new Point(upRightPosition, internalPadding.Top - 5), new Size(width, height));

                                    g.DrawImage(Properties.Resources.ArrowUp4, upRectangle);
                                    g.DrawImage(Properties.Resources.ArrowDown4, downRectangle);
                                }
                            }
                        }

                        //Pintamos los eventos no ponderados
                        if (typeOfPareto == ParetoType.NotWeighted)
                        {
                            //Se compueban los rectangles que se intersectan con el invalide para pintarlos
                            for (int i = 0; i < rectangles.Count; i++)
                            {
                                // Only rows whose rectangle meets the clip are painted.
                                if (clipRectangle.IntersectsWith(rectangles[i]))
                                {
                                    Rectangle aux = rectangles[i];
                                    Rectangle lineRectangle = new Rectangle(InternalPadding.Left, aux.Top, Width - InternalPadding.Horizontal, aux.Height);
                                    DrawLineBackground(i, g, lineRectangle);

                                    // Double items always use their own two colours as a vertical
                                    // gradient, which bypasses the distinguished and default
                                    // colours of GetItemBrush.
                                    if (!data[i].IsDouble)
                                    {
                                        paretoBrush = GetItemBrush(aux, i, data[i], paretoColor, 0);
                                    }
                                    else
                                    {
                                        //Dobule case
                                        paretoBrush = new System.Drawing.Drawing2D.LinearGradientBrush(aux, data[i].OptionalParetoColor, data[i].OptionalParetoColor2, 90);
                                    }

                                    //Dibujamos el rectangulo
                                    SelleDor.Baseline.GUI.Common.PaintHelper.FillRoundedRectangleWithAntiAliasedCurves(g, paretoBrush, aux, 5);
                                    // A new brush is created for every row, so it is disposed here
                                    // after the fill.
                                    paretoBrush.Dispose();

                                    // The value column shows Value when it is not -1. Otherwise it
                                    // shows Percentage as "0.#%" (0.456 becomes "45.6%") when
                                    // PercentageSet is true, and the not-available text in all
                                    // other cases.
                                    if (data[i].Value != -1d)
                                    {
                                        g.DrawString(data[i].Value.ToString("0.#"), theFont, Brushes.Black, new Rectangle(InternalPadding.Left, rectangles[i].Top, percentageAreaWidth, rectangles[i].Height), stringFormat);
                                    }
                                    else
                                    {
                                        if (data[i].PercentageSet)
                                        {
                                            g.DrawString(data[i].Percentage.ToString("0.#%"), theFont, Brushes.Black, new Rectangle(InternalPadding.Left, rectangles[i].Top, percentageAreaWidth, rectangles[i].Height), stringFormat);
                                        }
                                        else
                                        {
                                            g.DrawString(Properties.Resources.notAvailable, theFont, Brushes.Black, new Rectangle(InternalPadding.Left, rectangles[i].Top, percentageAreaWidth, rectangles[i].Height), stringFormat);
                                        }
                                    }

                                    if (DisplayStats)
                                    {
                                        Rectangle statsRect = new Rectangle(InternalPadding.Left + percentageAreaWidth + namesWidth, rectangles[i].Top, _statsWidth, rectangles[i].Height);
                                        string statsString = FormatStatisticsString(data[i]);
                                        g.DrawString(statsString, theFont, Brushes.Black, statsRect, stringFormat);
                                    }

                                    if (DisplayCostOrDuration)
                                    {
                                        Rectangle costRect = new Rectangle(InternalPadding.Left + percentageAreaWidth + namesWidth + _statsWidth, rectangles[i].Top, costWidth, rectangles[i].Height);
                                        if (data[i].CostOrDuration != null)
                                        {
                                            costValueHandler.LoadValue((double)data[i].CostOrDuration);
                                            g.DrawString(costValueHandler.ConvertToString(), theFont, Brushes.Black, costRect, stringFormat);
                                        }
                                        else
                                        {
                                            g.DrawString("-", theFont, Brushes.Black, costRect, stringFormat);
                                        }
                                    }

                                    // Drawing the name last keeps it on top of the row background.
                                    g.DrawString(data[i].Name, theFont, Brushes.Black, new Rectangle(InternalPadding.Left + percentageAreaWidth, rectangles[i].Top, namesWidth, rectangles[i].Height), stringFormat);
                                }
                            }
                        }
                        else if (typeOfPareto == ParetoType.Weighted)
                        {
                            // weighted !

                            for (int i = 0; i < rectangles.Count; i++)
                            {
                                if (clipRectangle.IntersectsWith(rectangles[i]))
                                {
                                    Rectangle aux = rectangles[i];
                                    Rectangle lineRectangle = new Rectangle(InternalPadding.Left, aux.Top, Width - InternalPadding.Horizontal, aux.Height);
                                    DrawLineBackground(i, g, lineRectangle);

                                    // This centre matches the one AddValue uses, so the two
                                    // rectangles split the row's bar exactly at the middle.
                                    int middleSeparator = (InternalWidth / 2) + HorizontalStartPosition;

                                    // The negative rectangle runs from the bar's left edge to the
                                    // centre. For a bar starting at the centre its width is 0.
                                    Rectangle negativeRect = new Rectangle(aux.Left, aux.Top, middleSeparator - aux.Left, aux.Height);
                                    Rectangle positiveRect = new Rectangle(middleSeparator, aux.Top, aux.Right - middleSeparator, aux.Height);

                                    // The helper receives the same format choice as the value
                                    // column: plain numbers when the item has a Value, percentages
                                    // otherwise.
                                    string paretoString;
                                    if (data[i].Value != -1d)
                                    {
                                        paretoString = "0.#";
                                    }
                                    else
                                    {
                                        paretoString = "0.#%";
                                    }

                                    double aPercentage;
                                    double aNegativePercentage;
                                    double aNegativePercentage2;
                                    double aPositivePercentage;
                                    double aPositivePercentage2;

                                    // The relative values give each side's share of the bar, and
                                    // the totals give the raw amounts. Both come from the
                                    // representation chosen by BarRepresentation.
                                    if (_barRepresentation == ParetoBarRepresentation.Variance)
                                    {
                                        aPercentage = data[i].Percentage;
                                        aNegativePercentage = data[i].RelativeNegativePercentage;
                                        aNegativePercentage2 = data[i].TotalNegativePercentage;
                                        aPositivePercentage = data[i].RelativePositivePercentage;
                                        aPositivePercentage2 = data[i].TotalPositivePercentage;
                                    }
                                    else
                                    {
                                        aPercentage = data[i].LarsStddev_Percentage;
                                        aNegativePercentage = data[i].LarsStddev_RelativeNegativePercentage;
                                        aNegativePercentage2 = data[i].LarsStddev_TotalNegativePercentage;
                                        aPositivePercentage = data[i].LarsStddev_RelativePositivePercentage;
                                        aPositivePercentage2 = data[i].LarsStddev_TotalPositivePercentage;
                                    }

                                    var helper = new ParetoControlHelper();
                                    helper.DrawParetoBars(data[i], i, g, theFont, stringFormat, paretoString, positiveRect, negativeRect, middleSeparator, HorizontalStartPosition, drawPercentages, DisplayCostOrDuration, aPercentage, aNegativePercentage, aNegativePercentage2, aPositivePercentage, aPositivePercentage2, negativeColor, positiveColor, costValueHandler, GetItemBrush);

                                    if (data[i].Value != -1d)
                                    {
                                        g.DrawString(data[i].Value.ToString("0.#"), theFont, Brushes.Black,
                                            new Rectangle(InternalPadding.Left, rectangles[i].Top, percentageAreaWidth,
                                                rectangles[i].Height), stringFormat);
                                    }
                                    else
                                    {
                                        if (data[i].PercentageSet)
                                        {
                                            g.DrawString(data[i].Percentage.ToString("0.#%"), theFont, Brushes.Black,
                                                new Rectangle(InternalPadding.Left, rectangles[i].Top, percentageAreaWidth,
                                                    rectangles[i].Height), stringFormat);
                                        }
                                        else
                                        {
                                            g.DrawString(Properties.Resources.notAvailable, theFont, Brushes.Black,
                                                new Rectangle(InternalPadding.Left, rectangles[i].Top, percentageAreaWidth,
                                                    rectangles[i].Height), stringFormat);
                                        }    
                                    }
                                    
                                    g.DrawString(data[i].Name, theFont, Brushes.Black,
                                        new Rectangle(InternalPadding.Left + percentageAreaWidth, rectangles[i].Top, namesWidth,
                                            rectangles[i].Height), stringFormat);

                                    if (DisplayStats)
                                    {
                                        Rectangle statsRect = new Rectangle(InternalPadding.Left + percentageAreaWidth + namesWidth, rectangles[i].Top, _statsWidth, rectangles[i].Height);
                                        string statsString = FormatStatisticsString(data[i]);
                                        g.DrawString(statsString, theFont, Brushes.Black, statsRect, stringFormat);
                                    }

                                    if (DisplayCostOrDuration)
                                    {
                                        Rectangle costRect = new Rectangle(
                                            InternalPadding.Left + percentageAreaWidth + namesWidth + _statsWidth,
                                            rectangles[i].Top, costWidth, rectangles[i].Height);
                                        if (data[i].CostOrDuration != null)
                                        {
                                            costValueHandler.LoadValue((double)data[i].CostOrDuration);
                                            g.DrawString(costValueHandler.ConvertToString(), theFont, Brushes.Black, costRect,
                                                stringFormat);
                                        }
                                        else
                                        {
                                            g.DrawString("-", theFont, Brushes.Black, costRect, stringFormat);
                                        }
                                    }
                                }
                            }

                            //If something has been painted, and we are in weighted type, we paint
                            //the line in the middle
                            if ((rectangles.Count > 0) && drawVerticalLine)
                            {
                                // The line runs from 5 pixels above the first row to 5 pixels
                                // below the last one, at the same centre the bars are split on.
                                int middleVerticalLine = (InternalWidth / 2) + HorizontalStartPosition;
                                //Paint the line that separates the negative and positive
                                using (Pen aux = new Pen(Color.FromArgb(100, Color.Red), 3))
                                {
                                    g.DrawLine(aux, new Point(middleVerticalLine, rectangles[0].Top - 5), new Point(middleVerticalLine, rectangles[rectangles.Count - 1].Bottom + 5));
                                }
                            }

                        }

                        //Highlighting the Selected Rectanlge
                        if (selectedRectangle != -1 && selectedRectangle < rectangles.Count && selectedRectangle >= 0)
                        {
                            // The selection outline is grown by a pixel on each side, so the
                            // hatched pen surrounds the bar instead of covering its edge.
                            Rectangle auxSelectedRect = rectangles[selectedRectangle];
                            auxSelectedRect.Inflate(1, 1);
                            using (HatchBrush hb = new HatchBrush(System.Drawing.Drawing2D.HatchStyle.DarkUpwardDiagonal, System.Drawing.Color.White))
                            {
                                using (Pen selectedRectPen = new Pen(hb, 3))
                                {
                                    g.DrawPath(selectedRectPen, SelleDor.Baseline.GUI.Common.PaintHelper.GetRoundedRectangle(auxSelectedRect, 5));
                                }
                            }
                        }

                    }
                }
                catch (Exception)
                {
                }
            }

        }
        #endregion

        #region private methods

        public int GetItemPosition(Guid id)
        {
            // The result is the item's position in data, found by comparing its stored text with
            // id.ToString() in lowercase hyphenated form, or -1 when no item matches.
            int i = 0;

            foreach (WeightedParetoItem item in data)
            {
                if (item.Guid == id.ToString())
                {
                    return i;
                }
                i++;
            }

            return -1;
        }

        private LinearGradientBrush GetItemBrush(Rectangle rect, int i, WeightedParetoItem weightedParetoItem, Color defaultColor, int diference)
        {
            // indexes[i] equals i, so this checks whether row i was passed to DistinguishParetos.
            if (distinguisedItems.Contains(indexes[i]))
            {
                // Distinguished rows fade from distinguishedColor to that colour darkened by dif,
                // with each channel clamped at 0. For example, Coral (255, 127, 80) with a dif of
                // 90 ends at (165, 37, 0).
                return new LinearGradientBrush(rect, distinguishedColor, Color.FromArgb(Math.Max(0, distinguishedColor.R - dif), Math.Max(distinguishedColor.G - dif, 0), Math.Max(distinguishedColor.B - dif, 0)), 90f);
            }
            else
            {
                if (weightedParetoItem.ColorSet)
                {
                    // The item colour is shifted by diference first and then darkened by dif for
                    // the gradient's far end.
                    Color aux = ColorChange(weightedParetoItem.OptionalParetoColor, diference);
                    Color aux2 = ColorChange(aux, -dif);

                    return new LinearGradientBrush(rect, aux, aux2, 90f);
                }
                else
                {
                    // The default colour fades to a lighter shade. For example, Blue (0, 0, 255)
                    // with a dif of 90 becomes (90, 90, 255).
                    return new LinearGradientBrush(rect, defaultColor, ColorChange(defaultColor, dif), 90f);
                }
            }
        }

        private Color ColorChange(Color originalColor, int change)
        {
            // The change is added to each channel, which is then clamped to 0 to 255. The
            // three-argument FromArgb gives a fully opaque colour, so any alpha in the original is
            // dropped.
            return Color.FromArgb(
                Math.Min(
                    Math.Max(originalColor.R + change, 0),
                     255
                    ),
                Math.Min(
                    Math.Max(originalColor.G + change, 0),
                     255
                    ),
                Math.Min(
                    Math.Max(originalColor.B + change, 0),
                     255
                     )
                );
        }
        #endregion

        #region overriden protected methods
        /// <summary>
        /// Raises the ResizeEvent and causes Repaint to be scheduled.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Every width in the layout depends on Width, so each resize rebuilds the rectangles.
            // For a weighted pareto this repeats AddValue's checks and can throw.
            ReloadPareto();
            Invalidate(true);
        }

        /// <summary>
        /// Checks for rectangle.
        /// </summary>
        /// <param name="p">The p.</param>
        /// <returns></returns>
        protected int CheckForRectangle(Point p)
        {
            // The first rectangle containing the point wins. The result is -1 when the point lies
            // between or outside rows.
            for (int i = 0; i < rectangles.Count; i++)
            {
                if (rectangles[i].Contains(p))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseUp"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left)
            {
                // A left click outside every row passes -1, which clears the selection and raises
                // ItemSelected with -1 and null.
                SelectRectangle(CheckForRectangle(e.Location), true);
            }
            else if (e.Button == MouseButtons.Right)
            {
                int selected = CheckForRectangle(e.Location);

                if (selected == -1)
                {
                    OnNothingRightClick(e.Location);
                }
                else
                {
                    // A right click on a row selects it first, so the right-click handlers see the
                    // row already selected.
                    SelectRectangle(selected, true);
                    OnItemRightClick(selected, e.Location);
                }
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (e.Button == MouseButtons.Left)
            {
                int selected = CheckForRectangle(e.Location);

                if (selected != -1)
                {
                    SelectRectangle(selected, true);
                    // The double-click event receives the row position and its item after the row
                    // is selected.
                    OnItemDoubleClick(indexes[selected], data[selected]);
                }
            }
        }

        protected virtual void OnItemDoubleClick(int index, WeightedParetoItem anItem)
        {
            if (ItemDoubleClick != null)
            {
                ItemDoubleClick(index, anItem);
            }

        }

        /// <summary>
        /// Called when [nothing right click].
        /// </summary>
        /// <param name="location">The location.</param>
        protected virtual void OnNothingRightClick(Point location)
        {
            if (this.NothingRightClick != null)
            {
                NothingRightClick(location);
            }
        }

        /// <summary>
        /// Called when [item right click].
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="location">The location.</param>
        protected virtual void OnItemRightClick(int index, Point location)
        {
            if (this.ItemRightClick != null)
            {
                // The handlers receive the row's rectangle and item along with the click location
                // and row index.
                ItemRightClick(rectangles[index], data[index], location, index);
            }
        }

        /// <summary>
        /// Selects the next rectanlge.
        /// </summary>
        internal virtual void SelectNextRectangle()
        {
            // With no selection this moves to the first row; on the last row nothing happens.
            if (selectedRectangle < data.Count - 1)
            {
                SelectRectangle(selectedRectangle + 1, true);
            }
        }

        /// <summary>
        /// Selects the previous rectangle.
        /// </summary>
        internal virtual void SelectPreviousRectangle()
        {
            // The first row stays selected, and with no selection nothing happens.
            if (selectedRectangle > 0)
            {
                SelectRectangle(selectedRectangle - 1, true);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.KeyUp"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.KeyEventArgs"/> that contains the event data.</param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            // Down with no selection picks the first row, and Up stops at the first row. F4 raises
            // ItemPropertiesRequested only while a row is selected.
            if (e.KeyValue == (int)Keys.Down && selectedRectangle < data.Count - 1)
            {
                SelectRectangle(selectedRectangle + 1, true);
            }
            else if (e.KeyValue == (int)Keys.Up && selectedRectangle > 0)
            {
                SelectRectangle(selectedRectangle - 1, true);
            }
            else if (e.KeyCode == Keys.F4 && selectedRectangle != -1)
            {
                if (ItemPropertiesRequested != null)
                {
                    ItemPropertiesRequested(indexes[selectedRectangle], data[selectedRectangle]);
                }
            }
        }
        #endregion

        #region cleaning code

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the <see cref="T:System.Windows.Forms.Control"/> is reclaimed by garbage collection.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The current font is disposed, including one a caller assigned through Font. The
            // measuring graphics created in the constructor is disposed as well.
            theFont.Dispose();

            auxGraphics.Dispose();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}

/*
 * Displays a cash-flow risk result inside a ruler and exposes the control to COM. It draws three
 * curves: the 10%, 50% and 90% quantiles of a per-working-day normal distribution.
 * FillDefinitiveControl drives each load: GetCFCurveList builds each curve and widens the ruler's
 * vertical range, and the curves are stored in _curves. From those curves, GetZeros places
 * zero-crossing indicators, and CalculateIRR brackets and bisects an internal rate of return per
 * curve. _curves is the state shared by GetZeros, CalculateIRR and the IIndicatorProvider methods,
 * so it must be filled before any of them run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using Selledor.Baseline.Risk.Result;
using Selledor.Utils.Statistics;    

using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.GUI.Common.Indicators;
using Selledor.Baseline.GUI.Common.ValueHandlers;
using Selledor.Baseline.GUI.CashflowCurve.GenericControl;
using System.ComponentModel;
using Selledor.Baseline.GUI.CashflowCurve.LookAndFeel;
using Selledor.Util;

namespace Selledor.Baseline.GUI.CashflowCurve
{
    /// <summary>
    /// ClassInterfaceType.None suppresses the automatic class interface, so COM clients bind to
    /// ICashFlowControl as the default interface and receive events through ICashflowControlEvents.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("Selledor.Baseline.GUI.CashflowCurve.ICashflowControlEvents")]
    [ComDefaultInterface(typeof(ICashFlowControl))]
    public class CFCurve : BaselineRuleredControl, ICashFlowControl, IPrintable, IIndicatorProvider
    {
        /// <summary>
        /// Sentinel returned by the IRR routines and stored in the IRR list when no rate can be
        /// determined.
        /// </summary>
        private const double ERROR = -1;
        #region Attributes

        /// <summary>
        /// One list per curve, in the order they are built: 10%, 50%, 90%. The index in this list
        /// is the curve number used as param by the provider methods and as the key in GetZeros and
        /// CalculateIRR.
        /// </summary>
        private List<List<GenericCashflowCurve.CFCurveValue>> _curves = new List<List<GenericCashflowCurve.CFCurveValue>>();
        /// <summary>
        /// Zero-crossing indicators currently shown; rebuilt by InitializeIndicators and shrunk by
        /// ind_DeleteIndicator.
        /// </summary>
        private List<Indicator> _zeros = new List<Indicator>();

        private CashflowLookAndFeelManager _lookAndFeelManager = null;

        #endregion Attributes

        #region Constructors and destructors
        public CFCurve()
        {
            InitializeComponent();

            // The ruler needs both the menu and the drawing surface before it can lay out or react
            // to input.
            _ruler.ContextualMenuControl = contextMenu;
            _ruler.Control = curveControl;

            // printComponent calls back into PrintControl through IPrintable, and its help and
            // print requests are re-raised as this control's events.
            printComponent.Control = ( IPrintable )this;
            printComponent.OnHelp += new PrintComponent.OnHelpEventHandler( printComponent_OnHelp );
            printComponent.OnPrint += new PrintComponent.OnPrintEventHandler( printComponent_OnPrint );

            _lookAndFeelManager = new CashflowLookAndFeelManager( curveControl, _ruler );

            // Once, here: the zero markers follow the ruler's value handler from the first load.
            _ruler.ModeChange += new RulerComponent.ModeChangeEventHandler( _ruler_ModeChange );
            _ruler.TimeModeChange += new RulerComponent.TimeModeChangeEventHandler( _ruler_TimeModeChange );
            _ruler.ValueHandlerChange += new RulerComponent.ValueHandlerEventHandler( _ruler_ValueHandlerChange );

            curveControl.ShowNotAvailable = true;
        }
        #endregion Constructors and destructors

        #region Events
        public delegate void CFCurveEmptyDelegate();
        public event CFCurveEmptyDelegate OnHelp;
        public event CFCurveEmptyDelegate OnPrintCFCurve;


        void printComponent_OnPrint()
        {
            if( OnPrintCFCurve != null )
                OnPrintCFCurve();
        }

        void printComponent_OnHelp()
        {
            if( OnHelp != null )
                OnHelp();
        }

        protected override void OnBackColorChanged( EventArgs e )
        {
            base.OnBackColorChanged( e );

            curveControl.BackColor = this.BackColor;
        }

        /// <summary>
        /// Keeps the curve area filling the control below and right of its location, then pushes
        /// the new extents to the ruler and copies back the ruler's inner plotting rectangle so
        /// curves and indicators share the same frame.
        /// </summary>
        protected override void OnResize( EventArgs e )
        {
            base.OnResize( e );

            // Skips layout while curveControl has not been created yet.
            if( curveControl != null )
            {
                curveControl.Height = this.Height - curveControl.Top;
                curveControl.Width = this.Width - curveControl.Left;
                _ruler.Extents = new Rectangle( curveControl.Left, curveControl.Top, curveControl.Width, curveControl.Height );
                curveControl.InternalRectangle = _ruler.InternalRectangle;
                InitializeIndicatorsFromRuler();

                Invalidate( true );
            }
        }

        /// <summary>
        /// Empties both the drawn curves and the stored data, so GetZeros, CalculateIRR and the
        /// provider methods see no curves until the next fill.
        /// </summary>
        public void ClearCFCurve()
        {
            curveControl.ResetCurves( true );
            _curves.Clear();
            _zeros.Clear();
        }

        /// <summary>
        /// Order matters: curves must be in _curves before InitializeIndicators (which calls
        /// GetZeros) and CalculateIRR read them, and the ruler must be configured before its
        /// InternalRectangle and value handler are copied to the curve and indicators.
        /// </summary>
        protected override void FillDefinitiveControl()
        {
            InitializeRulerFrequencies();
            curveControl.ResetCurves( false );
            _curves.Clear();
            // Each call also widens the ruler's vertical range, so after the three calls it spans
            // the lowest 10% value and the highest 90% value.
            List<GenericCashflowCurve.CFCurveValue> curves = GetCFCurveList( _riskResult.cashflow_function, 0.1 );
            _curves.Add( curves );
            curveControl.AddCurve( curves, false );
            curves = GetCFCurveList( _riskResult.cashflow_function, 0.5 );
            _curves.Add( curves );
            // The 50% curve is the only one added with true.
            curveControl.AddCurve( curves, true );
            curves = GetCFCurveList( _riskResult.cashflow_function, 0.9 );
            _curves.Add( curves );
            curveControl.AddCurve( curves, false );



            if( _riskResult.base_dateSpecified )
                _ruler.BaseDate = _riskResult.base_date;

            // Horizontal axis runs from working day 0 to the last entry's working day; with an
            // empty function the previous range is kept.
            if( _riskResult.cashflow_function.Length > 0 )
            {
                _ruler.FirstValue = 0;
                _ruler.LastValue = _riskResult.cashflow_function[ _riskResult.cashflow_function.Length - 1 ].working_day;
            }

            _ruler.ValueCount = 1;

            curveControl.InternalRectangle = _ruler.InternalRectangle;

            // Monte Carlo results are shown against dates, worst-case results against durations;
            // any other method leaves the time mode unchanged.
            if( _riskResult.calculation_method == CalculationMethod.MonteCarlo )
                _ruler.TimeInputMode = Baseline.GUI.Common.GenericBaselineResultControl.TimeInputType.Date;
            else if( _riskResult.calculation_method == CalculationMethod.WorstCase )
                _ruler.TimeInputMode = Baseline.GUI.Common.GenericBaselineResultControl.TimeInputType.Duration;

            _ruler.CurrentMode = Common.GenericBaselineResultControl.TypeOfRisk.Cashflow;

            curveControl.AValueHandler = new NumericValueHandler();
            InitializeIndicators();
            // Indicators are created in InitializeIndicators, but positioned only here once the
            // ruler has a real rectangle.
            InitializeIndicatorsFromRuler();

            // One IRR entry per curve, keyed by curve index, with ERROR where no rate was found.
            curveControl.AddIRRInformation( CalculateIRR() );
            curveControl.ForceInvalidate();
        }

        private void _ruler_ModeChange( IValueHandler valueHandler )
        {
            UpdateIndicatorsValueHandlers( valueHandler );
        }

        private void _ruler_TimeModeChange( IValueHandler valueHandler )
        {
            UpdateIndicatorsValueHandlers( valueHandler );
        }

        private void _ruler_ValueHandlerChange( IValueHandler valueHandler )
        {
            UpdateIndicatorsValueHandlers( valueHandler );
        }

        /// <summary>
        /// Each indicator gets its own clone, so a handler held by one indicator is never shared
        /// with the ruler or another indicator.
        /// </summary>
        private void UpdateIndicatorsValueHandlers( IValueHandler valueHandler )
        {
            foreach( Indicator zeroIndicator in _zeros )
            {
                zeroIndicator.ValueHandler = valueHandler.Clone() as IValueHandler;
            }
        }

        private void InitializeIndicatorsFromRuler()
        {
            foreach( Indicator zeroIndicator in _zeros )
            {
                // Indicators are only placed when the plotting area has a positive size; otherwise
                // they keep their last geometry until the next resize.
                if( _ruler.InternalRectangle.Height > 0 && _ruler.InternalRectangle.Width > 0 )
                {
                    zeroIndicator.GlobalRectangle = _ruler.GlobalRectangle;
                    zeroIndicator.UpdateIndicatorFunction( true );
                }
            }
        }

        /// <summary>
        /// Rebuilds the zero markers from scratch: old indicators are detached and disposed before
        /// the list is cleared, then one indicator is created per crossing found by GetZeros.
        /// </summary>
        private void InitializeIndicators()
        {
            foreach( Indicator zeroIndicator in _zeros )
            {
                zeroIndicator.RemoveCurrentIndicator( true );
                zeroIndicator.Dispose();
            }

            _zeros.Clear();

            List<KeyValuePair<int, long>> zeros = GetZeros();

            foreach( KeyValuePair<int, long> zP in zeros )
            {
                // The curve index is passed to the indicator; the provider methods below cast
                // their param to int and index _curves with it.
                Indicator zI = new Indicator( _ruler, zP.Key );
                InitializeOneIndicator( zI );

                zI.Visible = true;
                zI.BottomIndicatorValue = zP.Value;
                _zeros.Add( zI );
            }
        }

        private void InitializeOneIndicator( Indicator ind )
        {
            InitializeOneIndicator( ind, true );
        }

        /// <summary>
        /// Configures an indicator as a fixed vertical marker: no scrolling, no left or bottom
        /// triangles, drawing only the intersection balloon on curveControl.
        /// </summary>
        private void InitializeOneIndicator( Indicator ind, bool addControl )
        {
            ind.BottomTrianglePosition = Indicator.IndicatorPosition.Disabled;

            if( addControl )
                ind.Control = curveControl;

            ind.HorizontallyScrollable = false;
            ind.LeftTrianglePosition = Indicator.IndicatorPosition.Disabled;
            ind.Provider = this;
            ind.VerticalIsPercentage = false;
            ind.VerticallyScrollable = false;
            ind.VerticalHasControl = false;
            ind.DrawLeftLine = false;
            ind.DrawIntersectionBallon = true;

            // Cloned so later handler changes from the ruler are applied per indicator through
            // UpdateIndicatorsValueHandlers.
            ind.ValueHandler = _ruler.ValueHandler.Clone() as IValueHandler;


            if( _ruler.InternalRectangle.Height > 0 && _ruler.InternalRectangle.Width > 0 )
            {
                ind.GlobalRectangle = _ruler.GlobalRectangle;
                ind.UpdateIndicatorFunction( true );
            }

            // Lets the user delete a marker; the handler below removes it from _zeros.
            ind.DeleteIndicator += new Indicator.OnDeleteIndicatorEventHandler( ind_DeleteIndicator );
        }

        private void ind_DeleteIndicator( Indicator ind, EventArgs e )
        {
            // Removed from the list first so ruler events and InitializeIndicatorsFromRuler no
            // longer touch the disposed indicator.
            _zeros.Remove( ind );

            ind.RemoveCurrentIndicator( true );
            ind.Dispose();
            curveControl.Invalidate( true );

        }

        /// <summary>
        /// Finds where each curve crosses zero by linear interpolation between consecutive points
        /// of opposite sign. Example: points (Wc 10, value -20) and (Wc 20, value 30) give m = 50,
        /// n = 0.4 and a crossing at 10 * 0.4 + 10 = 14. Results are keyed by curve index, so one
        /// curve may contribute several entries or none.
        /// </summary>
        private List<KeyValuePair<int, long>> GetZeros()
        {
            int counter = 0;

            List<KeyValuePair<int, long>> results = new List<KeyValuePair<int, long>>();

            foreach( List<GenericCashflowCurve.CFCurveValue> curve in _curves )
            {
                GenericCashflowCurve.CFCurveValue lastCurve = null;

                // For an empty curve lastCurve stays null, but the inner loop then does not run.
                if( curve.Count > 0 )
                    lastCurve = curve[ 0 ];


                foreach( GenericCashflowCurve.CFCurveValue item in curve )
                {
                    // The first item is compared with itself, so it never counts. A product of
                    // exactly zero is not a crossing: the sequence -5, 0, 5 yields no entry.
                    if( lastCurve.Value * item.Value < 0 )
                    {
                        double m = item.Value - lastCurve.Value;
                        double n = -lastCurve.Value / m;

                        long value = ( long )Math.Round( ( item.Wc - lastCurve.Wc ) * n + lastCurve.Wc );

                        results.Add( new KeyValuePair<int, long>( counter, value ) );
                    }

                    lastCurve = item;
                }

                // Counter follows the position in _curves, matching the index the indicators pass
                // back as param.
                counter++;
            }

            return results;
        }

        /// <summary>
        /// Builds one quantile curve: for each cash-flow entry, a normal distribution built from
        /// that entry's mean and variance is inverted at the given percentage, and the point is
        /// placed at the entry's working day.
        /// </summary>
        internal virtual List<GenericCashflowCurve.CFCurveValue> GetCFCurveList( CashflowValue[] aCFFunction, double percentage )
        {
            List<GenericCashflowCurve.CFCurveValue> result = new List<GenericCashflowCurve.CFCurveValue>();

            double maxValue = double.MinValue;
            double minValue = double.MaxValue;

            foreach( CashflowValue cashflowValue in aCFFunction )
            {
                
                GenericCashflowCurve.CFCurveValue localCurve = new GenericCashflowCurve.CFCurveValue();
                NormalDist normalDist = new NormalDist( cashflowValue.mean, cashflowValue.variance );
                localCurve.Value = normalDist.InvCDF( percentage );
                localCurve.Wc = cashflowValue.working_day;

                result.Add( localCurve );

                if( localCurve.Value > maxValue )
                    maxValue = localCurve.Value;

                if( localCurve.Value < minValue )
                    minValue = localCurve.Value;
            }

            // Only widens the ruler's range, never narrows it. For an empty input, maxValue stays
            // double.MinValue and minValue stays double.MaxValue, so the ruler is left unchanged.
            _ruler.MaxVerticalFrequency = Math.Max( _ruler.MaxVerticalFrequency, maxValue );
            _ruler.MinVerticalFrequency = Math.Min( _ruler.MinVerticalFrequency, minValue );

            return result;
        }

        /// <summary>
        /// Re-raises the click on this control so handlers attached to CFCurve see clicks made on
        /// the inner curve.
        /// </summary>
        private void curveControl_MouseUp( object sender, MouseEventArgs e )
        {
            this.OnMouseUp( e );
        }
        #endregion Events

        #region Protected methods

        protected override void SetButtonVisibility( RiskResult aResult )
        {
        }

        #endregion Protected methods
        #region Public methods

        #region IPrintable Members

        protected override GenericBaselineGraphicControl GetControl()
        {
            return curveControl;
        }

        #endregion
        #region Public methods (interface members)
        public byte[] PrintCurve()
        {
            return printComponent.Print();
        }

        /// <summary>
        /// At least two entries are needed before a segment, a crossing or a single IRR cash flow
        /// can be formed.
        /// </summary>
        public override bool HasSomethingToShow()
        {
            return _riskResult != null && _riskResult.cashflow_function != null && _riskResult.cashflow_function.Length > 1;
        }

        public void PrintControl( Graphics g )
        {
            DrawControl( g );

            // Shifts the ruler and curve down by 20, matching curveControl's designer location at
            // (0, 20).
            g.TranslateTransform( 0, 20 );
            _ruler.DrawControl( g );
            curveControl.DrawControl( g );
        }

        public string GetNameOfProject()
        {
            return ProjectName;
        }

        public IntPtr GetHandle()
        {
            return Handle;
        }

        public string GetControlName()
        {
            return "CashflowCurve";
        }
        #endregion
        #region ICashflowControl members

        public void SetLookAndFeelFromSchema( sCurveDiagram diagram )
        {
            _lookAndFeelManager.SetSchema( diagram );

            Invalidate( true );
        }

        public void SetLookAndFeelFromXml( string xml )
        {
            sCurveDiagram diagram = Serialization.DeserializeFromString<sCurveDiagram>( xml );
            _lookAndFeelManager.SetSchema( diagram );

            Invalidate( true );
        }

        /// <summary>
        /// Round-trips the XML through sCurveDiagram, so the result is the schema's own serialized
        /// form of the given values; the control itself is not read or changed.
        /// </summary>
        public string GetLookAndFeelXmlFromValues( string xml )
        {
            sCurveDiagram diagram = Serialization.DeserializeFromString<sCurveDiagram>( xml );

            return Serialization.SerializeToString( diagram );
        }

        public void RestoreOriginalLookAndFeel()
        {
            _lookAndFeelManager.RestoreSchema();

            Invalidate( true );
        }
        #endregion
        #region IIndicatorProvider members
        /// <summary>
        /// param is the curve index given to the indicator at construction; it selects the curve
        /// whose lowest value is returned.
        /// </summary>
        public double GetFirstVerticalValue( object param )
        {
            int curve = ( int )param;
            return MinValue( _curves[ curve ] );
        }

        private double MinValue( List<GenericCashflowCurve.CFCurveValue> list )
        {
            double min = double.MaxValue;
            foreach( GenericCashflowCurve.CFCurveValue value in list )
            {
                min = Math.Min( value.Value, min );
            }

            return min;
        }

        private double MaxValue( List<GenericCashflowCurve.CFCurveValue> list )
        {
            double max = double.MinValue;
            foreach( GenericCashflowCurve.CFCurveValue value in list )
            {
                max = Math.Max( value.Value, max );
            }

            return max;
        }

        public double GetLastVerticalValue( object param )
        {
            return MaxValue( _curves[ ( int )param ] );
        }

        /// <summary>
        /// The horizontal range always starts at working day 0, matching the ruler's FirstValue.
        /// </summary>
        public double GetFirstHorizontalValue( object param )
        {
            return 0;
        }

        public double GetLastHorizontalValue( object param )
        {
            return _riskResult.cashflow_function[ _riskResult.cashflow_function.Length - 1 ].working_day;
        }

        /// <summary>
        /// Inverse lookup of a working day for a value by linear interpolation on the curve at
        /// index param. Values outside the first or last point's value clamp to that point's
        /// working day. Otherwise the first segment whose values rise through the target is used.
        /// Example: (Wc 0, 10) to (Wc 100, 30) with value 20 gives n = 0.5 and working day 50.
        /// </summary>
        public double GetXFromY( double value, object param )
        {
            int curve = ( int )param;
            List<GenericCashflowCurve.CFCurveValue> elements = _curves[ curve ];

            if( elements.Count > 0 )
            {
                if( value < elements[ 0 ].Value )
                {
                    return elements[ 0 ].Wc;
                }
                else
                {
                    if( value > elements[ elements.Count-1 ].Value )
                    {
                        return elements[ elements.Count - 1 ].Wc;
                    }
                    else
                    {
                        // Only segments whose value rises through the target match, so a target
                        // met only on falling segments reaches the final return of 0.
                        for( int i = 0; i < elements.Count - 1; ++i )
                        {
                            if( ( elements[ i ].Value <= value ) && ( elements[ i + 1 ].Value >= value ) )
                            {
                                double m = elements[ i + 1 ].Value - elements[ i ].Value;
                                double n = ( value - elements[ i ].Value ) / m;

                                return Math.Round( ( elements[ i + 1 ].Wc - elements[ i ].Wc ) * n + elements[ i ].Wc );
                            }
                        }
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Vertical lookup is not provided; every call yields 0.
        /// </summary>
        public double GetYFromX( double value, object param )
        {
            return 0;
        }

        /// <summary>
        /// Treats each curve as cumulative: the flow at a point is its value minus the previous
        /// point's value, at time working day / 365 in years. The first point supplies no flow.
        /// Example: values 0, -100, 50 at working days 0, 365, 730 give flows -100 at 1 and +150 at
        /// 2, whose IRR is 0.5.
        /// </summary>
        private List<KeyValuePair<int, double>> CalculateIRR()
        {
            List<KeyValuePair<int, double>> results = new List<KeyValuePair<int, double>>();

            int localCounter = 0;

            
            foreach( List<GenericCashflowCurve.CFCurveValue> curve in _curves )
            {
                List<double> cflow_times = new List<double>();
                List<double> cflow_amounts = new List<double>();

                for( int i = curve.Count - 1; i > 0; --i )
                {
                    GenericCashflowCurve.CFCurveValue curveValue = curve[ i ];

                    cflow_times.Insert( 0, curveValue.Wc / 365.0 );
                    // Inserting at the front while walking backwards leaves both lists in
                    // ascending time order.
                    cflow_amounts.Insert( 0, curveValue.Value - curve[ i - 1 ].Value );
                }

                // The bisection runs only when the sign test allows at most one rate; otherwise
                // the entry is ERROR.
                if( cash_flow_unique_irr( cflow_times, cflow_amounts ) )
                {
                    double value = cash_flow_irr( cflow_times, cflow_amounts );
                    results.Add( new KeyValuePair<int, double>( localCounter, value ) );
                }
                else
                {
                    results.Add( new KeyValuePair<int, double>( localCounter, ERROR ) );
                }
                
                localCounter++;
            }

            return results;
        }

        /// <summary>
        /// Present value of the flows at rate r, discounting each amount by (1 + r) raised to its
        /// time in years.
        /// </summary>
        private double cash_flow_pv( List<double> cflow_times, List<double> cflow_amounts, double r )
        {
            double sum = 0;

            for( int i = 0; i < cflow_times.Count; ++i )
            {
                sum = sum + cflow_amounts[ i ] / Math.Pow( ( 1 + r ), cflow_times[ i ] );
            }
            
            return sum;
        }

        /// <summary>
        /// Computes the internal rate of return by first widening an interval until the present value
        /// changes sign and then bisecting that interval.
        /// Returns ERROR when no bracket is found, the result has the wrong sign or is out of range.
        ///</summary>
        /// <param name="cflow_times"></param>
        /// <param name="cflow_amounts"></param>
        /// <returns></returns>
        private double cash_flow_irr( List<double> cflow_times, List<double> cflow_amounts )
        {
            if( cflow_times.Count != cflow_amounts.Count )
            {
                return ERROR;
            }

            // The search starts from the bracket [0, 0.2]. fr0_ keeps the present value at rate 0,
            // which is the plain sum of the flows, for the sign check at the end.
            double initialguess = 0;
            double r0 = initialguess;
            double r1 = 0.2;
            
            double fr0;
            double fr0_ = fr0 = cash_flow_pv( cflow_times, cflow_amounts, r0 );
            double fr1 = cash_flow_pv( cflow_times, cflow_amounts, r1 );
            
            // Grows the bracket at most 50 times, moving the end whose present value is nearer
            // zero away from the other by 1.6 times the current width. Example: with |fr0|
            // smaller, r0 goes from 0 to 0 + 1.6 * (0 - 0.2) = -0.32.
            for( int i = 0; i < 50; i++ )
            {
                if( fr0 * fr1 < 0 )
                    break;

                if( Math.Abs( fr0 ) < Math.Abs( fr1 ) )
                {
                    r0 += 1.6 * ( r0 - r1 );
                    fr0 = cash_flow_pv( cflow_times, cflow_amounts, r0 );
                }
                else
                {
                    r1 += 1.6 * ( r1 - r0 );
                    fr1 = cash_flow_pv( cflow_times, cflow_amounts, r1 );
                }
            }

            // Fails when the values still have the same sign after expansion or either end
            // evaluates to infinity; the single | evaluates both sides.
            if( fr1 * fr0 > 0 | ( double.IsInfinity( fr0 ) || double.IsInfinity( fr1 ) ) )
            {
                return ERROR;
            }

            double A = cash_flow_pv( cflow_times, cflow_amounts, r0 );

            double X0;
            double Dx = 0;

            // X0 is placed at the end whose present value is negative; Dx points from it toward
            // the other end.
            if( A < 0 )
            {
                X0 = r0;
                Dx = r1 - r0;
            }
            else
            {
                X0 = r1;
                Dx = r0 - r1;
            }

            // Bisection: each step halves Dx and moves X0 to the midpoint when its value is not
            // positive. This keeps X0 on the non-positive side, with the root within Dx of it.
            for( int k = 0; k < 50; k++ )
            {
                Dx *= 0.5;

                double x_mid = X0 + Dx;
                double f_mid = cash_flow_pv( cflow_times, cflow_amounts, x_mid );

                if( f_mid <= 0 )
                {
                    X0 = x_mid;
                }

                // Only positive infinity exceeds double.MaxValue, so this stops on an overflowed
                // present value.
                double MaxExciting = double.MaxValue; 

                if( f_mid > MaxExciting )
                {
                    return ERROR;
                }

                const double FINANCE_TOLERANCE = 1e-5;

                if( ( Math.Abs( f_mid ) < FINANCE_TOLERANCE ) || ( Math.Abs( Dx ) < FINANCE_TOLERANCE ) )
                {
                    // The rate is accepted only when its sign agrees with the undiscounted sum
                    // fr0_. A zero sum accepts either sign; a rate of 100000 or more is rejected.
                    if ( ( fr0_ >= 0 && x_mid >= 0 ) || ( fr0_ <= 0 && x_mid <= 0 ) )
                    {
                        const double IMPOSIBLE_IRR = 100000;
                        
                        if ( x_mid < IMPOSIBLE_IRR )
                        {
                            return x_mid;
                        }
                        else
                        {
                            return ERROR;
                        }
                    }
                    else
                    {
                        return ERROR;
                    }
                }
            }
            // Reached when 50 halvings neither bring the value nor the step below the tolerance.
            return ERROR;
        }

        /// <summary>
        /// Zero counts as positive, so a flow of 0 next to a positive flow is not a sign change.
        /// </summary>
        private int sgn( double r )
        {
            if( r >= 0 )
                return 1;
            else
                return -1;
        }

        /// <summary>
        /// Decides whether the flows allow at most one IRR. No sign change means no rate; one
        /// change is accepted. With more changes, the running cumulative sum must change sign at
        /// most once. Empty or single-flow lists yield false.
        /// </summary>
        private bool cash_flow_unique_irr( List<double> cflow_times, List<double> cflow_amounts )
        {
            int sign_changes = 0;
            for( int i = 1; i < cflow_times.Count; ++i )
            {
                if( sgn( cflow_amounts[ i - 1 ] ) != sgn( cflow_amounts[ i ] ) )
                    sign_changes++;
            }

            if( sign_changes == 0 )
                return false;
            else if( sign_changes == 1 )
                return true;
            else
            {//now check for sign changes of the summed cashflow
                double cflow_sum;
                cflow_sum = cflow_amounts[ 0 ];
                sign_changes = 0;
                for( int i = 1; i < cflow_times.Count; ++i )
                {
                    // The left operand is evaluated before the compound assignment, so this
                    // compares the sign before and after adding flow i.
                    if( sgn( cflow_sum ) != sgn( cflow_sum += cflow_amounts[ i ] ) )
                        sign_changes++;
                }
                if( sign_changes <= 1 )
                    return true;
                else
                    return false;
            }
        }
        #endregion

        #endregion
        #region ILanguageControl members
        /// <summary>
        /// The global language is set before the print component and ruler refresh their strings,
        /// so they pick up the new texts.
        /// </summary>
        public virtual void SetLanguage( int lang )
        {
            LanguageManager.SetLanguage( lang );
            printComponent.SetLanguage( ( LanguageManager.Languages )lang );

            _ruler.UpdateStrings();

            Invalidate( true );
        }
        #endregion
        #region Designer code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip( this.components );
            this.curveControl = new Selledor.Baseline.GUI.CashflowCurve.GenericControl.GenericCashflowCurve();
            this.printComponent = new Common.PrintComponent();
            this.SuspendLayout();
            // 
            // contextMenu
            // 
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.contextMenu.Size = new System.Drawing.Size( 174, 70 );
            // 
            // curveControl
            // 
            this.curveControl.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) );
            this.curveControl.AValueHandler = null;
            this.curveControl.BackColor = System.Drawing.Color.White;
            this.curveControl.Font = new System.Drawing.Font( "Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
            this.curveControl.InternalRectangle = new System.Drawing.Rectangle( 0, 0, 0, 0 );
            this.curveControl.Location = new System.Drawing.Point( 0, 20 );
            this.curveControl.Margin = new System.Windows.Forms.Padding( 2, 3, 2, 3 );
            this.curveControl.Name = "curveControl";
            this.curveControl.ShowTargetNotFound = false;
            this.curveControl.Size = new System.Drawing.Size( 0, 0 );
            this.curveControl.TabIndex = 1;
            this.curveControl.MouseUp += new System.Windows.Forms.MouseEventHandler( this.curveControl_MouseUp );
            // 
            // printComponent
            // 
            this.printComponent.Control = null;
            this.printComponent.Menu = this.contextMenu;
            // 
            // CFCurve
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ContextMenuStrip = this.contextMenu;
            this.Controls.Add( this.curveControl );
            this.Name = "CFCurve";
            this.Size = new System.Drawing.Size( 0, 0 );
            this.ResumeLayout( false );
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private Selledor.Baseline.GUI.CashflowCurve.GenericControl.GenericCashflowCurve curveControl;
        private Selledor.Baseline.GUI.Common.PrintComponent printComponent;
        #endregion


        #region ICashFlowControl Members

        /// <summary>
        /// Explicit implementations forward to the base class's project-name members for COM
        /// callers.
        /// </summary>
        string ICashFlowControl.GetProjectName()
        {
            return this.GetProjectName();
        }

        void ICashFlowControl.SetProjectName( string value )
        {
            base.SetProjectName( value );
        }

        #endregion
    }
}

/*
 * Windows Forms control that draws one or more bell-shaped distribution curves for risk results,
 * with a ruler around them, draggable percentile indicators, a context menu, printing,
 * look-and-feel loading from XML, and quantile export. FillDefinitiveControl is the central
 * rebuild. It clears the chart, asks FillGaussCurveControl to turn each result into curve
 * functions (from percentiles, partial results, or mean and variance), and widens the shared
 * _firstValue/_lastValue range to cover them. It then pushes that range and the ruler's inner
 * rectangle to the chart and the indicators. Indicators read positions back through the
 * IIndicatorProvider methods, which answer from the curve at _indicatorCurveNumber. Mouse handlers
 * select or zoom curves and map a curve back to its revision date through _functionsOfResults to
 * raise RevisionClicked.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Selledor.Util;

using Selledor.Baseline.Risk.Result;
using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.GUI.Common.FunctionDefinition;
using Selledor.Baseline.GUI.Common.Indicators;
using Selledor.Baseline.GUI.Common.ValueHandlers;
using Selledor.Baseline.GUI.Gauss.LookAndFeel;
using Selledor.Baseline.Gui.Gauss.Xml;
using System.Resources;

#endregion

namespace Selledor.Baseline.GUI.Gauss
{
    /// <summary>
	/// Control que muestra las curvas gaussianas de los resultados de riesgo.
	/// </summary>
	/// 
	public class GaussCurve : BaselineRuleredControl, IPrintable, IIndicatorProvider
    {
        #region Members

        /// <summary>
        /// Returned by GetControlName and replaced by SetControlName; "Gauss" is used until a
        /// caller sets another name.
        /// </summary>
        private string strControlName = "Gauss";

        /// <summary>
        /// Taken by FillDefinitiveControl so that two rebuilds of the curve list, range and result
        /// map cannot interleave.
        /// </summary>
        private object thisLock = new object();

        /// <summary>
        /// Funciones gauss que contiene el control en un momento dado.
        /// Dependiendo del modo en el que se usa (OneResult / MultipleResult)
        /// habrá una o varias curvas
        /// </summary>
        private List<IFunctionDefinition> _curves = new List<IFunctionDefinition>();

        /// <summary>
        /// Indicadores que muestran los percentiles.
        /// </summary>
        protected List<Indicator> _indicators = new List<Indicator>();

        /// <summary>
        /// Horizontal range covering every curve built in the last rebuild; FillDefinitiveControl
        /// resets it to MaxValue/MinValue, and each curve can only widen it, e.g. curves spanning
        /// 10..50 and 30..80 give 10..80.
        /// </summary>
        private double _firstValue;
        private double _lastValue;

        /// <summary>
        /// Built in the constructor from the chart, the ruler and the indicator list;
        /// SetLookAndFeelFromSchema and RestoreOriginalLookAndFeel both delegate to it.
        /// </summary>
        private GaussLookAndFeelManager _lookAndFeelManager;

        /// <summary>
        /// Una relación entre resultados de riesgo y curvas. En el modo
        /// de múltiples resultados, cada resultado define una curva.
        /// </summary>
        private Dictionary<RiskResult, IFunctionDefinition> _functionsOfResults = new Dictionary<RiskResult, IFunctionDefinition>();

        /// <summary>
        /// Índice de la curva que sirve de fuente a los indicadores.
        /// </summary>
        private int _indicatorCurveNumber;

        /// <summary>
        /// Indica si la gráfica está ampliada sobre una sola curva.
        /// </summary>
        private bool _focusedMode;

        /// <summary>
        /// Indica que no se debe intentar obtener la distribucuón
        /// gaussiana desde los percentiles o resultados parciales
        /// </summary>
        private bool _forceBasicGauss;

        /// <summary>
        /// El indicador que se debe mover cuando se solicite.
        /// </summary>
        private Indicator _selectedIndicator;
        #endregion // Members

        #region Events

        /// <summary>
        /// Delegado para eventos vacíos, sin parámetros ni valor de retorno.
        /// </summary>
        public delegate void GaussEmptyDelegate();

        /// <summary>
        /// Delegado para el click en una revisión.
        /// </summary>
        public delegate void RevisionClickedEventHandler(DateTime date);
        /// <summary>
        /// Backing delegate for the RevisionClicked event; it is invoked only through
        /// OnRevisionClicked.
        /// </summary>
        private RevisionClickedEventHandler _revisionClicked;

        /// <summary>
        /// Filled through the OnHelp event and called when the print component raises its help
        /// event.
        /// </summary>
        GaussEmptyDelegate _onHelp;
        /// <summary>
        /// Filled through the OnPrintGauss event and called when the print component raises its
        /// print event.
        /// </summary>
        GaussEmptyDelegate _onPrintGauss;
        #endregion // Events

        #region Constructors

		/// <summary>
		/// Constructor de la clase.
		/// </summary>
		public GaussCurve()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Must follow InitializeComponent, because each indicator is attached to gaussControl,
            // which InitializeComponent creates.
            InitializeIndicators();

            // El menú se necesita...
            _ruler.ContextualMenuControl = contextMenu;
            // The ruler frames the inner chart and takes part of its area for the axes.
            _ruler.Control = gaussControl;
            // The print component prints this whole control; its help and print events are
            // forwarded to the OnHelp and OnPrintGauss subscribers.
            printComponent.Control = this;
            printComponent.OnHelp += new PrintComponent.OnHelpEventHandler(printComponent_OnHelp);
            printComponent.OnPrint += new PrintComponent.OnPrintEventHandler(printComponent_OnPrint);
            // Created after InitializeIndicators, so the indicator list it receives already holds
            // the three default indicators.
            _lookAndFeelManager = new GaussLookAndFeelManager(gaussControl, _ruler, _indicators);
            // InitializeComponent leaves these overlay panels with a null Control; they are bound
            // to this control here.
            _enterPercentile.Control = this;
            _moveToPercentile.Control = this;
            enterFilename.Control = this;
		}

        /// <summary>
        /// Imprime la gráfica a través del componente encargado de ello.
        /// </summary>
        private void printComponent_OnPrint()
        {
            // With no subscriber the print request does nothing.
            if (_onPrintGauss != null)
            {
                _onPrintGauss();
            }
        }

        /// <summary>
        /// provoca el evento de la clase de ayuda.
        /// </summary>
        private void printComponent_OnHelp()
        {
            // With no subscriber the help request does nothing.
            if (_onHelp != null)
            {
                _onHelp();
            }
        }
        #endregion // Constructors

        #region Overrides of RuledControl
        #region Initializations

        /// <summary>
        /// Hace la inicialización general del componente que muestra
        /// la regla (vertical y horizontal) antes de colocarle los
        /// valores automáticos.
        /// </summary>
        protected override void InitializeRuler()
        {
            // Se sobreescribe este método para hacer la inicialización
            // de la regla en este tipo de gráfico
            base.InitializeRuler();

            // Margins between the ruler's outer box and the drawing area inside it.
            _ruler.DistanceBetweenGeneralBoxAndDrawing = new Padding(20, 20, 20, 10);
            _ruler.DrawVerticalLilLines = false;
            _ruler.DrawVerticalValues = false;
            // The range starts empty; FillDefinitiveControl later writes the real bounds from the
            // curves.
            _ruler.FirstValue = 0.0;
            _ruler.LastValue = 0.0;
            _ruler.MaxVerticalFrequency = 0.0;
            _ruler.MinVerticalFrequency = 0.0;
            _ruler.TextFont = new System.Drawing.Font("Arial", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _ruler.TimeInputMode = TimeInputType.Date;
            // The vertical axis shows percentages, matching the 0.01..0.99 vertical bounds the
            // chart and indicators use.
            _ruler.VerticalIsPercentage = true;
            // Stays hidden until FillDefinitiveControl finds something to show.
            _ruler.Visible = false;

            // All three ruler events go to handlers that give every indicator a clone of the new
            // value handler.
            _ruler.ModeChange += new RulerComponent.ModeChangeEventHandler(_ruler_ModeChange);
            _ruler.ValueHandlerChange += new RulerComponent.ValueHandlerEventHandler(_ruler_ValueHandlerChange);
            _ruler.TimeModeChange += new RulerComponent.TimeModeChangeEventHandler(_ruler_TimeModeChange);
        }
        #endregion

        #endregion

        #region Overrides of native control

        /// <summary>
        /// Envía un repintado de la gráfica y de todos los controles que tiene dentro cuando
        /// la anchura o la altura de la gráfica cambia.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            // The base resize runs first; the inner chart and ruler are then sized to match.
            base.OnResize(e);
            // La gráfica interna se hace también del mismo tamaño que el exterior, 
            // para poder rellenarla, aunque no esté contenida en este control 
            // (la regla se las come, y la pone en el centro).

            // Esta comparación es necesaria, pues cuando en tiempo de diseño se llega a este
            // punto, el componente gauss que contiene no exite todavía.
            if (gaussControl != null)
            {
                // El tamaño de la curva es el tamaño del control externo menos
                // la posición del control interno

                gaussControl.Height = this.Height - gaussControl.Top;
                // The chart fills from its own offset to the bottom-right corner; with this
                // control at 400x300 and the chart at (0,20), the chart becomes 400x280.
                gaussControl.Width = this.Width - gaussControl.Left;

                // Pero el tamaño de la gráfica gauss no es éste, pues hay una regla que
                // se come parte del tamaño del control interno. Ésta se la da a la regla

                System.Drawing.Rectangle rectBefore = _ruler.InternalRectangle;
				// Cuando hay cosas que dibujar, entonces se dibuja la gráfica sólo si
				// después de acomodar la regla, la zona interna del control...

				_ruler.Extents = new System.Drawing.Rectangle(gaussControl.Left, gaussControl.Top, 
					gaussControl.Width, gaussControl.Height);
					
                // ...ha cambiado de tamaño.

                if (_ruler.InternalRectangle != rectBefore)
                {
                    // Layout and repaint happen only when the ruler's inner rectangle really
                    // changed, so resizes that leave the drawing area unchanged do not repaint.
                    gaussControl.DrawingRectangle = _ruler.InternalRectangle;
                    InitializeIndicatorsFromRuler();
                    gaussControl.ForceInvalidate();
                }
            }
        }

        /// <summary>
        /// Keeps the inner chart's background the same as this control's.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            gaussControl.BackColor = this.BackColor;
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            // A right click anywhere on the host opens the shared context menu at the pointer.
            if (e.Button == MouseButtons.Right)
            {
                contextMenu.Show(this, e.Location);
            }
        }
        #endregion // Overrides

        #region Calculation
        /// <summary>
        /// Rebuilds everything from the current result or results: it resets state, builds curves,
        /// derives the range, sets chart bounds, lays out the indicators and sets the precision
        /// picker's maximum.
        /// </summary>
        protected override void FillDefinitiveControl()
        {
            lock (thisLock)
            {
                InitializeRulerFrequencies();
                
                // Clearing both the chart's function list and _curves keeps them in step, so a
                // second call does not accumulate curves; any zoom from a previous double click is
                // dropped.
                gaussControl.Functions.Clear();
                gaussControl.ZoomMode = false;
                _focusedMode = false;

                _curves.Clear();

                // Sentinels, so the first Math.Min/Math.Max in FillGaussCurveControl takes that
                // curve's values directly.
                _firstValue = double.MaxValue;
                _lastValue = double.MinValue;

                // Only the multiple-results branch below fills this map again; in one-result mode
                // it stays empty.
                _functionsOfResults.Clear();
                

                // The 1..99 percent axis matches the 0.01..0.99 vertical bounds passed to
                // SetBounds below.
                _ruler.MaxVerticalFrequency = 99.0;
                _ruler.MinVerticalFrequency = 1.0;
                _ruler.ValueCount = 1;

                // One-result mode needs a non-null _riskResult; if no curve could be built,
                // nothing is selected.
                if (_currentWorkingMode == WorkingMode.OneResult && _riskResult != null)
                {
                    FillGaussCurveControl(_riskResult, _forceBasicGauss);
                    if (_curves.Count > 0)
                    {
                        // Duration results are shown as durations on the time axis; all other
                        // methods are shown as dates.
                        if (_riskResult.calculation_method == CalculationMethod.Duration)
                        {
                            _ruler.TimeInputMode = TimeInputType.Duration;
                        }
                        else
                        {
                            _ruler.TimeInputMode = TimeInputType.Date;
                        }
                        // The only curve of this result becomes the source for the indicators.
                        SelectAndIndicateCurve(_curves[0]);
                    }
                }
                else if (_currentWorkingMode == WorkingMode.MultipleResults)
                {
                    for (int i = 0; i < _multipleResults.Count; i++)
                    {
                        RiskResult result = _multipleResults[i];
                        // The count taken before the call shows whether this result produced any
                        // curve.
                        int curvesBefore = _curves.Count;
                        FillGaussCurveControl(result, _forceBasicGauss);
                        // Set on every pass, so the calculation method of the last result in the
                        // list decides the axis mode.
                        if (result.calculation_method == CalculationMethod.Duration)
                        {
                            _ruler.TimeInputMode = TimeInputType.Duration;
                        }
                        else
                        {
                            _ruler.TimeInputMode = TimeInputType.Date;
                        }

                        // When a result adds more than one curve (percentiles, then partial
                        // results), the map keeps the last one added; a result listed twice makes
                        // Dictionary.Add throw ArgumentException.
                        if (_curves.Count > curvesBefore)
                        {
                            _functionsOfResults.Add(result, _curves[_curves.Count - 1]);
                        }
                    }

                    // The latest result is highlighted only if it produced a curve; otherwise the
                    // indicator source stays as it was.
                    if (_functionsOfResults.ContainsKey(_latestResult))
                    {
                        SelectAndIndicateCurve(_functionsOfResults[_latestResult]);
                    }
                }

                // The ruler shows the range covering all curves; UpdateInternalPadding must run
                // before InternalRectangle is read below.
                _ruler.FirstValue = _firstValue;
                _ruler.LastValue = _lastValue;
                _ruler.UpdateInternalPadding();
                // Vertical bounds 0.01..0.99 match GetFirstVerticalValue and GetLastVerticalValue,
                // so indicators and chart share one scale.
                gaussControl.SetBounds(0.01f, 0.99f, _firstValue,
                    _lastValue, false);
                gaussControl.DrawingRectangle = _ruler.InternalRectangle;
                InitializeIndicatorsFromRuler();

                _ruler.CurrentMode = _currentTypeOfRisk;
                // The ruler and every indicator are shown only when the chart has something to
                // draw.
                _ruler.Visible = gaussControl.HasSomethingToShow();
                foreach (Indicator ind in _indicators)
                {
                    ind.Visible = gaussControl.HasSomethingToShow();
                }
                // The precision drop-down is shown only for Cost and Cashflow risk.
                InvokeMethods.SetMenuItemVisible(_deptButton,
                _currentTypeOfRisk == TypeOfRisk.Cost || _currentTypeOfRisk == TypeOfRisk.Cashflow);

                // Precision stays 0 unless a custom precision is set; otherwise it counts how
                // often each ruler bound can be divided by ten while above 10, e.g. 12345 gives 4
                // and 100 gives 1.
                int precision = 0;

                if (_ruler.ValueHandler.PrecisionCustom>0)
                {
                    int n1 = 0;
                    int n2 = 0;
                    // This local reads the ruler's FirstValue and the next one its LastValue; only
                    // the larger of the two counts is used.
                    double lastValue = Math.Abs(_ruler.FirstValue);
                    while (lastValue > 10)
                    {
                        lastValue /= 10;
                        n1++;
                    }
                    double firstValue = Math.Abs(_ruler.LastValue);
                    while (firstValue > 10)
                    {
                        firstValue /= 10;
                        n2++;
                    }
                    precision = Math.Max(n1, n2);
                }

                // Caps the precision picker at the digit count found above.
                _toolStripPrecisionPicker.MaxValue = precision;

                gaussControl.ForceInvalidate();
            }
        }


        /// <summary>
        /// Enciende la curva indicada por la función que se pasa como
        /// parámetro y lo utiliza para mostrar los percentiles 0.1, 0.5, y 0.9
        /// </summary>
        /// <param name="curve">La función que debe ser seleccionada</param>
        protected void SelectAndIndicateCurve(IFunctionDefinition curve)
        {
            // Highlights the curve in the chart without repainting; callers force the repaint
            // themselves.
            gaussControl.SelectCurve(curve, false, false);
            SetIndicatorSource(curve, false);
        }
        /// <summary>
        /// Selecciona la curva correspondiente a la fecha indicada
        /// </summary>
        /// <param name="date">Fecha de la revisión</param>
        public void SelectCurveRevision(DateTime date)
        {
            // Obtiene el resultado en base a la fecha
            ResultCollection resultCollection = _revisionDates[date];
            // Obtiene el resultado de riesgo en base al tipo de riesgo
            RiskResult result =
                (this as GenericBaselineResultControl).GetRiskResultFromResultCollection(
                resultCollection, _currentTypeOfRisk, _currentTarget);
            // Selecciona la curva en base al mapa tomado; una revisión sin curva no selecciona nada
            if (_functionsOfResults.ContainsKey(result))
            {
                // The map lookup uses the result chosen for the current risk type and target;
                // SelectAndIndicateCurve does not repaint, so the repaint is forced here.
                SelectAndIndicateCurve(_functionsOfResults[result]);
                gaussControl.ForceInvalidate();
            }
        }

        /// <summary>
        /// Adds this result's curves to both the chart and _curves in the same order and widens the
        /// shared range. The flag notEnoughPercentiles decides whether a mean-and-variance curve is
        /// also built: it is built when basic mode is forced, when neither percentiles nor partial
        /// results exist, or when partial results exist but HasRisk rejects them.
        /// </summary>
        protected virtual void FillGaussCurveControl(RiskResult riskResult, bool forceBasicGauss)
        {
            // Starts true so that forced mode, or a result with no detailed data, falls back to
            // mean and variance.
            bool notEnoughPercentiles = true;
            GaussPercentiles percentiles = null;
            GaussPartialResults partialResults = null;
            // Se utiliza la curva gaussiana real sólo si forceBasicGauss es falso
            if (!forceBasicGauss)
            {
                // Si hay percentiles, la curva se compone de ellos
                if (riskResult.percentiles != null)
                {
                    notEnoughPercentiles = false; // No es cierto que no haya suficientes percentiles
                    // A percentiles curve is built whenever percentiles exist, whatever the
                    // partial results say.
                    percentiles = new GaussPercentiles(riskResult.percentiles);
                    gaussControl.Functions.Add(percentiles);
                    _curves.Add(percentiles);
                }

                // Si hay resultados parciales con puntos en los que se pueda
                // hacer una Gaussiana, entonces se utiliza la técnica de GaussPartialResults (la que
                // mejor resolvió la pregunta, en teoría)
                if (riskResult.partial_results != null)
                {
                    // Partial results clear the flag, but if HasRisk rejects them it is set back
                    // to true; with percentiles plus rejected partial results, both a percentiles
                    // curve and a mean-and-variance curve are built.
                    notEnoughPercentiles = false;
                    if (GaussPartialResults.HasRisk(riskResult.partial_results))
                    {
                        partialResults = new GaussPartialResults(riskResult.partial_results);
                        gaussControl.Functions.Add(partialResults);
                        _curves.Add(partialResults);
                    }
                    else
                    {
                        notEnoughPercentiles = true;
                    }
                }

                // This tests the whole curve list, which in multiple-results mode already holds
                // earlier results' curves, so the menu option is hidden only while no curve exists
                // at all.
                if (_curves.Count == 0)
                {
                    ShowMeanAndVariancePossibility(false);
                }
            }

            if (riskResult.base_dateSpecified)
            {
                // Only a base date that is marked as specified is handed to the ruler.
                _ruler.BaseDate = riskResult.base_date;
            }

            // Si no hay percentiles, pero hay media y varianza, hace una Gauss con eso
            if (notEnoughPercentiles && 
                // si tienen un valor legal
                !Double.IsNaN(riskResult.mean)
                && !Double.IsNaN(riskResult.variance))
            {
                // Built only when both mean and variance are numbers; a NaN in either leaves this
                // result without a fallback curve.
                GaussMeanAndVariance meanVariance = new GaussMeanAndVariance(riskResult.mean, riskResult.variance);
                gaussControl.Functions.Add(meanVariance);
                _curves.Add(meanVariance);

                // The fallback curve widens the shared horizontal range.
                _firstValue = Math.Min(_firstValue, meanVariance.GetFirstX());
                _lastValue = Math.Max(_lastValue, meanVariance.GetLastX());
            }

            // Si se forzó el modo Basico Gaussiano, hay que ver si la opción de regresar
            // al modo normal se debe mostrar o se debe ocultar.
            if (forceBasicGauss)
            {
                // In forced basic mode the option to go back is shown only if the result has
                // percentiles or partial results to go back to.
                if (riskResult.partial_results == null && riskResult.percentiles == null)
                {
                    ShowMeanAndVariancePossibility(false);
                }
                else
                {
                    ShowMeanAndVariancePossibility(true);
                }
            }

            // Si hay percentiles, usa los percentiles para manejar los valores extremos posibles
            if (percentiles != null)
            {
                // The percentiles curve's extremes widen the shared range, and the option to
                // switch to the approximate curve is offered.
                _firstValue = Math.Min(_firstValue, percentiles.GetFirstX());
                _lastValue = Math.Max(_lastValue, percentiles.GetLastX());
                ShowMeanAndVariancePossibility(true);
            }

            // Si hay resultados parciales, los usa para manejar los extremos posibles.
            if (partialResults != null)
            {
                // The partial-results curve's extremes widen the shared range, and the switch
                // option is offered.
                _firstValue = Math.Min(_firstValue, partialResults.GetFirstX());
                _lastValue = Math.Max(_lastValue, partialResults.GetLastX());
                ShowMeanAndVariancePossibility(true);
            }

        }

        /// <summary>
        /// Hiding is always applied, but showing is applied only when exactly one curve exists;
        /// with two or more curves a request to show is ignored and the item keeps its current
        /// state.
        /// </summary>
        private void ShowMeanAndVariancePossibility(bool value)
        {
            if ( value && _curves.Count == 1 ||
                !value)
            {
                InvokeMethods.SetMenuItemVisible(meanAndVarianceGaussMenuItem, value);
                InvokeMethods.SetMenuItemVisible(meanAndVarianceGaussSeparator, value);
            }
        }

        private void meanAndVarianceGaussMenuItem_Click(object sender, EventArgs e)
        {
            // Reads the check mark before the setter changes it, so each click flips between the
            // detailed curve and the approximate one.
            ForceBasicGauss = !meanAndVarianceGaussMenuItem.Checked;
        }

        /// <summary>
        /// The setter stores the flag, rebuilds every curve at once through FillDefinitiveControl,
        /// and then syncs the menu check mark.
        /// </summary>
        public bool ForceBasicGauss
        {
            get { return _forceBasicGauss; }
            set 
            { 
                _forceBasicGauss = value;
                FillDefinitiveControl();

                InvokeMethods.SetMenuItemChecked(meanAndVarianceGaussMenuItem, value);
            }
        }

        public override ContextMenuStrip Menu
        {
            // Exposes the same context menu the right-click handlers open.
            get { return contextMenu; }
        }
        #endregion

        #region Other methods

        /// <summary>
        /// Indica si, _riskResult Actual tiene información que pueda ser mostrada...
        /// </summary>
        /// <returns>Verdadero si hay información que mostrar.</returns>
        public override bool HasSomethingToShow()
        {
            // Returns true whatever data is loaded; what is actually shown is decided through
            // gaussControl.HasSomethingToShow in FillDefinitiveControl.
            return true;
        }

        #region Unused methods
        /// <summary>
        /// Intentionally empty; this control has no per-result buttons to toggle.
        /// </summary>
        protected override void SetButtonVisibility(RiskResult aResult)
        {
        }
        #endregion

        /// <summary>
        /// Obtiene un handle del control que pertenece a la clase para ser accedido
        /// por la clase de impresión.
        /// </summary>
        /// <returns>Un handle a este control.</returns>
        protected override GenericBaselineGraphicControl GetControl()
        {
            // Hands out the inner chart rather than this host control.
            return gaussControl;
        }
        #endregion // Other methods

        #region IPrintable members
        /// <summary>
        /// Imprime la gráfica a través del componente de impresión.
        /// </summary>
        /// <returns>El resultado de la impresión</returns>
        public byte[] PrintCurve()
        {
            // The print component draws through PrintControl and returns the result as bytes.
            return printComponent.Print();
        }

        /// <summary>
        /// Dibuja todos los elementos de la gráfica en el contexto gráfico que
        /// se está preparando para imprimirlo o para insertarlo en el reporte
        /// </summary>
        /// <param name="g">Contexto gráfico sobre el que se dibujará todo</param>
        public void PrintControl(System.Drawing.Graphics g)
        {
            // Draws in layers: the host, then a shift down by 20 to match the chart's designer
            // offset, then the ruler, the chart and the indicators on top; the translation stays
            // on g after the call returns.
            this.SuspendLayout();
            DrawControl(g);

            g.TranslateTransform(0, 20);

            _ruler.DrawControl(g);

            gaussControl.DrawControl(g);
            foreach (Indicator ind in _indicators)
            {
                ind.DrawControl(g);
            }

            this.ResumeLayout(true);
        }

        /// <summary>
        /// Implementa la interfaz para obtener el nombre del proyecto que se está revisando,
        /// para agregarlo a la leyenda de la gráfica impresa
        /// </summary>
        /// <returns>El nombre del proyecto que se está mostrando</returns>
        public string GetNameOfProject()
        {
            // Used as the project name in the printed legend.
            return ProjectName;
        }

        /// <summary>
        /// Proporciona un handle a un control del programa, para validarlo
        /// en la implementación para imprimir
        /// </summary>
        /// <returns>Un IntPtr con el handle del control</returns>
        public IntPtr GetHandle()
        {
            // Reading Handle creates the window handle if it does not exist yet.
            return this.Handle;
        }
        #endregion // From BaselineGUI.Common.IPrintable

        #region Inherited methods
        /// <summary>
        /// Establece el nombre del control en el caso de estar trabajando con múltiples registros
        /// </summary>
        /// <param name="name"> Nombre actual del control </param>
        public void SetControlName(String name)
        {
            // Replaces the name returned by GetControlName.
            this.strControlName = name;
        }

        /// <summary>
        /// Funciones para el indicador.
        /// </summary>
        /// <returns>Valor</returns>
        public string GetControlName()
        {
            // Read by the indicators through IIndicatorProvider.
            return strControlName;
        }

        public double GetFirstVerticalValue(object param)
        {
            // Fixed vertical bounds equal to the float literals given to gaussControl.SetBounds.
            return 0.01f;
        }

        public double GetLastVerticalValue(object param)
        {
            return 0.99f;
        }

        public double GetFirstHorizontalValue(object param)
        {
            // When not zoomed, the range covering all curves; when zoomed on one curve, that
            // curve's own first X.
            if (!_focusedMode)
            {
                return this._firstValue;
            }
            else
            {
                return _curves[_indicatorCurveNumber].GetFirstX();
            }
        }

        public double GetLastHorizontalValue(object param)
        {
            if (!_focusedMode)
            {
                // Mirrors GetFirstHorizontalValue: the shared upper bound, or the focused curve's
                // last X.
                return _lastValue;
            }
            else
            {
                return _curves[_indicatorCurveNumber].GetLastX();
            }
        }

        public double GetXFromY(double value, object param)
        {
            // Maps a cumulative level to an X value on the indicator source curve, e.g. 0.5 gives
            // its median; with no curves it returns 0.
            if (_curves.Count > 0)
            {
                return _curves[_indicatorCurveNumber].GetXFromY(value);
            }
            return 0;
        }

        public double GetYFromX(double value, object param)
        {
            // The inverse mapping on the same source curve; with no curves it returns 0.
            if (_curves.Count > 0)
            {
                return _curves[_indicatorCurveNumber].GetYFromX(value);
            }
            return 0;
        }
        #endregion // Inherited methods

        #region Manipulation of the look and feel
        private void _ruler_ModeChange(Common.ValueHandlers.IValueHandler valueHandler)
        {
            // A ruler mode change gives the indicators new value handlers.
            UpdateIndicatorsValueHandlers(valueHandler);
        }

        private void _ruler_TimeModeChange(Common.ValueHandlers.IValueHandler valueHandler)
        {
            // A time-mode change is handled the same way as a mode change.
            UpdateIndicatorsValueHandlers(valueHandler);
        }

        private void _ruler_ValueHandlerChange(Common.ValueHandlers.IValueHandler valueHandler)
        {
            // A new ruler value handler is passed on to each indicator.
            UpdateIndicatorsValueHandlers(valueHandler);
        }

        private void UpdateIndicatorsValueHandlers(Common.ValueHandlers.IValueHandler valueHandler)
        {
            // Each indicator gets its own result of Clone, and UpdateIndicatorsPrecision then
            // reapplies the picker's custom precision to the new handlers.
            foreach (Indicator ind in _indicators)
            {
                ind.ValueHandler = valueHandler.Clone() as Common.ValueHandlers.IValueHandler;
            }
            UpdateIndicatorsPrecision();
        }


        /// <summary>
        /// Establece los atributos del diagrama de representación del gauss en base a un objeto del
        /// tipo gaussDiagram, que viene de la serialización del XML del look and feel
        /// </summary>
        /// <param name="diagram">Diagrama a utilizar</param>
        /// <param name="overridePercentiles">si se utilizan los percentiles guardados en el diagrama</param>
        public void SetLookAndFeelFromSchema(gaussDiagram diagram, bool overridePercentiles)
        {
            // Applies the schema and repaints this control with all its children.
            _lookAndFeelManager.SetSchema(diagram, overridePercentiles);
            Invalidate(true);
        }

        /// <summary>
        /// Establece los atributos del diagrama de representación del gauss tomando
        /// el XML generado por el fragmento de look and feel
        /// </summary>
        /// <param name="xml">Texto con el XML resultado de la serialización de gaussDiagram</param>
        /// <param name="overridePercentiles">Si se utilizan los percentiles guardados</param>
        public void SetLookAndFeelFromXml(string xml, bool overridePercentiles)
        {
            // The XML must be a serialized gaussDiagram; the schema path does the rest.
            gaussDiagram diagram = Serialization.DeserializeFromString<gaussDiagram>(xml);
            SetLookAndFeelFromSchema(diagram, overridePercentiles);
        }

        /// <summary>
        /// Deserializa el XML del look and feel y lo vuelve a serializar.
        /// </summary>
        /// <param name="xml">XML del look and feel</param>
        /// <returns>XML del look and feel serializado de nuevo</returns>
        public string GetLookAndFeelXmlFromValues(string xml)
        {
            gaussDiagram diagram = Serialization.DeserializeFromString<gaussDiagram>(xml);
            // A round trip through gaussDiagram, so the returned text is in the serializer's own
            // form.
            return Serialization.SerializeToString<gaussDiagram>(diagram);
        }

        /// <summary>
        /// Hace del diagrama Gauss el mismo que se hubiera mostrado sin el
        /// diseñador del Look and Feel
        /// </summary>
        public void RestoreOriginalLookAndFeel()
        {
            // Puts back the look the manager had before any schema was applied, then repaints
            // everything.
            _lookAndFeelManager.RestoreSchema();
            Invalidate(true);
        }

        public TimeMode TimeMode
        {
            get
            {
                // A time mode exists only for Time risk; other risk types report Hours and ignore
                // any value set.
                if (_ruler.CurrentMode == TypeOfRisk.Time)
                {
                    return _ruler.CurrentTimeMode;
                }
                else
                {
                    return TimeMode.Hours;
                }
            }
            set
            {
                if (_ruler.CurrentMode == TypeOfRisk.Time)
                {
                    _ruler.CurrentTimeMode = value;
                }
            }
        }
        #endregion // Manipulation

        #region Events of the control
        #region Context menus
        /// <summary>
        /// Establece un nuevo idioma a este control, cambiando el idioma de todos
        /// los componentes que contiene.
        /// </summary>
        /// <param name="lang">Clave del idioma a utilizar</param>
        public void SetLanguage(int lang)
        {
            // The global language is set first, so the resource strings read afterwards come out
            // in the new language.
            LanguageManager.SetLanguage(lang);
            // The int key is cast to the print component's language enumeration.
            printComponent.SetLanguage((LanguageManager.Languages)lang);
            meanAndVarianceGaussMenuItem.Text = Properties.Resources.mnuShowApproximateGauss;
            addIndicatorMenuItem.Text = Properties.Resources.mnuAddIndicator;

            _deptButton.Text = Properties.Resources.mnuPrecision;
            _lowPrecisionMenuItem.Text = Properties.Resources.mnuLow;
            _mediumPrecisionMenuItem.Text = Properties.Resources.mnuMedium;
            _highPrecisionMenuItem.Text = Properties.Resources.mnuHigh;
            _maxPrecisionMenuItem.Text = Properties.Resources.mnuMaximum;

            exportPercentilesMenuItem.Text = Properties.Resources.mnuExportExcel;

            // Each indicator gets the same language key.
            foreach (Indicator ind in _indicators)
            {
                ind.SetLanguage(lang);
            }

            // Ruler labels are rebuilt, then everything is repainted.
            _ruler.UpdateStrings();
            Invalidate(true);
        }

        protected override void Dispose( bool disposing )
		{
			// Only managed disposal frees the container, which owns the context menu and tooltip
			// created with it.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Builds the context menu (approximate-curve toggle, add indicator, precision drop-down,
        /// export), the hidden overlays for entering a percentile, moving an indicator and entering
        /// a file name, the tooltip, and the chart at (0,20). Each SetChildIndex(...,0) moves a
        /// child to the front, so enterFilename, set last, ends up on top.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GaussCurve));
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.meanAndVarianceGaussMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.meanAndVarianceGaussSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.addIndicatorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._deptButton = new System.Windows.Forms.ToolStripDropDownButton();
            this._dept = new System.Windows.Forms.ToolStripDropDownMenu();
            this._lowPrecisionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._mediumPrecisionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._highPrecisionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._maxPrecisionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._customPrecisionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripPrecisionPicker = new Selledor.Baseline.GUI.Common.ToolStripPrecisionPicker();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.exportPercentilesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.printComponent = new Selledor.Baseline.GUI.Common.PrintComponent();
            this._enterPercentile = new Selledor.Baseline.GUI.Common.Indicators.EnterPercentile();
            this._moveToPercentile = new Selledor.Baseline.GUI.Common.Indicators.EnterPercentile();
            this.enterFilename = new Selledor.Baseline.GUI.Common.EnterFilename();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.gaussControl = new Selledor.Baseline.GUI.Gauss.GenericControl.GenericGauss();
            this.contextMenu.SuspendLayout();
            this._dept.SuspendLayout();
            this.SuspendLayout();
            this._processControl.Size = new System.Drawing.Size(0, 0);
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.meanAndVarianceGaussMenuItem,
            this.meanAndVarianceGaussSeparator,
            this.addIndicatorMenuItem,
            this._deptButton,
            this.toolStripSeparator,
            this.exportPercentilesMenuItem,
            this.toolStripSeparator2});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.contextMenu.Size = new System.Drawing.Size(211, 176);
            this.meanAndVarianceGaussMenuItem.Name = "meanAndVarianceGaussMenuItem";
            this.meanAndVarianceGaussMenuItem.Size = new System.Drawing.Size(210, 22);
            this.meanAndVarianceGaussMenuItem.Text = Selledor.Baseline.GUI.Gauss.Properties.Resources.mnuShowApproximateGauss;
            this.meanAndVarianceGaussMenuItem.Click += new System.EventHandler(this.meanAndVarianceGaussMenuItem_Click);
            this.meanAndVarianceGaussSeparator.Name = "meanAndVarianceGaussSeparator";
            this.meanAndVarianceGaussSeparator.Size = new System.Drawing.Size(207, 6);
            this.addIndicatorMenuItem.Image = Selledor.Baseline.GUI.Gauss.Properties.Resources.AddIndicator16x16;
            this.addIndicatorMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.addIndicatorMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.addIndicatorMenuItem.Name = "addIndicatorMenuItem";
            this.addIndicatorMenuItem.Size = new System.Drawing.Size(210, 22);
            this.addIndicatorMenuItem.Text = Selledor.Baseline.GUI.Gauss.Properties.Resources.mnuAddIndicator;
            this.addIndicatorMenuItem.Click += new System.EventHandler(this.addIndicatorMenuItem_Click);
            this._deptButton.DropDown = this._dept;
            this._deptButton.Name = "_deptButton";
            this._deptButton.Size = new System.Drawing.Size(68, 19);
            this._deptButton.Text = Selledor.Baseline.GUI.Gauss.Properties.Resources.mnuPrecision;
            this._dept.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._lowPrecisionMenuItem,
            this._mediumPrecisionMenuItem,
            this._highPrecisionMenuItem,
            this._maxPrecisionMenuItem,
            this._customPrecisionMenuItem,
            this._toolStripPrecisionPicker});
            this._dept.Name = "_dept";
            this._dept.Size = new System.Drawing.Size(340, 165);
            this._lowPrecisionMenuItem.Name = "_lowPrecisionMenuItem";
            this._lowPrecisionMenuItem.Size = new System.Drawing.Size(339, 22);
            this._lowPrecisionMenuItem.Text = Selledor.Baseline.GUI.Gauss.Properties.Resources.mnuLow;
            this._lowPrecisionMenuItem.Visible = false;
            this._lowPrecisionMenuItem.Click += new System.EventHandler(this.precisionMenuItem_Click);
            this._mediumPrecisionMenuItem.Name = "_mediumPrecisionMenuItem";
            this._mediumPrecisionMenuItem.Size = new System.Drawing.Size(339, 22);
            this._mediumPrecisionMenuItem.Text = Selledor.Baseline.GUI.Gauss.Properties.Resources.mnuMedium;
            this._mediumPrecisionMenuItem.Visible = false;
            this._mediumPrecisionMenuItem.Click += new System.EventHandler(this.precisionMenuItem_Click);
            this._highPrecisionMenuItem.Checked = true;
            this._highPrecisionMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this._highPrecisionMenuItem.Name = "_highPrecisionMenuItem";
            this._highPrecisionMenuItem.Size = new System.Drawing.Size(339, 22);
            this._highPrecisionMenuItem.Text = Selledor.Baseline.GUI.Gauss.Properties.Resources.mnuHigh;
            this._highPrecisionMenuItem.Visible = false;
            this._highPrecisionMenuItem.Click += new System.EventHandler(this.precisionMenuItem_Click);
            this._maxPrecisionMenuItem.Name = "_maxPrecisionMenuItem";
            this._maxPrecisionMenuItem.Size = new System.Drawing.Size(339, 22);
            this._maxPrecisionMenuItem.Text = "Very High";
            this._maxPrecisionMenuItem.Visible = false;
            this._maxPrecisionMenuItem.Click += new System.EventHandler(this.precisionMenuItem_Click);
            this._customPrecisionMenuItem.Name = "_customPrecisionMenuItem";
            this._customPrecisionMenuItem.Size = new System.Drawing.Size(339, 22);
            this._customPrecisionMenuItem.Text = "Custom";
            this._customPrecisionMenuItem.Visible = false;
            this._customPrecisionMenuItem.Click += new System.EventHandler(this.precisionMenuItem_Click);
            this._toolStripPrecisionPicker.Name = "_toolStripPrecisionPicker";
            this._toolStripPrecisionPicker.Size = new System.Drawing.Size(274, 48);
            this._toolStripPrecisionPicker.ValueChanged += new System.EventHandler(this._toolStripPrecisionPicker_ValueChanged);
            this.toolStripSeparator.Name = "toolStripSeparator";
            this.toolStripSeparator.Size = new System.Drawing.Size(207, 6);
            this.exportPercentilesMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exportPercentilesMenuItem.Image")));
            this.exportPercentilesMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.exportPercentilesMenuItem.ImageTransparentColor = System.Drawing.Color.White;
            this.exportPercentilesMenuItem.Name = "exportPercentilesMenuItem";
            this.exportPercentilesMenuItem.Size = new System.Drawing.Size(210, 22);
            this.exportPercentilesMenuItem.Text = Selledor.Baseline.GUI.Gauss.Properties.Resources.mnuExportExcel;
            this.exportPercentilesMenuItem.Click += new System.EventHandler(this.exportPercentilesMenuItem_Click);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(207, 6);
            this.printComponent.Control = null;
            this.printComponent.Menu = this.contextMenu;
            this._enterPercentile.BackColor = System.Drawing.Color.LightBlue;
            this._enterPercentile.ButtonText = "&Add";
            this._enterPercentile.Control = null;
            this._enterPercentile.CornerRadius = 10;
            this._enterPercentile.Location = new System.Drawing.Point(0, 0);
            this._enterPercentile.Movable = true;
            this._enterPercentile.Name = "_enterPercentile";
            this._enterPercentile.Size = new System.Drawing.Size(264, 69);
            this._enterPercentile.TabIndex = 2;
            this._enterPercentile.TransparentAlphaValue = 90;
            this._enterPercentile.Visible = false;
            this._enterPercentile.PercentileEntered += new Selledor.Baseline.GUI.Common.Indicators.EnterPercentile.PercentileEnteredEventHandler(this._enterPercentile_PercentileEntered);
            this._enterPercentile.Canceled += new System.EventHandler(this._enterPercentile_Canceled);
            this._moveToPercentile.BackColor = System.Drawing.Color.LightBlue;
            this._moveToPercentile.ButtonText = "Move";
            this._moveToPercentile.Control = null;
            this._moveToPercentile.CornerRadius = 10;
            this._moveToPercentile.Location = new System.Drawing.Point(0, 0);
            this._moveToPercentile.Movable = true;
            this._moveToPercentile.Name = "_moveToPercentile";
            this._moveToPercentile.Size = new System.Drawing.Size(264, 69);
            this._moveToPercentile.TabIndex = 2;
            this._moveToPercentile.TransparentAlphaValue = 90;
            this._moveToPercentile.Visible = false;
            this._moveToPercentile.PercentileEntered += new Selledor.Baseline.GUI.Common.Indicators.EnterPercentile.PercentileEnteredEventHandler(this._moveToPercentile_PercentileEntered);
            this.enterFilename.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.enterFilename.Control = null;
            this.enterFilename.CornerRadius = 10;
            this.enterFilename.Dock = System.Windows.Forms.DockStyle.Fill;
            this.enterFilename.Location = new System.Drawing.Point(0, 0);
            this.enterFilename.Movable = true;
            this.enterFilename.Name = "enterFilename";
            this.enterFilename.Size = new System.Drawing.Size(0, 0);
            this.enterFilename.TabIndex = 3;
            this.enterFilename.TransparentAlphaValue = 100;
            this.enterFilename.Visible = false;
            this.enterFilename.FilenameEntered += new Selledor.Baseline.GUI.Common.EnterFilename.FilenameEnteredEventHandler(this.enterFilename_FilenameEntered);
            this.enterFilename.Canceled += new System.EventHandler(this.enterFilename_Canceled);
            this.toolTip.AutomaticDelay = 4000;
            this.toolTip.AutoPopDelay = 40000;
            this.toolTip.InitialDelay = 9000;
            this.toolTip.ReshowDelay = 10000;
            this.toolTip.ToolTipTitle = "Revision Information";
            this.toolTip.Popup += new System.Windows.Forms.PopupEventHandler(this.toolTip_Popup);
            this.gaussControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gaussControl.BackColor = System.Drawing.Color.White;
            this.gaussControl.CurveColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.gaussControl.CurveWidth = 1;
            this.gaussControl.DrawingRectangle = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.gaussControl.Font = new System.Drawing.Font("Tahoma", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gaussControl.Location = new System.Drawing.Point(0, 20);
            this.gaussControl.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.gaussControl.Name = "gaussControl";
            this.gaussControl.ShowNotAvailable = false;
            this.gaussControl.ShowTargetNotFound = false;
            this.gaussControl.Size = new System.Drawing.Size(0, 0);
            this.gaussControl.TabIndex = 1;
            this.gaussControl.ZoomMode = false;
            this.gaussControl.CurveHover += new Selledor.Baseline.GUI.Gauss.GenericControl.GenericGauss.CurveHoverEventHandler(this.gaussControl_CurveHover);
            this.gaussControl.NothingDoubleClick += new Selledor.Baseline.GUI.Gauss.GenericControl.GenericGauss.NothingHitEventHandler(this.gaussControl_NothingDoubleClick);
            this.gaussControl.CurveDoubleClick += new Selledor.Baseline.GUI.Gauss.GenericControl.GenericGauss.CurveHitEventHandler(this.gaussControl_CurveDoubleClick);
            this.gaussControl.CurveHit += new Selledor.Baseline.GUI.Gauss.GenericControl.GenericGauss.CurveHitEventHandler(this.gaussControl_CurveHit);
            this.gaussControl.NothingHit += new Selledor.Baseline.GUI.Gauss.GenericControl.GenericGauss.NothingHitEventHandler(this.gaussControl_NothingHit);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.enterFilename);
            this.Controls.Add(this.gaussControl);
            this.Controls.Add(this._moveToPercentile);
            this.Controls.Add(this._enterPercentile);
            this.Name = "GaussCurve";
            this.Size = new System.Drawing.Size(0, 0);
            this.Controls.SetChildIndex(this._processControl, 0);
            this.Controls.SetChildIndex(this._enterPercentile, 0);
            this.Controls.SetChildIndex(this._moveToPercentile, 0);
            this.Controls.SetChildIndex(this.gaussControl, 0);
            this.Controls.SetChildIndex(this.enterFilename, 0);
            this.contextMenu.ResumeLayout(false);
            this._dept.ResumeLayout(false);
            this.ResumeLayout(false);

        } 

		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Shared by every right-click handler and by the print component, which receives it as its
        /// Menu.
        /// </summary>
        protected System.Windows.Forms.ContextMenuStrip contextMenu;
        /// <summary>
        /// The inner chart that holds the curve functions and raises the hover, hit and
        /// double-click events.
        /// </summary>
        private Selledor.Baseline.GUI.Gauss.GenericControl.GenericGauss gaussControl;
        private Selledor.Baseline.GUI.Common.PrintComponent printComponent;
        private System.Windows.Forms.ToolStripMenuItem addIndicatorMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
        /// <summary>
        /// Overlay that asks for a percentile and adds a new indicator at it.
        /// </summary>
        private Selledor.Baseline.GUI.Common.Indicators.EnterPercentile _enterPercentile;
        /// <summary>
        /// Overlay that asks for a percentile and moves the indicator stored in _selectedIndicator.
        /// </summary>
        private Selledor.Baseline.GUI.Common.Indicators.EnterPercentile _moveToPercentile;
        private System.Windows.Forms.ToolStripMenuItem exportPercentilesMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// Overlay that asks for the path used when exporting percentiles.
        /// </summary>
        private Selledor.Baseline.GUI.Common.EnterFilename enterFilename;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ToolStripMenuItem meanAndVarianceGaussMenuItem;
        private System.Windows.Forms.ToolStripSeparator meanAndVarianceGaussSeparator;
        private System.Windows.Forms.ToolStripMenuItem _maxPrecisionMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _highPrecisionMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _mediumPrecisionMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _lowPrecisionMenuItem;
        /// <summary>
        /// Precision drop-down; FillDefinitiveControl shows it only for Cost and Cashflow risk.
        /// </summary>
        private System.Windows.Forms.ToolStripDropDownButton _deptButton;
        private System.Windows.Forms.ToolStripDropDownMenu _dept;
        private System.Windows.Forms.ToolStripMenuItem _customPrecisionMenuItem;
        /// <summary>
        /// Its value becomes the custom precision of every indicator; FillDefinitiveControl sets
        /// its maximum.
        /// </summary>
        private Selledor.Baseline.GUI.Common.ToolStripPrecisionPicker _toolStripPrecisionPicker;

        /// <summary>
        /// Evento que indica un click en alguna revisión
        /// </summary>
        public event RevisionClickedEventHandler RevisionClicked
        {
            add
            {
                // Subscribers are added to the backing delegate raised by OnRevisionClicked.
                _revisionClicked += value;
            }
            remove
            {
                _revisionClicked -= value;
            }
        }

        /// <summary>
        /// Método para el evento
        /// </summary>
        /// <param name="date">Fecha de la revisión en que se hizo click</param>
        protected virtual void OnRevisionClicked(DateTime date)
        {
            // Raised only when revision dates exist, there is at least one, and someone has
            // subscribed.
            if (_revisionDates != null &&
                _revisionDates.Count > 0 &&
                _revisionClicked != null)
            {
                _revisionClicked(date);
            }
        }

        /// <summary>
        /// Establece como fuente de los indicadores la curva indicada.
        /// </summary>
        /// <param name="curve">La nueva función que debe tener como fuente</param>
        /// <param name="invalidate">si se debe repintar la gráfica tras el cambio</param>
        protected void SetIndicatorSource(IFunctionDefinition curve, bool invalidate)
        {
            // IndexOf returns -1 for a curve not in _curves. Each indicator's LeftIndicatorValue
            // is assigned to itself so its setter runs again against the new source; nothing
            // happens when the source is unchanged.
            int newCurveIndex = _curves.IndexOf(curve);
            if (_indicatorCurveNumber != newCurveIndex)
            {
                _indicatorCurveNumber = newCurveIndex;
                foreach (Indicator ind in _indicators)
                {
                    ind.LeftIndicatorValue = ind.LeftIndicatorValue;
                }
                if (invalidate)
                {
                    gaussControl.ForceInvalidate();
                }
            }
        }

        private void gaussControl_NothingDoubleClick(GenericControl.GenericGauss gauss, MouseEventArgs e)
        {
            // A left double click on empty space leaves focused mode and restores the range
            // covering all curves, but only in multiple-results mode.
            if (e.Button == MouseButtons.Left)
            {
                if (_currentWorkingMode == WorkingMode.MultipleResults)
                {
                    _focusedMode = false;
                    gaussControl.ZoomMode = false;
                    _ruler.FirstValue = _firstValue;
                    _ruler.LastValue = _lastValue;

                    gaussControl.SetBounds(0.01f, 0.99f, _firstValue,
                        _lastValue, true);
                    InitializeIndicatorsFromRuler();
                    gaussControl.ForceInvalidate();
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // A right double click opens the context menu at the pointer.
                contextMenu.Show(gaussControl, e.Location); ;
            }
        }

        private void gaussControl_CurveDoubleClick(MouseEventArgs e, IFunctionDefinition curve)
        {
            // A left double click zooms the ruler and chart onto that curve's own range, makes it
            // the indicator source, and reports its revision date; this happens only in
            // multiple-results mode with more than one curve.
            if (e.Button == MouseButtons.Left)
            {
                if (_currentWorkingMode == WorkingMode.MultipleResults &&
                    _curves.Count > 1)
                {
                    _focusedMode = true;

                    gaussControl.ZoomMode = true;

                    _ruler.FirstValue = curve.GetFirstX();
                    _ruler.LastValue = curve.GetLastX();

                    gaussControl.SetBounds(0.01f, 0.99f,
                        curve.GetFirstX(), curve.GetLastX(), true);

                    SelectAndIndicateCurve(curve);

                    InitializeIndicatorsFromRuler();
                    gaussControl.ForceInvalidate();

                    if (_revisionDates != null)
                    {
                        // FindDateTimeOutOfCurve gives DateTime.MinValue when no revision maps to
                        // this curve.
                        OnRevisionClicked(FindDateTimeOutOfCurve(curve));
                    }
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                contextMenu.Show(gaussControl, e.Location); ;
            }
        }

        private void gaussControl_CurveHit(MouseEventArgs e, IFunctionDefinition curve)
        {
            // A single left click selects a curve without zooming, only in multiple-results mode
            // and only while not already focused.
            if (e.Button == MouseButtons.Left)
            {
                if (!_focusedMode)
                {
                    if (_currentWorkingMode == WorkingMode.MultipleResults)
                    {
                        SelectAndIndicateCurve(curve);
                        gaussControl.ForceInvalidate();

                        if (_revisionDates != null)
                        {
                            OnRevisionClicked(FindDateTimeOutOfCurve(curve));
                        }
                    }
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                contextMenu.Show(gaussControl, e.Location); ;
            }
        }

        private void gaussControl_NothingHit(GenericControl.GenericGauss gauss, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // A right click on empty space opens the menu relative to the chart that raised
                // the event.
                contextMenu.Show(gauss, e.Location); ;
            }
        }

        /// <summary>
        /// Walks the revision dates in the map's order, resolves each date's result for the current
        /// risk and target, and returns the first date whose curve is this same instance; with no
        /// match it returns DateTime.MinValue.
        /// </summary>
        private DateTime FindDateTimeOutOfCurve(IFunctionDefinition curve)
        {
            // Recorre el mapa considerando los datetime y los resultados
            // Asocia cada resultado con la función y si coinciden con la que se recibe,
            // recupera la fecha que correspondería a esta función
            foreach (DateTime dt in _revisionDates.Keys)
            {
                RiskResult result =
                    (this as GenericBaselineResultControl).GetRiskResultFromResultCollection(_revisionDates[dt],
                    _currentTypeOfRisk, _currentTarget);
                IFunctionDefinition resultCurve;
                if (_functionsOfResults.TryGetValue(result, out resultCurve) && resultCurve == curve)
                {
                    return dt;
                }
            }
            return DateTime.MinValue;
        }

        private void gaussControl_CurveHover(IFunctionDefinition curve, System.Drawing.Point mouseLocation)
        {
            if (_currentWorkingMode == WorkingMode.MultipleResults)
            {
                // The tooltip appears 25 pixels below the pointer for 500 ms, only in
                // multiple-results mode with more than one revision date.
                System.Drawing.Point pt = mouseLocation;
                pt.Y += 25;
                if (_revisionDates != null && _revisionDates.Count > 1)
                {
                    toolTip.Show(FindDateTimeOutOfCurve(curve).ToString(), this, pt, 500);
                }
            }
        }
        #endregion // Context menus

        /// <summary>
        /// Intentionally empty; the tooltip needs no changes before it shows.
        /// </summary>
        private void toolTip_Popup(object sender, System.Windows.Forms.PopupEventArgs e)
        {
        }
        #endregion // Events of the control

        public event GaussEmptyDelegate OnHelp
        {
            // Subscribers are called when the print component raises its help event.
            add { _onHelp += value; }
            remove { _onHelp -= value; }
        }

        public event GaussEmptyDelegate OnPrintGauss
        {
            // Subscribers are called when the print component raises its print event.
            add { _onPrintGauss += value; }
            remove { _onPrintGauss -= value; }
        }

        private void _toolStripPrecisionPicker_ValueChanged(object sender, EventArgs e)
        {
            // A new picker value is pushed to every indicator, then both the host and the chart
            // are repainted.
            UpdateIndicatorsPrecision();
            InvokeMethods.ForceInvalidate(this);
            gaussControl.ForceInvalidate();
        }

        private void precisionMenuItem_Click(object sender, EventArgs e)
        {
            // Only the clicked precision item stays checked; the precision itself still comes from
            // the picker.
            UncheckAll();
            (sender as ToolStripMenuItem).Checked = true;

            UpdateIndicatorsPrecision();
            InvokeMethods.ForceInvalidate(this);
            gaussControl.ForceInvalidate();
        }

        private void UpdateIndicatorsPrecision()
        {
            // Forces Custom precision with the picker's value on each indicator, so every
            // indicator must already have a value handler.
            foreach (Indicator ind in _indicators)
            {
                ind.ValueHandler.Precision = 
                    Selledor.Baseline.GUI.Common.ValueHandlers.ValueHandlerPrecision.Custom;
                ind.ValueHandler.PrecisionCustom = _toolStripPrecisionPicker.Value;
            }
        }

        private void UncheckAll()
        {
            // Clears all five precision items before one is checked again.
            _lowPrecisionMenuItem.Checked = false;
            _mediumPrecisionMenuItem.Checked = false;
            _highPrecisionMenuItem.Checked = false;
            _maxPrecisionMenuItem.Checked = false;
            _customPrecisionMenuItem.Checked = false;
        }

        #region Indicators
        /// <summary>
        /// Crea los indicadores iniciales de los percentiles 10, 50 y 90.
        /// </summary>
        private void InitializeIndicators()
        {
            // The three default indicators sit at the 10th, 50th and 90th percentiles and stay
            // hidden until FillDefinitiveControl finds data.
            Indicator lowIndicator = new Indicator(_ruler);
            InitializeOneIndicator(lowIndicator);
            lowIndicator.Visible = false;
            lowIndicator.LeftIndicatorValue = 0.1;

            Indicator medianIndicator = new Indicator(_ruler);
            InitializeOneIndicator(medianIndicator);
            medianIndicator.LeftIndicatorValue = 0.5;
            medianIndicator.Visible = false;

            Indicator highIndicator = new Indicator(_ruler);
            InitializeOneIndicator(highIndicator);
            highIndicator.LeftIndicatorValue = 0.9;
            highIndicator.Visible = false;

            _indicators.Add(lowIndicator);
            _indicators.Add(medianIndicator);
            _indicators.Add(highIndicator);
        }

        /// <summary>
        /// Elimina de la gráfica el indicador que lo solicita.
        /// </summary>
        /// <param name="ind">Indicador a eliminar</param>
        /// <param name="e">Argumentos del evento</param>
        private void ind_DeleteIndicator(Indicator ind, EventArgs e)
        {
            // The indicator leaves the list before it is disposed, so no later layout pass touches
            // it; the handler is detached so it cannot call back.
            _indicators.Remove(ind);
            ind.DeleteIndicator -= ind_DeleteIndicator;
            ind.RemoveCurrentIndicator(true);
            ind.Dispose();
            InvokeMethods.ForceInvalidate(gaussControl);
        }

        private void ind_MoveIndicator(Indicator ind, EventArgs e)
        {
            // The overlay's PercentileEntered handler later moves this stored indicator.
            _selectedIndicator = ind;
            _moveToPercentile.ShowControl();
        }

        /// <summary>
        /// Limpia todos los indicadores de una vez
        /// </summary>
        public void ClearIndicators()
        {
            // Every indicator is detached, removed and disposed, and the list is cleared after the
            // loop, because removing items during a foreach would throw.
            foreach (Indicator ind in _indicators)
            {
                ind.DeleteIndicator -= new Indicator.OnDeleteIndicatorEventHandler(ind_DeleteIndicator);
                ind.RemoveCurrentIndicator(true);
                ind.Dispose();
            }
            _indicators.Clear();
            InvokeMethods.ForceInvalidate(gaussControl);
        }

        /// <summary>
        /// Inicializa un indicador que será percentil
        /// </summary>
        /// <param name="ind">Indicador a inicializar</param>
        private void InitializeOneIndicator(Indicator ind)
        {
            // Indicators created this way are attached to the chart.
            InitializeOneIndicator(ind, true);
        }

        /// <summary>
        /// GetQuantile passes addControl false to get an indicator that computes values without
        /// being attached to the chart.
        /// </summary>
        protected virtual void InitializeOneIndicator(Indicator ind, bool addControl)
        {
            ind.BottomTrianglePosition = Indicator.IndicatorPosition.InDrawing;
            if (addControl)
            {
                ind.Control = gaussControl;
            }
            ind.HorizontallyScrollable = true;
            ind.LeftTrianglePosition = Indicator.IndicatorPosition.InDrawing;
            ind.Provider = this;
            ind.VerticalIsPercentage = true;
            ind.VerticallyScrollable = true;
            ind.VerticalHasControl = true;

            // Delete and move requests from the indicator come back to this control.
            ind.DeleteIndicator += new Indicator.OnDeleteIndicatorEventHandler(ind_DeleteIndicator);
            ind.MoveIndicator += new Indicator.OnMoveIndicatorEventHandler(ind_MoveIndicator);
        }

        /// <summary>
        /// Provee el medio por el cual el control principal elimina la curva mostrada
        /// </summary>
        public void ClearCurve()
        {
            // Only the chart's function list is cleared; _curves and _functionsOfResults keep
            // their contents until the next FillDefinitiveControl.
            gaussControl.Functions.Clear();
            gaussControl.Invalidate();
        }

        private void InitializeIndicatorsFromRuler()
        {
            foreach (Indicator ind in _indicators)
            {

                Rectangle rect = _ruler.InternalRectangle;
                // Indicators are laid out only when the ruler's inner rectangle has positive width
                // and height; their visibility is set either way.
                if (rect.Height > 0 && _ruler.InternalRectangle.Width > 0)
                {
                    ind.GlobalRectangle = _ruler.GlobalRectangle;
                    ind.UpdateIndicatorFunction(true);
                }
                ind.Visible = gaussControl.HasSomethingToShow();
            }
        }
        #endregion // Indicators

        #region Indicators actions
        private void addIndicatorMenuItem_Click(object sender, EventArgs e)
        {
            // Shows the overlay; the indicator is added when it raises PercentileEntered.
            _enterPercentile.ShowControl();
        }

        private void _enterPercentile_PercentileEntered(int value)
        {
            // The entered whole percentage becomes a new indicator.
            AddQuantile(value);
        }

        private void _enterPercentile_Canceled(object sender, EventArgs e)
        {
            // On cancel the overlay's area is repainted.
            Invalidate();
            gaussControl.ForceInvalidate();
        }

        private void _moveToPercentile_PercentileEntered(int value)
        {
            // The whole percentage becomes a fraction, e.g. 25 gives 0.25, and the selection is
            // cleared after the move.
            _selectedIndicator.LeftIndicatorValue = value / 100.0;
            _selectedIndicator = null;
        }

        /// <summary>
        /// Adds a visible indicator at value percent (e.g. 75 gives 0.75) with a clone of the
        /// ruler's value handler, then lays out every indicator and reapplies the picker's
        /// precision.
        /// </summary>
        public void AddQuantile(int value)
        {
            Indicator ind = new Indicator(_ruler);
            InitializeOneIndicator(ind);
            ind.LeftIndicatorValue = value / 100.0;
            ind.ValueHandler = _ruler.ValueHandler.Clone() as IValueHandler;
            _indicators.Add(ind);
            InitializeIndicatorsFromRuler();
            UpdateIndicatorsPrecision();
            Invalidate();
            gaussControl.ForceInvalidate();
        }

        /// <summary>
        /// Uses a temporary indicator that is not attached to the chart and not added to the list,
        /// to format the X value at the given percentile.
        /// </summary>
        public string GetQuantile(int value)
        {
            Indicator ind = new Indicator(_ruler);
            InitializeOneIndicator(ind, false);
            ind.LeftIndicatorValue = value / 100.0;
            ind.ValueHandler = _ruler.ValueHandler.Clone() as IValueHandler;

            Rectangle rect = _ruler.InternalRectangle;
            if (rect.Height > 0)
            {
                if (_ruler.InternalRectangle.Width > 0)
                {

                    ind.GlobalRectangle = _ruler.GlobalRectangle;
                    ind.UpdateIndicatorFunction(true);
                }
            }
            if (ind.ValueHandler != null)
            {
                // An infinite position is not loaded, so the handler formats whatever value it
                // held before.
                if (!double.IsInfinity(ind.BottomIndicatorValue))
                {
                    ind.ValueHandler.LoadValue(ind.BottomIndicatorValue);
                }
                return ind.ValueHandler.ConvertToLargestString();
            }
            // Without a value handler the raw number is returned as text.
            return ind.BottomIndicatorValue.ToString();
        }

        public string GetQuantiles()
        {
            quantiles quantiles = new quantiles();
            quantiles.quantile = new quantilesQuantile[_indicators.Count];
            int count = 0;
            foreach (Indicator ind in _indicators)
            {
                quantiles.quantile[count] = new quantilesQuantile();
                // Rounding removes float noise, e.g. 0.1 × 100 is 10.000000000000002 and rounds to
                // 10.
                quantiles.quantile[count].percentile = (int)Math.Round(ind.LeftIndicatorValue * 100.0);

                if (ind.ValueHandler != null)
                {
                    if (!double.IsInfinity(ind.BottomIndicatorValue))
                    {
                        ind.ValueHandler.LoadValue(ind.BottomIndicatorValue);
                    }
                    // An indicator without a value handler leaves this entry's value unset.
                    quantiles.quantile[count].value = ind.ValueHandler.ConvertToLargestString();
                }

                count++;
            }

            return Serialization.SerializeToString<quantiles>(quantiles);
        }

        public void AddQuantiles(string xmlQuantileList)
        {
            // A list without quantile entries adds nothing; each entry goes through AddQuantile,
            // which lays out every indicator again.
            quantiles quantiles = Serialization.DeserializeFromString<quantiles>(xmlQuantileList);
            if( quantiles.quantile != null )
            {
                foreach (quantilesQuantile q in quantiles.quantile)
                {
                    AddQuantile(q.percentile);
                }
            }
        }
        #endregion

        #region Excel export actions
        private void exportPercentilesMenuItem_Click(object sender, EventArgs e)
        {
            // The menu item and the public method share one path.
            ExportPercentilesToExcel();
        }

        public void ExportPercentilesToExcel()
        {
            // Only shows the file-name overlay; the export runs when it raises FilenameEntered.
            enterFilename.ShowControl();
        }

        /// <summary>
        /// Cancelling the file-name overlay needs no action.
        /// </summary>
        private void enterFilename_Canceled(object sender, EventArgs e)
        {
        }

        private void enterFilename_FilenameEntered(string path)
        {
            // The exporter receives every curve from the last rebuild and the ruler's value
            // handler for formatting.
            ExcelPercentileExporter excel = new ExcelPercentileExporter(_curves, path, _ruler.ValueHandler);
            excel.ExportPercentiles();
        }
        #endregion
    }
}

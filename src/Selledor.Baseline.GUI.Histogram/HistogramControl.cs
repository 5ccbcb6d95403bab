/*
 * Shows a risk result's histogram intervals as bars under a ruler, with movable indicators, a
 * context menu and printing. FillControl or a change of bar mode calls FillHistogramControl, which
 * turns the intervals into bar values through GetHistogramList and sets the ruler's range and
 * mode. It then clamps each indicator to the histogram's span and lines the indicators up with the
 * ruler's rectangle. GetHistogramList stores the frequency total in a field that GetYFromX later
 * divides by, so that lookup matches the last fill. The same ruler rectangle sync also runs on
 * resize, and mode changes on the ruler push the new value handler to every indicator.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Selledor.Baseline.GUI;
using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.GUI.Common.Indicators;
using Selledor.Baseline.Risk.Result;
using System.Collections.Generic;
using Padding = System.Windows.Forms.Padding;
using Selledor.Util;
using Selledor.Baseline.GUI.Histogram.Properties;
using Selledor.Baseline.GUI.Histogram.GenericControl;
using Selledor.Baseline.GUI.Histogram.LookAndFeel;
using Selledor.Baseline.Parsers;

namespace Selledor.Baseline.GUI.Histogram
{
	public class HistogramControl : BaselineRuleredControl, IPrintable, IIndicatorProvider
	{
		public delegate void HistogramEmptyDelegate();

		/// <summary>
		/// Copied into histogram.AllEqualBars and used by FillHistogramControl to choose the
		/// ruler's ValueCount.
		/// </summary>
		private bool _sameWidthBars = true;
		private bool cummulativeHistogram;
		/// <summary>
		/// Total of all interval frequencies from the last GetHistogramList call; GetYFromX divides
		/// by it to get a fraction.
		/// </summary>
		private double acum = 0.0;
		private LookAndFeel.HistogramLookAndFeelManager _lookAndFeelManager;

		/// <summary>
		/// Raised when printComponent raises its help event; OnHelp exposes it.
		/// </summary>
		event HistogramEmptyDelegate _onHelp;
		public event HistogramEmptyDelegate OnHelp
		{
			add { _onHelp += value; }
			remove { _onHelp -= value; }
		}

		event HistogramEmptyDelegate _onPrint;
		public event HistogramEmptyDelegate OnPrintHistogram
		{
			add { _onPrint += value; }
			remove { _onPrint -= value; }
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private GenericHistogramControl histogram;

		#endregion

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			// Keeps the inner chart's background in step with this control's.
			histogram.BackColor = this.BackColor;
		}
		
		/// <summary>
		/// Stores BottomIndicatorValue in list order, so RestoreIndicatorValues can pair values by
		/// index.
		/// </summary>
		private List<double> SaveIndicatorValues()
		{
			List<double> result= new List<double>();
			foreach(Indicator ind in _indicators)
			{
				result.Add(ind.BottomIndicatorValue);
			}
			return result;
		}

		private void RestoreIndicatorValues(List<double> values)
		{
			// Restores only when the indicator count is unchanged; otherwise a message box is
			// shown and the indicators keep their current values.
			if (values.Count==_indicators.Count)
			{
				for(int i=0; i<_indicators.Count; i++)
				{
					_indicators[i].BottomIndicatorValue=values[i];
				}
			}
			else
				MessageBox.Show("Error restoring indicators");
		}
		
		public bool SameWidthBars {
			get { return _sameWidthBars; }
			set 
			{ 
				_sameWidthBars = value;
				// The chart and a refill both use the new setting, and the refill recomputes the
				// ruler's ValueCount.
				histogram.AllEqualBars = value;
				FillHistogramControl();
				this.Invalidate(true);
			}
		}
		
		public bool CummulativeHistogram
		{
			get { return cummulativeHistogram; }
			set 
			{
				//We save the values of the present indicators, otherwise after changing the histogram shape
				//we would loose the present indicator configuration.
				List<double> values=SaveIndicatorValues();
				cummulativeHistogram= value;
				FillHistogramControl();
				// Runs after the refill, so the saved values replace the clamping that
				// FillHistogramControl applies.
				RestoreIndicatorValues(values);
				this.Invalidate(true);
			}
		}

		protected ContextMenuStrip contextMenu;
		private PrintComponent printComponent;
		private ToolStripMenuItem normalHistogramMenuItem;
		private ToolStripSeparator toolStripSeparator1;
		private EnterPercentile _enterPercentile;
		private ToolStripMenuItem addIndicatorMenuItem;
		private ToolStripSeparator toolStripSeparator2;
		
		/// <summary>
		/// List order is what SaveIndicatorValues and RestoreIndicatorValues rely on; the
		/// constructor adds one hidden indicator.
		/// </summary>
		protected List<Indicator> _indicators=new List<Indicator>();

		public HistogramControl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The designer sets AllEqualBars to false; this reapplies the field's default of true.
			histogram.AllEqualBars = _sameWidthBars;
			_ruler.ContextualMenuControl = contextMenu;

			_ruler.Control =  histogram;
			_ruler.BackColor = Color.FromArgb(225, 245, 255);
			_ruler.GridColor = Color.FromArgb(125, 213, 255);
			histogram.BarFillColor1 = Color.FromArgb(150, 0, 0, 255); 
			histogram.BarFillColor2 = Color.FromArgb(70, 0, 255, 255); 
			printComponent.Control = this;
			printComponent.OnHelp += new PrintComponent.OnHelpEventHandler(printComponent_OnHelp);
			printComponent.OnPrint += new PrintComponent.OnPrintEventHandler(printComponent_OnPrint);
			// Indicators must exist before CummulativeHistogram is set, because its setter saves
			// and restores their values; with no risk result the refill does nothing.
			InitializeIndicators();
			CummulativeHistogram=true;
			
			_ruler.WorkingCalendar = _workingCalendar;
			// Built last, after the ruler and chart colors are set.
			_lookAndFeelManager = new HistogramLookAndFeelManager(histogram, _ruler);
		}

		private void printComponent_OnPrint()
		{
			// Forwards the print event only when someone has subscribed.
			if (_onPrint!=null) _onPrint();
		}

		private void printComponent_OnHelp()
		{
			if (_onHelp!=null) _onHelp();
		}

		protected override void InitializeRuler()
		{
			base.InitializeRuler();
			_ruler.DistanceBetweenGeneralBoxAndDrawing = new Padding(20);
			_ruler.TextFont = new Font("Tahoma",6.75f,FontStyle.Regular,GraphicsUnit.Point,((Byte)(0)));
			_ruler.TimeInputMode = Common.GenericBaselineResultControl.TimeInputType.Date;
			_ruler.VerticalIsPercentage = true;
			// Both ruler mode events hand the new value handler to every indicator.
			_ruler.ModeChange+=new RulerComponent.ModeChangeEventHandler(_ruler_ModeChange);
			_ruler.TimeModeChange+=new RulerComponent.TimeModeChangeEventHandler(_ruler_TimeModeChange);
			_ruler.MinVerticalFrequency=0;
		}
			
		private void InitializeIndicators()
		{
			// This first indicator stays hidden until FillHistogramControl finds something to
			// show.
			Indicator ind= new Indicator(_ruler);
			InitializeOneIndicator(ind);
			ind.Visible=false;
			_indicators.Add(ind);
		}

		protected virtual void InitializeOneIndicator(Indicator ind)
		{
			ind.BottomTrianglePosition=Indicator.IndicatorPosition.InDrawing;
			ind.Control= histogram;
			ind.HorizontallyScrollable = true;
			ind.LeftTrianglePosition=Indicator.IndicatorPosition.InDrawing;
			ind.InitializeProvider(this);
			ind.VerticalIsPercentage=true;
			ind.VerticallyScrollable=false;
			ind.VerticalHasControl=false;
			ind.DeleteIndicator+=new Indicator.OnDeleteIndicatorEventHandler(ind_DeleteIndicator);
	    ind.AllowHorizontalMoveTo(false);
		}

		private void ind_DeleteIndicator(Indicator ind, EventArgs e)
		{
			// The indicator leaves the list before being torn down, so later loops over
			// _indicators no longer touch it.
			_indicators.Remove(ind);
			ind.DeleteIndicator -= new Indicator.OnDeleteIndicatorEventHandler(ind_DeleteIndicator);
			ind.RemoveCurrentIndicator(true);
			ind.Dispose();
			histogram.ForceInvalidate();
		}

		private void InitializeIndicatorsFromRuler()
		{
			foreach(Indicator ind in _indicators)
			{
				// Called after a resize or a refill so each indicator recomputes its function
				// against the ruler's current area.
				ind.GlobalRectangle = _ruler.GlobalRectangle;
				ind.UpdateIndicatorFunction(true);
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			if (histogram!=null)
			{
				// Stretches the chart over the rest of the control past its own offset, which the
				// designer sets at (0, 20).
				histogram.Height = this.Height- histogram.Top;
				histogram.Width = this.Width - histogram.Left;
				_ruler.Extents= new Rectangle(histogram.Left, histogram.Top, histogram.Width, histogram.Height);
				histogram.InternalRectangle=_ruler.InternalRectangle;
				InitializeIndicatorsFromRuler();
				this.Invalidate();
			}
		}

		protected virtual void FillHistogramControl()
		{
			// Without a result, or with a null histogram, nothing changes and the indicators stay
			// hidden.
			if(_riskResult!=null && HasSomethingToShow())
			{
				foreach(Indicator ind in _indicators)
					ind.Visible=true;

				// GetHistogramList also sets the ruler's MaxVerticalFrequency and the acum total.
				histogram.SetHistogramContents(GetHistogramList(_riskResult.histogram));
				histogram.ForceInvalidate();

				if(_riskResult.base_dateSpecified)
					_ruler.BaseDate = _riskResult.base_date;
                // With an empty histogram the ruler keeps its previous first and last values.
                if (_riskResult.histogram.Length > 0)
                {
                    _ruler.FirstValue = _riskResult.histogram[0].from;
                    _ruler.LastValue = _riskResult.histogram[_riskResult.histogram.Length - 1].to;
                }
             
				// Equal-width bars get one ruler slot per interval; otherwise the ruler treats the
				// whole span as one range.
				if(_sameWidthBars)
				{
					_ruler.ValueCount = _riskResult.histogram.Length;
				}
				else
				{
					_ruler.ValueCount = 1;
				}
				_ruler.DrawHorizontalBackgroundLines = (_riskResult.histogram.Length != 1);//histogram has 1 columns only... so no lines between columns needed
				_ruler.DrawFirstAndLast=false;
				histogram.InternalRectangle=_ruler.InternalRectangle;

                #region BL-643
                // Clamps indicators to the histogram's span: with intervals from 10 to 50, an
                // indicator at 5 moves to 10 and one at 70 moves to 50.
                if (_riskResult.histogram.Length > 0)
                    foreach (Indicator ind in _indicators)
                    {
                        if (ind.BottomIndicatorValue < _riskResult.histogram[0].from)
                            ind.BottomIndicatorValue = _riskResult.histogram[0].from;
                        if (ind.BottomIndicatorValue > _riskResult.histogram[_riskResult.histogram.Length - 1].to)
                            ind.BottomIndicatorValue = _riskResult.histogram[_riskResult.histogram.Length - 1].to;
                    }
                #endregion

				InitializeIndicatorsFromRuler();

				if (_riskResult.calculation_method==Selledor.Baseline.Risk.Result.CalculationMethod.Duration)
				{
					_ruler.TimeInputMode=Common.GenericBaselineResultControl.TimeInputType.Duration;
				}
				else
				{
					_ruler.TimeInputMode=Common.GenericBaselineResultControl.TimeInputType.Date;
				}
				_ruler.CurrentMode = _currentTypeOfRisk;

			}
		}

		/// <summary>
		/// Cumulative mode gives each bar the running total truncated to int and fixes the vertical
		/// maximum at 100; normal mode uses raw frequencies and sets the maximum to the tallest
		/// bar's share of the total as a percentage.
		/// </summary>
		internal virtual List<GenericHistogramControl.HistogramValue> GetHistogramList(Interval[] aHistogram)
		{
			List<GenericHistogramControl.HistogramValue> list= new List<GenericHistogramControl.HistogramValue>();
			double max = Double.MinValue;
			// Reset so the total covers only this histogram.
			acum=0.0;
			if (cummulativeHistogram)
			{
				
				foreach(Interval iv in aHistogram)
				{
					GenericHistogramControl.HistogramValue value= new GenericHistogramControl.HistogramValue();
					value.From = iv.from;
					acum+=iv.frequency;
					value.Height = (int)acum;
					value.To = iv.to;
					list.Add(value);
				}
				max = 100;
			}
			else
			{
				foreach(Interval iv in aHistogram)
				{
					GenericHistogramControl.HistogramValue value = new GenericHistogramControl.HistogramValue();
					value.From = iv.from;
					value.Height = iv.frequency; 
					acum+=iv.frequency;
					value.To = iv.to;
					list.Add(value);
					if (iv.frequency>max)
					{
						max = iv.frequency;
					}
				}
				// Frequencies 5, 15, 20 give a total of 40 and a largest bar of 20, so the maximum
				// is 50; an empty array leaves a zero total and the result is negative infinity.
				max = (max/acum)*100;
			}
			
			_ruler.MaxVerticalFrequency = max;
			return list;
		}

		private void histogram_MouseUp(object sender, MouseEventArgs e)
		{
			if(e.Button==MouseButtons.Right)
			{
				// Shows the menu at the click point, relative to the chart.
				contextMenu.Show(histogram, e.Location);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			if (e.Button==MouseButtons.Right )
				contextMenu.Show(this, e.Location); 
		}

		private void normalHistogramMenuItem_Click(object sender, EventArgs e)
		{
			// CheckOnClick flips Checked before Click is raised, so a checked item means the
			// normal, non-cumulative view.
			CummulativeHistogram = !normalHistogramMenuItem.Checked;
		}

		#region IPrintable Members

		public byte[] PrintHistogram()
		{
			return printComponent.Print();
		}

		public string GetNameOfProject()
		{
			return ProjectName; 
		}

		public void PrintControl(Graphics g)
		{
			this.DrawControl(g);
			// Moves drawing down 20 pixels so the ruler, chart and indicators are drawn below the
			// control's own output, matching the chart's designer offset.
			g.TranslateTransform(0,20);
			_ruler.DrawControl(g);
			histogram.DrawControl(g);
			foreach(Indicator ind in _indicators)
				ind.DrawControl(g);
		}

		public IntPtr GetHandle()
		{
			return this.Handle;
		}

		public string GetControlName()
		{
			return "Histogram";
		}
		#endregion
		#region IIndicatorProvider Members

		public double GetFirstVerticalValue(object param)
		{
			// The vertical range runs from 0 to the ruler's current maximum.
			return 0;
		}

		public double GetLastVerticalValue(object param)
		{
			return _ruler.MaxVerticalFrequency;
		}

		public double GetFirstHorizontalValue(object param)
		{
			// Start of the first interval, or 0 when there is no result.
			if (_riskResult!=null)
				return _riskResult.histogram[0].from;
			return 0;
		}

		public double GetLastHorizontalValue(object param)
		{
			if (_riskResult!=null)
				return _riskResult.histogram[_riskResult.histogram.Length-1].to;
			return 0;
		}

		public double GetXFromY(double value, object param)
		{
			MessageBox.Show("Get X from Y not implemented in Histogram");
			throw new Exception("Get X from Y not implemented in Histogram");
		}

		public double GetYFromX(double value, object param)
		{
			// The local running total hides the field; the result is a fraction of the field's
			// total, not a percentage. With frequencies 10, 30, 60 and a value in the second
			// interval, cumulative mode returns 40/100 = 0.4 and normal mode 0.3. A value on a
			// shared boundary matches the earlier interval, and a value outside every interval
			// shows a message box and throws.
			int acum = 0;
			if (_riskResult!=null)
			{
				foreach(Interval interval in _riskResult.histogram)
				{
					acum += interval.frequency;
					if (interval.from<=value && interval.to>=value)
					{
						if (cummulativeHistogram)
							return ((double)acum)/this.acum;
						else
							return ((double)interval.frequency)/this.acum;
					}
				}
				MessageBox.Show(value.ToString()+" not found in Histogram intervals");
				throw new Exception(value.ToString()+" not found in Histogram intervals");
			}		
			return 0;
		}
		#endregion

		#region IUpdateIndicatorsValueHandlers Members

		private void UpdateIndicatorsValueHandlers(Common.ValueHandlers.IValueHandler valueHandler)
		{
			foreach(Common.Indicator ind in _indicators)
			{
				ind.ValueHandler=valueHandler;
			}
		}

		private void _ruler_TimeModeChange(Common.ValueHandlers.IValueHandler valueHandler)
		{
			UpdateIndicatorsValueHandlers(valueHandler);
		}

		private void _ruler_ModeChange(Common.ValueHandlers.IValueHandler valueHandler)
		{
			UpdateIndicatorsValueHandlers(valueHandler);
		}

		#endregion

		public override ContextMenuStrip Menu
		{
			get
			{
				return contextMenu;
			}
		}

		protected override void SetButtonVisibility(RiskResult aResult)
		{
		}

		protected override void FillControl()
		{
			FillHistogramControl();
		}

		protected override GenericBaselineGraphicControl GetControl()
		{
			return histogram;
		}

		public override bool HasSomethingToShow()
		{
			// A result with a null histogram counts as nothing to show; an empty array still
			// passes.
			return (_riskResult != null && _riskResult.histogram != null);
		}

          public void SetLookAndFeelFromSchema(histogramDiagram diagram)
        {
            _lookAndFeelManager.SetSchema(diagram);
            this.Invalidate(true);
        }

 
        public void SetLookAndFeelFromXml(string xml)
        {
            // The XML is turned into a schema and applied as the current look and feel.
            histogramDiagram schema = Util.Serialization.DeserializeFromString<histogramDiagram>(xml);
            _lookAndFeelManager.SetSchema(schema);
            this.Invalidate(true);

        }

        public string GetLookAndFeelXmlFromValues(string xml)
        {
            // Reads the XML into a schema and writes it back, so the returned text is the
            // serializer's form of the same values.
            histogramDiagram schema = Util.Serialization.DeserializeFromString<histogramDiagram>(xml);
            return Util.Serialization.SerializeToString<histogramDiagram>(schema);

        }

        public void RestorOriginalLookAndFeel()
        {
            _lookAndFeelManager.RestoreSchema();
            this.Invalidate(true);

        }

		private void addIndicatorMenuItem_Click(object sender, EventArgs e)
		{
			// Adds nothing when there is no data or the histogram has no intervals.
			if (!HasSomethingToShow() || _riskResult.histogram.Length == 0)
				return;
			Indicator ind = new Indicator(_ruler);
			InitializeOneIndicator(ind);
			// A new indicator starts at the first interval's start and takes the ruler's current
			// value handler.
			ind.BottomIndicatorValue = _riskResult.histogram[0].from;
			ind.ValueHandler = _ruler.ValueHandler;
			_indicators.Add(ind);
			InitializeIndicatorsFromRuler();
			this.Invalidate();
			histogram.ForceInvalidate();
		}

		private void _enterPercentile_PercentileEntered(int value)
		{
		}

		private void _enterPercentile_Canceled(object sender, System.EventArgs e)
		{
		}
		public void SetLanguage(int lang)
		{
			LanguageManager.SetLanguage(lang);
			printComponent.SetLanguage((LanguageManager.Languages)lang);
			// Menu texts are read again from Resources after the language manager switches.
			normalHistogramMenuItem.Text =Resources.mnuNormalHistogram;
			addIndicatorMenuItem.Text = Resources.mnuAddIndicator;
			foreach(Indicator ind in _indicators)
			{
				ind.SetLanguage(lang);
			}
			_ruler.UpdateStrings();
			this.Invalidate(true);
		 }

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the components container is disposed here; the base class handles the rest.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}



		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.histogram = new GenericHistogramControl();
			this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.normalHistogramMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.addIndicatorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.printComponent = new Selledor.Baseline.GUI.Common.PrintComponent();
			this._enterPercentile = new Selledor.Baseline.GUI.Common.Indicators.EnterPercentile();
			this.contextMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// histogram
			// 
			this.histogram.AllEqualBars = false;
			this.histogram.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right ))) ;
			this.histogram.BackColor = System.Drawing.Color.White;
			this.histogram.BarBorderColor = System.Drawing.Color.Black;
			this.histogram.BarFillColor1 = System.Drawing.Color.White;
			this.histogram.BarFillColor2 = System.Drawing.Color.CadetBlue;
			this.histogram.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.histogram.InternalRectangle = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.histogram.Location = new System.Drawing.Point(0, 20);
			this.histogram.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
			this.histogram.Name = "histogram";
			this.histogram.ShowNotAvailable = false;
			this.histogram.ShowTargetNotFound = false;
			this.histogram.Size = new System.Drawing.Size(586, 307);
			this.histogram.TabIndex = 0;
			this.histogram.MouseUp += new System.Windows.Forms.MouseEventHandler(this.histogram_MouseUp);
			// 
			// contextMenu
			// 
			this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.normalHistogramMenuItem,
            this.toolStripSeparator1,
            this.addIndicatorMenuItem,
            this.toolStripSeparator2});
			this.contextMenu.Name = "contextMenu";
			this.contextMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.contextMenu.Size = new System.Drawing.Size(174, 126);
			// 
			// normalHistogramMenuItem
			// 
			this.normalHistogramMenuItem.CheckOnClick = true;
			this.normalHistogramMenuItem.Name = "normalHistogramMenuItem";
			this.normalHistogramMenuItem.Size = new System.Drawing.Size(173, 22);
			this.normalHistogramMenuItem.Text = Resources.mnuNormalHistogram;
			this.normalHistogramMenuItem.Click += new System.EventHandler(this.normalHistogramMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(170, 6);
			// 
			// addIndicatorMenuItem
			// 
			this.addIndicatorMenuItem.Image = global::Selledor.Baseline.GUI.Histogram.Properties.Resources.AddIndicator16x16;
			this.addIndicatorMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.addIndicatorMenuItem.ImageTransparentColor = System.Drawing.Color.White;
			this.addIndicatorMenuItem.Name = "addIndicatorMenuItem";
			this.addIndicatorMenuItem.Size = new System.Drawing.Size(173, 22);
			this.addIndicatorMenuItem.Text = Resources.mnuAddIndicator;
			this.addIndicatorMenuItem.Click += new System.EventHandler(this.addIndicatorMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(170, 6);
			// 
			// printComponent
			// 
			this.printComponent.Control = null;
			this.printComponent.Menu = this.contextMenu;
			// 
			// _enterPercentile
			// 
			this._enterPercentile.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
			this._enterPercentile.Control = null;
			this._enterPercentile.CornerRadius = 10;
			this._enterPercentile.Dock = System.Windows.Forms.DockStyle.Fill;
			this._enterPercentile.Location = new System.Drawing.Point(0, 0);
			this._enterPercentile.Name = "_enterPercentile";
			this._enterPercentile.Size = new System.Drawing.Size(586, 327);
			this._enterPercentile.TabIndex = 2;
			this._enterPercentile.TransparentAlphaValue = 100;
			this._enterPercentile.Visible = false;
			this._enterPercentile.PercentileEntered += new Selledor.Baseline.GUI.Common.Indicators.EnterPercentile.PercentileEnteredEventHandler(this._enterPercentile_PercentileEntered);
			this._enterPercentile.Canceled += new System.EventHandler(this._enterPercentile_Canceled);
			// 
			// HistogramControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this._enterPercentile);
			this.Controls.Add(this.histogram);
			this.Name = "HistogramControl";
			this.Size = new System.Drawing.Size(586, 327);
			this.Controls.SetChildIndex(this.histogram, 0);
			this.Controls.SetChildIndex(this._enterPercentile, 0);
			this.contextMenu.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}

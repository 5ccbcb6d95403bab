using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Selledor.Baseline.GUI.Gauss;
using Selledor.Baseline.GUI.Histogram;
using Selledor.Baseline.Parsers;
using Selledor.Baseline.Gui.Gauss.Xml;
using Selledor.Baseline.GUI.Common;
using Selledor.Utils.Time;

namespace Selledor.Baseline.GUI.GaussHistogram
{
    /// <summary>
    /// Displays a gaussian histogram control.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IHistogramAndGaussControl))]
    [ComSourceInterfaces("Selledor.Baseline.GUI.GaussHistogram.IGaussHistogramControlEvents")]
    public class HistogramAndGaussControl : BaselineMultiGUIControl, IHistogramAndGaussControl
    {
		#region Events

		public delegate void GaussHistogramEmptyDelegate();
		/// <summary>
		/// This hides the base class event, so only handlers added through this type are called
		/// when the curve is clicked.
		/// </summary>
		public new event Selledor.Baseline.GUI.Gauss.GaussCurve.RevisionClickedEventHandler RevisionClicked;
		public event GaussHistogramEmptyDelegate OnHelp;
		public event GaussHistogramEmptyDelegate OnPrintGaussHistogram;

		#endregion

		#region Protected Members

		protected virtual void OnRevisionClicked(DateTime date)
		{
			// Skipped when no handler is attached.
			if (RevisionClicked != null)
				RevisionClicked(date);
		}

		#endregion

		private System.ComponentModel.IContainer components;
		private GaussCurve _gauss = new GaussCurve();
		private Selledor.Baseline.GUI.Histogram.HistogramControl _histogram = new Selledor.Baseline.GUI.Histogram.HistogramControl();
		/// <summary>
		/// Holds the last calendar name passed as a string, for the change check in SetCalendar.
		/// </summary>
		private string _calendar = "";

		#region Constructors

		public HistogramAndGaussControl()
        {
            InitializeComponent();
			AddControl(_gauss, Properties.Resources.gauss, true);
			AddControl(_histogram, Properties.Resources.histogram, false);
			_gauss.RevisionClicked += new GaussCurve.RevisionClickedEventHandler(_gauss_RevisionClicked);
			_gauss.OnHelp += new GaussCurve.GaussEmptyDelegate(_gauss_OnHelp);
			_gauss.OnPrintGauss += new GaussCurve.GaussEmptyDelegate(_gauss_OnPrintGauss);
			_histogram.OnHelp += new HistogramControl.HistogramEmptyDelegate(_histogram_OnHelp);
			_histogram.OnPrintHistogram += new HistogramControl.HistogramEmptyDelegate(_histogram_OnPrintHistogram);
        }

		#endregion

		#region Private Members

		/// <summary>
		/// Both views raise the same print and help events, so a listener cannot tell which view
		/// made the request.
		/// </summary>
		void _histogram_OnPrintHistogram()
		{
			if (OnPrintGaussHistogram != null)
				OnPrintGaussHistogram();
		}

		void _histogram_OnHelp()
		{
			if (OnHelp != null)
				OnHelp();
		}

		void _gauss_OnPrintGauss()
		{
			if (OnPrintGaussHistogram != null)
				OnPrintGaussHistogram();
		}

		void _gauss_OnHelp()
		{
			if (OnHelp != null)
				OnHelp();
		}

		void _gauss_RevisionClicked(DateTime date)
		{
			// The gauss curve already shows the clicked revision, so only the histogram is brought
			// to it, and that happens before listeners hear of the click.
			_histogram.LoadRevision(date);
			this.OnRevisionClicked(date);
		}

		#endregion

		#region IHistogramAndGaussControl Members

		string IHistogramAndGaussControl.ProjectName
		{
			get
			{
				return base.ProjectName;
			}
			set
			{
				base.ProjectName = value;
			}
		}

		/// <summary>
		/// Unlike a click on the curve, this path never raises RevisionClicked.
		/// </summary>
		public void LoadRevision(DateTime date)
		{
			_gauss.SelectCurveRevision(date);
			_histogram.LoadRevision(date);			
		}	

		public void LoadRevision(string dateString)
		{
			DateTime rev;
			// A string that does not parse in the current culture is ignored, and both views keep
			// their revision.
			if (DateTime.TryParse(dateString, out rev))
				LoadRevision(rev);
		}

		public void ClearControl()
		{
			_gauss.ClearCurve();
			// The curve is cleared explicitly before the base class clears the controls it holds.
			ClearControls();
		}

		public void StartProcessing()
		{
			_gauss.StartProcessing();
			_histogram.StartProcessing();
		}

		public void FinishProcessing()
		{
			_gauss.FinishProcessing();
			_histogram.FinishProcessing();
		}

		public void SetCalendar(string aCalendar)
		{
			// This uses the same lock as the other calendar overloads and SetControlSize, so these
			// calls do not interleave.
			lock (_lockingObject)
			{
				// Setting the same calendar name again does nothing, so the child controls are not
				// reloaded.
				if (_calendar != aCalendar)
				{
					_calendar = aCalendar;
					_gauss.SetCalendar(aCalendar);
					_histogram.SetCalendar(aCalendar);
				}
			}
		}

		/// <summary>
		/// Always forwarded, with no change check, and _calendar is left as it was, so it only
		/// tracks names passed as strings.
		/// </summary>
		public void SetCalendar(Selledor.Baseline.XMLEntities.Calendar aCalendar)
		{
			lock (_lockingObject)
			{
				_gauss.SetCalendar(aCalendar);
				_histogram.SetCalendar(aCalendar);
			}
		}

		/// <summary>
		/// Same as the schema overload: always forwarded, and _calendar is left unchanged.
		/// </summary>
		public void SetCalendar(WorkingCalendar aCalendar)
		{
			lock (_lockingObject)
			{
				_gauss.SetCalendar(aCalendar);
				_histogram.SetCalendar(aCalendar);
			}
		}

		public void SetGaussLookAndFeelFromSchema(gaussDiagram diagram, bool overridePercentiles)
		{
			_gauss.SetLookAndFeelFromSchema(diagram, overridePercentiles);
		}

		/// <summary>
		/// Sets the look and feel of the histogram control from a strctured set of points.
		/// </summary>
		/// <param name="diagram">The object contining the look and feel data.</param>
		public void SetHistogramLookAndFeelFromSchema(Selledor.Baseline.Parsers.histogramDiagram diagram)
		{
			_histogram.SetLookAndFeelFromSchema(diagram);
		}

		public string GetLookAndFeelXmlFromValues(string xml)
		{
			// The XML comes from whichever view is current, and an empty string is returned when
			// it is neither view.
			if (_currentControl is GaussCurve)
				return (_currentControl as GaussCurve).GetLookAndFeelXmlFromValues(xml);

			if (_currentControl is HistogramControl)
				return (_currentControl as HistogramControl).GetLookAndFeelXmlFromValues(xml);

			return "";
		}


		public void SetHistogramLookAndFeelFromXml(string xml)
		{
			_histogram.SetLookAndFeelFromXml(xml);
		}

		public void SetGaussLookAndFeelFromXml(string xml, bool overridePercentiles)
		{
			_gauss.SetLookAndFeelFromXml(xml, overridePercentiles);
		}

		public void RestoreOriginalGaussLookAndFeel()
		{
			_gauss.RestoreOriginalLookAndFeel();
		}
		public void RestoreOriginalHistogramLookAndFeel()
		{
			_histogram.RestorOriginalLookAndFeel();
		}

		/// <summary>Prints the gauss in PNG format.</summary>
		/// <returns>The byte array of the PNG file.</returns>
		public byte[] PrintGauss()
		{
			return _gauss.PrintCurve();
		}

		public byte[] PrintHistogram()
		{
			return _histogram.PrintHistogram();
		}

        public void SetControlSize(int width, int height)
        {
            lock (_lockingObject)
            {
                _gauss.SetControlSize(width, height);
                _histogram.SetControlSize(width, height);
            }
        }

        #endregion

        /// <summary>
        /// Overridden to dispose of all the components if the object needs to be disposed.
        /// </summary>
        /// <param name="disposing">True if the object is being disposed, false otherwise.</param>
        /// <returns>Nothing.</returns>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }


        /// <summary>
        /// Indicates if the gauss curve should show all the design points or just the
        /// linear combination segments (basic gauss)
        /// </summary>
        /// <param name="show">True to show just the linear combination segments, false to show all points</param>
        /// <returns>Nothing</returns>
        public void SetAproximateGauss(bool show)
        {
            // When true, only the linear combination segments are drawn.
            _gauss.ForceBasicGauss = show;
        }

        /// <returns>True if we are showing only the linear combination segments, false otherwise.</returns>
        public bool GetAproximateGauss()
        {
            return _gauss.ForceBasicGauss;
        }

        /// <summary>
        /// Gets a value indicating if the gauss curve will use time or
        /// a amount of days (+day:time to show the time).
        /// </summary>
        /// <returns>The tipe of time.</returns>
        public int GetTimeOutputMode()
        {
            // Returned as the enum's underlying number, matching what SetTimeOutputMode accepts.
            return (int)_gauss.TimeMode;
        }

        /// <summary>
        /// Sets the gauss to show time in amount of days (+day:time)
        /// instead of amount of time.
        /// </summary>
        /// <param name="timeOutputMode">Indicates if the gauss curve
        /// will show time in amount of days (+day:time)
        /// instead of amount of time.</param>
        public void SetTimeOutputMode(int timeOutputMode)
        {
            // The number is cast straight to TimeMode, so COM callers pass the enum's underlying
            // value.
            _gauss.TimeMode = (TimeMode)timeOutputMode;
        }

		public void ClearQuantiles()
		{
			_gauss.ClearIndicators();
		}

		public void AddQuantile(int quantile)
		{
			_gauss.AddQuantile(quantile);
		}

		public string GetQuantiles()
		{
			return _gauss.GetQuantiles();
		}

		public void AddQuantiles(string xmlQuantileList)
		{
			_gauss.AddQuantiles(xmlQuantileList);
		}

		public string GetQuantile(int quantile)
		{
			return _gauss.GetQuantile(quantile);
		}

		#region ILanguageTranslation Members

		public void SetLanguage(int lang)
        {
            LanguageManager.SetLanguage(lang);
			// Captions are refreshed after the manager's language changes and before each view
			// gets the new language.
			ChangeControlName(_gauss, Properties.Resources.gauss);
			ChangeControlName(_histogram, Properties.Resources.histogram);
            _gauss.SetLanguage(lang);
            _histogram.SetLanguage(lang);
        }

        #endregion

    }
}

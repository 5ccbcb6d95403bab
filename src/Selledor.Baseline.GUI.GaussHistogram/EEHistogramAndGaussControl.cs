/*
 * Combines a Gauss curve view and a histogram view into one control by registering both with the
 * inherited multi-control base. Most public methods forward the same call (language, calendar,
 * revision, processing state, size) to both views, while look-and-feel, printing and naming
 * methods reach only one of them. Help requests from either view and revision clicks from the
 * Gauss view are raised again as this control's own events. When the Gauss view reports a clicked
 * revision, the histogram is loaded to the same date first.
 */
using System;
using System.Windows.Forms;
using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.GUI.Histogram;
using Selledor.Utils.Time;
using Selledor.Baseline.XMLEntities;

using Selledor.Baseline.GUI.Gauss;
using Selledor.Baseline.Gui.Gauss.Xml;
using Selledor.Baseline.Parsers;
using GaussGUI = Selledor.Baseline.GUI.Gauss;

using HistoGUI = Selledor.Baseline.GUI.Histogram;

namespace Selledor.Baseline.GUI.GaussHistogram
{
	public class EEHistogramAndGaussControl : BaselineMultiGUIControl
	{
		/// <summary>
		/// Both views are created with this control and registered in the constructor.
		/// </summary>
		private EEGauss _gauss = new EEGauss();
		private EEHistogramControl _histogram = new EEHistogramControl();

		/// <summary>
		/// Changed only by StartProcessing and FinishProcessing; the views' own state does not
		/// update it.
		/// </summary>
		private bool _isProcessing;

		public bool IsProcessing
		{
			get { return _isProcessing; }
		}

		public EEHistogramAndGaussControl()
		{
			AddControl(_gauss, Properties.Resources.gauss, true);
			AddControl(_histogram, Properties.Resources.histogram, false);

			// Only the Gauss view reports revision clicks; the histogram follows it through the
			// handler below.
			_gauss.RevisionClicked += _gauss_RevisionClicked;
			_gauss.OnHelp += _gauss_OnHelp;
			_histogram.OnHelp += _histogram_OnHelp;
		}

		void _histogram_OnHelp()
		{
			OnHelpRequested();
		}

		void _gauss_OnHelp()
		{
			OnHelpRequested();
		}

		public void SetLanguage(int lang)
		{
			LanguageManager.SetLanguage(lang);
			// The tab names are set again after the language changes, so a name given through
			// SetGaussName is replaced here.
			ChangeControlName(_gauss, Properties.Resources.gauss);
			ChangeControlName(_histogram, Properties.Resources.histogram);

			_gauss.SetLanguage(lang);
			_histogram.SetLanguage(lang);
		}

		#region EventHandler of HELP
		public event GaussCurve.GaussEmptyDelegate OnHelp;
		/// <summary>
		/// Help from either view ends up here; with no subscribers nothing happens.
		/// </summary>
		protected virtual void OnHelpRequested()
		{
			if (OnHelp != null)
				OnHelp();
		}

		#endregion

		private void _gauss_RevisionClicked(System.DateTime date)
		{
			// The histogram is loaded before the event is raised, so subscribers find both views
			// already on that date.
			_histogram.LoadRevision(date);
			OnRevisionClicked(date);
		}

		#region gestione eventi del controllo
		public event GaussCurve.RevisionClickedEventHandler RevisionClicked;
		protected virtual void OnRevisionClicked(System.DateTime date)
		{
			if (RevisionClicked != null)
				RevisionClicked(date);
		}
		#endregion

		/// <summary>
		/// Unlike a click in the Gauss view, this selects the revision in both views without
		/// raising RevisionClicked.
		/// </summary>
		public void LoadRevision(System.DateTime date)
		{
			_gauss.SelectCurveRevision(date);
			_histogram.LoadRevision(date);
		}

		public void LoadRevision(string dateString)
		{
			System.DateTime selectDate;
			// A string that cannot be parsed is ignored, leaving both views unchanged. Parsing
			// uses the current culture.
			if (System.DateTime.TryParse(dateString, out selectDate))
				LoadRevision(selectDate);
		}

		public void SetGaussName(String gaussName)
		{
			ChangeControlName(_gauss, gaussName);
		}

		public void ClearControl()
		{
			// The curve is cleared before the base class clears its registered controls.
			_gauss.ClearCurve();
			ClearControls();
		}

		public void StartProcessing()
		{
			_gauss.StartProcessing();
			_histogram.StartProcessing();
			// The flag is set only after both views have been started.
			_isProcessing = true;
		}

		public void FinishProcessing(string messageToShow)
		{
			_gauss.FinishProcessing(messageToShow);
			_histogram.FinishProcessing(messageToShow);
			_isProcessing = false;
		}

		/// <summary>
		/// Set a calendar with the provided name
		/// </summary>
		/// <param name="aCalendar">The name of the calendar to load</param>
		public void SetCalendar(String aCalendar)
		{
			_gauss.SetCalendar(aCalendar);
			_histogram.SetCalendar(aCalendar);
		}

		/// <summary>
		/// Set a calendar with the provided Calendar object
		/// </summary>
		/// <param name="aCalendar">The Calendar to use</param>
		public void SetCalendar(Calendar aCalendar)
		{
			_gauss.SetCalendar(aCalendar);
			_histogram.SetCalendar(aCalendar);
		}

		/// <summary>
		/// Sets a calendar with the provided WorkingCalendar object
		/// </summary>
		/// <param name="aCalendar">The WorkingCalendar to use</param>
		public void SetCalendar(WorkingCalendar aCalendar)
		{
			_gauss.SetCalendar(aCalendar);
			_histogram.SetCalendar(aCalendar);
		}

		public void SetGaussLookAndFeelFromSchema(gaussDiagram diagram, bool overridePercentiles)
		{
			_gauss.SetLookAndFeelFromSchema(diagram, overridePercentiles);
		}
		
		public void SetHistogramLookAndFeelFromSchema(histogramDiagram diagram)
		{
			_histogram.SetLookAndFeelFromSchema(diagram);
		}

		public String GetLookAndFeelXmlFromValues(string xml)
		{
			// Only the view that the base class marks as current is asked. If it is neither a
			// GaussCurve nor a HistogramControl, an empty string is returned.
			if (_currentControl is GaussGUI.GaussCurve)
				return (_currentControl as GaussGUI.GaussCurve).GetLookAndFeelXmlFromValues(xml);
			if (_currentControl is HistoGUI.HistogramControl)
				return (_currentControl as HistoGUI.HistogramControl).GetLookAndFeelXmlFromValues(xml);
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

		public Byte[] PrintGauss()
		{
			return _gauss.PrintCurve();
		}

		public Byte[] PrintHistogram()
		{
			return _histogram.PrintHistogram();
		}

		public void SetControlSize(int width, int height)
		{
			// Both views get the same size.
			_gauss.SetControlSize(width, height);
			_histogram.SetControlSize(width, height);
		}
	}
}

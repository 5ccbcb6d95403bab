using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Selledor.Baseline.Parsers.XMLExport;
using Selledor.Baseline.Risk.Result;
using Selledor.Util;
using Selledor.Utils.Time;

namespace Selledor.Baseline.GUI.Common
{
    /// <summary>
    /// Base of the controls that show a risk result. A load picks, from a result collection, the
    /// result of one kind of risk for one target (the project when the target is empty, else the
    /// task, milestone or summary with that id) and hands it to the subclass through FillControl.
    /// A list of revisions keeps every revision's result, shows the latest and lets LoadRevision
    /// switch to another date.
    /// </summary>
    public class GenericBaselineResultControl : UserControl, IResultCollectionControl
    {
        public enum TypeOfRisk
        {
            None,
            Time,
            Cost,
            Cashflow
        }

        /// <summary>
        /// Whether time results count working days from a base date or plain durations.
        /// </summary>
        public enum TimeInputType
        {
            None,
            Date,
            Duration
        }

        public enum WorkingMode
        {
            OneResult,
            MultipleResults
        }

        protected RiskResult _riskResult;
        protected TypeOfRisk _currentTypeOfRisk = TypeOfRisk.None;
        protected Guid _currentTarget = Guid.Empty;
        protected WorkingMode _currentWorkingMode = WorkingMode.OneResult;
        protected Dictionary<DateTime, ResultCollection> _revisionDates;
        protected List<RiskResult> _multipleResults = new List<RiskResult>();
        protected RiskResult _latestResult;
        protected bool _isVerticallyScrollable;
        /// <summary>
        /// Monday to Friday until the host sets the project's calendar.
        /// </summary>
        protected WorkingCalendar _workingCalendar = new StandardIntervalBasedWorkingCalendarFactory().NewCalendar();
        /// <summary>
        /// The animation shown over the chart while the host is computing the result.
        /// </summary>
        protected MarqueeControl _processControl = new MarqueeControl();
        private string _projectName = "";
        private bool _useCalendar;

        public GenericBaselineResultControl()
        {
            _processControl.Visible = false;
            Controls.Add(_processControl);
        }

        /// <summary>
        /// The project whose result is shown; printing puts it in the chart's legend.
        /// </summary>
        public string ProjectName
        {
            get { return _projectName; }
            set
            {
                _projectName = value;
                Invalidate();
            }
        }

        public string GetProjectName()
        {
            return ProjectName;
        }

        public void SetProjectName(string value)
        {
            ProjectName = value;
        }

        /// <summary>
        /// Forgets every loaded result and shows the control empty.
        /// </summary>
        public void InitializeControl()
        {
            _riskResult = null;
            _latestResult = null;
            _revisionDates = null;
            _multipleResults = new List<RiskResult>();
            ShowResult(null);
        }

        /// <summary>
        /// Whether time results are read against the working calendar.
        /// </summary>
        public virtual bool UseCalendar
        {
            get { return _useCalendar; }
            set { _useCalendar = value; }
        }

        public virtual void SetCalendar(WorkingCalendar aCalendar)
        {
            _workingCalendar = aCalendar;
        }

        /// <summary>
        /// A calendar of the project XML format.
        /// </summary>
        public void SetCalendar(Selledor.Baseline.XMLEntities.Calendar aCalendar)
        {
            SetCalendar(new PortfolioDeserializer(null, new IntervalBasedWorkingCalendarFactory()).Deserialize(aCalendar));
        }

        /// <summary>
        /// The COM form: the calendar as its XML.
        /// </summary>
        public void SetCalendar(string aCalendar)
        {
            SetCalendar(Serialization.DeserializeFromString<Selledor.Baseline.XMLEntities.Calendar>(aCalendar));
        }

        /// <summary>
        /// Covers the chart with the processing animation until FinishProcessing.
        /// </summary>
        public void StartProcessing()
        {
            _processControl.Bounds = ClientRectangle;
            _processControl.Visible = true;
            _processControl.BringToFront();
            _processControl.StartAnimation();
        }

        public void FinishProcessing()
        {
            FinishProcessing(null);
        }

        /// <summary>
        /// Removes the processing animation; a message, when given, is shown on the chart in
        /// place of the result.
        /// </summary>
        public void FinishProcessing(string messageToShow)
        {
            _processControl.StopAnimation();
            _processControl.Visible = false;
            GenericBaselineGraphicControl control = GetControl();
            if (control != null)
            {
                control.NotAvailableMessage = messageToShow;
                control.ShowNotAvailable = !string.IsNullOrEmpty(messageToShow);
                control.ForceInvalidate();
            }
        }

        public void SetControlSize(int width, int height)
        {
            InvokeMethods.SetControlSize(this, new Size(width, height));
        }

        /// <summary>
        /// The chart's context menu, for a host that shows it itself.
        /// </summary>
        public virtual ContextMenuStrip Menu
        {
            get { return null; }
        }

        /// <summary>
        /// Whether the current result has what this chart draws.
        /// </summary>
        public virtual bool HasSomethingToShow()
        {
            return _riskResult != null;
        }

        /// <summary>
        /// Lets a chart show or hide its own buttons for a result before it is filled.
        /// </summary>
        protected virtual void SetButtonVisibility(RiskResult aResult)
        {
        }

        /// <summary>
        /// Every load ends here: the chart's buttons for the result, then the fill, which a chart
        /// may override whole.
        /// </summary>
        private void ShowResult(RiskResult aResult)
        {
            SetButtonVisibility(aResult);
            FillControl();
        }

        /// <summary>
        /// Draws the control's own background and, in the band above the chart, the project name.
        /// </summary>
        public void DrawControl(Graphics g)
        {
            using (Brush back = new SolidBrush(BackColor))
                g.FillRectangle(back, ClientRectangle);
            if (!string.IsNullOrEmpty(_projectName))
                g.DrawString(_projectName, Font, Brushes.Black, 4, 4);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawControl(e.Graphics);
        }

        #region IResultCollectionControl

        public void LoadRiskResult(RiskResult aResult, TypeOfRisk type)
        {
            _currentWorkingMode = WorkingMode.OneResult;
            _currentTypeOfRisk = type;
            _revisionDates = null;
            _multipleResults = new List<RiskResult>();
            _riskResult = aResult;
            _latestResult = aResult;
            ShowResult(aResult);
        }

        public void LoadResultCollection(ResultCollection aResult, TypeOfRisk type, Guid target)
        {
            _currentTarget = target;
            LoadRiskResult(GetRiskResultFromResultCollection(aResult, type, target), type);
        }

        /// <summary>
        /// The COM form: the collection as XML, the kind of risk as its number and the target as
        /// a Guid string (empty for the project).
        /// </summary>
        public void LoadResultCollection(string aResult, int type, string target)
        {
            LoadResultCollection(Serialization.DeserializeFromString<ResultCollection>(aResult), (TypeOfRisk)type, ParseTarget(target));
        }

        public void LoadListOfResultCollections(Dictionary<DateTime, ResultCollection> revisions, TypeOfRisk type, Guid target)
        {
            _currentWorkingMode = WorkingMode.MultipleResults;
            _currentTypeOfRisk = type;
            _currentTarget = target;
            _revisionDates = revisions;
            _multipleResults = new List<RiskResult>();
            _latestResult = null;
            List<DateTime> dates = new List<DateTime>(revisions.Keys);
            dates.Sort();
            foreach (DateTime date in dates)
            {
                _latestResult = GetRiskResultFromResultCollection(revisions[date], type, target);
                _multipleResults.Add(_latestResult);
            }
            _riskResult = _latestResult;
            ShowResult(_riskResult);
        }

        /// <summary>
        /// The COM form: parallel arrays of dates and result collection XML strings.
        /// </summary>
        public void LoadListOfResultCollections(ref object[] datetimes, ref object[] results, int typeOfRisk, string target)
        {
            Dictionary<DateTime, ResultCollection> revisions = new Dictionary<DateTime, ResultCollection>();
            for (int i = 0; i < datetimes.Length && i < results.Length; i++)
            {
                revisions[Convert.ToDateTime(datetimes[i])] = Serialization.DeserializeFromString<ResultCollection>((string)results[i]);
            }
            LoadListOfResultCollections(revisions, (TypeOfRisk)typeOfRisk, ParseTarget(target));
        }

        /// <summary>
        /// Shows the result of one loaded revision; a date that was not loaded changes nothing.
        /// </summary>
        public void LoadRevision(DateTime date)
        {
            if (_revisionDates != null && _revisionDates.ContainsKey(date))
            {
                _riskResult = GetRiskResultFromResultCollection(_revisionDates[date], _currentTypeOfRisk, _currentTarget);
                ShowResult(_riskResult);
            }
        }

        #endregion

        /// <summary>
        /// The result of the given kind for the target, or null when the collection has none.
        /// </summary>
        public RiskResult GetRiskResultFromResultCollection(ResultCollection collection, TypeOfRisk type, Guid target)
        {
            if (collection == null)
                return null;
            switch (type)
            {
                case TypeOfRisk.Time:
                    TimeRiskResult time = collection.time_risk_result;
                    if (time == null)
                        return null;
                    if (target == Guid.Empty)
                        return time.project_duration;
                    return Find(time.tasks_duration, r => r.id, r => r.result, target)
                        ?? Find(time.milestones_duration, r => r.id, r => r.result, target)
                        ?? Find(time.summaries_duration, r => r.id, r => r.result, target);
                case TypeOfRisk.Cost:
                    CostRiskResult cost = collection.cost_risk_result;
                    if (cost == null)
                        return null;
                    if (target == Guid.Empty)
                        return cost.project_cost;
                    return Find(cost.tasks_cost, r => r.id, r => r.result, target)
                        ?? Find(cost.summaries_cost, r => r.id, r => r.result, target);
                case TypeOfRisk.Cashflow:
                    CashflowRiskResult cashflow = collection.cashflow_risk_result;
                    if (cashflow == null)
                        return null;
                    if (target == Guid.Empty)
                        return cashflow.project_cashflow;
                    return Find(cashflow.summaries_cashflow, r => r.id, r => r.result, target);
                default:
                    return null;
            }
        }

        private static bool IsTarget(string id, Guid target)
        {
            Guid guid;
            return id != null && Guid.TryParse(id, out guid) && guid == target;
        }

        /// <summary>
        /// The result of the entry whose id is the target, or null when none is.
        /// </summary>
        private static RiskResult Find<T>(T[] results, Func<T, string> id, Func<T, RiskResult> result, Guid target)
        {
            if (results != null)
                foreach (T r in results)
                    if (IsTarget(id(r), target))
                        return result(r);
            return null;
        }

        private static Guid ParseTarget(string target)
        {
            return string.IsNullOrEmpty(target) ? Guid.Empty : new Guid(target);
        }

        /// <summary>
        /// Shows the current result; by default through FillDefinitiveControl and a repaint of the
        /// chart surface, which says "not available" instead while there is nothing to show.
        /// </summary>
        protected virtual void FillControl()
        {
            bool show = HasSomethingToShow();
            if (show)
                FillDefinitiveControl();
            GenericBaselineGraphicControl control = GetControl();
            if (control != null)
            {
                // A target the collection has no result for is said so on the chart.
                control.ShowTargetNotFound = _riskResult == null && _currentTarget != Guid.Empty;
                control.ShowNotAvailable = !show;
                control.ForceInvalidate();
            }
        }

        /// <summary>
        /// Puts the current result into the chart.
        /// </summary>
        protected virtual void FillDefinitiveControl()
        {
        }

        /// <summary>
        /// The chart surface the result is drawn on.
        /// </summary>
        protected virtual GenericBaselineGraphicControl GetControl()
        {
            return null;
        }
    }
}

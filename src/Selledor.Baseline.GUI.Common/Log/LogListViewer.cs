using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Selledor.Baseline.Log;
using Aga.Controls.Tree.NodeControls;


namespace Selledor.Baseline.GUI.Common.Log
{
    public partial class LogListViewer : UserControl
    {
        private ILogger logger = null;
        /// <summary>
        /// Logger that this view displays the log entries for. Currently only supported for type = MemoryLogger.
        /// </summary>
        public ILogger Logger
        {
            get { return logger; }
            set
            {
                logger = value;
                LoggerUpdated();
            }
        }

        private MemoryLoggerTreeModel treeModel = null;

        #region Custom Events

        /// <summary>
        /// Event triggered when custom event EntrySelected occurs.
        /// </summary>
        public event EventHandler<LogViewerEventArgs> EntrySelected;
        /// <summary>
        /// Triggers custom event EntrySelected method.
        /// </summary>
        /// <param name="args">EntrySelect custom event arguments.</param>
        protected virtual void OnEntrySelected(LogViewerEventArgs args)
        {
            if (EntrySelected != null)
            {
                EntrySelected(this, args);
            }
        }
        /// <summary>
        /// Event triggered when custom event EntryDoubleClick occurs.
        /// </summary>
        public event EventHandler<LogViewerEventArgs> EntryDoubleClick;
        /// <summary>
        /// Triggers custom event EntryDoubleClick method.
        /// </summary>
        /// <param name="args">EntryDoubleClick custom event arguments.</param>
        protected virtual void OnEntryDoubleClick(LogViewerEventArgs args)
        {
            if (EntryDoubleClick != null)
            {
                EntryDoubleClick(this, args);
            }
        }

        #endregion

        #region Log Level Filter Control Interface

        // Filters
        /// <summary>
        /// Decide whether or not to show debug buttons.
        /// </summary>
        public bool ShowDebugButton
        {
            get { return chkDebug.Visible; }
            set { chkDebug.Visible = value; }
        }
        /// <summary>
        /// Decide whether or not to show Info/message buttons.
        /// </summary>
        public bool ShowInfoButton
        {
            get { return chkInfo.Visible; }
            set { chkInfo.Visible = value; }
        }
        /// <summary>
        /// Decide whether or not to show Warning buttons.
        /// </summary>
        public bool ShowWarningButton
        {
            get { return chkWarning.Visible; }
            set { chkWarning.Visible = value; }
        }
        /// <summary>
        /// Decide whether or not to show Error/fatal buttons.
        /// </summary>
        public bool ShowErrorButton
        {
            get { return chkError.Visible; }
            set { chkError.Visible = value; }
        }
        /// <summary>
        /// Set the debug filter to be enabled or diabled.
        /// </summary>
        public bool ShowDebugs
        {
            get { return chkDebug.Checked; }
            set { chkDebug.Checked = value; }
        }
        /// <summary>
        /// Set the Info/message filter to be enabled or disabled.
        /// </summary>
        public bool ShowMessages
        {
            get { return chkInfo.Checked; }
            set { chkInfo.Checked = value; }
        }
        /// <summary>
        /// Set the warning filter to be enabled or disabled.
        /// </summary>
        public bool ShowWarnings
        {
            get { return chkWarning.Checked; }
            set { chkWarning.Checked = value; }
        }
        /// <summary>
        /// Set the error/fatal filter to be enabled or disabled.
        /// </summary>
        public bool ShowErrors
        {
            get { return chkError.Checked; }
            set { chkError.Checked = value; }
        }

        #endregion

        /// <summary>
        /// Update the logger used by this view.
        /// </summary>
        private void LoggerUpdated()
        {
            if (logger != null)
            {
                if (logger is MemoryLogger)
                {
                    // A new model is built every time the logger is assigned. Assigning null
                    // leaves the current model and view unchanged.
                    treeModel = new MemoryLoggerTreeModel(logger as MemoryLogger);
                    tvLogView.Model = treeModel;
                    UpdateModelFilter();
                }
                else
                {
                    // Only MemoryLogger is accepted. Any other type throws from the Logger setter
                    // after the field has already been assigned.
                    throw new ArgumentException("Logger type not supported.");
                }
            }
        }

        public LogListViewer()
        {
            InitializeComponent();

            // There is no model until Logger is set.
            treeModel = null;
        }

        private void tvLogView_Resize(object sender, EventArgs e)
        {
            int totalWidth = tvLogView.Size.Width;
            int usedWidth = tvLogView.Columns[0].Width + tvLogView.Columns[1].Width 
                            + tvLogView.Columns[3].Width;
            int padding = 4;

            // The message column takes whatever width the other three leave. For example, at 406
            // pixels wide with 30 + 20 + 100 used and 4 for padding, it gets 252. The indices
            // follow the order in which the designer adds the columns (order, level, message,
            // time).
            tvLogView.Columns[2].Width = totalWidth - usedWidth - padding;
        }

        /// <summary>
        /// Update the model filter settings with the UI settings.
        /// </summary>
        private void FilterChanged(object sender, EventArgs e)
        {
            // The filter buttons can raise events before a MemoryLogger has been assigned, when no
            // model exists yet.
            if (treeModel != null)
                UpdateModelFilter();
        }

        /// <summary>
        /// Update the model filter settings with the UI settings.
        /// </summary>
        private void UpdateModelFilter()
        {
            // A level is shown only if its button is both visible and checked, so hiding a button
            // also hides its entries. The button's VisibleChanged event also triggers
            // FilterChanged, so toggling a Show…Button property refreshes the filter.
            treeModel.ShowDebug = chkDebug.Visible && chkDebug.Checked;
            treeModel.ShowInfo = chkInfo.Visible && chkInfo.Checked;
            treeModel.ShowWarning = chkWarning.Visible && chkWarning.Checked;
            treeModel.ShowError = chkError.Visible && chkError.Checked;
            // The Error button controls both Error and Fatal entries.
            treeModel.ShowFatal = chkError.Visible && chkError.Checked;
        }

        private void tvLogView_DoubleClick(object sender, EventArgs e)
        {
            if (tvLogView.SelectedNode != null)
            {
                // LogEntry is null when the node's Tag is not a LogEntry. RowIndex is the node's
                // Index in the tree.
                OnEntryDoubleClick(new LogViewerEventArgs(tvLogView.SelectedNode.Tag as LogEntry,
                                                            tvLogView.SelectedNode.Index));
            }
        }

        private void tvLogView_SelectionChanged(object sender, EventArgs e)
        {
            // Clearing the selection raises no event.
            if (tvLogView.SelectedNode != null)
            {
                OnEntrySelected(new LogViewerEventArgs(tvLogView.SelectedNode.Tag as LogEntry,
                                                        tvLogView.SelectedNode.Index));
            }
        }
    }


    /// <summary>
    /// Carries the selected entry and its row index to EntrySelected and EntryDoubleClick handlers.
    /// </summary>
    public class LogViewerEventArgs : EventArgs
    {
        private LogEntry logEntry;
        public LogEntry LogEntry
        {
            get { return logEntry; }
            set { logEntry = value; }
        }

        private int rowIndex;
        public int RowIndex
        {
            get { return rowIndex; }
            set { rowIndex = value; }
        }

        public LogViewerEventArgs(LogEntry logEntry, int rowIndex)
        {
            LogEntry = logEntry;
            RowIndex = rowIndex;
        }
    }
}

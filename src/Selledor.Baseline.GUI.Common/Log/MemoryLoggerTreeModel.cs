/*
 * Presents a MemoryLogger's entries to an Aga tree view as a flat, one-level list, filtered by
 * five per-level visibility flags that all start true. GetChildren answers only for the root path:
 * it copies the flags into a reused MultiLevelLogEntriesFilter, asks the logger for the matching
 * entries and sorts them by RelativeOrder. Every path is a leaf. Flipping a flag raises
 * NodesInserted or NodesRemoved for that level's entries instead of rebuilding the view. Assigning
 * Logger raises StructureChanged so the view reloads everything.
 */
using System;
using System.Collections.Generic;
using Aga.Controls.Tree;
using System.Collections;
using Selledor.Baseline.Log;
using Selledor.Utils;

namespace Selledor.Baseline.GUI.Common.Log
{
	internal class MemoryLoggerTreeModel : ITreeModel, ILoggerTreeModel
	{
		public ILogger Logger 
		{ 
			get 
			{
				return logger;
			} 
			set 
			{
				// Any other logger type is rejected, and so is null, because `null is
				// MemoryLogger` is false; the constructor therefore throws when given null.
				if (value is MemoryLogger == false) {
					throw new ArgumentException("Only MemoryLogger supported.");
				}
				logger = value as MemoryLogger;
				OnStructureChanged();
			}
		}
		public bool ShowDebug 
		{ 
			get 
			{
				return showDebug;
			} 
			set 
			{
				// Setting the same value raises nothing. The flag is stored before the event is
				// raised, so the visible list that OnNodesInserted recomputes already includes
				// this level.
				if (logger != null && showDebug != value) {
					showDebug = value;
					if (value) {
						OnNodesInserted(logger.DebugLogEntries);
					} else {
						OnNodesRemoved(logger.DebugLogEntries);
					}
				}
			} 
		}
		public bool ShowInfo 
		{ 
			get 
			{ 
				return showInfo; 
			} 
			set 
			{
				if (logger != null && showInfo != value) {
					showInfo = value;
					if (value) {
						OnNodesInserted(logger.InfoLogEntries);
					} else {
						OnNodesRemoved(logger.InfoLogEntries);
					}
				}
			} 
		}
		public bool ShowWarning 
		{ 
			get 
			{
				return showWarning;
			} 
			set 
			{
				if (logger != null && showWarning != value) {
					showWarning = value;
					if (value) {
						OnNodesInserted(logger.WarningLogEntries);
					} else {
						OnNodesRemoved(logger.WarningLogEntries);
					}
				}
			} 
		}
		public bool ShowError 
		{ 
			get 
			{
				return showError;
			} 
			set 
			{
				if (logger != null && showError != value) {
					showError = value;
					if (value) {
						OnNodesInserted(logger.ErrorLogEntries);
					} else {
						OnNodesRemoved(logger.ErrorLogEntries);
					}
				}
			} 
		}
		public bool ShowFatal 
		{ 
			get 
			{
				return showFatal;
			} 
			set 
			{
				if (logger != null && showFatal != value) {
					showFatal = value;
					if (value) {
						OnNodesInserted(logger.FatalLogEntries);
					} else {
						OnNodesRemoved(logger.FatalLogEntries);
					}
				}
			} 
		}
		
		private MemoryLogger logger;
		/// <summary>
		/// This one filter instance is reused; UpdateFilter copies the current flags into it before
		/// every query.
		/// </summary>
		private MultiLevelLogEntriesFilter filter = new MultiLevelLogEntriesFilter();
		private bool showDebug = true;
		private bool showInfo = true;
		private bool showWarning = true;
		private bool showError = true;
		private bool showFatal = true;

		public MemoryLoggerTreeModel(MemoryLogger logger) 
		{
			Logger = logger;
		}

		public IEnumerable GetChildren(TreePath treePath)
		{
			// Only the root path has children; any deeper path returns null.
			if (treePath.IsEmpty() && logger != null) {
				return ListToSortedArray(GetEntriesToShow());
			} else {
				return null;
			}
		}

		public bool IsLeaf(TreePath treePath)
		{
			return true;
		}

		#region ITreeModel Members

		public event EventHandler<TreeModelEventArgs> NodesChanged;

		public event EventHandler<TreeModelEventArgs> NodesInserted;

		public event EventHandler<TreeModelEventArgs> NodesRemoved;

		public event EventHandler<TreePathEventArgs> StructureChanged;

		private IList<LogEntry> GetEntriesToShow()
		{
			UpdateFilter();
			return logger.FilterLogEntries(filter);
		}

		private void UpdateFilter()
		{
			filter.ShowDebug = ShowDebug;
			filter.ShowError = ShowError;
			filter.ShowFatal = ShowFatal;
			filter.ShowInfo = ShowInfo;
			filter.ShowWarning = ShowWarning;
		}

		protected virtual void OnStructureChanged()
		{
			if (StructureChanged != null)
				StructureChanged(this, new TreePathEventArgs(null));
		}

        /// <summary>
        /// Finds where the newly shown entries land in the new visible order. It rebuilds the full
        /// filtered, sorted list and records the index of each entry that belongs to the inserted
        /// set. For example, visible [a,b,c,d] with inserted {b,d} gives positions [1,3].
        /// </summary>
        protected virtual void OnNodesInserted(IList<LogEntry> entries)
		{
            if (NodesInserted != null) {
                // The set gives constant-time membership checks during the scan of the sorted
                // list.
                var entriesSet = new HashSet<LogEntry>(entries);
                var entriesArray = new LogEntry[entries.Count];
                entries.CopyTo(entriesArray, 0);
                var shownEntries = GetEntriesToShow();
                var sortedList = ListToSortedArray(shownEntries);
                var positions = new int[entries.Count];
                int j = 0;
                for (int i = 0; i < sortedList.Length; i++) {
                    if (entriesSet.Contains(sortedList[i])) {
                        positions[j] = i;
                        j++;
                    }
                }
                NodesInserted(this, new TreeModelEventArgs(TreePath.Empty, positions, entriesArray));
            }
		}

        protected virtual void OnNodesRemoved(IList<LogEntry> entries)
        {
            if (NodesRemoved != null) {
                var entriesArray = new LogEntry[entries.Count];
                entries.CopyTo(entriesArray, 0);
                NodesRemoved(this, new TreeModelEventArgs(TreePath.Empty, entriesArray));
            }
        }

		protected virtual void OnNodesChanged(IList<LogEntry> entries)
		{
			if (NodesChanged != null) {
				var entriesArray = new LogEntry[entries.Count];
				entries.CopyTo(entriesArray, 0);
				NodesChanged(this, new TreeModelEventArgs(TreePath.Empty, entriesArray));
			}
		}

		/// <summary>
		/// Orders entries by the difference of their RelativeOrder values. For example, 5 and 3
		/// give 2, so the first entry sorts after the second.
		/// </summary>
		private int CompareEntriesOrder(LogEntry a, LogEntry b)
		{
			return (int)(a.RelativeOrder - b.RelativeOrder);
		}

		private LogEntry[] ListToSortedArray(IList<LogEntry> shownEntries)
		{
			return Collections.ListToSortedArray(shownEntries, CompareEntriesOrder);
		}

		#endregion
	}
}

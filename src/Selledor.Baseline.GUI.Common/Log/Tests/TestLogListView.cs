/*
 * Manual check that fills a MemoryLogger with entries at every level, some with long text, and
 * shows them in a LogListViewer docked to fill a new form. Application.Run blocks until that form
 * is closed. A double-click handler is attached before Logger is assigned.
 */
using System;
using System.Windows.Forms;
using Selledor.Baseline.Log;

namespace Selledor.Baseline.GUI.Common.Log.Tests
{
	class TestLogListView
	{
		public void Test1()
		{
			var logger = new MemoryLogger();
			logger.Info("Info 1 - A Logger object is used to log messages for a specific system or application component. Loggers are normally named, using a hierarchical dot-separated.:.");
			logger.Info("Info 2 - Like getLogger(String) except that the type of logger instantiated depends on the type returned.:.");
			logger.Debug("Debug 1 - Alex is also the author of Zakanaka, and a 16-bit version of Logger. Logger32 runs under Windows 95/98, Windows 2000, Windows ME, Windows NT and Windows XP .:.");
			logger.Warn("Warning 1 - Logger de datos para reunir valores de medición de diferentes parámetros. Encontrará diferentes versiones de logger de datos, incluso encontrará logger de .:.");
			logger.Error("Error 1 - Image: The Logger's optional UI. The Logger Control provides a simple way to read or write log messages with a single line of code.:.");
			logger.Fatal("Fatal 1");
			logger.Warn("Warning 2");
			logger.Fatal("Fatal 2");

			var form = new Form();
			var viewer = new LogListViewer();
			form.Controls.Add(viewer);
			viewer.Dock = DockStyle.Fill;
            viewer.ShowErrors = true;
            viewer.ShowWarnings = true;
            viewer.EntryDoubleClick += new EventHandler<LogViewerEventArgs>(viewer_EntryDoubleClick);
            viewer.Logger = logger;
            Application.Run(form);
		}

        void viewer_EntryDoubleClick(object sender, LogViewerEventArgs e)
        {
            // Only Error and Fatal entries open a message box; double-clicking any other level
            // does nothing.
            if(e.LogEntry.Level == LogLevel.Error || e.LogEntry.Level == LogLevel.Fatal)
            {
                MessageBox.Show(e.LogEntry.Message, "ERROR!!!!");
            }      
        }
	}
}

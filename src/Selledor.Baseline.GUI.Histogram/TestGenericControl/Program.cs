using System;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Histogram.TestGenericControl
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Opens the window with fixed sample values; no result file is read.
            Application.Run(new TestHistogramControl());
        }
    }
}

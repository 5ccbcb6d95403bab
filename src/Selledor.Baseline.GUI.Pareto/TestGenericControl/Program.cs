/*
 * Starts a standalone WinForms message loop that shows a TestGenericControl form, after turning on
 * visual styles and GDI-based text rendering as the default.
 */
using System;
using System.Windows.Forms;
using Selledor.Baseline.GUI.Pareto.GenericControl;
using WeightedParetoControl = Selledor.Baseline.GUI.Pareto.GenericControl.WeightedParetoControl;
using Selledor.Utils;

namespace Selledor.Baseline.GUI.Pareto.TestGenericControl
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
            // This call must come before the first window is created, or WinForms throws
            // InvalidOperationException.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new TestGenericControl());
        }
    }
}

/*
 * Starts a visual test host for the histogram and Gauss control. It configures a test form with an
 * empty Guid, the Time risk type and one XML result file, begins the test, then runs the form's
 * message loop.
 */
using System;
using System.Windows.Forms;
using Selledor.Baseline.GUI.Common;

namespace Selledor.Baseline.GUI.GaussHistogram.VisualTest
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Rendering defaults must be set before any window is created, otherwise WinForms
            // throws.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            HistogramAndGaussTestForm testForm = new HistogramAndGaussTestForm();

            testForm.Guid  = System.Guid.Empty;
            testForm.Type  = GenericBaselineResultControl.TypeOfRisk.Time;
            testForm.Filenames.Add("HistogramAndGaussResult.xml");

            // The test starts before the message loop does.
            testForm.BeginTest();

            Application.Run(testForm);

        }
    }
}

/*
 * Runs a TestControlForm as a manual test harness. TestMain loads one result XML file, then every
 * 500 ms a WinForms timer sets XmlFileName to the next of four files and calls InitPareto again,
 * so the Pareto view reloads in an endless loop. AnotherTestMain loads a single relative-path file
 * once and also shows that path in the form's resultFile text box.
 */
using System;
using System.Windows.Forms;
using Selledor.Utils;
using Selledor.Baseline.Risk.Result;
using static Selledor.Baseline.GUI.Common.GenericBaselineResultControl;

namespace Selledor.Baseline.GUI.Pareto.TestControl
{
    class Program
    {
        /// <summary>
        /// A WinForms timer raises Tick on the UI thread, so InitPareto runs on the same thread as
        /// the form.
        /// </summary>
        private System.Windows.Forms.Timer aTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Chooses the file for the next tick: values 1 to 4 load Result(23), (21), (22) and (24)
        /// in turn. At 4 the counter is set to 0 before the increment, so it wraps back to 1.
        /// </summary>
        private int timer = 1;
        private TestControlForm form;

        public void TestMain()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            form = new TestControlForm();
            form.XmlFileName = @"C:\Documents and Settings\tester\Escritorio\Temp\20061017-061224.5894-Result(24).xml";
            form.TypeOfRisk = TypeOfRisk.Time;
            form.InitPareto();
            aTimer.Interval = 500;
            aTimer.Tick += new EventHandler(aTimer_Tick);
            aTimer.Start();
            Application.Run(form);
        }

        private void aTimer_Tick(object sender, EventArgs e)
        {
            if (timer == 1)
            {
                form.XmlFileName = @"C:\Documents and Settings\tester\Escritorio\Temp\20061017-061223.5894-Result(23).xml";
            }

            if (timer == 2)
            {
                form.XmlFileName = @"C:\Documents and Settings\tester\Escritorio\Temp\20061017-061221.5894-Result(21).xml";
            }

            if (timer == 3)
            {
                form.XmlFileName = @"C:\Documents and Settings\tester\Escritorio\Temp\20061017-061222.5894-Result(22).xml";
            }

            if (timer == 4)
            {
                form.XmlFileName =@"C:\Documents and Settings\tester\Escritorio\Temp\20061017-061224.5894-Result(24).xml";
                timer = 0;
            }

            timer++;

            form.InitPareto();
        }

        public void AnotherTestMain()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            TestControlForm form = new TestControlForm();
            form.XmlFileName = ".\\TestControl\\TestFiles\\ControlResult.xml";
            form.TypeOfRisk = TypeOfRisk.Time;

            form.resultFile.Text = ".\\TestControl\\TestFiles\\ControlResult.xml";

            form.InitPareto();
            Application.Run(form);
        }
    }
}

/*
 * A test form that reads a serialized ResultCollection from a file and loads it into a
 * HistogramControl. BeginTest first configures the control with a project name, a working calendar
 * with weekend days off, unequal bar widths and the look-and-feel schema, and only then loads the
 * data. Clicking button1 sets Type and Filename before calling BeginTest, so Guid and LookAndFeel
 * must already hold what the caller wants.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.Risk.Result;
using Selledor.Utils.Time;
using Selledor.Baseline.Parsers;

namespace Selledor.Baseline.GUI.Histogram.TestControl
{
    public partial class TestControlForm : Form
    {
        /// <summary>
        /// Path opened by BeginTest; a relative name such as the one button1 sets is resolved
        /// against the current working directory.
        /// </summary>
        private String filename;

        private GenericBaselineResultControl.TypeOfRisk type;

        /// <summary>
        /// Passed, together with type, unchanged to LoadResultCollection; nothing in this form
        /// assigns it.
        /// </summary>
        private Guid guid;

        private histogramDiagram _lookAndFeel;

        public histogramDiagram LookAndFeel
        {
            set { _lookAndFeel = value; }
            get { return _lookAndFeel; }
        }

        public String Filename
        {
            set
            {
                filename = value;
            }
            get
            {
                return filename;
            }
        }

        public GenericBaselineResultControl.TypeOfRisk Type
        {
            set
            {
                type = value;
            }
            get
            {
                return type;
            }
        }

        public Guid Guid
        {
            set
            {
                guid = value;
            }
            get
            {
                return guid;
            }
        }


        public TestControlForm()
        {
            InitializeComponent();
        }

        public void BeginTest()
        {
            //reads the xml string parameters
            String file = Filename;
            // Reads the whole file into one string, which is later deserialized as a
            // ResultCollection.
            StreamReader reader = new StreamReader(file);
            String s = reader.ReadToEnd();

            //sets the project name
            histogramControl1.ProjectName = "A Project";

            //sets up the working calendar
            IntervalBasedWorkingCalendar intervalBasedWorkingCalendar = new IntervalBasedWorkingCalendar();
            intervalBasedWorkingCalendar.AddDayOff(DayOfWeek.Saturday);
            intervalBasedWorkingCalendar.AddDayOff(DayOfWeek.Sunday);

            //sets the control to make not the same width bars
            histogramControl1.SameWidthBars = false;

            //sets the calendar
            histogramControl1.SetCalendar(intervalBasedWorkingCalendar);

            //Config look and feel
            histogramControl1.SetLookAndFeelFromSchema(_lookAndFeel);

            //Load data
            ResultCollection rc = Selledor.Util.Serialization.DeserializeFromString<ResultCollection>(s);
            histogramControl1.LoadResultCollection(rc, type, guid);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            //type and filename of the result files to be used in the test
            Type = GenericBaselineResultControl.TypeOfRisk.Time;
            Filename = "paretoCashflowResult.xml";

            BeginTest();

            // Invalidating with true also repaints the child controls, so the histogram is redrawn
            // with the loaded data.
            this.Invalidate(true);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            
        }
    }
}

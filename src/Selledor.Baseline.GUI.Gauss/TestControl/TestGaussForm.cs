/*
 * Reads serialized result collections from files under a TestControl folder and dates each one ten
 * days apart from now. It then feeds them to the Gauss curve control along with a
 * Saturday/Sunday-off calendar that is attached but switched off. Filenames, Type and Guid are
 * only read by BeginTest, so set them before calling it. Assigning a non-null Laf shows the
 * button, which loads one fixed result file into the curve.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Selledor.Baseline.Risk.Result;
using Selledor.Baseline.GUI.Common;
using Selledor.Utils;
using Selledor.Utils.Time;
using Selledor.Baseline.Gui.Gauss.Xml;

namespace Selledor.Baseline.GUI.Gauss.TestControl
{
    public partial class TestGaussForm : Form
    {
        List<string> filenames = new List<string>();
        private GenericBaselineResultControl.TypeOfRisk type;
        private Guid guid;
        private gaussDiagram laf;

        public gaussDiagram Laf
        {
            get { return laf; }
            set 
            {
                laf = value;
                // Only a non-null value touches the button, so assigning null leaves its
                // visibility as it was.
                if (value != null)
                {
                    button1.Visible = true;
                }                
            }
        }




        public List<string> Filenames
        {
            get { return filenames; }
            set { filenames = value; }
        }


        public GenericBaselineResultControl.TypeOfRisk Type
        {
            get { return type; }
            set { type = value; }
        }

        public Guid Guid
        {
            get { return guid; }
            set { guid = value; }
        }
        public TestGaussForm()
        {
            InitializeComponent();
        }

        public void BeginTest()
        {
            gaussCurve1.ProjectName = "A Project";
            // Holds each file's raw text at the same index as its position in filenames.
            string[] data = new string[filenames.Count];
            int counter = 0;
            Dictionary<DateTime, ResultCollection> resultcollectionlist = new Dictionary<DateTime, ResultCollection>();
            foreach (string name in filenames)
            {
                // The path is relative to the current working directory, inside a TestControl
                // subfolder.
                System.IO.StreamReader myFile = new System.IO.StreamReader("TestControl\\" + name);
                string data2 = myFile.ReadToEnd();
                data[counter] = data2;
                ResultCollection rc = Selledor.Util.Serialization.DeserializeFromString<ResultCollection>(data[counter]);
                // Keys are now plus counter×10 days, e.g. the third file gets now+20 days, so each
                // key is distinct.
                resultcollectionlist.Add(System.DateTime.Now.AddDays(counter * 10), rc);
                ++counter;
            }
            // The calendar is attached, but UseCalendar is false by the time the results are
            // loaded.
            IntervalBasedWorkingCalendar cal = new IntervalBasedWorkingCalendar();
            cal.AddDayOff(System.DayOfWeek.Sunday);
            cal.AddDayOff(System.DayOfWeek.Saturday);
            gaussCurve1.SetCalendar(cal);
            gaussCurve1.UseCalendar = false;
            gaussCurve1.LoadListOfResultCollections(resultcollectionlist, this.type, guid);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Ignores Filenames, Type and Guid: it always loads this file as a time risk with an
            // empty Guid.
            System.IO.StreamReader myFile = new System.IO.StreamReader("TestControl\\DurationTimeResult.xml");
            string data = myFile.ReadToEnd();
            ResultCollection rc = Selledor.Util.Serialization.DeserializeFromString<ResultCollection>(data);
            gaussCurve1.LoadResultCollection(rc, GenericBaselineResultControl.TypeOfRisk.Time, Guid.Empty);
        }
    }
}

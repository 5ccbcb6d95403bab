/*
 * A form that shows GenericHistogramControl, filled at construction with eight fixed bars.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Selledor.Baseline.GUI.Histogram.GenericControl;

namespace Selledor.Baseline.GUI.Histogram.TestGenericControl
{
    public partial class TestHistogramControl : Form
    {
        public TestHistogramControl()
        {
            InitializeComponent();

            //test contents
            List<GenericHistogramControl.HistogramValue> listOfVal = new List<GenericHistogramControl.HistogramValue>();
            // Only Height affects drawing, and bars are scaled against the largest, 200, so on a
            // 444-pixel-high drawing area this 10-high bar is 10 * 444 / 200 = 22 pixels tall.
            listOfVal.Add(new GenericHistogramControl.HistogramValue(-10, 10, 10));
            listOfVal.Add(new GenericHistogramControl.HistogramValue(10.24352, 20, 20));
            listOfVal.Add(new GenericHistogramControl.HistogramValue(20, 30, 35));
            listOfVal.Add(new GenericHistogramControl.HistogramValue(30.13, 40, 200));
            listOfVal.Add(new GenericHistogramControl.HistogramValue(40, 50, 40));
            listOfVal.Add(new GenericHistogramControl.HistogramValue(50, 60, 49));
            listOfVal.Add(new GenericHistogramControl.HistogramValue(60, 70, 54));
            listOfVal.Add(new GenericHistogramControl.HistogramValue(70, 80, 78));

            // Must follow InitializeComponent, which creates histogramControl1.
            histogramControl1.SetHistogramContents(listOfVal);
        }
    }
}

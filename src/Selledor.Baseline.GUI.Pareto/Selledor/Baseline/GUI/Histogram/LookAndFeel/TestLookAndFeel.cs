/*
 * Starts a standalone Windows Forms test window that shows a Pareto diagram for time risk. The
 * diagram is loaded from a result XML file and styled with a schema deserialized from another XML
 * file.
 */
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Histogram.LookAndFeel
{
    public class TestLookAndFeel
    {
        public void Test()
        {
            // Both settings must be made before any form is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Selledor.Baseline.GUI.Pareto.TestControl.TestControlForm testControlForm = new Pareto.TestControl.TestControlForm();
            testControlForm.TypeOfRisk = Common.GenericBaselineResultControl.TypeOfRisk.Time;
            testControlForm.XmlFileName = @"TestControl\DurationTimeResult.xml";
            // Both paths are relative, so they resolve against the process working directory.
            paretoDiagram schema =  Util.Serialization.DeserializeFromFile<paretoDiagram>(@"LookAndFeel\Pareto.xml");
            testControlForm.LookAndFeel = schema;
            testControlForm.InitPareto();

            // Blocks until the form is closed.
            Application.Run(testControlForm);
        }
    }
}

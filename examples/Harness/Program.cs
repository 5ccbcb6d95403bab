// Runs a manual harness of the Selledor library the way its host would: by class and method name
// (e.g. "TestLogListView Test1"), or shows a test form by its class name, after the method that
// fills it when one is given (e.g. "TestControlForm InitPareto"). Given a result XML file,
// it does the COM container's part for a chart control: creates the control by class name, shows
// it and loads the file with LoadResultCollection(xml, type, target).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Selledor.Baseline.GUI.Common;

static class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        if (args.Length < 1 || args.Length > 4)
        {
            Console.Error.WriteLine("usage: Harness <class> [method]");
            Console.Error.WriteLine("       Harness <chart control class> <result.xml> <type of risk: name or number> [target id]");
            return 2;
        }
        Assembly library = typeof(RulerComponent).Assembly;
        Type type = library.GetTypes().FirstOrDefault(t => t.FullName == args[0] || t.Name == args[0]);
        if (type == null)
        {
            Console.Error.WriteLine("no class " + args[0]);
            return 1;
        }
        Application.EnableVisualStyles();
        object instance = Activator.CreateInstance(type, true);
        if (args.Length >= 3)
            Application.Run(HostChart((Control)instance, File.ReadAllText(args[1]), args[2], args.Length > 3 ? args[3] : ""));
        else
        {
            if (args.Length == 2)
                type.GetMethod(args[1], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null)
                    .Invoke(instance, null);
            if (instance is Form)
                Application.Run((Form)instance);
        }
        return 0;
    }

    /// <summary>
    /// A window holding the chart, which gets the result collection once it is shown.
    /// </summary>
    static Form HostChart(Control chart, string xml, string typeOfRisk, string target)
    {
        int type;
        if (!int.TryParse(typeOfRisk, out type))
            type = (int)Enum.Parse(typeof(GenericBaselineResultControl.TypeOfRisk), typeOfRisk, true);
        Form form = new Form { Text = chart.GetType().Name, Width = 640, Height = 480 };
        chart.Dock = DockStyle.Fill;
        form.Controls.Add(chart);
        form.Shown += delegate
        {
            chart.GetType().GetMethod("LoadResultCollection", new[] { typeof(string), typeof(int), typeof(string) })
                .Invoke(chart, new object[] { xml, type, target });
        };
        return form;
    }
}

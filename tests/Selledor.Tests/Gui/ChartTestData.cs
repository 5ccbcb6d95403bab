using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Selledor.Baseline.Client;
using Selledor.Baseline.Risk.Result;
using Path = System.IO.Path;
using Selledor.Tests.Simulation;

namespace Selledor.Tests.Gui
{
    /// <summary>
    /// Cashflow results computed by the engine on the sample projects of examples/RiskSimulation,
    /// and a window to put a chart in.
    /// </summary>
    internal static class ChartTestData
    {
        internal static ResultCollection Cashflow(string project)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Gui");
            return RiskClientTests.Run(new NativeLocalRiskClient(), File.ReadAllText(Path.Combine(dir, project)),
                SimulationType.Montecarlo, c => c.StartCashflowSimulation(), File.ReadAllText(Path.Combine(dir, "pareto-config.xml")));
        }

        internal static Form Host(Control chart)
        {
            Form form = new Form { Width = 800, Height = 500 };
            chart.Dock = DockStyle.Fill;
            form.Controls.Add(chart);
            form.Show();
            Application.DoEvents();
            return form;
        }

        internal static T Field<T>(object o, string name)
        {
            for (System.Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (f != null)
                    return (T)f.GetValue(o);
            }
            throw new MissingFieldException(name);
        }

        internal static void Raise(Control control, string method, EventArgs e)
        {
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });
        }
    }
}

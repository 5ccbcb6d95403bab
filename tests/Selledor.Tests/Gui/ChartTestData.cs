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
    /// a window to put a chart or other control in, and what the Gui tests use to reach inside one.
    /// </summary>
    internal static class ChartTestData
    {
        internal static ResultCollection Cashflow(string project)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Gui");
            return RiskClientTests.Run(new NativeLocalRiskClient(), File.ReadAllText(Path.Combine(dir, project)),
                SimulationType.Montecarlo, c => c.StartCashflowSimulation(), File.ReadAllText(Path.Combine(dir, "pareto-config.xml")));
        }

        internal static Form Host(Control control, int width = 800, int height = 500)
        {
            Form form = new Form { Width = width, Height = height };
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// The first control of type T below root, depth first.
        /// </summary>
        internal static T Find<T>(Control root) where T : Control
        {
            foreach (Control child in root.Controls)
            {
                T found = child as T ?? Find<T>(child);
                if (found != null)
                    return found;
            }
            return null;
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

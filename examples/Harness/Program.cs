// Runs a manual harness of the Selledor library the way its host would: by class and method name
// (e.g. "TestLogListView Test1"), or shows a test form by its class name, after the method that
// fills it when one is given (e.g. "TestControlForm InitPareto").
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

static class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        if (args.Length < 1 || args.Length > 2)
        {
            Console.Error.WriteLine("usage: Harness <class> [method]");
            return 2;
        }
        Assembly library = typeof(Selledor.Baseline.GUI.Common.RulerComponent).Assembly;
        Type type = library.GetTypes().FirstOrDefault(t => t.FullName == args[0] || t.Name == args[0]);
        if (type == null)
        {
            Console.Error.WriteLine("no class " + args[0]);
            return 1;
        }
        Application.EnableVisualStyles();
        object instance = Activator.CreateInstance(type, true);
        if (args.Length == 2)
            type.GetMethod(args[1], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null)
                .Invoke(instance, null);
        if (instance is Form)
            Application.Run((Form)instance);
        return 0;
    }
}

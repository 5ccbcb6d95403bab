// Does what the COM host of the settings service does: initializes a DesktopConfigurationWrapper
// with a schema and, where given, a configuration saved earlier, shows the settings dialog and,
// when the user presses OK, writes the configuration XML to standard output.
//   Settings <schema.xml> [configuration.xml]
using System;
using System.IO;
using Selledor.Baseline.Configuration;

public static class Program
{
    [STAThread]
    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: Settings <schema.xml> [configuration.xml]");
            return 2;
        }
        string schema = File.ReadAllText(args[0]);
        DesktopConfigurationWrapper wrapper = new DesktopConfigurationWrapper();
        if (args.Length > 1)
            wrapper.InitializeDesktopConfigurationForWithReconciliation(File.ReadAllText(args[1]), schema);
        else
            wrapper.InitializeDefaultDesktopConfigurationFor(schema);

        if (!wrapper.ShowConfigurationDialog("Settings"))
            return 1;
        Console.WriteLine(wrapper.SerializeCurrentConfiguration());
        return 0;
    }
}

// Does what the COM host of the settings service does: initializes a DesktopConfigurationWrapper
// with a schema and, where given, a configuration saved earlier, shows the settings dialog and,
// when the user presses OK, writes the configuration XML to standard output.
//   Settings <schema.xml> [configuration.xml]
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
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
        {
            // The saved configuration is read in the encoding that its declaration names.
            XmlDocument configuration = new XmlDocument();
            configuration.Load(args[1]);
            wrapper.InitializeDesktopConfigurationForWithReconciliation(configuration.OuterXml, schema);
        }
        else
            wrapper.InitializeDefaultDesktopConfigurationFor(schema);

        if (!wrapper.ShowConfigurationDialog("Settings"))
            return 1;
        // Written in the encoding that the configuration's declaration names (Windows-1252).
        string xml = wrapper.SerializeCurrentConfiguration() + Environment.NewLine;
        byte[] bytes = Encoding.GetEncoding(XDocument.Parse(xml).Declaration.Encoding).GetBytes(xml);
        using (Stream output = Console.OpenStandardOutput())
            output.Write(bytes, 0, bytes.Length);
        return 0;
    }
}

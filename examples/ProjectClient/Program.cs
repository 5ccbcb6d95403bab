// Does the COM host's part of the project client, and no more: it creates NativeProjectClient in
// a process whose .config holds the client's options, its log and its remoting channel, and calls
// it as the desktop scheduler would, one command per run. A failed call prints SomeError() and
// ExceptionMessage().
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Runtime.Remoting;
using Selledor.Baseline.Client;

static class Program
{
    const string Usage = @"usage: ProjectClient <command> ...   (a project is an id, or a whole project URI)
  load <project> [revision-date]   print the project XML (or its revision at that date)
  save <file> <project>            save the XML file as the project
  unlock <project>
  revisions <project>              list the revisions
  revision <project> <date>        create a revision at that date
  revisions-create <project> <date;date;...>
  revision-remove <project> <date>
  revisions-remove <project> <from> <to>
  dates <project>                  creation date, execution date and server time
  users <project>                  the server's users as name:account:sid
  login <project>
  dialog open|users <project>|about";

    [STAThread]
    static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine(Usage);
            return 2;
        }
        // Loads the remoting settings from this process's own .config file; it runs before the
        // client is created so that the channels declared there are in place for the client's
        // calls.
        RemotingConfiguration.Configure(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, false);
        NativeProjectClient client = new NativeProjectClient();
        try
        {
            return Run(client, args);
        }
        finally
        {
            // Being in finally, the session is closed after every run: after success, after a
            // usage error that returns 2, and when Run throws.
            client.CloseSession();
        }
    }

    static string Uri(string project)
    {
        // An argument that contains "://" is used as the URI itself; any other argument fills {0}
        // of the ProjectUri app setting. For example, the setting "x/{0}" with project 42 gives
        // "x/42".
        return project.Contains("://") ? project : string.Format(ConfigurationManager.AppSettings["ProjectUri"], project);
    }

    static DateTime Date(string date)
    {
        // The invariant culture makes the parse independent of the machine's date order, so the
        // "s" form that the revisions command prints can be passed back in.
        return DateTime.Parse(date, CultureInfo.InvariantCulture);
    }

    static int Run(NativeProjectClient client, string[] args)
    {
        // Null when only a command is given; every case that reads it needs at least two
        // arguments, so the null never reaches Uri.
        string arg1 = args.Length > 1 ? args[1] : null;
        // The key joins the command and the argument count, so "load 42" matches "load/2" and
        // "load 42 <date>" matches "load/3". A command with the wrong number of arguments falls to
        // default.
        switch (args[0] + "/" + args.Length)
        {
            case "load/2":
                Console.WriteLine(client.LoadProject(Uri(arg1)));
                break;
            case "load/3":
                Console.WriteLine(client.LoadProjectRevision(Uri(arg1), Date(args[2])));
                break;
            case "save/3":
                client.SaveProject(File.ReadAllText(arg1), Uri(args[2]));
                break;
            case "unlock/2":
                client.UnlockProject(Uri(arg1));
                break;
            case "revisions/2":
                foreach (DateTime revision in client.AvailableRevisions(Uri(arg1)))
                    Console.WriteLine(revision.ToString("s", CultureInfo.InvariantCulture));
                break;
            case "revision/3":
                client.CreateRevision(Uri(arg1), Date(args[2]));
                break;
            case "revisions-create/3":
                // The semicolon-separated list is handed to the client as it stands, without being
                // split into dates here.
                client.CreateRevisions(Uri(arg1), args[2]);
                break;
            case "revision-remove/3":
                client.RemoveRevision(Uri(arg1), Date(args[2]));
                break;
            case "revisions-remove/4":
                client.RemoveRevisionsBetween(Uri(arg1), Date(args[2]), Date(args[3]));
                break;
            case "dates/2":
                Console.WriteLine("created:  " + client.GetProjectCreationDate(Uri(arg1)));
                // Each later query runs only if no error has been flagged so far, so the check
                // after the switch reports the first failure.
                if (!client.SomeError())
                    Console.WriteLine("executed: " + client.GetProjectExecutionDate(Uri(arg1)));
                if (!client.SomeError())
                    Console.WriteLine("server:   " + client.GetServerTime(Uri(arg1)));
                break;
            case "users/2":
                foreach (string user in client.GetUserMappingList(Uri(arg1)))
                    Console.WriteLine(user);
                break;
            case "login/2":
                Console.WriteLine(client.DoLogin(Uri(arg1)) ? "connected" : "not connected");
                break;
            case "dialog/2":
                if (arg1 == "open")
                    Console.WriteLine(client.ShowOpenRemoteProjectDialog());
                else if (arg1 == "about")
                    client.ShowAboutDialog();
                else
                    goto default;
                break;
            case "dialog/3":
                if (arg1 != "users")
                    goto default;
                Console.WriteLine(client.ShowSingleUserSelectionDialog(Uri(args[2])));
                break;
            default:
                Console.Error.WriteLine(Usage);
                return 2;
        }
        // After every matched command, a flagged error makes the run print the exception's name
        // and message and return 1 instead of 0.
        if (client.SomeError())
        {
            Console.Error.WriteLine("SomeError: true");
            Console.Error.WriteLine(client.ExceptionName() + ": " + client.ExceptionMessage());
            return 1;
        }
        return 0;
    }
}

/*
 * Runs NativeProjectClient against a project server started in-process. It covers saving and
 * loading, execution and creation dates, revisions, error reporting, user lists, the saved server
 * and project URI parsing. The fixture starts one server for the whole class over a fresh
 * temporary folder and points the config home there, then restores and removes both on dispose.
 * xUnit gives each test a new client, whose session is closed afterwards. Failed calls return an
 * empty or zero value and leave SomeError, ExceptionName and ExceptionMessage set until a call
 * succeeds.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Channels;
using Selledor.Baseline.Client;
using Selledor.Baseline.Server.Common;
using Selledor.Tests.Simulation;
using SelleDor.Utils.Remoting;
using Xunit;

namespace Selledor.Tests.Server
{
    /// <summary>
    /// The stand-in project server on port 7090 over a folder of its own, and a saved server list
    /// of its own (the client reads it from the user's application data).
    /// </summary>
    public class ProjectServerFixture : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "ProjectClientTests" + Guid.NewGuid());
        private readonly IChannel channel;
        /// <summary>
        /// Kept so Dispose can put the variable back as it was, null included.
        /// </summary>
        private readonly string configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public ProjectServerFixture()
        {
            // Set before the server starts, so the saved server list goes to the fixture's folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Folder, "config"));
            channel = ProjectServer.ProjectServer.Start(7090, Path.Combine(Folder, "projects"));
        }

        public void Dispose()
        {
            // The channel is unregistered before the folder is deleted, and the folder is removed
            // recursively with all projects the tests saved.
            ChannelServices.UnregisterChannel(channel);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            Directory.Delete(Folder, true);
        }
    }

    public class ProjectClientTests : IClassFixture<ProjectServerFixture>, IDisposable
    {
        private readonly NativeProjectClient client = new NativeProjectClient();

        public void Dispose()
        {
            client.CloseSession();
        }

        private static string Uri(Guid project)
        {
            // Builds a project URI on the fixture's port with integrated security.
            return "tcp://localhost:7090/" + project + "?IntegratedSecurity=true";
        }

        [Fact]
        public void ASavedProjectLoadsBackEqual()
        {
            string xml = RiskClientTests.ProjectXml();
            string uri = Uri(Guid.NewGuid());

            // SaveProject and the other editing calls return 1 on success, and the project loads
            // back as the exact text saved.
            Assert.Equal(1, client.SaveProject(xml, uri));
            Assert.False(client.SomeError());
            Assert.Equal(xml, client.LoadProject(uri));
            Assert.False(client.SomeError());
            Assert.Equal(1, client.UnlockProject(uri));
        }

        [Fact]
        public void AProjectSavedAsExecutingHasAnExecutionDateUntilItIsPlannedAgain()
        {
            string uri = Uri(Guid.NewGuid());
            string executing = "<schema project_status='Executing'><project name='p'/></schema>";
            client.SaveProject(executing, uri);
            DateTime started = client.GetProjectExecutionDate(uri);
            Assert.False(client.SomeError());
            // The execution date falls between the project's creation and the server's current
            // time.
            Assert.InRange(started, client.GetProjectCreationDate(uri), client.GetServerTime(uri));

            // A save with the same status keeps the date; back to planning clears it.
            client.SaveProject(executing, uri);
            Assert.Equal(started, client.GetProjectExecutionDate(uri));
            client.SaveProject("<schema project_status='Planning'><project name='p'/></schema>", uri);
            // A project with no execution date reports DateTime.MinValue and counts as an error.
            Assert.Equal(DateTime.MinValue, client.GetProjectExecutionDate(uri));
            Assert.True(client.SomeError());
        }

        [Fact]
        public void RevisionsAreListedAndHoldTheProjectAsItWasWhenTaken()
        {
            string uri = Uri(Guid.NewGuid());
            client.SaveProject("<schema><project name='first'/></schema>", uri);
            DateTime first = new DateTime(2026, 1, 5);
            Assert.Equal(1, client.CreateRevision(uri, first));
            client.SaveProject("<schema><project name='second'/></schema>", uri);
            // Two revisions are given at once, separated by a semicolon, one as a date and one
            // with a time of day.
            Assert.Equal(1, client.CreateRevisions(uri, "2026-02-01;2026-03-01T12:00:00"));

            Assert.Equal(new[] { first, new DateTime(2026, 2, 1), new DateTime(2026, 3, 1, 12, 0, 0) }, client.AvailableRevisions(uri));
            // A revision load gives the latest revision at or before the given time: a time before
            // the second revision gives the first project, and exactly the second revision's time
            // gives the second.
            Assert.Contains("first", client.LoadProjectRevision(uri, new DateTime(2026, 1, 31)));
            Assert.Contains("second", client.LoadProjectRevision(uri, new DateTime(2026, 2, 1)));

            // Removes the two later revisions, leaving the first to be removed by its exact time.
            Assert.Equal(1, client.RemoveRevisionsBetween(uri, new DateTime(2026, 1, 31), new DateTime(2026, 12, 31)));
            Assert.Equal(1, client.RemoveRevision(uri, first));
            Assert.Empty(client.AvailableRevisions(uri));
            Assert.False(client.SomeError());
        }

        [Fact]
        public void AFailedCallReportsTheServersMessageUntilTheNextCallSucceeds()
        {
            Guid unknown = Guid.NewGuid();

            Assert.Null(client.LoadProject(Uri(unknown)));
            Assert.True(client.SomeError());
            Assert.Equal("BaselineException", client.ExceptionName());
            Assert.Contains(unknown + " does not exist", client.ExceptionMessage());

            // Each call that fails returns its own empty value: an empty string, an empty list or
            // 0.
            Assert.Equal("", client.LoadProjectRevision(Uri(unknown), DateTime.Now));
            Assert.Empty(client.AvailableRevisions(Uri(unknown)));
            Assert.Equal(0, client.CreateRevision(Uri(unknown), DateTime.Now));
            Assert.True(client.SomeError());

            // Asking the server for its time works for an unknown project and clears the error
            // flag.
            Assert.NotEqual(DateTime.MinValue, client.GetServerTime(Uri(unknown)));
            Assert.False(client.SomeError());
        }

        [Fact]
        public void ANewProjectHasACreationDateButNoExecutionDate()
        {
            string uri = Uri(Guid.NewGuid());
            client.SaveProject("<schema/>", uri);

            Assert.InRange(client.GetProjectCreationDate(uri), DateTime.Now.AddMinutes(-1), DateTime.Now);
            Assert.False(client.SomeError());
            Assert.Equal(DateTime.MinValue, client.GetProjectExecutionDate(uri));
            Assert.Equal("The project has not been started yet.", client.ExceptionMessage());
        }

        [Fact]
        public void TheServerListsItsUsersAsNameAccountSid()
        {
            string[] users = client.GetUserMappingList(Uri(Guid.NewGuid()));

            Assert.Equal(3, users.Length);
            Assert.Equal("Ana Planner:BASELINE\\aplanner:S-1-5-21-1004336348-1177238915-682003330-1001", users[0]);
        }

        [Fact]
        public void TheServerComesFromTheUriOrFromASerializedServer()
        {
            // The host is given in capitals and the Express flag is set; the stored server keeps a
            // lower-case URL without project or query.
            client.GetServerTime("tcp://LOCALHOST:7090/" + Guid.NewGuid() + "?Express=true");
            BaselineServer server = Util.Serialization.DeserializeFromString<BaselineServer>(client.GetBaselineServer());
            Assert.Equal(AuthenticationTypes.Express, server.AuthenticationType);
            Assert.Equal("tcp://localhost:7090", server.Url);

            server.Password = "secret";
            client.SetBaselineServer(Util.Serialization.SerializeToString(server));
            Assert.Contains("<Password>secret</Password>", client.GetBaselineServer());

            // Text that is not a serialized server is refused, and the server set before stays.
            client.SetBaselineServer("not a server");
            Assert.True(client.SomeError());
            Assert.Contains("<Password>secret</Password>", client.GetBaselineServer());
        }

        [Fact]
        public void AProjectUriNamesItsServerAndProject()
        {
            var uri = new ProjectUri("tcp://Host:7090/apps/baseline/5e0f3a0c-6c0f-4a43-9a43-4d1b8f6f0a01?IntegratedSecurity=true");

            Assert.Equal("tcp", uri.Protocol);
            Assert.Equal(7090, uri.Port);
            Assert.Equal("apps/baseline", uri.Application);
            Assert.Equal("5e0f3a0c-6c0f-4a43-9a43-4d1b8f6f0a01", uri.Project);
            Assert.True(uri.IntegratedSecurity);
            // Service URLs lower-case the host and join the application path with the service
            // name; AreTheSameServer ignores host case but tells apart port and protocol.
            Assert.Equal("tcp://host:7090/apps/baseline/SessionProvider.rem", uri.GetServiceUrl("SessionProvider.rem"));
            Assert.True(uri.AreTheSameServer("tcp://HOST:7090/apps/baseline/" + Guid.NewGuid()));
            Assert.False(uri.AreTheSameServer("tcp://host:7091/apps/baseline/" + Guid.NewGuid()));
            Assert.False(uri.AreTheSameServer("http://host:7090/apps/baseline/" + Guid.NewGuid()));

            var bare = new ProjectUri("http://host/5e0f3a0c-6c0f-4a43-9a43-4d1b8f6f0a01");
            // Without a port, application or query, these come out as 0, null and false.
            Assert.Equal(0, bare.Port);
            Assert.Null(bare.Application);
            Assert.False(bare.IntegratedSecurity || bare.IsForExpressServer);
        }
    }
}

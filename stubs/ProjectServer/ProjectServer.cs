// Stand-in for the absent Baseline project server, started by hand. It serves, over .NET remoting
// (TCP, binary formatter) on this machine, the services the project client contacts:
// SessionProvider.rem (sessions whose GetComponent gives INativeProjectService and
// IPortfolioService), RemoteUserService.rem, TimeService.rem and RemotePingService.rem. Projects
// and their revisions are XML files in one folder, and a project's status follows the
// project_status it is saved with; a project is locked for the session that
// loads or saves it until it is unlocked or the session closes. It knows a few users and takes
// every caller as the first of them: no sign-in service is rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;
using System.Xml;
using Selledor.Baseline;
using Selledor.Baseline.Files.Common;
using Selledor.Baseline.Portfolio;
using Selledor.Baseline.Server.Common;
using Selledor.Baseline.Server.Common.Session;
using Selledor.Util;
using SelleDor.Baseline.Security.Common;
using PortfolioNode = Selledor.Baseline.Portfolio.Portfolio;

namespace ProjectServer
{
    public class ProjectServer
    {
        /// <summary>
        /// Serves the services on the given port of this machine, keeping projects in the folder,
        /// and gives the channel, so that it can be stopped.
        /// </summary>
        public static TcpChannel Start(int port, string folder)
        {
            Hashtable properties = new Hashtable();
            properties["name"] = "ProjectServer" + port;
            properties["port"] = port;
            properties["machineName"] = "localhost";
            BinaryServerFormatterSinkProvider formatter = new BinaryServerFormatterSinkProvider();
            formatter.TypeFilterLevel = TypeFilterLevel.Full;
            TcpChannel channel = new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), formatter);
            ChannelServices.RegisterChannel(channel, false);

            Store store = new Store(folder);
            RemotingServices.Marshal(new SessionProvider(store), ServiceIndex.SESSION_PROVIDER, typeof(ISessionProvider));
            RemotingServices.Marshal(new UserService(), ServiceIndex.USER_SERVICE, typeof(IUserService));
            RemotingServices.Marshal(new TimeService(), ServiceIndex.TIME_SERVICE, typeof(ITimeService));
            RemotingServices.Marshal(new PingService(), ServiceIndex.PING_SERVICE, typeof(IPingService));
            return channel;
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 7090;
            string folder = args.Length > 1 ? args[1] : "ProjectServerData";
            Start(port, folder);
            Console.WriteLine("Serving tcp://localhost:{0}/ with projects in {1}; press Enter to stop.", port, Path.GetFullPath(folder));
            Console.ReadLine();
        }
    }

    /// <summary>
    /// A remote object that lives as long as the server.
    /// </summary>
    public abstract class Service : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// The folder: &lt;id&gt;.xml the project, &lt;id&gt;.status.xml its status,
    /// &lt;id&gt;.revisions/&lt;ticks&gt;.xml its revisions. Locks are kept in memory.
    /// </summary>
    public class Store
    {
        private readonly string folder;
        private readonly Dictionary<Guid, Session> locks = new Dictionary<Guid, Session>();
        private readonly TimeService time = new TimeService();

        public Store(string folder)
        {
            this.folder = folder;
            Directory.CreateDirectory(folder);
        }

        private string ProjectFile(Guid id) { return Path.Combine(folder, id + ".xml"); }
        private string StatusFile(Guid id) { return Path.Combine(folder, id + ".status.xml"); }
        private string RevisionFolder(Guid id) { return Path.Combine(folder, id + ".revisions"); }
        private string RevisionFile(Guid id, DateTime timestamp) { return Path.Combine(RevisionFolder(id), timestamp.Ticks + ".xml"); }

        private void CheckExists(Guid id)
        {
            if (!File.Exists(ProjectFile(id)))
                throw new BaselineException(string.Format("The project {0} does not exist on this server.", id));
        }

        private void Lock(Guid id, Session session)
        {
            Session holder;
            if (locks.TryGetValue(id, out holder) && holder != session)
                throw new BaselineException(string.Format("The project {0} is locked by {1}.", id, holder.Owner));
            locks[id] = session;
        }

        public string Load(Guid id, Session session)
        {
            lock (this)
            {
                CheckExists(id);
                Lock(id, session);
                return File.ReadAllText(ProjectFile(id));
            }
        }

        /// <summary>
        /// The latest revision taken at or before the date.
        /// </summary>
        public string Load(Guid id, DateTime revision)
        {
            lock (this)
            {
                CheckExists(id);
                DateTime[] earlier = Revisions(id).Where(r => r <= revision).ToArray();
                if (earlier.Length == 0)
                    throw new BaselineException(string.Format("The project {0} has no revision at or before {1}.", id, revision));
                return File.ReadAllText(RevisionFile(id, earlier[earlier.Length - 1]));
            }
        }

        /// <summary>
        /// The status follows the project's project_status as SqlProjectDao.UpdateProjectStatus
        /// has it: a change to Executing stamps the start date, back to Planning clears it, and a
        /// save with the same status keeps it.
        /// </summary>
        public void Save(Guid id, string xml, Session session)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            string projectStatus = document.DocumentElement.GetAttribute("project_status");
            lock (this)
            {
                Lock(id, session);
                ProyectStatusInfo status;
                if (File.Exists(StatusFile(id)))
                {
                    status = Serialization.DeserializeFromFile<ProyectStatusInfo>(StatusFile(id));
                }
                else
                {
                    status = new ProyectStatusInfo();
                    status.Status = ProjectStatus.Planning;
                    status.CreationDate = time.GetServerTime();
                }
                ProjectStatus saved = projectStatus == ProjectStatus.Executing.ToString() ? ProjectStatus.Executing : ProjectStatus.Planning;
                if (status.Status != saved)
                {
                    status.Status = saved;
                    status.StartDate = saved == ProjectStatus.Executing ? time.GetServerTime() : (DateTime?)null;
                    status.FinishDate = null;
                }
                Serialization.SerializeToFile(status, StatusFile(id));
                File.WriteAllText(ProjectFile(id), xml);
            }
        }

        public void Unlock(Guid id, Session session)
        {
            lock (this)
            {
                Session holder;
                if (locks.TryGetValue(id, out holder) && holder == session)
                    locks.Remove(id);
            }
        }

        public void UnlockAll(Session session)
        {
            lock (this)
            {
                foreach (Guid id in locks.Where(l => l.Value == session).Select(l => l.Key).ToList())
                    locks.Remove(id);
            }
        }

        public DateTime[] Revisions(Guid id)
        {
            lock (this)
            {
                CheckExists(id);
                if (!Directory.Exists(RevisionFolder(id)))
                    return new DateTime[0];
                return Directory.GetFiles(RevisionFolder(id), "*.xml")
                    .Select(f => new DateTime(long.Parse(Path.GetFileNameWithoutExtension(f))))
                    .OrderBy(d => d).ToArray();
            }
        }

        /// <summary>
        /// Takes the project as it is now as its revision at the timestamp.
        /// </summary>
        public void CreateRevision(Guid id, DateTime timestamp)
        {
            lock (this)
            {
                CheckExists(id);
                Directory.CreateDirectory(RevisionFolder(id));
                File.Copy(ProjectFile(id), RevisionFile(id, timestamp), true);
            }
        }

        public void RemoveRevision(Guid id, DateTime timestamp)
        {
            lock (this)
            {
                CheckExists(id);
                if (!File.Exists(RevisionFile(id, timestamp)))
                    throw new BaselineException(string.Format("The project {0} has no revision at {1}.", id, timestamp));
                File.Delete(RevisionFile(id, timestamp));
            }
        }

        public void RemoveRevisionsBetween(Guid id, DateTime leftBound, DateTime rightBound)
        {
            lock (this)
            {
                foreach (DateTime revision in Revisions(id).Where(r => leftBound <= r && r <= rightBound))
                    File.Delete(RevisionFile(id, revision));
            }
        }

        public ProyectStatusInfo Status(Guid id)
        {
            lock (this)
            {
                CheckExists(id);
                return Serialization.DeserializeFromFile<ProyectStatusInfo>(StatusFile(id));
            }
        }

        /// <summary>
        /// Each project with the name its XML gives (the name of its first project element).
        /// </summary>
        public List<KeyValuePair<Guid, string>> Projects()
        {
            lock (this)
            {
                List<KeyValuePair<Guid, string>> projects = new List<KeyValuePair<Guid, string>>();
                foreach (string file in Directory.GetFiles(folder, "*.xml"))
                {
                    Guid id;
                    if (!Guid.TryParse(Path.GetFileNameWithoutExtension(file), out id))
                        continue;
                    XmlDocument xml = new XmlDocument();
                    xml.Load(file);
                    XmlElement project = xml.GetElementsByTagName("project").OfType<XmlElement>().FirstOrDefault();
                    projects.Add(new KeyValuePair<Guid, string>(id, project != null ? project.GetAttribute("name") : id.ToString()));
                }
                return projects;
            }
        }
    }

    public class SessionProvider : Service, ISessionProvider
    {
        private readonly Store store;
        private readonly List<Session> sessions = new List<Session>();

        public SessionProvider(Store store)
        {
            this.store = store;
        }

        public bool SessionExists(User user)
        {
            lock (sessions)
                return sessions.Any(s => s.Status == SessionStatus.Active && s.Owner == user);
        }

        public bool SessionExist(Guid id)
        {
            lock (sessions)
                return sessions.Any(s => s.Status == SessionStatus.Active && s.Id == id);
        }

        public ISession GetSession()
        {
            Session session = new Session(store, UserService.Users[0]);
            lock (sessions)
                sessions.Add(session);
            return session;
        }

        public ISession ReassignHostAndGetSession()
        {
            return GetSession();
        }
    }

    public class Session : Service, ISession
    {
        private readonly Store store;
        private readonly Guid id = Guid.NewGuid();
        private readonly User owner;
        private SessionStatus status = SessionStatus.Active;

        public Session(Store store, User owner)
        {
            this.store = store;
            this.owner = owner;
        }

        public Guid Id { get { return id; } }
        public User Owner { get { return owner; } }
        public SessionStatus Status { get { return status; } }
        public Host UserHost { get { return null; } }
        public TimeSpan Ttl { get { return TimeSpan.MaxValue; } }

        public void Commit() { }
        public void Rollback() { }
        public void CommitAndClose() { Close(); }
        public void RollbackAndClose() { Close(); }
        public void KeepAlive() { }

        private void Close()
        {
            store.UnlockAll(this);
            status = SessionStatus.Disposed;
        }

        public T GetComponent<T>()
        {
            return (T)GetComponent(typeof(T));
        }

        public object GetComponent(Type componentType)
        {
            if (status != SessionStatus.Active)
                throw new BaselineSessionException("The session is closed.");
            if (componentType == typeof(INativeProjectService))
                return new NativeProjectService(store, this);
            if (componentType == typeof(IPortfolioService))
                return new PortfolioService(store);
            throw new BaselineException("This server has no component " + componentType.Name + ".");
        }
    }

    public class NativeProjectService : Service, INativeProjectService
    {
        private readonly Store store;
        private readonly Session session;

        public NativeProjectService(Store store, Session session)
        {
            this.store = store;
            this.session = session;
        }

        private static Guid ProjectOf(string uri)
        {
            return new Guid(new ProjectUri(uri).Project);
        }

        public string LoadProject(string uri) { return store.Load(ProjectOf(uri), session); }
        public string LoadProject(string uri, DateTime revision) { return store.Load(ProjectOf(uri), revision); }
        public void SaveProject(string xmlProject, string uri) { store.Save(ProjectOf(uri), xmlProject, session); }
        public void UnlockProject(string uri) { store.Unlock(ProjectOf(uri), session); }
        public DateTime[] AvailableRevisions(Guid projectId) { return store.Revisions(projectId); }
        public void CreateRevision(Guid projectId, DateTime timestamp) { store.CreateRevision(projectId, timestamp); }
        public void RemoveRevision(Guid projectId, DateTime timestamp) { store.RemoveRevision(projectId, timestamp); }

        public void CreateRevisions(Guid projectId, string revisions)
        {
            foreach (string revision in revisions.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                store.CreateRevision(projectId, DateTime.Parse(revision.Trim(), CultureInfo.InvariantCulture));
        }

        public void RemoveRevisionsBetween(Guid projectId, DateTime leftBound, DateTime rightBound)
        {
            store.RemoveRevisionsBetween(projectId, leftBound, rightBound);
        }

        public IReadOnlyStatus GetProjectStatus(Guid projectId) { return store.Status(projectId); }
    }

    /// <summary>
    /// Only the project list, for the client's open-remote-project dialog: one portfolio holding
    /// every project of the folder.
    /// </summary>
    public class PortfolioService : Service, IPortfolioService
    {
        private readonly Store store;

        public PortfolioService(Store store)
        {
            this.store = store;
        }

        public PortfolioSchema GetProjectList()
        {
            PortfolioNode root = new PortfolioNode();
            root.Name = "Projects";
            root.Children = new List<PortfolioEntity>();
            foreach (KeyValuePair<Guid, string> project in store.Projects())
            {
                ProjectLink link = new ProjectLink();
                link.Id = project.Key;
                link.Name = project.Value;
                root.Children.Add(link);
            }
            PortfolioSchema schema = new PortfolioSchema();
            schema.Root = root;
            return schema;
        }

        private static Exception NotServed()
        {
            return new NotSupportedException("The stand-in project server serves only the project list.");
        }

        public PortfolioSchema GetPortfolioSchema() { throw NotServed(); }
        public PortfolioSchema GetPortfolioSchema(DateTime timestamp) { throw NotServed(); }
        public PortfolioSchema GetPortfolioSchemaWithLocking() { throw NotServed(); }
        public void GetLock(PortfolioSchema schema, PortfolioNode portfolio) { throw NotServed(); }
        public void ReleaseLock(PortfolioSchema schema, PortfolioNode portfolio) { throw NotServed(); }
        public bool IsRootPortfolioLocked() { throw NotServed(); }
        public User GetRootPortfolioLockingUser() { throw NotServed(); }
        public void LockRootPortfolio(User user) { throw NotServed(); }
        public void ReleaseRootPortfolioLock() { throw NotServed(); }
        public bool TestAndLock(PortfolioSchema schema, PortfolioNode portfolio) { throw NotServed(); }
        public Guid RegisterPortfolio() { throw NotServed(); }
        public void SavePortfolio(PortfolioSchema portfolioSchema, List<Selledor.Baseline.XMLEntities.Schema> projectsToAdd) { throw NotServed(); }
        public void SavePortfolio(PortfolioSchema portfolioSchema, List<Selledor.Baseline.XMLEntities.Schema> projectsToAdd, List<Guid> projectsToMarkAsDeleted, IList<Guid> planningToExecutingProjects, IList<Guid> executingToFinishProjects) { throw NotServed(); }
        public void SavePortfolio(PortfolioSchema portfolioSchema, List<Selledor.Baseline.XMLEntities.Schema> projectsToAdd, List<Guid> projectsToMarkAsDeleted, IList<Guid> planningToExecutingProjects, IList<Guid> executingToFinishProjects, IList<FileIoHandle> fileHandlesToClose) { throw NotServed(); }
        public List<Guid> GetActiveProjectsIds() { throw NotServed(); }
        public DateTime[] AvailableRevisions() { throw NotServed(); }
        public void CreateRevision(DateTime timestamp) { throw NotServed(); }
        public void RemoveRevision(DateTime timestamp) { throw NotServed(); }
        public void CreateRevisions(List<DateTime> revisions) { throw NotServed(); }
        public void RemoveRevisionsBetween(DateTime leftBound, DateTime rightBound) { throw NotServed(); }
        public DateTime[] GetCurrentPortfolioProjectsAvailableRevisions() { throw NotServed(); }
        public DateTime GetPortfolioEarliestRepositoryEntry() { throw NotServed(); }
        public Guid GetPortfolioId() { throw NotServed(); }
        public List<DateTime> GetPortfolioDocumentRevisions(Guid portfolioId) { throw NotServed(); }
    }

    /// <summary>
    /// A few users, the first of whom is taken as the caller.
    /// </summary>
    public class UserService : Service, IUserService
    {
        public static readonly User[] Users =
        {
            NewUser("S-1-5-21-1004336348-1177238915-682003330-1001", "Ana Planner", "BASELINE\\aplanner"),
            NewUser("S-1-5-21-1004336348-1177238915-682003330-1002", "Ben Builder", "BASELINE\\bbuilder"),
            NewUser("S-1-5-21-1004336348-1177238915-682003330-1003", "Cleo Controller", "BASELINE\\ccontroller"),
        };

        private static User NewUser(string sid, string name, string userName)
        {
            User user = new User(sid);
            user.Name = name;
            user.UserName = userName;
            user.PrincipalName = userName.Substring(userName.IndexOf('\\') + 1) + "@baseline.example";
            return user;
        }

        private static IList<User> All() { return new List<User>(Users); }

        public User GetServerUser() { return Users[0]; }
        public User GetUserData(User user) { return Users.FirstOrDefault(u => u == user) ?? user; }
        public User GetCurrentUser() { return Users[0]; }
        public IList<User> GetActiveUsers() { return All(); }
        public IList<User> GetActiveUsers(bool includesBbs) { return All(); }
        public IList<User> GetActiveUsers(Guid projectId) { return All(); }
        public IList<User> GetActiveUsers(Guid? projectId, bool includeBbs) { return All(); }
        public IList<User> GetUsersUnderCurrentUser() { return All(); }
        public IList<User> GetUsersUnderCurrentUser(bool includeBbs) { return All(); }
        public IList<User> GetUsersUnderCurrentUser(Guid projectId) { return All(); }
        public IList<User> GetUsersUnderCurrentUser(Guid? projectId, bool includeBbs) { return All(); }
        public IList<User> GetBaselineUsers() { return All(); }
        public IList<User> GetBaselineAdministrators() { return new List<User> { Users[0] }; }
        public bool IsBaselineUser(User user) { return Users.Any(u => u == user); }
        public bool IsBaselineAdministrator(User user) { return Users[0] == user; }
    }

    public class TimeService : Service, ITimeService
    {
        public DateTime GetServerTime() { return DateTime.Now; }
        public DateTime GetTimestamp() { return Selledor.Utils.Time.Timestamp.Now; }
        public int AccelerationFactor { get { return 1; } }
        public DateTime Timestamp { get { return Selledor.Utils.Time.Timestamp.Now; } }
        public DateTime Now { get { return DateTime.Now; } }
        public DateTime NowUTC { get { return DateTime.UtcNow; } }
        public DateTime ToUTC(DateTime date) { return Selledor.Utils.Time.Timestamp.ToUTC(date); }
        public DateTime ToTimestamp(DateTime date) { return Selledor.Utils.Time.Timestamp.ToTimestamp(date); }
    }

    public class PingService : Service, IPingService
    {
    }
}

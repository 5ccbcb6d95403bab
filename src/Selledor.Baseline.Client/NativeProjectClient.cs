/*
 * Acts as the native-facing client that loads, saves, unlocks and revises projects on a remote
 * server, shows the related login, user-selection and open-project dialogs, and reports errors
 * through status values instead of exceptions. Each public call parses a project uri, picks or
 * builds the matching server entry (from saved settings or from the uri), logs in if needed, and
 * reaches the server through cached remoting proxies and a cached user session. The caches are
 * keyed by the last uri used, so a call for another server drops the session and reconnects.
 * Failures are caught, stored as the last exception and turned into 0, empty or minimum-date
 * results, which callers inspect afterwards through SomeError and the Exception* accessors.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Configuration;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Collections.Specialized;
using Selledor.Baseline.Portfolio;
using Selledor.Util;
using Selledor.Baseline.GUI;
using log4net.Config;
using log4net;
using Selledor.Baseline.Server.Common;
using Selledor.Baseline.Server.Common.Session;
using SelleDor.Baseline.Security.Common;
using Selledor.Baseline.GUI.UserSelectionDialog;
using Selledor.Baseline.GUI.Forms.Common.ExceptionDialog;
using Selledor.Baseline.Configuration; 
using Selledor.Baseline.GUI.Common;

using SelleDor.Utils.Remoting;

using Spring.Remoting;


namespace Selledor.Baseline.Client
{
    /// <summary>
    /// Fixed COM identity for the class, so native callers can bind to a stable GUID.
    /// </summary>
    [System.Runtime.InteropServices.Guid ("C46FE5F0-5A29-40fa-804B-229A8DC2D3BD")]
	public class NativeProjectClient : INativeProjectClient
	{

		private static readonly log4net.ILog logger = log4net.LogManager.GetLogger (
		   typeof (NativeProjectClient) );
    
        #region Configuration    

        /// <summary>
        /// Registry key path and the value name that holds the executable's location.
        /// </summary>
        public const string REGISTRY_BASELINE_KEY_GROUP = "software\\selledor\\baseline";
        public const string REGISTRY_BASELINE_EXECUTABLE_PATH_KEY = "ProgramPath";
        /// <summary>
        /// Name of the app-config section read by the static constructor, and the option keys
        /// expected in it.
        /// </summary>
        public const string CONFIG_SECTION = "BaselineOptions";
        public const string CONFIG_SHOW_LOGIN_VALUE = "baseline_show_login_dialog";
        public const string CONFIG_SHOW_EXCEPTION_DIALOG_VALUE = "baseline_show_exception_dialog";

        /// <summary>
        /// Runs once per process before the type is first used: sets up log4net from the
        /// application configuration and reads the exception-dialog option. A missing section or
        /// any other error is logged as fatal, shown to the user and rethrown; since this is a
        /// static constructor, the runtime then reports a TypeInitializationException on every
        /// later use of the type.
        /// </summary>
        static NativeProjectClient()
        {
            XmlConfigurator.Configure();
            
			logger.Info ("Starting Baseline Native Client DLL.");
			logger.Info ("Logging configuration OK.");

            try
            {
                logger.Debug("Retrieving configuration section BaselineOptions ...");
                NameValueCollection section = (NameValueCollection)ConfigurationManager.GetSection(CONFIG_SECTION);

                if (section != null)
                {                                        
                    if (section[CONFIG_SHOW_EXCEPTION_DIALOG_VALUE] != null)
                    {
                        logger.Debug("Option baseline_show_exception_dialog: " + section[CONFIG_SHOW_EXCEPTION_DIALOG_VALUE]);
                        // Compared case-insensitively with "true"; any other value, such as "yes"
                        // or "1", leaves the dialog off.
                        showExceptionDialog = (section[CONFIG_SHOW_EXCEPTION_DIALOG_VALUE].ToLower() == "true");
                    }
                    else
                    {
                        logger.Debug("Option baseline_show_exception_dialog: <Not found>.");
                        showExceptionDialog = false;
                    }

                }
                else
                {
                    logger.Warn("Section BaselineOptions not found.");
                    throw new BaselineException("Configuration section BaselineOptions not found.");
                }

               
            }
            catch (Exception e)
            {
                logger.Fatal("Error while loading the security configuration options.",e);
                ExceptionDialog.Show(e,Properties.Resources.msgErrorWhileLoadingTheSecurityConfigurationOptions);
                throw;
            }

        }
    
         #endregion
    
        #region Error Handeling

        /// <summary>
        /// Records the outcome of the latest public call: null marks success, and a non-null
        /// exception is logged and, if the option is on, shown in a dialog. SomeError and the
        /// Exception* accessors read the value stored here.
        /// </summary>
        private void SetLastException(Exception e)
        {
            
            if (e != null) 
            {
                logger.Warn ("The operation thrown an exception.", e);
                this.lastException= e;

                if (showExceptionDialog)
                {
                    ExceptionDialog.Show(e, Selledor.Baseline.Client.Properties.Resources.msgNativeClientException);
                }


            }
            this.lastException= e;
        }

        #endregion        

        /// <summary>
        /// One manager reused by both user-selection calls; each call points its UserService at the
        /// proxy for the requested uri before using it.
        /// </summary>
        private Selledor.Baseline.GUI.UserSelectionDialog.UserListManager userSelectionManager =
        new Selledor.Baseline.GUI.UserSelectionDialog.UserListManager();

        #region Login with server cache
         
        /// <summary>
        /// This single uri is shared by the session provider, project and session caches.
        /// Contacting one of them overwrites the key for the others, which forces the others to
        /// reconnect when the uri differs. The user and time caches keep their own keys.
        /// </summary>
        private string lastCallUri = null;
        /// <summary>
        /// Own cache keys and proxies for the user and time services, independent of lastCallUri.
        /// </summary>
        private string lastCallUserUri = null;
        private string lastCallTimeUri = null;
        /// <summary>
        /// Cached proxy for the project service; cleared with the session so it is fetched again
        /// from the next session.
        /// </summary>
        private INativeProjectService lastCallProjectService = null;
        private IUserService lastCallUserService = null;
        private ITimeService lastCallTimeService = null;
        private ISessionProvider lastCallSessionProvider = null;    
        
        /// <summary>
        /// Session shared by all project-service calls until the server changes, a save fails or
        /// CloseSession is called.
        /// </summary>
        private ISession currentUserSession = null;
        private Exception lastException = null;
        /// <summary>
        /// Static and set only by the static constructor, so every instance shares the same choice.
        /// </summary>
        private static bool showExceptionDialog = false;

        #endregion

        #region Server 

        /// <summary>
        /// Server entry used for login and connection. It is replaced by ConfigureServer when the
        /// uri points elsewhere, by the login dialog, by the open-project dialog and by
        /// SetBaselineServer.
        /// </summary>
        private BaselineServer _server;

        public string GetBaselineServer()
        {
            // Returns the current server entry as a string that SetBaselineServer can later read
            // back.
            return Serialization.SerializeToString(_server);
        }

        public void SetBaselineServer(string serializedServer)
        {
            // A string that cannot be deserialized leaves the previous server in place and is
            // recorded as the last exception instead of being thrown.
            ConfigureServerFrom(serializedServer);
            logger.Debug("Setting Baseline Server: " + serializedServer);
        }
        
        private bool CheckAndDoLogin(ProjectUri uri)
        {
            return CheckAndDoLogin(uri, false);
        }

        /// <summary>
        /// Makes sure the current server matches the uri, then logs in. The dialog is shown when
        /// forced, or when the server uses its own security and no password is stored. Otherwise it
        /// connects directly with the stored details. Returns whether the connection succeeded.
        /// </summary>
        private bool CheckAndDoLogin(ProjectUri uri, bool enforceShowDialog)
        {
            bool connected = false;

            ConfigureServer(uri);

            if ((_server.AuthenticationType == AuthenticationTypes.BaselineSecurity
                 && string.Empty == _server.Password)
                || enforceShowDialog)
            {
                // se hace un show del dialogo.
                using (Selledor.Baseline.GUI.Forms.Common.Login.ConnectToServerForm dialog = new Selledor.Baseline.GUI.Forms.Common.Login.ConnectToServerForm(Properties.Resources.LoginHeader_Desktop,_server, true))
                {
                    dialog.ShowDialog();
                    // Cancelling the dialog reports failure. The error box appears only for an
                    // implicit login; when DoLogin forces the dialog, a cancel returns false
                    // without a message.
                    if (DialogResult.OK != dialog.DialogResult)
                    {
                        connected = false;
                        if (!enforceShowDialog)
                        {
                            MessageBox.Show(Properties.Resources.msgCannotConnectToServerNoExtraInfo,
                                Properties.Resources.titleBaselineEnterpriseEditionError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        connected = true;
                    }


                    // The dialog's server, including any credentials entered, replaces the current
                    // one whether or not the user confirmed.
                    _server = dialog.Server;
                }

            }
            else
            {
                _server.Connect();
                connected = (_server.ConnectionStatus == ConnectionStatus.Connected);
            }



            return connected;
        }

        /// <summary>
        /// Keeps the current server when it already matches the uri, so credentials entered earlier
        /// are reused; otherwise looks it up in the settings or builds it from the uri.
        /// </summary>
        private void ConfigureServer(ProjectUri uri)
        {
            if (_server == null)
            {
                ConfigureServerFrom(uri);
                return;
            }

            if (!IsServerUri(_server, uri))
            {
                ConfigureServerFrom(uri);
            }

        }

        /// <summary>
        /// A server matches a uri only if protocol, host, port and application all agree. Host is
        /// compared case-insensitively, application exactly. A uri with no protocol never matches.
        /// A protocol name that is not a Protocols member makes Enum.Parse throw.
        /// </summary>
        private bool IsServerUri(BaselineServer server, ProjectUri uri)
        {
            if (uri.Protocol == null)
            {
                return false;
            }
                        
            if (server.Protocol != (Protocols)Enum.Parse(typeof(Protocols), uri.Protocol))
            {
                return false;
            }

            if (server.Host.ToUpperInvariant() != uri.Server.ToUpperInvariant())
            {
                return false;
            }

            // Port 0 in the uri means no port, which matches only a server whose port is the empty
            // string; e.g. uri port 8080 matches server port "8080" but not "".
            if (uri.Port == 0)
            {
                if (server.Port != string.Empty)
                {
                    return false;
                }
            }
            else if (server.Port != uri.Port.ToString())
            {
                return false;
            }

            if (uri.Application == null)
            {
                if (string.Empty != server.Application)
                {
                    return false;
                }
            }
            else if (server.Application != uri.Application)
            {
                return false;
            }
            
            return true;
        }

        private BaselineServer CreateServerFromUri(ProjectUri uri)
        {
            BaselineServer server = new BaselineServer();
            server.Protocol = (Protocols)Enum.Parse(typeof(Protocols), uri.Protocol);
            server.Host = uri.Server;
            // Only ports 1 to 65535 are copied; 0 or an out-of-range value leaves the server's
            // default port untouched.
            if (uri.Port != 0
                && 0 < uri.Port && 65536 > uri.Port)
            {
                server.Port = uri.Port.ToString();
            }
            server.Application = uri.Application;
            DiscoverServerAuthenticationType(server, uri);

            return server;
        }

        /// <summary>
        /// An express-server uri takes precedence over the integrated-security flag; otherwise
        /// integrated security selects Windows authentication and anything else falls back to the
        /// server's own login.
        /// </summary>
        private void DiscoverServerAuthenticationType(BaselineServer server, ProjectUri uri)
        {
            if (uri.IsForExpressServer)
            {
                server.AuthenticationType = AuthenticationTypes.Express;
                return;
            }

            if (uri.IntegratedSecurity)
            {
                server.AuthenticationType = AuthenticationTypes.Integrated;
            }
            else
            {
                server.AuthenticationType = AuthenticationTypes.BaselineSecurity;
            }
        }

        /// <summary>
        /// Returns the first saved server matching the uri, or null if none match.
        /// </summary>
        private BaselineServer FindServerFor(ProjectUri uri, IList<BaselineServer> servers)
        {
            foreach (BaselineServer server in servers)
            {
                if (IsServerUri(server, uri))
                {
                    return server;
                }
            }
            return null;
        }

        /// <summary>
        /// Prefers a server from the saved settings, keeping any stored credentials, and only
        /// builds a fresh entry from the uri when none matches.
        /// </summary>
        private void ConfigureServerFrom(ProjectUri uri)
        {
            BaselineServerSettings settings = new BaselineServerSettings();
            _server = FindServerFor(uri, settings.Servers);
            if (null == _server)
            {
                _server = CreateServerFromUri(uri);
            }
        }

        private void ConfigureServerFrom(string serializedServer)
        {
            try
            {
                _server = Serialization.DeserializeFromString<BaselineServer>(serializedServer);
            }
            catch (Exception e)
            {

                SetLastException(e);
            }
        }
    
        #endregion

        #region Contact

        private I ContactService<I>(string serviceName, string uri)
        {
            ProjectUri projectUri = new ProjectUri(uri);

            CheckAndDoLogin(projectUri);

            // Puebo el objeto con la referencia al server.
            SaoFactoryObject factory = new SaoFactoryObject();
            factory.ServiceInterface = typeof(I);
            factory.ServiceUrl = projectUri.GetServiceUrl(serviceName);
            logger.Debug("Connection to server on: " + factory.ServiceUrl);

                 
            factory.AfterPropertiesSet();

            Object unknownClient;
            unknownClient = factory.GetObject();

            return (I)unknownClient;

        }

        /// <summary>
        /// Reuses the proxy only when the exact uri string equals the shared lastCallUri. Another
        /// call that overwrote that key, even for the same server, makes this build a new proxy.
        /// </summary>
        private ISessionProvider ContactSessionProvider(string uri)
        {
            if (!(lastCallUri == uri && lastCallSessionProvider != null))
            {
                lastCallSessionProvider = ContactService<ISessionProvider>("SessionProvider.rem", uri);
                lastCallUri = uri;
            }
            
            return lastCallSessionProvider;
        }

        /// <summary>
        /// Creates a session on first use. When the shared lastCallUri is unset or names another
        /// server, the old session is disposed and a new one is created. The check runs before
        /// CreateSession, which overwrites lastCallUri through ContactSessionProvider.
        /// </summary>
        private ISession GetUserSession(string uri)
        {
            ProjectUri projectUri = new ProjectUri(uri);
            if (currentUserSession == null)
            {
                currentUserSession = CreateSession(uri);
            }
            else if (lastCallUri == null || !projectUri.AreTheSameServer(lastCallUri))
            {
                // server change.
                DisposeCurrentSession();
                // NEW SESSION 
                currentUserSession = CreateSession(uri);
            }
            return currentUserSession;
        }

        /// <summary>
        /// The factory wraps the session provider reached at this uri and returns the session
        /// object that DisposeCurrentSession later forgets.
        /// </summary>
        private ISession CreateSession(string uri)
        {
            DynamicSingletonSessionFactoryObject sessionFactory = new DynamicSingletonSessionFactoryObject();
            sessionFactory.SessionProvider = ContactSessionProvider(uri);

            ISession session = (ISession)sessionFactory.GetObject();

            return session;
        }

        /// <summary>
        /// Ends the current session: pending work is rolled back and closing errors are ignored.
        /// The factory's singleton and the cached project service are dropped, so the next project
        /// call builds everything again.
        /// </summary>
        private void DisposeCurrentSession()
        {
            if (currentUserSession != null)
            {
                try
                {
                    currentUserSession.RollbackAndClose();
                }
                catch
                {
                    /* nothing since it's the end of the session */
                }
                currentUserSession = null;
                DynamicSingletonSessionFactoryObject.ForgetSession();
                lastCallProjectService = null;
            }
        }



        private INativeProjectService ContactProjectService(string uri)
        {

            ProjectUri projectUri = new ProjectUri(uri);
            // Compared by server rather than by full uri, so requests for different projects on
            // one server share the service and its session.
            if (lastCallUri == null || !projectUri.AreTheSameServer(lastCallUri)
                || lastCallProjectService == null)
            {
                // May rebuild the session first if the server changed, which also resets the
                // project-service cache in DisposeCurrentSession before it is refilled here.
                lastCallProjectService = GetUserSession(uri).GetComponent<INativeProjectService>();
                lastCallUri = uri;
            }

            return lastCallProjectService;
        }



        /// <summary>
        /// Cached by exact uri string; any change in the uri, even another project on the same
        /// server, creates a new proxy and repeats the login check.
        /// </summary>
        private IUserService ContactUserService(string uri)
        {
            if (lastCallUserUri != uri || lastCallUserService == null)
            {
                lastCallUserService = ContactService<IUserService>("RemoteUserService.rem", uri);
                lastCallUserUri = uri;
            }

            return lastCallUserService;
        }


        /// <summary>
        /// Cached like the user service, by exact uri and independent of the session.
        /// </summary>
        private ITimeService ContactTimeService(string uri)
        {
            if (lastCallTimeUri != uri || lastCallTimeService == null)
            {
                // The proxy wraps the remote time service. It is cached under its own
                // lastCallTimeUri key.
                lastCallTimeService = new TimeServiceProxy(ContactService<ITimeService>("TimeService.rem", uri));                
                lastCallTimeUri = uri;
            }

            return lastCallTimeService;
        }


        /// <summary>
        /// Builds a locator from the uri's parts, defaulting the protocol to http and the
        /// application to empty. A uri without a port gives the string "0".
        /// </summary>
        private IServerLocator CreateServerLocator(string uri)
        {
            ProjectUri projectUri = new ProjectUri(uri);
            PropertyServerLocator locator = new PropertyServerLocator();
            locator.Host = projectUri.Server;
            locator.Port = projectUri.Port.ToString();
            locator.Protocol = projectUri.Protocol == null ? "http" : projectUri.Protocol;
            locator.Application = projectUri.Application == null ? string.Empty : projectUri.Application;
            return locator;
        }

        private IPingService ContactPingService(string uri)
        {
            return ContactService<IPingService>("RemotePingService.rem", uri);
        }
    
        #endregion

        #region INativeProjectClient Members

        public void DebugMessageBoxShow(string msg)
        {
            
        }

        /// <summary>
        /// Returns the project text, or null on failure with the error available through SomeError.
        /// </summary>
        public string LoadProject(string uri)
        {
            logger.Debug("Loading project: " + uri);

            string project = null;
            try
            {
                INativeProjectService projectService = ContactProjectService(uri);

                project = projectService.LoadProject(uri);
                SetLastException(null);

            }
            catch (Exception e)
            {
                logger.Warn ("The operation thrown an exception.", e);
                SetLastException(e);
            }


            return project;
        }



        /// <summary>
        /// Same as LoadProject for a given revision, but failure returns an empty string rather
        /// than null.
        /// </summary>
        public string LoadProjectRevision(string uri, DateTime revision)
        {
            logger.Debug("Loading project revision: " + uri + " at " + revision);

            string project = null;
            try
            {
                INativeProjectService projectService = ContactProjectService(uri);
                project = projectService.LoadProject(uri, revision);

                SetLastException(null);
            }
            catch (Exception e)
            {
                logger.Warn ("The operation thrown an exception.", e);
                SetLastException(e);
                project = "";
            }

            return project;
        }

        /// <summary>
        /// Returns 1 on success and 0 on failure. A failed save also drops the session, so the next
        /// call starts with a fresh one.
        /// </summary>
        public int SaveProject(string xmlProject, string uri)
        {
            logger.Debug("Saving project: " + uri);
            try
            {
                INativeProjectService projectService = ContactProjectService(uri);
                projectService.SaveProject(xmlProject, uri);
                SetLastException(null);
                return 1;
            }
            catch (Exception e)
            {

                // something happened while saving its better to close the session, and create it again.
                DisposeCurrentSession();

                logger.Warn ("The operation thrown an exception.", e);
                SetLastException(e);
                return 0;
            }
        }

        /// <summary>
        /// Returns 1 when the server accepted the unlock and 0 otherwise, with the error recorded.
        /// </summary>
        public int UnlockProject(string uri)
        {
            logger.Debug("Unlocking project: " + uri);
            try
            {
                INativeProjectService projectService = ContactProjectService(uri);
                projectService.UnlockProject(uri);
                SetLastException(null);
                return 1;
            }
            catch (Exception e)
            {
                logger.Warn ("The operation thrown an exception.", e);
                SetLastException(e);
                return 0;
            }

        }

        /// <summary>
        /// True when the latest recorded call failed. The Exception* accessors read that exception
        /// and need SomeError to be true first, because they dereference it.
        /// </summary>
        public bool SomeError()
        {
            return !(lastException == null);
            
        }

        public string ExceptionName()
        {
            return lastException.GetType().Name;
        }

        public string ExceptionMessage()
        {
            return lastException.Message;
        }

        /// <summary>
        /// Looks up the key in the exception's Data dictionary; an absent key yields an empty
        /// string.
        /// </summary>
        public string ExceptionData(string param)
        {
            

            if (lastException.Data.Contains(param))
            {
                return (string)lastException.Data[param];
            } else {
                return string.Empty;
            }

        }

        public string ExceptionStackTrace()
        {
            return lastException.StackTrace;
        }

        /// <summary>
        /// The project's Guid comes from the uri's project part, so a uri without a valid Guid
        /// fails here and returns an empty array.
        /// </summary>
        public DateTime[] AvailableRevisions(string uri)
        {
            logger.Debug("Getting available revisions for project: " + uri);
            try
            {
                ProjectUri projectUri = new ProjectUri(uri);
                INativeProjectService projectService = ContactProjectService(uri);
                // The error state is cleared before the remote call; a failure in the call then
                // replaces it with the new exception.
                SetLastException(null);
                return projectService.AvailableRevisions(new Guid(projectUri.Project));
            }
            catch (Exception e)
            {
                logger.Warn ("The operation thrown an exception.", e);
                SetLastException (e);
                return new DateTime[0];
            }

        }

        /// <summary>
        /// Returns 1 when the revision is created, 0 on any failure including a bad project Guid.
        /// </summary>
        public int CreateRevision(string uri, DateTime timestamp)
        {
            logger.Debug("Creating revision for project: " + uri +" at "+timestamp);
            try
            {
                ProjectUri projectUri = new ProjectUri(uri);
                INativeProjectService projectService = ContactProjectService(uri);
                SetLastException(null);
                projectService.CreateRevision(new Guid(projectUri.Project), timestamp);
                return 1;
            }
            catch (Exception e)
            {
                logger.Warn ("The operation thrown an exception.", e);
                SetLastException(e);
                return 0;
            }
        }

        public int RemoveRevision(string uri, DateTime timestamp)
        {
            logger.Debug("Removing revision for project: " + uri + " at " + timestamp);
            try
            {
                ProjectUri projectUri = new ProjectUri(uri);
                INativeProjectService projectService = ContactProjectService(uri);
                SetLastException(null);
				projectService.RemoveRevision(new Guid(projectUri.Project), timestamp);
                return 1;
            }
            catch (Exception e)
            {
                logger.Warn ("The operation thrown an exception.", e);
                SetLastException(e);
                return 0;
            }
        }



        /// <summary>
        /// Returns the dialog's selection, or an empty string when contacting the user service or
        /// the dialog fails.
        /// </summary>
        public string ShowSingleUserSelectionDialog(string uri)
        {
            logger.Debug("Showing user selection dialog for project: " + uri);
            try
            {
                userSelectionManager.UserService = ContactUserService(uri);
                INativeUserSelectionManager selectionManager = userSelectionManager;
                SetLastException(null);
                return selectionManager.ShowSingleUserSelectionDialog();
            }
            catch (Exception e)
            {
                logger.Warn ("The operation thrown an exception.", e);
                SetLastException(e);
                return string.Empty;
            }

        }

        public string[] GetUserMappingList(string uri)
        {
            logger.Debug("Getting user map list for project: " + uri);
            try
            {
                userSelectionManager.UserService = ContactUserService(uri);
                INativeUserSelectionManager selectionManager = userSelectionManager;
                SetLastException(null);
                return selectionManager.GetUserMappingList();
            }
            catch (Exception e)
            {
                logger.Warn ("The operation thrown an exception.", e);
                SetLastException(e);
                return new string[0];
            }

        }

        /// <summary>
        /// Adopts the dialog's server, so later calls for the chosen uri match it in
        /// ConfigureServer and keep its credentials. Returns an empty string when no project was
        /// chosen.
        /// </summary>
        public string ShowOpenRemoteProjectDialog()
        {
            logger.Debug("Showing Open remote project dialog ");
            using (OpenRemoteProjectForm dlg = new OpenRemoteProjectForm())
            {
                dlg.ShowDialog();
                _server = dlg.Server;
                return (dlg.CurrentUri != null) ? dlg.CurrentUri.ToString() : string.Empty;
            }
        }

        public DateTime GetProjectCreationDate(string uri)
        {
            logger.Debug("Getting project creation day for: " + uri);
            try
            {
                ProjectUri projectUri = new ProjectUri(uri);
                INativeProjectService projectService = ContactProjectService(uri);
                SetLastException(null);
                // Reading Value throws when the server has no creation date, which is reported
                // like any other failure as DateTime.MinValue.
                return projectService.GetProjectStatus(new Guid(projectUri.Project)).CreationDate.Value;
            }

            catch (Exception e)
            {
                logger.Warn ("The operation thrown an exception.", e);
                SetLastException(e);
                return DateTime.MinValue;
            }

        }

        /// <summary>
        /// Uses the time-service proxy rather than the session, so it works without opening a
        /// project session.
        /// </summary>
        public DateTime GetServerTime(string uri)
        {
            logger.Debug("Getting server time for: " + uri);
            try
            {
                ProjectUri projectUri = new ProjectUri(uri);
                ITimeService timeService = ContactTimeService(uri);
                SetLastException(null);
                return timeService.GetServerTime();
            }

            catch (Exception e)
            {
                logger.Warn ("The operation thrown an exception.", e);
                SetLastException(e);
                return DateTime.MinValue;
            }

        }

        /// <summary>
        /// Returns the project's start date. A project not started yet throws inside the try, so
        /// the caller sees DateTime.MinValue and an error through SomeError.
        /// </summary>
        public DateTime GetProjectExecutionDate(string uri)
        {
            logger.Debug("Getting project execution date for: " + uri);
            try
            {
                ProjectUri projectUri = new ProjectUri(uri);
                INativeProjectService projectService = ContactProjectService(uri);
                SetLastException(null);

                IReadOnlyStatus status = projectService.GetProjectStatus(new Guid(projectUri.Project));
                if (status.StartDate.HasValue)
                {
                    return status.StartDate.Value;
                }
                else
                {
                    throw new BaselineException("The project has not been started yet.");
                }


            }

            catch (Exception e)
            {
                logger.Warn("The operation thrown an exception.", e);
                SetLastException(e);
                return DateTime.MinValue;
            }


        }

        /// <summary>
        /// Always shows the login dialog. A BaselineException counts as cancel or refusal and
        /// clears the error state, so only other failures appear through SomeError.
        /// </summary>
        public bool DoLogin(string uri)
        {
            logger.Debug("Loging-In on server: " + uri);
            bool connectedToServer = false;
            try
            {

                ProjectUri projectUri = new ProjectUri(uri);
                connectedToServer = CheckAndDoLogin(projectUri, true);
            }
            catch (BaselineException)
            {
                // User cancelled the operation or is not authorized to connect.
                SetLastException(null);
                return false;
            }
            catch (Exception e)
            {
                logger.Warn("The operation thrown an exception.", e);
                SetLastException(e);
                return false;
            }

            SetLastException(null);
            return connectedToServer;
        }

         /// <summary>
         /// Passes the revisions string through to the server unparsed; returns 1 on success and 0
         /// on failure.
         /// </summary>
         public int CreateRevisions(string uri, string revisions)
        {
            logger.Debug("Creating a list of revisions for project: " + uri);
            try
            {
                ProjectUri projectUri = new ProjectUri(uri);
                INativeProjectService projectService = ContactProjectService(uri);
                SetLastException(null);
                projectService.CreateRevisions(new Guid(projectUri.Project), revisions);
                return 1;
            }
            catch (Exception e)
            {
                logger.Warn ("The operation thrown an exception.", e);
                SetLastException(e);
                return 0;
            }

        }

        /// <summary>
        /// Both bounds go to the server as given; how they are treated is left to the server.
        /// Returns 1 or 0.
        /// </summary>
        public int RemoveRevisionsBetween(string uri, DateTime leftBound, DateTime rightBound)
        {
            logger.Debug("Removing revisions for project: " + uri + " between " + leftBound + " and " + rightBound);
            try
            {
                ProjectUri projectUri = new ProjectUri(uri);
                INativeProjectService projectService = ContactProjectService(uri);
                SetLastException(null);
                projectService.RemoveRevisionsBetween(new Guid(projectUri.Project), leftBound, rightBound);
                return 1;
            }
            catch (Exception e)
            {
                logger.Warn ("The operation thrown an exception.", e);
                SetLastException(e);
                return 0;
            }

        }

        public void ShowAboutDialog()
        {

            using (Selledor.Baseline.GUI.Forms.Common.AboutBox dialog = new Selledor.Baseline.GUI.Forms.Common.AboutBox())
            {
                dialog.ShowDialog();

            }
        }


        #endregion

        #region INativeProjectClient Members

        /// <summary>
        /// Lets callers end the session explicitly; the next project call opens a new one.
        /// </summary>
        public void CloseSession()
        {
            DisposeCurrentSession();
        }

        #endregion

        #region INativeProjectClient Members


        public void SetLanguage(int lang)
        {
            LanguageManager.SetLanguage(lang);
        }

        #endregion

        #region Debug

        /// <summary>
        /// Writes content to a text file named after type in a fixed temp folder, replacing any
        /// earlier file of that name.
        /// </summary>
        private static void Log(string type, string content)
        {

            string file =  string.Format("c:\\temp\\{0}.txt", type);
            StreamWriter log = new StreamWriter(file);
            log.Write(content);
            log.Close();

        }
        #endregion
    }
}

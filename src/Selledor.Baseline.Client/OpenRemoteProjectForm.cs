/*
 * Lets the user pick a project on a remote Baseline server. The server combo box lists the saved
 * servers' URLs. The List button resolves the typed text to a saved or new server through
 * ChosenServer, opens a remote session provider through Spring's SaoFactoryObject and reads the
 * portfolio's project list into the list view. It always rolls the session back and closes it, and
 * saves the server once it has answered. Accept builds the project URI from that server and the
 * selected project's id. Open stays disabled until a row is selected, so Accept only runs after a
 * successful listing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Selledor.Baseline.Portfolio;
using Selledor.Baseline.Server.Common;
using Selledor.Baseline.Server.Common.Session;
using SelleDor.Utils.Remoting;
using Spring.Remoting;

namespace Selledor.Baseline.Client
{
    /// <summary>
    /// Picks a project on a Baseline server: the user chooses a saved server or types its address
    /// (protocol://host[:port][/application]), lists the server's projects and picks one.
    /// CurrentUri is then the project's URI, null when nothing was picked. A server that answers
    /// is added to the saved server list.
    /// </summary>
    public class OpenRemoteProjectForm : Form
    {
        private readonly BaselineServerSettings settings = new BaselineServerSettings();
        private readonly ComboBox servers = new ComboBox();
        private readonly ListView projects = new ListView();
        private readonly Button ok = new Button();
        /// <summary>
        /// Set at the start of every listing, even one that then fails, and used by Accept; text
        /// typed after listing does not change it.
        /// </summary>
        private BaselineServer server;
        private ProjectUri currentUri;

        public OpenRemoteProjectForm()
        {
            Text = "Open remote project";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(420, 320);

            Label label = new Label();
            label.Text = "Server";
            label.SetBounds(12, 15, 50, 20);
            Controls.Add(label);

            foreach (BaselineServer saved in settings.Servers)
                servers.Items.Add(saved.Url);
            if (servers.Items.Count > 0)
                servers.SelectedIndex = 0;
            servers.SetBounds(66, 12, 250, 22);
            Controls.Add(servers);

            Button list = new Button();
            list.Text = "List";
            list.SetBounds(322, 11, 86, 24);
            list.Click += delegate { ListProjects(); };
            Controls.Add(list);

            ImageList images = new ImageList();
            images.Images.Add(GraphicResources.Project);
            projects.SmallImageList = images;
            projects.View = View.Details;
            projects.FullRowSelect = true;
            projects.MultiSelect = false;
            projects.HideSelection = false;
            projects.Columns.Add("Project", 230);
            projects.Columns.Add("Id", 160);
            projects.SetBounds(12, 44, 396, 232);
            projects.SelectedIndexChanged += delegate { ok.Enabled = projects.SelectedItems.Count > 0; };
            projects.DoubleClick += delegate { if (projects.SelectedItems.Count > 0) Accept(); };
            Controls.Add(projects);

            ok.Text = "Open";
            ok.Enabled = false;
            ok.SetBounds(252, 286, 75, 24);
            ok.Click += delegate { Accept(); };
            Controls.Add(ok);
            AcceptButton = ok;

            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(333, 286, 75, 24);
            Controls.Add(cancel);
            CancelButton = cancel;
        }

        /// <summary>
        /// The server last chosen, null before any.
        /// </summary>
        public BaselineServer Server
        {
            get { return server; }
        }

        public ProjectUri CurrentUri
        {
            get { return currentUri; }
        }

        /// <summary>
        /// The saved server with the address typed, or a new one made from it.
        /// </summary>
        private BaselineServer ChosenServer()
        {
            // Matching ignores case and surrounding spaces, so a saved entry, with its saved
            // sign-in settings, is used instead of building a new one.
            foreach (BaselineServer saved in settings.Servers)
            {
                if (string.Equals(saved.Url, servers.Text.Trim(), StringComparison.OrdinalIgnoreCase))
                    return saved;
            }
            // Text that is not an absolute URI throws UriFormatException here. Uri.Scheme is
            // lower-case and this Enum.Parse overload is case-sensitive, so the scheme must match
            // a Protocols name exactly. ListProjects catches both errors.
            Uri address = new Uri(servers.Text.Trim());
            BaselineServer typed = new BaselineServer();
            typed.Protocol = (Protocols)Enum.Parse(typeof(Protocols), address.Scheme);
            typed.Host = address.Host;
            typed.Port = address.IsDefaultPort || address.Port < 0 ? string.Empty : address.Port.ToString();
            typed.Application = address.AbsolutePath.Trim('/');
            return typed;
        }

        /// <summary>
        /// Lists the projects of the server through a session of its own, closed afterwards.
        /// </summary>
        private void ListProjects()
        {
            // Cleared first, so a failed listing leaves an empty list and a disabled Open button.
            projects.Items.Clear();
            ok.Enabled = false;
            try
            {
                server = ChosenServer();
                SaoFactoryObject factory = new SaoFactoryObject();
                factory.ServiceInterface = typeof(ISessionProvider);
                factory.ServiceUrl = server.Url + "/" + ServiceIndex.SESSION_PROVIDER;
                // The factory is set up through properties and must be initialised before
                // GetObject returns the proxy.
                factory.AfterPropertiesSet();
                ISession session = ((ISessionProvider)factory.GetObject()).GetSession();
                try
                {
                    PortfolioSchema list = session.GetComponent<IPortfolioService>().GetProjectList();
                    foreach (ProjectLink project in list.Root.Projects)
                    {
                        ListViewItem item = new ListViewItem(project.Name, 0);
                        item.SubItems.Add(project.Id.ToString());
                        // The id in Tag is what Accept appends to the server URL.
                        item.Tag = project.Id;
                        projects.Items.Add(item);
                    }
                }
                finally
                {
                    // Rolled back and closed whether or not the listing throws; the session is
                    // only read from.
                    session.RollbackAndClose();
                }
                // Reached only after a successful listing. A saved server returned by ChosenServer
                // is already in the list and is not added twice.
                if (!settings.Servers.Contains(server))
                {
                    settings.Servers.Add(server);
                    settings.Save();
                    servers.Items.Add(server.Url);
                }
            }
            catch (Exception e)
            {
                // Any failure, from a malformed address to an unreachable server, is reported
                // here, and the form stays open.
                MessageBox.Show(this, e.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void Accept()
        {
            string uri = server.Url + "/" + projects.SelectedItems[0].Tag;
            if (server.AuthenticationType == AuthenticationTypes.Integrated)
                uri += "?IntegratedSecurity=true";
            else if (server.AuthenticationType == AuthenticationTypes.Express)
                uri += "?Express=true";
            currentUri = new ProjectUri(uri);
            DialogResult = DialogResult.OK;
        }
    }
}

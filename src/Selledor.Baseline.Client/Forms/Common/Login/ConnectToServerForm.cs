/*
 * Edits a BaselineServer's connection settings in a dialog. The constructor copies the server's
 * values into the controls; the two combo boxes list the names of Protocols and
 * AuthenticationTypes and select the current value by name. Reading Server writes every control
 * back into the same instance the caller passed and returns it. The connect flag decides whether
 * the Connect button also connects, keeping the dialog open until the server reports Connected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelleDor.Utils.Remoting;

namespace Selledor.Baseline.GUI.Forms.Common.Login
{
    /// <summary>
    /// The login to a Baseline server: its address, the way to sign in, the user and the
    /// password. OK keeps what was entered in Server and, when asked to connect, closes only once
    /// the server answers.
    /// </summary>
    public class ConnectToServerForm : Form
    {
        private readonly BaselineServer server;
        private readonly bool connect;
        private readonly ComboBox protocol = new ComboBox();
        private readonly TextBox host = new TextBox();
        private readonly TextBox port = new TextBox();
        private readonly TextBox application = new TextBox();
        private readonly ComboBox authentication = new ComboBox();
        private readonly TextBox userName = new TextBox();
        private readonly TextBox password = new TextBox();

        public ConnectToServerForm(string header, BaselineServer server, bool connect)
        {
            this.server = server;
            this.connect = connect;
            Text = header;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(340, 262);

            protocol.DropDownStyle = ComboBoxStyle.DropDownList;
            protocol.Items.AddRange(Enum.GetNames(typeof(Protocols)));
            // A value with no enum name becomes a number through ToString, matches no item and
            // leaves the box unselected; reading Server then fails in Enum.Parse on the null item.
            protocol.SelectedItem = server.Protocol.ToString();
            authentication.DropDownStyle = ComboBoxStyle.DropDownList;
            authentication.Items.AddRange(Enum.GetNames(typeof(AuthenticationTypes)));
            authentication.SelectedItem = server.AuthenticationType.ToString();
            host.Text = server.Host;
            port.Text = server.Port;
            application.Text = server.Application;
            userName.Text = server.UserName;
            password.UseSystemPasswordChar = true;
            password.Text = server.Password;

            // Seven rows 30 pixels apart, with each label 3 pixels lower to line up with its
            // control. After the loop top is 12 + 7 × 30 = 222, which puts the buttons at 230,
            // inside the 262-pixel client height.
            int top = 12;
            foreach (var field in new Tuple<string, Control>[] {
                Tuple.Create("Protocol", (Control)protocol), Tuple.Create("Server", (Control)host),
                Tuple.Create("Port", (Control)port), Tuple.Create("Application", (Control)application),
                Tuple.Create("Sign in with", (Control)authentication), Tuple.Create("User", (Control)userName),
                Tuple.Create("Password", (Control)password) })
            {
                Label label = new Label();
                label.Text = field.Item1;
                label.SetBounds(12, top + 3, 100, 20);
                Controls.Add(label);
                field.Item2.SetBounds(116, top, 212, 22);
                Controls.Add(field.Item2);
                top += 30;
            }

            Button ok = new Button();
            ok.Text = "Connect";
            // This button has no DialogResult, so clicking it does not close the form by itself;
            // ok_Click decides.
            ok.SetBounds(172, top + 8, 75, 24);
            ok.Click += ok_Click;
            Controls.Add(ok);
            AcceptButton = ok;

            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(253, top + 8, 75, 24);
            Controls.Add(cancel);
            CancelButton = cancel;
        }

        /// <summary>
        /// The server as the user left it, whether the dialog was accepted or cancelled.
        /// </summary>
        public BaselineServer Server
        {
            // Every read changes the caller's object, not only pressing the button.
            get
            {
                server.Protocol = (Protocols)Enum.Parse(typeof(Protocols), (string)protocol.SelectedItem);
                server.Host = host.Text;
                server.Port = port.Text;
                server.Application = application.Text;
                server.AuthenticationType = (AuthenticationTypes)Enum.Parse(typeof(AuthenticationTypes), (string)authentication.SelectedItem);
                server.UserName = userName.Text;
                server.Password = password.Text;
                return server;
            }
        }

        private void ok_Click(object sender, EventArgs e)
        {
            if (connect)
            {
                // Going through Server first copies the edited fields into the object, so the
                // connection uses what is on screen rather than the values the dialog opened with.
                Server.Connect();
                if (server.ConnectionStatus != ConnectionStatus.Connected)
                {
                    MessageBox.Show(this, "The server " + server.Url + " does not answer.", Text,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // The dialog stays open so the address or credentials can be corrected.
                    return;
                }
            }
            DialogResult = DialogResult.OK;
        }
    }
}

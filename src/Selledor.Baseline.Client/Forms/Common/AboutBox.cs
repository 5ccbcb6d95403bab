/*
 * A fixed-size About dialog built entirely in code, with a two-line label and an OK button.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Forms.Common
{
    /// <summary>
    /// The product's name and the version of the library the caller runs.
    /// </summary>
    public class AboutBox : Form
    {
        public AboutBox()
        {
            Text = "About Selledor Baseline";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(300, 110);

            Label label = new Label();
            // GetExecutingAssembly returns the assembly containing this form, so the version shown
            // is that assembly's, not necessarily the running program's.
            label.Text = "Selledor Baseline" + Environment.NewLine + "Version "
                + Assembly.GetExecutingAssembly().GetName().Version;
            label.SetBounds(12, 12, 276, 48);
            Controls.Add(label);

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(213, 74, 75, 24);
            Controls.Add(ok);
            // OK is both the accept and the cancel button, so Enter and Escape both close the
            // dialog with OK.
            AcceptButton = ok;
            CancelButton = ok;
        }
    }
}

/*
 * Builds a fixed-size modal message box at run time. The message wraps at 360 pixels, and the
 * position of the OK button and the form's height follow the label's wrapped height.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Common.InformationDialog
{
    /// <summary>
    /// A modal message with a single OK button.
    /// </summary>
    public class InformationDialog : Form
    {
        private InformationDialog(string message, string title)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            Label label = new Label();
            label.Text = message;
            label.Location = new Point(12, 12);
            label.MaximumSize = new Size(360, 0);
            label.AutoSize = true;
            Controls.Add(label);

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            int top = 12 + label.PreferredSize.Height + 12;
            // At x 297 the 75-pixel button ends at 372, leaving the same 12-pixel margin as the
            // label on the 384-pixel form.
            ok.SetBounds(297, top, 75, 24);
            Controls.Add(ok);
            AcceptButton = ok;
            // OK is both the accept and the cancel button, so Enter and Esc both close the dialog.
            CancelButton = ok;
            ClientSize = new Size(384, top + 36);
        }

        public static void ShowInformationDialog(string message, string title)
        {
            using (InformationDialog dialog = new InformationDialog(message, title))
            {
                dialog.ShowDialog();
            }
        }
    }
}

/*
 * Shows an exception in a resizable modal window titled with the exception type's short name. Show
 * builds the form, waits until it closes and disposes it. The label joins the caller's message and
 * the exception's message. The details box holds ToString, which adds the type, the stack trace
 * and any inner exceptions. Anchors let the details box grow with the window, while the label
 * stretches and OK stays at the bottom right.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Forms.Common.ExceptionDialog
{
    /// <summary>
    /// A modal box telling the user what went wrong: the caller's message, the exception's message
    /// and, in a box below, the exception's full text.
    /// </summary>
    public class ExceptionDialog : Form
    {
        private ExceptionDialog(Exception exception, string message)
        {
            Text = exception.GetType().Name;
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(480, 300);

            Label label = new Label();
            // A null message concatenates as an empty string, leaving only a line break before the
            // exception's message.
            label.Text = message + Environment.NewLine + exception.Message;
            label.SetBounds(12, 12, 456, 48);
            label.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(label);

            TextBox details = new TextBox();
            details.Multiline = true;
            details.ReadOnly = true;
            details.ScrollBars = ScrollBars.Both;
            details.WordWrap = false;
            // With word wrap off, each stack frame stays on one line and the scroll bars reach the
            // rest.
            details.Text = exception.ToString();
            details.SetBounds(12, 64, 456, 188);
            details.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(details);

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(393, 264, 75, 24);
            ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = ok;
        }

        public static void Show(Exception exception, string message)
        {
            using (ExceptionDialog dialog = new ExceptionDialog(exception, message))
            {
                dialog.ShowDialog();
            }
        }
    }
}

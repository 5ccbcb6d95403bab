/*
 * Builds a fixed-size modal form at run time, with the question text on top and one left-aligned
 * button per choice below it, and returns the zero-based index of the clicked button. Each choice
 * button stores its index in Tag. The click handler copies that index into _choice and closes the
 * dialog with OK, and the static helper then reads _choice before disposing the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Common
{
    /// <summary>
    /// A modal question with one button per choice, stacked under the text; it returns the index
    /// of the choice the user clicked.
    /// </summary>
    public class ChooseDialog : Form
    {
        /// <summary>
        /// Holds the answer. It starts at -1 when cancelling is allowed and at defaultIndex
        /// otherwise, so closing the window without a click returns that start value.
        /// </summary>
        private int _choice;

        private ChooseDialog(string caption, string text, bool allowCancel, int defaultIndex, string[] choices)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            _choice = allowCancel ? -1 : defaultIndex;

            Label label = new Label();
            label.Text = text;
            label.Location = new Point(12, 12);
            label.MaximumSize = new Size(420, 0);
            label.AutoSize = true;
            Controls.Add(label);

            // Rows are placed below the label's wrapped height. With a 15-pixel label the first
            // button sits at 39, then every 32 pixels (28 high plus a 4-pixel gap). With three
            // choices the Cancel button sits at 139 and the client height is 179.
            int top = 12 + label.PreferredSize.Height + 12;
            for (int i = 0; i < choices.Length; i++)
            {
                Button button = new Button();
                button.Text = choices[i];
                button.TextAlign = ContentAlignment.MiddleLeft;
                button.SetBounds(12, top, 420, 28);
                button.Tag = i;
                button.Click += button_Click;
                Controls.Add(button);
                // Enter presses the default choice; an index outside the choices leaves the form
                // without an accept button.
                if (i == defaultIndex)
                    AcceptButton = button;
                top += 32;
            }
            if (allowCancel)
            {
                Button cancel = new Button();
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                cancel.SetBounds(357, top + 4, 75, 24);
                Controls.Add(cancel);
                CancelButton = cancel;
                top += 32;
            }
            ClientSize = new Size(444, top + 12);
        }

        private void button_Click(object sender, EventArgs e)
        {
            _choice = (int)((Button)sender).Tag;
            DialogResult = DialogResult.OK;
        }

        public static int ShowChooseDialog(string caption, string text, string[] choices)
        {
            return ShowChooseDialog(caption, text, true, 0, choices);
        }

        /// <summary>
        /// With allowCancel a Cancel button is added and cancelling returns -1; without it, closing
        /// the window returns the default choice.
        /// </summary>
        public static int ShowChooseDialog(string caption, string text, bool allowCancel, int defaultIndex, string[] choices)
        {
            using (ChooseDialog dialog = new ChooseDialog(caption, text, allowCancel, defaultIndex, choices))
            {
                dialog.ShowDialog();
                return dialog._choice;
            }
        }
    }
}

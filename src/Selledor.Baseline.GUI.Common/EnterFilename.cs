/*
 * Lays out a path box, a browse button, OK and Cancel in one row of an EntryOverlay panel. OK and
 * Enter in the path box both go through Accept. Accept trims the typed path, rejects an empty
 * result, hides the panel and only then raises FilenameEntered with the trimmed path.
 */
using System;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Common
{
    /// <summary>
    /// Asks for the name of a file to write, typed or chosen with a save dialog; OK raises
    /// FilenameEntered with the path and hides the panel. An empty name is not accepted.
    /// </summary>
    public class EnterFilename : EntryOverlay
    {
        public delegate void FilenameEnteredEventHandler(string path);

        public event FilenameEnteredEventHandler FilenameEntered;

        private readonly TextBox _path = new TextBox();
        private readonly Button _browse = new Button();
        private readonly Button _ok = new Button();
        private readonly Button _cancel = new Button();

        public EnterFilename()
        {
            _path.Width = 220;
            _browse.Text = "...";
            _browse.Width = 30;
            _browse.Click += browse_Click;
            _ok.Text = "OK";
            _ok.Click += delegate { Accept(); };
            _cancel.Text = "Cancel";
            _cancel.Click += delegate { Cancel(); };
            _path.KeyDown += delegate(object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) Accept(); };
            Controls.Add(_path);
            Controls.Add(_browse);
            Controls.Add(_ok);
            Controls.Add(_cancel);
        }

        public string Filename
        {
            get { return _path.Text; }
            set { _path.Text = value; }
        }

        private void browse_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                // The save dialog opens on the current text, and its choice replaces the text only
                // when the user confirms.
                dialog.FileName = _path.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    _path.Text = dialog.FileName;
            }
        }

        private void Accept()
        {
            // A path of only spaces trims to nothing and is ignored, which leaves the panel open.
            if (_path.Text.Trim().Length == 0)
                return;
            HideControl();
            if (FilenameEntered != null)
                FilenameEntered(_path.Text.Trim());
        }

        protected override void OnShown()
        {
            // Focus goes to the path box each time the panel is shown, so the user can type
            // straight away.
            _path.Focus();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            LayoutRow(_path, _browse, _ok, _cancel);
        }
    }
}

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Selledor.Baseline.GUI.Common.Properties;

namespace Selledor.Baseline.GUI.Common
{
    /// <summary>
    /// Printing for a chart: Print draws the chart (IPrintable.PrintControl) on a white bitmap of
    /// the control's size and returns it as PNG bytes. Print and Help entries are added to the
    /// chart's menu; they raise OnPrint and OnHelp, and the host decides what to do.
    /// </summary>
    public class PrintComponent : Component
    {
        public delegate void OnHelpEventHandler();
        public delegate void OnPrintEventHandler();

        public event OnHelpEventHandler OnHelp;
        public event OnPrintEventHandler OnPrint;

        private IPrintable _control;
        private ContextMenuStrip _menu;
        private readonly ToolStripSeparator _separator = new ToolStripSeparator();
        private readonly ToolStripMenuItem _printMenuItem = new ToolStripMenuItem();
        private readonly ToolStripMenuItem _helpMenuItem = new ToolStripMenuItem();

        public PrintComponent()
        {
            _printMenuItem.Click += delegate { if (OnPrint != null) OnPrint(); };
            _helpMenuItem.Click += delegate { if (OnHelp != null) OnHelp(); };
            UpdateStrings();
        }

        public IPrintable Control
        {
            get { return _control; }
            set { _control = value; }
        }

        public ContextMenuStrip Menu
        {
            get { return _menu; }
            set
            {
                if (_menu != null)
                {
                    _menu.Items.Remove(_separator);
                    _menu.Items.Remove(_printMenuItem);
                    _menu.Items.Remove(_helpMenuItem);
                }
                _menu = value;
                if (_menu != null)
                {
                    _menu.Items.Add(_separator);
                    _menu.Items.Add(_printMenuItem);
                    _menu.Items.Add(_helpMenuItem);
                }
            }
        }

        /// <summary>
        /// The chart as a PNG image; empty when there is no chart or it has no size.
        /// </summary>
        public byte[] Print()
        {
            Control control = _control as Control;
            if (control == null || control.Width <= 0 || control.Height <= 0)
                return new byte[0];
            using (Bitmap bitmap = new Bitmap(control.Width, control.Height))
            using (MemoryStream stream = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    _control.PrintControl(g);
                }
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Refreshes the menu texts; the chart has already set the language (LanguageManager)
        /// before it calls this, as it does for its indicators.
        /// </summary>
        public void SetLanguage(LanguageManager.Languages lang)
        {
            UpdateStrings();
        }

        private void UpdateStrings()
        {
            _printMenuItem.Text = Resources.mnuPrint;
            _helpMenuItem.Text = Resources.mnuHelp;
        }
    }
}

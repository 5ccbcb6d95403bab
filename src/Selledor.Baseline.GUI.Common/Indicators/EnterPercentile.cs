/*
 * Lays out a number box limited to 1 through 99, starting at 50, with an accepting button and
 * Cancel in one row of an EntryOverlay panel. The button and Enter in the number box both call
 * Accept, which hides the panel before raising PercentileEntered with the current value.
 */
using System;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Common.Indicators
{
    /// <summary>
    /// Asks for a percentile from 1 to 99 for a new or moved indicator; the button raises
    /// PercentileEntered with the number and hides the panel.
    /// </summary>
    public class EnterPercentile : EntryOverlay
    {
        public delegate void PercentileEnteredEventHandler(int value);

        public event PercentileEnteredEventHandler PercentileEntered;

        private readonly NumericUpDown _percentile = new NumericUpDown();
        private readonly Button _button = new Button();
        private readonly Button _cancel = new Button();

        public EnterPercentile()
        {
            _percentile.Minimum = 1;
            _percentile.Maximum = 99;
            _percentile.Value = 50;
            _percentile.Width = 60;
            _button.Text = "OK";
            _button.Click += delegate { Accept(); };
            _cancel.Text = "Cancel";
            _cancel.Click += delegate { Cancel(); };
            _percentile.KeyDown += delegate(object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) Accept(); };
            Controls.Add(_percentile);
            Controls.Add(_button);
            Controls.Add(_cancel);
        }

        /// <summary>
        /// Text of the accepting button, such as "&amp;Add" or "Move".
        /// </summary>
        public string ButtonText
        {
            get { return _button.Text; }
            set { _button.Text = value; }
        }

        public int Value
        {
            get { return (int)_percentile.Value; }
            // Out-of-range values are clamped rather than rejected, because NumericUpDown throws
            // for a value outside its limits: 150 becomes 99 and 0 becomes 1.
            set { _percentile.Value = Math.Max(1, Math.Min(99, value)); }
        }

        private void Accept()
        {
            HideControl();
            if (PercentileEntered != null)
                PercentileEntered(Value);
        }

        protected override void OnShown()
        {
            // Selecting the whole text means the first keystroke replaces the old number instead
            // of adding to it.
            _percentile.Select(0, _percentile.Text.Length);
            _percentile.Focus();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            LayoutRow(_percentile, _button, _cancel);
        }
    }
}

using System;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Common
{
    /// <summary>
    /// A tool strip slider that picks a number of decimals, from 0 to MaxValue.
    /// </summary>
    public class ToolStripPrecisionPicker : ToolStripControlHost
    {
        public event EventHandler ValueChanged;

        public ToolStripPrecisionPicker()
            : base(new TrackBar())
        {
            TrackBar.Minimum = 0;
            TrackBar.Maximum = 0;
            TrackBar.TickStyle = TickStyle.BottomRight;
            TrackBar.ValueChanged += delegate
            {
                if (ValueChanged != null)
                    ValueChanged(this, EventArgs.Empty);
            };
        }

        private TrackBar TrackBar
        {
            get { return (TrackBar)Control; }
        }

        /// <summary>
        /// The largest number of decimals offered; a Value above it is brought down to it.
        /// </summary>
        public int MaxValue
        {
            get { return TrackBar.Maximum; }
            set
            {
                int max = Math.Max(0, value);
                if (TrackBar.Value > max)
                    TrackBar.Value = max;
                TrackBar.Maximum = max;
            }
        }

        public int Value
        {
            get { return TrackBar.Value; }
            set { TrackBar.Value = Math.Max(0, Math.Min(TrackBar.Maximum, value)); }
        }
    }
}

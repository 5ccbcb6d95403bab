using System.Drawing;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Common.Animation
{
    /// <summary>
    /// Fades toward black by laying a translucent black layer over the whole view on each cycle.
    /// </summary>
    public class BlackFader : AnimationFader
    {
        private int _alpha = 40;

        public BlackFader(Control control)
            : base(control)
        {
        }

        /// <summary>
        /// Opacity of the layer laid on each cycle, 0 to 255; higher values fade faster.
        /// </summary>
        public int Alpha
        {
            get { return _alpha; }
            set { _alpha = value; }
        }

        public override void Fade(Graphics g)
        {
            if (Control == null)
                return;
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(_alpha, Color.Black)))
            {
                g.FillRectangle(brush, Control.ClientRectangle);
            }
        }
    }
}

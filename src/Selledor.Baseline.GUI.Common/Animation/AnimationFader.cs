using System.Drawing;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Common.Animation
{
    /// <summary>
    /// Dims the previous frame of an AnimatedView before the next one is drawn, so moving drawings
    /// leave a fading trail.
    /// </summary>
    public abstract class AnimationFader
    {
        private Control _control;

        protected AnimationFader(Control control)
        {
            _control = control;
        }

        /// <summary>
        /// The view whose client area is faded; null stops the fading.
        /// </summary>
        public Control Control
        {
            get { return _control; }
            set { _control = value; }
        }

        public abstract void Fade(Graphics g);
    }
}

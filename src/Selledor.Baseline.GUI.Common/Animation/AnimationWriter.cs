using System.Drawing;

namespace Selledor.Baseline.GUI.Common.Animation
{
    /// <summary>
    /// Draws one frame of its part of an AnimatedView inside Bounds; the view clears Bounds to the
    /// background before each frame.
    /// </summary>
    public abstract class AnimationWriter
    {
        private Rectangle _bounds;

        public Rectangle Bounds
        {
            get { return _bounds; }
            set { _bounds = value; }
        }

        public abstract void DrawFrame(Graphics g);
    }
}

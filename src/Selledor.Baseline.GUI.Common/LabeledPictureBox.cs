/*
 * Paints an optional image at its own size, centred vertically, followed by one line of caption
 * text that is cut with an ellipsis when space runs out. Setting either property repaints the
 * control.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Common
{
    /// <summary>
    /// A picture with a caption to its right, used as a tool strip item.
    /// </summary>
    public class LabeledPictureBox : UserControl
    {
        private Image _image;
        private string _caption = string.Empty;

        public LabeledPictureBox()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
        }

        public Image Image
        {
            get { return _image; }
            set { _image = value; Invalidate(); }
        }

        public string Caption
        {
            get { return _caption; }
            // A null caption is stored as empty, so painting never receives null.
            set { _caption = value ?? string.Empty; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int x = 2;
            if (_image != null)
            {
                e.Graphics.DrawImage(_image, x, (Height - _image.Height) / 2, _image.Width, _image.Height);
                // The text starts 4 pixels after the image: a 16-pixel image drawn at x 2 puts the
                // caption at x 22, and with no image the caption starts at 2.
                x += _image.Width + 4;
            }
            TextRenderer.DrawText(e.Graphics, _caption, Font, new Rectangle(x, 0, Width - x, Height), ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}

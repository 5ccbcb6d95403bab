namespace SelleDor.Components.WinForms.HierarchicalComponent
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A small overview of a BaseHierarchicalControl. Inactive it shows its inactive image; when
    /// the pointer enters it grows to at most MaxSize pixels, shows the whole diagram with the
    /// visible part framed, and a click or drag asks for the view to scroll there.
    /// </summary>
    public class Minimap : GrowablePanel
    {
        public delegate void MinimapMoveEventHandler(object source, MinimapMoveEventArgs e);

        public event MinimapMoveEventHandler MinimapMove;

        private BaseHierarchicalControl sourceControl;
        private int maxSize = 200;
        private Image image;
        private float fZoom;

        public Minimap()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        [Browsable(true)]
        [Category("Behavior")]
        public BaseHierarchicalControl SourceControl
        {
            get { return sourceControl; }
            set { sourceControl = value; }
        }

        /// <summary>
        /// The largest width or height, in pixels, the active minimap takes.
        /// </summary>
        [Browsable(true)]
        [Category("Layout")]
        public int MaxSize
        {
            get { return maxSize; }
            set { maxSize = value; }
        }

        /// <summary>
        /// The zoom at which the whole diagram fits MaxSize, keeping its proportions.
        /// </summary>
        protected override Size ActivateGrow()
        {
            if (sourceControl == null)
            {
                return Size;
            }
            Size diagram = sourceControl.DiagramSize;
            int width = Math.Max(1, diagram.Width);
            int height = Math.Max(1, diagram.Height);
            float fit = Math.Min((float)maxSize / width, (float)maxSize / height);
            fZoom = sourceControl.Zoom * fit;
            Size size = new Size(Math.Max(1, (int)(width * fit)), Math.Max(1, (int)(height * fit)));
            if (image != null)
            {
                image.Dispose();
            }
            image = sourceControl.MinimapImage(size, fZoom);
            return size;
        }

        protected override void DeactivateShrink()
        {
            if (image != null)
            {
                image.Dispose();
                image = null;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Active && image != null && sourceControl != null)
            {
                e.Graphics.DrawImageUnscaled(image, 0, 0);
                float scale = fZoom / sourceControl.Zoom;
                Rectangle view = new Rectangle(
                    (int)(-sourceControl.AutoScrollPosition.X * scale),
                    (int)(-sourceControl.AutoScrollPosition.Y * scale),
                    (int)(sourceControl.ClientSize.Width * scale),
                    (int)(sourceControl.ClientSize.Height * scale));
                e.Graphics.DrawRectangle(Pens.Red, view);
            }
        }

        /// <summary>
        /// Growing moves the panel before it resizes it; a leave reported while the pointer is
        /// still over the grown minimap is not a leave.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            if (!ClientRectangle.Contains(PointToClient(Cursor.Position)))
            {
                base.OnMouseLeave(e);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            MoveTo(e.Location);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left)
            {
                MoveTo(e.Location);
            }
        }

        /// <summary>
        /// Centres the source control's view on the minimap point.
        /// </summary>
        private void MoveTo(Point pt)
        {
            if (!Active || sourceControl == null || fZoom <= 0)
            {
                return;
            }
            float scale = sourceControl.Zoom / fZoom;
            int x = Math.Max(0, (int)(pt.X * scale) - sourceControl.ClientSize.Width / 2);
            int y = Math.Max(0, (int)(pt.Y * scale) - sourceControl.ClientSize.Height / 2);
            OnMinimapMove(new MinimapMoveEventArgs(x, y));
            Invalidate();
        }

        protected virtual void OnMinimapMove(MinimapMoveEventArgs e)
        {
            if (MinimapMove != null)
            {
                MinimapMove(this, e);
            }
        }
    }
}

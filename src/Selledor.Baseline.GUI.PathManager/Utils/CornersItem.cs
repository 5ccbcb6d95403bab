/*
 * Abstract base for items that add their shape to a GraphicsPath through addToPath; Visible starts
 * true and is only stored here.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.PathManager.Utils
{
    internal abstract class CornersItem
    {
        bool visible;

        public CornersItem()
        {
            visible = true;
        }

        public abstract void addToPath(System.Drawing.Drawing2D.GraphicsPath path);

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }


    }
}

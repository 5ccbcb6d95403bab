using System;
using System.Drawing;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;

namespace Selledor.Baseline.GUI.Common.AdvTree
{
    /// <summary>
    /// Shows an enum value as an icon: the value's number is the index into ImageList, so the
    /// list holds one image per value in declaration order.
    /// </summary>
    public class NodeEnumIcon : BindableControl
    {
        public ImageList ImageList { get; set; }

        public override void Draw(TreeNodeAdv node, Graphics g, Rectangle bounds, Color foreColor, Font font)
        {
            object value = GetValue(node);
            if (value == null || ImageList == null)
                return;
            int index = Convert.ToInt32(value);
            if (index < 0 || index >= ImageList.Images.Count)
                return;
            Image image = ImageList.Images[index];
            g.DrawImage(image, bounds.X, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
        }
    }
}

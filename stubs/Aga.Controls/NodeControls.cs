// Stand-in for Aga.Controls (TreeViewAdv), which no registry serves: the node controls that draw
// one value of a node inside a column.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Aga.Controls.Tree.NodeControls
{
    /// <summary>
    /// Draws something for each row inside the column it belongs to.
    /// </summary>
    public abstract class NodeControl : Component
    {
        public TreeColumn ParentColumn { get; set; }

        public int LeftMargin { get; set; }

        public abstract void Draw(TreeNodeAdv node, Graphics g, Rectangle bounds, Color foreColor, Font font);
    }

    /// <summary>
    /// A node control that shows the property DataPropertyName of the node's model object.
    /// </summary>
    public abstract class BindableControl : NodeControl
    {
        public string DataPropertyName { get; set; }

        public virtual object GetValue(TreeNodeAdv node)
        {
            if (node == null || node.Tag == null || string.IsNullOrEmpty(DataPropertyName))
                return null;
            PropertyInfo property = node.Tag.GetType().GetProperty(DataPropertyName);
            return property == null ? null : property.GetValue(node.Tag, null);
        }
    }

    /// <summary>
    /// Shows the bound value as text.
    /// </summary>
    public class NodeTextBox : BindableControl
    {
        public bool EditEnabled { get; set; }

        public bool IncrementalSearchEnabled { get; set; }

        public HorizontalAlignment TextAlign { get; set; }

        public StringTrimming Trimming { get; set; }

        public bool DisplayHiddenContentInToolTip { get; set; }

        public override void Draw(TreeNodeAdv node, Graphics g, Rectangle bounds, Color foreColor, Font font)
        {
            object value = GetValue(node);
            if (value == null)
                return;
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            using (Brush brush = new SolidBrush(foreColor))
            {
                format.Trimming = Trimming;
                format.LineAlignment = StringAlignment.Center;
                format.Alignment = TextAlign == HorizontalAlignment.Right ? StringAlignment.Far
                    : TextAlign == HorizontalAlignment.Center ? StringAlignment.Center : StringAlignment.Near;
                g.DrawString(Convert.ToString(value), font, brush, bounds, format);
            }
        }
    }
}

// Stand-in for Aga.Controls (TreeViewAdv), which no registry serves: a list with columns that
// shows the top-level nodes of its model, one row each, and lets the user select a row.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Aga.Controls.Tree.NodeControls;

namespace Aga.Controls.Tree
{
    [Flags]
    public enum GridLineStyle
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        HorizontalAndVertical = 3
    }

    /// <summary>
    /// Gives the tool tip for a node; the stand-in shows none.
    /// </summary>
    public interface IToolTipProvider
    {
    }

    public class TreeColumn : Component
    {
        public string Header { get; set; }
        /// <summary>
        /// MinColumnWidth and MaxColumnWidth do not bound Width in this stub, and SortOrder draws
        /// no sort mark in the header. In TreeViewAdv, the width is kept between the two limits and
        /// the header shows the sort direction.
        /// </summary>
        public int MaxColumnWidth { get; set; }
        public int MinColumnWidth { get; set; }
        public SortOrder SortOrder { get; set; }
        public string TooltipText { get; set; }
        public HorizontalAlignment TextAlign { get; set; }
        public int Width { get; set; }
    }

    /// <summary>
    /// One row: the model object is its Tag.
    /// </summary>
    public class TreeNodeAdv
    {
        private readonly object tag;
        private readonly int index;

        public TreeNodeAdv(object tag, int index)
        {
            this.tag = tag;
            this.index = index;
        }

        public object Tag
        {
            get { return tag; }
        }

        public int Index
        {
            get { return index; }
        }
    }

    public class TreeViewAdv : Control
    {
        private readonly Collection<TreeColumn> columns = new Collection<TreeColumn>();
        private readonly Collection<NodeControl> nodeControls = new Collection<NodeControl>();
        private readonly List<TreeNodeAdv> rows = new List<TreeNodeAdv>();
        private readonly VScrollBar scrollBar = new VScrollBar();
        private ITreeModel model;
        private TreeNodeAdv selectedNode;
        private int rowHeight = 16;

        public TreeViewAdv()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            scrollBar.Dock = DockStyle.Right;
            scrollBar.Visible = false;
            scrollBar.ValueChanged += delegate { Invalidate(); };
            Controls.Add(scrollBar);
            LineColor = SystemColors.ControlDark;
        }

        public event EventHandler SelectionChanged;

        /// <summary>
        /// AutoRowHeight, DefaultToolTipProvider, DragDropMarkColor, FullRowSelect, ShowLines,
        /// ShowNodeToolTips and ShowPlusMinus are only stored, and this stub never reads them.
        /// TreeViewAdv uses them to size rows, mark drops, draw tree lines and plus-minus buttons,
        /// and show node tool tips.
        /// </summary>
        public bool AutoRowHeight { get; set; }
        public IToolTipProvider DefaultToolTipProvider { get; set; }
        public Color DragDropMarkColor { get; set; }
        public bool FullRowSelect { get; set; }
        public GridLineStyle GridLineStyle { get; set; }
        public Color LineColor { get; set; }
        public bool ShowLines { get; set; }
        public bool ShowNodeToolTips { get; set; }
        public bool ShowPlusMinus { get; set; }
        public bool UseColumns { get; set; }

        public Collection<TreeColumn> Columns
        {
            get { return columns; }
        }

        public Collection<NodeControl> NodeControls
        {
            get { return nodeControls; }
        }

        public int RowHeight
        {
            get { return rowHeight; }
            set { rowHeight = Math.Max(1, value); Invalidate(); }
        }

        /// <summary>
        /// The rows now shown, in the model's order.
        /// </summary>
        public IList<TreeNodeAdv> Rows
        {
            get { return rows.AsReadOnly(); }
        }

        public ITreeModel Model
        {
            get { return model; }
            set
            {
                if (model != null)
                {
                    model.NodesChanged -= ModelChanged;
                    model.NodesInserted -= ModelChanged;
                    model.NodesRemoved -= ModelChanged;
                    model.StructureChanged -= ModelChanged;
                }
                model = value;
                if (model != null)
                {
                    model.NodesChanged += ModelChanged;
                    model.NodesInserted += ModelChanged;
                    model.NodesRemoved += ModelChanged;
                    model.StructureChanged += ModelChanged;
                }
                Reload();
            }
        }

        public TreeNodeAdv SelectedNode
        {
            get { return selectedNode; }
            set
            {
                if (selectedNode == value)
                    return;
                selectedNode = value;
                Invalidate();
                if (SelectionChanged != null)
                    SelectionChanged(this, EventArgs.Empty);
            }
        }

        private void ModelChanged(object sender, EventArgs e)
        {
            Reload();
        }

        /// <summary>
        /// Reads the top-level nodes again; the selection stays on the same model object while it
        /// is still shown.
        /// </summary>
        private void Reload()
        {
            object selectedTag = selectedNode == null ? null : selectedNode.Tag;
            rows.Clear();
            TreeNodeAdv newSelection = null;
            IEnumerable children = model == null ? null : model.GetChildren(TreePath.Empty);
            if (children != null)
            {
                foreach (object child in children)
                {
                    TreeNodeAdv node = new TreeNodeAdv(child, rows.Count);
                    if (selectedTag != null && Equals(child, selectedTag))
                        newSelection = node;
                    rows.Add(node);
                }
            }
            selectedNode = newSelection;
            UpdateScrollBar();
            Invalidate();
        }

        private int HeaderHeight
        {
            get { return UseColumns ? rowHeight + 4 : 0; }
        }

        private int VisibleRowCount
        {
            get { return Math.Max(1, (ClientSize.Height - HeaderHeight) / rowHeight); }
        }

        private void UpdateScrollBar()
        {
            int visible = VisibleRowCount;
            scrollBar.Visible = rows.Count > visible;
            scrollBar.Minimum = 0;
            scrollBar.LargeChange = visible;
            scrollBar.SmallChange = 1;
            scrollBar.Maximum = Math.Max(0, rows.Count - 1);
            if (scrollBar.Value > Math.Max(0, rows.Count - visible))
                scrollBar.Value = Math.Max(0, rows.Count - visible);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScrollBar();
        }

        private Rectangle ColumnBounds(TreeColumn column, int top, int height)
        {
            int x = 0;
            foreach (TreeColumn c in columns)
            {
                if (c == column)
                    return new Rectangle(x, top, c.Width, height);
                x += c.Width;
            }
            return new Rectangle(0, top, ClientSize.Width, height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            using (Pen gridPen = new Pen(LineColor))
            {
                if (UseColumns)
                {
                    Rectangle header = new Rectangle(0, 0, ClientSize.Width, HeaderHeight);
                    g.FillRectangle(SystemBrushes.Control, header);
                    foreach (TreeColumn column in columns)
                    {
                        Rectangle bounds = ColumnBounds(column, 0, HeaderHeight);
                        TextRenderer.DrawText(g, column.Header, Font, bounds, ForeColor,
                            TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
                        g.DrawLine(gridPen, bounds.Right - 1, 0, bounds.Right - 1, HeaderHeight);
                    }
                    g.DrawLine(gridPen, 0, HeaderHeight - 1, ClientSize.Width, HeaderHeight - 1);
                }
                int first = scrollBar.Visible ? scrollBar.Value : 0;
                int last = Math.Min(rows.Count, first + VisibleRowCount + 1);
                for (int i = first; i < last; i++)
                {
                    TreeNodeAdv node = rows[i];
                    int top = HeaderHeight + (i - first) * rowHeight;
                    Rectangle rowBounds = new Rectangle(0, top, ClientSize.Width, rowHeight);
                    bool selected = node == selectedNode;
                    if (selected)
                        g.FillRectangle(SystemBrushes.Highlight, rowBounds);
                    foreach (NodeControl control in nodeControls)
                    {
                        Rectangle cell = UseColumns ? ColumnBounds(control.ParentColumn, top, rowHeight) : rowBounds;
                        cell = new Rectangle(cell.X + control.LeftMargin, cell.Y, Math.Max(0, cell.Width - control.LeftMargin), cell.Height);
                        Region clip = g.Clip;
                        g.SetClip(cell);
                        control.Draw(node, g, cell, selected ? SystemColors.HighlightText : ForeColor, Font);
                        g.Clip = clip;
                    }
                    if ((GridLineStyle & GridLineStyle.Horizontal) != 0)
                        g.DrawLine(gridPen, 0, rowBounds.Bottom - 1, ClientSize.Width, rowBounds.Bottom - 1);
                }
                if (UseColumns && (GridLineStyle & GridLineStyle.Vertical) != 0)
                {
                    int bottom = HeaderHeight + (last - first) * rowHeight;
                    foreach (TreeColumn column in columns)
                    {
                        Rectangle bounds = ColumnBounds(column, 0, bottom);
                        g.DrawLine(gridPen, bounds.Right - 1, HeaderHeight, bounds.Right - 1, bottom);
                    }
                }
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// A left or right click only selects the single row under the pointer. The stub handles no
        /// keys and no multiple selection, unlike TreeViewAdv, which moves the selection with the
        /// arrow keys and can select several rows.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            if (e.Y >= HeaderHeight)
            {
                int index = (e.Y - HeaderHeight) / rowHeight + (scrollBar.Visible ? scrollBar.Value : 0);
                if (index < rows.Count)
                    SelectedNode = rows[index];
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (scrollBar.Visible)
            {
                int max = Math.Max(0, rows.Count - VisibleRowCount);
                scrollBar.Value = Math.Max(0, Math.Min(max, scrollBar.Value - Math.Sign(e.Delta) * 3));
            }
            base.OnMouseWheel(e);
        }
    }
}

/*
 * Lays out named, coloured nodes evenly around a circle sized to the control and draws a directed
 * arrow for each dependency between two nodes. The user creates a dependency by dragging with the
 * left button from one node onto another, and removes one by right-clicking a hovered arrow and
 * choosing the menu item. Node positions are recomputed on resize and whenever a node is added or
 * removed. Each recomputation also rebuilds the arrow geometry, which is kept in three
 * dictionaries keyed by dependency: an endpoint pair, a widened hit-test path and an inflated
 * redraw rectangle. Hover state for a node, the drag target and an arrow is held in properties
 * whose setters redraw only the old and new regions. Changes made through the mouse go through Try
 * methods that raise cancellable DependencyAdd and DependencyRemove events before the list is
 * changed.
 */
namespace Selledor.Baseline.GUI.PathManager.Utils
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public class Dependencies : UserControl
    {
        /// <summary>
        /// Nodes in insertion order; the order sets each node's angle on the circle and which node
        /// wins a hit test when several contain the point.
        /// </summary>
        private readonly List<DependencyNode> dependencyNodes;
        /// <summary>
        /// Directed edges; A to B and B to A are separate entries, and AddDependency itself does
        /// not check for an existing pair.
        /// </summary>
        private readonly List<DependencyDependency> dependencies;
        /// <summary>
        /// Packs both arrow endpoints into one Rectangle: Location is the start point and Size
        /// holds the end point's X and Y, which OnPaint casts back to a Point.
        /// </summary>
        private readonly Dictionary<DependencyDependency, Rectangle> arrows;
        /// <summary>
        /// Line widened by a thicker pen, so the mouse counts as over an arrow within a few pixels
        /// of it.
        /// </summary>
        private readonly Dictionary<DependencyDependency, GraphicsPath> arrowsHitTest;
        /// <summary>
        /// Bounds of the widened path inflated by 8, used both for partial invalidation and for
        /// skipping arrows outside the clip while painting.
        /// </summary>
        private readonly Dictionary<DependencyDependency, Rectangle> arrowsHitTestBounding;
        /// <summary>
        /// Half the width (10) is passed to each node and, plus one, is how far arrows are cut back
        /// from each node's centre.
        /// </summary>
        private Size szNodeSize = new Size(20, 20);
        private int iMargin;
        private int iCircleDiameter;
        private int iCircleRadio;
        /// <summary>
        /// True from a left press on a node until the next mouse-up.
        /// </summary>
        private bool bAssociating;
        private DependencyNode dependencyNodeFrom;
        private DependencyNode selectedNodeTo;
        private DependencyNode selectedNode;
        private DependencyDependency selectedDependency;
        /// <summary>
        /// Copied from the hovered arrow when the menu opens, because mouse-leave and menu-closed
        /// reset the hover field to null.
        /// </summary>
        private DependencyDependency selectedMeunuDependency;
        /// <summary>
        /// Copied onto the menu item each time the menu is shown, so changing it takes effect at
        /// the next right-click.
        /// </summary>
        private string strRemoveDependencyCaption = Properties.Resources.dependencies_removeRelationship;


        public Dependencies()
        {
            dependencyNodes = new List<DependencyNode>();
            dependencies = new List<DependencyDependency>();
            arrowsHitTest = new Dictionary<DependencyDependency, GraphicsPath>();
            arrowsHitTestBounding = new Dictionary<DependencyDependency, Rectangle>();
            arrows = new Dictionary<DependencyDependency, Rectangle>();

            // With no nodes yet the placement loop never runs, so the division by a zero count
            // only yields an unused infinite angle.
            this.CalculateNodeLayout();

            this.InitializeComponent();
        }

        public IList<DependencyNode> DependencyNodes
        {
            // A read-only wrapper keeps callers from changing the list without the relayout that
            // the Add and Remove methods perform.
            get { return dependencyNodes.AsReadOnly(); }
        }

        public string RemoveDependencyCaption
        {
            get { return strRemoveDependencyCaption; }
            set { strRemoveDependencyCaption = value; }
        }


        public DependencyNode AddDependencyNode(string strName, Color color)
        {
            DependencyNode node = new DependencyNode(strName, color, szNodeSize.Width/2);
            dependencyNodes.Add(node);
            // The angle step depends on the node count, so every node is repositioned, not just
            // the new one.
            this.InvalidateLayout();

            return node;
        }

        public void RemoveDependencyNode(DependencyNode node)
        {
            // Iterates over a copy so that removing from the live list during the loop does not
            // invalidate the enumerator.
            List<DependencyDependency> lstDependenciesToRemove = new List<DependencyDependency>();
            lstDependenciesToRemove.AddRange(dependencies);
            foreach (DependencyDependency dependency in lstDependenciesToRemove)
            {
                if (dependency.Source == node || dependency.Target == node)
                {
                    dependencies.Remove(dependency);
                }
            }

            // The node's arrows are removed first, so the relayout never builds geometry for an
            // edge to a missing node.
            dependencyNodes.Remove(node);
            this.InvalidateLayout();
        }

        public void AddDependency(DependencyNode nodeSource, DependencyNode nodeTarget)
        {
            dependencies.Add(new DependencyDependency(nodeSource, nodeTarget));
            // Node positions do not change here, so only the arrow geometry is rebuilt.
            this.CalculateDependenciesLayout();
            this.InvalidateDependencies();
        }

        public void RemoveDependency(DependencyNode nodeSource, DependencyNode nodeTarget)
        {
            DependencyDependency dependency = this.DependencyFor(nodeSource, nodeTarget);
            if (dependency != null)
            {
                dependencies.Remove(dependency);
                
                this.CalculateDependenciesLayout();
                this.InvalidateDependencies();
            }
        }

        /// <summary>
        /// The setter returns early when unchanged; otherwise it redraws the old and the new node
        /// areas so the yellow highlight moves.
        /// </summary>
        private DependencyNode SelectedDependencyNodeTo
        {
            get { return selectedNodeTo; }
            set
            {
                if (selectedNodeTo == value)
                {
                    return;
                }

                DependencyNode old = this.SelectedDependencyNodeTo;
                selectedNodeTo = value;
                if (old != null)
                {
                    this.InvalidateDependencyNode(old);
                }
                if (selectedNodeTo != null)
                {
                    this.InvalidateDependencyNode(selectedNodeTo);
                }
            }
        }

        /// <summary>
        /// Redraws through arrowsHitTestBounding, so the previous and the new dependency are both
        /// looked up in that dictionary.
        /// </summary>
        private DependencyDependency SelectedDependencyDependency
        {
            get { return selectedDependency; }
            set
            {
                if (selectedDependency == value)
                {
                    return;
                }

                DependencyDependency dependencyOld = selectedDependency;
                selectedDependency = value;
                if (dependencyOld != null)
                {
                    this.InvalidateDependencyDependency(dependencyOld);
                }
                if (selectedDependency != null)
                {
                    this.InvalidateDependencyDependency(selectedDependency);
                }
            }
        }

        private DependencyNode SelectedDependencyNode
        {
            get { return selectedNode; }
            set
            {
                if (selectedNode == value)
                {
                    return;
                }

                DependencyNode old = this.SelectedDependencyNode;
                selectedNode = value;
                if (old != null)
                {
                    this.InvalidateDependencyNode(old);
                }
                if (selectedNode != null)
                {
                    this.InvalidateDependencyNode(selectedNode);
                }
            }
        }

        /// <summary>
        /// Returns the first arrow whose widened path contains the point, in dictionary enumeration
        /// order, or null.
        /// </summary>
        private DependencyDependency DependencyDependencyFromPoint(Point pt)
        {
            foreach (KeyValuePair<DependencyDependency, GraphicsPath> pair in arrowsHitTest)
            {
                if (pair.Value.IsVisible(pt))
                {
                    return pair.Key;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first node in list order that contains the point, or null.
        /// </summary>
        private DependencyNode DependencyNodeFromPoint(Point pt)
        {
            foreach (DependencyNode node in dependencyNodes)
            {
                if (node.Contains(pt))
                {
                    return node;
                }
            }

            return null;
        }

        /// <summary>
        /// Direction matters: only an edge with this exact Source and Target matches; null means
        /// none.
        /// </summary>
        public DependencyDependency DependencyFor(DependencyNode nodeSource, DependencyNode nodeTarget)
        {
            foreach (DependencyDependency dependency in dependencies)
            {
                if (dependency.Source == nodeSource && dependency.Target == nodeTarget)
                {
                    return dependency;
                }
            }

            return null;
        }

        /// <summary>
        /// Ends a drag: the drop must land on a different node with no edge in that direction yet,
        /// and TryAddDependency lets event handlers cancel it. The drag state is reset whether or
        /// not an edge was added.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (!this.Enabled)
            {
                return;
            }

            if (bAssociating)
            {
                DependencyNode target = this.DependencyNodeFromPoint(e.Location);
                if (target != null)
                {
                    if (target != dependencyNodeFrom && this.DependencyFor(dependencyNodeFrom, target) == null)
                    {
                        this.TryAddDependency(dependencyNodeFrom, target);
                    }
                }
                else
                {
                    // Dropping on empty space also clears the hovered-node highlight.
                    this.SelectedDependencyNode = null;
                }

                this.SelectedDependencyNodeTo = null;
                dependencyNodeFrom = null;
                bAssociating = false;
            }
        }



        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!this.Enabled)
            {
                return;
            }

            // A left press starts a drag only when it lands on a node; a press elsewhere does
            // nothing.
            if (e.Button == MouseButtons.Left)
            {
                DependencyNode node = this.DependencyNodeFromPoint(e.Location);
                if (node != null)
                {
                    dependencyNodeFrom = node;
                    bAssociating = true;
                }
            }

            // The menu appears only when an arrow is currently hovered; the Opening handler
            // captures that arrow.
            if (e.Button == MouseButtons.Right && this.SelectedDependencyDependency != null)
            {
                removeToolStripMenuItem.Text = this.RemoveDependencyCaption;
                contextMenuStrip.Show(this, e.Location);
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (!this.Enabled)
            {
                return;
            }

            this.SelectedDependencyNode = null;
            this.SelectedDependencyDependency = null;

            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Has two modes: outside a drag it tracks the hovered node and arrow; during a drag it
        /// tracks the node under the cursor as the drop target and clears any arrow highlight.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (!this.Enabled)
            {
                return;
            }

            DependencyNode node = this.DependencyNodeFromPoint(e.Location);
            if (!bAssociating)
            {
                if (node != null)
                {
                    this.SelectedDependencyNode = node;
                }
                else
                {
                    this.SelectedDependencyNode = null;
                }

                // A node and an arrow can be highlighted at the same time outside a drag.
                this.SelectedDependencyDependency = this.DependencyDependencyFromPoint(e.Location);
            }
            else
            {
                if (node != null)
                {
                    this.SelectedDependencyNodeTo = node;
                }
                else
                {
                    this.SelectedDependencyNodeTo = null;
                }

                this.SelectedDependencyDependency = null;
            }
 
            base.OnMouseMove(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // The circle's diameter depends on the client size, so nodes and arrows are placed
            // again.
            this.CalculateNodeLayout();
            this.Invalidate();
        }

        private void InvalidateDependencyDependency(DependencyDependency dependency)
        {
            this.Invalidate(arrowsHitTestBounding[dependency]);
        }

        private void InvalidateDependencyNode(DependencyNode node)
        {
            Rectangle bounding = node.Rectangle;
            // Inflated by 3 to cover the highlight square, which is drawn 2 pixels larger than the
            // node plus a 1-pixel border.
            bounding.Inflate(3, 3);
            this.Invalidate(bounding);
        }

        private void InvalidateLayout()
        {
            this.CalculateNodeLayout();
            this.CalculateDependenciesLayout();
            this.Invalidate();
        }

        private void InvalidateDependencies()
        {
            this.Invalidate();
        }

        /// <summary>
        /// Example: at 154x152 the diameter is max(20, 152-30) = 122 and the radius 61. The
        /// circle's box starts at (15+(154-30-122)/2, 15+0) = (16,15), so the centre is (77,76).
        /// With four nodes the step is π/2: angle 0 gives (77-61, 76) = (16,76) on the left, and
        /// π/2 gives (77,15) at the top. Because the offsets are subtracted, nodes run clockwise on
        /// screen from the left.
        /// </summary>
        private void CalculateNodeLayout()
        {
            iMargin = 15;
            // Holds the diameter at 20 or more, even for a control smaller than the margins.
            iCircleDiameter = Math.Max(20, Math.Min(this.Width, this.Height) - (2 * iMargin));
            iCircleRadio = iCircleDiameter/2;

            Rectangle rc = new Rectangle(
                iMargin + ((this.Width - (2 * iMargin) - iCircleDiameter) / 2),
                iMargin + ((this.Height - (2 * iMargin) - iCircleDiameter) / 2),
                iCircleDiameter,
                iCircleDiameter
                );
            Point ptCenter = new Point(rc.X + (iCircleDiameter / 2), rc.Y + (iCircleDiameter / 2));

            double dAngle = 2 * Math.PI / dependencyNodes.Count;
            double dCurrent = 0;

            foreach (DependencyNode node in this.DependencyNodes)
            {
                int iX = (int)(Math.Cos(dCurrent) * iCircleRadio);
                int iY = (int)(Math.Sin(dCurrent) * iCircleRadio);
                dCurrent += dAngle;

                Point ptNew = new Point(ptCenter.X - iX, ptCenter.Y - iY);
                node.Internal_UpdateLocation(ptNew);
            }

            // Arrow endpoints come from node locations, so they must be rebuilt after every move.
            this.CalculateDependenciesLayout();
        }

        private void CalculateDependenciesLayout()
        {
            Pen pen = this.PenForDependencies(false);
            // A default Gray pen has width 1, so the hit-test pen becomes 4 wide; 7 is used only
            // for a zero-width pen.
            pen.Width = pen.Width == 0 ? 7 : pen.Width*4 ;

            // The old paths are disposed before the dictionaries are cleared, because each
            // GraphicsPath holds a native GDI+ handle.
            foreach (KeyValuePair<DependencyDependency, GraphicsPath> pair in arrowsHitTest)
            {
                pair.Value.Dispose();
            }
            arrows.Clear();
            arrowsHitTestBounding.Clear();
            arrowsHitTest.Clear();

            foreach (DependencyDependency dependency in dependencies)
            {
                DependencyNode nodeSource = dependency.Source;
                DependencyNode nodeTarget = dependency.Target;

                // Cuts 11 pixels off each end. Example: from (16,76) to (77,15) the offset is
                // (61,-61) and the distance about 86.27. 11/86.27 gives about 7.78, truncated to
                // 7, so the start is (23,69). 75.27/86.27 gives about 53.2, so the end is (69,23).
                Point[] points = this.LineCut(nodeSource.Location, nodeTarget.Location, szNodeSize.Width / 2 + 1);
                arrows[dependency] = new Rectangle(points[0], new Size(points[1]));

                GraphicsPath ph = new GraphicsPath();
                ph.AddLine(points[0], points[1]);
                ph.Widen(pen);
                arrowsHitTest[dependency] = ph;

                Rectangle rc = Rectangle.Round(ph.GetBounds());
                // The 8-pixel margin covers the arrowhead cap and the wider red pen, which the
                // 4-wide hit-test path does not.
                rc.Inflate(8, 8);
                arrowsHitTestBounding[dependency] = rc;
            }

            this.PenForDependenciesDispose(pen);
        }


        /// <summary>
        /// The end cap is a separate disposable object created for each pen, so it is released
        /// along with the pen.
        /// </summary>
        private void PenForDependenciesDispose(Pen pen)
        {
            pen.CustomEndCap.Dispose();
            pen.Dispose();
        }
        /// <summary>
        /// Creates a new pen on every call; callers release it through PenForDependenciesDispose.
        /// The unselected pen is 1-pixel gray and the selected one is 3-pixel red, both with a 3x3
        /// arrowhead at the end.
        /// </summary>
        private Pen PenForDependencies(bool bSelected)
        {
            Pen pen = new Pen(Color.Gray);
            pen.CustomEndCap = new AdjustableArrowCap(3, 3);
            if (bSelected)
            {
                pen.Color = Color.Red;
                pen.Width = 3;
            }
            return pen;
        }

        /// <summary>
        /// Draws the dashed guide circle from the stored diameter, using the same box formula as
        /// CalculateNodeLayout; when disabled it is drawn in white.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            Rectangle rc = new Rectangle(
                iMargin + ((this.Width - (2 * iMargin) - iCircleDiameter) / 2),
                iMargin + ((this.Height - (2 * iMargin) - iCircleDiameter) / 2),
                iCircleDiameter,
                iCircleDiameter
                );
            Point ptCenter = new Point(rc.X + (iCircleDiameter / 2), rc.Y + (iCircleDiameter / 2));

            GraphicsState state = e.Graphics.Save();
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            Pen pen = new Pen(this.Enabled ? Color.FromArgb(64, Color.Gray) : Color.White, 1);
            pen.DashStyle = DashStyle.Dash;

            e.Graphics.DrawEllipse(pen, rc);
            pen.Dispose();

            e.Graphics.Restore(state);
        }

        /// <summary>
        /// Arrows are drawn first and nodes on top of them, so arrow ends never cover a node;
        /// anything outside the clip rectangle is skipped.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            GraphicsState state = e.Graphics.Save();
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            Pen pen = this.PenForDependencies(false);
            Pen penSelected = this.PenForDependencies(true);

            foreach (DependencyDependency dependency in dependencies)
            {
                Rectangle rcBounding = arrowsHitTestBounding[dependency];
                if (rcBounding.IntersectsWith(e.ClipRectangle))
                {
                    Point pointA = arrows[dependency].Location;
                    // Unpacks the end point that CalculateDependenciesLayout stored in the
                    // rectangle's Size.
                    Point pointB = (Point)arrows[dependency].Size;
                    e.Graphics.DrawLine(this.SelectedDependencyDependency == dependency ? penSelected : pen, pointA, pointB);
                }
            }

            this.PenForDependenciesDispose(pen);
            this.PenForDependenciesDispose(penSelected);

            foreach (DependencyNode node in this.DependencyNodes)
            {
                if (node.Rectangle.IntersectsWith(e.ClipRectangle))
                {
                    // A yellow square behind the circle marks the hovered node or the current drag
                    // target.
                    if (this.SelectedDependencyNode == node || this.SelectedDependencyNodeTo == node)
                    {
                        Rectangle rc = node.Rectangle;
                        rc.Inflate(2, 2);

                        SolidBrush brushborder = new SolidBrush(Color.Yellow);
                        e.Graphics.FillRectangle(brushborder, rc);
                        e.Graphics.DrawRectangle(Pens.Black, rc);
                        brushborder.Dispose();
                    }

                    Brush brush;
                    if (this.Enabled)
                    {
                        brush = new SolidBrush(node.Color);
                    }
                    else
                    {
                        // A 50% hatch of the node's colour shows the disabled state.
                        brush = new HatchBrush(HatchStyle.Percent50, node.Color);
                    }

                    e.Graphics.FillEllipse(brush, node.Rectangle);
                    e.Graphics.DrawEllipse(Pens.Black, node.Rectangle);
                    
                    brush.Dispose();
                }
            }

            e.Graphics.Restore(state);
        }

        /// <summary>
        /// Returns the two points that lie iCut pixels inside each end of the segment from pt1 to
        /// pt2; each coordinate is truncated toward zero by the int cast.
        /// </summary>
        protected Point[] LineCut(Point pt1, Point pt2, double iCut)
        {
            Point ptU = new Point(pt2.X - pt1.X, pt2.Y - pt1.Y);
            double dDist = Math.Sqrt((ptU.X * ptU.X) + (ptU.Y * ptU.Y));

            Point ptA = new Point(
                (int)( ptU.X * (iCut / dDist)) + pt1.X,
                (int)( ptU.Y * (iCut / dDist)) + pt1.Y
                );

            Point ptB = new Point(
                (int)(ptU.X * ((dDist - iCut) / dDist)) + pt1.X,
                (int)(ptU.Y * ((dDist - iCut) / dDist)) + pt1.Y
                );

            return new Point[] {ptA, ptB};
        }

        /// <summary>
        /// Computes the same cut points as LineCut and draws the line directly instead of returning
        /// the points.
        /// </summary>
        protected void DrawLineCut(Graphics grfx, Pen pen, Point pt1, Point pt2, double iCut)
        {
            Point ptU = new Point(pt2.X - pt1.X, pt2.Y - pt1.Y);
            double dDist = Math.Sqrt((ptU.X * ptU.X) + (ptU.Y * ptU.Y));

            Point ptA = new Point(
                (int)( ptU.X * (iCut / dDist)) + pt1.X,
                (int)( ptU.Y * (iCut / dDist)) + pt1.Y
            );
            
            Point ptB = new Point(
                (int)(ptU.X * ((dDist - iCut) / dDist)) + pt1.X,
                (int)(ptU.Y * ((dDist - iCut) / dDist)) + pt1.Y
            );
            
            grfx.DrawLine(pen, ptA, ptB);
        }

        /// <summary>
        /// Raises DependencyRemove with cancellable arguments and removes the edge only if no
        /// handler set Cancel; true means the event was not cancelled.
        /// </summary>
        protected bool TryRemoveDependency(DependencyNode nodeFrom, DependencyNode nodeTo)
        {
            DependencyEventArgs e = new DependencyEventArgs(nodeFrom, nodeTo);
            this.OnDependencyRemove(e);
            if (e.Cancel)
            {
                return false;
            }

            this.RemoveDependency(nodeFrom, nodeTo);
            return true;
        }

        public event DependencyEventHandler DependencyRemove;

        /// <summary>
        /// Virtual so a subclass can inspect or cancel before or after the subscribers run;
        /// handlers run synchronously.
        /// </summary>
        protected virtual void OnDependencyRemove(DependencyEventArgs e)
        {
            if (DependencyRemove != null)
            {
                DependencyRemove(this, e);
            }
        }

        /// <summary>
        /// The add counterpart: handlers may veto the edge through Cancel before it is stored and
        /// drawn.
        /// </summary>
        protected bool TryAddDependency(DependencyNode nodeFrom, DependencyNode nodeTo)
        {
            DependencyEventArgs e = new DependencyEventArgs(nodeFrom, nodeTo);
            this.OnDependencyAdd(e);
            if (e.Cancel)
            {
                return false;
            }

            this.AddDependency(nodeFrom, nodeTo);
            return true;
        }

        public event DependencyEventHandler DependencyAdd;

        protected virtual void OnDependencyAdd(DependencyEventArgs e)
        {
            if (DependencyAdd != null)
            {
                DependencyAdd(this, e);
            }
        }

        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Uses the arrow captured when the menu opened, not the live hover field.
            TryRemoveDependency(selectedMeunuDependency.Source, selectedMeunuDependency.Target);
        }

        private void contextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Clears the arrow highlight once the menu goes away, whether or not an item was
            // chosen.
            this.SelectedDependencyDependency = null;
        }

        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            selectedMeunuDependency = this.SelectedDependencyDependency;
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;

        /// <summary>
        /// Disposes the designer container, which owns the context menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Builds a context menu with a single Remove item and turns on double buffering, so the
        /// many partial invalidations redraw without flicker.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(125, 26);
            this.contextMenuStrip.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.contextMenuStrip_Closed);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.Image = global::Selledor.Baseline.GUI.PathManager.Properties.Resources.bmpDelete;
            this.removeToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Yellow;
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.removeToolStripMenuItem.Text = "Remove";
            this.removeToolStripMenuItem.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // Dependencies
            // 
            this.DoubleBuffered = true;
            this.Name = "Dependencies";
            this.Size = new System.Drawing.Size(154, 152);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}

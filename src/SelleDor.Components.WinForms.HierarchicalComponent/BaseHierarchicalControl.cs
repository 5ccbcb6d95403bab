namespace SelleDor.Components.WinForms.HierarchicalComponent
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Selledor.Utils.Graph;

    /// <summary>
    /// A scrollable control holding HierarchicalNodes and the HierarchicalRelationships between
    /// them. Nodes live in diagram units (tenths of a millimetre); the converter turns them into
    /// pixels at the current zoom. Mouse handling turns presses, drags and releases into node
    /// and relationship events that subclasses override.
    /// </summary>
    public class BaseHierarchicalControl : UserControl
    {
        public delegate void HierarchicalKeyEventHandler(object sender, HierarchicalKeyEventArgs e);

        /// <summary>
        /// Pixels the pointer must travel with a button down before a press becomes a drag.
        /// </summary>
        private const int DragThreshold = 4;

        protected Graph<HierarchicalNode> hierarchyGraph = new Graph<HierarchicalNode>();
        protected List<HierarchicalNode> nodes = new List<HierarchicalNode>();
        protected List<HierarchicalRelationship> relationships = new List<HierarchicalRelationship>();
        /// <summary>
        /// The visible nodes that the current paint has to draw, set by UpdateDamagedNodes.
        /// </summary>
        protected List<HierarchicalNode> damagedNodes = new List<HierarchicalNode>();
        protected UnitConverter aConverter;

        private Dictionary<HierarchicalNode, HierarchicalNodeControl> glassControls = new Dictionary<HierarchicalNode, HierarchicalNodeControl>();
        private List<HierarchicalNode> filteredNodes = new List<HierarchicalNode>();
        private HierarchyFilter filter;
        private bool allowTabStopOnNodes = true;

        private HierarchicalNode nodeDown;
        private HierarchicalRelationship relationshipDown;
        private MouseButtons buttonDown = MouseButtons.None;
        private Point ptDown;
        private Point ptDownInNode;
        private Rectangle rectDragging = Rectangle.Empty;
        private bool bDragging;
        private HierarchicalNode nodeHovered;

        private bool bFiltered = true;
        private bool bAllowDropOnNodes;
        private NodeDraggingEnum nodeDragging = NodeDraggingEnum.LayoutAllMovedIfNeeded;

        public event EventHandler ZoomChanged;
        public event EventHandler DiagramScroll;
        public new event HierarchicalKeyEventHandler KeyDown;
        public new event HierarchicalKeyEventHandler KeyUp;

        public BaseHierarchicalControl()
        {
            using (Graphics g = CreateGraphics())
            {
                aConverter = new UnitConverter(g);
            }
            AutoScroll = true;
            BackColor = Color.White;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        #region Properties

        public IList<HierarchicalNode> Nodes
        {
            get { return nodes.AsReadOnly(); }
        }

        public IList<HierarchicalRelationship> Relationships
        {
            get { return relationships.AsReadOnly(); }
        }

        public UnitConverter Converter
        {
            get { return aConverter; }
        }

        /// <summary>
        /// Setting it keeps the diagram point at the top-left of the view in place.
        /// </summary>
        public float Zoom
        {
            get { return aConverter.Zoom; }
            set
            {
                if (value <= 0 || value == aConverter.Zoom)
                {
                    return;
                }
                Point ptTopLeft = ToDiagram(Point.Empty);
                aConverter.Zoom = value;
                UpdateScrollSize();
                foreach (HierarchicalNode node in nodes)
                {
                    node.Location = node.Location;
                }
                Point pt = aConverter.MillimitersToPixels(ptTopLeft);
                AutoScrollPosition = new Point(Math.Max(0, pt.X), Math.Max(0, pt.Y));
                Invalidate();
                if (ZoomChanged != null)
                {
                    ZoomChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The scroll position in diagram units; like AutoScrollPosition it is negative once
        /// scrolled.
        /// </summary>
        public Point ScrollPosition
        {
            get { return aConverter.PixelsToMillimiters(AutoScrollPosition); }
        }

        /// <summary>
        /// When false the filter is not applied and every node passes.
        /// </summary>
        public bool Filtered
        {
            get { return bFiltered; }
            set
            {
                bFiltered = value;
                ApplyFilter();
                Invalidate();
            }
        }

        /// <summary>
        /// Whether data dragged from another control may be dropped on the nodes.
        /// </summary>
        public bool AllowDragpAndDropDroppingOnNodes
        {
            get { return bAllowDropOnNodes; }
            set { bAllowDropOnNodes = value; }
        }

        /// <summary>
        /// Whether nodes can be dragged with the mouse.
        /// </summary>
        public NodeDraggingEnum NodeDragging
        {
            get { return nodeDragging; }
            set { nodeDragging = value; }
        }

        public bool AllowTabStopOnNodes
        {
            get { return allowTabStopOnNodes; }
            set { allowTabStopOnNodes = value; }
        }

        internal IDictionary<HierarchicalNode, HierarchicalNodeControl> GlassControls
        {
            get { return glassControls; }
        }

        /// <summary>
        /// The nodes that passed the filter; all of them when there is none.
        /// </summary>
        public IList<HierarchicalNode> FilteredNodes
        {
            get { return filteredNodes.AsReadOnly(); }
        }

        public HierarchyFilter Filter
        {
            get { return filter; }
            set
            {
                filter = value;
                ApplyFilter();
                Invalidate();
            }
        }

        #endregion

        #region Nodes and relationships

        public void AddNode(HierarchicalNode aNode)
        {
            AddNode(null, aNode, true);
        }

        public void AddNode(HierarchicalNode aParent, HierarchicalNode aChild)
        {
            AddNode(aParent, aChild, true);
        }

        /// <summary>
        /// Adds the child, and its own children, to this control, linked under the parent when
        /// one is given.
        /// </summary>
        public virtual void AddNode(HierarchicalNode aParent, HierarchicalNode aChild, bool reLayout)
        {
            if (aChild == null)
            {
                return;
            }
            if (!nodes.Contains(aChild))
            {
                nodes.Add(aChild);
                hierarchyGraph.AddNode(aChild);
                HierarchicalNodeControl glass = new HierarchicalNodeControl(this, aChild);
                glass.Cursor = aChild.HierarchicalNodeCursor != null ? aChild.HierarchicalNodeCursor : Cursors.Default;
                glassControls[aChild] = glass;
                OnNodeOwnerChanging(aChild);
                aChild.Owner = this;
                foreach (HierarchicalNodeDecorator decorator in aChild.Decorators)
                {
                    decorator.Parent = this;
                    Controls.Add(decorator);
                }
                if (filter == null || !bFiltered || filter.FilterNode(this, aChild))
                {
                    filteredNodes.Add(aChild);
                }
                foreach (HierarchicalNode child in aChild.Children)
                {
                    AddNode(aChild, child, false);
                }
            }
            if (aParent != null)
            {
                AddRelationship(aParent, aChild);
            }
            if (reLayout)
            {
                ForceLayout();
            }
        }

        /// <summary>
        /// Called before a node joins this control, so a subclass can set its look and feel.
        /// </summary>
        protected virtual void OnNodeOwnerChanging(HierarchicalNode aNode)
        {
        }

        public void RemoveNode(HierarchicalNode aNode)
        {
            RemoveNode(aNode, true);
        }

        /// <summary>
        /// Takes the node out of this control with the relationships touching it, and its children
        /// that no other parent keeps here; the nodes keep their parents and children.
        /// </summary>
        public virtual void RemoveNode(HierarchicalNode aNode, bool reLayout)
        {
            if (aNode == null || !nodes.Contains(aNode))
            {
                return;
            }
            foreach (HierarchicalRelationship relationship in relationships.ToArray())
            {
                if (relationship.Source == aNode || relationship.Target == aNode)
                {
                    DropRelationship(relationship);
                }
            }
            foreach (HierarchicalNodeDecorator decorator in aNode.Decorators)
            {
                Controls.Remove(decorator);
            }
            nodes.Remove(aNode);
            filteredNodes.Remove(aNode);
            damagedNodes.Remove(aNode);
            hierarchyGraph.RemoveNode(aNode);
            HierarchicalNodeControl glass;
            if (glassControls.TryGetValue(aNode, out glass))
            {
                glassControls.Remove(aNode);
                glass.Dispose();
            }
            aNode.Owner = null;
            foreach (HierarchicalNode child in aNode.Children)
            {
                if (!child.Parents.Any(p => p != aNode && nodes.Contains(p)))
                {
                    RemoveNode(child, false);
                }
            }
            if (reLayout)
            {
                ForceLayout();
            }
        }

        /// <summary>
        /// Creates the visual relationship between a parent and a child already in this control.
        /// </summary>
        public virtual void AddRelationship(HierarchicalNode aParent, HierarchicalNode aChild)
        {
            if (RelationshipFor(aParent, aChild) != null)
            {
                return;
            }
            aParent.Link(aChild);
            hierarchyGraph.AddEdgeBetween(aParent, aChild);
            relationships.Add(CreateHierarchicalRelationship(aParent, aChild));
        }

        private void DropRelationship(HierarchicalRelationship aRelationship)
        {
            relationships.Remove(aRelationship);
            hierarchyGraph.RemoveEdgeBetween(aRelationship.Source, aRelationship.Target);
            aRelationship.Dispose();
        }

        protected virtual HierarchicalRelationship CreateHierarchicalRelationship(HierarchicalNode aParent, HierarchicalNode aChild)
        {
            return new HierarchicalRelationship(aParent, aChild, this);
        }

        /// <summary>
        /// Links two nodes of this control: the target becomes a child of the source.
        /// </summary>
        public void LinkNodes(HierarchicalNode aSource, HierarchicalNode aTarget)
        {
            AddRelationship(aSource, aTarget);
        }

        public void UnlinkNodes(HierarchicalNode aSource, HierarchicalNode aTarget)
        {
            HierarchicalRelationship relationship = RelationshipFor(aSource, aTarget);
            if (relationship != null)
            {
                DropRelationship(relationship);
                aSource.Unlink(aTarget);
            }
        }

        public HierarchicalRelationship RelationshipFor(HierarchicalNode aSource, HierarchicalNode aTarget)
        {
            foreach (HierarchicalRelationship relationship in relationships)
            {
                if (relationship.Source == aSource && relationship.Target == aTarget)
                {
                    return relationship;
                }
            }
            return null;
        }

        /// <summary>
        /// The topmost visible node whose inner area holds the diagram point, or null.
        /// </summary>
        public HierarchicalNode NodeFromPoint(Point ptDiagram)
        {
            for (int i = nodes.Count - 1; i >= 0; i--)
            {
                HierarchicalNode node = nodes[i];
                if (node.Visible && new Rectangle(node.InternalLocation, node.Size).Contains(ptDiagram))
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// The visible relationship whose line passes within a few pixels of the diagram point.
        /// </summary>
        public HierarchicalRelationship RelationshipFromPoint(Point ptDiagram)
        {
            using (Pen pen = new Pen(Color.Black, aConverter.PixelsToMillimiters(8, UnitConverter.Direction.Horizontal)))
            {
                foreach (HierarchicalRelationship relationship in relationships)
                {
                    if (relationship.Visible && relationship.Path.PointCount > 1 && relationship.Path.IsOutlineVisible(ptDiagram, pen))
                    {
                        return relationship;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Removes every node and relationship.
        /// </summary>
        public void RemoveAllNodes()
        {
            foreach (HierarchicalNode node in nodes.ToArray())
            {
                RemoveNode(node, false);
            }
            ForceLayout();
        }

        /// <summary>
        /// Scrolls so that the node is in view.
        /// </summary>
        public void ScrollToNode(HierarchicalNode aNode)
        {
            Rectangle rc = NodeNotPaddedClientRectangleOnView(aNode);
            if (ClientRectangle.Contains(rc))
            {
                return;
            }
            Point pt = aConverter.MillimitersToPixels(aNode.InternalLocation);
            AutoScrollPosition = new Point(Math.Max(0, pt.X - ClientSize.Width / 2), Math.Max(0, pt.Y - ClientSize.Height / 2));
            Invalidate();
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            Invalidate();
            if (DiagramScroll != null)
            {
                DiagramScroll(this, EventArgs.Empty);
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            Invalidate();
            if (DiagramScroll != null)
            {
                DiagramScroll(this, EventArgs.Empty);
            }
        }

        public virtual void NodeVisibilityChanged(HierarchicalNode aNode, bool visible)
        {
            foreach (HierarchicalRelationship relationship in relationships)
            {
                if (relationship.Source == aNode || relationship.Target == aNode)
                {
                    relationship.Visible = relationship.Source.Visible && relationship.Target.Visible;
                }
            }
            Invalidate();
        }

        public void ApplyFilter()
        {
            filteredNodes.Clear();
            bool apply = filter != null && bFiltered;
            if (apply)
            {
                filter.FilterBegins(this);
            }
            foreach (HierarchicalNode node in nodes)
            {
                if (!apply || filter.FilterNode(this, node))
                {
                    filteredNodes.Add(node);
                }
            }
            if (apply)
            {
                filter.FilterEnds(this);
            }
        }

        #endregion

        #region Layout

        /// <summary>
        /// Lays the control out again and repaints it.
        /// </summary>
        public void ForceLayout()
        {
            LayoutControl();
            Invalidate();
        }

        /// <summary>
        /// Places nodes and routes relationships; the base only fits the scroll area.
        /// </summary>
        protected virtual void LayoutControl()
        {
            UpdateScrollSize();
        }

        /// <summary>
        /// Makes the scroll area reach the right and bottom edges of the farthest node.
        /// </summary>
        protected void UpdateScrollSize()
        {
            Rectangle extent = Rectangle.Empty;
            foreach (HierarchicalNode node in nodes)
            {
                extent = Rectangle.Union(extent, new Rectangle(node.Location, node.PaddedSize));
            }
            foreach (HierarchicalRelationship relationship in relationships)
            {
                extent = Rectangle.Union(extent, new Rectangle(relationship.Location, relationship.Size));
            }
            Size sz = aConverter.MillimitersToPixels(new Size(extent.Right, extent.Bottom));
            AutoScrollMinSize = new Size(sz.Width + 20, sz.Height + 20);
        }

        public Canvas CreateCanvas()
        {
            return new Canvas(CreateGraphics(), aConverter, false);
        }

        #endregion

        #region Coordinates

        /// <summary>
        /// A client pixel point as a diagram point.
        /// </summary>
        public Point ToDiagram(Point ptClient)
        {
            return aConverter.PixelsToMillimiters(new Point(ptClient.X - AutoScrollPosition.X, ptClient.Y - AutoScrollPosition.Y));
        }

        /// <summary>
        /// A diagram point as a client pixel point.
        /// </summary>
        public Point ToClient(Point ptDiagram)
        {
            Point pt = aConverter.MillimitersToPixels(ptDiagram);
            pt.Offset(AutoScrollPosition);
            return pt;
        }

        /// <summary>
        /// The node with its padding, in client pixels.
        /// </summary>
        public Rectangle NodeClientRectangleOnView(HierarchicalNode aNode)
        {
            return new Rectangle(ToClient(aNode.Location), aConverter.MillimitersToPixels(aNode.PaddedSize));
        }

        /// <summary>
        /// The node without its padding, in client pixels.
        /// </summary>
        public Rectangle NodeNotPaddedClientRectangleOnView(HierarchicalNode aNode)
        {
            return new Rectangle(ToClient(aNode.InternalLocation), aConverter.MillimitersToPixels(aNode.Size));
        }

        public Rectangle RelationshipClientRectangle(HierarchicalRelationship aRelationship)
        {
            Rectangle rc = new Rectangle(ToClient(aRelationship.Location), aConverter.MillimitersToPixels(aRelationship.Size));
            rc.Inflate(4, 4);
            return rc;
        }

        /// <summary>
        /// A client clipping rectangle in diagram units.
        /// </summary>
        protected Rectangle GetClipRectangle(Rectangle rectClient)
        {
            Point ptTopLeft = ToDiagram(rectClient.Location);
            Point ptBottomRight = ToDiagram(new Point(rectClient.Right, rectClient.Bottom));
            return Rectangle.FromLTRB(ptTopLeft.X, ptTopLeft.Y, ptBottomRight.X + 1, ptBottomRight.Y + 1);
        }

        /// <summary>
        /// Sets damagedNodes to the visible, filtered nodes that touch the diagram rectangle.
        /// </summary>
        protected void UpdateDamagedNodes(Rectangle rectDiagram)
        {
            damagedNodes.Clear();
            foreach (HierarchicalNode node in filteredNodes)
            {
                if (node.Visible && rectDiagram.IntersectsWith(new Rectangle(node.Location, node.PaddedSize)))
                {
                    damagedNodes.Add(node);
                }
            }
        }

        #endregion

        #region Invalidation

        public void InvalidateNode(HierarchicalNode aNode)
        {
            Rectangle rc = NodeClientRectangleOnView(aNode);
            rc.Inflate(2, 2);
            Invalidate(rc);
        }

        public void InvalidateNodes(IList<HierarchicalNode> someNodes)
        {
            foreach (HierarchicalNode node in someNodes)
            {
                InvalidateNode(node);
            }
        }

        public virtual void InvalidateRelationship(HierarchicalRelationship aRelationship)
        {
            Invalidate(RelationshipClientRectangle(aRelationship));
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint(e);
            if (bDragging && nodeDown != null)
            {
                DrawMovingBoundingBox(nodeDown, rectDragging, e.Graphics, ptDownInNode, buttonDown);
            }
        }

        /// <summary>
        /// Draws the nodes and relationships; subclasses draw them through their look and feel.
        /// </summary>
        protected virtual void ControlPaint(PaintEventArgs pe)
        {
        }

        /// <summary>
        /// Feedback while a node is dragged: the box where it would be dropped, in client pixels,
        /// and the press point inside it.
        /// </summary>
        protected virtual bool DrawMovingBoundingBox(HierarchicalNode node, Rectangle rectBoundingBox, Graphics grfx, Point ptDownLocation, MouseButtons button)
        {
            using (Pen pen = new Pen(Color.Blue))
            {
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                grfx.DrawRectangle(pen, rectBoundingBox);
            }
            return true;
        }

        /// <summary>
        /// A picture of the whole diagram at the given zoom, for a minimap.
        /// </summary>
        public virtual Image MinimapImage(Size size, float fZoom)
        {
            Bitmap bmp = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(BackColor);
            }
            return bmp;
        }

        /// <summary>
        /// The size of the whole diagram in pixels at the current zoom.
        /// </summary>
        public Size DiagramSize
        {
            get { return AutoScrollMinSize; }
        }

        #endregion

        #region Mouse

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            buttonDown = e.Button;
            ptDown = e.Location;
            bDragging = false;
            nodeDown = NodeFromPoint(ToDiagram(e.Location));
            relationshipDown = nodeDown == null ? RelationshipFromPoint(ToDiagram(e.Location)) : null;
            if (nodeDown != null)
            {
                Rectangle rc = NodeNotPaddedClientRectangleOnView(nodeDown);
                ptDownInNode = new Point(e.X - rc.X, e.Y - rc.Y);
                rectDragging = rc;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (nodeDown != null && buttonDown != MouseButtons.None)
            {
                if (!bDragging && nodeDragging != NodeDraggingEnum.None && (Math.Abs(e.X - ptDown.X) > DragThreshold || Math.Abs(e.Y - ptDown.Y) > DragThreshold))
                {
                    bDragging = true;
                }
                if (bDragging)
                {
                    Rectangle rcOld = rectDragging;
                    rectDragging.Location = new Point(e.X - ptDownInNode.X, e.Y - ptDownInNode.Y);
                    rcOld.Inflate(2, 2);
                    Invalidate(rcOld);
                    Rectangle rcNew = rectDragging;
                    rcNew.Inflate(2, 2);
                    Invalidate(rcNew);
                }
                return;
            }
            HierarchicalNode node = NodeFromPoint(ToDiagram(e.Location));
            if (node != nodeHovered)
            {
                nodeHovered = node;
                if (node != null)
                {
                    Cursor = glassControls[node].Cursor;
                    OnNodeMouseHover(new NodeClickEventArgs(node));
                }
            }
        }

        /// <summary>
        /// A release that ends a press on a node belongs to that node, as if the node were a
        /// control of its own: it raises the node events and not the control's MouseUp.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_LBUTTONUP = 0x0202;
            const int WM_RBUTTONUP = 0x0205;
            const int WM_MBUTTONUP = 0x0208;
            if (nodeDown != null && (m.Msg == WM_LBUTTONUP || m.Msg == WM_RBUTTONUP || m.Msg == WM_MBUTTONUP))
            {
                int lParam = (int)m.LParam.ToInt64();
                MouseButtons button = m.Msg == WM_LBUTTONUP ? MouseButtons.Left : (m.Msg == WM_RBUTTONUP ? MouseButtons.Right : MouseButtons.Middle);
                Capture = false;
                NodeMouseUp(new MouseEventArgs(button, 1, (short)(lParam & 0xFFFF), (short)((lParam >> 16) & 0xFFFF), 0));
                return;
            }
            base.WndProc(ref m);
        }

        private void NodeMouseUp(MouseEventArgs e)
        {
            HierarchicalNode node = nodeDown;
            bool dragged = bDragging;
            nodeDown = null;
            relationshipDown = null;
            bDragging = false;
            buttonDown = MouseButtons.None;
            if (dragged)
            {
                Invalidate();
                Point ptLocation = ToDiagram(new Point(e.X - ptDownInNode.X, e.Y - ptDownInNode.Y));
                OnNodeMoved(new NodeMovedEventArgs(node, e.Button, ptLocation, ptLocation));
            }
            else
            {
                OnNodeClick(new NodeClickEventArgs(node));
                OnNodeMouseUp(new NodeMouseEventArgs(node, e));
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            HierarchicalRelationship relationship = relationshipDown;
            relationshipDown = null;
            buttonDown = MouseButtons.None;
            base.OnMouseUp(e);

            if (relationship != null)
            {
                OnRelationshipClick(new RelationshipClickEventArgs(relationship));
                OnRelationshipMouseUp(new RelationshipMouseEventArgs(relationship, e));
            }
            else
            {
                OnNothingMouseClick(e);
            }
        }

        protected virtual void OnNodeMouseHover(NodeClickEventArgs e)
        {
        }

        protected virtual void OnNodeClick(NodeClickEventArgs e)
        {
        }

        protected virtual void OnNodeMouseUp(NodeMouseEventArgs e)
        {
        }

        /// <summary>
        /// After a node was dropped somewhere else. The base does not move it; a subclass sets the
        /// node's location when a drop means a move.
        /// </summary>
        protected virtual void OnNodeMoved(NodeMovedEventArgs e)
        {
        }

        protected virtual void OnRelationshipClick(RelationshipClickEventArgs e)
        {
        }

        protected virtual void OnRelationshipMouseUp(RelationshipMouseEventArgs e)
        {
        }

        protected virtual void OnNothingMouseClick(MouseEventArgs e)
        {
        }

        #endregion

        #region Keys

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            OnKeyDown(new HierarchicalKeyEventArgs(e.KeyData));
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            OnKeyUp(new HierarchicalKeyEventArgs(e.KeyData));
        }

        protected virtual void OnKeyDown(HierarchicalKeyEventArgs e)
        {
            if (KeyDown != null)
            {
                KeyDown(this, e);
            }
        }

        protected virtual void OnKeyUp(HierarchicalKeyEventArgs e)
        {
            if (KeyUp != null)
            {
                KeyUp(this, e);
            }
        }

        #endregion
    }
}

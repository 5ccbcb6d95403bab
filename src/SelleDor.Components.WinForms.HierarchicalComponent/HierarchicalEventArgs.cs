namespace SelleDor.Components.WinForms.HierarchicalComponent
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A node was clicked or hovered.
    /// </summary>
    public class NodeClickEventArgs : EventArgs
    {
        private HierarchicalNode node;

        public NodeClickEventArgs(HierarchicalNode node)
        {
            this.node = node;
        }

        public HierarchicalNode Node
        {
            get { return node; }
        }
    }

    /// <summary>
    /// A mouse event on a node; the location is in client pixels.
    /// </summary>
    public class NodeMouseEventArgs : MouseEventArgs
    {
        private HierarchicalNode node;

        public NodeMouseEventArgs(HierarchicalNode node, MouseEventArgs e)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            this.node = node;
        }

        public HierarchicalNode Node
        {
            get { return node; }
        }
    }

    /// <summary>
    /// A node was dragged and dropped. Location is where the dragged box was dropped, in diagram
    /// units, and InWindowLocation the node's inner location there.
    /// </summary>
    public class NodeMovedEventArgs : EventArgs
    {
        private HierarchicalNode node;
        private MouseButtons button;
        private Point location;
        private Point inWindowLocation;

        public NodeMovedEventArgs(HierarchicalNode node, MouseButtons button, Point location, Point inWindowLocation)
        {
            this.node = node;
            this.button = button;
            this.location = location;
            this.inWindowLocation = inWindowLocation;
        }

        public HierarchicalNode Node
        {
            get { return node; }
        }

        public MouseButtons Button
        {
            get { return button; }
        }

        public Point Location
        {
            get { return location; }
        }

        public Point InWindowLocation
        {
            get { return inWindowLocation; }
        }
    }

    /// <summary>
    /// A relationship was clicked.
    /// </summary>
    public class RelationshipClickEventArgs : EventArgs
    {
        private HierarchicalRelationship relationship;

        public RelationshipClickEventArgs(HierarchicalRelationship relationship)
        {
            this.relationship = relationship;
        }

        public HierarchicalRelationship Relationship
        {
            get { return relationship; }
        }
    }

    /// <summary>
    /// A mouse event on a relationship; the location is in client pixels.
    /// </summary>
    public class RelationshipMouseEventArgs : MouseEventArgs
    {
        private HierarchicalRelationship relationship;

        public RelationshipMouseEventArgs(HierarchicalRelationship relationship, MouseEventArgs e)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            this.relationship = relationship;
        }

        public HierarchicalRelationship Relationship
        {
            get { return relationship; }
        }
    }

    /// <summary>
    /// The minimap asks its source control to scroll to (X, Y), in the control's pixels.
    /// </summary>
    public class MinimapMoveEventArgs : EventArgs
    {
        private int x;
        private int y;

        public MinimapMoveEventArgs(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public int X
        {
            get { return x; }
        }

        public int Y
        {
            get { return y; }
        }
    }
}

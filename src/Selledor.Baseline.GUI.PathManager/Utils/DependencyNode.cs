namespace Selledor.Baseline.GUI.PathManager.Utils
{
    using System.Drawing;

    /// <summary>
    /// A circle of the Dependencies control: its centre is Location, placed by the control's
    /// layout, and Rectangle bounds it.
    /// </summary>
    public class DependencyNode
    {
        private readonly string name;
        private readonly Color color;
        private readonly int radius;
        private Point location;
        private object tag;

        public DependencyNode(string name, Color color, int radius)
        {
            this.name = name;
            this.color = color;
            this.radius = radius;
        }

        public string Name
        {
            get { return name; }
        }

        public Color Color
        {
            get { return color; }
        }

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public Point Location
        {
            get { return location; }
        }

        public Rectangle Rectangle
        {
            get { return new Rectangle(location.X - radius, location.Y - radius, 2 * radius, 2 * radius); }
        }

        /// <summary>
        /// True when the point lies inside the circle.
        /// </summary>
        public bool Contains(Point pt)
        {
            int dx = pt.X - location.X;
            int dy = pt.Y - location.Y;
            return dx * dx + dy * dy <= radius * radius;
        }

        internal void Internal_UpdateLocation(Point pt)
        {
            location = pt;
        }
    }

    /// <summary>
    /// An arrow of the Dependencies control from Source to Target.
    /// </summary>
    public class DependencyDependency
    {
        private readonly DependencyNode source;
        private readonly DependencyNode target;

        public DependencyDependency(DependencyNode source, DependencyNode target)
        {
            this.source = source;
            this.target = target;
        }

        public DependencyNode Source
        {
            get { return source; }
        }

        public DependencyNode Target
        {
            get { return target; }
        }
    }

    /// <summary>
    /// Raised before an arrow is added or removed; setting Cancel stops it.
    /// </summary>
    public class DependencyEventArgs : System.ComponentModel.CancelEventArgs
    {
        private readonly DependencyNode source;
        private readonly DependencyNode target;

        public DependencyEventArgs(DependencyNode source, DependencyNode target)
        {
            this.source = source;
            this.target = target;
        }

        public DependencyNode Source
        {
            get { return source; }
        }

        public DependencyNode Target
        {
            get { return target; }
        }
    }
}

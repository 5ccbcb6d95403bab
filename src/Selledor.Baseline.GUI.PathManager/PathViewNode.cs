/*
 * Defines an abstract node for a path diagram that keeps a size, name, attribute list and a
 * default branching, plus a rectangular task node and a diamond-shaped milestone node built on it.
 * Selection and the available branching options are delegated to the owning PathView when the node
 * has an owner; without one, selection reads false and the options are an empty list. The
 * Branching property returns a replacement branching stored on the default branching when one is
 * set, and the default otherwise. Color and Color2 read and write through the look-and-feel
 * provider, which each concrete constructor sets to a PathViewNodeLookAndFeel or a subclass of it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SelleDor.Components.WinForms.HierarchicalComponent;

namespace Selledor.Baseline.GUI.PathManager
{
    public abstract class PathViewNode : HierarchicalNode
    {
        #region Public Enums

        public enum PathViewNodeSizeEnum
        {
            Small,
            Medium,
            Large
        }

        #endregion

        #region Private Members

        private PathViewNodeSizeEnum nodeSize;
        private DefaultBranching defaultBranching;
        public int Level;
        private string strName;
        private List<PathViewNodeAttribute> nodeAttributes;

        #endregion

        #region Constructor

        public PathViewNode()
        {
            nodeSize = PathViewNodeSizeEnum.Medium;
            nodeAttributes = new List<PathViewNodeAttribute>();
            // A new node starts with a DefaultBranching bound to itself, so Branching and
            // BranchRemove can reach it before any other branching is assigned.
            defaultBranching = new DefaultBranching(this);
        }

        #endregion

        #region Public Methods

        public override string ToString()
        {
            // Point.ToString gives text such as "Start at {X=10,Y=20}".
            return this.Name + " at " + this.Location.ToString();
        }

        public System.Collections.Generic.IList<PathViewNodeAttribute> Attributes
        {
            // The read-only wrapper stops callers from adding through this list, so AddAttribute
            // is the way in; the wrapper still shows later additions.
            get { return nodeAttributes.AsReadOnly(); }
        }

        public void AddAttribute(PathViewNodeAttribute attribute)
        {
            nodeAttributes.Add(attribute);
        }

        public void SetDefaultBranching(DefaultBranching defaultBranching)
        {
            this.defaultBranching = defaultBranching;
        }

        public override System.Drawing.Point Location
        {
            get { return base.Location; }
            set { base.Location = value; }
        }

        internal void SetLocation(System.Drawing.Point ptLocation)
        {
            // Writes base.Location directly, so any override of Location in a subclass is
            // bypassed.
            base.Location = ptLocation;
        }

        public bool Selected
        {
            get 
            {
                // The owner is cast to PathView, so an owner of another view type throws
                // InvalidCastException here.
                return this.Owner != null && ((PathView)this.Owner).IsNodeSelected(this);
            }
            set
            {
                // With no owner, setting Selected has no effect.
                if (this.Owner != null)
                {
                    ((PathView)this.Owner).SelectNode(this, value);
                }
            }
        }

        public string Name
        {
            get { return strName; }
            set { strName = value; }
        }

        public PathViewNodeSizeEnum NodeSize
        {
            get { return nodeSize; }
            set { nodeSize = value; }
        }

        public IList<BranchingOption> BranchingOptions
        {
            get
            {
                if (this.Owner != null)
                {
                   return ((PathView)this.Owner).BranchingOptions;
                }
                // A new empty list is returned on every call without an owner, so anything added
                // to it is lost.
                return new List<BranchingOption>();
            }
        }

        public Branching Branching
        {
            get
            {
                // A replacement branching stored on the default one takes precedence.
                if (defaultBranching.BranchingOther != null) return defaultBranching.BranchingOther;
                return defaultBranching;
            }
            // The value is kept on the default branching; setting null makes the getter return the
            // default again.
            set { defaultBranching.BranchingOther = value; }
        }

        public abstract Point[] Polygon
        {
            get;
        }

        public abstract string PathTypeInfo
        {
            get;
        }
        /// <summary>
        /// A set BranchingOther is tried first and, failing a match or with none set, the default
        /// branching drops the node.
        /// </summary>
        public void BranchRemove(PathViewNode node)
        {
            if (defaultBranching.BranchingOther != null)
            {
                if (defaultBranching.BranchingOther.NodesTo.Contains(node))
                {
                    defaultBranching.BranchingOther.RemoveNode(node);
                    return;
                }
            }
            defaultBranching.RemoveNode(node);
        }
        public DefaultBranching DefaultBranching
        {
            get { return defaultBranching; }
        }


        public Color Color
        {
            get {
                // The provider is cast to PathViewNodeLookAndFeel; both concrete constructors set
                // a provider of that type or a subclass.
                return ((PathViewNodeLookAndFeel)this.LookAndFeelProvider).ColorGradientStart;
            }
            set {
                ((PathViewNodeLookAndFeel)this.LookAndFeelProvider).ColorGradientStart = value;
            }
        }

        public Color Color2
        {
            get
            {
                return ((PathViewNodeLookAndFeel)this.LookAndFeelProvider).ColorGradientEnd;
            }
            set
            {
                ((PathViewNodeLookAndFeel)this.LookAndFeelProvider).ColorGradientEnd = value;
            }
        }

        #endregion
    }

    public class PathViewTaskNode : PathViewNode
    {
        #region Constructor

        public PathViewTaskNode()
        {
            this.AutoChangeLookAndFeel = false;
            this.LookAndFeelProvider = new PathViewTaskLookAndFeel();
        }

        #endregion

        #region PathViewNode Implementation

        public override System.Drawing.Point[] Polygon
        {
            get
            {
                // The rectangle's corners, clockwise from top-left: at (0,0) with size 40x20 this
                // gives (0,0), (40,0), (40,20), (0,20).
                return new Point[]{
                    this.InternalLocation,
                    this.InternalLocation + new Size(this.Size.Width,0),
                    this.InternalLocation + this.Size,
                    this.InternalLocation + new Size(0,this.Size.Height)
                };
            }
        }

        public override string PathTypeInfo
        {
            get { return Properties.Resources.nameTask; }
        }

        #endregion
    }

    public class PathViewMilestoneNode : PathViewNode
    {
        #region Constructor

        public PathViewMilestoneNode()
        {
            this.AutoChangeLookAndFeel = false;
            this.LookAndFeelProvider = new PathViewNodeLookAndFeel();
        }

        #endregion

        #region PathViewNode Implementation

        public override System.Drawing.Point[] Polygon
        {
            get
            {
              // The diamond's vertices are the edge midpoints, top, right, bottom, left: at (0,0)
              // with size 40x20 this gives (20,0), (40,10), (20,20), (0,10); integer division
              // truncates odd sizes.
              return new Point[]{
                    this.InternalLocation + new Size(this.Size.Width/2,0),
                    this.InternalLocation + new Size(this.Size.Width,this.Size.Height/2),
                    this.InternalLocation + new Size(this.Size.Width/2,this.Size.Height),
                    this.InternalLocation + new Size(0,this.Size.Height/2)};
            }
        }

        public override string PathTypeInfo
        {
            get { return Properties.Resources.nameMilestone; }
        }

        // Shortens the region to match polygon, instead of rect
        public override Region Region
        {
          get
          {
              // Unlike Polygon, these points are relative to the node's origin, and they go
              // through the owner's converter before use, so Owner must be set when Region is
              // read.
              System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
              Point[] pts = new Point[4];
              pts[0] = new Point(0, Size.Height/2);
              pts[1] = new Point(Size.Width/2, 0);
              pts[2] = new Point(Size.Width, Size.Height/2);
              pts[3] = new Point(Size.Width/2, Size.Height);
              gp.AddPolygon(this.Owner.Converter.MillimitersToPixels(pts));
              return new Region(gp);
          
          }
        }
        #endregion


    }
}

/*
 * Represents one bend point on a relationship. It can be plain, drawn as a small donut, or
 * decorated with a DecorationIconDescription, in which case it is drawn as a larger image sign.
 * Whether a description is set decides the radius, and so the bounds, the hit area and the way the
 * knot is drawn.
 */
using SelleDor.Components.WinForms.HierarchicalComponent;
using System.Drawing;
using System.Collections.Generic;

namespace Selledor.Baseline.GUI.PathManager {
    
    public class PathViewRelationshipKnot {
        Point ptLocation;
        DecorationIconDescription decorationDescription ;
        string strComments = string.Empty;
        /// <summary>
        /// Leaves the knot undecorated, with empty comments.
        /// </summary>
        public PathViewRelationshipKnot( Point ptLocation ) {
            this.ptLocation = ptLocation;
        }
        public PathViewRelationshipKnot ( Point ptLocation, DecorationIconDescription decorationDescription, string strComments ) {
            this.ptLocation = ptLocation;
            this.decorationDescription = decorationDescription;
            this.strComments = strComments;
        }

        public PathViewRelationshipKnot ( int x, int y ) {
            ptLocation = new Point(x,y);
        }


        /// <summary>
        /// A plain knot is filled as a donut in a square of side 2*KnotRadius centred on Location.
        /// A decorated knot draws its images inside Bounds with a red pen 2 wide, which is disposed
        /// right after the call.
        /// </summary>
        public void DrawOnRelationhip( Canvas canvas, Brush brushKnot, Brush brushBackground, PathViewRelationship relationship ) {
            if ( !Decorated ) {
                canvas.FillDonut(brushKnot ,brushBackground , Location.X - KnotRadius ,Location.Y - KnotRadius , KnotRadius*2 , KnotRadius*2 );
            } else {
                Pen p = new Pen(Color.Red,2);
                canvas.DrawImageSign ( p, Brushes.White, Bounds, Images , ColorKey );
                p.Dispose();
            }
        }

        /// <summary>
        /// Reads through decorationDescription, so it throws NullReferenceException unless
        /// Decorated is true.
        /// </summary>
        IList<Image> Images {
            get {
                return decorationDescription.Images;
            }
        }
        Color ColorKey {
            get {
                return decorationDescription.ColorKey;
            }
        }
        public DecorationIconDescription DecorationIconDescription {
            get {
                return decorationDescription;
            }
            set {
                decorationDescription = value;
            }
        }

        public string Comments {
            get {
                return strComments;
            }
            set {
                strComments = value;
            }
        }

        public Point Location {
            get {
                return ptLocation;
            }
            set {
                ptLocation = value;
            }
        }

        public int X {
            get {
                return ptLocation.X;
            }
        }
        public int Y {
            get {
                return ptLocation.Y;
            }
        }
        /// <summary>
        /// A decorated knot uses radius 40 and a plain one uses 10. This changes both the drawn
        /// size and the hit area used by PointInKnotArea.
        /// </summary>
        public int KnotRadius {
            get {
                if ( Decorated ) {
                    return 40;
                }
                return 10;
            }
        }
        /// <summary>
        /// Square centred on Location. For example, a plain knot at (100,100) gives (90,90,20,20).
        /// </summary>
        public Rectangle Bounds {
            get {
                Point ptLocationCenter = Location;
                return new Rectangle(ptLocationCenter.X - KnotRadius, Location.Y - KnotRadius, KnotRadius*2, KnotRadius*2);
            }
        }
        /// <summary>
        /// Setting DecorationIconDescription to null turns the knot back into a plain donut.
        /// </summary>
        public bool Decorated {
            get {
                return decorationDescription != null;
            }
        }
    }
}

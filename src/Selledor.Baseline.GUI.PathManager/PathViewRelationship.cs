/*
 * Models a link between two path view nodes as a polyline whose bend points are knots. The
 * polyline runs from the centre of the source, through the knots in list order, to the centre of
 * the target. The endpoint centres are computed again on each read, so they follow the nodes when
 * they move. Callers add knots by segment index and test mouse hits against a knot by its index in
 * the same list.
 */
using SelleDor.Components.WinForms.HierarchicalComponent;
using System.Collections.Generic;
using System.Drawing;

namespace Selledor.Baseline.GUI.PathManager {

    public class PathViewRelationship : HierarchicalRelationship {

        /// <summary>
        /// Holds only the intermediate bend points, in order from the source side. The endpoints
        /// are never stored here.
        /// </summary>
        List<PathViewRelationshipKnot> knots = new List<PathViewRelationshipKnot>();

        public PathViewRelationship ( PathViewNode source, PathViewNode target, PathView pathView ) 
                        : base ( source, target, pathView ) {
      
        }

        public PathViewNode PathViewNodeSource {
            get {
                return (PathViewNode) Source;
            }
        }

        public PathViewNode PathViewNodeTarget {
            get {
                return (PathViewNode)Target ;
            }
        }

        /// <summary>
        /// Builds a new filtered list on each read, so changing it does not change the
        /// relationship.
        /// </summary>
        public IList<PathViewRelationshipKnot> DecoratedKnots {
            get {
                List<PathViewRelationshipKnot> result = new List<PathViewRelationshipKnot>();
                foreach (PathViewRelationshipKnot knot in knots ) {
                    if ( knot.Decorated ) {
                        result.Add(knot);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the live list, so inserting into or removing from it changes the relationship
        /// directly.
        /// </summary>
        public IList<PathViewRelationshipKnot> Knots {
            get {
                return knots;
            }
        }

        /// <summary>
        /// Endpoint knots are new, undecorated objects built from InternalLocation plus half the
        /// node size. For example, a source at (100,50) with size 40x20 gives (120,60).
        /// </summary>
        public IList<PathViewRelationshipKnot> AllKnots {
            get {
                List<PathViewRelationshipKnot> result = new List<PathViewRelationshipKnot>();
                result.Add(new PathViewRelationshipKnot(Source.InternalLocation.X + Source.Size.Width / 2, Source.InternalLocation.Y + Source.Size.Height / 2));
                result.AddRange(Knots);
                result.Add(new PathViewRelationshipKnot(Target.InternalLocation.X + Target.Size.Width / 2, Target.InternalLocation.Y + Target.Size.Height / 2));
                return result;
            }
        }

        /// <summary>
        /// Both X and Y of each end use InternalLocation.
        /// </summary>
        public IList<Point> AllKnotsLocations {
            // Gives the same points as AllKnots, but as plain Points and without creating knot
            // objects.
            get {
                List<Point> result = new List<Point>();
                result.Add(new Point(Source.InternalLocation.X + Source.Size.Width /2 , Source.InternalLocation.Y + Source.Size.Height /2 ));
                foreach ( PathViewRelationshipKnot knot in knots ) {
                    result.Add(knot.Location);
                }
                result.Add(new Point(Target.InternalLocation.X  + Target.Size.Width / 2, Target.InternalLocation.Y + Target.Size.Height / 2));
                return result;
            }
        }

        /// <summary>
        /// Segment i joins point i and point i+1 of AllKnotsLocations. Inserting at knots index i
        /// places the knot between them. Valid values are 0 to Knots.Count; anything else makes
        /// List.Insert throw.
        /// </summary>
        public void AddKnotInSegment(PathViewRelationshipKnot knot, int iSegment) {
            knots.Insert( iSegment, knot );
        }

        /// <summary>
        /// h indexes Knots, not AllKnots. Comparing squared distance with squared radius avoids a
        /// square root, and a point on the edge counts as inside. For example, a knot at (50,50)
        /// with radius 10 and the mouse at (56,58) gives 36+64=100, so the result is true.
        /// </summary>
        public bool PointInKnotArea ( int h, Point ptMouseLocationInDiagramCoords ) {
            return knots[h].KnotRadius * knots[h].KnotRadius >= (knots[h].X - ptMouseLocationInDiagramCoords.X) * (knots[h].X - ptMouseLocationInDiagramCoords.X) + (knots[h].Y - ptMouseLocationInDiagramCoords.Y) * (knots[h].Y - ptMouseLocationInDiagramCoords.Y);
        }
    }
}

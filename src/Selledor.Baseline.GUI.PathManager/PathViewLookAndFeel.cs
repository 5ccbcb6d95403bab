/*
 * Computes where the nodes and connecting arrows of a PathView go, and draws the arrows. The
 * single object returned here acts as the control's layout and look-and-feel and as the
 * relationship's layout and look-and-feel; node look-and-feel comes from a new
 * PathViewNodeLookAndFeel. DoControlLayout picks one of two paths. In automatic mode it copies the
 * hierarchy graph into LayoutItems and assigns them to levels, splitting edges that span several
 * levels with dummy items. It then reorders each level to reduce crossings, places levels as
 * columns, and writes the dummy positions back as relationship knots. In manual mode it only
 * rebuilds every relationship's path from the current node positions and knots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Selledor.Baseline.Configuration;
using Selledor.Baseline.GUI.Common;
using SelleDor.Components.WinForms.HierarchicalComponent;
using System.Windows.Forms;
using Selledor.Utils.Graph;
using Selledor.Utils;
using System.Drawing.Drawing2D;

namespace Selledor.Baseline.GUI.PathManager
{
    /// <summary>
    /// Each provider property except NodeLookAndFeelProvider returns this same instance, so all
    /// layout and drawing state is shared by those roles.
    /// </summary>
    public class PathViewLookAndFeel : IHierarchicalRelationshipLayout, IHierarchicalRelationshipLookAndFeel, 
        IHierarchicalRelationshipLookAndFeelProvider , IHierarchicalControlLookAndFeelProvider, IHierarchicalControlLookAndFeel, IHierarchicalControlLayout, IDisposable
    {
        /// <summary>
        /// OrderLevels returns the levels unchanged when the layout graph, dummy items included,
        /// has this many nodes or more.
        /// </summary>
        private const int MAX_NODECOUNT_TO_TRY_ORDERING = 200;
        /// <summary>
        /// Upper bound on the weighted-median and transpose rounds that OrderLevels runs while
        /// crossings remain.
        /// </summary>
        private const int OPTIMALDEPTH = 35;
        /// <summary>
        /// Starting pen width for arrows before the source node's branching configures the pen;
        /// doubled when both ends are selected.
        /// </summary>
        private const float PENWIDTH_RELATIONSHIP = 2f;

        /// <summary>
        /// Chooses the path taken by DoControlLayout and decides whether NodeMoved rebuilds arrows.
        /// </summary>
        private bool bAutoLayout;

        /// <summary>
        /// Automatic layout is on by default.
        /// </summary>
        public PathViewLookAndFeel() : base()
        {
            bAutoLayout = true;
        }

        /// <summary>
        /// Setting this does not lay anything out again; the new value takes effect on the next
        /// DoControlLayout or NodeMoved call.
        /// </summary>
        public bool AutoLayout
        {
            set
            {
                bAutoLayout = value;
            }
            get
            {
                return bAutoLayout;
            }
        }

        #region IHierarchicalLookAndFeelProvider Members

        public IHierarchicalRelationshipLayout RelationshipLayout
        {
            get { return this; }
        }

        public IHierarchicalRelationshipLookAndFeel RelationshipLookAndFeel
        {
            get { return this; }
        }

        public IHierarchicalControlLayout ControlLayout
        {
            get { return this; }
        }

        public IHierarchicalControlLookAndFeel ControlLookAndFeel
        {
            get { return this; }
        }

        /// <summary>
        /// Unlike the other providers, this creates a new node look-and-feel object on every read.
        /// </summary>
        public IHierarchicalNodeLookAndFeelProvider NodeLookAndFeelProvider
        {
            get { return new PathViewNodeLookAndFeel(); }
        }

        public IHierarchicalRelationshipLookAndFeelProvider RelationshipLookAndFeelProvider
        {
            get { return this; }
        }

        #endregion

        #region IHierarchicalControlLayout Members

        /// <summary>
        /// The cast throws InvalidCastException for any control that is not a PathView.
        /// </summary>
        public void DoControlLayout(BaseHierarchicalControl aControl)
        {
            PathView pathView = (PathView)aControl;
            if (AutoLayout)
                CalculateAutoLayout(pathView);
            else
                CalculateManualLayout(pathView);
        }

        #region Automatic layout stuff

        /// <summary>
        /// Runs as a pipeline over a temporary graph: build items, insert knot chains, level the
        /// graph, split long edges, order levels, assign coordinates, then rewrite relationship
        /// knots and paths. Node positions and relationship knots are changed in place.
        /// </summary>
        private void CalculateAutoLayout(PathView pathView)
        {
            // Filled by the copy delegate below, so every original node can be mapped to its
            // LayoutItem when relationships are processed.
            Dictionary<PathViewNode, LayoutItem> dicNodesToGraphItems = new Dictionary<PathViewNode, LayoutItem>();

            // Make a copy of graph 
            Graph<LayoutItem> graphTmp = pathView.HierarchyGraph.Copy<LayoutItem>
                (
                    delegate(HierarchicalNode node)
                    {
                        // Real items start at level -1; the level loop further down gives each one
                        // in the level lists its real level.
                        LayoutItem item = new LayoutItem((PathViewNode)node);
                        dicNodesToGraphItems[(PathViewNode)node] = item;
                        return item;
                    }
                );

            // Replace long connections with connections containing dummies
            foreach (PathViewRelationship relationship in
                pathView.Relationships)
            {
                // Walks forward through the chain being built, starting at the source item.
                LayoutItem nodeSource = dicNodesToGraphItems[relationship.PathViewNodeSource];
                IList<PathViewRelationshipKnot> knots = relationship.DecoratedKnots;
                // A relationship with knots keeps its length in the level order: its direct edge
                // is replaced by one dummy per knot. For example, two knots give source, dummy,
                // dummy, target, which pushes the target at least three levels to the right of the
                // source.
                if (knots.Count > 0)
                {
                    graphTmp.RemoveEdgeBetween(
                        dicNodesToGraphItems[relationship.PathViewNodeSource],
                        dicNodesToGraphItems[relationship.PathViewNodeTarget]);
                    foreach (PathViewRelationshipKnot knot in knots)
                    {
                        // The -1 here is a placeholder; the level loop below assigns the real
                        // level to any dummy in the level lists.
                        LayoutItem nodeDummy = new LayoutItem(-1);
                        graphTmp.AddNode(nodeDummy);
                        graphTmp.AddEdgeBetween(nodeSource, nodeDummy);
                        nodeSource = nodeDummy;
                    }
                    graphTmp.AddEdgeBetween(nodeSource, dicNodesToGraphItems[relationship.PathViewNodeTarget]);
                }
            }
            // The code that follows indexes levels[0] directly, so the graph is expected to yield
            // at least one level.
            List<List<LayoutItem>> levels = GraphTools.CreateLevelOrder<LayoutItem>(graphTmp);

            // Some may have become unconnected because of link knots - put them into a level of their own
            List<LayoutItem> levelsUnconnected = new List<LayoutItem>();
            // Only level 0 is searched, because an item with neither incoming nor outgoing edges
            // is placed there.
            foreach (LayoutItem node in levels[0])
            {
                if (graphTmp.Indegree(node) == 0 && graphTmp.Outdegree(node) == 0)
                {
                    // The -1 set here survives, because these items are taken out of the level
                    // lists before the level loop runs.
                    node.Level = -1;
                    levelsUnconnected.Add(node);
                }
            }
            foreach (LayoutItem node in levelsUnconnected)
                levels[0].Remove(node);

            // Set the level of each layout item node
            for (int iLevel = 0; iLevel < levels.Count; iLevel++) {
                foreach (LayoutItem node in levels[iLevel]) {
                    node.Level = iLevel;
                }
            }

            // Break long edges up with dummy nodes
            // Collect the edges to be removed on the way 
            // (can't remove edges while iterating through a collection)
            List<Edge<LayoutItem>> edgesToRemove = new List<Edge<LayoutItem>>();
            // Example: an edge from level 1 to level 4 gets a dummy at level 2 and one at level 3,
            // plus edges 1→2, 2→3 and 3→4. Afterwards every remaining edge joins adjacent levels,
            // which the crossing count assumes.
            foreach (Edge<LayoutItem> edge in graphTmp.Edges) {
                if (edge.Source.Level < edge.Target.Level - 1) {
                    // Mark the edge for removal because it spans more than one level
                    edgesToRemove.Add(edge);

                    // chain in some dummy nodes instead of this edge
                    LayoutItem nodeDummy = new LayoutItem(edge.Source.Level + 1);
                    // The dummy is appended to its level list as well as to the graph, so ordering
                    // and placement treat it like any other item.
                    levels[edge.Source.Level + 1].Add(nodeDummy);
                    graphTmp.AddNode(nodeDummy);
                    graphTmp.AddEdgeBetween(edge.Source, nodeDummy);

                    // Adds one dummy for each further level strictly between source and target.
                    // When the edge spans exactly two levels the loop body does not run and the
                    // single dummy above is linked straight to the target.
                    for (int iLevel = edge.Source.Level + 2; iLevel <= edge.Target.Level - 1; iLevel++) {
                        LayoutItem nodePrev = nodeDummy;
                        nodeDummy = new LayoutItem(iLevel);
                        levels[iLevel].Add(nodeDummy);
                        graphTmp.AddNode(nodeDummy);
                        graphTmp.AddEdgeBetween(nodePrev, nodeDummy);
                    }

                    graphTmp.AddEdgeBetween(nodeDummy, edge.Target);
                }
            }
            // The original long edges are removed only after the walk over graphTmp.Edges has
            // finished.
            foreach (Edge<LayoutItem> edge in edgesToRemove) {
                graphTmp.RemoveEdgeBetween(edge.Source, edge.Target);
            }

            // Seeds PositionInLevel with the current list index before ordering, because
            // MedianValue and SortLevel read these positions.
            foreach (List<LayoutItem> level in levels) {
                for (int iPositionInLevel = 0; iPositionInLevel < level.Count; iPositionInLevel++) {
                    level[iPositionInLevel].PositionInLevel = iPositionInLevel;
                }
            }
            // The returned lists may be different objects from the ones passed in; all placement
            // below uses the returned order.
            levels = OrderLevels(graphTmp, levels);

            // find out which level is the longest
            int iMaxLevelCount = levels[0].Count;
            // The longest level sets the height that every other column is centred against.
            for (int i = 1; i < levels.Count; i++) {
                iMaxLevelCount = Math.Max(levels[i].Count, iMaxLevelCount);
            }

            // Assign positions to the layout items
            int leftMargin = 50;
            // Vertical distance between items in a column, and the row distance for unconnected
            // items.
            int topMargin = 300;
            int iParentLocationX = 50;
            int iParentLocationY = 50;

            // These constants should be tunable in order to change the look and feel of the layout
            int iLeftToTopHeight = 500;
            // Unconnected items go below the tallest column. Example: a longest level of 5 puts
            // them at y = 50 + 5 * 300 = 1550.
            int iLocationOfTopPath = iParentLocationY + iMaxLevelCount * topMargin; // moves the unconnected nodes below the levels
            // Starts at 50, because iParentLocationX has not been advanced yet at this point.
            int iLocationOfLeftPath_X = iParentLocationX;
            foreach (List<LayoutItem> level in levels) {
                // Centres the column. Example: the longest level has 5 items and this one has 2.
                // (5 - 2) / 2 = 1 in integer division, so y starts at 350.
                iParentLocationY = 50 + (iMaxLevelCount - level.Count) / 2 * topMargin;
                // Integer division drops half a step when the two counts differ in parity, so half
                // a step is added back. In the 5-versus-2 example y becomes 500, the items sit at
                // 500 and 800, and their midpoint of 650 matches the midpoint of the tallest
                // column (50 to 1250).
                if (level.Count % 2 != iMaxLevelCount % 2) {
                    iParentLocationY += topMargin / 2;
                }

                for (int i = 0; i < level.Count; i++) {
                    if (level[i].Dummy == false) { 
                        level[i].PathViewNode.InternalLocation = new Point(iParentLocationX, iParentLocationY);
                    } else {
                        // A dummy has no node of its own, so its knot point is the centre of a
                        // node-sized box at this slot. The size of the view's first node is used,
                        // which requires the view to have at least one node.
                        level[i].DummyLocation = new Point(iParentLocationX + ((PathView)pathView).Nodes[0].Size.Width / 2, iParentLocationY + ((PathView)pathView).Nodes[0].Size.Height / 2);
                    }
                    iParentLocationY += topMargin; 
                }
                // Each level is a column; levels advance to the right by 500 pixels.
                iParentLocationX += iLeftToTopHeight;
            }
            // Place the unconnected nodes in rows below the levels
            int nodesPerRow = Math.Max(10, levels.Count);
            int j = 0;
            foreach (LayoutItem nodeSon in levelsUnconnected)
            {
                // Items fill a row left to right in 500-pixel steps. After every nodesPerRow items
                // the next row starts back at the left margin, 300 pixels lower.
                nodeSon.PathViewNode.InternalLocation = new Point(iLocationOfLeftPath_X, iLocationOfTopPath);
                ++j; 
                iLocationOfLeftPath_X += iLeftToTopHeight;
                if(j % nodesPerRow == 0) {
                    iLocationOfLeftPath_X = leftMargin;
                    iLocationOfTopPath += topMargin;
                }
            }

            // Edges that start at a dummy are skipped; each chain is handled once, from the real
            // item where it starts.
            foreach (Edge<LayoutItem> edge in graphTmp.Edges)
            {
                if (!edge.Source.Dummy)
                {
                    PathViewNode nodeSource = edge.Source.PathViewNode;
                    LayoutItem target = edge.Target;
                    // get all knots
                    List<Point> knots = new List<Point>();
                    // Follows the chain to its real end. Every dummy was created with exactly one
                    // outgoing edge, so the first successor is the next link.
                    while (target.Dummy)
                    {
                        knots.Add(target.DummyLocation);
                        target = graphTmp.Successors(target)[0];
                    }
                    PathViewNode nodeTarget = target.PathViewNode;
                    // The chain's two real ends identify the original relationship whose knots are
                    // rewritten.
                    PathViewRelationship relationship = (PathViewRelationship)pathView.RelationshipFor(nodeSource, nodeTarget);
                    IList<PathViewRelationshipKnot> oldKnots = relationship.DecoratedKnots;
                    relationship.Knots.Clear();
                    int id = 0;
                    foreach (Point knot in knots)
                    {
                        // Decorations and comments are kept by position. Example: one decorated
                        // old knot and three new dummy points give a first knot that keeps the
                        // decoration and two plain knots. Old knots beyond the new count are
                        // dropped.
                        if (id < oldKnots.Count)
                            relationship.Knots.Add(new PathViewRelationshipKnot(knot, oldKnots[id].DecorationIconDescription, oldKnots[id].Comments));
                        else
                            relationship.Knots.Add(new PathViewRelationshipKnot(knot));
                        id++;
                    }

                    // Rebuilds the drawn path now that the knots have moved.
                    CalculateRelationhsipArrow(relationship);
                }
            }
        }

        // Clone levels list
        private List<List<LayoutItem>> CloneLevels(List<List<LayoutItem>> levels)
        {
            // Only the lists are new; both results share the same LayoutItem objects, so a
            // PositionInLevel set through one is seen through the other.
            List<List<LayoutItem>> newLevels = new List<List<LayoutItem>>();
            for (int i = 0; i < levels.Count; i++)
            {
                List<LayoutItem> level = new List<LayoutItem>();
                level.AddRange(levels[i]);
                newLevels.Add(level);
            }
            return newLevels;
        }

        /// <summary>
        /// The body is empty, so the call in OrderLevels has no effect.
        /// </summary>
        private void DebugDumpLevels(List<List<LayoutItem>> levels)
        {
        }

        // Calculate the order of the nodes of the levels so that the number of crossing links are minimized.
        // Implements the according algorithm in Graph Drawing, chapter 4.3 pp. 59
        private List<List<LayoutItem>> OrderLevels(Graph<LayoutItem> graphLayout, List<List<LayoutItem>> levels)
        {
            // Above the limit, the positions seeded by CalculateAutoLayout are kept as they are.
            if (graphLayout.Nodes.Count >= MAX_NODECOUNT_TO_TRY_ORDERING)
                return levels;

            bool success = false;

            // The breadth-first order is the first candidate, and its crossing count is the score
            // to beat.
            List<List<LayoutItem>> bestLevels = FirstOrder(graphLayout, levels);
            int x = Crossing(graphLayout, bestLevels);
            success = x == 0;
            // Even rounds sweep rightwards and odd rounds leftwards (see WMedian). The rounds
            // permute the incoming lists, not the FirstOrder result. bestLevels is replaced by a
            // clone only when a round gives strictly fewer crossings, and the loop ends early once
            // none remain.
            for (int i = 0; i < OPTIMALDEPTH && !success; i++)
            {
                WMedian(graphLayout, levels, i);
                Transpose(graphLayout, levels);
                DebugDumpLevels(levels);
                int c = Crossing(graphLayout, levels);
                if (c < x)
                {
                    bestLevels = CloneLevels(levels);
                    Crossing(graphLayout, levels);
                    Crossing(graphLayout, bestLevels);
                    x = c;
                    success = x == 0;
                }
            }

            // Because both structures share LayoutItem objects, the assignment through bestLevels
            // is the one that remains.
            for (int i = 0; i < levels.Count; i++)
            {
                for (int j = 0; j < levels[i].Count; j++)
                {
                    levels[i][j].PositionInLevel = j;
                    bestLevels[i][j].PositionInLevel = j;
                }
            }

            // The count is discarded; the call is made because Crossing renumbers PositionInLevel
            // to match the order in bestLevels.
            Crossing(graphLayout, bestLevels);

            return bestLevels;
        }

        // Orders nodes of each level by an optimistic breadth-first tree scan. 
        private List<List<LayoutItem>> FirstOrder(Graph<LayoutItem> graphLayout, List<List<LayoutItem>> levels)
        {
            // Level 0 keeps its order. Each deeper level is filled in the order items are reached
            // from the level-0 items in turn, so descendants of earlier roots come first. Only
            // items returned by those traversals are placed.
            List<List<LayoutItem>> newLevels = new List<List<LayoutItem>>();
            foreach (List<LayoutItem> level in levels)
            {
                newLevels.Add(new List<LayoutItem>());
            }
            newLevels[0].AddRange(levels[0]);
            foreach (LayoutItem node in levels[0])
            {
                List<LayoutItem> topLevelItems = GraphTools.CreateTopologicalOrder(graphLayout, node);
                for (int i = 0; i < topLevelItems.Count; i++)
                {
                    // An item reachable from several roots is placed only the first time it is
                    // met.
                    if (!newLevels[topLevelItems[i].Level].Contains(topLevelItems[i]))
                        newLevels[topLevelItems[i].Level].Add(topLevelItems[i]);
                }
            }
            return newLevels;
        }


        /**
         * Weighted median of adjacent level meridian values calculation. 
         * Permutes a level by the weighted median values of the connection to 
         * the adjacent level. 
         * 
         * Implements the according algorithm in Graph Drawing, chapter 4.3.3 pp. 63
         */ 
        private void WMedian(Graph<LayoutItem> graphLayout, List<List<LayoutItem>> levels, int iIteration)
        {
            // Even iterations go down the levels, starting at 1, and use the level before as
            // reference. Odd iterations go from level 0 up to the last but one and use the level
            // after. Each level is sorted by the median position of its neighbours there.
            if (iIteration%2==0)
            {
                for (int i = 1; i < levels.Count; i++)
                {
                    foreach (LayoutItem node in levels[i])
                    {
                        node.Meridian = MedianValue(graphLayout, node, levels[i - 1]);
                    }
                    // List.Sort is not stable, so items with equal medians may change their
                    // relative order.
                    SortLevel(levels[i], false);

                    // move all levelsUnconnected to the front of the level
                    List<LayoutItem> levelsUnconnected = new List<LayoutItem>();
                    int iIndexAfterUnconnected = 0;
                    // Items with no neighbour in the reference level have a median of -1 and sort
                    // to the front.
                    while (levels[i][iIndexAfterUnconnected].Meridian<0)
                    {
                        levelsUnconnected.Add(levels[i][iIndexAfterUnconnected]);
                        iIndexAfterUnconnected++;
                    } 
                    for(int j = 0; j <= iIndexAfterUnconnected-1; j++)
                    {
                        levels[i].RemoveAt(0);
                    }

                    SortLevel(levelsUnconnected, true);
                    for (int j = 0; j < levelsUnconnected.Count; j++)
                    {
                        // SortLevel has just renumbered positions, so the items pulled off carry
                        // positions 0 to k-1. Reinserting at those indices puts them back at the
                        // front in their sorted order.
                        levels[i].Insert(levelsUnconnected[j].PositionInLevel, levelsUnconnected[j]);
                    }

                    for (int j = 0; j < levels[i].Count; j++)
                        levels[i][j].PositionInLevel = j;
                }
                return;
            }
            for (int i = 0; i < levels.Count - 1; i++)
            {
                foreach (LayoutItem node in levels[i])
                {
                    node.Meridian = MedianValue(graphLayout, node, levels[i + 1]);
                }
                SortLevel(levels[i], false);

                // move all levelsUnconnected to the front of the level
                List<LayoutItem> levelsUnconnected = new List<LayoutItem>();
                int iIndexAfterUnconnected = 0;
                // Same step as in the downward sweep. MedianValue yields -1 or a value of at least
                // 0, so this test matches the < 0 test there.
                while (levels[i][iIndexAfterUnconnected].Meridian == -1)
                {
                    levelsUnconnected.Add(levels[i][iIndexAfterUnconnected]);
                    iIndexAfterUnconnected++;
                }
                for (int j = 0; j <= iIndexAfterUnconnected - 1; j++)
                {
                    levels[i].RemoveAt(0);
                }

                SortLevel(levelsUnconnected, true);
                for (int j = 0; j < levelsUnconnected.Count; j++)
                {
                    levels[i].Insert(levelsUnconnected[j].PositionInLevel, levelsUnconnected[j]);
                }

                for (int j = 0; j < levels[i].Count; j++)
                    levels[i][j].PositionInLevel = j;
            }
        }

        /// <summary>
        /// Works on the half-open range from left up to right, and recurses only when it holds more
        /// than one element.
        /// </summary>
        private void Quicksort<T>(List<T> a, int left, int right, Comparison<T> comparer)
        {
            if (right - left > 1)
            {
                int pivot = GetPivot(a, left, right);
                pivot = Partition(a, left, right, pivot, comparer);
                Quicksort(a, left, pivot, comparer);
                Quicksort(a, pivot + 1, right, comparer);
            }
        }

        private int GetPivot<T>(List<T> a ,int left, int right)
        {
            Random random = new Random();
            // Random.Next excludes its upper bound, so the index falls between left and right - 2.
            return random.Next(left, right - 1);
        }

        private int Partition<T>(List<T> a, int left, int right, int pivot, Comparison<T> comparer)
        {
            T pivotValue = a[pivot];
            Swap(a, right - 1, pivot);
            int storeIndex = left;
            for (int i = left; i < right - 2; i++)
            {
                if (comparer(a[i], pivotValue) <= 0)
                {
                    Swap(a, storeIndex, i);
                    storeIndex++;
                }
            }
            Swap(a, right - 1, storeIndex);
            return storeIndex;
        }

        /// <summary>
        /// Exchanges the two entries in place.
        /// </summary>
        private void Swap<T>(List<T> a, int x, int y)
        {
            T temp = a[x];
            a[x] = a[y];
            a[y] = temp;
        }

        /// <summary>
        /// With byPos the level is ordered by stored PositionInLevel and positions are left as they
        /// are. Otherwise it is ordered by Meridian and positions are renumbered to the new
        /// indices. Both comparers put null entries before items.
        /// </summary>
        private void SortLevel(List<LayoutItem> level, bool byPos)
        {
            Comparison<LayoutItem> comparer = byPos 
                ? (LayoutItem a, LayoutItem b) => 
                    {
                        if (a != null && b != null)
                        {
                            return a.PositionInLevel.CompareTo(b.PositionInLevel);
                        }
                        if (b != null)
                        {
                            return -1;
                        }
                        if (a != null)
                        {
                            return 1;
                        }
                        return 0;
                    } 
                : (Comparison<LayoutItem>)((LayoutItem a, LayoutItem b) =>
                    {
                        if (a != null && b != null)
                        {
                            return a.Meridian.CompareTo(b.Meridian);
                        }
                        if (b != null)
                        {
                            return -1;
                        }
                        if (a != null)
                        {
                            return 1;
                        }
                        return 0;
                    });

            level.Sort(comparer);
            if(!byPos)
                for (int i = 0; i < level.Count; i++)
                {
                    level[i].PositionInLevel = i;
                }
        }

        // calculate the median of the positions of adjacent level
        private float MedianValue(Graph<LayoutItem> graphLayout, LayoutItem layoutItem, List<LayoutItem> adjLevel)
        {
            for (int i = 0; i < adjLevel.Count; i++)
                adjLevel[i].PositionInLevel = i;

            List<LayoutItem> adjacentNodes = new List<LayoutItem>();
            adjacentNodes.AddRange(graphLayout.Successors(layoutItem));
            adjacentNodes.AddRange(graphLayout.Predecessors(layoutItem));
            List<int> positionsInLevel = new List<int>();

            foreach (LayoutItem node in adjacentNodes)
            {
                if(adjLevel.Contains(node))
                    positionsInLevel.Add(node.PositionInLevel);
            }

            positionsInLevel.Sort();

            if(positionsInLevel.Count == 0)
                return -1;

            int median = positionsInLevel.Count / 2;
            if (positionsInLevel.Count % 2 == 1)
                return positionsInLevel[median];
            if (positionsInLevel.Count == 2)
                return (positionsInLevel[0] + positionsInLevel[1]) / 2.0f;

            int left = (positionsInLevel[median - 1] - positionsInLevel[0]);
            int right = (positionsInLevel[positionsInLevel.Count - 1] - positionsInLevel[median]);
            
            return (float)(positionsInLevel[median - 1] * right + positionsInLevel[median] * left) / (float)(left + right);
        }

        /// <summary>
        /// Tries swapping each adjacent pair in every level and keeps a swap only if the crossings
        /// next to that level strictly drop; otherwise the pair is swapped back. Passes repeat
        /// while one improves, up to five.
        /// </summary>
        private void Transpose(Graph<LayoutItem> graphLayout, List<List<LayoutItem>> levels)
        {
            bool improved = true;
            const int MAX_TRANSPOSITION = 5;
            int iTranspositionCount = 0;
            while (improved)
            {
                if (iTranspositionCount >= MAX_TRANSPOSITION)
                    return;
                improved = false;
                iTranspositionCount++;
                for (int i = 0; i < levels.Count; i++)
                {
                    for (int j = 0; j <= levels[i].Count - 2; j++)
                    {
                        LayoutItem v = levels[i][j];
                        LayoutItem w = levels[i][j + 1];
                        // Crossing renumbers PositionInLevel from list order, so the before and
                        // after counts depend only on how the lists are ordered.
                        int oldle = Crossing(graphLayout, levels, i);
                        int kassaV = levels[i][j].PositionInLevel;
                        levels[i][j] = (w);
                        levels[i][j].PositionInLevel = levels[i][j + 1].PositionInLevel;
                        levels[i][j + 1] = (v);
                        levels[i][j + 1].PositionInLevel = kassaV;
                        int newle = Crossing(graphLayout, levels, i);
                        if (oldle > newle)
                        {
                            improved = true;           
                        }
                        else
                        {
                            kassaV = levels[i][j].PositionInLevel;
                            levels[i][j] = (v);
                            levels[i][j].PositionInLevel = levels[i][j + 1].PositionInLevel;
                            levels[i][j + 1] = (w);
                            levels[i][j + 1].PositionInLevel = kassaV;
                        }
                    }
                }
            }
        }


        ///////////////////
        // crossing calculation
        private int Crossing(Graph<LayoutItem> graphLayout, List<List<LayoutItem>> levels)
        {
            // Sums the crossings between each pair of neighbouring levels.
            int crossing = 0;
            for (int i = 0; i < levels.Count - 1; i++)
            {
                crossing += Crossing(graphLayout, levels[i], levels[i + 1]);
            }
            return crossing;
        }
        // calculate the number of links crossings in the direct neighborhood of the level iLevel
        private int Crossing(Graph<LayoutItem> graphLayout, List<List<LayoutItem>> levels, int iLevel)
        {
            // Counts crossings on both sides of one level. The first level has no level before it
            // and the last has none after it, so only one side is counted for them.
            int fCrossing = 0;
            List<LayoutItem> level = levels[iLevel];
            if (iLevel > 0)
            {
                List<LayoutItem> level1 =levels[iLevel - 1];
                fCrossing += Crossing(graphLayout, level1, level);
            }
            if (iLevel < levels.Count - 1)
            {
                List<LayoutItem> num2 = levels[iLevel + 1];
                fCrossing += Crossing(graphLayout, level, num2);
            }
            return fCrossing;
        }
        // calculate number of crossings in between two levels
        private int Crossing(Graph<LayoutItem> graphLayout, List<LayoutItem> level1, List<LayoutItem> level2)
        {
            // Renumbers both levels and then records each edge from level1 as a pair of positions.
            // Two edges cross when their ends are strictly inverted. Example: (0,1) and (1,0)
            // count one crossing, while edges sharing an end count none. Every pair of edges is
            // compared.
            List<Pair<int, int>> lstConnectionsLevels = new List<Pair<int, int>>();
            for (int i = 0; i < level1.Count; i++)
            {
                level1[i].PositionInLevel = i;
            }
            for (int j = 0; j < level2.Count; j++)
            {
                level2[j].PositionInLevel = j;
            }
            foreach (LayoutItem item in level1)
            {
                foreach (LayoutItem item2 in graphLayout.Successors(item))
                {
                    lstConnectionsLevels.Add(new Pair<int, int>(item.PositionInLevel, item2.PositionInLevel));
                }
            }
            int crossing = 0;
            for (int i = 0; i < lstConnectionsLevels.Count; i++)
            {
                Pair<int, int> pair = lstConnectionsLevels[i];
                for (int k = i + 1; k < lstConnectionsLevels.Count; k++)
                {
                    Pair<int, int> pair2 = lstConnectionsLevels[k];
                    if ((((pair2.A < pair.A) && (pair2.B > pair.B)) || ((pair2.A > pair.A) && (pair2.B < pair.B))))
                    {
                        crossing++;
                    }
                }
            }
            return crossing;
        }

        #endregion

        #endregion

        #region IHierarchicalControlLookAndFeel Members

        /// <summary>
        /// Nothing is painted behind the nodes.
        /// </summary>
        public void DrawBackground(BaseHierarchicalControl aControl, Canvas canvas)
        {
            return;
        }

        public void DrawDecoration(BaseHierarchicalControl aControl, Canvas canvas)
        {
            return;
        }

        /// <summary>
        /// In automatic mode nothing is recomputed and false is returned. Otherwise the paths of
        /// all relationships to the node's children and from its parents are rebuilt from its new
        /// position, and true is returned.
        /// </summary>
        public bool NodeMoved(BaseHierarchicalControl aControl, HierarchicalNode node)
        {
            if (AutoLayout)
                // If Automatic Layout is on, do nothing 
                return false;

            foreach (HierarchicalNode child in node.Children)
            {
                CalculateRelationhsipArrow((PathViewRelationship)aControl.RelationshipFor(node, child));
            }
            foreach (HierarchicalNode parent in node.Parents)
            {
                CalculateRelationhsipArrow((PathViewRelationship)aControl.RelationshipFor(parent, node));
            }
            return true;
        }

        #endregion

        #region Relationship Layout, draw and poygon stuff

        /// <summary>
        /// Moves no nodes; only rebuilds every relationship path from the current positions and
        /// knots.
        /// </summary>
        public void CalculateManualLayout(PathView pathView)
        {
            foreach (PathViewRelationship relationship in pathView.Relationships)
            {
                CalculateRelationhsipArrow(relationship);
            }
        }

        /// <summary>
        /// The path runs from the centre of the source through each knot in order. Its last segment
        /// is cut where it first meets the target polygon, so the arrow ends at the node's outline.
        /// When no crossing point is found, the path ends at the target centre.
        /// </summary>
        public void CalculateRelationhsipArrow(PathViewRelationship relationship)
        {
            PathViewNode source = (PathViewNode)relationship.Source;
            PathViewNode target = (PathViewNode)relationship.Target;

            Point p1 = source.InternalLocation + new Size(source.Size.Width / 2, source.Size.Height / 2);
            Point p2 = target.InternalLocation + new Size(target.Size.Width / 2, target.Size.Height / 2);
            // The path is cleared first, so repeated calls replace the old path instead of adding
            // to it.
            relationship.Path.Reset();
            Point ptIntersec;
            if (relationship.Knots.Count == 0)
            {
                if (PolygonIntersection(p1, p2, target.Polygon, out ptIntersec))
                    relationship.Path.AddLine(p1, ptIntersec);
                else
                    relationship.Path.AddLine(p1, p2);
            }
            else
            {
                relationship.Path.AddLine(p1, relationship.Knots[0].Location);
                Point ptPrev = relationship.Knots[0].Location;
                for (int i = 1; i < relationship.Knots.Count; i++)
                {
                    relationship.Path.AddLine(ptPrev, relationship.Knots[i].Location);
                    ptPrev = relationship.Knots[i].Location;
                }
                if (PolygonIntersection(ptPrev, p2, target.Polygon, out ptIntersec))
                    relationship.Path.AddLine(ptPrev, ptIntersec);
                else
                    relationship.Path.AddLine(ptPrev, p2);
            }
        }


        #region IHierarchicalRelationshipLayout Members

        public void DoRelationshipLayout(HierarchicalRelationship aRelationship)
        {    
            return;
        }
        #endregion

        #region IHierarchicalRelationshipLookAndFeel Members

        /// <summary>
        /// Draws with a black arrow-capped pen that the source node's branching then configures:
        /// its Branching when the target is in Branching.NodesTo, otherwise its DefaultBranching.
        /// Anti-aliasing is forced on for the draw and set back afterwards. The pen and cap are
        /// disposed after use.
        /// </summary>
        public void DrawRelationship(HierarchicalRelationship aRelationship, Canvas aCanvas)
        {
            PathViewRelationship relationship = (PathViewRelationship)aRelationship;
            bool bAntiAliasing = aCanvas.AntiAliasing;
            AdjustableArrowCap PathViewCap = new AdjustableArrowCap(4 , 4 );
            Pen penRelationship = new Pen(Color.Black, PENWIDTH_RELATIONSHIP);
            penRelationship.CustomEndCap = PathViewCap;
            bool both = relationship.PathViewNodeSource.Selected && relationship.PathViewNodeTarget.Selected;

            bool NodesGotBranching = 
                !relationship.PathViewNodeSource.Branching.NodesTo.Contains( relationship.PathViewNodeTarget);

            if (!NodesGotBranching)
                relationship.PathViewNodeSource.Branching.ConfigurePen(relationship.PathViewNodeTarget, penRelationship, false);
            else
                relationship.PathViewNodeSource.DefaultBranching.ConfigurePen(relationship.PathViewNodeTarget, penRelationship, false);

            // Doubles the width when both ends are selected; a pen width of 0 becomes 2 instead of
            // staying at 0.
            if (both)
                penRelationship.Width = (penRelationship.Width == 0 ? 2.0f : penRelationship.Width * 2 ); // Resolving a width by not letting it go to ZERO
            aCanvas.AntiAliasing = true;
            aCanvas.DrawPath(penRelationship, aRelationship.Path);
            aCanvas.AntiAliasing = bAntiAliasing;
            penRelationship.Dispose();
            PathViewCap.Dispose();
        }

        /// <summary>
        /// Uses the same choice of branching as DrawRelationship for the pen colour. The knots are
        /// filled in that colour, made fully opaque, with white lettering, and then the chosen
        /// branching draws its own decorations.
        /// </summary>
        public void DrawRelationshipDecorations(PathViewRelationship relationship, Canvas aCanvas)
        {
            bool NodesGotBranching = 
                !relationship.PathViewNodeSource.Branching.NodesTo.Contains(relationship.PathViewNodeTarget); 
            bool bAntiAliasing = aCanvas.AntiAliasing;
            Pen penRelationship = new Pen(Color.Black, PENWIDTH_RELATIONSHIP);            
            if (!NodesGotBranching)
                relationship.PathViewNodeSource.Branching.ConfigurePen(relationship.PathViewNodeTarget, penRelationship, false);
            else
                relationship.PathViewNodeSource.DefaultBranching.ConfigurePen(relationship.PathViewNodeTarget, penRelationship, false);
                
            aCanvas.AntiAliasing = true;
            Brush fBrush = new SolidBrush(Color.FromArgb(255, penRelationship.Color));
            Brush fBrushLetter = new SolidBrush(Color.White);
            foreach (PathViewRelationshipKnot knot in relationship.Knots)
            {
                knot.DrawOnRelationhip(aCanvas, fBrush, fBrushLetter, relationship);
            }
            if (!NodesGotBranching)
                relationship.PathViewNodeSource.Branching.DrawRelationshipDecorations(aCanvas, relationship);
            else
                relationship.PathViewNodeSource.DefaultBranching.DrawRelationshipDecorations(aCanvas, relationship);

            aCanvas.AntiAliasing = bAntiAliasing;
            fBrushLetter.Dispose();
            fBrush.Dispose();
            penRelationship.Dispose();
        }

        /// <summary>
        /// Tests the polygon's edges in point order and returns the first one the segment meets,
        /// which need not be the one nearest p1. The closing edge from the last point back to the
        /// first is tested last.
        /// </summary>
        public bool PolygonIntersection(Point p1, Point p2, Point[] ptsPolygon, out Point ptIntersect)
        {
            ptIntersect = new Point();
            for (int i = 0; i < ptsPolygon.Length - 1; i++)
            {
                if (Intersection(ptsPolygon[i], ptsPolygon[i + 1], p1, p2, out ptIntersect))
                    return true;
            }
            return Intersection(ptsPolygon[ptsPolygon.Length - 1], ptsPolygon[0], p1, p2, out ptIntersect);
        }

        /// <summary>
        /// Writes both lines as a*x + b*y + c = 0 and solves with Cramer's rule. Integer division
        /// truncates, so the point is approximate. Example: (0,0)-(10,0) against (5,-5)-(5,5) gives
        /// x = 100, X = 500 / 100 = 5 and Y = 0; the point (5,0) lies in both boxes, so the result
        /// is true.
        /// </summary>
        public bool Intersection(Point p1, Point p2, Point q1, Point q2, out Point ptIntersect)
        {
            int a = (p2.Y - p1.Y);
            int b = (p1.X - p2.X);
            int c = (p2.X * p1.Y - p1.X * p2.Y);

            int d = (q2.Y - q1.Y);
            int e = (q1.X - q2.X);
            int f = (q2.X * q1.Y - q1.X * q2.Y);

            int x = (a * e - d * b);
            // A zero determinant means the lines are parallel or the same line; both give no
            // single point.
            if (x == 0)
            {
                ptIntersect = new Point(0, 0);
                return false; // The lines are parallel to each other they will never meet
            }
            ptIntersect = new Point(0, 0);
            ptIntersect.X = (b * f - e * c) / x;
            ptIntersect.Y = (d * c - a * f) / x;

            // The point is on the infinite lines; checking both bounding boxes limits it to the
            // two segments.
            return PtInSegmentRect(ptIntersect, p1, p2) && PtInSegmentRect(ptIntersect, q1, q2);
        }

        /// <summary>
        /// The box test includes its edges, so a point on an end or a side passes.
        /// </summary>
        protected bool PtInSegmentRect(Point ptTest, Point pt1, Point pt2)
        {
            return ((ptTest.X <= Math.Max(pt1.X, pt2.X)) && (ptTest.X >= Math.Min(pt1.X, pt2.X)) &&
                (ptTest.Y <= Math.Max(pt1.Y, pt2.Y)) && (ptTest.Y >= Math.Min(pt1.Y, pt2.Y)));
        }

        #region static methods

        /// <summary>
        /// returns the middle point of the segment.
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <returns></returns>
        public static Point MiddlePointInSegment(Point pt1, Point pt2)
        {
            return PointInSegment(pt1, pt2, 0.5f);
        }

        /// <summary>
        /// returns a point in segment.
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <returns></returns>
        public static Point PointInSegment(Point pt1, Point pt2, float t)
        {
            // Linear interpolation rounded to whole pixels: t = 0 gives pt1 and t = 1 gives pt2.
            // Example: (0,0), (10,6) with t = 0.5 gives (5,3).
            PointF p = new PointF(pt1.X + (pt2.X - pt1.X) * t,
                                  pt1.Y + (pt2.Y - pt1.Y) * t);
            return Point.Round(p);
        }

        /// <summary>
        /// Projects pt onto the line through the two points. u is not limited to 0 to 1, so the
        /// result can lie beyond either end. Example: pt (5,5) on (0,0)-(10,0) gives u = 50 / 100 =
        /// 0.5 and (5,0). Equal end points return that point.
        /// </summary>
        protected Point NearestSegmentPointTo(Point pt, Point ptSegment1, Point ptSegment2)
        {
            if (ptSegment1 == ptSegment2)
                return ptSegment1;

            float u = (float)(Math.Pow(ptSegment2.X - ptSegment1.X, 2) + Math.Pow(ptSegment2.Y - ptSegment1.Y, 2));
            u = ((pt.X - ptSegment1.X) * (ptSegment2.X - ptSegment1.X) + (pt.Y - ptSegment1.Y) * (ptSegment2.Y - ptSegment1.Y)) / u;
            PointF ptPerp = new PointF(ptSegment1.X + u * (ptSegment2.X - ptSegment1.X),
                                    ptSegment1.Y + u * (ptSegment2.Y - ptSegment1.Y));
            return Point.Round(ptPerp);
        }

        /// <summary>
        /// Checks every consecutive pair of points and keeps the smallest squared distance; on a
        /// tie the earlier segment wins. iSegment is the index of the first point of the chosen
        /// segment, and at least two points are needed.
        /// </summary>
        public Point NearestPolySegmentPointTo(Point pt, IList<Point> ptsSegment, out int iSegment)
        {
            Point ptNear = this.NearestSegmentPointTo(pt, ptsSegment[0], ptsSegment[1]);
            double dblMinDist = (pt.X - ptNear.X) * (pt.X - ptNear.X) + (pt.Y - ptNear.Y) * (pt.Y - ptNear.Y);
            iSegment = 0;

            for (int i = 1; i < ptsSegment.Count - 1; i++)
            {
                Point ptNextNear = this.NearestSegmentPointTo(pt, ptsSegment[i], ptsSegment[i + 1]);
                double dblMinNextDist = (pt.X - ptNextNear.X) * (pt.X - ptNextNear.X) + (pt.Y - ptNextNear.Y) * (pt.Y - ptNextNear.Y);

                if (dblMinNextDist < dblMinDist)
                {
                    dblMinDist = dblMinNextDist;
                    ptNear = ptNextNear;
                    iSegment = i;
                }
            }
            return ptNear;
        }

        #endregion

        #endregion

        #endregion

        #region IDisposable Members

        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be allowed
        // to override this method.
        public void Dispose()
        {
            // Dispose of the resources.
            Dispose(true);
            // Take yourself off of the finalization queue
            // to prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method
        // does not get called.
        // It gives your base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.

        ~PathViewLookAndFeel()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion

        #region IHierarchicalRelationshipLayout Members

        /// <summary>
        /// Moving between neighbouring nodes is not supported by this layout; each of these four
        /// lookups throws.
        /// </summary>
        public HierarchicalNode GetRightNode(HierarchicalNode node)
        {
            throw new NotSupportedException();
        }

        public HierarchicalNode GetLeftNode(HierarchicalNode node)
        {
            throw new NotSupportedException();
        }

        public HierarchicalNode GetUpperNode(HierarchicalNode node)
        {
            throw new NotSupportedException();
        }

        public HierarchicalNode GetLowerNode(HierarchicalNode node)
        {
            throw new NotSupportedException();
        }

        #endregion

        // A node of the layout grid, either a path view node or a dummy
        public class LayoutItem
        {
            /// <summary>
            /// Real items start at -1 until leveled; dummies receive their level when created.
            /// </summary>
            private int iLevel;
            private bool bDummy;
            private PathViewNode pathViewNode;
            /// <summary>
            /// Set by WMedian from MedianValue; -1 marks an item with no neighbour in the reference
            /// level.
            /// </summary>
            public float Meridian;
            /// <summary>
            /// Index within its level list, rewritten by Crossing, MedianValue, SortLevel, WMedian
            /// and OrderLevels whenever order matters.
            /// </summary>
            public int PositionInLevel;
            /// <summary>
            /// Used only by dummies, as the knot point copied into the relationship.
            /// </summary>
            private Point ptDummyLocation = new Point(0, 0);

            /// <summary>
            /// Builds a dummy, which has no PathViewNode.
            /// </summary>
            public LayoutItem(int iLevel)
            {
                this.iLevel = iLevel;
                this.bDummy = true;
                pathViewNode = null;
            }

            /// <summary>
            /// Builds the item for a real node, with no level yet.
            /// </summary>
            public LayoutItem(PathViewNode pathViewNode)
            {
                this.iLevel = -1;
                this.bDummy = false;
                this.pathViewNode = pathViewNode;
            }

            public int Level
            {
                get 
                {
                    return iLevel;
                }
                set
                {
                    iLevel = value;
                }
            }

            public PathViewNode PathViewNode
            {
                get 
                {
                    return pathViewNode;
                }
            }

            public Point DummyLocation
            {
                get 
                {
                    return ptDummyLocation;
                }
                set
                {
                    ptDummyLocation = value;
                }
            }

            public bool Dummy
            {
                get 
                {
                    return bDummy;
                }
            }

            /// <summary>
            /// For a real item this calls ToString on its node; dummies print a fixed word instead.
            /// </summary>
            public override string ToString()
            {
                return (Dummy == true ? "Dummy " : pathViewNode.ToString()) + " L: " + Level + "." + PositionInLevel + " M:"
                    + Meridian;
            }
        }
    }
}

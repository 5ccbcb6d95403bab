/*
 * Builds small diagrams of 100×100 nodes with 10-pixel padding and checks the behavior the path
 * views rely on: subtrees joining and leaving a control with their relationships, hit testing,
 * visibility, filtering, zoom conversions and panel growth. Each test makes its own control and
 * nodes.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SelleDor.Components.WinForms.HierarchicalComponent;
using Xunit;

namespace Selledor.Tests.Gui
{
    /// <summary>
    /// The rules of the hierarchical diagram (028) that the path views rest on.
    /// </summary>
    public class HierarchicalControlTests
    {
        /// <summary>
        /// The padding leaves an inner area from 10 to 109 on each axis of a node at the origin,
        /// which the hit tests probe.
        /// </summary>
        private static HierarchicalNode Box(string name, int x, int y)
        {
            return new HierarchicalNode(name) { Size = new Size(100, 100), Padding = new Padding(10), Location = new Point(x, y) };
        }

        [Fact]
        public void ChildrenJoinAndLeaveTheControlWithTheirRelationships()
        {
            BaseHierarchicalControl control = new BaseHierarchicalControl();
            HierarchicalNode parent = Box("parent", 0, 0);
            HierarchicalNode child = Box("child", 300, 0);
            HierarchicalNode grandChild = Box("grandchild", 600, 0);
            // The grandchild is attached while child has no owner, so adding child to a node in
            // the control must bring the whole subtree in with both relationships.
            child.AddChild(grandChild, false);
            control.AddNode(parent);

            parent.AddChild(child, false);
            Assert.Equal(new[] { parent, child, grandChild }, control.Nodes);
            Assert.Same(control, grandChild.Owner);
            Assert.NotNull(control.RelationshipFor(parent, child));
            Assert.NotNull(control.RelationshipFor(child, grandChild));

            // Removal takes the subtree and both relationships out of the control, but child keeps
            // its own tie to grandChild.
            parent.RemoveChild(child, false);
            Assert.Equal(new[] { parent }, control.Nodes);
            Assert.Null(child.Owner);
            Assert.Empty(control.Relationships);
            Assert.Empty(parent.Children);
            Assert.Equal(new[] { grandChild }, child.Children);
        }

        [Fact]
        public void OnlyTheInnerAreaOfAVisibleNodeIsHit()
        {
            BaseHierarchicalControl control = new BaseHierarchicalControl();
            HierarchicalNode a = Box("a", 0, 0);
            HierarchicalNode b = Box("b", 300, 0);
            control.AddNode(a);
            // This overload adds b under a, so a relationship joins them.
            control.AddNode(a, b);

            // (10, 10) and (109, 109) are the inner corners; (5, 5) lies in the padding and (115,
            // 50) past the node, so both miss.
            Assert.Same(a, control.NodeFromPoint(new Point(10, 10)));
            Assert.Same(a, control.NodeFromPoint(new Point(109, 109)));
            Assert.Null(control.NodeFromPoint(new Point(5, 5)));
            Assert.Null(control.NodeFromPoint(new Point(115, 50)));

            b.Visible = false;
            // Hiding b removes it from hit testing and hides the relationship ending at it.
            Assert.Null(control.NodeFromPoint(new Point(350, 50)));
            Assert.False(control.RelationshipFor(a, b).Visible);
            b.Visible = true;
            Assert.True(control.RelationshipFor(a, b).Visible);
        }

        private class NameFilter : HierarchyFilter
        {
            public override void FilterBegins(BaseHierarchicalControl theControl) { }
            public override void FilterEnds(BaseHierarchicalControl theControl) { }
            public override bool FilterNode(BaseHierarchicalControl theControl, HierarchicalNode aNode)
            {
                // Reads the name from Tag, where the node constructor has put it.
                return ((string)aNode.Tag).StartsWith("keep");
            }
        }

        [Fact]
        public void TheFilterDecidesWhichNodesAreShownUnlessItIsOff()
        {
            BaseHierarchicalControl control = new BaseHierarchicalControl();
            HierarchicalNode kept = Box("keep me", 0, 0);
            HierarchicalNode dropped = Box("drop me", 300, 0);
            control.AddNode(kept);
            control.AddNode(dropped);

            control.Filter = new NameFilter();
            Assert.Equal(new[] { kept }, control.FilteredNodes);
            Assert.True(kept.Filtered);
            Assert.False(dropped.Filtered);

            // Turning Filtered off shows every node while the filter stays assigned.
            control.Filtered = false;
            Assert.Equal(new[] { kept, dropped }, control.FilteredNodes);
        }

        [Fact]
        public void ZoomScalesDiagramUnitsAndClientPointsMapBack()
        {
            BaseHierarchicalControl control = new BaseHierarchicalControl();
            int atOne = control.Converter.MillimitersToPixels(1000, UnitConverter.Direction.Horizontal);
            control.Zoom = 2F;
            // The ±1 band allows for rounding to whole pixels after doubling.
            Assert.InRange(control.Converter.MillimitersToPixels(1000, UnitConverter.Direction.Horizontal), 2 * atOne - 1, 2 * atOne + 1);

            Point pt = new Point(500, 250);
            Point back = control.ToDiagram(control.ToClient(pt));
            Assert.InRange(back.X, 498, 502);
            Assert.InRange(back.Y, 248, 252);
        }

        private class Grower : GrowablePanel
        {
            protected override Size ActivateGrow() { return new Size(100, 80); }
            protected override void DeactivateShrink() { }
        }

        [Fact]
        public void APanelGrowingLeftAndUpKeepsItsRightAndBottomEdgesAndShrinksBack()
        {
            // The bounds end at x 240 and y 120; growing to 100×80 left and up keeps those edges,
            // so left is 240 - 100 = 140 and top is 120 - 80 = 40.
            Grower panel = new Grower { Bounds = new Rectangle(200, 100, 40, 20), GrowDirection = GrowDirectionEnum.Left | GrowDirectionEnum.Up };

            panel.Active = true;
            Assert.Equal(Rectangle.FromLTRB(140, 40, 240, 120), panel.Bounds);

            panel.Active = false;
            Assert.Equal(new Rectangle(200, 100, 40, 20), panel.Bounds);
        }
        [Fact]
        public void ADecoratedNodeWithoutAnOwnerCanBeMoved()
        {
            HierarchicalNode node = Box("alone", 0, 0);
            // The node has no owner, so moving it with a decorator attached must not depend on a
            // control.
            node.AddDecorator(new HierarchicalNodeDecorator(), false);
            node.Location = new Point(50, 40);
            Assert.Equal(new Point(50, 40), node.Location);
        }
    }
}

namespace SelleDor.Components.WinForms.HierarchicalComponent
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A BaseHierarchicalControl that lays out and draws itself, its nodes and its relationships
    /// through a look-and-feel provider.
    /// </summary>
    public class HierarchicalControl : BaseHierarchicalControl
    {
        protected IHierarchicalControlLookAndFeelProvider aLookAndFeelProvider;

        public HierarchicalControl(IHierarchicalControlLookAndFeelProvider aProvider)
        {
            aLookAndFeelProvider = aProvider;
        }

        /// <summary>
        /// Setting it hands every node the new node look and feel and lays the control out.
        /// </summary>
        public IHierarchicalControlLookAndFeelProvider LookAndFeelProvider
        {
            get { return aLookAndFeelProvider; }
            set
            {
                aLookAndFeelProvider = value;
                foreach (HierarchicalNode node in nodes)
                {
                    OnNodeOwnerChanging(node);
                }
                ForceLayout();
            }
        }

        /// <summary>
        /// A node joining the control takes the provider's node look and feel.
        /// </summary>
        protected override void OnNodeOwnerChanging(HierarchicalNode aNode)
        {
            if (aLookAndFeelProvider != null)
            {
                aNode.LookAndFeelProvider = aLookAndFeelProvider.NodeLookAndFeelProvider;
            }
        }

        /// <summary>
        /// Sizes every node, places them through the control layout, routes the relationships
        /// and fits the scroll area.
        /// </summary>
        protected override void LayoutControl()
        {
            if (aLookAndFeelProvider != null)
            {
                foreach (HierarchicalNode node in nodes)
                {
                    if (node.LookAndFeelProvider != null)
                    {
                        node.LookAndFeelProvider.NodeLayout.DoNodeLayout(node);
                    }
                }
                aLookAndFeelProvider.ControlLayout.DoControlLayout(this);
                IHierarchicalRelationshipLayout relationshipLayout = aLookAndFeelProvider.RelationshipLookAndFeelProvider.RelationshipLayout;
                foreach (HierarchicalRelationship relationship in relationships)
                {
                    relationshipLayout.DoRelationshipLayout(relationship);
                }
            }
            base.LayoutControl();
        }

        protected void DrawRelationships(Canvas aCanvas)
        {
            IHierarchicalRelationshipLookAndFeel lookAndFeel = aLookAndFeelProvider.RelationshipLookAndFeelProvider.RelationshipLookAndFeel;
            foreach (HierarchicalRelationship relationship in relationships)
            {
                if (relationship.Visible)
                {
                    lookAndFeel.DrawRelationship(relationship, aCanvas);
                }
            }
        }

        /// <summary>
        /// Background, relationships, the nodes in the clipping area, then the decoration.
        /// </summary>
        protected override void ControlPaint(PaintEventArgs pe)
        {
            if (aLookAndFeelProvider == null)
            {
                return;
            }
            System.Drawing.Drawing2D.GraphicsState state = pe.Graphics.Save();
            pe.Graphics.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            Canvas aCanvas = new Canvas(pe.Graphics, aConverter, false);
            aLookAndFeelProvider.ControlLookAndFeel.DrawBackground(this, aCanvas);
            DrawRelationships(aCanvas);
            UpdateDamagedNodes(GetClipRectangle(pe.ClipRectangle));
            foreach (HierarchicalNode node in damagedNodes)
            {
                node.Paint(aCanvas);
            }
            aLookAndFeelProvider.ControlLookAndFeel.DrawDecoration(this, aCanvas);
            pe.Graphics.Restore(state);
        }
    }
}

/*
 * Shows an editable diagram of task and milestone nodes joined by relationships, where a
 * relationship may bend through knots and some knots carry a decoration icon with comments. The
 * control keeps its own list of selected nodes. Structural edits go through Try… methods that
 * first raise a cancellable event. Each right-click rebuilds one shared context menu from built-in
 * items plus command lists the host supplies, and the target of the click is remembered in fields
 * for the menu handlers to read. Without auto layout, new nodes are placed from a running position
 * that steps across the visible area in rows.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using SelleDor.Components.WinForms.HierarchicalComponent;
using Selledor.Utils.Graph;
using Selledor.Baseline.GUI.Common;
using Selledor.Utils.Events;
using Selledor.Baseline.GUI.Common.Properties;
using System.Drawing.Drawing2D;

namespace Selledor.Baseline.GUI.PathManager {
    /// <summary>
    /// Uses members of HierarchicalControl directly, such as nodes, relationships, damagedNodes and
    /// aConverter. Every node it handles is cast to PathViewNode, so only nodes of that type may be
    /// added.
    /// </summary>
    public class PathView : HierarchicalControl {
        /// <summary>
        /// The zoom limits checked by ZoomIn, ZoomOut and the menu. Zoom changes in steps of 0.5
        /// only while it is strictly inside these bounds, so from 1.0 the reachable levels run from
        /// 0.5 to 3.0.
        /// </summary>
        private const float fMinZoom = 0.5F;
        private const float fMaxZoom = 3.0F;
        /// <summary>
        /// CreateFontForNodeName tries this family first and uses fallbackFontName when the system
        /// gives back a font of another family.
        /// </summary>
        private string preferredFontName        = "Tahoma";
        private string fallbackFontName         = "Tahoma";
        private bool bReadOnly;
        private bool renderMenuesOldStyle = false;
        private bool bAllowBranchingChange      = true;
        /// <summary>
        /// Decides what a left-drag of a node does. Select moves the node. Link, or any other
        /// button, draws a link from it to the node it is dropped on.
        /// </summary>
        private PathViewMouseModeEnum mouseMode = PathViewMouseModeEnum.Select;
        /// <summary>
        /// The selection, kept in the order nodes were added to it. SelectNode and SelectNodes
        /// check IsNodeSelected first, so a node is never listed twice.
        /// </summary>
        private List<PathViewNode> selections   = new List<PathViewNode>();
        /// <summary>
        /// The diagram position, in millimetre units, where the next node added without an explicit
        /// location goes while AutoLayout is off. Reset sets it and
        /// NextLastNodeAddedNoAutoLayoutPosition moves it on.
        /// </summary>
        private Point ptLastNodeAddedNoAutoLayoutPosition = new Point(0, 0);
        private IList<BranchingOption> branchingOptions = new List<BranchingOption>();
        /// <summary>
        /// Gives every new task or milestone its first branching before NodeAdd is raised.
        /// </summary>
        private IDefaultBranchingFactory defaultBranchingFactory;
        private IContainer components;

        private ImageList imageList;
        /// <summary>
        /// These three cursors are built from resource bytes in the constructor and are swapped in
        /// by the mouse handlers: cursorMove while moving a node, cursorLink while linking, and
        /// cursorKnot over a knot.
        /// </summary>
        private Cursor cursorLink   = null;
        private Cursor cursorMove   = null;
        private Cursor cursorKnot   = null;

        /// <summary>
        /// Holds the three decoration choices offered by DecorationDialog. Entry i uses image i
        /// from both imageList and imageList32.
        /// </summary>
        private List<DecorationIconDescription> decorationDescriptions;
        private ToolStripMenuItem toolStripMenuItem_Branching;
        private ToolStripMenuItem toolStripMenuItem_NodeRelate;
        private ToolStripMenuItem toolStripMenuItem_NodeDelete;
        private ToolStripMenuItem toolStripMenuItem_RelationshipDelete;
        private ToolStripMenuItem addKnotToolStripMenuItem;
        private ToolStripMenuItem removeKnotToolStripMenuItem;
        private ToolStripSeparator toolStripSeparatorContext;
        private ToolStripMenuItem toolStripMenuItem_AutoLayout;
        private ToolStripMenuItem toolStripMenuItem_ArrangeNodes;
        private ToolStripSeparator toolStripSeparator;
        private ToolStripMenuItem toolStripMenuItem_ZoomIn;
        private ToolStripMenuItem toolStripMenuItem_ZoomOut;
        private ToolStripMenuItem decorationToolStripMenuItem;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem removeDecorationToolStripMenuItem;
        private ToolStripMenuItem changeDecorationToolStripMenuItem;
        private ImageList imageList32;
        private ToolTip toolTip;
        /// <summary>
        /// Knot drag state. OnMouseDown sets it when a left press lands on a knot, and OnMouseUp
        /// moves that knot and clears it. While it is non-null, relationship clicks and
        /// relationship popups are ignored.
        /// </summary>
        private PathViewRelationship relationshipKnotDragging   = null;
        private int iRelationshipKnotIndexDragging              = 0;
        /// <summary>
        /// Targets of the current context menu. PreparePopUp clears the node and relationship
        /// fields before each popup. The knot pair is looked up again in contextMenuStrip_Opening
        /// from the location where the popup opened.
        /// </summary>
        private PathViewRelationship relationshipSelectionMenuPopUp;
        private PathViewNode nodeSelectionMenuPopUp;
        private PathViewRelationshipKnot knotSelectionPopUpMenu;
        private PathViewRelationship knotRelationshipSelectionPopUpMenu;

        /// <summary>
        /// Items added for one popup only: the custom commands and their separator.
        /// contextMenuStrip_Closed removes and disposes them.
        /// </summary>
        private List<ToolStripItem> toolStripItemsToDelete = new List<ToolStripItem>();
        /// <summary>
        /// Command lists filled by the host. They become extra menu items when a popup opens, and
        /// TryKeyboardDown also matches them as keyboard shortcuts.
        /// </summary>
        private List<MenuCommand> nodePopUpMenuCommands         = new List<MenuCommand>();
        private List<MenuCommand> popUpMenuCommands             = new List<MenuCommand>();
        private List<MenuCommand> relationshipPopUpMenuCommands = new List<MenuCommand>();
        private List<MenuCommand> controlPopUpMenuCommands      = new List<MenuCommand>();
        /// <summary>
        /// The client pixel point where the last popup opened. The knot and decoration handlers
        /// convert it with ToDiagram to find the nearest segment.
        /// </summary>
        private Point ptPopUpLocation                           = new Point();

        /// <summary>
        /// Pixel offset from the dragged node's bounding box to the centre of the link grab square.
        /// DrawMovingBoundingBox sets it, and OnNodeMoved adds it to the drop point.
        /// </summary>
        private Size szLinkDragOffset = new Size(0, 0);
        /// <summary>
        /// Hover events carry no location, so the hover tooltips use this last position recorded by
        /// OnMouseMove.
        /// </summary>
        private Point ptLastMouseMove = new Point(0, 0);

        /// <summary>
        /// The base is given a PathViewLookAndFeel, and the PathViewLookAndFeel property later
        /// casts LookAndFeelProvider back to that type.
        /// </summary>
        public PathView()
            : base(new PathViewLookAndFeel()) {

            defaultBranchingFactory = new DefaultBranchingOption();
            // Runs before InitializeComponent. It needs only the converter and the scroll
            // position, which come from the base control.
            ResetLastNodeAddedNoAutoLayoutPosition();

            // Each stream is disposed once its Cursor has been built from the resource bytes.
            using (MemoryStream ms = new MemoryStream(Properties.Resources.LinkCursor)) {
                cursorLink = new Cursor(ms);
            }
            using (MemoryStream ms = new MemoryStream(Properties.Resources.MoveCursor)) {
                cursorMove = new Cursor(ms);
            }
            using (MemoryStream ms = new MemoryStream(Properties.Resources.KnotCursor)) {
                cursorKnot = new Cursor(ms);
            }

            // Must run before RefreshDecorationDescriptions, which reads images from imageList and
            // imageList32 created here.
            InitializeComponent();

            AllowTabStopOnNodes = false;

            RefreshDecorationDescriptions(true);
        }

        /// <summary>
        /// With creatDescriptions true, builds the three decoration entries from the two image
        /// lists. On every call it then sets the three names again from the resource strings, so
        /// RefreshLanguage can pass false to rename only. Passing false before the list exists, or
        /// with fewer than three entries, throws.
        /// </summary>
        private void RefreshDecorationDescriptions(bool creatDescriptions) {

            if (creatDescriptions) {

                decorationDescriptions = new List<DecorationIconDescription>();
                decorationDescriptions.Add(
                    new DecorationIconDescription(
                        imageList.Images[0],
                        imageList32.Images[0],
                        imageList.TransparentColor,
                        Properties.Resources.pathViewDecoration_document));

                decorationDescriptions.Add(
                    new DecorationIconDescription(
                        imageList.Images[1],
                        imageList32.Images[1],
                        imageList.TransparentColor,
                        Properties.Resources.pathViewDecoration_mail));

                decorationDescriptions.Add(
                    new DecorationIconDescription(
                        imageList.Images[2],
                        imageList32.Images[2],
                        imageList.TransparentColor,
                        Properties.Resources.pathViewDecoration_tools));
            }

            decorationDescriptions[0].Name = Properties.Resources.pathViewDecoration_document;
            decorationDescriptions[1].Name = Properties.Resources.pathViewDecoration_mail;
            decorationDescriptions[2].Name = Properties.Resources.pathViewDecoration_tools;
        }

        //Exposes Graph to save image of graph
        internal Graph<HierarchicalNode> HierarchyGraph {
            get { return this.hierarchyGraph; }
        }

        /// <summary>
        /// Each relationship the base control creates is a PathViewRelationship bound to this view.
        /// Both ends are cast to PathViewNode, so other node types throw InvalidCastException here.
        /// </summary>
        protected override HierarchicalRelationship CreateHierarchicalRelationship(HierarchicalNode aParent, HierarchicalNode aChild) {
            return new PathViewRelationship(
                (PathViewNode) aParent,
                (PathViewNode) aChild,
                this);
        }

        public bool RenderMenuesOldStyle {
            get { return renderMenuesOldStyle; }
            set {
                renderMenuesOldStyle = value;
                // System makes the context menu use the system renderer, and the default uses
                // ManagerRenderMode.
                contextMenuStrip.RenderMode = this.renderMenuesOldStyle ? ToolStripRenderMode.System : ToolStripRenderMode.ManagerRenderMode;
            }
        }

        /// <summary>
        /// ReadOnly blocks linking by drag (a message box is shown instead) and disables the Relate
        /// submenu and the Delete relationship item. Node removal through the menu is not checked
        /// against it.
        /// </summary>
        public bool ReadOnly {
            get { return bReadOnly; }
            set { bReadOnly = value; }
        }

        public string PreferredFontName {
            get { return this.preferredFontName; }
            set {
                this.preferredFontName = value;
            }
        }

        public bool AllowBranchingChange {
            get { return bAllowBranchingChange; }
            set { bAllowBranchingChange = value; }
        }

        /// <summary>
        /// The list is handed out by reference, so callers can change it in place.
        /// </summary>
        internal IList<BranchingOption> BranchingOptions {
            get { return branchingOptions; }
            set { branchingOptions = value; }
        }

        /// <summary>
        /// Called by every AddTask and AddMilestone overload before NodeAdd is raised, so handlers
        /// see a node that already has a branching.
        /// </summary>
        internal IDefaultBranchingFactory DefaultBranchingFactory {
            get { return defaultBranchingFactory; }
            set { defaultBranchingFactory = value; }
        }

        private IList<DecorationIconDescription> DecorationDescriptions {
            get { return decorationDescriptions; }
        }

        /// <summary>
        /// Saves the graphics state, translates by the scroll offset, paints, and restores the
        /// state, so the caller's transform is unchanged. Drawing happens only when a look-and-feel
        /// provider exists.
        /// </summary>
        protected override void ControlPaint(PaintEventArgs pe) {

            GraphicsState gsWorld = pe.Graphics.Save();
            // some drawing must be done in an unscrolled state

            pe.Graphics.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);

            if (null != aLookAndFeelProvider) {

                Canvas aCanvas = new Canvas(pe.Graphics, this.aConverter, false);

                // The damaged node set is refreshed for this clip area first. Both node passes and
                // the name pass draw only those nodes.
                Rectangle rectClipping = GetClipRectangle(pe.ClipRectangle);
                UpdateDamagedNodes(rectClipping);

                // First node pass, drawn with layer 0 beneath relationships, decorations and
                // names. The layer 1 pass at the end draws over all of them.
                foreach (PathViewNode damagedNode in this.damagedNodes) {
                    ((PathViewNodeLookAndFeel)damagedNode.LookAndFeelProvider.NodeLookAndFeel).DrawNode(damagedNode, aCanvas, 0);
                }

                DrawRelationships(aCanvas);

                this.aLookAndFeelProvider.ControlLookAndFeel.DrawDecoration(this, aCanvas);

                // Decorations of hidden relationships are skipped.
                foreach (PathViewRelationship relationship in this.relationships) {

                    if (relationship.Visible) {
                        this.PathViewLookAndFeel.DrawRelationshipDecorations(relationship, aCanvas);
                    }
                }

                // Names are left out below 100% zoom. For example, at 0.5 only the shapes and
                // relationships are drawn.
                if (Zoom >= 1.0F) {
                    DrawNodesNames(pe.Graphics);
                }

                foreach (PathViewNode damagedNode in this.damagedNodes) {
                    ((PathViewNodeLookAndFeel)damagedNode.LookAndFeelProvider.NodeLookAndFeel).DrawNode(damagedNode, aCanvas, 1);
                }
            }

            pe.Graphics.Restore(gsWorld);
        }

        /// <summary>
        /// Copies the old selection before clearing it so those nodes can be repainted as
        /// unselected. SelectionChanged is raised even when the node was already the only one
        /// selected.
        /// </summary>
        public void SelectOneNode(PathViewNode node) {

            List<HierarchicalNode> anList = new List<HierarchicalNode>();

            foreach (PathViewNode selectedNode in this.selections) {
                anList.Add(selectedNode);
            }

            this.selections.Clear();
            this.selections.Add(node);
            this.InvalidateNode(node);
            this.InvalidateNodes(anList);

            OnSelectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Adds to the current selection without clearing it. Every node in the list is repainted,
        /// and SelectionChanged is raised once for the whole list, even when it is empty.
        /// </summary>
        public void SelectNodes(IList<PathViewNode> nodes) {

            foreach (PathViewNode node in nodes) {
                if (!IsNodeSelected(node)) {
                    this.selections.Add(node);
                }
                this.InvalidateNode(node);
            }

            OnSelectionChanged(EventArgs.Empty);
        }

        public void SelectNode(PathViewNode node) {

            if (!IsNodeSelected(node)) {
                this.selections.Add(node);
            }
            this.InvalidateNode(node);

            OnSelectionChanged(EventArgs.Empty);
        }

        public void SelectNode(PathViewNode node, bool bSelect) {
            if (bSelect) {
                SelectNode(node);
            } else {
                UnselectNode(node);
            }
        }

        /// <summary>
        /// The node is repainted and SelectionChanged is raised even when it was not selected.
        /// </summary>
        public void UnselectNode(PathViewNode node) {

            if (IsNodeSelected(node)) {
                this.selections.Remove(node);
            }
            this.InvalidateNode(node);

            OnSelectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Works like SelectOneNode except that nothing is added afterwards.
        /// </summary>
        public void UnselectAllNodes() {

            List<HierarchicalNode> anList = new List<HierarchicalNode>();

            foreach (PathViewNode selectedNode in this.selections) {
                anList.Add(selectedNode);
            }

            this.selections.Clear();
            this.InvalidateNodes(anList);

            OnSelectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// A linear search with List.Contains, so the cost grows with the size of the selection.
        /// </summary>
        public bool IsNodeSelected(PathViewNode node) {
            return (selections.Contains(node));
        }

        /// <summary>
        /// AsReadOnly returns a wrapper over the live list, so a kept reference sees later
        /// selection changes.
        /// </summary>
        public IList<PathViewNode> SelectedNodes {
            get { return selections.AsReadOnly(); }
        }

        public PathViewMouseModeEnum MouseMode {
            get { return mouseMode; }
            set { mouseMode = value; }
        }

        /// <summary>
        /// The flag is stored in the look and feel. Every set, even to the same value, runs a full
        /// layout through LayoutChanged.
        /// </summary>
        public bool AutoLayout {
            get { return PathViewLookAndFeel.AutoLayout; }
            set {
                PathViewLookAndFeel.AutoLayout = value;
                LayoutChanged();
            }
        }

        protected PathViewLookAndFeel PathViewLookAndFeel {
            get {
                return (PathViewLookAndFeel)this.LookAndFeelProvider;
            }
        }

        /// <summary>
        /// The Font constructor substitutes another family when the requested one is missing, so a
        /// Name that differs from the request shows that substitution. For example, asking for a
        /// family that is not installed gives a font of a different name, and the bold 8pt fallback
        /// is built instead. The caller must dispose the returned font.
        /// </summary>
        private Font CreateFontForNodeName() {

            String n_preferredFontName = this.preferredFontName;
            Font resultFont = new Font(n_preferredFontName, 8F, FontStyle.Bold);

            String n_createdFontName = resultFont.Name; 
            if (n_preferredFontName != n_createdFontName) {
                resultFont = new Font(fallbackFontName, 8F, FontStyle.Bold);
            }

            return resultFont;
        }


        /// <summary>
        /// Draws each damaged node's name to the right of its shape, first in light gray shifted by
        /// one pixel and then in black over it, which gives a shadow. The brushes, font and format
        /// are made and disposed per node.
        /// </summary>
        protected virtual void DrawNodesNames(Graphics grfx) {

            Rectangle nodeClientRectangle;
            Brush textBrush;
            Brush textShadowBrush;
            Font nameFont;

            foreach (PathViewNode node in this.damagedNodes) {

                nodeClientRectangle = NodeNotPaddedClientRectangleOnView(node);
                textBrush = new SolidBrush(Color.Black);
                textShadowBrush = new SolidBrush(Color.FromArgb(230, 230, 230));
                nameFont = CreateFontForNodeName();

                Point ptLocation = nodeClientRectangle.Location;
                // The text starts 35% of the node width past its right edge and is three node
                // widths minus that gap wide. For a 20 px wide node: left = 20 + 700/100 = 27 px
                // from the node's left edge, and width = 60 − 7 = 53 px.
                ptLocation.Offset(nodeClientRectangle.Width + (nodeClientRectangle.Width * 35) / 100, 0);
                Rectangle rectText = new Rectangle(ptLocation, new Size((nodeClientRectangle.Width * 3) - ((nodeClientRectangle.Width * 35) / 100), nodeClientRectangle.Height));

                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Near;
                // Near alignment with ellipsis trimming cuts long names at the rectangle edge and
                // ends them with an ellipsis.
                sf.Trimming = StringTrimming.EllipsisCharacter;

                // then shadow @ +1, +1
                Rectangle rectShadow = rectText;
                rectShadow.Offset(1, 1);
                grfx.DrawString(node.Name, nameFont, textShadowBrush, rectShadow, sf);

                grfx.DrawString(node.Name, nameFont, textBrush, rectText, sf);

                sf.Dispose();
                nameFont.Dispose();
                textBrush.Dispose();
                textShadowBrush.Dispose();
            }
        }

        /// <summary>
        /// Spacing between nodes placed without auto layout, in the same millimetre units as the
        /// placement position.
        /// </summary>
        private Size NodeNoAutoLayoutSeparation {
            get { return new Size(400, 200); }
        }

        /// <summary>
        /// Moves the placement position one column to the right. When that leaves less than one
        /// column before the right edge of the visible area, it wraps to a new row. For example,
        /// with no scroll and a visible width of 1000 mm, X goes 40 → 440 → 840. Since 840 ≥ 1000 −
        /// 400, X becomes 0 + 200·10/100 = 20 and Y grows by 200·110/100 = 220.
        /// </summary>
        public void NextLastNodeAddedNoAutoLayoutPosition() {

            ptLastNodeAddedNoAutoLayoutPosition.X += NodeNoAutoLayoutSeparation.Width;

            // AutoScrollPosition is negative once scrolled, so it is negated to give the left edge
            // of the visible area in diagram millimetres.
            int xAutoScrollOffsetMm = -this.aConverter.PixelsToMillimiters(this.AutoScrollPosition.X, (UnitConverter.Direction.Horizontal));
            int xLimit = xAutoScrollOffsetMm + this.aConverter.PixelsToMillimiters(this.ClientRectangle.Width, UnitConverter.Direction.Horizontal);


            if (ptLastNodeAddedNoAutoLayoutPosition.X >= xLimit - NodeNoAutoLayoutSeparation.Width) {
                ptLastNodeAddedNoAutoLayoutPosition.X = -this.aConverter.PixelsToMillimiters(this.AutoScrollPosition.X, (UnitConverter.Direction.Horizontal)) + (NodeNoAutoLayoutSeparation.Height * 10) / 100;
                ptLastNodeAddedNoAutoLayoutPosition.Y += (NodeNoAutoLayoutSeparation.Height * 110) / 100;
            }
        }

        /// <summary>
        /// Places the position 10% of a column and a row inside the visible top-left corner. With
        /// no scroll that is (40, 20). The constructor and OnScroll call it, so new nodes appear in
        /// view.
        /// </summary>
        public void ResetLastNodeAddedNoAutoLayoutPosition() {

            ptLastNodeAddedNoAutoLayoutPosition = this.aConverter.PixelsToMillimiters(this.AutoScrollPosition);
            ptLastNodeAddedNoAutoLayoutPosition.X *= -1;
            ptLastNodeAddedNoAutoLayoutPosition.Y *= -1;

            ptLastNodeAddedNoAutoLayoutPosition.X += (NodeNoAutoLayoutSeparation.Width * 10) / 100;
            ptLastNodeAddedNoAutoLayoutPosition.Y += (NodeNoAutoLayoutSeparation.Height * 10) / 100;

        }

        /// <summary>
        /// Tasks default to a light blue and white color pair.
        /// </summary>
        public PathViewTaskNode AddTask(String strName) {
            return AddTask(strName, null, Color.LightBlue, Color.White);
        }

        public PathViewTaskNode AddTask(String strName, Color color, Color color2) {
            return AddTask(strName, null, color, color2);
        }

        public PathViewTaskNode AddTask(String strName, Point ptLocation) {
            return AddTask(strName, null, ptLocation, Color.LightBlue, Color.White);
        }

        public PathViewTaskNode AddTask(String strName, Point ptLocation, Color color, Color color2) {
            return AddTask(strName, null, ptLocation, color, color2);
        }

        /// <summary>
        /// Uses the given location and leaves the placement position alone. The node is fully set
        /// up before NodeAdd is raised. If a handler cancels, null is returned and the node is
        /// never added. The colors are set only after the node joins the diagram.
        /// </summary>
        public PathViewTaskNode AddTask(String strName, PathViewNode nodeParent, Point ptLocation, Color color, Color color2) {
            PathViewTaskNode n_node = new PathViewTaskNode();
            n_node.SetDefaultBranching(DefaultBranchingFactory.CreateDefaultBranching(n_node));
            n_node.Name = strName;
            n_node.Location = ptLocation;
            NodeCancelEventArgs n_e = new NodeCancelEventArgs(n_node);
            OnNodeAdd(n_e);
            if (n_e.Cancel) {
                return null;
            }
            if (nodeParent != null) {
                this.AddNode(nodeParent, n_node);
            } else {
                this.AddNode(n_node);
            }
            n_node.Color = color;
            n_node.Color2 = color2;
            return n_node;
        }

        /// <summary>
        /// Without auto layout the node takes the current placement position, which moves on before
        /// NodeAdd is raised, so a cancelled add still uses up a slot. With auto layout the
        /// location is left to the layout.
        /// </summary>
        public PathViewTaskNode AddTask(String strName, PathViewNode nodeParent, Color color, Color color2) {

            PathViewTaskNode aNode = new PathViewTaskNode();
            aNode.SetDefaultBranching(DefaultBranchingFactory.CreateDefaultBranching(aNode));

            aNode.Name = strName;

            if (!AutoLayout) {
                aNode.Location = this.ptLastNodeAddedNoAutoLayoutPosition;
                NextLastNodeAddedNoAutoLayoutPosition();
            }

            NodeCancelEventArgs eNodeCancel = new NodeCancelEventArgs(aNode);
            OnNodeAdd(eNodeCancel);

            if (eNodeCancel.Cancel) {
                return null;
            }

            if (nodeParent != null) {
                this.AddNode(nodeParent, aNode);
            } else {
                this.AddNode(aNode);
            }

            aNode.Color = color;
            aNode.Color2 = color2;

            return aNode;
        }

        /// <summary>
        /// Milestones default to a pink and white color pair. Otherwise these overloads behave like
        /// the matching AddTask overloads.
        /// </summary>
        public PathViewMilestoneNode AddMilestone(String strName) {
            return AddMilestone(strName, null, Color.Pink, Color.White);
        }

        public PathViewMilestoneNode AddMilestone(String strName, Color color, Color color2) {
            return AddMilestone(strName, null, color, color2);
        }

        public PathViewMilestoneNode AddMilestone(String strName, Point ptLocation) {
            return AddMilestone(strName, null, ptLocation, Color.Pink, Color.White);
        }

        public PathViewMilestoneNode AddMilestone(String strName, Point ptLocation, Color color, Color color2) {
            return AddMilestone(strName, null, ptLocation, color, color2);
        }

        public PathViewMilestoneNode AddMilestone(String strName, PathViewNode nodeParent, Point ptLocation, Color color, Color color2) {
            PathViewMilestoneNode n_node = new PathViewMilestoneNode();
            n_node.SetDefaultBranching(DefaultBranchingFactory.CreateDefaultBranching(n_node));
            n_node.Name = strName;
            n_node.Location = ptLocation;
            NodeCancelEventArgs n_e = new NodeCancelEventArgs(n_node);
            OnNodeAdd(n_e);
            if (n_e.Cancel) {
                return null;
            }
            if (nodeParent != null) {
                this.AddNode(nodeParent, n_node);
            } else {
                this.AddNode(n_node);
            }
            n_node.Color = color;
            n_node.Color2 = color2;
            return n_node;
        }

        /// <summary>
        /// Same flow as the AddTask overload without a location, but it builds a milestone node.
        /// </summary>
        public PathViewMilestoneNode AddMilestone(String strName, PathViewNode nodeParent, Color color, Color color2) {
            PathViewMilestoneNode aNode = new PathViewMilestoneNode();
            aNode.SetDefaultBranching(DefaultBranchingFactory.CreateDefaultBranching(aNode));


            aNode.Name = strName;

            if (!AutoLayout) {
                aNode.Location = this.ptLastNodeAddedNoAutoLayoutPosition;
                NextLastNodeAddedNoAutoLayoutPosition();
            }

            NodeCancelEventArgs eNodeCancel = new NodeCancelEventArgs(aNode);
            OnNodeAdd(eNodeCancel);

            if (eNodeCancel.Cancel) {
                return null;
            }

            if (nodeParent != null) {
                this.AddNode(nodeParent, aNode);
            } else {
                this.AddNode(aNode);
            }

            aNode.Color = color;
            aNode.Color2 = color2;

            return aNode;
        }

        /// <summary>
        /// Runs one automatic layout and then clears the flag directly on the look and feel, which
        /// avoids the second layout the AutoLayout setter would start. Afterwards AutoLayout is
        /// false even if it was true before.
        /// </summary>
        public void ArrangeNodes() {
            PathViewLookAndFeel.AutoLayout = true;
            LayoutChanged();
            PathViewLookAndFeel.AutoLayout = false;
        }

        /// <summary>
        /// Shows the wait cursor while LayoutControl runs, then repaints the whole control.
        /// </summary>
        public void LayoutChanged() {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            LayoutControl();
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            Invalidate();
        }

        /// <summary>
        /// NodeRemove can veto the removal. RemovePathViewNode raises no NodeRemove event itself,
        /// so calling it directly skips the veto.
        /// </summary>
        protected bool TryRemovePathViewNode(PathViewNode node) {

            NodeCancelEventArgs nodeCancelEventArgs = new NodeCancelEventArgs(node);
            OnNodeRemove(nodeCancelEventArgs);

            if (nodeCancelEventArgs.Cancel) {
                return false;
            }

            return RemovePathViewNode(node);
        }

        /// <summary>
        /// The parents and children are copied into arrays first because each unlink changes the
        /// node's own Parents and Children while they are being walked. Each unlink raises
        /// RelationshipRemove and runs a layout. The node is dropped from the selection and the
        /// result is always true.
        /// </summary>
        public bool RemovePathViewNode(PathViewNode node) {

            UnselectNode(node);
            HierarchicalNode[] nodeOwnParents = new HierarchicalNode[node.Parents.Count];
            HierarchicalNode[] nodeOwnChildren = new HierarchicalNode[node.Children.Count];

            node.Parents.CopyTo(nodeOwnParents, 0);
            node.Children.CopyTo(nodeOwnChildren, 0);

            foreach (HierarchicalNode parent in nodeOwnParents) {
                PathViewNode pathViewNodeParent = (PathViewNode)parent;
                UnlinkPathViewNodes(pathViewNodeParent, node);
            }

            foreach (HierarchicalNode child in nodeOwnChildren) {
                PathViewNode pathViewNodeChild = (PathViewNode)child;
                UnlinkPathViewNodes(node, pathViewNodeChild);
            }

            RemoveNode(node);

            return true;
        }

        public bool LinkPathViewNodes(PathViewNode nodeSource, PathViewNode nodeTarget) {
            return LinkPathViewNodes(nodeSource, nodeTarget, null);
        }

        /// <summary>
        /// Links the nodes and appends any given knots, in order, to the relationship just created.
        /// RelationshipAdd is raised after the link exists and cannot cancel it. A null or empty
        /// knot list gives a straight link.
        /// </summary>
        public bool LinkPathViewNodes(PathViewNode nodeSource, PathViewNode nodeTarget, IList<PathViewRelationshipKnot> knots) {
            LinkNodes(nodeSource, nodeTarget);
            if (null != knots && 0 < knots.Count) {
                PathViewRelationship relationship = (PathViewRelationship)RelationshipFor(nodeSource, nodeTarget);
                foreach (PathViewRelationshipKnot knot in knots) {
                    relationship.Knots.Add(knot);
                }
            }
            RelationshipEventArgs e = new RelationshipEventArgs(nodeSource, nodeTarget);
            OnRelationshipAdd(e);
            LayoutChanged();
            return true;
        }

        /// <summary>
        /// RelationshipRemove is raised while the link still exists. The source then drops its
        /// branch to the target before the base unlinks them. The result is always true.
        /// </summary>
        public bool UnlinkPathViewNodes(PathViewNode nodeSource, PathViewNode nodeTarget) {
            RelationshipEventArgs e = new RelationshipEventArgs(nodeSource, nodeTarget);
            OnRelationshipRemove(e);
            nodeSource.BranchRemove(nodeTarget);
            UnlinkNodes(nodeSource, nodeTarget);
            LayoutChanged();
            return true;
        }

        /// <summary>
        /// NodesLink can veto the link. Without auto layout the arrow of the new relationship is
        /// recalculated for its manual geometry. LayoutChanged runs once inside LinkPathViewNodes
        /// and again here.
        /// </summary>
        protected bool TryLinkPathViewNodes(PathViewNode nodeFrom, PathViewNode nodeTo) {

            NodesLinkEventArgs anNodesLinkEventArgs = new NodesLinkEventArgs(nodeFrom, nodeTo);
            OnNodesLink(anNodesLinkEventArgs);

            if (anNodesLinkEventArgs.Cancel) {
                return false;
            }

            LinkPathViewNodes(nodeFrom, nodeTo);

            if (!AutoLayout) {

                PathViewRelationship relationship = (PathViewRelationship)RelationshipFor(nodeFrom, nodeTo);
                this.PathViewLookAndFeel.CalculateRelationhsipArrow(relationship);
            }

            LayoutChanged();
            return true;
        }

        /// <summary>
        /// NodesUnlink can veto the removal. The result is false when vetoed and true once the
        /// nodes are unlinked.
        /// </summary>
        protected bool TryUnlinkPathViewNodes(HierarchicalRelationship relationship) {

            bool cancel = false;

            NodesLinkEventArgs anNodesLinkEventArgs = new NodesLinkEventArgs((PathViewNode)relationship.Source, (PathViewNode)relationship.Target);

            OnNodesUnlink(anNodesLinkEventArgs);

            if (anNodesLinkEventArgs.Cancel) {
                return false;
            }

            cancel = true;

            if (cancel) {
                UnlinkPathViewNodes((PathViewNode)relationship.Source, (PathViewNode)relationship.Target);
                LayoutChanged();
            }

            return cancel;
        }

        /// <summary>
        /// Gives the drag feedback for a node and always returns true. A left-button drag in Select
        /// mode shows the moved outline: a diamond for milestones, the base outline otherwise, and
        /// the move cursor. Every other mode or button sets up a link drag instead.
        /// </summary>
        protected override bool DrawMovingBoundingBox(HierarchicalNode node, Rectangle rectBoundingBox, Graphics grfx, Point ptDownLocation, MouseButtons button) {

            bool bDoneDefault = false;

            switch (MouseMode) {
                case PathViewMouseModeEnum.Link:
                    bDoneDefault = false;
                    break;
                case PathViewMouseModeEnum.Select:
                    if (button == MouseButtons.Left) {

                        bDoneDefault = true;
                    } else {

                        bDoneDefault = false;
                    }
                    break;
            }

            if (bDoneDefault) {

                if (node is PathViewMilestoneNode) {

                    // An odd width and height put the diamond's corners exactly halfway along each
                    // side. For example, 20×14 becomes 19×13, with corners at x = 9 and 18 and at
                    // y = 6 and 12.
                    if (rectBoundingBox.Width % 2 == 0) {
                        rectBoundingBox.Width = rectBoundingBox.Width - 1;
                    }

                    if (rectBoundingBox.Height % 2 == 0) {
                        rectBoundingBox.Height = rectBoundingBox.Height - 1;
                    }

                    Point[] points = new Point[4];

                    points[0] = rectBoundingBox.Location + new Size((rectBoundingBox.Width) / 2, 0);
                    points[1] = rectBoundingBox.Location + new Size(rectBoundingBox.Width - 1, (rectBoundingBox.Height) / 2);
                    points[2] = rectBoundingBox.Location + new Size((rectBoundingBox.Width) / 2, rectBoundingBox.Height - 1);
                    points[3] = rectBoundingBox.Location + new Size(0, (rectBoundingBox.Height) / 2);

                    grfx.DrawPolygon(Pens.Blue, points);

                } else {
                    base.DrawMovingBoundingBox(node, rectBoundingBox, grfx, ptDownLocation, button);
                }

                this.Cursor = this.cursorMove;

                return true;
            }

            // Builds a 15×15 grab square centred on the press point and kept inside a box of the
            // bounding box's size. Its centre becomes szLinkDragOffset. For a 40×30 box pressed at
            // (2, 28): X = max(2 − 7, 0) = 0, Y = min(21, 30 − 15) = 15, so the offset is (7, 22).
            Rectangle rectDraw;
            rectDraw = new Rectangle();
            rectDraw.Width = 15;
            rectDraw.Height = 15;
            rectDraw.X = ptDownLocation.X - rectDraw.Width / 2;
            rectDraw.Y = ptDownLocation.Y - rectDraw.Height / 2;

            rectDraw.X = Math.Max(rectDraw.X, 0);
            rectDraw.Y = Math.Max(rectDraw.Y, 0);

            rectDraw.X = Math.Min(rectDraw.X, rectBoundingBox.Width - rectDraw.Width);
            rectDraw.Y = Math.Min(rectDraw.Y, rectBoundingBox.Height - rectDraw.Height);

            szLinkDragOffset = new Size(rectDraw.X + rectDraw.Width / 2, rectDraw.Y + rectDraw.Height / 2);

            this.Cursor = this.cursorLink;

            return true;
        }

        //Required to make selections
        protected override void OnNothingMouseClick(MouseEventArgs e) {
            //Selection reset if nodes not selected
            this.UnselectAllNodes();

            base.OnNothingMouseClick(e);
        }

        /// <summary>
        /// Re-anchors new node placement to the area now in view.
        /// </summary>
        protected override void OnScroll(ScrollEventArgs se) {

            this.ResetLastNodeAddedNoAutoLayoutPosition();

            base.OnScroll(se);
        }

        /// <summary>
        /// A name that is empty after trimming gets the unnamed text, which shows only the node's
        /// type. The tip appears 10 px below the pointer for 2 seconds.
        /// </summary>
        protected override void OnNodeMouseHover(NodeClickEventArgs e) {

            PathViewNode pathViewNode = (PathViewNode)e.Node;
            string toolTipText =
                (0 == pathViewNode.Name.Trim().Length) ?
                (String.Format(Properties.Resources.pathView_unnamedEntity, pathViewNode.PathTypeInfo)) :
                (String.Format(Properties.Resources.pathView_nodeTypeAndName, pathViewNode.PathTypeInfo, pathViewNode.Name))
            ;
            toolTip.Show(toolTipText, this, ptLastMouseMove + new Size(0, 10), 2000);
            base.OnNodeMouseHover(e);
        }

        /// <summary>
        /// Only Control alone toggles the clicked node. With any other combination, Control+Shift
        /// included, the clicked node becomes the only selection.
        /// </summary>
        protected override void OnNodeClick(NodeClickEventArgs e) {

            if (Control.ModifierKeys == System.Windows.Forms.Keys.Control) {
                SelectNode((PathViewNode)e.Node, !((PathViewNode)e.Node).Selected);
            } else {
                SelectOneNode((PathViewNode)e.Node);
            }

            base.OnNodeClick(e);
        }

        /// <summary>
        /// A right button release opens the node popup for this node.
        /// </summary>
        protected override void OnNodeMouseUp(NodeMouseEventArgs e) {
            this.Cursor = System.Windows.Forms.Cursors.Default;
            if (e.Button == System.Windows.Forms.MouseButtons.Right) {
                DoNodePopUp((PathViewNode)e.Node, e.Location);
            }

            base.OnNodeMouseUp(e);
        }

        /// <summary>
        /// Clicking a relationship selects both of its ends in place of the current selection. The
        /// nodes selected before are repainted with them. The click is ignored while a knot is
        /// being dragged.
        /// </summary>
        protected override void OnRelationshipClick(RelationshipClickEventArgs e) {

            if (null == this.relationshipKnotDragging) {

                List<HierarchicalNode> anList = new List<HierarchicalNode>();
                foreach (PathViewNode selectedNode in this.selections) {
                    anList.Add(selectedNode);
                }

                this.selections.Clear();
                this.selections.Clear();

                List<PathViewNode> selectedList = new List<PathViewNode>();
                selectedList.Add((PathViewNode)e.Relationship.Source);
                selectedList.Add((PathViewNode)e.Relationship.Target);

                SelectNodes(selectedList);

                anList.Add(e.Relationship.Source);
                anList.Add(e.Relationship.Target);

                this.InvalidateNodes(anList);
            }

            base.OnRelationshipClick(e);
        }

        /// <summary>
        /// The base handler runs first. An arrow key then moves a single selection to the nearest
        /// node in that direction. With no selection, several selected nodes, or no node that way,
        /// nothing changes.
        /// </summary>
        protected override void OnKeyUp(HierarchicalKeyEventArgs e) {
            base.OnKeyUp(e);

            bool found = false;
            RelativeLocation relativeLocation = RelativeLocation.Left;

            if (e.KeyCode == Keys.Left) {
                found = true;
                relativeLocation = RelativeLocation.Left;
            } else if (e.KeyCode == Keys.Right) {
                found = true;
                relativeLocation = RelativeLocation.Right;
            } else if (e.KeyCode == Keys.Up) {
                found = true;
                relativeLocation = RelativeLocation.Top;
            } else if (e.KeyCode == Keys.Down) {
                found = true;
                relativeLocation = RelativeLocation.Bottom;
            }

            if (found) {
                if (1 == this.SelectedNodes.Count) {
                    PathViewNode relativeNode = NodeRelativeTo(SelectedNodes[0], relativeLocation);
                    if (null != relativeNode) {
                        this.SelectOneNode(relativeNode);
                    }
                }
            }
        }

        protected override void OnKeyDown(HierarchicalKeyEventArgs e) {
            TryKeyboardDown(e.KeyCode, e.Modifiers);
            base.OnKeyDown(e);
        }

        /// <summary>
        /// The first matching shortcut wins, checked in this order: node commands, which apply only
        /// when exactly one node is selected, then the control's commands, then Ctrl with numpad
        /// plus or minus for zoom. A command matches only when its ShortcutKeys equal the key and
        /// modifiers exactly.
        /// </summary>
        internal void TryKeyboardDown(Keys keyCode, Keys modifiers) {
            
            if (1 == SelectedNodes.Count) {
                foreach (MenuCommand clickedMenuCommand in this.NodePopUpMenuCommands) {
                    if (clickedMenuCommand.ShortcutKeys == (keyCode | modifiers)) {
                        OnNodeKeyboardCommand(new NodePopUpMenuClickEventArgs(SelectedNodes[0], clickedMenuCommand));
                        return;
                    }
                }
            }

            foreach (MenuCommand clickedMenuCommand in this.PopUpMenuCommands) {
                if (clickedMenuCommand.ShortcutKeys == (keyCode | modifiers)) {
                    OnKeyboardCommand(new ItemEventArgs<MenuCommand>(clickedMenuCommand));
                    return;
                }
            }

            // The Control flag is tested alone here, so Ctrl+Shift with plus also zooms unless a
            // listed command took that shortcut first.
            bool bControlKey = ((modifiers & Keys.Control) == Keys.Control);
            if (keyCode == Keys.Add) {
                if (bControlKey) {
                    ZoomIn();
                    return;
                }
            } else if (keyCode == Keys.Subtract) {
                if (bControlKey) {
                    ZoomOut();
                    return;
                }
            }
        }

        /// <summary>
        /// The relationship popup opens on right button release unless a knot drag is in progress.
        /// </summary>
        protected override void OnRelationshipMouseUp(RelationshipMouseEventArgs e) {

            if (e.Button == System.Windows.Forms.MouseButtons.Right) {

                if (this.relationshipKnotDragging == null) {
                    DoRelationshipPopUp(e.Relationship, e.Location);
                }
            }

            base.OnRelationshipMouseUp(e);
        }

        /// <summary>
        /// Inserts a knot at the point on the relationship nearest to where the menu opened, in the
        /// segment that point lies on. The area is captured and widened by one node's size before
        /// the change so the old path is cleared, and the new path is then repainted too.
        /// </summary>
        private void addKnotToolStripMenuItem_Click(object sender, EventArgs e) {

            int iSegment;

            Point ptKnot = PathViewLookAndFeel.NearestPolySegmentPointTo(
                        ToDiagram(this.ptPopUpLocation),
                        relationshipSelectionMenuPopUp.AllKnotsLocations,
                        out iSegment);

            Rectangle rectClient = RelationshipClientRectangle(this.relationshipSelectionMenuPopUp);

            if (0 < nodes.Count) {
                rectClient.Inflate(Converter.MillimitersToPixels(nodes[0].Size));
            }

            relationshipSelectionMenuPopUp.AddKnotInSegment(new PathViewRelationshipKnot(ptKnot), iSegment);

            this.PathViewLookAndFeel.CalculateRelationhsipArrow(relationshipSelectionMenuPopUp);
            this.Invalidate(rectClient, false);
            this.InvalidateRelationship(relationshipSelectionMenuPopUp);
        }

        /// <summary>
        /// Segment indices run from 0 to Knots.Count, and each end segment removes the knot at that
        /// end. A middle segment lies between knots i−1 and i. Two plain knots there merge into one
        /// at their midpoint. Otherwise the plain one is removed, and two decorated knots stay. For
        /// example, plain knots at (0,0) and (10,20) become one knot at (5,10). The menu item is
        /// shown only when contextMenuStrip_Opening finds something here that can be removed.
        /// </summary>
        private void removeKnotToolStripMenuItem_Click(object sender, EventArgs e) {

            if (0 == relationshipSelectionMenuPopUp.Knots.Count) {
                return;
            }

            int iSegment;

            PathViewLookAndFeel.NearestPolySegmentPointTo(
                        ToDiagram(this.ptPopUpLocation),
                        relationshipSelectionMenuPopUp.AllKnotsLocations,
                        out iSegment);

            Rectangle rectClient = RelationshipClientRectangle(this.relationshipSelectionMenuPopUp);
            rectClient.Inflate(10, 10);

            if (0 == iSegment) {
                relationshipSelectionMenuPopUp.Knots.RemoveAt(0);
            } else if (iSegment == relationshipSelectionMenuPopUp.Knots.Count) {
                relationshipSelectionMenuPopUp.Knots.RemoveAt(relationshipSelectionMenuPopUp.Knots.Count - 1);
            } else if (!relationshipSelectionMenuPopUp.Knots[iSegment - 1].Decorated && !relationshipSelectionMenuPopUp.Knots[iSegment].Decorated) {

                Point ptMiddlePoint = Selledor.Baseline.GUI.PathManager.PathViewLookAndFeel.PointInSegment(relationshipSelectionMenuPopUp.Knots[iSegment - 1].Location, relationshipSelectionMenuPopUp.Knots[iSegment].Location, 0.5F);

                relationshipSelectionMenuPopUp.Knots.RemoveAt(iSegment - 1);
                relationshipSelectionMenuPopUp.Knots[iSegment - 1] = new PathViewRelationshipKnot(ptMiddlePoint);

            } else if (!relationshipSelectionMenuPopUp.Knots[iSegment - 1].Decorated) {
                relationshipSelectionMenuPopUp.Knots.RemoveAt(iSegment - 1);
            } else if (!relationshipSelectionMenuPopUp.Knots[iSegment].Decorated) {
                relationshipSelectionMenuPopUp.Knots.RemoveAt(iSegment);
            }

            this.PathViewLookAndFeel.CalculateRelationhsipArrow(relationshipSelectionMenuPopUp);
            this.Invalidate(rectClient, false);
            this.InvalidateRelationship(relationshipSelectionMenuPopUp);
        }

        // events *************************************************
        protected override void OnNodeMoved(NodeMovedEventArgs e) {
            this.Cursor = System.Windows.Forms.Cursors.Default;

            bool bDoneDefault = false;

            switch (MouseMode) {
                case PathViewMouseModeEnum.Link:
                    bDoneDefault = false;

                    break;
                case PathViewMouseModeEnum.Select:
                    if (e.Button == MouseButtons.Left) {
                        bDoneDefault = true;
                    } else {
                        bDoneDefault = false;
                    }
                    break;
            }

            if (bDoneDefault) {

                if (AutoLayout) {
                    AutoLayout = false;
                }

                e.Node.InternalLocation = e.InWindowLocation;

            } else if (!ReadOnly) {

                // The grab offset is converted from pixels to millimetres and added to the drop
                // location, so the link goes to the node under the grab square's centre.
                Point mousePositionAtDragDrop = e.Location + aConverter.PixelsToMillimiters(szLinkDragOffset);
                HierarchicalNode hierarchicalNode = NodeFromPoint(mousePositionAtDragDrop);
                if (hierarchicalNode != null) {
                    if (hierarchicalNode != e.Node) {
                        TryLinkPathViewNodes((PathViewNode)e.Node, (PathViewNode)hierarchicalNode);
                    }
                }
            } else {
                ShowMessagebox(PathViewMessageBox.NoAssociationReadOnly);
            }

            base.OnNodeMoved(e);
        }

        /// <summary>
        /// Draws a dashed one-pixel grid every 25 px, anchored to the content so it scrolls with
        /// the nodes. Lines start at the first multiple of 25 at or left of the clip edge. For
        /// example, with clip left 0 and scroll X −30: (0 + 30)/25·25 = 25, so lines fall at screen
        /// x −5, 20, 45 and so on.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pe) {
            // must always render the backg ground
            base.OnPaintBackground(pe);

            Pen grayDashPen = new Pen(Color.WhiteSmoke, 0F);
            grayDashPen.DashStyle = DashStyle.Dash;

            int aDist = 25;

            int x = (pe.ClipRectangle.Left - AutoScrollPosition.X) / aDist * aDist;
            for (int horz = x; horz < pe.ClipRectangle.Right - AutoScrollPosition.X; horz += aDist) {
                pe.Graphics.DrawLine(grayDashPen, horz + AutoScrollPosition.X, pe.ClipRectangle.Top, horz + AutoScrollPosition.X, pe.ClipRectangle.Bottom);
            }

            int y = (pe.ClipRectangle.Top - AutoScrollPosition.Y) / aDist * aDist;
            for (int vert = y; vert < pe.ClipRectangle.Bottom - AutoScrollPosition.Y; vert += aDist) {
                pe.Graphics.DrawLine(grayDashPen, pe.ClipRectangle.Left, vert + AutoScrollPosition.Y, pe.ClipRectangle.Right, vert + AutoScrollPosition.Y);
            }

            grayDashPen.Dispose();
        }

        private PathViewRelationshipKnot KnotFromMouseLocation(Point ptMouseLocation) {
            int iKnot;
            PathViewRelationship r = KnotFromMouseLocation(ptMouseLocation, out iKnot);
            if (null != r) {
                return r.Knots[iKnot];
            }
            return null;
        }

        /// <summary>
        /// Returns the first relationship, in Relationships order, that has a knot under the point,
        /// along with that knot's index. Returns null and an index of −1 when there is none.
        /// </summary>
        private PathViewRelationship KnotFromMouseLocation(Point ptMouseLocation, out int iKnot) {
            Point ptMouse = ToDiagram(ptMouseLocation);

            foreach (PathViewRelationship r in this.Relationships) {
                for (int i = 0; i < r.Knots.Count; i++) {
                    if (r.PointInKnotArea(i, ptMouse)) {
                        iKnot = i; return r;
                    }
                }
            }
            iKnot = -1;
            return null;
        }

        /// <summary>
        /// Shows a tooltip only over a decorated knot, adding its comments when they are not empty.
        /// ResetMouseEventArgs re-arms MouseHover so it can fire again without the pointer leaving
        /// the control.
        /// </summary>
        protected override void OnMouseHover(EventArgs e) {

            PathViewRelationshipKnot knot = KnotFromMouseLocation(ptLastMouseMove);
            if (null != knot) {
                if (knot.Decorated) {
                    string toolTipText;

                    toolTipText = string.Format(Properties.Resources.pathView_decorationToolTip, knot.DecorationIconDescription.Name);

                    if (String.Empty != knot.Comments) {
                        toolTipText = string.Format(Properties.Resources.pathView_decorationToolTipComments, toolTipText, knot.Comments);
                    }
                    toolTip.Show(toolTipText, this, ptLastMouseMove + new Size(0, 10), 500);
                }
            }

            ResetMouseEventArgs();
            base.OnMouseHover(e);
        }

        /// <summary>
        /// A left press on a knot starts a knot drag, except in auto layout. A press elsewhere
        /// stores null, which clears any earlier drag.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e) {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && !AutoLayout) {
                int iKnot;
                this.relationshipKnotDragging = KnotFromMouseLocation(e.Location, out iKnot);
                if (null != this.relationshipKnotDragging) {
                    this.iRelationshipKnotIndexDragging = iKnot;
                    this.Cursor = System.Windows.Forms.Cursors.Cross;
                }
            }

            base.OnMouseDown(e);
        }

        /// <summary>
        /// Shows the knot cursor over a knot only when no knot drag is running and auto layout is
        /// off. The dragged knot does not follow the pointer. It moves only on mouse up.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e) {
            ptLastMouseMove = e.Location;

            if (null == this.relationshipKnotDragging && !AutoLayout) {
                int iKnot;
                if (null != KnotFromMouseLocation(e.Location, out iKnot)) {
                    this.Cursor = cursorKnot;
                } else {
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                }
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// The base handler runs first. A running knot drag ends by moving the knot to the release
        /// point and redrawing its relationship. Otherwise a right release opens the control popup,
        /// but only if no context menu is already showing at this point.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp(e);

            if (null != this.relationshipKnotDragging) {
                this.relationshipKnotDragging.Knots[this.iRelationshipKnotIndexDragging].Location = this.ToDiagram(e.Location);
                this.PathViewLookAndFeel.CalculateRelationhsipArrow(this.relationshipKnotDragging);
                this.InvalidateRelationship(this.relationshipKnotDragging);
                this.Cursor = System.Windows.Forms.Cursors.Default;
                this.relationshipKnotDragging = null;
            } else if (!this.contextMenuStrip.Visible) {
                if (e.Button == System.Windows.Forms.MouseButtons.Right) {
                    DoControlPopUp(e.Location);
                }
            }
        }

        /// <summary>
        /// Draws a thumbnail at the given zoom on a copy of the converter, so the view's own zoom
        /// stays as it is. Relationships are drawn as gray arrows, tasks as rectangles and
        /// milestones as diamonds, with selected nodes filled light gray. The caller owns the
        /// returned bitmap.
        /// </summary>
        public override Image MinimapImage(Size size, float fZoom) {

            Point[] points = new Point[4];

            UnitConverter newConverter = (UnitConverter)aConverter.Clone();

            newConverter.Zoom = fZoom;

            Bitmap resultImage = new Bitmap(size.Width, size.Height);
            Graphics resultGraphics = Graphics.FromImage(resultImage);
            resultGraphics.Clear(Color.WhiteSmoke);
            Canvas newCanvas = new Canvas(resultGraphics, newConverter, false);
            newCanvas.AntiAliasing = true;

            Pen relationshipPen = new Pen(Color.Gray);
            relationshipPen.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
            foreach (HierarchicalRelationship relationship in this.Relationships) {
                newCanvas.DrawPath(relationshipPen, relationship.Path);
            }
            relationshipPen.Dispose();

            Bitmap CachedBitmap = null;
            Bitmap CachedBitmapSelected = null;
            Size sizeCachedMilestone;
            Graphics grfxX;

            foreach (PathViewNode node in this.Nodes) {

                if (node is PathViewMilestoneNode) {

                    // The diamond bitmaps are built once from the first milestone found, and every
                    // milestone is drawn with them.
                    if (null == CachedBitmap) {
                        sizeCachedMilestone = newConverter.MillimitersToPixels(node.Size);

                        // Dimensions are rounded up to even, and the bitmap is one pixel larger,
                        // so all four corners land on whole pixels inside it. For example, 15×10
                        // becomes 16×10 on a 17×11 bitmap, with corners at (8,0), (16,5), (8,10)
                        // and (0,5).
                        if (0 != sizeCachedMilestone.Width % 2) {
                            sizeCachedMilestone.Width += 1;
                        }

                        if (0 != sizeCachedMilestone.Height % 2) {
                            sizeCachedMilestone.Height += 1;
                        }

                        CachedBitmap = new Bitmap(sizeCachedMilestone.Width + 1, sizeCachedMilestone.Height + 1);
                        CachedBitmapSelected = new Bitmap(sizeCachedMilestone.Width + 1, sizeCachedMilestone.Height + 1);

                        points[0] = new Point(sizeCachedMilestone.Width / 2, 0);
                        points[1] = new Point(sizeCachedMilestone.Width, sizeCachedMilestone.Height / 2);
                        points[2] = new Point(sizeCachedMilestone.Width / 2, sizeCachedMilestone.Height);
                        points[3] = new Point(0, sizeCachedMilestone.Height / 2);

                        grfxX = Graphics.FromImage(CachedBitmap);
                        grfxX.FillPolygon(Brushes.White, points);
                        grfxX.DrawPolygon(Pens.Black, points);
                        grfxX.Dispose();

                        grfxX = Graphics.FromImage(CachedBitmapSelected);
                        grfxX.FillPolygon(Brushes.LightGray, points);
                        grfxX.DrawPolygon(Pens.Black, points);
                        grfxX.Dispose();
                    }

                    newCanvas.DrawImageUnscaled(node.Selected ? CachedBitmapSelected : CachedBitmap, node.Location);
                } else {
                    newCanvas.DrawFilledRectangle(Pens.Black, node.Selected ? Brushes.LightGray : Brushes.White, new Rectangle(node.Location, node.Size));
                }
            }

            if (null != CachedBitmapSelected) {
                CachedBitmapSelected.Dispose();
            }

            if (null != CachedBitmap) {
                CachedBitmap.Dispose();
            }

            newCanvas.Dispose();
            resultGraphics.Dispose();

            return resultImage;
        }

        /// <summary>
        /// Builds the menu, the image lists and the tooltip, and wires the item handlers. Each
        /// image list keeps three images whose indices match the decoration entries.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PathView));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.toolStripMenuItem_Branching = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_NodeRelate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_NodeDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_RelationshipDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.addKnotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeKnotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorContext = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem_AutoLayout = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_ArrangeNodes = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem_ZoomIn = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_ZoomOut = new System.Windows.Forms.ToolStripMenuItem();
            this.decorationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.changeDecorationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeDecorationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.imageList32 = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Yellow;
            this.imageList.Images.SetKeyName(0, "a.bmp");
            this.imageList.Images.SetKeyName(1, "b.bmp");
            this.imageList.Images.SetKeyName(2, "bmpConfigurationTools.bmp");
            // 
            // toolStripMenuItem_Branching
            // 
            this.toolStripMenuItem_Branching.Name = "toolStripMenuItem_Branching";
            resources.ApplyResources(this.toolStripMenuItem_Branching, "toolStripMenuItem_Branching");
            // 
            // toolStripMenuItem_NodeRelate
            // 
            this.toolStripMenuItem_NodeRelate.Name = "toolStripMenuItem_NodeRelate";
            resources.ApplyResources(this.toolStripMenuItem_NodeRelate, "toolStripMenuItem_NodeRelate");
            // 
            // toolStripMenuItem_NodeDelete
            // 
            this.toolStripMenuItem_NodeDelete.Name = "toolStripMenuItem_NodeDelete";
            resources.ApplyResources(this.toolStripMenuItem_NodeDelete, "toolStripMenuItem_NodeDelete");
            this.toolStripMenuItem_NodeDelete.Click += new System.EventHandler(this.toolStripMenuItem_NodeDelete_Click);
            // 
            // toolStripMenuItem_RelationshipDelete
            // 
            resources.ApplyResources(this.toolStripMenuItem_RelationshipDelete, "toolStripMenuItem_RelationshipDelete");
            this.toolStripMenuItem_RelationshipDelete.Name = "toolStripMenuItem_RelationshipDelete";
            this.toolStripMenuItem_RelationshipDelete.Click += new System.EventHandler(this.toolStripMenuItem_RelationshipDelete_Click);
            //
            // addKnotToolStripMenuItem
            // 
            resources.ApplyResources(this.addKnotToolStripMenuItem, "addKnotToolStripMenuItem");
            this.addKnotToolStripMenuItem.Name = "addKnotToolStripMenuItem";
            this.addKnotToolStripMenuItem.Click += new EventHandler(addKnotToolStripMenuItem_Click);
            // 
            // removeKnotToolStripMenuItem
            // 
            resources.ApplyResources(this.removeKnotToolStripMenuItem, "removeKnotToolStripMenuItem");
            this.removeKnotToolStripMenuItem.Name = "removeKnotToolStripMenuItem";
            this.removeKnotToolStripMenuItem.Click += new EventHandler(removeKnotToolStripMenuItem_Click);
            // 
            // toolStripSeparatorContext
            // 
            this.toolStripSeparatorContext.Name = "toolStripSeparatorContext";
            resources.ApplyResources(this.toolStripSeparatorContext, "toolStripSeparatorContext");
            // 
            // toolStripMenuItem_AutoLayout
            // 
            resources.ApplyResources(this.toolStripMenuItem_AutoLayout, "toolStripMenuItem_AutoLayout");
            this.toolStripMenuItem_AutoLayout.Name = "toolStripMenuItem_AutoLayout";
            this.toolStripMenuItem_AutoLayout.Click += new System.EventHandler(this.toolStripMenuItem_AutoLayout_Click);
            // 
            // toolStripMenuItem_ArrangeNodes
            // 
            resources.ApplyResources(this.toolStripMenuItem_ArrangeNodes, "toolStripMenuItem_ArrangeNodes");
            this.toolStripMenuItem_ArrangeNodes.Name = "toolStripMenuItem_ArrangeNodes";
            this.toolStripMenuItem_ArrangeNodes.Click += new System.EventHandler(this.toolStripMenuItem_ArrangeNodes_Click);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            resources.ApplyResources(this.toolStripSeparator, "toolStripSeparator");
            // 
            // toolStripMenuItem_ZoomIn
            // 
            resources.ApplyResources(this.toolStripMenuItem_ZoomIn, "toolStripMenuItem_ZoomIn");
            this.toolStripMenuItem_ZoomIn.Name = "toolStripMenuItem_ZoomIn";
            this.toolStripMenuItem_ZoomIn.Click += new System.EventHandler(this.toolStripMenuItem_ZoomIn_Click);
            this.toolStripMenuItem_ZoomIn.ShortcutKeys = ((Keys.Control | Keys.Add));
            // 
            // toolStripMenuItem_ZoomOut
            // 
            resources.ApplyResources(this.toolStripMenuItem_ZoomOut, "toolStripMenuItem_ZoomOut");
            this.toolStripMenuItem_ZoomOut.Name = "toolStripMenuItem_ZoomOut";
            this.toolStripMenuItem_ZoomOut.Click += new System.EventHandler(this.toolStripMenuItem_ZoomOut_Click);
            this.toolStripMenuItem_ZoomOut.ShortcutKeys = ((Keys.Control | Keys.Subtract));
            // 
            // decorationToolStripMenuItem
            // 
            resources.ApplyResources(this.decorationToolStripMenuItem, "decorationToolStripMenuItem");
            this.decorationToolStripMenuItem.Name = "decorationToolStripMenuItem";
            this.decorationToolStripMenuItem.Click += new System.EventHandler(this.decorationToolStripMenuItem_Click);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_Branching,
            this.toolStripMenuItem_NodeRelate,
            this.toolStripMenuItem_NodeDelete,
            this.toolStripMenuItem_RelationshipDelete,
            this.addKnotToolStripMenuItem,
            this.removeKnotToolStripMenuItem,
            this.decorationToolStripMenuItem,
            this.changeDecorationToolStripMenuItem,
            this.removeDecorationToolStripMenuItem,
            this.toolStripSeparatorContext,
            this.toolStripMenuItem_AutoLayout,
            this.toolStripMenuItem_ArrangeNodes,
            this.toolStripSeparator,
            this.toolStripMenuItem_ZoomIn,
            this.toolStripMenuItem_ZoomOut});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            this.contextMenuStrip.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.contextMenuStrip_Closed);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // changeDecorationToolStripMenuItem
            // 
            resources.ApplyResources(this.changeDecorationToolStripMenuItem, "changeDecorationToolStripMenuItem");
            this.changeDecorationToolStripMenuItem.Name = "changeDecorationToolStripMenuItem";
            this.changeDecorationToolStripMenuItem.Click += new System.EventHandler(this.changeDecorationToolStripMenuItem_Click);
            // 
            // removeDecorationToolStripMenuItem
            // 
            resources.ApplyResources(this.removeDecorationToolStripMenuItem, "removeDecorationToolStripMenuItem");
            this.removeDecorationToolStripMenuItem.Name = "removeDecorationToolStripMenuItem";
            this.removeDecorationToolStripMenuItem.Click += new System.EventHandler(this.removeDecorationToolStripMenuItem_Click);
            // 
            // toolTip
            // 
            this.toolTip.AutomaticDelay = 4000;
            this.toolTip.AutoPopDelay = 40000;
            this.toolTip.InitialDelay = 9000;
            this.toolTip.ReshowDelay = 10000;
            // 
            // imageList32
            // 
            this.imageList32.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList32.ImageStream")));
            this.imageList32.TransparentColor = System.Drawing.Color.Yellow;
            this.imageList32.Images.SetKeyName(0, "a32.bmp");
            this.imageList32.Images.SetKeyName(1, "b32.bmp");
            this.imageList32.Images.SetKeyName(2, "c32.bmp");
            // 
            // PathView
            // 
            this.Name = "PathView";
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Goes through TryRemovePathViewNode, so a NodeRemove handler can veto the removal.
        /// </summary>
        private void toolStripMenuItem_NodeDelete_Click(object sender, EventArgs e) {
            TryRemovePathViewNode(this.nodeSelectionMenuPopUp);
        }

        private void toolStripMenuItem_ArrangeNodes_Click(object sender, EventArgs e) {
            ArrangeNodes();
        }

        private void toolStripMenuItem_RelationshipDelete_Click(object sender, EventArgs e) {
            TryUnlinkPathViewNodes(relationshipSelectionMenuPopUp);
        }

        /// <summary>
        /// Toggling runs a layout through the AutoLayout setter.
        /// </summary>
        private void toolStripMenuItem_AutoLayout_Click(object sender, EventArgs e) {
            this.AutoLayout = !this.AutoLayout;
        }

        private void toolStripMenuItem_ZoomOut_Click(object sender, EventArgs e) {
            ZoomOut();
        }

        /// <summary>
        /// Lowers the zoom by 0.5 only while it is above the minimum. For example, 1.0 becomes 0.5,
        /// and 0.5 stays 0.5.
        /// </summary>
        private void ZoomOut() {
            if (Zoom > fMinZoom) {
                Zoom -= 0.5F;
            }
        }

        private void toolStripMenuItem_ZoomIn_Click(object sender, EventArgs e) {
            ZoomIn();
        }

        /// <summary>
        /// Raises the zoom by 0.5 only while it is below the maximum. For example, 2.5 becomes 3.0,
        /// and 3.0 stays 3.0.
        /// </summary>
        private void ZoomIn() {
            if (Zoom < fMaxZoom) {
                Zoom += 0.5F;
            }
        }

        /// <summary>
        /// The target node is the Tag stored on the submenu item when the menu opened. The link
        /// goes through TryLinkPathViewNodes, so NodesLink can veto it.
        /// </summary>
        private void toolStripSubMenuRelate_Click(object sender, EventArgs e) {
            PathViewNode nodeTo = (PathViewNode)((ToolStripMenuItem)sender).Tag;
            TryLinkPathViewNodes(nodeSelectionMenuPopUp, nodeTo);
        }

        /// <summary>
        /// The dialog starts with the knot's current icon and comments. Cancelling leaves the knot
        /// unchanged. Only a repaint follows because the knot's position stays the same.
        /// </summary>
        private void changeDecorationToolStripMenuItem_Click(object sender, EventArgs e) {

            DecorationDialog dlgDecoration = new DecorationDialog();

            if (DialogResult.OK != dlgDecoration.DoDecorationDialog(DecorationDescriptions, knotSelectionPopUpMenu.DecorationIconDescription, knotSelectionPopUpMenu.Comments)) {
                return;
            }

            knotSelectionPopUpMenu.DecorationIconDescription = dlgDecoration.DecorationIconDescription;
            knotSelectionPopUpMenu.Comments = dlgDecoration.Comments;

            this.InvalidateRelationship(knotRelationshipSelectionPopUpMenu);
        }

        /// <summary>
        /// The host fills these lists. Each popup turns them into new MenuCommandInstance objects,
        /// so a handler that changes an instance affects only that one popup.
        /// </summary>
        public IList<MenuCommand> PopUpMenuCommands {
            get { return popUpMenuCommands; }
        }

        public IList<MenuCommand> NodePopUpMenuCommands {
            get { return nodePopUpMenuCommands; }
        }

        public IList<MenuCommand> RelationshipPopUpMenuCommands {
            get { return relationshipPopUpMenuCommands; }
        }

        public IList<MenuCommand> ControlPopUpMenuCommands {
            get { return controlPopUpMenuCommands; }
        }

        /// <summary>
        /// ContextMenuStrip.Show raises this, so it runs after ShowPreparedPopUp has stored the
        /// target and location. It fills the Relate and Branching submenus, which
        /// contextMenuStrip_Closed empties again, and sets which built-in items are shown or
        /// enabled for the node, relationship or knot under the click.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e) {

            bool bNodeInteractionLogicEntered = ((null != relationshipSelectionMenuPopUp) || (null != nodeSelectionMenuPopUp));

            bool bAddBranching = false;

            if (null != nodeSelectionMenuPopUp) {

                PathViewNode aPathViewNode = nodeSelectionMenuPopUp;

                this.toolStripMenuItem_NodeDelete.Text = string.Format(Properties.Resources.pathView_removeFromDiagram, aPathViewNode.PathTypeInfo);
                // The delete icon depends only on the node's child count: the milestone icon when
                // it has no children, the task icon otherwise.
                this.toolStripMenuItem_NodeDelete.Image = (0 == aPathViewNode.Children.Count) ? (Baseline.GUI.Common.Properties.Resources.DeleteMilestone16) : (Baseline.GUI.Common.Properties.Resources.DeleteTask16);

                int iMenuItemCount = 0;

                // Every other node is counted, linked or not, but an entry is made only for nodes
                // not yet linked from this node. The loop stops after the 21st other node, so
                // later nodes are never offered. Entries are built for task and milestone nodes.
                foreach (PathViewNode aNode in Nodes) {

                    ToolStripMenuItem toolStripMenuItemNewRelate = null;

                    if (aNode != aPathViewNode) {

                        iMenuItemCount++;

                        if (null == RelationshipFor(nodeSelectionMenuPopUp, aNode)) {

                            if (aNode is PathViewTaskNode) {
                                toolStripMenuItemNewRelate = new ToolStripMenuItem(string.Format(Properties.Resources.nameTaskWithName, aNode.Name), Baseline.GUI.Common.Properties.Resources.Task16);
                            }

                            if (aNode is PathViewMilestoneNode) {
                                toolStripMenuItemNewRelate = new ToolStripMenuItem(string.Format(Properties.Resources.nameMilestoneWithName, aNode.Name), Baseline.GUI.Common.Properties.Resources.Milestone16);
                            }

                            toolStripMenuItemNewRelate.Tag = aNode;
                            toolStripMenuItemNewRelate.Click += new EventHandler(toolStripSubMenuRelate_Click);
                            this.toolStripMenuItem_NodeRelate.DropDownItems.Add(toolStripMenuItemNewRelate);
                        }
                    }

                    if (20 < iMenuItemCount) {
                        break;
                    }
                }

                // When no node can be offered, a single disabled placeholder item is shown.
                if (0 >= this.toolStripMenuItem_NodeRelate.DropDownItems.Count) {
                    this.toolStripMenuItem_NodeRelate.DropDownItems.Add(Properties.Resources.pathView_noItemAvailable);
                    this.toolStripMenuItem_NodeRelate.DropDownItems[0].Enabled = false;
                }

                this.toolStripMenuItem_NodeRelate.Enabled = !this.ReadOnly;

                bAddBranching = AllowBranchingChange;

                ToolStripMenuItem toolStripMenuItemBranchingOption;

                // One entry per branching option of the node. The option the node uses now is
                // checked, and the option is kept in Tag for the click handler.
                foreach (BranchingOption branchingOption in aPathViewNode.BranchingOptions) {

                    toolStripMenuItemBranchingOption = (ToolStripMenuItem)this.toolStripMenuItem_Branching.DropDownItems.Add(branchingOption.Name);
                    toolStripMenuItemBranchingOption.Checked = aPathViewNode.Branching.BranchingOption == branchingOption;
                    toolStripMenuItemBranchingOption.Tag = branchingOption;
                    toolStripMenuItemBranchingOption.Click += new EventHandler(toolStripMenuItem_BranchingOption_Click);
                }
            }

            bool bAddKnot = false;

            // Decides whether Remove knot is shown, using the same rules as the remove handler. An
            // end segment needs its end knot undecorated, and a middle segment needs at least one
            // of its two knots undecorated. The item is never shown under auto layout or on a
            // relationship with no knots.
            if (null != this.relationshipSelectionMenuPopUp) {
                if (relationshipSelectionMenuPopUp.Knots.Count > 0) {
                    int iSegment = 0;
                    this.PathViewLookAndFeel.NearestPolySegmentPointTo(
                        ToDiagram(this.ptPopUpLocation),
                        relationshipSelectionMenuPopUp.AllKnotsLocations,
                        out iSegment);

                    if (0 == iSegment) {
                        bAddKnot = !relationshipSelectionMenuPopUp.Knots[0].Decorated;
                    } else if (iSegment == relationshipSelectionMenuPopUp.Knots.Count) {
                        bAddKnot = !relationshipSelectionMenuPopUp.Knots[relationshipSelectionMenuPopUp.Knots.Count - 1].Decorated;
                    } else {
                        bAddKnot = !relationshipSelectionMenuPopUp.Knots[iSegment - 1].Decorated || !relationshipSelectionMenuPopUp.Knots[iSegment].Decorated;
                    }

                    bAddKnot = bAddKnot && !this.AutoLayout;
                }
            }

            int iKnotFromMouseLocation;
            // Looked up for every popup, node and control ones included, so the decoration items
            // follow any knot under the click point.
            this.knotRelationshipSelectionPopUpMenu = this.KnotFromMouseLocation(this.ptPopUpLocation, out iKnotFromMouseLocation);
            if (null != this.knotRelationshipSelectionPopUpMenu) {
                this.knotSelectionPopUpMenu = this.knotRelationshipSelectionPopUpMenu.Knots[iKnotFromMouseLocation];
            } else {
                this.knotSelectionPopUpMenu = null;
            }

            this.toolStripMenuItem_Branching.Visible = bAddBranching;
            this.toolStripMenuItem_NodeRelate.Visible = (null != nodeSelectionMenuPopUp);
            this.toolStripMenuItem_NodeDelete.Visible = (null != this.nodeSelectionMenuPopUp);
            this.toolStripMenuItem_RelationshipDelete.Visible = (null != this.relationshipSelectionMenuPopUp);
            this.toolStripMenuItem_RelationshipDelete.Enabled = !this.ReadOnly;
            this.addKnotToolStripMenuItem.Visible = (null != this.relationshipSelectionMenuPopUp) && !this.AutoLayout;
            this.removeDecorationToolStripMenuItem.Visible = (null != this.knotSelectionPopUpMenu);
            this.changeDecorationToolStripMenuItem.Visible = (null != this.knotSelectionPopUpMenu);
            this.removeKnotToolStripMenuItem.Visible = bAddKnot;
            this.decorationToolStripMenuItem.Visible = (null != this.relationshipSelectionMenuPopUp);
            // The separator is shown only when some item above it can be shown.
            this.toolStripSeparatorContext.Visible = bNodeInteractionLogicEntered || bAddKnot || (null != this.knotSelectionPopUpMenu);
            this.toolStripMenuItem_ArrangeNodes.Visible = !AutoLayout;
            this.toolStripMenuItem_ZoomIn.Enabled = Zoom < fMaxZoom;
            this.toolStripMenuItem_ZoomOut.Enabled = Zoom > fMinZoom;
            this.toolStripMenuItem_AutoLayout.Checked = AutoLayout;
        }

        /// <summary>
        /// Repaints the relationship's area widened on each side by the first node's size in
        /// pixels. With no nodes, the rectangle is used unchanged.
        /// </summary>
        public override void InvalidateRelationship(HierarchicalRelationship aRelationship) {

            Rectangle padRectangle = RelationshipClientRectangle(aRelationship);
            if (0 < this.nodes.Count) {
                padRectangle.Inflate(Converter.MillimitersToPixels(this.nodes[0].Size));
            }
            this.Invalidate(padRectangle, false);
        }

        /// <summary>
        /// The knot position is worked out from the click point before the dialog opens. The new
        /// knot carries the chosen icon and comments. Under auto layout a full layout runs,
        /// otherwise only the relationship is repainted.
        /// </summary>
        private void decorationToolStripMenuItem_Click(object sender, EventArgs e) {
            int iSegment;
            Point location = PathViewLookAndFeel.NearestPolySegmentPointTo(
                        ToDiagram(this.ptPopUpLocation),
                        relationshipSelectionMenuPopUp.AllKnotsLocations,
                        out iSegment);

            DecorationDialog dlgDecoration = new DecorationDialog();

            if (DialogResult.OK != dlgDecoration.DoDecorationDialog(DecorationDescriptions, null, string.Empty)) {
                return;
            }

            relationshipSelectionMenuPopUp.AddKnotInSegment(
                    new PathViewRelationshipKnot(
                    location,
                    dlgDecoration.DecorationIconDescription,
                    dlgDecoration.Comments),
                    iSegment);

            if (!AutoLayout) {
                this.InvalidateRelationship(relationshipSelectionMenuPopUp);
            } else {
                LayoutChanged();
            }
        }

        /// <summary>
        /// Only raises BranchingSelected with the node and the chosen option. The node's branching
        /// is not changed here.
        /// </summary>
        private void toolStripMenuItem_BranchingOption_Click(object sender, EventArgs e) {

            BranchingOption branchingOption = (BranchingOption)((ToolStripMenuItem)sender).Tag;

            PathViewNode node = nodeSelectionMenuPopUp;
            this.OnBranchingSelected(new BranchingCancelEventArgs(node, branchingOption));
        }

        /// <summary>
        /// Empties both built submenus and removes and disposes the items added for this popup
        /// only. The popup target fields are not cleared here.
        /// </summary>
        private void contextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e) {
            this.toolStripMenuItem_NodeRelate.DropDownItems.Clear();
            this.toolStripMenuItem_Branching.DropDownItems.Clear();

            foreach (ToolStripItem toolStripItem in this.toolStripItemsToDelete) {
                this.contextMenuStrip.Items.Remove(toolStripItem);
                toolStripItem.Dispose();
            }
        }

        /// <summary>
        /// Each popup clears the node and relationship targets, sets the one it needs, and raises
        /// its opening event so handlers can change the command instances before they are turned
        /// into menu items.
        /// </summary>
        protected void DoControlPopUp(Point ptLocation) {
            PreparePopUp();
            IList<MenuCommandInstance> menuCommandInstances = MenuCommandInstance.InstanceMenuCommands(this.ControlPopUpMenuCommands);
            this.OnControlPopUpMenuOpenning(new MenuCommandsInstancesEventArgs(menuCommandInstances));
            ShowPreparedPopUp(menuCommandInstances, ptLocation, new EventHandler(ControlPopUpCustomMenuItem_Click));
        }

        protected void DoNodePopUp(PathViewNode node, Point ptLocation) {
            PreparePopUp();
            this.nodeSelectionMenuPopUp = node;
            IList<MenuCommandInstance> menuCommandInstances = MenuCommandInstance.InstanceMenuCommands(this.NodePopUpMenuCommands);
            this.OnNodePopUpMenuOpenning(new NodePopUpMenuOpenningEventArgs(node, menuCommandInstances));
            ShowPreparedPopUp(menuCommandInstances, ptLocation, new EventHandler(NodePopUpCustomMenuItem_Click));
        }

        protected void DoRelationshipPopUp(HierarchicalRelationship relationship, Point ptLocation) {
            PreparePopUp();
            this.relationshipSelectionMenuPopUp = (PathViewRelationship)relationship;
            IList<MenuCommandInstance> menuCommandInstances = MenuCommandInstance.InstanceMenuCommands(this.RelationshipPopUpMenuCommands);
            this.OnRelationshipPopUpMenuOpenning(new RelationshipPopUpMenuOpenningEventArgs((PathViewNode)relationship.Source, (PathViewNode)relationship.Target, menuCommandInstances));
            ShowPreparedPopUp(menuCommandInstances, ptLocation, new EventHandler(RelationshipPopUpCustomMenuItem_Click));
        }

        protected void PreparePopUp() {
            this.relationshipSelectionMenuPopUp = null;
            this.nodeSelectionMenuPopUp = null;
        }

        /// <summary>
        /// Custom items go after a separator that is shown only if at least one command instance is
        /// visible. Every added item is recorded so the Closed handler can remove it. Hidden
        /// instances get no item at all.
        /// </summary>
        protected void ShowPreparedPopUp(IList<MenuCommandInstance> menuCommandInstances, Point ptLocation, EventHandler handler) {
            this.ptPopUpLocation = ptLocation;
            this.toolStripItemsToDelete = new List<ToolStripItem>();

            ToolStripSeparator toolStripSeparator = new ToolStripSeparator();
            toolStripSeparator.Visible = false;
            this.contextMenuStrip.Items.Add(toolStripSeparator);
            this.toolStripItemsToDelete.Add(toolStripSeparator);

            ToolStripItem toolStripItem;

            foreach (MenuCommandInstance menuCommandInstance in menuCommandInstances) {

                if (menuCommandInstance.Visible) {

                    toolStripItem = menuCommandInstance.AddTo(this.contextMenuStrip);
                    toolStripItem.Click += handler;
                    this.toolStripItemsToDelete.Add(toolStripItem);
                    toolStripSeparator.Visible = true;
                }
            }

            contextMenuStrip.Show(this, ptLocation);
        }

        /// <summary>
        /// Relies on each custom item carrying its MenuCommandInstance in Tag. The node is the one
        /// stored when the popup opened.
        /// </summary>
        private void NodePopUpCustomMenuItem_Click(object sender, EventArgs e) {
            OnNodePopUpMenuClick(new NodePopUpMenuClickEventArgs(this.nodeSelectionMenuPopUp, ((MenuCommandInstance)((ToolStripItem)sender).Tag).MenuCommand));
        }

        private void RelationshipPopUpCustomMenuItem_Click(object sender, EventArgs e) {
            MenuCommandInstance miSender = (MenuCommandInstance)((ToolStripItem)sender).Tag;
            OnRelationshipPopUpMenuClick(new RelationshipPopUpMenuClickEventArgs((PathViewNode)relationshipSelectionMenuPopUp.Source, (PathViewNode)relationshipSelectionMenuPopUp.Target, miSender.MenuCommand));
        }

        private void ControlPopUpCustomMenuItem_Click(object sender, EventArgs e) {
            OnControlPopUpMenuClick(new MenuCommandEventArgs(((MenuCommandInstance)((ToolStripItem)sender).Tag).MenuCommand));
        }

        /// <summary>
        /// Each On… method here raises its event only when a handler is attached.
        /// </summary>
        public event EventHandler<ItemEventArgs<MenuCommand>> KeyboardCommand;
        protected virtual void OnKeyboardCommand(ItemEventArgs<MenuCommand> e) {
            if (null != this.KeyboardCommand) {
                this.KeyboardCommand(this, e);
            }
        }

        public event EventHandler<NodePopUpMenuClickEventArgs> NodeKeyboardCommand;
        protected virtual void OnNodeKeyboardCommand(NodePopUpMenuClickEventArgs e) {
            if (null != this.NodeKeyboardCommand) {
                this.NodeKeyboardCommand(this, e);
            }
        }

        public event EventHandler<NodePopUpMenuClickEventArgs> NodePopUpMenuClick;
        protected virtual void OnNodePopUpMenuClick(NodePopUpMenuClickEventArgs e) {
            if (null != this.NodePopUpMenuClick) {
                this.NodePopUpMenuClick(this, e);
            }
        }

        public event EventHandler<NodePopUpMenuOpenningEventArgs> NodePopUpMenuOpenning;
        protected virtual void OnNodePopUpMenuOpenning(NodePopUpMenuOpenningEventArgs e) {
            if (null != this.NodePopUpMenuOpenning) {
                this.NodePopUpMenuOpenning(this, e);
            }
        }

        public event EventHandler<RelationshipPopUpMenuClickEventArgs> RelationshipPopUpMenuClick;
        protected virtual void OnRelationshipPopUpMenuClick(RelationshipPopUpMenuClickEventArgs e) {
            if (null != this.RelationshipPopUpMenuClick) {
                this.RelationshipPopUpMenuClick(this, e);
            }
        }

        public event EventHandler<RelationshipPopUpMenuOpenningEventArgs> RelationshipPopUpMenuOpenning;
        protected virtual void OnRelationshipPopUpMenuOpenning(RelationshipPopUpMenuOpenningEventArgs e) {
            if (null != this.RelationshipPopUpMenuOpenning) {
                this.RelationshipPopUpMenuOpenning(this, e);
            }
        }

        public event MenuCommandEventHandler ControlPopUpMenuClick;
        protected virtual void OnControlPopUpMenuClick(MenuCommandEventArgs e) {
            if (null != this.ControlPopUpMenuClick) {
                this.ControlPopUpMenuClick(this, e);
            }
        }

        public event EventHandler<MenuCommandsInstancesEventArgs> ControlPopUpMenuOpenning;
        protected virtual void OnControlPopUpMenuOpenning(MenuCommandsInstancesEventArgs e) {
            if (null != this.ControlPopUpMenuOpenning) {
                this.ControlPopUpMenuOpenning(this, e);
            }
        }

        /// <summary>
        /// Returns what the user chose. A value with no case of its own gets a generic message
        /// naming it.
        /// </summary>
        private DialogResult ShowMessagebox(PathViewMessageBox messageBox) {
            DialogResult dResult = DialogResult.Cancel;
            switch (messageBox) {
                case PathViewMessageBox.NoAssociationReadOnly:
                    dResult = PathManagerMessageBox.Show(Properties.Resources.pathView_NoAssociationsCanBeMadeWhileOnReadOnlyMode, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                default:
                    dResult = PathManagerMessageBox.Show(string.Format(Properties.Resources.pathView_unknownPathViewMessage, messageBox.ToString()));
                    break;
            }
            return dResult;
        }

        /// <summary>
        /// Internal Use only.
        /// </summary>
        private enum PathViewMessageBox : int {
            NoAssociationReadOnly = 0
        }

        /// <summary>
        /// BranchingSelected is the only way a branching choice made in the menu leaves the
        /// control.
        /// </summary>
        public event EventHandler<BranchingCancelEventArgs> BranchingSelected;
        public virtual void OnBranchingSelected(BranchingCancelEventArgs e) {
            if (this.BranchingSelected != null)
                this.BranchingSelected(this, e);
        }

        public event EventHandler SelectionChanged;
        public virtual void OnSelectionChanged(EventArgs e) {
            if (this.SelectionChanged != null)
                this.SelectionChanged(this, e);
        }

        public event EventHandler<NodesLinkEventArgs> NodesLink;
        protected void OnNodesLink(NodesLinkEventArgs e) {
            if (this.NodesLink != null)
                this.NodesLink(this, e);
        }

        public event EventHandler<NodesLinkEventArgs> NodesUnlink;
        protected void OnNodesUnlink(NodesLinkEventArgs e) {
            if (this.NodesUnlink != null)
                this.NodesUnlink(this, e);
        }

        public event EventHandler<NodeCancelEventArgs> NodeAdd;
        protected void OnNodeAdd(NodeCancelEventArgs e) {
            if (this.NodeAdd != null)
                this.NodeAdd(this, e);
        }

        public event EventHandler<NodeCancelEventArgs> NodeRemove;
        protected void OnNodeRemove(NodeCancelEventArgs e) {
            if (this.NodeRemove != null)
                this.NodeRemove(this, e);
        }

        public event EventHandler<RelationshipEventArgs> RelationshipAdd;
        protected void OnRelationshipAdd(RelationshipEventArgs e) {
            if (this.RelationshipAdd != null)
                this.RelationshipAdd(this, e);
        }

        public event EventHandler<RelationshipEventArgs> RelationshipRemove;
        protected void OnRelationshipRemove(RelationshipEventArgs e) {
            if (this.RelationshipRemove != null)
                this.RelationshipRemove(this, e);
        }

        /// <summary>
        /// Removes the whole knot, not just its decoration. The arrow is recalculated without auto
        /// layout, and a full layout runs with it.
        /// </summary>
        private void removeDecorationToolStripMenuItem_Click(object sender, EventArgs args) {
            knotRelationshipSelectionPopUpMenu.Knots.Remove(this.knotSelectionPopUpMenu);
            if (!AutoLayout) {

                this.PathViewLookAndFeel.CalculateRelationhsipArrow(knotRelationshipSelectionPopUpMenu);
                this.InvalidateRelationship(this.knotRelationshipSelectionPopUpMenu);
            } else {
                LayoutChanged();
            }
        }

        /// <summary>
        /// Compares against the names in the current language, so a name stored under another
        /// language finds nothing. Returns the first match, or null when none matches.
        /// </summary>
        internal DecorationIconDescription DecorationDescriptionFromName(string strDecorationName) {
            foreach (DecorationIconDescription dd in DecorationDescriptions) {
                if (dd.Name == strDecorationName) {
                    return dd;
                }
            }
            return null;
        }

        /// <summary>
        /// Among the nodes strictly on the requested side of the given node, picks the one with the
        /// smallest distance along the arrow's axis, and breaks ties with the smallest sideways
        /// offset. Returns null when no node lies on that side.
        /// </summary>
        private PathViewNode NodeRelativeTo(PathViewNode node, RelativeLocation relativeLocation) {
            List<NodeRelativeLocation> nearNodes = new List<NodeRelativeLocation>();

            int iOrder1 = 0;
            int iOrder2 = 0;
            foreach (PathViewNode pathViewNode in Nodes) {
                if ((pathViewNode != node) && RelativeLocationOrder(relativeLocation, node.Location, pathViewNode.Location, out iOrder1, out iOrder2)) {
                    nearNodes.Add(new NodeRelativeLocation(pathViewNode, iOrder1, iOrder2));
                }
            }

            if (0 == nearNodes.Count) {
                return null;
            }

            nearNodes.Sort(delegate(NodeRelativeLocation a, NodeRelativeLocation b) {
                return (a.Order1 < b.Order1) ? (-1) : ((a.Order1 == b.Order1) ? (a.Order2 - b.Order2) : (1));
            });

            return nearNodes[0].Node;
        }

        /// <summary>
        /// Measures the candidate from ptCenter. It rejects the candidate when it is not strictly
        /// on the requested side, so a node exactly level with the center is never chosen.
        /// Otherwise iOrder1 is the distance along the axis and iOrder2 the sideways offset. For
        /// Right from (100,100): (300,110) gives 200 and 10, and (150,400) gives 50 and 300, so
        /// (150,400) is nearer.
        /// </summary>
        private bool RelativeLocationOrder(RelativeLocation location, Point ptCenter, Point ptOther, out int iOrder1, out int iOrder2) {

            Point ptOffset = new Point(ptOther.X - ptCenter.X, ptOther.Y - ptCenter.Y);
            iOrder1 = 0;
            iOrder2 = 0;
            switch (location) {
                case RelativeLocation.Bottom:
                    if (0 >= ptOffset.Y) {
                        return false;
                    }

                    iOrder2 = Math.Abs(ptOffset.X);
                    iOrder1 = Math.Abs(ptOffset.Y);
                    break;
                case RelativeLocation.Top:
                    if (0 <= ptOffset.Y) {
                        return false;
                    }

                    iOrder2 = Math.Abs(ptOffset.X);
                    iOrder1 = Math.Abs(ptOffset.Y);
                    break;
                case RelativeLocation.Right:
                    if (0 >= ptOffset.X) {
                        return false;
                    }

                    iOrder1 = Math.Abs(ptOffset.X);
                    iOrder2 = Math.Abs(ptOffset.Y);
                    break;
                case RelativeLocation.Left:
                    if (0 <= ptOffset.X) {
                        return false;
                    }

                    iOrder1 = Math.Abs(ptOffset.X);
                    iOrder2 = Math.Abs(ptOffset.Y);
                    break;

                default:
                    break;
            }

            return true;
        }

        /// <summary>
        /// One candidate for arrow-key moves, holding its two ordering distances.
        /// </summary>
        private struct NodeRelativeLocation {
            public PathViewNode Node;
            public Int32 Order1;
            public Int32 Order2;

            public NodeRelativeLocation(PathViewNode Node, Int32 Order1, Int32 Order2) {
                this.Node = Node;
                this.Order1 = Order1;
                this.Order2 = Order2;
            }
        }

        private enum RelativeLocation : int {
            Left = 0,
            Top = 1,
            Bottom = 2,
            Right = 3
        }

        /// <summary>
        /// Loads the resource strings again by each item's Name, using the current UI culture, and
        /// renames the decorations without rebuilding them. It then repaints the control and its
        /// children.
        /// </summary>
        internal void RefreshLanguage() {

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PathView));

            resources.ApplyResources(this, "$this");

            resources.ApplyResources(this.toolStripMenuItem_Branching, this.toolStripMenuItem_Branching.Name);
            resources.ApplyResources(this.toolStripMenuItem_NodeRelate, this.toolStripMenuItem_NodeRelate.Name);
            resources.ApplyResources(this.toolStripMenuItem_NodeDelete, this.toolStripMenuItem_NodeDelete.Name);
            resources.ApplyResources(this.toolStripMenuItem_RelationshipDelete, this.toolStripMenuItem_RelationshipDelete.Name);
            resources.ApplyResources(this.addKnotToolStripMenuItem, this.addKnotToolStripMenuItem.Name);
            resources.ApplyResources(this.removeKnotToolStripMenuItem, this.removeKnotToolStripMenuItem.Name);
            resources.ApplyResources(this.toolStripSeparatorContext, this.toolStripSeparatorContext.Name);
            resources.ApplyResources(this.toolStripMenuItem_AutoLayout, this.toolStripMenuItem_AutoLayout.Name);
            resources.ApplyResources(this.toolStripMenuItem_ArrangeNodes, this.toolStripMenuItem_ArrangeNodes.Name);
            resources.ApplyResources(this.toolStripSeparator, this.toolStripSeparator.Name);
            resources.ApplyResources(this.toolStripMenuItem_ZoomIn, this.toolStripMenuItem_ZoomIn.Name);
            resources.ApplyResources(this.toolStripMenuItem_ZoomOut, this.toolStripMenuItem_ZoomOut.Name);
            resources.ApplyResources(this.decorationToolStripMenuItem, this.decorationToolStripMenuItem.Name);
            resources.ApplyResources(this.contextMenuStrip, this.contextMenuStrip.Name);
            resources.ApplyResources(this.changeDecorationToolStripMenuItem, this.changeDecorationToolStripMenuItem.Name);
            resources.ApplyResources(this.removeDecorationToolStripMenuItem, this.removeDecorationToolStripMenuItem.Name);

            RefreshDecorationDescriptions(false);

            this.Invalidate(true);
        }
    }
}

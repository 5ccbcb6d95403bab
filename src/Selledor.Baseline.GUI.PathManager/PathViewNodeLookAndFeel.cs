/*
 * Sizes and paints the nodes of a path view. One object serves as the provider, the layout and the
 * look-and-feel for each PathViewNode. DoNodeLayout picks a square size from the node's size
 * category and reserves padding for the shadow and for the space to the right of the node.
 * DrawNode paints in two passes: layer 0 draws an offset drop shadow, and layer 1 draws the
 * selection outline, gradient body, attributes and branching symbol. The shadow offset is a
 * percentage of the node size and is shared by the layout, the shadow and the selection pen.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using SelleDor.Components.WinForms.HierarchicalComponent;
using System.Collections.Generic;
using Selledor.Baseline.GUI.PathManager.Utils;

namespace Selledor.Baseline.GUI.PathManager {
    /// <summary>
    /// The same instance answers every role, because NodeLayout and NodeLookAndFeel both return
    /// this.
    /// </summary>
    public class PathViewNodeLookAndFeel : IHierarchicalNodeLookAndFeelProvider, IHierarchicalNodeLayout, IHierarchicalNodeLookAndFeel {

        /// <summary>
        /// Start and end colours of the unselected body gradient, read through the properties by
        /// CreateFillBrush.
        /// </summary>
        private Color colorGradientStart;
        private Color colorGradientEnd;
        private Color colorSelectedGradientStart;
        private Color colorSelectedGradientEnd;

        public PathViewNodeLookAndFeel() {
            colorGradientStart = Color.Black;
            colorGradientEnd = Color.Gray;
            colorSelectedGradientStart = Color.LightGray;
            colorSelectedGradientEnd = Color.White;
        }

        /// <summary>
        /// Fixed at 15, so a 100-wide node casts its shadow 15 units right and down, and a 50-wide
        /// node casts it 7 units because of integer division.
        /// </summary>
        public int ShadowOffset {
            // offset in percents of the node size
            get { return 15; }

        }

        #region IHierarchicalNodeLookAndFeel Members

        public IHierarchicalNodeLayout NodeLayout {
            get { return this; }
        }

        public IHierarchicalNodeLookAndFeel NodeLookAndFeel {
            get { return this; }
        }

        #endregion

        
        #region IHierarchicalNodeLayout Members

        /// <summary>
        /// Throws InvalidCastException for any node that is not a PathViewNode. Example: a Medium
        /// node becomes 100x100 with padding left 15, top 15, right 100*4+15 = 415 and bottom 15.
        /// Any size other than Large or Medium gets 50x50.
        /// </summary>
        public void DoNodeLayout(HierarchicalNode aNode) {
            PathViewNode n = (PathViewNode)aNode;

            switch (n.NodeSize) {
                case PathViewNode.PathViewNodeSizeEnum.Large:
                    aNode.Size = new Size(200, 200);
                    break;

                case PathViewNode.PathViewNodeSizeEnum.Medium:
                    aNode.Size = new Size(100, 100);
                    break;

                default:
                    aNode.Size = new Size(50, 50);
                    break;
            }

            // set the Padding
            aNode.Padding = new Padding(
                aNode.Size.Width*ShadowOffset/100,  // left
                aNode.Size.Height*ShadowOffset/100, // up
                aNode.Size.Width*4 + aNode.Size.Width * ShadowOffset / 100,  //right
                aNode.Size.Height*ShadowOffset/100  // down
                );
        }
        #endregion

        /// <summary>
        /// Returns a new StringFormat on each call, so the caller owns it and must dispose it.
        /// </summary>
        public virtual StringFormat BranchingInfoLocation(){
            return new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
        }



        #region IHierarchicalNodeLookAndFeel Members

        /// <summary>
        /// Draws only the part that belongs to iLayer. Layer numbers other than 0 and 1 draw
        /// nothing but still toggle antialiasing and restore it.
        /// </summary>
        public virtual void DrawNode(HierarchicalNode aNode, Canvas canvas, int iLayer) {
            Point[] pts = ((PathViewNode)aNode).Polygon;

            // Repeats the first vertex at the end so the outline closes, both for the rounded path
            // and for DrawPolygon.
            Point[] ptsCopy = new Point[pts.Length + 1];
            pts.CopyTo(ptsCopy, 0);
            ptsCopy[pts.Length] = pts[0];

            // The caller's antialiasing setting is saved here and put back at the end of the
            // method.
            bool bAntialiasing = canvas.AntiAliasing;
            canvas.AntiAliasing = true;

            bool bSelected = ((PathViewNode)aNode).Selected;

            GraphicsPath p = new GraphicsPath();
            // Corner radius is a tenth of the width, so 10 for a 100-wide node.
            Corners corners = new Corners(ptsCopy, ((PathViewNode)aNode).Size.Width / 10);
            corners.Execute(p);
            p.CloseFigure();




            // The shadow is the rounded outline cloned and moved by the shadow offset on both
            // axes.
            if (iLayer == 0) {
                Matrix matrix = new Matrix();
                matrix.Translate(((PathViewNode)aNode).Size.Width * ShadowOffset / 100,
                                 ((PathViewNode)aNode).Size.Height * ShadowOffset / 100);

                GraphicsPath pShadow = (GraphicsPath)p.Clone();
                pShadow.Transform(matrix);
                // The brush is built from the same shifted points, so its gradient lines up with
                // the moved path.
                Brush bShadowBrush = CreateShadowFillBrush(canvas, aNode, pts);
                // Shadow
                canvas.FillPath(bShadowBrush, pShadow);
                bShadowBrush.Dispose();
                pShadow.Dispose();
            }

            if (iLayer == 1) {

                // Hidden when zoomed out. The pen width is the shadow offset read as millimetres
                // and converted to pixels, so it is 15 mm for a 100-wide node.
                if (bSelected && canvas.Zoom >= 1.0f) {
                    Brush bSelectionBrush = CreateSelectionBrush(aNode);
                    Pen pSelection = new Pen(bSelectionBrush,
													canvas.Converter.MillimitersToPixels(((PathViewNode)aNode).Size.Width * ShadowOffset / 100, UnitConverter.Direction.Horizontal)
                        );
                    // Drawn before the body so the fill covers the inner half of the thick pen and
                    // only a band outside the outline stays visible.
                    canvas.DrawPolygon(pSelection, ptsCopy);
                    pSelection.Dispose();
                    bSelectionBrush.Dispose();
                }
                
                // Draw node
                Brush bBrush = CreateFillBrush(aNode, bSelected);
                // The border is always a 1-pixel black line drawn over the fill.
                Pen p1 = new Pen(Color.Black, (float)1);
                canvas.FillPath(bBrush, p);
                canvas.DrawPath(p1, p);
                p.Dispose();
                bBrush.Dispose();
                p1.Dispose();

                // Draw Attributes
                if (canvas.Zoom >= 1.0f) {
                    foreach (PathViewNodeAttribute attribute in ((PathViewNode)aNode).Attributes)
                        attribute.DrawOnNode(canvas, (PathViewNode)aNode, new Rectangle(aNode.InternalLocation, aNode.Size));
                }

                // The branching symbol needs a branching option, an image and zoom of at least 1;
                // it is centred unscaled on the node.
                if (((PathViewNode)aNode).Branching.BranchingOption != null && canvas.Zoom >= 1.0f && ((PathViewNode)aNode).Branching.BranchingOption.ImageSymbol != null) {
                    canvas.DrawCenteredImageUnscaled(((PathViewNode)aNode).Branching.BranchingOption.ImageSymbol,
                        new Rectangle(aNode.InternalLocation, aNode.Size),
                        Color.Yellow);
                }

            }



            canvas.AntiAliasing = bAntialiasing;
        }

        /// <summary>
        /// Layer 0 is the shadow and layer 1 is the body.
        /// </summary>
        public int DrawLayers {
            get {
                return 2;
            }
        }

        /// <summary>
        /// Draws every layer in order, so this node's shadow ends up beneath its body.
        /// </summary>
        public virtual void DrawNode(HierarchicalNode aNode, Canvas canvas) {
            for (int i = 0; i < DrawLayers; i++)
                DrawNode(aNode, canvas, i);
        }

        #endregion

        #region Settable properties

        public Color ColorGradientEnd {
            get { return colorGradientEnd; }
            set { colorGradientEnd = value; }
        }

        public Color ColorGradientStart {
            get { return colorGradientStart; }
            set { colorGradientStart = value; }
        }

        public Color ColorSelectedGradientEnd {
            get { return colorSelectedGradientEnd; }
            set { colorSelectedGradientEnd = value; }
        }

        public Color ColorSelectedGradientStart {
            get { return colorSelectedGradientStart; }
            set { colorSelectedGradientStart = value; }
        }

        #endregion

        #region Brushes

        /// <summary>
        /// Unselected nodes get a gradient at 270 degrees over the node's rectangle on the view.
        /// Selected nodes get a black narrow-vertical hatch on the gradient end colour.
        /// </summary>
        protected virtual Brush CreateFillBrush(HierarchicalNode aNode, bool bSelected) {
            if (!bSelected)
                return new LinearGradientBrush(aNode.Owner.NodeClientRectangleOnView(aNode),
                    ColorGradientStart, ColorGradientEnd, 270.0f
                    );
            else
                return new HatchBrush(HatchStyle.NarrowVertical, Color.Black, ColorGradientEnd);
        }

        protected virtual Brush CreateSelectionBrush(HierarchicalNode aNode) {
            return new HatchBrush(HatchStyle.NarrowVertical,
                Color.White, Color.Black);
        }

        /// <summary>
        /// Works on a copy so the node's polygon is left unchanged. Each point is shifted by the
        /// shadow offset and then converted to pixels.
        /// </summary>
        protected virtual Brush CreateShadowFillBrush(Canvas aCanvas, HierarchicalNode aNode, Point[] pts) {
            Point[] p = new Point[pts.Length];
            pts.CopyTo(p, 0);
            for (int i = 0; i < p.Length; i++) {
                p[i].X += aNode.Size.Width * ShadowOffset / 100;
                p[i].Y += aNode.Size.Height * ShadowOffset / 100;

                p[i] = aCanvas.Converter.MillimitersToPixels(p[i]);
            }

            PathGradientBrush pthGrBrush = new PathGradientBrush(p);
            pthGrBrush.CenterColor = Color.FromArgb(128, Color.DarkGray);
            // The centre colour's weight is 0 at the outline, full at 20% of the way in, and back
            // to 0 at the centre, which gives a soft band inside the shadow edge.
            Blend blnd = new Blend(3);
            blnd.Positions[0] = 0.0f;
            blnd.Positions[1] = 0.2f;
            blnd.Positions[2] = 1.0f;
            blnd.Factors[0] = 0.0f;
            blnd.Factors[1] = 1.0f;
            blnd.Factors[2] = 0.0f;
            pthGrBrush.Blend = blnd;

            return pthGrBrush;
        }

        #endregion


        #region IDisposable Members

        /// <summary>
        /// Standard dispose pattern. Dispose(bool) is empty here and can be overridden by
        /// subclasses that hold resources.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        ~PathViewNodeLookAndFeel() {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing) {

        }

        #endregion

    }
}

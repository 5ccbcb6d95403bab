/*
 * Defines named attributes that can be switched on or off and that draw themselves onto a path
 * view node's rectangle on a canvas. The risk-target attribute draws one image in the middle of
 * the node.
 */
using SelleDor.Components.WinForms.HierarchicalComponent;
using System.Drawing;

namespace Selledor.Baseline.GUI.PathManager {

    /// <summary>
    /// Subclasses supply the drawing. Name is fixed when the attribute is built, and Enabled starts
    /// as true.
    /// </summary>
    public abstract class PathViewNodeAttribute {

        bool bEnabled;
        string strName;

        public abstract void DrawOnNode(Canvas canvas, PathViewNode pathViewNode, Rectangle rectNode);
        public PathViewNodeAttribute(string strName) {
            this.strName = strName;
            bEnabled = true;
        }
        public string Name {
            get {
                return strName;
            }
        }
        public bool Enabled {
            get {
                return bEnabled;
            }
            set {
                bEnabled = value;
            }
        }
        
    }

    /// <summary>
    /// Takes its name from the nameRiskTarget resource string, so each instance of this type has
    /// the same Name.
    /// </summary>
    public class PathViewNodeRiskTargetAttribute : PathViewNodeAttribute {
        Image imgRiskTargetIcon;
        public PathViewNodeRiskTargetAttribute(Image imgRiskTargetIcon)
            : base(Properties.Resources.nameRiskTarget) {
            this.imgRiskTargetIcon = imgRiskTargetIcon;
        }

        public override void DrawOnNode(Canvas canvas, PathViewNode pathViewNode, Rectangle rectNode) {
            // Draws the image at its own size, centred in rectNode, and passes Color.Yellow as the
            // color argument.
            canvas.DrawCenteredImageUnscaled(imgRiskTargetIcon, rectNode, Color.Yellow);
        }
    }
}

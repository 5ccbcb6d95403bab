using System;
using System.Windows.Forms;
using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.GUI.Common.FunctionDefinition;
using CarlosAg.ExcelXmlWriter;


namespace Selledor.Baseline.GUI.Gauss
{
    /// <summary>
    /// Gauss Element - EE Curve
    /// </summary>
    public class EEGauss : GaussCurve
    {
        /// <summary>
        /// Indicators created by the base constructor get their EE menus here, since indicators
        /// added later get them through InitializeOneIndicator.
        /// </summary>
        public EEGauss()
            : base()
        {
            contextMenu.RenderMode = ToolStripRenderMode.Professional;
            foreach (Indicator indicator in _indicators)
            {
                indicator.DefineEEMenus();
            }
        }

        /// <summary>
        /// Call the parent to initialize the indicator then setup the menus specific to this indicator
        /// </summary>
        /// <param name="ind">Indicator to be initialized</param>
        /// <param name="addControl"></param>
        /// <remarks>
        /// This should be the only place where the function to initialize the context menu should be called.
        /// </remarks>
        protected override void InitializeOneIndicator(Indicator ind, Boolean addControl)
        {
            // The base call must run first so the indicator exists in its initialized state before
            // its EE menus are defined on it.
            base.InitializeOneIndicator(ind, addControl);

            ind.DefineEEMenus();
        }
    }
}

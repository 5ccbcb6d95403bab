/*
 * Histogram control variant that switches its context menu to the professional renderer and gives
 * each indicator, including those created later through InitializeOneIndicator, its EE menus.
 */
using Selledor.Baseline.GUI.Common;
using System.Windows.Forms;
using Selledor.Baseline.Risk.Result;

namespace Selledor.Baseline.GUI.Histogram
{
	public class EEHistogramControl : HistogramControl
	{
		public EEHistogramControl()
		{
            contextMenu.RenderMode = ToolStripRenderMode.Professional;
            foreach (Indicator ind in _indicators)
            {
                ind.DefineEEMenus();
            }
		}
        protected override void InitializeOneIndicator(Indicator ind)
        {
            base.InitializeOneIndicator(ind);
            ind.DefineEEMenus();
        }
    }
}

using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing;
using Selledor.Baseline.Risk.Data;
using Selledor.Baseline.Risk.References;
using Selledor.Baseline.GUI.Common;
using System.Drawing.Printing;
using Selledor.Utils;
using System.Security.Permissions;
using Selledor.Baseline.GUI.Common.GenericBaselineResultControl;
using System.Resources;
using Selledor.Baseline.Risk.Helper;
using Selledor.Baseline.Configuration;

namespace Selledor.Baseline.GUI.Pareto.GenericControl
{
    /// <summary>
    /// Raised for a right-click that lands on no item, with only the click location.
    /// </summary>
    public delegate void NothingRightClickEventHandler(Point location);
}

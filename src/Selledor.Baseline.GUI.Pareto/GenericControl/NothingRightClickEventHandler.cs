/*
 * Declares a delegate type whose handlers receive a single Point and return nothing.
 */
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing;
using Selledor.Baseline.GUI.Common;
using System.Drawing.Printing;
using Selledor.Utils;
using System.Security.Permissions;
using static Selledor.Baseline.GUI.Common.GenericBaselineResultControl;
using System.Resources;
using Selledor.Baseline.Configuration;

namespace Selledor.Baseline.GUI.Pareto.GenericControl
{
    /// <summary>
    /// Only the click location is passed; no item or index goes with it.
    /// </summary>
    public delegate void NothingRightClickEventHandler(Point location);
}

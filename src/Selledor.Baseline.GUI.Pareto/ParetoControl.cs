using System.Windows.Forms;
using System.Drawing.Printing;
using System.Security.Permissions;
using Selledor.Utils;
using Selledor.Baseline.Risk.Result;
using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.GUI.Pareto.GenericControl;
using static Selledor.Baseline.GUI.Common.GenericBaselineResultControl;

namespace Selledor.Baseline.GUI.Pareto 
{
}

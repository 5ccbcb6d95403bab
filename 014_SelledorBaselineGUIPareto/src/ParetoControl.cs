using System.Windows.Forms;
using System.Drawing.Printing;
using System.Security.Permissions;
using Selledor.Utils;
using Selledor.Baseline.Risk.Result;
using Selledor.Baseline.Risk.Data;
using Selledor.Baseline.Risk.References;
using Selledor.Baseline.GUI.Common;
using Selledor.Baseline.GUI.Pareto.GenericControl;
using Selledor.Baseline.GUI.Common.GenericBaselineResultControl;

namespace Selledor.Baseline.GUI.Pareto 
{
}

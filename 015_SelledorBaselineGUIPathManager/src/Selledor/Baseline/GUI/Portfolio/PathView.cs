using System.Windows.Forms;
using SelleDor.Components.WinForms.HierarchicalComponent;
using Selledor.Components.Multiselect;
using Selledor.Baseline.GUI.Forms.Common;
using Selledor.Baseline.GUI.PathManager;
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.GUI.Portfolio
{
}

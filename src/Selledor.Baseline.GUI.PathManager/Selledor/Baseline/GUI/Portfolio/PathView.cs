using System.Windows.Forms;
using SelleDor.Components.WinForms.HierarchicalComponent;
using Selledor.Baseline.GUI.PathManager;
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.GUI.Portfolio
{
}

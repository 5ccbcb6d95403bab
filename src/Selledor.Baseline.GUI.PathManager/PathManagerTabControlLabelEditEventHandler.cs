/*
 * Delegate type taking a sender and PathManagerTabControlLabelEditEventArgs.
 */
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.PathManager
{
    public delegate void PathManagerTabControlLabelEditEventHandler(object sender, PathManagerTabControlLabelEditEventArgs e);
}

/*
 * Contract for filling a TreeView using an ImageList, with a separate FillDispose call that takes
 * only the tree.
 */
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Common
{
    public interface ITreeViewFiller
    {
        void Fill(TreeView treeView, ImageList imageList);
        void FillDispose(TreeView treeView);
    }
}

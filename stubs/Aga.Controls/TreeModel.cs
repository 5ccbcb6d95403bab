// Stand-in for Aga.Controls (TreeViewAdv), which no registry serves: the tree model contract the
// log viewer implements, with its paths and event arguments.
using System;
using System.Collections;

namespace Aga.Controls.Tree
{
    /// <summary>
    /// Hands the tree its nodes and tells it when they change.
    /// </summary>
    public interface ITreeModel
    {
        IEnumerable GetChildren(TreePath treePath);
        bool IsLeaf(TreePath treePath);

        event EventHandler<TreeModelEventArgs> NodesChanged;
        event EventHandler<TreeModelEventArgs> NodesInserted;
        event EventHandler<TreeModelEventArgs> NodesRemoved;
        event EventHandler<TreePathEventArgs> StructureChanged;
    }

    /// <summary>
    /// The model objects from the root down to a node; the empty path is the root.
    /// </summary>
    public class TreePath
    {
        public static readonly TreePath Empty = new TreePath();

        private readonly object[] path;

        public TreePath()
        {
            path = new object[0];
        }

        public TreePath(object[] path)
        {
            this.path = path ?? new object[0];
        }

        public object[] FullPath
        {
            get { return path; }
        }

        public bool IsEmpty()
        {
            return path.Length == 0;
        }
    }

    public class TreePathEventArgs : EventArgs
    {
        private readonly TreePath path;

        public TreePathEventArgs(TreePath path)
        {
            this.path = path ?? TreePath.Empty;
        }

        public TreePath Path
        {
            get { return path; }
        }
    }

    /// <summary>
    /// Nodes inserted, removed or changed under a parent path, with their indices when known.
    /// </summary>
    public class TreeModelEventArgs : TreePathEventArgs
    {
        private readonly object[] children;
        private readonly int[] indices;

        public TreeModelEventArgs(TreePath parent, object[] children)
            : this(parent, null, children)
        {
        }

        public TreeModelEventArgs(TreePath parent, int[] indices, object[] children)
            : base(parent)
        {
            this.indices = indices ?? new int[0];
            this.children = children ?? new object[0];
        }

        public object[] Children
        {
            get { return children; }
        }

        public int[] Indices
        {
            get { return indices; }
        }
    }
}

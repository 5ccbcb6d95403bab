using System;
using System.Collections.Generic;

namespace Selledor.Baseline.Risk
{
    /// <summary>
	/// This class is used in duration collecter , where it is necessary to store the paths.
	/// The path is stored in a linked list and the hashCode is the sum of all the hashcodes.
	/// This value is stable after the network has been built and reinitialized (only at the start of simulation).
	/// </summary>
	internal class Path
	{
        //Stores the nodes of the path
		private LinkedList<Node> pathNodes;
		public LinkedList<Node> PathNodes {
			get { return pathNodes; }
		}
		
		public Node First {
			// Throws a NullReferenceException when the path is empty, because First is null in
			// that case.
			get { return pathNodes.First.Value; }
		}
		public Node Last {
			get { return pathNodes.Last.Value; }
		}
		public int Count {
			get { return pathNodes.Count; }
		}
		
		public Path()
		{
			pathNodes = new LinkedList<Node>();
			hashCode = 0;
			guids = "";
		}
		
		public Path(Path otherPath)
		{
			// Copies the node list and identity so that extending the copy leaves the original
			// unchanged.
			pathNodes = new LinkedList<Node>(otherPath.pathNodes);
			guids = otherPath.guids;
			hashCode = otherPath.hashCode;
		}
		
		/// <summary>
		/// It adds the node to the path with a simultaneous update in the hashcode to comply with the simulation integrity.
		/// </summary>
		/// <param name="node"></param>
		public void AddFirst(Node node)
		{
			pathNodes.AddFirst(node);
			hashCode += node.GetHashCode();
            // The id is prepended so that the identity string still follows node order from first
            // to last.
            guids = node.id.ToString() + guids;
		}
		
		/// <summary>
		/// It adds the node to the path with a simultaneous update in the hashcode to comply with the simulation integrity.
		/// </summary>
		/// <param name="node"></param>
		public void AddLast(Node node)
		{
			pathNodes.AddLast(node);
			// The hash is updated incrementally, so nodes must be added only through AddFirst and
			// AddLast; adding them directly to PathNodes would leave the hash and identity out of
			// sync.
			hashCode += node.GetHashCode();
            guids += node.id.ToString();
		}
		
		/// <summary>
		/// It compares in terms of GUIDs
		/// </summary>
		public override bool Equals(object obj)
		{
			if(!(obj is Path)) {
				return false;
			}
            Path p = (Path) obj;
            // Identity strings are built from ids without separators, which lets different node
            // sequences with concatenated ids that look the same compare as equal.
            return guids == p.guids;
		}
		
		public override int GetHashCode()
		{
			// Integer overflow wraps around in an unchecked context, which is harmless for
			// hashing.
			return this.hashCode;
		}
		
		private int hashCode;
        private String guids;
	}
}

/*
 * Names a position in a compared object graph as a list of string components, such as property
 * names and "[i]" element indexes. No member changes an existing instance: Join, EatParent and
 * EatTrail each build a new path. Equals and GetHashCode work on the components in order, ToString
 * renders them dotted, and ParentOf tests whether one path is a prefix of another.
 */
using System;
using System.Collections.Generic;

namespace Selledor.Utils
{
	public class EqualityPath
	{
		List<string> path;

		public EqualityPath()
		{
			this.path = new List<string>();
		}

		/// <summary>
		/// Each read builds a new, empty path.
		/// </summary>
		public static EqualityPath Root
		{
			get { return new EqualityPath();}		
		}

		public EqualityPath Join(string pathComponent)
		{
			EqualityPath anotherPath = new EqualityPath();
			anotherPath.path.AddRange(this.path);
			anotherPath.path.Add(pathComponent);
			return anotherPath;
		}

		/// <summary>
		/// Splitting on dots turns "Orders.[0].Total" into three components.
		/// </summary>
		public EqualityPath(string pathAsString)
		{
			this.path = new List<string>(pathAsString.Split('.'));
		}

		public string Element(int number)
		{
			// Throws ArgumentOutOfRangeException for a number outside 0 to ElementCount-1,
			// including any number on the root path.
			return this.path[number];
		}

		public string FirstElement
		{
			get { return this.Element(0); }
		}

		public bool SingleElement
		{
			get {return this.ElementCount==1;}
		}

		public bool IsRoot
		{
			get { return this.ElementCount == 0; }
		}


		public int ElementCount
		{
			get { return this.path.Count;}
		}

		public override bool Equals(object obj)
		{
			EqualityPath asPath = obj as EqualityPath;
			
			if (asPath == null)
			{
				return false;
			}
			
			if (asPath.path.Count != this.path.Count)
				return false;
			
			for (int i=0; i<asPath.path.Count; i++)
			{
				if (asPath.path[i] != this.path[i])
					return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Hashes the elements in order, as Equals compares them, so two equal paths hash
		/// alike in a hash-based collection.
		/// </summary>
		public override int GetHashCode() {
			int hash = 17;
			foreach (string element in this.path)
				hash = unchecked(hash * 31 + (element == null ? 0 : element.GetHashCode()));
			return hash;
		}


		/// <summary>
		/// Components ["Orders","[2]"] give "\Orders.[2]", and the root gives "\".
		/// </summary>
		public override string ToString()
		{
			string result = "\\";
			if (path.Count >= 1)
				result += path[0];
			
			for (int i=1; i<path.Count; i++)
			{
				result += "." + path[i];
			}
			
			return result;
		}

		/// <summary>
		/// Drops the first component and throws on the root path, which has none to remove.
		/// </summary>
		internal EqualityPath EatParent()
		{
			EqualityPath anotherPath = new EqualityPath();
			anotherPath.path.AddRange(this.path);
			anotherPath.path.RemoveAt(0);
			return anotherPath;
		}

		/// <summary>
		/// Drops the last component, and the root path stays the root.
		/// </summary>
		internal EqualityPath EatTrail()
		{
			EqualityPath anotherPath = new EqualityPath();
			if (this.path.Count > 0)
			{
				anotherPath.path.AddRange(this.path);
				anotherPath.path.RemoveAt(this.path.Count - 1);
			}
			return anotherPath;
		}




		/// <summary>
		/// Prefix test: "Orders" is parent of "Orders" and of "Orders.Total" but not of
		/// "Customer.Total", and the root is parent of every path.
		/// </summary>
		internal bool ParentOf(EqualityPath childPath)
		{
			if (childPath.ElementCount < this.ElementCount)
				return false;
			
			for (int i=0; i<this.ElementCount; i++)
			{
				
				if (childPath.Element(i) != this.Element(i))
					return false;
			}
			
			return true;
		}
	}
}

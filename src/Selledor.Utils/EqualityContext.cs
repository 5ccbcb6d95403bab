/*
 * Holds the state of one recursive equality check: the path from the root to the values being
 * compared, the hints in force at that path, and whether a mismatch throws. Hints descend into
 * elements and properties through TraverseEqualityToChild. That method extends the path and lets
 * each hint carry itself into the child. It then runs Equality.CheckWithExistingContext on the
 * child values and restores the parent path and hint list. TakeActionOnEqualityResult turns a
 * false result into an EqualityException when throwing is enabled.
 */
using System.Collections.Generic;

namespace Selledor.Utils
{
	public class EqualityContext
	{

		bool throwExceptionOnInequality = false;
		EqualityPath currentPath;
		IList<EqualityHint> hints;

		
		public EqualityContext ( IList<EqualityHint> hints)
		{
			this.currentPath = new EqualityPath();
			this.hints = hints;
		}

		public EqualityContext ( IList<EqualityHint> hints, bool throwExceptionOnInequality )
		{
			this.throwExceptionOnInequality = throwExceptionOnInequality;
			this.currentPath = new EqualityPath();
			this.hints = hints;
		}

		public bool ThrowExceptionOnInequality {
			get { return this.throwExceptionOnInequality; }
			set { this.throwExceptionOnInequality = value; }
		}
		
		public IList<EqualityHint> Hints {
			get { return this.hints; }
		}

		public EqualityPath CurrentPath {
			get { return this.currentPath; }
		}

		public bool TraverseEqualityToEnumeratedChild(object a, object b, string enumeratedChild)
		{
			return this.TraverseEqualityToChild(a, b, "[" + enumeratedChild + "]");
		}


		public bool TraverseEqualityToChild(object a, object b, string newPathComponent)
		{
			// Join returns a new path object, so paths handed out earlier keep their value.
			this.currentPath = this.CurrentPath.Join(newPathComponent);
			
			// A hint whose CopyToInnerEquality returns null is dropped for this child and its
			// descendants. For example, a PathHint for "Orders.Total" survives the step into
			// "Orders" but not the step into "Customer".
			IList<EqualityHint> oldHints = this.hints;
			List<EqualityHint> newHints = new List<EqualityHint>();
			foreach (EqualityHint h in this.hints)
			{
				EqualityHint coreHint = h.CopyToInnerEquality(this);
				if (coreHint != null)
					newHints.Add(coreHint);
			}
			this.hints = newHints;
			
			bool result = Equality.CheckWithExistingContext(a, b, this);
			
			// Puts back the parent path and the parent hint list, so the next sibling starts from
			// the same state as this one.
			this.currentPath = this.CurrentPath.EatTrail();
			this.hints = oldHints;
			return result;
		}

		internal void TakeActionOnEqualityResult(bool equality, EqualityHint hintThatFailed, object a, object b)
		{
			
			// The message shows the path as in "\Orders.[2]", and hintThatFailed must be non-null
			// whenever a mismatch throws.
			if (!equality && this.throwExceptionOnInequality)
			{
				throw new EqualityException("Diff at " + this.CurrentPath.ToString() +
				                               " (" + ((a == null) ? "NULL" : a.ToString()) + " != " + ((b == null)? "NULL" : b.ToString()) +
				                               
				                               ") using hint " + hintThatFailed.GetType().ToString());
			}
		}





		/// <summary>
		/// Inserts at the front of whatever list is current. During a descent that is the temporary
		/// child list, so the hint vanishes when the descent returns.
		/// </summary>
		public void AddHint(EqualityHint hint)
		{
			this.hints.Insert(0, hint);
		}

		public void RemoveHint(EqualityHint hint)
		{
			this.hints.Remove(hint);
		}
	}
}

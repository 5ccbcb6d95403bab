using System.Collections;
using System.Collections.Generic;
using Selledor.Utils.EqualityHints;

namespace Selledor.Utils { 
	/// <summary>
	/// This class provides the utility methods that allow to compare objects for equality in deep.
	/// If only granted references are compared, then the object would be equal only if they point to the same object/address.
	/// For simple values though, those with equal values but different addresses would be false.
	/// If deep checking is done, then, when a class is detected, each property could be checked, 
	/// so objects could share the same memory address and yet not be equal. In a recursive way 
	/// this also apply to nested classes.
	/// There are some rules to determine which objects could be equal in relation to others, described as follows:
	/// * An atomic type, i.e. an immutable object that contains just a simple type which are char, byte, sbyte, int, 
	///  uint, long, ulong, float, double, bool or string, is equal to another atomic type object which contains the 
	///  same simple type and the values are equal. If one of the atomic types contains a null value instead of an 
	///  expected object, then only that object equals another with a null value.
	///* A composite type, i.e. one that has at least a member or property of an atomic type, IEnumerable, ICollection or 
	///  another composite (or class) type, is equal to another composite type if all the pairs of elements in the member/property 
	///  are equal.
	/// Some types are equal to another if some properties that are considered special hold. If a type implements IEnumerable and 
	/// the IComparable, then only the pairs of elements are considered equal if they hold on the same order on both collections.
	/// The following is a list of some rules that each type uses:
	///* IEnumerable/ICollection: the pairs of elements hold for any iteration.
	///* Arrays: the pairs of elements hold for the forward iteration. This means that the first element and the first element, 
	///  the second with the second and so one are equal.
	///* HashTables/Dictionaries: for every key, the value object should be equal to the object in that key position from 
	///  the other HashTable.
	///* IComparables: the pairs of elements should hold the same in the forward iteration.
	///</summary>
	public class Equality {
		/// <summary>
		/// This method compares two objects as stated in the documentation of the class, 
		/// deciding if one object equals another in value, not just reference.
		/// </summary>
		/// <param name="a">The first object to compare</param>
		/// <param name="b">The second object to compare</param>
		/// <returns>If both objects are equal, true; false otherwise.</returns>
		public static bool Check(object a, object b) {
			// Each call builds a new comparer and new hint objects, so no hint state carries over
			// between calls.
			Equality comparer = new Equality();

			// put the default values for the equality hints
			List<EqualityHint> hints = new List<EqualityHint>();
			// AreEquals uses the first hint whose HintApplies is true, so the order of this list
			// decides the comparison.
			comparer.AddDefaultHintsToList(hints);

			// call the hidden implementation
			return comparer.AreEquals(a, b, hints);
		}

		/// <summary>
		/// This method compares in the simpler fashion, with the default hint, except a hint
		/// to check enumerables as bags is added on the front of the list. This way the enumerables are
		/// considered equal if they have the same elements, independent of the order.
		/// </summary>
		/// <param name="a">The first object to compare</param>
		/// <param name="b">The second object to compare</param>
		/// <returns>If both objects are equal, true; false otherwise.</returns>
		public static bool CheckEnumerablesAsBag(object a, object b) {
			// add the hint for the enumerables as bag
			return CheckWithHint(a, b, new EnumerableAsBagHint());
		}

		/// <summary>
		/// This method compares two objects as stated in the documentation of the class, 
		/// deciding if one object equals another in value, not just reference.
		/// This method also throws an exception when the two elements are not equal, in contrast to 
		/// the rest of the Check methods that only return if the element are equal in value.
		/// </summary>
		/// <param name="a">The first object to compare</param>
		/// <param name="b">The second object to compare</param>
		/// <returns>True because it should throw an exception if these objects are not equal.</returns>
		public static bool CheckThrowExceptionOnInequality(object a, object b) {
			// The only difference from Check is the context built with true as its second
			// argument, rather than the one-argument constructor.
			Equality comparer = new Equality();

			// put the default values for the equality hints
			List<EqualityHint> hints = new List<EqualityHint>();
			comparer.AddDefaultHintsToList(hints);

			// call the hidden implementation
			return comparer.AreEquals(a, b, new EqualityContext(hints, true));
		}

		/// <summary>
		/// This method compares two objects as stated in the documentation of the class, using the given 
		/// hint instead of the default ones.
		/// This method also throws an exception when the two elements are not equal, in contrast to 
		/// the rest of the Check methods that only return if the element are equal in value.
		/// </summary>
		/// <param name="a">The first object to compare</param>
		/// <param name="b">The second object to compare</param>
		/// <param name="hintToUse">The hint to use when checking for equality between the two objects.</param>
		/// <returns>True because it should throw an exception if these objects are not equal.</returns>
		public static bool CheckThrowExceptionOnInequality(object a, object b, EqualityHint hintToUse) {

			// The list overload appends the defaults after this hint. The given hint is tried
			// first, and the defaults still handle objects it does not apply to.
			List<EqualityHint> hints = new List<EqualityHint>();

			// use the given hint
			hints.Add(hintToUse);

			// add the default hints
			return CheckThrowExceptionOnInequality(a, b, hints);
		}

		/// <summary>
		/// This method compares two objects as stated in the documentation of the class, using the given 
		/// hints instead of the default ones.
		/// This method also throws an exception when the two elements are not equal, in contrast to 
		/// the rest of the Check methods that only return if the element are equal in value.
		/// </summary>
		/// <param name="a">The first object to compare</param>
		/// <param name="b">The second object to compare</param>
		/// <param name="hintsToUse">The collection of hints to use when comparing.</param>
		/// <returns>True because it should throw an exception if these objects are not equal.</returns>
		public static bool CheckThrowExceptionOnInequality(object a, object b, IList<EqualityHint> hintsToUse) {
			// The caller's list is copied, so appending the defaults never changes it.
			Equality comparer = new Equality();

			// use the given hints
			List<EqualityHint> hints = new List<EqualityHint>(hintsToUse);

			// add the default hints to the end
			comparer.AddDefaultHintsToList(hints);

			// call the hidden implementation
			return comparer.AreEquals(a, b, new EqualityContext(hints, true));
		}

		/// <summary>
		/// This method compares two objects as stated in the documentation of the class, using the given 
		/// hint as the first element in the hint list. The default hints will be still used after the first one.
		/// </summary>
		/// <param name="a">The first object to compare</param>
		/// <param name="b">The second object to compare</param>
		/// <param name="hint">The single hint that will be given to the list.</param>
		/// <returns>Whether one object equals another in value.</returns>
		public static bool CheckWithHint(object a, object b, EqualityHint hint) {
			List<EqualityHint> hints = new List<EqualityHint>();

			// Placing the hint ahead of the defaults lets it take precedence for any pair it
			// applies to.
			hints.Add(hint);

			return CheckWithHints(a, b, hints);
		}

		/// <summary>
		/// This method compares two objects as stated in the documentation of the class, using the given 
		/// list of hints as the first elements in the hint list, before the default hints.
		/// </summary>
		/// <param name="a">The first object to compare</param>
		/// <param name="b">The second object to compare</param>
		/// <param name="myHints">The custom hints that will be added before the defaults.</param>
		/// <returns>Whether one object equals another in value.</returns>
		public static bool CheckWithHints(object a, object b, IList<EqualityHint> myHints) {
			Equality comparer = new Equality();

			// use the given hints
			List<EqualityHint> hints = new List<EqualityHint>();
			// The hints are copied before the defaults are appended, so custom hints are tried
			// first and the caller's list is left as given.
			hints.AddRange(myHints);

			// add the default hints to the end
			comparer.AddDefaultHintsToList(hints);

			// call the hidden implementation
			return comparer.AreEquals(a, b, hints);
		}

		/// <summary>
		/// This method corresponds to a kind of nested call, in which there is a given context, possibly with 
		/// an inner equality. The context will change as needed by the equality hints, and a new context could 
		/// be used after that.
		/// </summary>
		/// <param name="a">The first object to compare.</param>
		/// <param name="b">The second object to compare.</param>
		/// <param name="context">The context to use, probably with and inner equality.</param>
		/// <returns>True if the objects are, in consequence, equal.</returns>
		public static bool CheckWithExistingContext(object a, object b, EqualityContext context) {
			Equality comparer = new Equality();

			// No default hints are added here. The context's own hints are used as they are, and
			// if none applies, EqualityException is thrown.
			return comparer.AreEquals(a, b, context);
		}

		/// <summary>
		/// Add the predefined (default) hints to the list given.
		/// </summary>
		/// <param name="hints">The list to add the hints to.</param>
		private void AddDefaultHintsToList(IList<EqualityHint> hints) {
			// put the default values for the equality hints
			hints.Add(new KnownTypes());
			// KnownTypes is checked first and ClassTypeHint last. Because the first applicable
			// hint wins, moving a general hint earlier would keep every hint after it from being
			// used.
			hints.Add(new SimpleTypesHint());
			hints.Add(new EnumerableTypeHint());
			hints.Add(new ArrayHint());
			hints.Add(new ClassTypeHint());
		}

		/// <summary>
		/// This hidden implementation does all the checking of wheter one object equals another in value.
		/// </summary>
		/// <param name="a">The first object.</param>
		/// <param name="b">The second object.</param>
		/// <param name="context">The context to use.</param>
		/// <returns>True if the objects are equal, false otherwise.</returns>
		private bool AreEquals(object a, object b, EqualityContext context) {
			// we need to apply some rules depending on the hints that we have, and specially 
			// the hints that are provided should be stated in order from the most specific to 
			// the most general
			// so first we search for the hint that applies to the objects given, if any.
			EqualityHint hintToUse = null;
			// The hints are scanned in list order and the search stops at the first match. Later
			// hints are never consulted, even if they also apply.
			foreach (EqualityHint hint in context.Hints) {
				if (hint.HintApplies(a, b, context)) {
					hintToUse = hint;
					break;
				}
			}

			// No applicable hint is an error, not inequality. The method throws rather than return
			// false.
			if (hintToUse == null) {
				// we were not able to find a hint that applies, we need to throw an exception
				throw new EqualityException("No equality hint applied");
			} else {
				// we found a hint, compare the objects using that hint
				bool areEquals = hintToUse.AreEquals(a, b, context);
				// The context receives every result, true or false, along with the hint used,
				// before the result is returned.
				context.TakeActionOnEqualityResult(areEquals, hintToUse, a, b);
				return areEquals;
			}
		}

		/// <summary>
		/// This method also does the checking of whether one object equals another in value, but it expects 
		/// a list of hints that should be used.
		/// </summary>
		/// <param name="a">The first object.</param>
		/// <param name="b">The second object.</param>
		/// <param name="hints">The list of hints to use.</param>
		/// <returns>True if the objects are equal, false otherwise.</returns>
		private bool AreEquals(object a, object b, IList<EqualityHint> hints) {
			// Every call through this overload starts a new context from the hint list alone.
			return AreEquals(a, b, new EqualityContext(hints));
		}
	}
}

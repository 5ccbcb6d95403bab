namespace Selledor.Utils {
	/// <summary>
	/// This class corresponds to the representation of a 'rule of thumb' to decide if a given object equals another one. This class 
	/// has two protected (or public, depending on the implementation) methods, that are called by its containing instance, 
	/// the Equality class. There is normally one EqualityHint for each kind of type that we must check, and we can have more than one, 
	/// even for the same kind of type, as long as we provide a rule to decide which one to apply when more than one is applicable for 
	/// certain type.
	/// </summary>
	public abstract class EqualityHint {
		/// <summary>
		/// This method decides if the given equality hint, be it this one of a inherited class, applies to the given type of objects.
		/// </summary>
		/// <param name="a">The first object to check the type with.</param>
		/// <param name="b">The second object to check the type with.</param>
		/// <param name="context">The context needed in case that the equality hint extracts values from the context.</param>
		/// <returns>True if for one or both of the objects the given equality hint applies.</returns>
		public abstract bool HintApplies(object a, object b, EqualityContext context);

		/// <summary>
		/// This method provides the user access to it AreEquals method which corresponds to the actual checking algorithm.
		/// </summary>
		/// <param name="a">The first object to compare with the second one.</param>
		/// <param name="b">The second object to compare with the first one.</param>
		/// <param name="context">The context to extract values from.</param>
		/// <returns>True if the objects are equal, false otherwise.</returns>
		public abstract bool AreEquals(object a, object b, EqualityContext context);

		/// <summary>
		/// This method should copy a hint to be an inner equality, compatible with this one, that is, extracted from this one, probably with 
		/// modifications that take the context into account. Some methods works in a nested way. For example comparing Hashtables could be 
		/// calling the hint to compare ArrayLists for each key on both hashtables. We need to take the context into account, so that the 
		/// recursive calls are as correct as possible. What these modifications will be are dependent on the equality hints independent of each 
		/// other.
		/// For example, equals on ArrayLists could call the Equality.Check method with, along with the two ArrayLists, the inner equality 
		/// which is an HashTable of the elements already checked on that context of that ArrayLists (in case of there being circular references).
		/// </summary>
		/// <param name="context">The context of the equality, that is, the hints used and an inner equality if a call were being done.</param>
		/// <returns>An equality hint deriving from this one.</returns>
		public abstract EqualityHint CopyToInnerEquality(EqualityContext context);
	}
}

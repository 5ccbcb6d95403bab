namespace SelleDor.Components.WinForms.HierarchicalComponent
{
	/// <summary>
	/// Abstract class that must be inherited by any filters to be associated with a 
	/// BaseHierarchicalControl in order to filter the nodes on display.
	/// </summary>
	public abstract class HierarchyFilter
	{	
		/// <summary>
		/// Every time the owner BaseHierarchicalControl is about to apply the filter
		/// to its list of nodes this method is called. It can be used for initializing
		/// variables before the filtering begins.
		/// </summary>
		/// <param name="theControl">
		/// The BaseHierarchicalControl that is about to apply the filter.
		/// </param>
		public abstract void FilterBegins(BaseHierarchicalControl theControl);

		/// <summary>
		/// Every time the owner BaseHierarchicalControl has finished applying the filter
		/// to its list of nodes this method is called. It can be used for destroying temporal
		/// variables used for filtering.
		/// </summary>
		/// <param name="theControl">
		/// The BaseHierarchicalControl that has finished applying the filter.
		/// </param>
		public abstract void FilterEnds(BaseHierarchicalControl theControl);

		/// <summary>
		/// This method decides whether a node must be filtered or not. It's called once for each
		/// node in the control.
		/// </summary>
		/// <param name="theControl">
		/// The BaseHierarchicalControl that is about to apply the filter.
		/// </param>
		/// <param name="aNode">
		/// The HierarchicalNode being checked against the filter.
		/// </param>
		/// <returns>
		/// True if the node passes the filter and is allowed to be displayed.
		/// </returns>
		public abstract bool FilterNode(BaseHierarchicalControl theControl, HierarchicalNode aNode);
	
	}
}

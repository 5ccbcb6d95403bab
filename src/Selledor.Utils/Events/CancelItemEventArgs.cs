/*
 * Cancelable event arguments that carry one item of type T alongside the Cancel flag inherited
 * from CancelEventArgs.
 */
namespace Selledor.Utils.Events
{
	public class CancelItemEventArgs<T> : System.ComponentModel.CancelEventArgs
	{
		T item;
		
		
		public CancelItemEventArgs(T item, bool cancel ) : base (cancel)
		{
			this.item = item;
		}
		
		/// <summary>
		/// Cancel starts false through the base parameterless constructor.
		/// </summary>
		public CancelItemEventArgs(T item) 
		{
			this.item = item;
		}

		public T Item 
		{
			get { return this.item; }
		}
	}
	
}

using System;

namespace Selledor.Utils.Events
{
	/// <summary>
	/// Event arguments that carry the affected item.
	/// </summary>
	public class ItemEventArgs<T> : EventArgs
	{
		T item;

		public ItemEventArgs(T item)
		{
			this.item = item;
		}

		public T Item
		{
			get { return this.item; }
		}
	}
}

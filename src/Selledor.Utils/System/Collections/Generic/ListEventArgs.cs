/*
 * Event arguments carrying an item and its position. HashSyncList raises them with the index at
 * which an item was inserted or from which it was removed.
 */
using System;

namespace System.Collections.Generic
{
	public class ListEventArgs<ValT> : EventArgs
	{
		ValT item;
		/// <summary>
		/// For removals this is the index the item held before it was removed.
		/// </summary>
		int pos;

		public ValT Item
		{
			get { return this.item; }
			set { this.item = value; }
		}

		public int Pos
		{
			get { return this.pos; }
			set { this.pos = value; }
		}


		public ListEventArgs(ValT item, int pos)
		{
			this.item = item;
			this.pos = pos;

		}
	}
}

using System;

namespace Selledor.Utils {

	/// <summary>
	/// The event data given when an item is available to be executed by a CommandThreadExecuter.
	/// </summary>
	public class CommandAvailableToBeExecutedEventArgs<T> : EventArgs {
		/// <summary>
		/// Create the event data for the given executer and item.
		/// </summary>
		/// <param name="sender">The executer that raised the event.</param>
		/// <param name="item">The item to be executed.</param>
		public CommandAvailableToBeExecutedEventArgs(CommandThreadExecuter<T> sender, T item) {
			this.item = item;
			this.sender = sender;
		}

		/// <summary>
		/// The item to be executed.
		/// </summary>
		public T Item {
			get {
				return item;
			}
		}

		/// <summary>
		/// Passes progress information on to the executer that raised the event.
		/// </summary>
		/// <param name="progressInfo">The progress information.</param>
		public void NotifyProgress(object progressInfo) {
			// Progress goes back through the executer that raised the event, so handlers need no
			// reference of their own to it. The constructor does not check sender for null.
			sender.NotifyProgress(progressInfo);
		}

		private T item;
		private CommandThreadExecuter<T> sender;
	}
}

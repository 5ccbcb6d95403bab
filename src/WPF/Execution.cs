using System;
using System.Windows;
using System.Windows.Threading;

namespace WPF
{
    public class Execution
	{
		/// <summary>
		/// Runs the action at once when already on the application's UI thread or when no
		/// dispatcher exists; otherwise it queues the action asynchronously, and the caller does
		/// not wait for it.
		/// </summary>
		public static void OnUIThread(Action action)
		{
            Dispatcher dispatcher = null;
            if (Application.Current != null)
            {
                dispatcher = Application.Current.Dispatcher;
            }
            else
            {
                dispatcher = Dispatcher.CurrentDispatcher;
            }

            if (dispatcher == null || dispatcher.CheckAccess())
                action();
            else
                dispatcher.BeginInvoke(action);
		}
	}
}

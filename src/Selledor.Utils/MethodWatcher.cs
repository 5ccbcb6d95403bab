/*
 * Runs a stored no-argument method on a named background thread and reports its outcome through
 * the End event, carrying the return value or the exception it threw. WaitForMethodEnd must set
 * the method before StartWait is called, and objSync guards the thread field shared by StartWait,
 * CancelWait and the worker.
 */
using System;
using System.Threading;

namespace Selledor.Utils
{
	public class MethodWatcher
	{
		private object objSync = new object();
		private String threadManagedName;
		private MethodWithNoArgsDelegate waitForMethod;
		private Thread t;

		public void WaitForMethodEnd(MethodWithNoArgsDelegate method)
		{
			waitForMethod = method;
		}

		public void WaitForMethodEnd(ThreadStart method)
		{
			// Wraps the void method so it returns null and the worker reports it like any other
			// method.
			waitForMethod = delegate()
			{
				method();
				return null;
			};
		}

		/// <summary>
		/// Name the thread as it will show up in the debugger
		/// </summary>
		public string ThreadManagedName
		{
			get { return threadManagedName; }
			set { threadManagedName = value; }
		}

		public void StartWait()
		{
			Monitor.Enter(objSync);
			t = new Thread(WaitThread);
			t.Name = ThreadManagedName;
			t.IsBackground = true;
			t.Start();
			Monitor.Exit(objSync);
		}

		public void CancelWait()
		{
			Monitor.Enter(objSync);
			if (t != null)
				t.Abort();
			Monitor.Exit(objSync);
		}

		protected void WaitThread()
		{
			Exception ex = null;
			Object ret = null;
			try
			{
				ret = waitForMethod();
			}
			catch (Exception e)
			{
				ex = e;
			}
			Monitor.Enter(objSync);
			// Clearing the field once the method returns makes any later CancelWait do nothing.
			t = null;
			Monitor.Exit(objSync);
			// End is raised on the worker thread, not on the thread that called StartWait.
			OnEnd(new MethodEndedEventArgs(ret, ex));
		}


		public event EventHandler<MethodEndedEventArgs> End;
		protected void OnEnd(MethodEndedEventArgs e)
		{
			if (End != null)
				End(this, e);
		}

	}
}

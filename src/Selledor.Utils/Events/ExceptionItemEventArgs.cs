/*
 * Two event-argument classes that pair an item with an optional exception. The second fixes the
 * exception's static type through a type parameter.
 */
using System;

namespace Selledor.Utils.Events
{
	public class ExceptionItemEventArgs<T> : EventArgs
	{
		T item;
		Exception exception;
		
		public ExceptionItemEventArgs(T item) 
		{
			this.item = item;
			// A null exception means the item has none attached.
			this.exception = null;
		}
		
		public ExceptionItemEventArgs(T item, Exception exception) 
		{
			this.item = item;
			this.exception = exception;
		}
		
		public T Item 
		{
			get { return this.item; }
		}
		
		public Exception Exception 
		{
			get { return this.exception; }
		}
	}
	
	/// <summary>
	/// E is constrained to Exception, a reference type, so default(E) in the one-argument
	/// constructor is null.
	/// </summary>
	public class ExceptionItemEventArgs<T,E> : EventArgs where E : Exception
	{
		T item;
		E exception;
		
		public ExceptionItemEventArgs(T item) 
		{
			this.item = item;
			this.exception = default(E);
		}
		
		public ExceptionItemEventArgs(T item, E exception) 
		{
			this.item = item;
			this.exception = exception;
		}
		
		public T Item 
		{
			get { return this.item; }
		}
		
		public E Exception 
		{
			get { return this.exception; }
		}
	}
}

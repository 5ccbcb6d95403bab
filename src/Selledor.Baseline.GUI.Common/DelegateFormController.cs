/*
 * Wraps plain delegates as an IFormController<T>, so form logic can be supplied as lambdas or
 * anonymous methods. Each interface method calls the matching stored delegate. The one-argument
 * constructors fill the cancel and control-change handlers with no-op delegates. The R variant
 * also keeps whatever its OK converter returns, readable through ReturnValue once OnOk has run.
 */
namespace Selledor.Baseline.GUI.Common
{
	using System;
	using System.Windows.Forms;

	using Selledor.Baseline.DataStructures;

	/// <summary>
	/// Form controller that forwards its events to the supplied delegates.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class DelegateFormControllerWithNoReturnValue<T> : IFormController<T>
		where T : Form
	{
		private Action<T> onOk;
		private Action<T> onCancel;
		private Action2<T, Control> onControlChange;

		public DelegateFormControllerWithNoReturnValue(Action<T> onOk)
		{
			this.onOk = onOk;
			// The no-op delegates let OnCancel and OnControlChange call their handler without
			// checking whether one was given.
			this.onCancel = delegate(T t) { };
			this.onControlChange = delegate(T t, Control c) { };
		}
		public DelegateFormControllerWithNoReturnValue(Action<T> onOk, Action<T> onCancel, Action2<T, Control> onControlChange)
		{
			this.onOk = onOk;
			this.onCancel = onCancel;
			this.onControlChange = onControlChange;
		}

		public void OnControlChange(T form, Control control)
		{
			onControlChange(form, control);
		}
		public void OnOk(T form)
		{
			onOk(form);
		}
		public void OnCancel(T form)
		{
			onCancel(form);
		}
	}

	public class DelegateFormController<T, R> : IFormController<T>
		where T : Form
		where R : class
	{
		private Converter<T, R> onOk;
		private Action<T> onCancel;
		private Action2<T, Control> onControlChange;

		/// <summary>
		/// Stays null until OnOk runs; OnCancel never sets it. A null ReturnValue therefore means
		/// either OK was never taken or the converter itself returned null.
		/// </summary>
		private R returnValue = null;

		public DelegateFormController(Converter<T, R> onOk)
		{
			this.onOk = onOk;
			this.onCancel = delegate(T t) { };
			this.onControlChange = delegate(T t, Control c) { };
		}
		public DelegateFormController(Converter<T, R> onOk, Action<T> onCancel, Action2<T, Control> onControlChange)
		{
			this.onOk = onOk;
			this.onCancel = onCancel;
			this.onControlChange = onControlChange;
		}

		/// <summary>
		/// Gets the value computed by the formcontroller logic after OnOK has been called.
		/// </summary>
		public R ReturnValue
		{
			get
			{
				return returnValue;
			}
		}

		public void OnControlChange(T form, Control control)
		{
			onControlChange(form, control);
		}
		public void OnOk(T form)
		{
			// Overwrites any earlier result, so if OnOk is called twice only the second conversion
			// is kept.
			this.returnValue = onOk(form);
		}
		public void OnCancel(T form)
		{
			onCancel(form);
		}
	}
}

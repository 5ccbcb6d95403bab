namespace Selledor.Baseline.GUI.Common
{
	using System;

	public class FormControllerException : Exception
	{
		/// <summary>
		/// Empty when the message-only constructor is used.
		/// </summary>
		private string controlAffectedName = "";

		public FormControllerException(string msg)
			: base(msg)
		{

		}
		public FormControllerException(Exception innerException, string controlAffectedName)
			: base(innerException.Message, innerException)
		{
			this.controlAffectedName = controlAffectedName;
		}
		public FormControllerException(string msg, string controlAffectedName)
			: base(msg)
		{
			this.controlAffectedName = controlAffectedName;
		}

		/// <summary>
		/// The name of the control we were validating when the exception was raised.
		/// </summary>
		public string ControlAffectedName
		{
			get
			{
				return this.controlAffectedName;
			}
		}
	}
}

/*
 * Implements IFormController<T> with handlers that do nothing, for forms that need no OK, cancel
 * or control-change logic.
 */
namespace Selledor.Baseline.GUI.Common
{
	using System.Windows.Forms;

	public class EmptyFormController<T> : IFormController<T>
		where T : Form
	{
		public void OnControlChange(T form, Control control) { }
		public void OnOk(T form) { }
		public void OnCancel(T form) { }
	}
}

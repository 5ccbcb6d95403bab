/*
 * Contract for reacting to a form's control changes and to its OK and Cancel actions.
 */
using System.Windows.Forms;

namespace Selledor.Baseline.GUI.Common
{
	public interface IFormController<T> where T : Form
	{
		void OnControlChange(T form, Control control);
		void OnOk(T form);
		void OnCancel(T form);
	}
}

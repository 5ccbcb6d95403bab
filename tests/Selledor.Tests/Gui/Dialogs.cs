using System;
using System.Linq;
using System.Windows.Forms;

namespace Selledor.Tests.Gui
{
    /// <summary>
    /// Acts on the next modal dialog once it shows, as a user would, from the dialog's own loop.
    /// </summary>
    internal static class Dialogs
    {
        public static void OnNext(Action<Form> act)
        {
            EventHandler idle = null;
            idle = (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (dialog == null)
                    return;
                Application.Idle -= idle;
                act(dialog);
            };
            Application.Idle += idle;
        }

        public static T Find<T>(this Form dialog, string name) where T : Control
        {
            return (T)dialog.Controls.Find(name, true).Single();
        }

        public static void Accept(this Form dialog)
        {
            dialog.AcceptButton.PerformClick();
        }
    }
}

using System;
using System.Windows;

namespace WPF
{
    /// <summary>
    /// Shows an exception: its message in the header and the full text, stack trace included, in a
    /// read-only box the user can copy from.
    /// </summary>
    public static class ErrorDialog
    {
        public static bool? ShowDialog(Exception exception, Window owner)
        {
            var dialog = new Dialog(owner, Dialog.DialogType.MessageTextbox, "Feil", exception.Message, exception.ToString(), Dialog.ImageTypes.Error);
            return dialog.ShowDialog();
        }
    }
}

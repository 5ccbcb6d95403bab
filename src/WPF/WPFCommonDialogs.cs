using System.Windows;

namespace WPF
{
    /// <summary>
    /// Short forms of the standard dialog for a confirmation, a piece of information or a warning,
    /// owned by the given window or else by the application's main window.
    /// </summary>
    public static class WPFCommonDialogs
    {
        public static bool ShowConfirmationDialog(string title, string text)
        {
            return ShowConfirmationDialog(title, text, Dialog.DialogType.YesNo);
        }

        /// <summary>
        /// True only when the user accepts (Ja or OK).
        /// </summary>
        public static bool ShowConfirmationDialog(string title, string text, Dialog.DialogType type)
        {
            var dialog = new Dialog(MainWindow, type, title, text, null, Dialog.ImageTypes.Question);
            return dialog.ShowDialog() == true;
        }

        public static void ShowInformationDialog(string text)
        {
            ShowInformationDialog(MainWindow, text);
        }

        public static void ShowInformationDialog(Window owner, string text)
        {
            Dialog.ShowInformationDialog(owner, "Informasjon", text);
        }

        public static void ShowInformationDialog(string title, string text)
        {
            Dialog.ShowInformationDialog(MainWindow, title, text);
        }

        public static void ShowWarningDialog(string text)
        {
            ShowWarningDialog(MainWindow, text);
        }

        public static void ShowWarningDialog(Window owner, string text)
        {
            new Dialog(owner, Dialog.DialogType.Message, "Advarsel", text, null, Dialog.ImageTypes.Warning).ShowDialog();
        }

        private static Window MainWindow
        {
            get { return Application.Current != null ? Application.Current.MainWindow : null; }
        }
    }
}

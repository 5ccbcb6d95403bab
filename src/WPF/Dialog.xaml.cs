/*
 * Builds a dialog window that shows either a caller's UserControl or one of several standard
 * layouts, chosen in the constructor by DialogType: text, multi-line or numeric input, combo box,
 * password, message, yes/no, ok/cancel or close-only. Every public constructor chains to the
 * private one, so all variants share the same keyboard, double-click, cursor and close handling.
 * Confirming runs through OkButton_Click, which checks the input for the dialog's type and then
 * sets DialogResult. Callers read the typed Returned* properties afterwards. Static Show* helpers
 * build a dialog, show it and read the result back in one call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using WPF.Controls.Headers;
using Utilities;

namespace WPF
{
    /// <summary>
    /// Contract a hosted UserControl can implement so that OkButton_Click asks it to validate
    /// before the dialog accepts.
    /// </summary>
    public interface IDialogInterface
    {
        bool Validate();
        /// <summary>
        /// Read only after Validate returns false; when it is null or empty, the dialog stays open
        /// and shows no message.
        /// </summary>
        string ValidateErrorMessage { get; }
    }

    /// <summary>
    /// Interaction logic for Dialog.xaml
    /// </summary>
    public partial class Dialog : Window
    {
        /// <summary>
        /// Selects the layout and button labels in the type-based constructor and decides which
        /// checks OkButton_Click applies; dialogs built by the UserControl constructors never set
        /// it, so they keep the default value Input.
        /// </summary>
        public enum DialogType
        {
            Input,
            InputMultiLine,
            InputDouble,
            Message,
            MessageTextbox,
            ComboBox,
            PasswordBox,
            YesNo,
            OkCancel,
            CloseOnly
        }

        /// <summary>
        /// Chooses the header icon through GetImageUrl; Default derives the icon from the
        /// DialogType, Custom uses CustomImageUri, and None or any unlisted value yields no icon.
        /// </summary>
        public enum ImageTypes
        {
            None,
            Default,
            Information,
            Question,
            Warning,
            Error,
            Custom
        }

        /// <summary>
        /// Override cursor found when the dialog loads, cleared so the dialog shows a normal
        /// pointer, and put back when it closes; it stays null when no override was active, so
        /// closing then sets the override to null.
        /// </summary>
        private Cursor _orgCursor = null;
        /// <summary>
        /// The three input controls are created once per dialog; only the one matching the
        /// DialogType is placed in _content, but the Returned* properties read them whatever the
        /// type.
        /// </summary>
        private readonly TextBox _inputField = new TextBox() { Margin = new Thickness(12) };
        private readonly ComboBox _inputComboBox = new ComboBox() { Margin = new Thickness(12) };
        private readonly PasswordBox _passwordBox = new PasswordBox() { Margin = new Thickness(12) };
        /// <summary>
        /// Hosted form, set by the UserControl constructors or by SetUpContent; CheckWindowSize and
        /// OkButton_Click act on it only when it is non-null.
        /// </summary>
        private UserControl _dialogUserControl = null;
        private readonly DialogType _type;
        private ImageTypes _imageType = ImageTypes.Default;
        /// <summary>
        /// Only affects InputDouble dialogs, where OkButton_Click then accepts blank text.
        /// </summary>
        private bool _allowNullValue = false;
        /// <summary>
        /// Read in OnClosing; while false, every close request is cancelled.
        /// </summary>
        private bool _canCloseWindow = true;

        /// <summary>
        /// Konstruktør for vinduet
        /// </summary>
        /// <param name="owner">Hvilket vindu som eier dialogen</param>
        private Dialog(Window owner)
        {
            // Creates the XAML-named parts (_top, _content, _okButton, _closeButton, _bottom and
            // the check box) that every later step uses, so it must run first.
            InitializeComponent();

            DisableKeyDownEvent = false;

            // Må sjekke owner.IsInitialized for å unngå AccessViolationException
            if (owner != null && owner.IsInitialized && owner.IsLoaded)
                this.Owner = owner;

            // Enter maps to OK and Escape to Cancel for every dialog variant; see Dialog_KeyDown.
            this.KeyDown += new KeyEventHandler(Dialog_KeyDown);
            // A double-click inside a list item acts as OK, which lets a user pick a list entry in
            // one gesture.
            this.MouseDoubleClick += new MouseButtonEventHandler(Dialog_MouseDoubleClick);

            // On load the dialog is brought into view and any global override cursor, such as a
            // wait cursor set by the caller, is saved and cleared; exceptions here are swallowed
            // so the dialog still shows.
            this.Loaded += (s, e) =>
            {
                try
                {
                    this.BringIntoView();

                    if (Mouse.OverrideCursor != null)
                    {
                        _orgCursor = Mouse.OverrideCursor;
                        Mouse.OverrideCursor = null;
                    }
                }
                catch
                {
                }
            };

            // Restores the override cursor saved on load, or null if none was saved.
            this.Closed += (s, e) =>
            {
                Mouse.OverrideCursor = _orgCursor;
            };

            UIHelper.SetStandardIcon(this);
        }

        /// <summary>
        /// For å vise et annet skjema i et vindu
        /// </summary>
        /// <param name="owner">Eier vinduet</param>
        /// <param name="uc">Skjemaet som skal vises</param>
        public Dialog(Window owner, UserControl uc)
            : this(owner, uc, String.Empty)
        {
            // With no title, the header strip is hidden entirely.
            this._top.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// For å vise et annet skjema i et vindu, med overskrift
        /// </summary>
        /// <param name="owner">Eier vinduet</param>
        /// <param name="uc">Skjemaet som skal vises</param>
        /// <param name="title">Overskrift på vinduet</param>
        public Dialog(Window owner, UserControl uc, string title)
            : this(owner, uc, title, string.Empty, false, false)
        {
        }

        /// <summary>
        /// For å vise et annet skjema i et vindu, med overskrift
        /// </summary>
        /// <param name="owner">Eier vinduet</param>
        /// <param name="uc">Skjemaet som skal vises</param>
        /// <param name="title">Overskrift på vinduet</param>
        public Dialog(Window owner, UserControl uc, string title, string description, bool persistMe = false, bool showCloseButtonOnly = false)
            : this(owner)
        {
            // Stored so that CheckWindowSize can size the window from it and OkButton_Click can
            // call IDialogInterface.Validate on it.
            _dialogUserControl = uc;

            this._content.Content = this._dialogUserControl;
            this._top.Title = title;
            this._top.Description1 = description;

            // Must follow placing the content, because it reads the hosted control's size.
            CheckWindowSize();

            // The control's full type name is passed as the key, so dialogs hosting the same
            // control type use the same key.
            if (persistMe)
                WindowBoundsPersister.PersistMe(this, this._dialogUserControl.GetType().ToString());

            // Close-only mode turns OK into a right-aligned close button, hides Cancel, and gives
            // the window its own taskbar entry and keeps it on top; OK still runs OkButton_Click,
            // so a hosted control is still validated.
            if (showCloseButtonOnly)
            {
                ((ImageButtonData)this._okButton.Content).Text = "_Lukk";
                this._okButton.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                this._closeButton.Visibility = Visibility.Collapsed;
                this.ShowInTaskbar = true;
                this.Topmost = true;
            }
        }

        /// <summary>
        /// Standarddialog av angitt type
        /// </summary>
        /// <param name="owner">Eier vinduet</param>
        /// <param name="type">Type dialog</param>
        /// <param name="title">Overskrift på vinduet</param>
        /// <param name="description">Beskrivelse under overskriften</param>
        public Dialog(Window owner, DialogType type, string title, string description)
            : this(owner, type, title, description, null, ImageTypes.Default)
        {
        }

        /// <summary>
        /// Standarddialog av angitt type, med startverdi og bilde
        /// </summary>
        /// <param name="owner">Eier vinduet</param>
        /// <param name="type">Type dialog</param>
        /// <param name="title">Overskrift på vinduet</param>
        /// <param name="description">Beskrivelse under overskriften</param>
        /// <param name="value">Startverdi, liste eller innhold for dialogen</param>
        /// <param name="imageType">Bildet som vises i toppen</param>
        public Dialog(Window owner, DialogType type, string title, string description, object value, ImageTypes imageType = ImageTypes.Default)
            : this(owner)
        {
            // Read later by OkButton_Click and by the ImageType setter.
            _type = type;
            this._top.Title = title;
            this._top.Description1 = description;
            // Must be set before SetImageFromType, which reads it through ImageType.
            _imageType = imageType;
            SetImageFromType(type);

            // The three input types share one text box; InputDouble is told apart only later in
            // OkButton_Click, which requires the text to parse as a number.
            if (type == DialogType.Input || type == DialogType.InputDouble || type == DialogType.InputMultiLine)
            {
                this._content.Content = this._inputField;
                this._content.Margin = new Thickness(5);
                // string.Format turns a null value into empty text and any other object into its
                // ToString; for example, the 0 passed by ShowInputDoubleDialog becomes "0".
                this._inputField.Text = string.Format("{0}", value);

                if (type == DialogType.InputMultiLine)
                {
                    this._inputField.AcceptsReturn = true;
                    this._inputField.Height = 100;
                }

                // Focusing and selecting all lets the user replace the starting value by typing.
                this._inputField.Focus();
                this._inputField.SelectAll();
                // Turns on the non-empty check in OkButton_Click; in this constructor only the
                // three input types set it.
                CheckText = true;
            }
            else if (type == DialogType.ComboBox)
            {
                this._content.Content = this._inputComboBox;
                this._content.Margin = new Thickness(5);
                // A value that isn't enumerable leaves the list empty; the Items setter can
                // replace the list later, and ReturnedItem reads the selection.
                this._inputComboBox.ItemsSource = value as IEnumerable;
                this._inputComboBox.Focus();
            }
            else if (type == DialogType.YesNo)
            {
                ((ImageButtonData)this._okButton.Content).Text = "_Ja";
                ((ImageButtonData)this._closeButton.Content).Text = "_Nei";
                // Yes/No reuses the OK and Cancel buttons with new labels, so yes gives
                // DialogResult true and no gives false.
                SetUpContent(value);
            }
            else if (type == DialogType.CloseOnly)
            {
                ((ImageButtonData)this._okButton.Content).Text = "_Lukk";
                this._okButton.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                // The content is placed before Cancel is hidden; a hosted UserControl here is
                // still validated on OK.
                SetUpContent(value);
                this._closeButton.Visibility = Visibility.Collapsed;
            }
            else if (type == DialogType.OkCancel)
            {
                SetUpContent(value);
            }
            else if (type == DialogType.Message)
            {
                // A null or empty message leaves the content area empty, so only the title and
                // description show.
                if (!string.IsNullOrEmpty(value as string))
                {
                    this._content.Content = new TextBlock()
                    {
                        Text = value as string,
                        MaxWidth = 600,
                        MaxHeight = 500,
                        Margin = new Thickness(5),
                        TextWrapping = TextWrapping.Wrap,
                        VerticalAlignment = VerticalAlignment.Top
                    };
                    this._content.Margin = new Thickness(5);
                }
                // Message dialogs have no Cancel button, and OkButton_Click closes them directly
                // without setting DialogResult.
                this._closeButton.Visibility = Visibility.Collapsed;
            }
            else if (type == DialogType.MessageTextbox)
            {
                // A read-only wrapping text box lets long text be selected and scrolled; setting
                // an empty Style keeps any implicit TextBox style from applying.
                this._content.Content = new TextBox()
                {
                    Text = value as string,
                    MaxWidth = 600,
                    MaxHeight = 500,
                    Style = new Style(),
                    Margin = new Thickness(5),
                    TextWrapping = TextWrapping.Wrap,
                    VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                    IsReadOnly = true
                };
                this._content.Margin = new Thickness(5);
                this._closeButton.Visibility = Visibility.Collapsed;
            }
            else if (type == DialogType.PasswordBox)
            {
                this._content.Content = this._passwordBox;
                // A null value starts with an empty password.
                this._passwordBox.Password = value != null ? value.ToString() : "";
                this._content.Margin = new Thickness(5);
                this._closeButton.Visibility = Visibility.Collapsed;
            }

            // Standard dialogs size themselves to their content and cannot be resized by the user.
            this.ResizeMode = ResizeMode.NoResize;
            this.SizeToContent = SizeToContent.WidthAndHeight;
            this.Topmost = true;

            // Runs again after the content is placed; with no UserControl it only sets the owner
            // title, the start position and the fallback size.
            CheckWindowSize();
        }

        /// <summary>
        /// Setting it re-runs SetImageFromType; a value that yields an empty image path leaves the
        /// current icon in place rather than clearing it.
        /// </summary>
        public ImageTypes ImageType
        {
            get { return _imageType; }
            set { _imageType = value; SetImageFromType(_type); }
        }

        /// <summary>
        /// Used only when ImageType is Custom, so set it before ImageType for the setter to see it;
        /// SetImageFromType builds it with UriKind.Relative.
        /// </summary>
        public string CustomImageUri { get; set; }

        /// <summary>
        /// When true, Enter, Escape and list double-clicks no longer trigger OK or Cancel; the
        /// buttons themselves still work.
        /// </summary>
        public bool DisableKeyDownEvent { get; set; }

        /// <summary>
        /// Skal avbryt-knappen for dialogen være synlig eller ikke
        /// </summary>
        public bool DisableCancelButton
        {
            set
            {
                // Write-only; hides Cancel without changing how Escape behaves.
                this._closeButton.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// Skal Ok-knappen for dialogen være synlig eller ikke
        /// </summary>
        public bool DisableOkButton
        {
            set
            {
                // Write-only; hiding OK leaves Enter and double-click still calling
                // OkButton_Click.
                this._okButton.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// Skal knappepanelet nederst i dialogen være synlig eller ikke
        /// </summary>
        public bool DisableButtonPanel
        {
            set
            {
                // Hides the whole bottom panel, including both buttons.
                this._bottom.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// Sjekker om "ikke vis denne meldingen igjen" skal vises
        /// </summary>
        public bool ShowDoNotShowDialogAgainCheckBox
        {
            set
            {
                // The check box starts in whatever state the XAML gives it; this only toggles its
                // visibility.
                this._doNotShowAgainCheckBox.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Henter ut verdien til "ikke vis denne meldingen igjen"
        /// </summary>
        public bool IsDoNotShowThisDialogAgainChecked
        {
            // A null (indeterminate) check state counts as unchecked.
            get { return (bool)(this._doNotShowAgainCheckBox.IsChecked == null ? false : this._doNotShowAgainCheckBox.IsChecked); }
            set { this._doNotShowAgainCheckBox.IsChecked = value; }
        }

        /// <summary>
        /// Hent faktisk verdi som ble angitt i dialogen.
        /// </summary>
        public string ReturnedValue
        {
            // Text of the shared input field; for dialogs that are not input dialogs it keeps its
            // initial text unless set here.
            get { return this._inputField.Text; }

            set { this._inputField.Text = value; }
        }

        public double ReturnedValueAsDouble
        {
            get
            {
                double doubleValue;
                // Parses with the current culture, and text that doesn't parse yields 0; for
                // InputDouble, OkButton_Click has already refused unparseable text.
                if (!double.TryParse(this._inputField.Text, out doubleValue))
                    return 0;

                return doubleValue;
            }
            set
            {
                // Written with the current culture, so it parses back under the same rules.
                this._inputField.Text = value.ToString(CultureInfo.CurrentCulture);
            }
        }

        public Double? ReturnedValueAsNullableDouble
        {
            get
            {
                // Blank or whitespace-only text maps to null, other unparseable text to 0: "  "
                // gives null, "abc" gives 0, and "2,5" gives 2.5 under a comma-decimal culture.
                if (string.IsNullOrEmpty(this._inputField.Text.Trim()))
                {
                    return null;
                }
                double doubleValue;
                return double.TryParse(this._inputField.Text, out doubleValue) ? doubleValue : (double?)0;
            }
            set
            {
                this._inputField.Text = value.HasValue ? value.Value.ToString(CultureInfo.CurrentCulture) : "";
            }
        }

        /// <summary>
        /// Pair it with ReturnedValueAsNullableDouble to read blank input as null.
        /// </summary>
        public bool AllowNullValue
        {
            get { return this._allowNullValue; }

            set { this._allowNullValue = value; }
        }

        /// <summary>
        /// Hent faktisk verdi som ble angitt i dialogen.
        /// </summary>
        public string ReturnedPassword
        {
            get { return this._passwordBox.Password; }
        }

        /// <summary>
        /// Replaces the combo box list, for example after construction.
        /// </summary>
        public IEnumerable<object> Items
        {
            set { this._inputComboBox.ItemsSource = value; }
        }

        /// <summary>
        /// Null when nothing was selected.
        /// </summary>
        public object ReturnedItem
        {
            get { return this._inputComboBox.SelectedItem; }
        }

        /// <summary>
        /// Null for standard dialogs unless SetUpContent received a UserControl.
        /// </summary>
        public UserControl DialogContent
        {
            get { return _dialogUserControl; }
        }

        /// <summary>
        /// While false, OnClosing cancels every close attempt, including the one that follows
        /// setting DialogResult.
        /// </summary>
        public bool CanCloseWindow
        {
            get { return _canCloseWindow; }
            set { _canCloseWindow = value; }
        }

        /// <summary>
        /// When true, OkButton_Click refuses empty text in the input field; the input-type
        /// constructor branch sets it, and callers may set it too.
        /// </summary>
        public bool CheckText
        {
            get;
            set;
        }

        /// <summary>
        /// Viser et infovindu med Ok-knapp
        /// </summary>
        /// <param name="title"></param>
        /// <param name="description"></param>
        public static void ShowInformationDialog(string title, string description)
        {
            // The private constructor uses the main window as owner only if it is initialized and
            // loaded.
            ShowInformationDialog(Application.Current.MainWindow, title, description, null);
        }

        /// <summary>
        /// Viser et infovindu med Ok-knapp
        /// </summary>
        /// <param name="title"></param>
        /// <param name="description"></param>
        public static void ShowInformationDialog(Window owner, string title, string description)
        {
            ShowInformationDialog(owner, title, description, null);
        }

        public static void ShowInformationDialog(string title, string description, string additionalDescription)
        {
            // With a null owner, CheckWindowSize centres the dialog on screen.
            Dialog dialog = new Dialog(null, DialogType.Message, title, description, additionalDescription, ImageTypes.Information);

            dialog.ShowDialog();
        }

        public static void ShowInformationDialog(Window owner, string title, string description, string additionalDescription)
        {
            Dialog dialog = new Dialog(owner, DialogType.Message, title, description, additionalDescription, ImageTypes.Information);

            dialog.ShowDialog();
        }


        /// <summary>
        /// Long text goes into a scrollable read-only text box.
        /// </summary>
        public static void ShowInformationDialogWithScroll(Window owner, string header, string subHeader, string infoMessage)
        {
            Dialog dialog = new Dialog(owner, DialogType.MessageTextbox, header, subHeader, infoMessage, ImageTypes.Default);

            dialog.ShowDialog();
        }

        /// <summary>
        /// Viser et advarselsvindu med Ok- og avbrytknapp
        /// </summary>
        /// <param name="title"></param>
        /// <param name="description"></param>
        public static bool? ShowWarningDialog(string title, string description)
        {
            // The main window is the owner only when an application and its main window exist and
            // the window is loaded; otherwise the owner is null, so this also works during
            // startup.
            return ShowWarningDialog(Application.Current != null && Application.Current.MainWindow != null && Application.Current.MainWindow.IsLoaded ? Application.Current.MainWindow : null, title, description, null);
        }

        /// <summary>
        /// Viser et advarselsvindu med Ok- og avbrytknapp
        /// </summary>
        /// <param name="owner">Eierskjemaet til dialogen</param>
        /// <param name="title"></param>
        /// <param name="description"></param>
        public static bool? ShowWarningDialog(Window owner, string title, string description)
        {

            return ShowWarningDialog(owner, title, description, null);
        }

        /// <summary>
        /// Returns true only when OK sets DialogResult; Cancel and Escape give false.
        /// </summary>
        public static bool? ShowWarningDialog(string title, string description, string additionalDescription)
        {
            Dialog dialog = new Dialog((Application.Current != null && Application.Current.MainWindow != null && Application.Current.MainWindow.IsLoaded ? Application.Current.MainWindow : null), DialogType.OkCancel, title, description, additionalDescription, ImageTypes.Default);

            return dialog.ShowDialog();
        }

        public static bool? ShowWarningDialog(Window owner, string title, string description, string additionalDescription)
        {
            Dialog dialog = new Dialog(owner, DialogType.OkCancel, title, description, additionalDescription, ImageTypes.Default);

            return dialog.ShowDialog();
        }

        public static void ShowErrorDialog(string title, string description)
        {
            ShowErrorDialog(Application.Current.MainWindow, title, description, null);
        }

        public static void ShowErrorDialog(Window owner, string title, string description)
        {
            ShowErrorDialog(owner, title, description, null);
        }


        public static void ShowErrorDialog(string title, string description, string additionalDescription)
        {
            // A main window that isn't initialized is not used as owner.
            Window mw = Application.Current.MainWindow;
            if (mw != null && !mw.IsInitialized)
                mw = null;
            ShowErrorDialog(mw, title, description, additionalDescription);
        }

        public static void ShowErrorDialog(Window owner, string title, string description, string additionalDescription)
        {
            Dialog dialog = new Dialog(owner, DialogType.Message, title, description, additionalDescription, ImageTypes.Default);
            // If showing the dialog throws, a plain message box carries the same texts; with no
            // description text, the title becomes the message under a fixed caption.
            try
            {
                dialog.ShowDialog();
            }
            catch (Exception)
            {
                if (string.IsNullOrEmpty(description) && string.IsNullOrEmpty(additionalDescription))
                    MessageBox.Show(title, "Qualeria", MessageBoxButton.OK, MessageBoxImage.Warning);
                else
                    MessageBox.Show(description + "\r\n" + additionalDescription, title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Maps ImageType, and for Default also the dialog type, to a pack-relative image path,
        /// where an empty string means no icon; for example Default with YesNo gives the question
        /// icon and Default with Message gives none.
        /// </summary>
        string GetImageUrl(DialogType dialogType)
        {
            switch (this.ImageType)
            {
                case ImageTypes.Default:
                    {
                        switch (dialogType)
                        {
                            case DialogType.Input:
                            case DialogType.InputMultiLine:
                            case DialogType.InputDouble:
                                return "/CYRIVEL;component/Images/Common/edit_w.png";

                            case DialogType.ComboBox:
                                return "/CYRIVEL;component/Images/Common/touch_w.png";

                            case DialogType.YesNo:
                                return "/CYRIVEL;component/Images/Common/question_w.png";
                                
                            default:
                                return "";
                        }
                    }

                case ImageTypes.Information:
                    return "/CYRIVEL;component/Images/Common/information_w.png";

                case ImageTypes.Question:
                    return "/CYRIVEL;component/Images/Common/question_w.png";

                case ImageTypes.Warning:
                    return "/CYRIVEL;component/Images/Common/warning_w.png";

                case ImageTypes.Error:
                    return "/CYRIVEL;component/Images/Common/error_w.png";
                    
                case ImageTypes.Custom:
                    // May be null when CustomImageUri was never set; SetImageFromType then leaves
                    // the icon unchanged.
                    return this.CustomImageUri;
                    
                default:
                    return "";
            }
        }

        /// <summary>
        /// Dialog for inntasting av forbruk
        /// </summary>
        /// <param name="value">Editerbar Double-verdi som både settes før visning og returneres ved utgang</param>
        /// <returns>True dersom brukeren trykket OK, false dersom brukeren trykket Avbryt</returns>
        public static bool ShowInputDoubleDialog(out double value)
        {
            // Shows the dialog with a fixed title and description.
            return ShowInputDoubleDialog("Forbruk", "Vennligst oppgi forbruk", out value);
        }

        public static bool ShowInputDoubleDialog(string title, string description, out double value)
        {
            // The value starts at 0, is shown as the starting text, and stays 0 if the user
            // cancels.
            value = 0;

            Dialog dialog = new Dialog(Application.Current.MainWindow, DialogType.InputDouble, title, description, value);
            // GetValueOrDefault treats a null result as cancel.
            bool result = dialog.ShowDialog().GetValueOrDefault();
            if (result)
                value = dialog.ReturnedValueAsDouble;

            return result;
        }

        public static string ShowInputDialog(string title, string description, string defaultValue = null)
        {
            string result = defaultValue;

            // On cancel the caller's default comes back unchanged; on OK the typed text comes
            // back, which CheckText makes non-empty.
            Dialog dialog = new Dialog(Application.Current.MainWindow, DialogType.Input, title, description, value: result);
            if (dialog.ShowDialog().GetValueOrDefault())
                result = dialog.ReturnedValue;

            return result;
        }

        public static string ShowPasswordDialog(string title, string description, string defaultValue = null)
        {
            string result = defaultValue;

            // On OK the password comes back, which OkButton_Click requires to be non-empty.
            Dialog dialog = new Dialog(Application.Current.MainWindow, DialogType.PasswordBox, title, description, value: result);
            if (dialog.ShowDialog().GetValueOrDefault())
                result = dialog.ReturnedPassword;

            return result;
        }

        /// <summary>
        /// A non-empty string becomes a plain text block, and a UserControl becomes the hosted
        /// form, capped at 800 by 600 and given focus; anything else, including null or an empty
        /// string, leaves the content area unchanged.
        /// </summary>
        void SetUpContent(object windowContent)
        {
            if (!string.IsNullOrEmpty(windowContent as string))
            {
                this._content.Content = new TextBlock() { Text = windowContent as string };
                this._content.Margin = new Thickness(5);
            }
            else if (windowContent is UserControl)
            {
                _dialogUserControl = windowContent as UserControl;
                this._content.Content = _dialogUserControl;
                this._content.Margin = new Thickness(5);
                _dialogUserControl.MaxHeight = 600;
                _dialogUserControl.MaxWidth = 800;
                _dialogUserControl.Focus();
            }
        }

        /// <summary>
        /// An empty path from GetImageUrl leaves the existing icon untouched.
        /// </summary>
        private void SetImageFromType(DialogType type)
        {
            string imageSource = this.GetImageUrl(type);
            if (!string.IsNullOrEmpty(imageSource))
                this._top.Icon = new System.Windows.Media.Imaging.BitmapImage(new Uri(imageSource, UriKind.Relative));
        }

        /// <summary>
        /// Sizes the window from the hosted control's declared size, then picks an owner-based or
        /// screen-based bounding area and fits the window inside it.
        /// </summary>
        void CheckWindowSize()
        {
            double screenHeight, screenWidth;

            if (this._dialogUserControl != null)
            {
                // An explicit Width and Height win, then MinWidth and MinHeight, then MaxWidth and
                // MaxHeight, and a pair is used only when both values are numbers.
                double width = 0;
                double height = 0;
                // ta maks av datakontrollen, feks hvis den har max 300x200:
                if (!double.IsNaN(this._dialogUserControl.Width) && !double.IsNaN(this._dialogUserControl.Height))
                {
                    width = this._dialogUserControl.Width;
                    height = this._dialogUserControl.Height;
                }
                else if (!double.IsNaN(this._dialogUserControl.MinWidth) && !double.IsNaN(this._dialogUserControl.MinHeight))
                {
                    width = this._dialogUserControl.MinWidth;
                    height = this._dialogUserControl.MinHeight;
                }
                else if (!double.IsNaN(this._dialogUserControl.MaxWidth) && !double.IsNaN(this._dialogUserControl.MaxHeight))
                {
                    width = this._dialogUserControl.MaxWidth;
                    height = this._dialogUserControl.MaxHeight;
                }

                if (width > 0 && height > 0)
                {
                    // Fixed padding allows for the header and the button panel: a 300x200 control
                    // gives a 325x350 window.
                    this.Width = width + 25;
                    this.Height = height + 150;
                }
            }

            //finne høyde/bredde på vindu som dialogen skal holdes innenfor
            screenWidth = SystemParameters.PrimaryScreenWidth; //default maksbredde satt til skjermens bredde
            screenHeight = SystemParameters.PrimaryScreenHeight;
            try
            {
                if (this.Owner != null)
                {
                    this.Title = this.Owner.Title; // for å speile vinduet som kaller dialogen, ser dumt ut med fast tekst:
                    this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                    // With an owner, the bounding area is the main window's current size, not the
                    // owner's.
                    screenWidth = Application.Current.MainWindow.ActualWidth;
                    screenHeight = Application.Current.MainWindow.ActualHeight;
                }
                else
                {
                    this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                }
            }
            catch (Exception)
            {
                // If anything above fails, the dialog falls back to centring on screen and staying
                // on top.
                this.Topmost = true;
                this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            }

            //sjekker om bredde/høyde på dialogen er satt. Hvis ikke blir den satt til å passe innenfor vinduet
            if (Double.IsNaN(ActualWidth) || Double.IsNaN(this.ActualHeight) || this.ActualWidth > screenWidth || this.ActualHeight > screenHeight)
            {
                // The fallback size leaves a 45-pixel margin; for example, a 1920x1080 screen with
                // no owner gives 1875x1035.
                this.Width = screenWidth - 45;
                this.Height = screenHeight - 45;
            }
        }

        /// <summary>
        /// A double-click inside a ListBoxItem confirms like OK; other double-clicks pass through.
        /// </summary>
        void Dialog_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (DisableKeyDownEvent)
                return;

            var dependencyObject = e.OriginalSource as UIElement;
            if (dependencyObject != null && UIHelper.FindVisualParent<ListBoxItem>(dependencyObject) != null)
            {
                // Null event args work here because OkButton_Click does not read them.
                this.OkButton_Click(this, null);
                e.Handled = true;
            }
        }

        void Dialog_KeyDown(object sender, KeyEventArgs e)
        {
            if (DisableKeyDownEvent)
                return;

            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                this.OkButton_Click(this, null);
                // Marking the key handled stops it from reaching other handlers after OK has run.
                e.Handled = true;
            }
            if (e.Key == Key.Escape)
            {
                this.CloseButton_Click(this, null);
                e.Handled = true;
            }
        }

        public void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is set only when the window is modal, because WPF throws if it is set
            // on a modeless window; setting it also closes the dialog, while a modeless dialog
            // stays open.
            if ((this as Window).IsModal())
                this.DialogResult = false;
        }

        /// <summary>
        /// The checks run in order, and the first one that fails returns with the dialog still
        /// open: the number format for InputDouble, non-empty text when CheckText is on, a
        /// non-empty password, then the hosted control's Validate. DialogResult becomes true only
        /// after all of them pass, and only for a modal window.
        /// </summary>
        public void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Message dialogs, and modeless dialogs of type Input (which includes hosted-form
            // dialogs), close here without any check and without setting DialogResult.
            if (this._type == DialogType.Message || ((this as Window).IsModal() == false && this._type == DialogType.Input))
            {
                this.Close();
                return;
            }

            if (_type == DialogType.InputDouble)
            {
                // With AllowNullValue, blank or whitespace text skips the number check. CheckText
                // then accepts the empty text.
                if (AllowNullValue && string.IsNullOrWhiteSpace(_inputField.Text.Trim()))
                {
                    //skip double parsing and valid value.
                }
                else
                {
                    double doubleValue;
                    if (double.TryParse(_inputField.Text, out doubleValue) == false)
                    {
                        // This error message is owned by the main window, not by this dialog.
                        ShowInformationDialog("Ugyldig verdi", "Du må oppgi et gyldig tall.");

                        return;
                    }
                }
            }

            // For example, InputDouble with AllowNullValue and empty text passes here, while Input
            // with empty text is refused.
            if (CheckText == true && this._inputField.Text.Length < 1 && !(AllowNullValue && _type == DialogType.InputDouble))
            {
                ShowInformationDialog(this.Owner, "Informasjon", "Du må skrive inn en tekst!");

                return;
            }

            if (this._type == DialogType.PasswordBox && this._passwordBox.Password.Length < 1)
            {
                ShowInformationDialog(this.Owner, "Informasjon", "Du må skrive inn en tekst!");

                return;
            }

            // A hosted control that doesn't implement IDialogInterface is accepted without checks.
            if (this._dialogUserControl is IDialogInterface)
            {
                IDialogInterface validate = this._dialogUserControl as IDialogInterface;

                if (validate.Validate())
                {
                    if ((this as Window).IsModal())
                        this.DialogResult = true;
                }
                else
                {
                    // When validation fails and no message is given, the dialog stays open and
                    // shows nothing.
                    if (!string.IsNullOrEmpty(validate.ValidateErrorMessage))
                    {
                        ShowInformationDialog(this.Owner, "Informasjon", validate.ValidateErrorMessage);

                        return;
                    }
                }
            }
            else
            {
                if ((this as Window).IsModal())
                    this.DialogResult = true;
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // The base call raises Closing for subscribers first, and a false CanCloseWindow then
            // cancels the close whatever they decided.
            base.OnClosing(e);

            if (!this.CanCloseWindow)
                e.Cancel = true;
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Utilities;

namespace WPF
{
    /// <summary>
    /// A window that lets the user select one or more items from a list.
    /// </summary>
    public partial class SelectWindow
    {
        Cursor _orgCursor;
        private enum ItemSourceDataType { Object, INameAndID }
        private ItemSourceDataType ItemsDataType { get; set; }

        #region Constructors and Fields

        /// <summary>
        /// Bit mask of FilterTypeVisibility flags. Only flagged radio buttons are shown. With 0,
        /// all three are hidden and the filter falls back to Contains.
        /// </summary>
        private int filterVisibility = (int)FilterTypeVisibility.Contains; //Default only search "Contains"

        /// <summary>
        /// Values are powers of two so they can be OR-ed into filterVisibility, e.g. Contains |
        /// EndsWith = 5.
        /// </summary>
        public enum FilterTypeVisibility
        {
            Contains = 1,
            StartsWith = 2,
            EndsWith = 4
        }

        private SelectWindow(SelectionMode selectionMode) : this(selectionMode, null, null, null, null) { }
        private SelectWindow(SelectionMode selectionMode, string displayMemberPath) : this(selectionMode, displayMemberPath, null, null, null) { }
        private SelectWindow(SelectionMode selectionMode, string displayMemberPath, string header) : this(selectionMode, displayMemberPath, header, null, null) { }
        private SelectWindow(SelectionMode selectionMode, string displayMemberPath, string header, string selectButton, string cancelButton)
        {
            InitializeComponent();
            UIHelper.SetStandardIcon(this);

            // All three radio buttons share one parent and so one group, and checking a later one
            // unchecks an earlier one. Checking in the order EndsWith, StartsWith, Contains makes
            // Contains the default when visible, then StartsWith, then EndsWith.
            if ((filterVisibility & (int)FilterTypeVisibility.EndsWith) > 0) { _EndsRadioButton.Visibility = Visibility.Visible; _EndsRadioButton.IsChecked = true; }
            else { _EndsRadioButton.Visibility = Visibility.Collapsed; }
            if ((filterVisibility & (int)FilterTypeVisibility.StartsWith) > 0) { _StartsRadioButton.Visibility = Visibility.Visible; _StartsRadioButton.IsChecked = true; }
            else { _StartsRadioButton.Visibility = Visibility.Collapsed; }
            if ((filterVisibility & (int)FilterTypeVisibility.Contains) > 0) { _ContainsRadioButton.Visibility = Visibility.Visible; _ContainsRadioButton.IsChecked = true; }
            else { _ContainsRadioButton.Visibility = Visibility.Collapsed; }

            _ListBox.SelectionMode = selectionMode;
            // An empty path means items are shown, and filtered, by ToString().
            _ListBox.DisplayMemberPath = String.Empty;
            if (!string.IsNullOrEmpty(displayMemberPath))
                _ListBox.DisplayMemberPath = displayMemberPath;
            if (!string.IsNullOrEmpty(selectButton))
                _selectButtonTextBlock.Text = selectButton;
            if (!string.IsNullOrEmpty(cancelButton))
                _cancelButtonTextBlock.Text = cancelButton;
            // The default header follows the mode: Single gets the one-entry text, any other mode
            // the one-or-more text.
            _HeaderTextBlock.Text = string.IsNullOrEmpty(header) ? selectionMode == SelectionMode.Single ? "Velg en oppføring" : "Velg en eller flere oppføringer" : header;

            // Only Extended needs CTRL to add to a selection, so only it gets the hint.
            if (selectionMode == SelectionMode.Extended)
                _ListBox.ToolTip = "For å velge flere oppføringer må du holde \"CTRL\"-tasten\nnede mens du velger oppføringene";

            // The caller's override cursor, for example a busy cursor, is cleared so the dialog
            // shows the normal pointer. It is put back on Closed, however the window is closed.
            _orgCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = null;
            Closed += (s, e) => Mouse.OverrideCursor = _orgCursor;
        }

        #endregion Constructors

        #region Methods

        #region INameAndID

        /// <summary>
        /// Shows a list of items that must implement INameAndID interface.
        /// </summary>
        /// <typeparam name="T">Any class that implements the INameAndID interface.</typeparam>
        /// <param name="owner">Specifies the owner of the window to be displayed. The value can be a Window object, or Null to specify that the new window has no owner. The default is Null.</param>
        /// <param name="items">The items to show.</param>
        /// <returns>A collection of the selected items.</returns>
        public static IEnumerable<T> SelectMultiINameAndID<T>(Window owner, IEnumerable<T> items) where T : INameAndID { return SelectMultiINameAndID(owner, items, null, null, null); }
        /// <summary>
        /// Shows a list of items that must implement INameAndID interface.
        /// </summary>
        /// <typeparam name="T">Any class that implements the INameAndID interface.</typeparam>
        /// <param name="owner">Specifies the owner of the window to be displayed. The value can be a Window object, or Null to specify that the new window has no owner. The default is Null.</param>
        /// <param name="items">The items to show.</param>
        /// <param name="headerLabelCaption">The top label text. Default "Velg en eller flere oppføringer"</param>
        /// <returns>A collection of the selected items.</returns>
        public static IEnumerable<T> SelectMultiINameAndID<T>(Window owner, IEnumerable<T> items, string headerLabelCaption) where T : INameAndID { return SelectMultiINameAndID(owner, items, headerLabelCaption, null, null); }
        /// <summary>
        /// Shows a list of items that must implement INameAndID interface.
        /// </summary>
        /// <typeparam name="T">Any class that implements the INameAndID interface.</typeparam>
        /// <param name="owner">Specifies the owner of the window to be displayed. The value can be a Window object, or Null to specify that the new window has no owner. The default is Null.</param>
        /// <param name="items">The items to show.</param>
        /// <param name="headerLabelCaption">The top label text. Default "Velg en eller flere oppføringer"</param>
        /// <param name="selectButtonCaption">The text of the select button. Default "Velg"</param>
        /// <param name="cancelButtonCaption">The text of the cancel button. Default "Avbryt"</param>
        /// <returns>A collection of the selected items.</returns>
        public static IEnumerable<T> SelectMultiINameAndID<T>(Window owner, IEnumerable<T> items, string headerLabelCaption, string selectButtonCaption, string cancelButtonCaption) where T : INameAndID
        {
            // The INameAndID pickers always display and filter on the Name property.
            var sw = new SelectWindow(SelectionMode.Extended, "Name", headerLabelCaption, selectButtonCaption, cancelButtonCaption);
            // A null owner falls back to the main window, so CenterOwner still has a window to
            // center on.
            sw.Owner = owner ?? Application.Current.MainWindow;
            sw.SetItemSource(items, ItemSourceDataType.INameAndID);

            // ShowDialog returns bool? and only true (Select button or double click) counts.
            // Cancel, Escape and closing the window give an empty array, never null.
            if (sw.ShowDialog() == true)
                return sw.GetSelectedItems<T>();

            return new T[0];
        }
        /// <summary>
        /// Shows a list of items that must implement INameAndID interface.
        /// </summary>
        /// <typeparam name="T">Any class that implements the INameAndID interface.</typeparam>
        /// <param name="owner">Specifies the owner of the window to be displayed. The value can be a Window object, or Null to specify that the new window has no owner. The default is Null.</param>
        /// <param name="items">The items to show.</param>
        /// <returns>A collection with one selected item.</returns>
        public static T SelectSingleINameAndID<T>(Window owner, IEnumerable<T> items) where T : INameAndID { return SelectSingleINameAndID(owner, items, null, null, null); }
        /// <summary>
        /// Shows a list of items that must implement INameAndID interface.
        /// </summary>
        /// <typeparam name="T">Any class that implements the INameAndID interface.</typeparam>
        /// <param name="owner">Specifies the owner of the window to be displayed. The value can be a Window object, or Null to specify that the new window has no owner. The default is Null.</param>
        /// <param name="items">The items to show.</param>
        /// <param name="headerLabelCaption">The top label text. Default "Velg en eller flere oppføringer"</param>
        /// <returns>A collection with one selected item.</returns>
        public static T SelectSingleINameAndID<T>(Window owner, IEnumerable<T> items, string headerLabelCaption) where T : INameAndID { return SelectSingleINameAndID(owner, items, headerLabelCaption, null, null); }
        /// <summary>
        /// Shows a list of items that must implement INameAndID interface.
        /// </summary>
        /// <typeparam name="T">Any class that implements the INameAndID interface.</typeparam>
        /// <param name="owner">Specifies the owner of the window to be displayed. The value can be a Window object, or Null to specify that the new window has no owner. The default is Null.</param>
        /// <param name="items">The items to show.</param>
        /// <param name="headerLabelCaption">The top label text. Default "Velg en eller flere oppføringer"</param>
        /// <param name="selectButtonCaption">The text of the select button. Default "Velg"</param>
        /// <param name="cancelButtonCaption">The text of the cancel button. Default "Avbryt"</param>
        /// <returns>A collection with one selected item.</returns>
        public static T SelectSingleINameAndID<T>(Window owner, IEnumerable<T> items, string headerLabelCaption, string selectButtonCaption, string cancelButtonCaption) where T : INameAndID
        {
            var sw = new SelectWindow(SelectionMode.Single, "Name", headerLabelCaption, selectButtonCaption, cancelButtonCaption);
            sw.Owner = owner ?? Application.Current.MainWindow;
            sw.SetItemSource(items, ItemSourceDataType.INameAndID);

            // Select can be clicked with nothing selected; then the result is default(T), as on
            // cancel.
            if (sw.ShowDialog() == true)
                return sw.GetSelectedItems<T>().FirstOrDefault();

            // On cancel, reference types get null.
            return default(T);
        }

        #endregion INameAndID

        #region OBJECT

        /// <summary>
        /// Shows a list of the given items using the text of "items.ToString()" when showing a single item.
        /// </summary>
        /// <typeparam name="T">The items to show.</typeparam>
        /// <param name="owner">Specifies the owner of the window to be displayed. The value can be a Window object, or Null to specify that the new window has no owner. The default is Null.</param>
        /// <param name="items">The items to show.</param>
        /// <returns>A collection with one selected item.</returns>
        public static T SelectSingle<T>(Window owner, IEnumerable<T> items) { return SelectSingle(owner, items, null, null, null, null, null); }
        /// <summary>
        /// Shows a list of the given items uses the display member path to get text to show when showing a single item.
        /// </summary>
        /// <typeparam name="T">The items to show.</typeparam>
        /// <param name="owner">Specifies the owner of the window to be displayed. The value can be a Window object, or Null to specify that the new window has no owner. The default is Null.</param>
        /// <param name="items">The items to show.</param>
        /// <param name="displayMemberPath">The display member path to use when showing the item text.</param>
        /// <returns>A collection with one selected item.</returns>
        public static T SelectSingle<T>(Window owner, IEnumerable<T> items, string displayMemberPath) { return SelectSingle(owner, items, displayMemberPath, null, null, null, null); }
        /// <summary>
        /// Shows a list of the given items uses the display member path to get text to show when showing a single item.
        /// </summary>
        /// <typeparam name="T">The items to show.</typeparam>
        /// <param name="owner">Specifies the owner of the window to be displayed. The value can be a Window object, or Null to specify that the new window has no owner. The default is Null.</param>
        /// <param name="items">The items to show.</param>
        /// <param name="displayMemberPath">The display member path to use when showing the item text.</param>
        /// <param name="headerLabelCaption">The top label text. Default "Velg en eller flere oppføringer"</param>
        /// <param name="selectButtonCaption">The text of the select button. Default "Velg"</param>
        /// <param name="cancelButtonCaption">The text of the cancel button. Default "Avbryt"</param>
        /// <param name="searchText">Default search text</param>
        /// <returns>A collection with one selected item.</returns>
        public static T SelectSingle<T>(Window owner, IEnumerable<T> items, string displayMemberPath, string headerLabelCaption, string selectButtonCaption, string cancelButtonCaption, string searchText = null)
        {
            // A null or empty displayMemberPath shows and filters items by ToString().
            var sw = new SelectWindow(SelectionMode.Single, displayMemberPath, headerLabelCaption, selectButtonCaption, cancelButtonCaption);
            sw.Owner = owner ?? Application.Current.MainWindow;
            sw.SetItemSource(items, ItemSourceDataType.Object);
            if (searchText != null)
            {
                sw._FilterTextBox.Text = searchText;
            }
            if (sw.ShowDialog() == true)
                return sw.GetSelectedItems<T>().FirstOrDefault();

            return default(T);
        }

        /// <summary>
        /// Shows a list of the given items using the text of "items.ToString()" when showing a single item.
        /// </summary>
        /// <typeparam name="T">The items to show.</typeparam>
        /// <param name="owner">Specifies the owner of the window to be displayed. The value can be a Window object, or Null to specify that the new window has no owner. The default is Null.</param>
        /// <param name="items">The items to show.</param>
        /// <returns>A collection of the selected items.</returns>
        public static IEnumerable<T> SelectMulti<T>(Window owner, IEnumerable<T> items) { return SelectMulti(owner, items, null, null, null, null, null, 400, 600); }
        /// <summary>
        /// Shows a list of the given items uses the display member path to get text to show when showing a single item.
        /// </summary>
        /// <typeparam name="T">The items to show.</typeparam>
        /// <param name="owner">Specifies the owner of the window to be displayed. The value can be a Window object, or Null to specify that the new window has no owner. The default is Null.</param>
        /// <param name="items">The items to show.</param>
        /// <param name="displayMemberPath">The display member path to use when showing the item text.</param>
        /// <param name="width">Width of the window to be displayed.</param>
        /// <param name="height">Height of the window to be displayed.</param>
        /// <returns></returns>
        public static IEnumerable<T> SelectMulti<T>(Window owner, IEnumerable<T> items, string displayMemberPath, int width = 400, int height = 600) { return SelectMulti(owner, items, displayMemberPath, null, null, null, null, width, height); }
        /// <summary>
        /// Shows a list of the given items uses the display member path to get text to show when showing a single item.
        /// </summary>
        /// <typeparam name="T">The items to show.</typeparam>
        /// <param name="owner">Specifies the owner of the window to be displayed. The value can be a Window object, or Null to specify that the new window has no owner. The default is Null.</param>
        /// <param name="items">The items to show.</param>
        /// <param name="displayMemberPath">The display member path to use when showing the item text.</param>
        /// <param name="headerLabelCaption">The top label text. Default "Velg en eller flere oppføringer"</param>
        /// <param name="selectButtonCaption">The text of the select button. Default "Velg"</param>
        /// <param name="cancelButtonCaption">The text of the cancel button. Default "Avbryt"</param>
        /// <param name="searchText">Default search text</param>
        /// <param name="width">Width of the window to be displayed.</param>
        /// <param name="height">Height of the window to be displayed.</param>
        /// <returns>A collection of the selected items.</returns>
        public static IEnumerable<T> SelectMulti<T>(Window owner, IEnumerable<T> items, string displayMemberPath, string headerLabelCaption,
            string selectButtonCaption, string cancelButtonCaption, string searchText = null, int width = 400, int height = 600)
        {
            var sw = new SelectWindow(SelectionMode.Extended, displayMemberPath, headerLabelCaption, selectButtonCaption, cancelButtonCaption);
            sw.Owner = owner ?? Application.Current.MainWindow;
            sw.SetItemSource(items, ItemSourceDataType.Object);
            // Overrides the 400 x 600 size set in the XAML; the shorter overloads pass those same
            // values.
            sw.Width = width;
            sw.Height = height;
            if (searchText != null)
            {
                sw._FilterTextBox.Text = searchText;
            }
            if (sw.ShowDialog() == true)
                return sw.GetSelectedItems<T>();

            return new T[0];
        }

        #endregion OBJECT

        /// <summary>
        /// Copies the items into a list once, since ListCollectionView needs an IList. Later
        /// changes to the source are not shown, a lazy source is enumerated only here, and a null
        /// source throws. ItemsDataType is set here because the filter picks its branch from it.
        /// </summary>
        private void SetItemSource<T>(IEnumerable<T> selectableItems, ItemSourceDataType dataType = ItemSourceDataType.Object)
        {
            using (new BusyCursor())
            {
                this.ItemsDataType = dataType;
                _ListBox.ItemsSource = new System.Windows.Data.ListCollectionView(selectableItems.ToList());
            }
        }
        /// <summary>
        /// Cast is deferred: the ListBox's SelectedItems are read when the caller enumerates the
        /// result, not here.
        /// </summary>
        private IEnumerable<T> GetSelectedItems<T>()
        {
            return _ListBox.SelectedItems.Cast<T>();
        }
        #endregion Methods

        #region Events

        private void _SelectButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // DialogResult true is what makes the public Select methods return the selection.
            DialogResult = true;
            Close();
        }

        private void _CancelButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Switching filter type re-applies the current filter text with the new match rule.
        /// </summary>
        private void _FilterTypeChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            _FilterTextBox_Search(_FilterTextBox, new System.Windows.RoutedEventArgs());
        }

        private void _ListBox_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double clicks are ignored unless an item is selected and the pointer is more than 45
            // units left of the window's right edge. With Width 400, only X below 355 selects.
            if (_ListBox.SelectedItem != null &&
                e.MouseDevice.GetPosition(this).X < (this.Width - 45))
                this._SelectButton_Click(_ListBox, new System.Windows.RoutedEventArgs());
        }

        private void _FilterTextBox_Search(object sender, System.Windows.RoutedEventArgs e)
        {
            // Lower-cased once here. The filters below capture this value and compare it with
            // lower-cased item text, so matching ignores case in the current culture. Empty text
            // matches every item in all three modes.
            string filterText = _FilterTextBox.Text.ToLower();
            // Reset first so the IsEmpty checks below see every non-null item rather than what an
            // earlier filter left. Otherwise a filter that hid everything would stay in place.
            // Null items are always hidden, and this filter remains when no branch below applies.
            _ListBox.Items.Filter = a => a != null;

            if (!_ListBox.Items.IsEmpty && ItemsDataType == ItemSourceDataType.INameAndID)
            {
                // An item passes when it equals one of the list's items whose lower-cased Name
                // matches the text. ToLower is called on every Name, so none may be null. With no
                // radio button checked, Contains is used.
                if (_StartsRadioButton.IsChecked.HasValue && _StartsRadioButton.IsChecked.Value)
                    _ListBox.Items.Filter = a => _ListBox.Items.Cast<INameAndID>().Where(p => p.Name.ToLower().StartsWith(filterText)).Contains(a as INameAndID);
                else if (_ContainsRadioButton.IsChecked.HasValue && _ContainsRadioButton.IsChecked.Value)
                    _ListBox.Items.Filter = a => _ListBox.Items.Cast<INameAndID>().Where(p => p.Name.ToLower().Contains(filterText)).Contains(a as INameAndID);
                else if (_EndsRadioButton.IsChecked.HasValue && _EndsRadioButton.IsChecked.Value)
                    _ListBox.Items.Filter = a => _ListBox.Items.Cast<INameAndID>().Where(p => p.Name.ToLower().EndsWith(filterText)).Contains(a as INameAndID);
                else
                    _ListBox.Items.Filter = a => _ListBox.Items.Cast<INameAndID>().Where(p => p.Name.ToLower().Contains(filterText)).Contains(a as INameAndID);
            }
            else if (!_ListBox.Items.IsEmpty && ItemsDataType == ItemSourceDataType.Object)
            {
                // With no display member path the matched text is ToString(); otherwise it is the
                // value read for that path, converted with ToString().
                var displayProperty = _ListBox.DisplayMemberPath;
                if (string.IsNullOrEmpty(displayProperty))
                {
                    if (_StartsRadioButton.IsChecked.HasValue && _StartsRadioButton.IsChecked.Value)
                        _ListBox.Items.Filter = a => a.ToString().ToLower().StartsWith(filterText);
                    else if (_ContainsRadioButton.IsChecked.HasValue && _ContainsRadioButton.IsChecked.Value)
                        _ListBox.Items.Filter = a => a.ToString().ToLower().Contains(filterText);
                    else if (_EndsRadioButton.IsChecked.HasValue && _EndsRadioButton.IsChecked.Value)
                        _ListBox.Items.Filter = a => a.ToString().ToLower().EndsWith(filterText);
                    else
                        _ListBox.Items.Filter = a => a.ToString().ToLower().Contains(filterText);
                }
                else
                {
                    // Same rules as above, applied to the value Getter reads for displayProperty.
                    if (_StartsRadioButton.IsChecked.HasValue && _StartsRadioButton.IsChecked.Value)
                        _ListBox.Items.Filter = a => Convert.ToString(Getter.GetPropertyOfObject(a, displayProperty)).ToLower().StartsWith(filterText);
                    else if (_ContainsRadioButton.IsChecked.HasValue && _ContainsRadioButton.IsChecked.Value)
                        _ListBox.Items.Filter = a => Convert.ToString(Getter.GetPropertyOfObject(a, displayProperty)).ToLower().Contains(filterText);
                    else if (_EndsRadioButton.IsChecked.HasValue && _EndsRadioButton.IsChecked.Value)
                        _ListBox.Items.Filter = a => Convert.ToString(Getter.GetPropertyOfObject(a, displayProperty)).ToLower().EndsWith(filterText);
                    else
                        _ListBox.Items.Filter = a => Convert.ToString(Getter.GetPropertyOfObject(a, displayProperty)).ToLower().Contains(filterText);
                }
            }
        }

        #endregion Events
    }
}

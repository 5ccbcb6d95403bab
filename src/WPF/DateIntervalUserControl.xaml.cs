/*
 * Pairs two date pickers into a from/to interval, exposing the chosen bounds as nullable
 * dependency properties and their difference as TimeSpan. Picker selection changes are re-raised
 * as the control's own events and followed by a TimeSpan change notification.
 * ValidateFromAndToDate reads the pickers directly rather than the dependency properties.
 */
namespace WPF {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Utilities;

    /// <summary>
    /// Interaction logic for DateIntervalUserControl.xaml
    /// </summary>
    public partial class DateIntervalUserControl : StandardAccessRightBaseUserControl {

        #region Dependency properties
        public static readonly DependencyProperty FromDateProperty =
            DependencyProperty.Register("FromDate", typeof(DateTime?), typeof(DateIntervalUserControl), new UIPropertyMetadata(null));

        public DateTime? FromDate {
            get { return (DateTime?)GetValue(FromDateProperty); }
            set { SetValue(FromDateProperty, value); }
        }

        public static readonly DependencyProperty ToDateProperty =
            DependencyProperty.Register("ToDate", typeof(DateTime?), typeof(DateIntervalUserControl), new UIPropertyMetadata(null));

        public DateTime? ToDate {
            get { return (DateTime?)GetValue(ToDateProperty); }
            set { SetValue(ToDateProperty, value); }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Null unless both bounds are set; a ToDate three days after FromDate gives 3 days, and a
        /// ToDate earlier than FromDate gives a negative span.
        /// </summary>
        public TimeSpan? TimeSpan {
            get {
                if (ToDate.HasValue && FromDate.HasValue) {
                    return ToDate.Value - FromDate.Value;
                }
                return null;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Both events start with an empty delegate so the picker handlers can raise them without a
        /// null check.
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> SelectedFromDateChanged = delegate { };
        public event EventHandler<SelectionChangedEventArgs> SelectedToDateChanged = delegate { };
        #endregion

        public DateIntervalUserControl() {
            InitializeComponent();
        }

        /// <summary>
        /// Checks in order: from set, to set, from not after to. The first missing picker receives
        /// focus; an inverted range returns false without moving focus, and equal dates pass.
        /// </summary>
        public bool ValidateFromAndToDate() {
            {// Validate from
                if (!_fromDateDatePicker.SelectedDate.HasValue) {
                    _fromDateDatePicker.Focus();
                    return false;
                }
            }
            {// Validate to
                if (!_toDateDatePicker.SelectedDate.HasValue) {
                    _toDateDatePicker.Focus();
                    return false;
                }
            }
            {
                if (_fromDateDatePicker.SelectedDate.Value > _toDateDatePicker.SelectedDate.Value) {
                    return false;
                }
            }
            return true;
        }

        private void _fromDateDatePicker_SelectedDateChanged(object sender, SelectionChangedEventArgs e) {
            SelectedFromDateChanged(this, e);
            // TimeSpan is computed on each read and has no setter to announce it, so every picker
            // change raises its notification explicitly.
            SendPropertyChanged("TimeSpan");
        }

        private void _toDateDatePicker_SelectedDateChanged(object sender, SelectionChangedEventArgs e) {
            SelectedToDateChanged(this, e);
            SendPropertyChanged("TimeSpan");
        }
    }
}

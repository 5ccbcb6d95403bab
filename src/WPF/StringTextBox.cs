/*
 * A TextBox that checks text length through a StringRangeValidationRule, which it attaches to the
 * binding on its Text property when loaded. The length limits, nullability and target-update flag
 * are kept in fields. Each setter pushes all of them into the one rule instance, so changes made
 * after the rule has joined the binding still reach it. Loaded attaches the rule and a
 * select-all-on-focus handler, and Unloaded removes that handler.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace WPF
{
    public class StringTextBox : TextBox
    {
        /// <summary>
        /// Created in the constructor and after that only changed in place by UpdateValidationRule,
        /// so the instance added to the binding is the same one the property setters configure.
        /// </summary>
        private StringRangeValidationRule _stringRangeValidationRule;
        private bool _validatesOnTargetUpdated;
        private int _minLength;
        private int _maxLength;
        private bool _isNullable;
        private object _errorContent;


        public StringTextBox()
        {
            MaxLength = int.MaxValue;
            VerticalAlignment = VerticalAlignment.Center;
            MinLength = 0;
            IsNullable = true;
            ErrorContent = string.Format("Teksten må være mellom {0} og {1} lang.", MinLength, MaxLength);
            // Passing null makes a fresh rule that replaces the one the setters above built; while
            // the field was still null, the first setter had to create a rule, since each setter
            // passes the field's current value.
            _stringRangeValidationRule = UpdateValidationRule(null);
            Loaded += StringTextBox_Loaded;
            Unloaded += StringTextBox_Unloaded;
        }

        /// <summary>
        /// Set on Loaded to the binding found on Text, or to null if Text has none; any value
        /// assigned earlier is overwritten then.
        /// </summary>
        public Binding Binding
        {
            get;
            set;
        }

        public bool ValidatesOnTargetUpdated
        {
            get { return _validatesOnTargetUpdated; }
            set
            {
                _validatesOnTargetUpdated = value;
                _stringRangeValidationRule = UpdateValidationRule(_stringRangeValidationRule);
            }
        }

        public int MinLength
        {
            get { return _minLength; }
            set
            {
                _minLength = value;
                _stringRangeValidationRule = UpdateValidationRule(_stringRangeValidationRule);
            }
        }

        public int MaxLength
        {
            get { return _maxLength; }
            set
            {
                _maxLength = value;
                _stringRangeValidationRule = UpdateValidationRule(_stringRangeValidationRule);
            }
        }

        public bool IsNullable
        {
            get { return _isNullable; }
            set
            {
                _isNullable = value;
                _stringRangeValidationRule = UpdateValidationRule(_stringRangeValidationRule);
            }
        }

        public object ErrorContent
        {
            get { return _errorContent; }
            set
            {
                _errorContent = value;
                _stringRangeValidationRule = UpdateValidationRule(_stringRangeValidationRule);
            }
        }

        private void StringTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            SelectAll();
        }

        private void StringTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            // Paired with the removal in Unloaded, so a control that is loaded, unloaded and
            // loaded again keeps a single GotFocus handler.
            GotFocus += StringTextBox_GotFocus;

            DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromName("Text", typeof(TextBox), typeof(TextBox));
            if (dpd != null && dpd.DependencyProperty != null)
            {
                Binding = BindingOperations.GetBinding(this, dpd.DependencyProperty);
                // The Contains check stops a repeated Loaded event from adding the same rule
                // twice; a binding placed on Text after loading gets no rule.
                if (Binding != null && _stringRangeValidationRule != null
                    && Binding.ValidationRules != null && !Binding.ValidationRules.Contains(_stringRangeValidationRule))
                    Binding.ValidationRules.Add(_stringRangeValidationRule);
            }
        }

        private void StringTextBox_Unloaded(object sender, RoutedEventArgs e)
        {
            GotFocus -= StringTextBox_GotFocus;
        }

        /// <summary>
        /// With null it creates a rule; otherwise it overwrites every setting on the given rule and
        /// returns that same instance. The error text uses the current limits, e.g. MinLength 0 and
        /// MaxLength int.MaxValue give "mellom 0 og 2147483647".
        /// </summary>
        private StringRangeValidationRule UpdateValidationRule(StringRangeValidationRule validationRule)
        {
            if (validationRule == null) validationRule = new StringRangeValidationRule();

            validationRule.MaximumLength = MaxLength;
            validationRule.MinimumLength = MinLength;
            validationRule.ErrorContent = string.Format("Teksten må være mellom {0} og {1} tegn lang.", MinLength, MaxLength);
            validationRule.Nullable = IsNullable;
            validationRule.ValidatesOnTargetUpdated = ValidatesOnTargetUpdated;
            return validationRule;
        }
    }
}

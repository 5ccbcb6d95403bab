using System.Globalization;
using System.Windows.Controls;

namespace WPF
{
    /// <summary>
    /// Valid when the text's length lies between MinimumLength and MaximumLength; an empty or null
    /// text is valid only when Nullable. Otherwise the result carries ErrorContent.
    /// </summary>
    public class StringRangeValidationRule : ValidationRule
    {
        public int MinimumLength { get; set; }
        public int MaximumLength { get; set; }
        public bool Nullable { get; set; }
        public object ErrorContent { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string text = value == null ? null : value.ToString();
            if (string.IsNullOrEmpty(text))
                return Nullable ? ValidationResult.ValidResult : new ValidationResult(false, ErrorContent);
            if (text.Length < MinimumLength || text.Length > MaximumLength)
                return new ValidationResult(false, ErrorContent);
            return ValidationResult.ValidResult;
        }
    }
}

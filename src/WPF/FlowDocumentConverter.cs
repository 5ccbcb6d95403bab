/*
 * Converts between XAML text and FlowDocument objects so a document can be stored as a string:
 * Convert parses XAML into a document, and ConvertBack serializes one with XamlWriter.
 * SerializeFlowDocument is also used by BindableRichTextBox to snapshot a document and compare it
 * with later content.
 */
using System;
using System.IO;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Markup;
using Utilities;
using System.Text;

namespace WPF
{
    public class FlowDocumentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //If value is null, return an empty flow document. This way we can still bind the document value and have it never be empty.
            if (value == null)
                return new FlowDocument();

            // Only a non-empty string is parsed; any other type, or an empty string, yields a new
            // empty document.
            if (value is string)
            {
                var text = (string)value;
                FlowDocument flowDocument = null;

                if (text.Length > 0)
                {
                    using (System.IO.Stream stream = new MemoryStream(Encoding.UTF8.GetBytes(text)))
                    {
                        try
                        {
                            // If the XAML root is not a FlowDocument, the cast yields null and
                            // null is returned, unlike a parse exception, which yields an empty
                            // document.
                            var o = XamlReader.Load(stream);
                            if (o != null)
                                flowDocument = o as FlowDocument;

                            return flowDocument;
                        }
                        catch (Exception)
                        {
                            //Loading it as XAML didn't work. Return an empty document
                            return new FlowDocument();
                        }
                    }
                }
            }

            return new FlowDocument();

        }

        /// <summary>
        /// The exact XAML treated as empty: ConvertBack maps this string to null, and
        /// SerializeFlowDocument returns it for a null document.
        /// </summary>
        static readonly string _nullValue = "<FlowDocument xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" PagePadding=\"5,0,5,0\" AllowDrop=\"True\"></FlowDocument>";//empty value.
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only an exact string match counts as empty. Any other string falls through to null,
            // while a FlowDocument is serialized even when it has no content.
            if (value == null || (value is string && (string)value == _nullValue))
                return null;

            if (value is FlowDocument)
            {
                return SerializeFlowDocument((System.Windows.Documents.FlowDocument)value);
            }

            return null;
        }

        public static string SerializeFlowDocument(FlowDocument doc)
        {
            string serializedDoc = _nullValue;

            if (doc != null)
            {
                serializedDoc = XamlWriter.Save(doc);
            }

            return serializedDoc;
        }
    }
}

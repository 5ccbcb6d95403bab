/*
 * Extends RichTextBox so its content can be bound in two ways: as an RTF string through RtfText,
 * and as a FlowDocument through a Document property that hides the base one. Text set on RtfText
 * is loaded into the document as RTF, FlowDocument XAML or plain text. On lost focus and after an
 * image is dropped, the document is written back to RtfText, and a flag keeps that write from
 * reloading the control. Drag-and-drop, text-change and focus handlers are attached only while the
 * control is loaded. They accept dropped image files, place them near the drop point and insert
 * them as compressed images.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Automation.Text;
using System.Windows.Automation;
using System.Windows.Input;
using Utilities;

namespace WPF
{
    public class BindableRichTextBox : RichTextBox
    {
        /// <summary>
        /// Registered with a null default; changes are handled in OnPropertyChanged, which loads
        /// the new text unless the change came from SaveTextRangeAsRtf.
        /// </summary>
        public static readonly DependencyProperty RtfTextProperty = DependencyProperty.Register("RtfText", typeof(string), typeof(BindableRichTextBox), new UIPropertyMetadata(null));
        /// <summary>
        /// Uses the same name as the base Document. OnPropertyChanged copies any non-null value
        /// into base.Document, so the bound document is the one the control displays.
        /// </summary>
        public static readonly DependencyProperty DocumentProperty = DependencyProperty.Register("Document", typeof(FlowDocument), typeof(BindableRichTextBox));


        /// <summary>
        /// Raised only while SaveTextRangeAsRtf writes RtfText, so OnPropertyChanged does not load
        /// text that was just produced from the control back into it.
        /// </summary>
        bool _doNotLoadRtfTextIntoControl = false;
        /// <summary>
        /// Loaded in place of null or empty text, so the RTF branch always runs and clears the
        /// whole range.
        /// </summary>
        const string emptyRtf = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1043\viewkind4\uc1\pard\f0\fs17\par}";

        public string RtfText
        {
            get { return (string)GetValue(RtfTextProperty); }
            set
            {
                // Through this setter the text is loaded here and again by OnPropertyChanged when
                // the stored value changes. Bindings bypass the setter and rely only on
                // OnPropertyChanged.
                LoadRTFTextIntoControl(value);
                SetValue(RtfTextProperty, value);
            }
        }

        public BindableRichTextBox()
            : base()
        {
            // Only Loaded and Unloaded are wired here. The drag, drop, focus and text handlers are
            // attached in Loaded and removed in Unloaded, so an unloaded control reacts to none of
            // them.
            AllowDrop = true;
            Loaded += BindableRichTextBox_Loaded;
            Unloaded += BindableRichTextBox_Unloaded;
        }

        ~BindableRichTextBox()
        {
        }

        private void BindableRichTextBox_PreviewDrop(object sender, DragEventArgs e)
        {
            // The position is converted to screen coordinates because ScreenPointToTextPointer
            // asks the automation text provider for the range at a screen point.
            Point dropPoint = PointToScreen(e.GetPosition(this));

            // Derive drop location from drop point
            TextPointer dropLocation = ScreenPointToTextPointer(Document, dropPoint);

            // Selects one insertion step from the drop point, or an empty range when no next
            // position exists. AddImage inserts at Selection.End, so images land next to the drop
            // point.
            Selection.Select(dropLocation, dropLocation.GetNextInsertionPosition(LogicalDirection.Forward) ?? dropLocation);
            // Only file drops are handled, and each file goes through AddImage, which skips
            // non-image extensions. Marking the event handled keeps the base control from also
            // processing the drop.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                var items = (string[])e.Data.GetData(DataFormats.FileDrop);
                foreach (var item in items)
                    AddImage(item);
                e.Handled = true;
            }
        }

        public void AddImage(string fileName)
        {
            // Lowercasing lets ".PNG" and ".png" both pass the extension check; files with any
            // other extension are ignored without a message.
            var ext = System.IO.Path.GetExtension(fileName).ToLower();
            using (new BusyCursor())
            {
                if (ext == ".png" || ext == ".bmp" || ext == ".gif" || ext == ".jpg" || ext == ".tif")
                {
                    var bytest = System.IO.File.ReadAllBytes(fileName);
                    // Points the bound Document at the displayed document before content is
                    // inserted, so the save at the end has a document to read.
                    if (Document == null)
                        Document = base.Document;
                    TextPointer position = Selection.End;
                    TextPointer nextInsertPosition = position.GetInsertionPosition(LogicalDirection.Forward);
                    var bti = bytest.GetAsCompressedImage(System.Drawing.Imaging.ImageFormat.Jpeg, 640, 480, 85L);
                    var img = new Image
                    {
                        Source = bti,
                        Width = bti.Width,
                        Height = bti.Height,
                    };
                    // The InlineUIContainer constructor inserts the image into the document at
                    // nextInsertPosition; the object needs no variable because the document now
                    // holds it.
                    new InlineUIContainer(img, nextInsertPosition);
                    // Selects from the old selection end to the insertion point, then rewrites
                    // RtfText from the whole document so a binding on it sees the change.
                    var textRange = new TextRange(position, nextInsertPosition);
                    textRange.Select(position, nextInsertPosition);
                    SaveRTFTextFromControl();
                }
            }
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one leaves AllowDrop and the Loaded and
        /// Unloaded wiring unset.
        /// </summary>
        public BindableRichTextBox(FlowDocument document)
            : base(document)
        {
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // When RtfText changes, the bound Document is first pointed at the displayed document.
            // The new text is then loaded unless the change came from SaveTextRangeAsRtf.
            if (e.Property == RtfTextProperty)
            {
                if (Document == null)
                    Document = base.Document;
                if (!_doNotLoadRtfTextIntoControl)
                    LoadRTFTextIntoControl((string)e.NewValue);
            }
            else if (e.Property == DocumentProperty && e.NewValue != null)
            {
                // A non-null bound document replaces the displayed one; setting Document to null
                // leaves the base document in place.
                base.Document = e.NewValue as FlowDocument;
            }
        }

        private void BindableRichTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Sets the property to be updated when the control loses the focus.
            Binding expr = BindingOperations.GetBinding(this, BindableRichTextBox.DocumentProperty);
            // Only bindings with UpdateSourceTrigger.PropertyChanged are pushed on every text
            // change; Default and LostFocus bindings are pushed in BindableRichTextBox_LostFocus.
            if (expr != null && expr.UpdateSourceTrigger == UpdateSourceTrigger.PropertyChanged)
            {
                BindingOperations.GetBindingExpression(this, BindableRichTextBox.DocumentProperty).UpdateSource();
            }
        }


        bool _inLostFocus = false;
        /// <summary>
        /// XAML of the displayed document at load time. LostFocus compares against it to tell
        /// whether the content changed before adopting base.Document as the bound Document.
        /// </summary>
        string _defaultFlowDocument;
        private void BindableRichTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            // The snapshot is retaken every time the control is loaded, so the comparison is
            // against the content shown at the latest load.
            _defaultFlowDocument = FlowDocumentConverter.SerializeFlowDocument(base.Document);
            _inLostFocus = false;
            PreviewDragEnter += BindableRichTextBox_PreviewDragEnter;
            PreviewDragOver += BindableRichTextBox_PreviewDragOver;
            PreviewDrop += BindableRichTextBox_PreviewDrop;
            LostFocus += BindableRichTextBox_LostFocus;
            TextChanged += BindableRichTextBox_TextChanged;
        }
        private void BindableRichTextBox_Unloaded(object sender, RoutedEventArgs e)
        {
            PreviewDragEnter -= BindableRichTextBox_PreviewDragEnter;
            PreviewDragOver -= BindableRichTextBox_PreviewDragOver;
            PreviewDrop -= BindableRichTextBox_PreviewDrop;
            LostFocus -= BindableRichTextBox_LostFocus;
            TextChanged -= BindableRichTextBox_TextChanged;
            _inLostFocus = true;
        }

        private void BindableRichTextBox_PreviewDragOver(object sender, DragEventArgs a)
        {
            // Both DragEnter and DragOver report Copy for file drops; without this the cursor
            // shows no-drop and PreviewDrop does not run. Other data keeps the base behaviour.
            if (a.Data.GetDataPresent(DataFormats.FileDrop))
            {
                a.Effects = DragDropEffects.Copy;
                a.Handled = true;
            }
        }

        private void BindableRichTextBox_PreviewDragEnter(object sender, DragEventArgs a)
        {
            // Same check as PreviewDragOver, so file drops are accepted from the moment they enter
            // the control.
            if (a.Data.GetDataPresent(DataFormats.FileDrop))
            {
                a.Effects = DragDropEffects.Copy;
                a.Handled = true;
            }
        }

        private void BindableRichTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            _inLostFocus = true;
            var v = (System.Windows.Documents.FlowDocument)GetValue(BindableRichTextBox.DocumentProperty);
            // Document is taken from base.Document only when it is still null and the content
            // differs from the load snapshot, so an editor left unchanged keeps Document null.
            if (Document == null && base.Document != null && FlowDocumentConverter.SerializeFlowDocument(base.Document) != _defaultFlowDocument)
                Document = base.Document;
            // Bindings with the Default or LostFocus trigger are pushed here; Explicit bindings
            // are not pushed.
            Binding expr = BindingOperations.GetBinding(this, BindableRichTextBox.DocumentProperty);
            if (expr != null)
                if (expr.UpdateSourceTrigger == UpdateSourceTrigger.Default || expr.UpdateSourceTrigger == UpdateSourceTrigger.LostFocus)
                    BindingOperations.GetBindingExpression(this, BindableRichTextBox.DocumentProperty).UpdateSource();

            // RtfText is rewritten on every focus loss, however Document is bound.
            SaveRTFTextFromControl();
            _inLostFocus = false;
        }

        /// <summary>
        /// Reads and writes DocumentProperty. It may be null until one of the methods copies
        /// base.Document into it, while base.Document always gives what is displayed.
        /// </summary>
        public FlowDocument Document { get { return GetValue(BindableRichTextBox.DocumentProperty) as FlowDocument; } set { SetValue(BindableRichTextBox.DocumentProperty, value); } }

        /// <summary>
        /// Replaces the whole document content with text. The format is chosen by the trimmed start
        /// of the text: "{\rtf1" loads as RTF, "&lt;Flow" as XAML, and anything else as plain text.
        /// The stream keeps the untrimmed UTF-8 bytes. When CanLoad rejects the chosen format, the
        /// content is left as it was.
        /// </summary>
        public void LoadRTFTextIntoControl(string text)
        {
            if (Document == null)
                Document = base.Document;
            if (text == null || text.Length == 0)
                text = emptyRtf;
            using (System.IO.MemoryStream theMStream = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(text)))
            {
                TextRange theRange = new TextRange(Document.ContentStart, Document.ContentEnd);
                //Assumes Flow Document and/or rtf
                var str = text.Trim();
                if (str.StartsWith("{\\rtf1"))
                {
                    if (theRange.CanLoad(DataFormats.Rtf))
                        theRange.Load(theMStream, DataFormats.Rtf);
                }
                else if (str.StartsWith("<Flow"))
                {
                    if (theRange.CanLoad(DataFormats.Xaml))
                        theRange.Load(theMStream, DataFormats.Xaml);
                }
                else if (theRange.CanLoad(DataFormats.Text))
                    theRange.Load(theMStream, DataFormats.Text);
            }
        }

        public void SaveRTFTextFromControl()
        {
            // Nothing is written while Document is null, so RtfText only follows the control once
            // the bound Document has been set.
            if (Document == null)
                return;
            var contents = new TextRange(Document.ContentStart, Document.ContentEnd);
            if (contents == null)
                return;
            this.SaveTextRangeAsRtf(contents);
        }

        private void SaveTextRangeAsRtf(TextRange content)
        {
            if (content != null)
            {
                if (content.CanSave(DataFormats.Rtf))
                {
                    using (MemoryStream theMStream = new MemoryStream())
                    {
                        content.Save(theMStream, DataFormats.Rtf);
                        theMStream.Seek(0, SeekOrigin.Begin);

                        // Copies the whole saved stream into a buffer, which is decoded as UTF-8
                        // to match the UTF-8 encoding used by LoadRTFTextIntoControl.
                        byte[] buffer = new byte[theMStream.Length];
                        theMStream.Read(buffer, 0, (int)theMStream.Length);
                        // The flag surrounds SetValue because OnPropertyChanged runs synchronously
                        // inside it; without the flag, the saved RTF would be reloaded into the
                        // document it came from.
                        this._doNotLoadRtfTextIntoControl = true;
                        SetValue(RtfTextProperty, Encoding.UTF8.GetString(buffer));
                        this._doNotLoadRtfTextIntoControl = false;
                    }
                }
            }
        }

        /// <summary>
        /// Maps a screen point to a TextPointer through UI Automation. The text length of the
        /// automation range gives a character offset, and a pointer at that offset is corrected by
        /// the remaining difference up to ten times.
        /// </summary>
        TextPointer ScreenPointToTextPointer(FlowDocument document, Point screenPoint)
        {
            // Get a text provider object for the document...
            DocumentAutomationPeer peer = new DocumentAutomationPeer(document);
            ITextProvider textProvider = (ITextProvider)peer.GetPattern(PatternInterface.Text);

            // Get the text range corresponding to the screen point...
            ITextRangeProvider range = textProvider.RangeFromPoint(screenPoint);

            // Determine the TextPosition as the end point of the text range...
            range.MoveEndpointByUnit(TextPatternRangeEndpoint.Start, TextUnit.Document, 1);
            int offset = range.GetText(int.MaxValue).Length;

            // GetPositionAtOffset counts symbols, including element edges, not only characters, so
            // this first guess can land away from the wanted character.
            TextPointer textPosition = document.ContentStart.GetPositionAtOffset(offset);

            // Example: with offset 20 and 17 characters before the guess, delta is 3, so the
            // pointer moves 3 symbols and is measured again. The loop stops once delta is 0 or
            // after ten tries.
            for (int i = 0; i < 10; i++)
            {
                int deltaOffset = (offset - new TextRange(document.ContentStart, textPosition).Text.Length);
                if (deltaOffset == 0)
                    break;
                textPosition = textPosition.GetPositionAtOffset(deltaOffset);
            }

            return textPosition;
        }

    }
}

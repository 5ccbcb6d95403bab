using System;
using System.Windows.Input;

namespace WPF
{
    /// <summary>
    /// Shows the wait cursor until disposed, then puts back the cursor that was there before.
    /// </summary>
    public sealed class BusyCursor : IDisposable
    {
        private readonly Cursor _previous;

        public BusyCursor()
        {
            _previous = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = _previous;
        }
    }
}

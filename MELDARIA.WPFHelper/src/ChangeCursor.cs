using System;
using System.Windows.Input;

namespace MELDARIA.WPFHelper
{
    /// <summary>
    /// Shows the given cursor over the whole application until disposed, then restores the
    /// previous one.
    /// </summary>
    public class ChangeCursor : IDisposable
    {
        private Cursor _OldCursor;

        public ChangeCursor(Cursor cursor)
        {
            _OldCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = cursor;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = _OldCursor;
        }
    }
}

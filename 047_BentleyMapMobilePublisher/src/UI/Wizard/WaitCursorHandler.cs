// Shows the wait cursor until disposed, then puts back the cursor there was.
using System;
using System.Windows.Forms;

namespace Bentley.Map.Mobile.Publisher.UI.Wizard
    {
    internal sealed class WaitCursorHandler : IDisposable
        {
        private readonly Cursor m_previous;

        public WaitCursorHandler()
            {
            m_previous = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            }

        public void Dispose()
            {
            Cursor.Current = m_previous;
            }
        }
    }

using System;
using System.Diagnostics;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Hands Write and WriteLine alike to a callback, one CSV row each, for a log that opens its
    /// file only for each write.
    /// </summary>
    public class DelegatedTraceCsvListener : TraceListener
    {
        private Action<string> m_write;

        public DelegatedTraceCsvListener(Action<string> write)
        {
            m_write = write;
        }

        public override void Write(string message)
        {
            m_write(message);
        }

        public override void WriteLine(string message)
        {
            m_write(message);
        }
    }
}

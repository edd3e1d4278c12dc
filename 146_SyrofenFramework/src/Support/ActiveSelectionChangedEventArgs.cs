using System;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Tells the listeners of a changed active selection whether the sender wants it shown.
    /// </summary>
    public class ActiveSelectionChangedEventArgs : EventArgs
    {
        public ActiveSelectionChangedEventArgs(bool ensureVisible)
        {
            m_ensureVisible = ensureVisible;
        }

        public bool EnsureVisible
        {
            get { return m_ensureVisible; }
        }

        private bool m_ensureVisible;
    }
}

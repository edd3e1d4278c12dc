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

        /// <summary>The new active selection (the editor model selected), as sent with the change.</summary>
        public ActiveSelectionChangedEventArgs(object selection, bool ensureVisible)
            : this(ensureVisible)
        {
            Selection = selection;
        }

        public object Selection { get; private set; }

        public bool EnsureVisible
        {
            get { return m_ensureVisible; }
        }

        private bool m_ensureVisible;
    }
}

using System;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Asks a listener to show a form, with an optional context the form needs.
    /// </summary>
    public class ShowFormRequestedEventArgs : EventArgs
    {
        public ShowFormRequestedEventArgs(ShowFormRequestType showFormRequestType, object context)
        {
            m_showFormRequestType = showFormRequestType;
            m_context = context;
        }

        public ShowFormRequestedEventArgs(ShowFormRequestType showFormRequestType, object context, bool isTemporary)
            : this(showFormRequestType, context)
        {
            m_isTemporary = isTemporary;
        }

        public ShowFormRequestType ShowFormRequestType
        {
            get { return m_showFormRequestType; }
        }

        public object Context
        {
            get { return m_context; }
        }

        private ShowFormRequestType m_showFormRequestType;
        /// <summary>
        /// Whether the form shows a temporary element (false unless the request says so).
        /// </summary>
        public bool IsTemporary
        {
            get { return m_isTemporary; }
        }

        private object m_context;
        private bool m_isTemporary;
    }
}

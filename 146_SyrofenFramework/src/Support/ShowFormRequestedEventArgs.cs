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

        public ShowFormRequestType ShowFormRequestType
        {
            get { return m_showFormRequestType; }
        }

        public object Context
        {
            get { return m_context; }
        }

        private ShowFormRequestType m_showFormRequestType;
        private object m_context;
    }
}

/*
 * Carries a ConversationCallItem to event handlers together with a Handled flag that starts false
 * and that handlers can set.
 */
using Bentley.Collaboration.UI.Models;
using System;

namespace Bentley.Collaboration.UI.EventModels
{
    public class ConversationCallEventArgs : EventArgs
    {
        private ConversationCallItem m_ConversationCallItem;
        private bool m_Handled;

        public ConversationCallEventArgs(ConversationCallItem conversationCallItem)
        {
            m_ConversationCallItem = conversationCallItem;
            m_Handled = false;
        }

        public ConversationCallItem ConversationCallItem
        {
            get { return m_ConversationCallItem; }
            set { m_ConversationCallItem = value; }
        }

        /// <summary>
        /// Any subscriber can set it; whether it is read back is up to the code that raises the
        /// event.
        /// </summary>
        public bool Handled
        {
            get { return m_Handled; }
            set { m_Handled = value; }
        }
    }
}

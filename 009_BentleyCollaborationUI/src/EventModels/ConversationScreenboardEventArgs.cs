/*
 * Carries a ConversationScreenboardItem with a Handled flag that starts false; both properties are
 * settable, so a handler can replace the item as well as mark it handled.
 */
using Bentley.Collaboration.UI.Models;
using System;

namespace Bentley.Collaboration.UI.EventModels
{
    public class ConversationScreenboardEventArgs : EventArgs
    {
        private ConversationScreenboardItem m_ConversationScreenboardItem;
        private bool m_Handled;

        public ConversationScreenboardEventArgs(ConversationScreenboardItem conversationScreenboardItem)
        {
            m_ConversationScreenboardItem = conversationScreenboardItem;
            m_Handled = false;
        }

        public ConversationScreenboardItem ConversationScreenboardItem
        {
            get { return m_ConversationScreenboardItem; }
            set { m_ConversationScreenboardItem = value; }
        }

        /// <summary>
        /// Starts false from the constructor.
        /// </summary>
        public bool Handled
        {
            get { return m_Handled; }
            set { m_Handled = value; }
        }
    }
}

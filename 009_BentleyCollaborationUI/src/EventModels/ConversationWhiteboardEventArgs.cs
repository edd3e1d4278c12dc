using Bentley.Collaboration.UI.Models;
using System;

namespace Bentley.Collaboration.UI.EventModels
{
    /// <summary>
    /// Carries a whiteboard item to handlers. Handled starts false and a handler sets it to mark the
    /// event dealt with.
    /// </summary>
    public class ConversationWhiteboardEventArgs : EventArgs
    {
        private ConversationWhiteboardItem m_ConversationWhiteboardItem;
        private bool m_Handled;

        public ConversationWhiteboardEventArgs(ConversationWhiteboardItem conversationWhiteboardItem)
        {
            m_ConversationWhiteboardItem = conversationWhiteboardItem;
            m_Handled = false;
        }

        public ConversationWhiteboardItem ConversationWhiteboardItem
        {
            get { return m_ConversationWhiteboardItem; }
            set { m_ConversationWhiteboardItem = value; }
        }

        public bool Handled
        {
            get { return m_Handled; }
            set { m_Handled = value; }
        }
    }
}

/*
 * Pairs a ConversationFileItem with a Handled flag that starts false; this class does not derive
 * from EventArgs, unlike the call and screenboard arguments.
 */
using Bentley.Collaboration.UI.Models;


namespace Bentley.Collaboration.UI.EventModels
{
    public class ConversationFileItemEventArgs
    {
        private ConversationFileItem m_ConversationFileItem;
        private bool m_Handled;

        public ConversationFileItemEventArgs(ConversationFileItem fileItem)
        {
            m_ConversationFileItem = fileItem;
            m_Handled = false;
        }

        public ConversationFileItem ConversationFileItem
        {
            get { return m_ConversationFileItem; }
            set { m_ConversationFileItem = value; }
        }

        /// <summary>
        /// Settable by any handler.
        /// </summary>
        public bool Handled
        {
            get { return m_Handled; }
            set { m_Handled = value; }
        }
    }
}

/*
 * Stacks two notes editors in a one-column table, messages on top and notes below, each taking
 * half the height. Both are exposed so callers can set their field definitions.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.FlowMaster.Forms.Components
{
    public partial class WorksheetMessagesControl : System.Windows.Forms.UserControl
    {
        public WorksheetMessagesControl()
        {
            InitializeComponent();
        }

        public NotesFieldDefinitionControl NotesFieldDefinitionControl
        {
            get { return fdcNotes; }
        }

        public NotesFieldDefinitionControl MessagesFieldDefinitionControl
        {
            get { return fdcMessages; }
        }
    }
}

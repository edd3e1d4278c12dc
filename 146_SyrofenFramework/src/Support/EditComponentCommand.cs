/*
 * Command tied to one reference field: both Execute overloads pass that field to the delegate
 * given at construction, and the same delegate is also passed to SimpleCommand.
 */
using Syrofen.Domain;

namespace Syrofen.Framework.Support
{
    public class EditComponentCommand : SimpleCommand
    {
        public EditComponentCommand(IReferenceField field, ObjectCommandDelegate commandDelegate)
            : base(commandDelegate)
        {
            m_field = field;
            m_delegate = commandDelegate;
        }

        public override void Execute()
        {
            CommandDelegate(Field);
        }

        public override void Execute(object aobject)
        {
            // The argument is discarded; the field fixed at construction is passed instead.
            CommandDelegate(Field);
        }

        public IReferenceField Field
        {
            get
            {
                return m_field;
            }
        }

        public ObjectCommandDelegate CommandDelegate
        {
            get
            {
                return m_delegate;
            }
        }

        private IReferenceField m_field;
        private ObjectCommandDelegate m_delegate;
    }
}

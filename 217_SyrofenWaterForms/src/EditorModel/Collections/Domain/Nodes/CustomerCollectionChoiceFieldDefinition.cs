/*
 * Choice field definition for customer collection tables whose row ids are positions. Every read
 * and write maps the position to a customer id through the owning editor model. Each write first
 * records the old and new values there as a pending edit.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support;

namespace Syrofen.Water.Forms.EditorModel.Collections.Domain.Nodes
{
    public class CustomerCollectionChoiceFieldDefinition : ChoiceDomainFieldDefinition
    {
        public CustomerCollectionChoiceFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, string aname, object adefaultValue)
            : base(aeditormodel, anattribute, aname, adefaultValue)
        {
        }

        protected override object GetAttributeValue(int aid)
        {
            // If the editor model is not an ICustomerCollectionTableModel, the property returns
            // null and this call throws NullReferenceException.
            int customerId = CustomerCollectionTableModel.CustomerIDAt(aid);
            return base.GetAttributeValue(customerId);
        }

        protected override void SetAttributeValue(int aid, object avalue)
        {
            
            int customerId = CustomerCollectionTableModel.CustomerIDAt(aid);
            // The old value is read through this class's own GetAttributeValue, so the same
            // position mapping applies. Both values are cast to int, so a null or non-int value
            // throws.
            object oldValue = GetAttributeValue(aid);
            CustomerCollectionTableModel.AddUndoAction((IEditField)Attribute, customerId, (int)oldValue, (int)avalue);
            base.SetAttributeValue(customerId, avalue);
        }

        private ICustomerCollectionTableModel CustomerCollectionTableModel
        {
            get
            {
                return EditorModel as ICustomerCollectionTableModel;
            }
        }
    }
}

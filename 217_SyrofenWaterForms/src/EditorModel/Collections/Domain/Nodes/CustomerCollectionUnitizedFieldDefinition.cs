/*
 * Numeric, unit-aware field definition for customer collection tables. Positions are mapped to
 * customer ids through the owning editor model on both read and write. Each write queues the old
 * and new values as a pending edit before storing the value under the customer id.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Support;

namespace Syrofen.Water.Forms.EditorModel.Collections.Domain.Nodes
{
    public class CustomerCollectionUnitizedFieldDefinition : UnitizedDomainFieldDefinition
    {
        public CustomerCollectionUnitizedFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, string aname, object adefaultValue, NumericFormatter aformatter)
            : base(aeditormodel, anattribute, aname, adefaultValue, aformatter)
        {
        }

        protected override object GetAttributeValue(int aid)
        {
            // Example: if position 3 holds customer 57, this returns the attribute value of
            // element 57. A missing ICustomerCollectionTableModel makes this throw
            // NullReferenceException.
            int customerId = CustomerCollectionTableModel.CustomerIDAt(aid);
            return base.GetAttributeValue(customerId);
        }

        protected override void SetAttributeValue(int aid, object avalue)
        {
            
            int customerId = CustomerCollectionTableModel.CustomerIDAt(aid);
            object oldValue = GetAttributeValue(aid);
            // Both values are unboxed as double, so a null or non-double value throws
            // InvalidCastException or NullReferenceException before anything is stored.
            CustomerCollectionTableModel.AddUndoAction((IEditField)Attribute, customerId, (double)oldValue, (double)avalue);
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

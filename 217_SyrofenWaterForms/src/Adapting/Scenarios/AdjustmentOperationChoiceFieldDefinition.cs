/*
 * Choice field definition for an adjustment operation that keeps a reference to a related value
 * field definition, set and read through ValueFieldDefinition. Writing the attribute value is
 * handed straight to the base class.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;

namespace Syrofen.Water.Forms.Adapting.Scenarios
{
    public class AdjustmentOperationChoiceFieldDefinition : ChoiceDomainFieldDefinition
    {
        private IDomainFieldDefinition m_fdValue;

        public AdjustmentOperationChoiceFieldDefinition(IElementEditorModel aeditorModel, IField attribute, String name, Object defaultValue)
            : base(aeditorModel, attribute, name, defaultValue)
        {
        }

        public IDomainFieldDefinition ValueFieldDefinition
        {
            get { return m_fdValue; }
            set { m_fdValue = value; }
        }

        protected override void SetAttributeValue(int aid, object avalue)
        {
            base.SetAttributeValue(aid, avalue);
        }
    }
}

/*
 * Shows an element-reference field as the label of the element it refers to, not as the raw id.
 * The stored attribute value is used as a key into a separate label field, and the field always
 * reports itself as read-only.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.EditorModel.Support
{
    public class DomainElementReferenceFieldDefinition : DomainFieldDefinition
    {
        private IField m_LabelField;

        public DomainElementReferenceFieldDefinition(IElementEditorModel editorModel, IField field, string name, IField labelField) : base(editorModel, field, name, 0)
        {
            m_LabelField = labelField;
        }

        public override Syrofen.Support.Support.FieldDataType FieldDataType
        {
            get
            {
                return Syrofen.Support.Support.FieldDataType.ElementIdentifierLabel;
            }
        }

        public override bool ReadOnly
        {
            get
            {
                // This getter always returns true. The setter still passes the value to the base,
                // so base state changes while this property keeps reporting read-only.
                return true;
            }
            set
            {
                base.ReadOnly = value;
            }
        }

        protected override object GetAttributeValue(int aid)
        {
            object attribute = Attribute.GetValue(aid);
            // If the stored value is an int, for example 42, the result is the label field's value
            // for id 42. A null or non-int value gives the localized "noneWithBrackets" text.
            if (attribute != null && attribute is int)
            {
                return m_LabelField.GetValue((int) attribute);
            }
            else
            {
                return Syrofen.Support.Support.TextManager.Current["noneWithBrackets"];
            }
        }
    }
}

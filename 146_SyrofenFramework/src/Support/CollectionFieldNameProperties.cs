using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Names a field of a collection field's rows; the parent is the collection field that holds
    /// them.
    /// </summary>
    public class CollectionFieldNameProperties : FieldNameProperties
    {
        public CollectionFieldNameProperties(FieldNameProperties parentCollectionField, IField field)
            : base(field.Name, field.Label, field.FieldDataType)
        {
            m_parentCollectionField = parentCollectionField;
        }

        public FieldNameProperties ParentCollectionField
        {
            get { return m_parentCollectionField; }
        }

        public override FieldType FieldType
        {
            get { return FieldType.Collection; }
        }

        private FieldNameProperties m_parentCollectionField;
    }
}

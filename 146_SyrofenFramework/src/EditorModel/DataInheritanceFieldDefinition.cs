/*
 * Shows, as a Boolean, whether each attribute of an alternative record is local or inherited, and
 * writing the value switches that attribute between the two states. The constructor hands
 * isLocalField to the base under the name "IsLocal" with default true, keeps the record, and sets
 * the translated label and the read-only flag. Reads pass through GetAttributeValue to the
 * record's IsLocal check. Writes pass through SetAttributeValue to MakeLocal or MakeInherited.
 * SupportsSetValues is turned off when the record's alternative has ParentID 0.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Framework.EditorModel
{
	// ==============================================================================
	/// <summary>
    /// This field definition is used to <see cref="IField">IField</see>s only on <see cref="IModelingElement">IModelingElement</see>s.  It is used by the <see cref="DataInheritanceViewModel">DataInheritanceViewModel</see>.
	/// </summary>
	// ==============================================================================
	public sealed class DataInheritanceFieldDefinition : DomainFieldDefinition
	{
		public DataInheritanceFieldDefinition(IElementEditorModel editorModel, IAlternativeRecord alternativeRecord, bool readOnly, IAlternativeField isLocalField) : 
            base(editorModel, isLocalField, "IsLocal", true)
		{
            // Kept for the life of the definition; every read, every write and the
            // SupportsSetValues check go through this record.
            m_alternativeRecord = alternativeRecord;
            
            Label = TextManager.Current["hfa.DataInheritanceFieldDefinitionLabel"];
            ReadOnly = readOnly;
        }

        public override FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Boolean;
            }
        }

        public override bool SupportsSetValues
        {
            get
            {
                //  The Parent Alternative has no parent, so it shouldn't support
                //  SetValues.  Otherwise data inheritance editors will allow
                //  editing on the parent element's inherited fields.
                bool ret = false;

                if (AlternativeRecord != null 
                    && AlternativeRecord.Alternative != null 
                    && AlternativeRecord.Alternative.ParentID == 0)
                {
                    ret = true;
                }

                if (ret)
                {
                    return false;
                }

                // Any other alternative, and a record or alternative that is null, falls back to
                // the base rule.
                return base.SupportsSetValues;
            }
        }

        protected override object GetAttributeValue(int id)
        {
            return AlternativeRecord.IsLocal(id);
        }

        protected override void SetAttributeValue(int id, object avalue)
        {
            // The value is unboxed as bool, so a null or non-Boolean value throws on the cast;
            // true makes the attribute local and false makes it inherited.
            if ((bool)avalue)
            {
                AlternativeRecord.MakeLocal(id);
            }
            else
            {
                AlternativeRecord.MakeInherited(id);
            }
        }

        private IAlternativeRecord AlternativeRecord
        {
            get
            {
                return m_alternativeRecord;
            }
        }

        internal IField IsLocal
        {
            get
            {
                return Attribute;
            }
        }

        private IAlternativeRecord m_alternativeRecord = null;
	}
}

/*
 * Supports enumerated fields in generic results at three levels. The time-variant enumerated field
 * lists its members, each member builds its sub-fields through a field manager, and the enumerated
 * type member adds and finds the field types defined under one enumeration value. Field types are
 * stored through the numerical engine field type broker, keyed by the result record type ID
 * captured when the type member is made. Each add or lookup returns a new GenericResultFieldType
 * whose parent enumerated type member is this one.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    #region GenericResultTimeVariantEnumeratedField

	internal sealed class GenericResultTimeVariantEnumeratedField : ResultTimeVariantFieldBase, IEnumeratedField
	{
        #region IEnumeratedField Members

        /// <summary>
        /// Builds one member per enumerated type member of the field type, keeping their order; a
        /// field type with no type members gives an empty array. Each member gets this field, the
        /// numerical engine type's Id and the data set's field manager.
        /// </summary>
        public IEnumeratedMember[] GetEnumeratedMembers()
        {
            IEnumeratedTypeMember[] enumeratedTypeMembers = FieldType.GetEnumeratedTypeMembers();
            IEnumeratedMember[] members = new IEnumeratedMember[enumeratedTypeMembers.Length];
            for (int i = 0; i < enumeratedTypeMembers.Length; i++)
            {
                members[i] = new GenericResultEnumeratedMember(enumeratedTypeMembers[i], this, NumericalEngineType.Id, DomainDataSet.FieldManager);
            }
            return members;
        }

        #endregion IEnumeratedField Members


        #region Constructors

        public GenericResultTimeVariantEnumeratedField(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager, 
            INumericalEngineType numericalEngineType, IResultRecordType resultRecordType,  IResultRecordDataBroker resultRecordDataBroker) :
            base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker) { }
		#endregion

	}

    #endregion GenericResultTimeVariantEnumeratedField

    #region GenericResultEnumeratedMember

    /// <summary>
    /// Enumerated member whose sub-fields are result fields made through the field manager passed
    /// in at construction.
    /// </summary>
    public sealed class GenericResultEnumeratedMember : EnumeratedMemberBase
    {
        private IFieldManager fieldManager;

        public GenericResultEnumeratedMember(IEnumeratedTypeMember enumeratedTypeMember, Syrofen.Support.Support.IField parentAttribute, int elementTypeId,
            IFieldManager fieldManager) : base(enumeratedTypeMember, parentAttribute, elementTypeId)
        {
            this.fieldManager = fieldManager;
        }


        protected override Syrofen.Support.Support.IField NewField(string fieldTypeName)
        {
            // Fields are found by name alone: the two further arguments are null and the element
            // type ID is not passed on.
            return FieldManager.ResultField(fieldTypeName, null, null);
        }

        /// <summary>
        /// Gets the field manager for this element.
        /// </summary>
        private IFieldManager FieldManager
        {
            get { return fieldManager; }
        }

    }

    #endregion GenericResultEnumeratedMember

    #region GenericResultEnumeratedTypeMember

    /// <summary>
    /// Enumerated type member for result field types; resultRecordTypeId ties every added or
    /// looked-up field type to one result record type.
    /// </summary>
    internal sealed class GenericResultEnumeratedTypeMember : EnumeratedTypeMemberBase
    {
        private int resultRecordTypeId;

        public override IFieldType AddFieldType(string name, Syrofen.Support.Support.FieldDataType type)
        {
            // A name the broker rejects raises an ArgumentException with the localized
            // invalid-field-type-name text before anything is stored.
            if (!NumericalEngineFieldTypeDataBroker.IsValidName(name))
            {
                throw new ArgumentException(TextManager.Current["ex_InvalidSupportElementFieldTypeName", name]);
            }

            int fieldTypeId;

            // A member of a field inside a collection also passes the collection field type's Id
            // to the broker; otherwise the shorter overload is used.
            if (ParentFieldType.IsCollectionMemberField)
            {
                fieldTypeId = NumericalEngineFieldTypeDataBroker.AddEnumeratedMemberFieldType(name, ResultRecordTypeId, type, Id,
                    ParentFieldType.ParentCollectionFieldType.Id);
            }
            else
            {
                fieldTypeId = NumericalEngineFieldTypeDataBroker.AddEnumeratedMemberFieldType(name, ResultRecordTypeId, type, Id);
            }

            // The broker returns the new field type's ID, which is wrapped in a
            // GenericResultFieldType parented to this member.
            return NewFieldType(fieldTypeId);
        }

        public override IFieldType AddCollectionFieldType(string name, bool serializeAsBinary)
        {
            // Delegates to AddFieldType with the Collection data type, so the name check applies
            // and serializeAsBinary is not passed on.
            return AddFieldType(name, Syrofen.Support.Support.FieldDataType.Collection);
        }
        

        public override IFieldType GetFieldTypeNamed(string name)
        {
            // The ID is looked up by name within the result record type only, without this
            // member's Id, then wrapped like a newly added field type.
            return NewFieldType(NumericalEngineFieldTypeDataBroker.GetId(name,  ResultRecordTypeId));
        }

        internal GenericResultEnumeratedTypeMember(int id, IEnumeratedTypeMemberDataBroker  enumeratedTypeMemberDataBroker, IFieldType attributeType,
            int resultRecordTypeId) : base(id, enumeratedTypeMemberDataBroker, attributeType)
        {
            this.resultRecordTypeId = resultRecordTypeId;
        }


        protected override IFieldType NewFieldType(int id)
        {
            // The cast requires the parent field type to implement IResultFieldType. The new type
            // shares the parent's result record type and parent collection field type.
            return new GenericResultFieldType(id, NumericalEngineFieldTypeDataBroker, ((IResultFieldType)ParentFieldType).ResultRecordType, this, 
                ParentFieldType.ParentCollectionFieldType);
        }


        private INumericalEngineFieldTypeDataBroker NumericalEngineFieldTypeDataBroker
        {
            // Reached through the type data broker's connection on every read rather than stored.
            get { return TypeDataBroker.Connection.NumericalEngineFieldTypeDataBroker; }
        }

        private int ResultRecordTypeId
        {
            get { return resultRecordTypeId; }
        }
    }

    #endregion GenericResultEnumeratedTypeMember

}

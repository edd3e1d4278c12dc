using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    #region GenericResultFieldType

    /// <summary>
    /// Represents a field type in a project data set.  A field type defines characteristics for fields associated with modeling elements displayed in 
    /// property editors, propgrids, and tables.  FieldManager, which is indirectly associated with modeling elements and property editors, will use an
    /// appropriate IFieldType implementation to construct an appropriate implementation of IField.
    /// </summary>
    internal sealed class GenericResultFieldType : ResultFieldTypeBase
    {
        #region Constructors

        /// <summary>
        /// Every argument is passed straight to the base; parentEnumeratedTypeMember and
        /// parentCollectionFieldType place this field type under an enumerated member or inside a
        /// collection.
        /// </summary>
        public GenericResultFieldType(int id, INumericalEngineFieldTypeDataBroker dataBroker, IResultRecordType resultRecordType,
            IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType parentCollectionFieldType) :
            base(id, dataBroker, resultRecordType, parentEnumeratedTypeMember, parentCollectionFieldType) { }

        #endregion

        #region Protected members

        /// <summary>
        /// Creates a new collection IFieldType object.  Derived classes override to provide an appropriately typed NewField return value.
        /// </summary>
        /// <param name="fieldTypeId">The unique objecet id to use to construct the new fieldtype object.</param>
        /// <param name="parentEnumeratedTypeMember">The parent enumerated type member.</param>
        /// <param name="collectionFieldTypeParent">The parent for the newly created collection field type.</param>
        /// <returns>The newly created IFieldType object.</returns>
        protected override IFieldType NewCollectionFieldType(int fieldTypeId, IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType collectionFieldTypeParent)
        {
            // Child collection field types reuse this type's data broker and result record type,
            // so a whole collection tree stays bound to one result record type.
            return new GenericResultFieldType(fieldTypeId, NumericalEngineFieldTypeDataBroker, ResultRecordType, parentEnumeratedTypeMember, collectionFieldTypeParent);
        }


        /// <summary>
        /// Creates enumerated type members of the generic result kind so that field types added
        /// under them are result field types too.
        /// </summary>
        protected override IEnumeratedTypeMember NewEnumeratedTypeMember(int id, IFieldType parentFieldType)
        {
            // The member keeps the result record type id because it registers and looks up its own
            // field types by name within that record type.
            return new GenericResultEnumeratedTypeMember(id, EnumeratedTypeMemberDataBroker, parentFieldType, ResultRecordType.Id);
        }


        #endregion

    }

    #endregion GenericResultFieldType

    #region GenericResultRecordType

    /// <summary>
    /// Result record type whose field types are always GenericResultFieldType instances.
    /// </summary>
    internal sealed class GenericResultRecordType : ResultRecordTypeBase
    {
        #region Constructors

        public GenericResultRecordType(int id, IResultRecordTypeDataBroker dataBroker, IDomainDataSetType domainDataSetType) : 
            base(id, dataBroker, domainDataSetType) {}

        #endregion

        #region Protected members

        /// <summary>
        /// Passes this record type as the owner, so each created field type reports this instance
        /// as its ResultRecordType.
        /// </summary>
        protected override IFieldType NewResultFieldType(int id, IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType parentCollectionFieldType)
        {
            return new GenericResultFieldType(id, NumericalEngineFieldTypeDataBroker, this, parentEnumeratedTypeMember, parentCollectionFieldType);
        }

        #endregion

    }

    #endregion GenericResultRecordType

}

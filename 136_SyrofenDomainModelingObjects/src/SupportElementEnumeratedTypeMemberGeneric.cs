using System;

using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
    #region GenericSupportElementEnumeratedTypeMember

    /// <summary>
    /// Enumerated type member under a support element field type; its field types are stored under
    /// one support element type.
    /// </summary>
    internal sealed class GenericSupportElementEnumeratedTypeMember : EnumeratedTypeMemberBase
    {
        private int supportElementTypeId;

        /// <summary>
        /// A name the broker reports as invalid is rejected before anything is stored.
        /// </summary>
        public override IFieldType AddFieldType(string name, Syrofen.Support.Support.FieldDataType type)
        {
            if (!SupportElementFieldTypeDataBroker.IsValidName(name))
            {
                throw new ArgumentException(TextManager.Current["ex_InvalidSupportElementFieldTypeName", name]);
            }

            // 0 is passed as the collection id when the parent is not inside a collection;
            // non-collection field types are never stored as binary.
            return NewFieldType (SupportElementFieldTypeDataBroker.AddEnumeratedMemberFieldType(name, SupportElementTypeId, type, Id,
                ParentFieldType.IsCollectionMemberField ? ParentFieldType.ParentCollectionFieldType.Id : 0,
                false));
        }

        /// <summary>
        /// Overridden.
        /// </summary>
        public override IFieldType AddCollectionFieldType(string name, bool serializeAsBinary)
        {
            // Unlike AddFieldType, the name is not checked here, and serializeAsBinary is passed
            // on to the broker.
            return NewFieldType(SupportElementFieldTypeDataBroker.AddEnumeratedMemberFieldType(name, SupportElementTypeId, Syrofen.Support.Support.FieldDataType.Collection, Id,
                ParentFieldType.IsCollectionMemberField ? ParentFieldType.ParentCollectionFieldType.Id : 0,
                serializeAsBinary));
        }

        /// <summary>
        /// Overridden.
        /// </summary>
        public override IFieldType GetFieldTypeNamed(string name)
        {
            // The name is looked up only within this support element type.
            return NewFieldType(SupportElementFieldTypeDataBroker.GetId(name, SupportElementTypeId));
        }

        internal GenericSupportElementEnumeratedTypeMember(int id, IEnumeratedTypeMemberDataBroker enumeratedTypeMemberDataBroker, IFieldType attributeType,
            int supportElementTypeId) : base(id, enumeratedTypeMemberDataBroker, attributeType) 
        {
            this.supportElementTypeId = supportElementTypeId;
        }

        /// <summary>
        /// Assumes the parent implements ISupportElementFieldType; any other parent throws
        /// InvalidCastException.
        /// </summary>
        protected override IFieldType NewFieldType(int id)
        {
            return new GenericSupportElementFieldType(id, SupportElementFieldTypeDataBroker, ((ISupportElementFieldType)ParentFieldType).SupportElementType, this, ParentFieldType.ParentCollectionFieldType);
        }

        private ISupportElementFieldTypeDataBroker SupportElementFieldTypeDataBroker
        {
            get { return TypeDataBroker.Connection.SupportElementFieldTypeDataBroker; }
        }

        private int SupportElementTypeId
        {
            get { return supportElementTypeId; }
        }
    }

    #endregion GenericSupportElementEnumeratedTypeMember

    #region GenericSupportElementFieldType

    /// <summary>
    /// Represents a field type in a project data set.  A field type defines characteristics for fields associated with modeling elements displayed in 
    /// property editors, propgrids, and tables.  FieldManager, which is indirectly associated with modeling elements and property editors, will use an
    /// appropriate IFieldType implementation to construct an appropriate implementation of IField.
    /// </summary>
    internal sealed class GenericSupportElementFieldType : SupportElementFieldTypeBase
    {
        #region Constructors

        public GenericSupportElementFieldType(int id, ISupportElementFieldTypeDataBroker dataBroker, ISupportElementType supportElementType,
            IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType parentCollectionFieldType) :
            base(id, dataBroker, supportElementType, parentEnumeratedTypeMember, parentCollectionFieldType) { }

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
            return new GenericSupportElementFieldType(fieldTypeId, SupportElementFieldTypeDataBroker, this.SupportElementType, parentEnumeratedTypeMember, collectionFieldTypeParent);
        } 


        #endregion

    }


    #endregion GenericSupportElementFieldType

}

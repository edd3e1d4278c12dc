/*
 * Concrete classes for a domain data set and its type. GenericDomainDataSetType is the factory the
 * base type calls to create each kind of child object, handing each the matching broker and, where
 * the constructor takes one, itself as owner. GenericDomainDataSetFieldType describes fields
 * stored at the data set level; it can rename itself and create enumerated type members, but its
 * methods for creating nested or collection field types throw NotSupportedException, as do all
 * four template methods of those enumerated type members. GenericDomainDataSetEnumeratedMember
 * resolves its fields through the field manager's data set fields.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    internal sealed class GenericDomainDataSet : DomainDataSetBase
	{
		#region Constructors

		public GenericDomainDataSet(int id, IDomainDataSetDataBroker dataBroker, IDomainDataSetManager domainDataSetManager)
            : base(id, dataBroker, domainDataSetManager)
		{ }

		#endregion
	}

    internal sealed class GenericDomainDataSetEnumeratedMember : EnumeratedMemberBase
    {
        private IFieldManager fieldManager;

        #region Constructors

        public GenericDomainDataSetEnumeratedMember(IEnumeratedTypeMember enumeratedTypeMember, IField parentAttribute,
            IFieldManager fieldManager)
            : base(enumeratedTypeMember, parentAttribute, 0)
        {
            this.fieldManager = fieldManager;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Field names resolve to data set level fields through the field manager, not to element
        /// fields.
        /// </summary>
        protected override IField NewField(string fieldTypeName)
        {
            return FieldManager.DomainDataSetField(fieldTypeName);
        }
        
        #endregion

        #region Properties
        
        private IFieldManager FieldManager
        {
            get { return fieldManager; }
        }

        #endregion
    }

    internal sealed class GenericDomainDataSetEnumeratedTypeMember : EnumeratedTypeMemberBase
    {
        #region Construction and initialization

        public GenericDomainDataSetEnumeratedTypeMember(int id, IEnumeratedTypeMemberDataBroker enumeratedTypeMemberDataBroker, IFieldType attributeType)
            : base(id, enumeratedTypeMemberDataBroker, attributeType)
        {
        }

        #endregion Construction and Initialization

        #region Template Methods

        /// <summary>
        /// These four members always throw NotSupportedException, so an enumerated member of a data
        /// set field cannot create, add or look up field types.
        /// </summary>
        protected override IFieldType NewFieldType(int id) { throw new System.NotSupportedException(); }

        public override IFieldType AddFieldType(string name, FieldDataType type) { throw new System.NotSupportedException(); }

        public override IFieldType AddCollectionFieldType(string name, bool serializeAsBinary) { throw new System.NotSupportedException(); }

        public override IFieldType GetFieldTypeNamed(string name) { throw new System.NotSupportedException(); }

        #endregion Template Methods
    }

    internal sealed class GenericDomainDataSetFieldType : FieldTypeUpdatableBase
    {
        IDomainDataSetType domainDataSetType;

        #region Constructors
        public GenericDomainDataSetFieldType(int id, IDomainDataSetFieldTypeDataBroker dataBroker, IDomainDataSetType domainDataSetType)
            : base(id, dataBroker, null, null)
        {
            this.domainDataSetType = domainDataSetType;
        }
        #endregion
        #region IFieldType Members

        public override void SetName(string newName)
        {
            // The rename goes straight to the broker under this type's Id.
            FieldTypeDataBroker.SetName(Id, newName);
        }
        #endregion

        protected override IDomainDataSetType DomainDataSetType
        {
            get { return this.domainDataSetType; }
        }

        protected override Syrofen.Domain.DataObjects.IEnumeratedTypeMemberDataBroker EnumeratedTypeMemberDataBroker
        {
            // No enumerated type member broker is supplied here; NewEnumeratedTypeMember takes its
            // broker from the connection instead.
            get { return null; }
        }

        protected override IFieldType NewFieldType(int fieldTypeId)
        {
            throw new System.NotSupportedException();
        }

        protected override IFieldType NewCollectionFieldType(int fieldTypeId, IEnumeratedTypeMember parentEnumeratedTypeMember, IFieldType collectionFieldTypeParent)
        {
            throw new System.NotSupportedException();
        }

        protected override IEnumeratedTypeMember NewEnumeratedTypeMember(int id, IFieldType parentFieldType)
        {
            // Uses the connection's support element enumerated type member broker, with the parent
            // field type as owner.
            return new GenericDomainDataSetEnumeratedTypeMember(id, TypeDataBroker.Connection.SupportElementEnumeratedTypeMemberDataBroker, parentFieldType);
        }

        protected override int NewFieldTypeForCollection(string name, Support.Support.FieldDataType type, int id)
        {
            throw new System.NotSupportedException();
        }
    }

    internal sealed class GenericDomainDataSetType : DomainDataSetTypeBase
	{
		#region Constructors

		public GenericDomainDataSetType(int id, IDataSource dataSource, IDomainDataSetTypeDataBroker dataBroker) : base(id, dataSource, dataBroker)
		{ }

		#endregion

		#region Template Methods

		/// <summary>
		/// Each factory pairs a new object with the broker for its kind and passes this type as
		/// owner.
		/// </summary>
		protected override IAlternativeType NewAlternativeType(int id)
		{
			return new GenericAlternativeType(id, AlternativeTypeDataBroker, this);
		}
		protected override IDomainElementType NewDomainElementType(int id)
		{
			return new GenericDomainElementType(id, DomainElementTypeDataBroker, this);
		}
		protected override ISupportElementType NewSupportElementType(int id)
		{
			return new GenericSupportElementType(id, SupportElementTypeDataBroker, this);
		}

        protected override INumericalEngineType NewNumericalEngineType(int id)
        {
            return new GenericNumericalEngineType(id, NumericalEngineTypeDataBroker, this);
        }

        protected override IResultRecordType NewResultRecordType(int id)
		{
			return new GenericResultRecordType(id, ResultRecordTypeDataBroker, this);
		}
		protected override IStoredQuery NewStoredQuery(int id)
		{
			// Stored queries take only the id and the connection's stored query broker, with no
			// owner.
			return new GenericStoredQuery(id, DataConnection.StoredQueryDataBroker);
		}
		protected override IFieldType NewDomainDataSetFieldType(int id)
        {
            return new GenericDomainDataSetFieldType(id, DataConnection.DomainDataSetFieldTypeDataBroker, this);
        }
		protected override IStandardModelingElementType NewModelingElementType(ModelingElementType type)
		{
            // The broker is chosen by the modeling element type, and the same type is passed on to
            // the new object.
            return new GenericStandardModelingElementType(DataConnection.ModelingElementFieldTypeDataBroker(type), this, type);
		}

		#endregion
	}
}

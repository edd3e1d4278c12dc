namespace Syrofen.Domain.ModelingObjects
{
    using Syrofen.Domain.DataObjects;
    using Syrofen.Support.Support;

	/// <summary>
	/// Base concrete implementation of ISystemRecordFieldType. 
	/// </summary>
    public abstract class SystemRecordFieldTypeBase : FieldTypeBase, ISystemRecordFieldType
    {
		IAlternativeType alternativeType;
		
	    /// <summary>
	    /// The alternative type to which this is a system record field type.
	    /// </summary>
        public IAlternativeType AlternativeType
        {
            get { return alternativeType; }
        }
		
		/// <summary>
		/// Constructor just calls the base constructor and saves off this type's AlternativeType.
		/// </summary>
		/// <param name="id">The id of this FieldType.</param>
		/// <param name="dataBroker">The data broker to use to do operations on this type.</param>
		/// <param name="alternativeType">The AlternativeType to which this is a system record field type.</param>
		/// <param name="parentEnumeratedTypeMember">The EnumeratedTypeMember that logically owns this FieldType, if any.</param>
		/// <param name="parentCollectionFieldType">The field type that logically owns this FieldType as a nested collection member.  Null if this is a stand-alone FieldType.</param>
		public SystemRecordFieldTypeBase(int id,
			                              ISystemRecordFieldTypeDataBroker dataBroker,
                                          IAlternativeType alternativeType,
                                          IEnumeratedTypeMember parentEnumeratedTypeMember,
                                          IFieldType parentCollectionFieldType)
		: base(id, dataBroker, parentEnumeratedTypeMember, parentCollectionFieldType)
		{
            this.alternativeType = alternativeType;
		}
		

        /// <summary>
        /// Taken from the alternative type, so the alternative type must be set before anything
        /// reads this property.
        /// </summary>
        protected override IDomainDataSetType DomainDataSetType
        {
            get { return AlternativeType.DomainDataSetType; }
        }

		/// <summary>
		/// System record field types take their enumerated members from the connection's
		/// system-record broker, not from the general broker.
		/// </summary>
		protected override IEnumeratedTypeMemberDataBroker EnumeratedTypeMemberDataBroker
		{
			get { return TypeDataBroker.Connection.SystemRecordEnumeratedTypeMemberDataBroker; }
		}

        protected ISystemRecordFieldTypeDataBroker SystemRecordFieldTypeDataBroker
        {
            // The cast holds only because the constructor accepts an
            // ISystemRecordFieldTypeDataBroker and hands it to the base class as TypeDataBroker.
            get { return (ISystemRecordFieldTypeDataBroker)TypeDataBroker; }
        }

        protected override IFieldType NewFieldType(int fieldTypeId)
        {
            // Related field types are resolved through the owning alternative type, so they come
            // from that same alternative type.
            return AlternativeType.SystemRecordFieldType(fieldTypeId);
        }
	}
}

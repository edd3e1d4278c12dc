namespace Syrofen.Domain.ModelingObjects
{
    using System;
    using Syrofen.Domain.DataObjects;
    using Syrofen.Support.Support;

    /// <summary>
    /// Base class for a system record field.
    /// </summary>
    /// <remarks>This class uses a system record data broker to perform operations on the value of this fields.</remarks>
    public abstract class SystemRecordFieldBase : EditFieldBase, ISystemRecordField
    {
        private IAlternativeType alternativeType;
        private ISystemAlternativeRecordDataBroker systemAlternativeRecordDataBroker;

        public override object GetValue(int alternativeID)
        {
            return SystemAlternativeRecordDataBroker.GetValue(alternativeID, Id);
        }

        public override System.Collections.IDictionary GetValues()
        {
            // Per-alternative values cannot be fetched in bulk here, so this always throws.
            throw new NotSupportedException();
        }

        public override void SetValue(int alternativeID, object value)
        {
            SystemAlternativeRecordDataBroker.SetValue(alternativeID, Id, value);
        }

        public override void SetValues(SetValuesOperation operation, object value)
        {
            // Bulk assignment is not supported and always throws, so values can only be set one
            // alternative at a time through SetValue.
            throw new NotSupportedException();
        }
		
		/// <summary>
		/// The Alternative Type for which this is a System record field.
		/// </summary>
		public IAlternativeType AlternativeType
		{
			get { return alternativeType; }
		}

        /// <summary>
        /// Returns a fresh lookup through the field manager, found by this field's name and its
        /// alternative type's name, rather than copying this instance.
        /// </summary>
        public override object Clone()
        {
            return DomainDataSet.FieldManager.SystemRecordField(Name, AlternativeType.Name);
        }

        public SystemRecordFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType,
                                 IAlternativeType alternativeType,
                                 ISystemAlternativeRecordDataBroker systemAlternativeRecordDataBroker) :
            base(domainDataSet, fieldType) {
            this.alternativeType = alternativeType;
            this.systemAlternativeRecordDataBroker = systemAlternativeRecordDataBroker;
        }

		protected ISystemAlternativeRecordDataBroker SystemAlternativeRecordDataBroker
        {
			get { return systemAlternativeRecordDataBroker; }
        }
    }
}

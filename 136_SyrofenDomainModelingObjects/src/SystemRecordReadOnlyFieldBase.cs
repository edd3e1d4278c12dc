/*
 * Exposes a system record field for reading only. GetValue asks the alternative record broker for
 * the value of this field's Id in the given alternative, and no setter is overridden here.
 */
namespace Syrofen.Domain.ModelingObjects
{
    using System;
    using Syrofen.Domain.DataObjects;
    using Syrofen.Support.Support;

    /// <summary>
    /// Provides a read-only wrapper around <see cref="ISystemAlternativeRecordDataBroker"/>
    /// </summary>
    public class SystemRecordReadOnlyFieldBase : FieldBase, ISystemRecordField
    {
        private IAlternativeType alternativeType;
        private ISystemAlternativeRecordDataBroker systemAlternativeRecordDataBroker;

        public override object GetValue(int alternativeID) {
            return SystemAlternativeRecordDataBroker.GetValue(alternativeID, Id);
        }

        /// <summary>
        /// Bulk reads are not supported: callers must call GetValue for each alternative ID.
        /// </summary>
        public override System.Collections.IDictionary GetValues() {
            throw new NotSupportedException();
        }
		
		public IAlternativeType AlternativeType
		{
			get { return alternativeType; }
		}
        /// <summary>
        /// Does not copy this object's state. It looks up a field through the field manager by this
        /// field's name and its alternative type's name.
        /// </summary>
        public override object Clone()
        {
            return DomainDataSet.FieldManager.SystemRecordField(Name, AlternativeType.Name);
        }

        public SystemRecordReadOnlyFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType,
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

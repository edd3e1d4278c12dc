/*
 * Exposes a true/false field that tells, for each element, whether its record in the active
 * alternative is local or inherited, and it sets that state through the alternative record broker.
 * Every read and write uses ActiveAlternativeID, which holds the default 0 until a caller sets it.
 * A bulk set selects only the elements whose current flag differs from the requested value and
 * switches each of them. The remaining members derive the alternative type, owning domain element
 * type, alternative record and table name from the active alternative.
 */
using System.Collections;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Domain.ModelingObjects
{
	internal sealed class GenericIsLocalAlternativeRecordField
		: SelectableFieldBase, IAlternativeField
	{
		#region IAlternativeField Members

		public int ActiveAlternativeID
		{
			// The active alternative is chosen by the caller; this field never sets it on its own.
			get { return activeAlternativeID; }
			set { activeAlternativeID = value; }
		}

        #region Field Cloning

        /// <summary>
        /// Creates a copy of this field; short-hand for Field.Clone()
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The copy gets the same data set, element type, field type and broker, but its
            // ActiveAlternativeID starts at 0 and must be set again.
            return new GenericIsLocalAlternativeRecordField(
                DomainDataSet, DomainElementType, 
                (IDomainElementFieldType)FieldType, this.AlternativeRecordDataBroker);
        }

        #endregion
			
        #endregion

		#region IField Members

		public override object GetValue(int elementID)
		{
			// The broker answers for one element in the active alternative.
			return AlternativeRecordDataBroker.IsRecordLocal(elementID, ActiveAlternativeID);
		}

		public override IDictionary GetValues()
		{
			return AlternativeRecordDataBroker.AreRecordsLocal(ActiveAlternativeID);
		}

		public override void SetValue(int elementID, object value)
		{
			// The value must be a boxed bool, or the unboxing throws.
			bool isLocal = (bool)value;

			if (isLocal)
			{
				AlternativeRecordDataBroker.MakeRecordLocal(elementID, ActiveAlternativeID);
			}
			else
			{
				AlternativeRecordDataBroker.MakeRecordInherited(elementID, ActiveAlternativeID);
			}
		}

		public override string Label
		{
			// The getter always returns the field type's label translated through TextManager.
			get { return TextManager.Current[FieldType.Label]; }
			set { base.Label = value; }
		}

		protected override void SetValuesImpl(SetValuesOperation operation, object value,
		   FilterContextCollection filterContextCollection)
		{
			// This adds the filter "this field is not equal to the negated value" to the caller's
			// collection, so only elements not yet in the requested state are selected. For
			// example, a request for true selects only inherited records, and records that are
			// already local are left alone.
			filterContextCollection.Add(this, ComparisonOperator.NotEqualTo, !(bool)value);

			 // Elements are selected by the domain element type's name, and the id collection is
			 // disposed after the loop.
			 using(IHmIDDelayedCollection ids = DomainDataSet
				 .DomainElementManager(DomainElementType.Name).SelectElementIDs(
				 new SortContextCollection(), filterContextCollection))
			 {			
				 if ((bool)value)
				 {
					 for (int i = 0; i < ids.Count; i++)
					 {
						 AlternativeRecordDataBroker.MakeRecordLocal(ids[i], ActiveAlternativeID);
					 }
				 }
				 else
				 {
					 for (int i = 0; i < ids.Count; i++)
					 {
						 AlternativeRecordDataBroker.MakeRecordInherited(ids[i], ActiveAlternativeID);
					 }
				 }
			 }
		}

		#endregion

		#region Construction

		public GenericIsLocalAlternativeRecordField(IDomainDataSet domainDataSet,
			IDomainElementType domainElementType, IDomainElementFieldType fieldType,
			IAlternativeRecordDataBroker dataBroker)
			: base(domainDataSet, fieldType)
		{
			this.alternativeRecordDataBroker = dataBroker;
			this.domainElementType = domainElementType;
		}

		#endregion Lifetime Operations

		#region Properties

		private IAlternativeRecordDataBroker AlternativeRecordDataBroker
		{
			get { return alternativeRecordDataBroker; }
		}

		#endregion Properties

		#region Members

		private int activeAlternativeID;
		private IAlternativeRecordDataBroker alternativeRecordDataBroker;
		private IDomainElementType domainElementType;

		#endregion Members

		#region IModelingElementHomogeneousCollection Members

		public IAlternativeRecord AlternativeRecord()
		{
			// The active alternative is looked up in the manager for this field's alternative
			// type, and its record for this domain element type is returned.
			IAlternative alternative = (IAlternative)DomainDataSet.AlternativeManager(
				AlternativeType.Id).Element(ActiveAlternativeID);

			return alternative.AlternativeRecord(DomainElementType.Id);
		}

		#endregion

		#region IAlternativeRecord Members

		public IAlternativeType AlternativeType
		{
			get
			{
				// The alternative type is derived from the active alternative id on each access.
				return DomainDataSet.DomainDataSetType().AlternativeType(
					DomainDataSet.AlternativeTypeID(ActiveAlternativeID));
			}
		}

		public IDomainElementType OwnerDomainElementType
		{
			get
			{
				// The owner is the base parent of the broker's domain element type that supports
				// this field's alternative type.
				return DomainDataSet.DomainDataSetType().DomainElementType(
					AlternativeRecordDataBroker.Connection.DomainElementTypeDataBroker
					.GetBaseParentIDSupportingAlternativeTypeID(
					AlternativeRecordDataBroker.DomainElementTypeID, AlternativeType.Id));
			}
		}

		#endregion

		#region IDomainElementFieldType Members

		public IDomainElementType DomainElementType
		{
			get { return domainElementType; }
		}

		#endregion

		#region IDomainElementFieldType Members

		public string TableName
		{
			// The table name comes from the field type for this domain element type's id.
			get { return ((IDomainElementFieldType)FieldType).TableName(DomainElementType.Id); }
		}

		#endregion
	}
}

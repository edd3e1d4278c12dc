/*
 * Ties an inflow list collection field to one alternative, chosen by the ID stored in the
 * ActiveAlternativeID property. Record lookups, hydrograph fields and hydrograph count fields all
 * resolve through that ID, so it must be set before any of them is called. Each child field it
 * builds gets the same ID.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class InflowLisAlternativetCollectionField : InflowListCollectionField, IAlternativeField 
	{
		#region Fields

		/// <summary>
		/// Holds the alternative ID behind ActiveAlternativeID; it stays 0 until assigned.
		/// </summary>
		private int m_intAlternativeID;

		#endregion

		#region Overridden Constructors

		public InflowLisAlternativetCollectionField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker) : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker) { }

		#endregion
		#region Overrides

		/// <summary>
		/// Finds the active alternative in the manager for AlternativeType.Id, then returns that
		/// alternative's record for this element type.
		/// </summary>
		public override IAlternativeRecord AlternativeRecord()
		{
			IAlternative altObject = (IAlternative)(DomainDataSet.AlternativeManager(AlternativeType.Id).Element(ActiveAlternativeID));			
			return altObject.AlternativeRecord(DomainElementType.Id); 
		}
		#endregion

		
		#region Overridden Methods

		public override IInflowHydrographListCollectionField GetHydrographFieldFor(int elementID, int index)
		{
			// The field definition is looked up for the active alternative, so its FieldType can
			// differ between alternatives.
			IDomainField domainField = DomainDataSet.FieldManager.AlternativeField("InflowHydrographList", "DryLoad", DomainElementType.Name, ActiveAlternativeID);
			IAlternativeField field = new InflowHydrographCollectionAlternativeField(DomainDataSet, domainField.FieldType, DomainElementType, this.AlternativeRecordDataBroker, elementID, index);
			// Copies the ID so the child field reads the same alternative as this one.
			field.ActiveAlternativeID = ActiveAlternativeID;			
			return (IInflowHydrographListCollectionField)field;
		}

		public override IField GetHydrographCountFieldFor(int elementID, int index)
		{
			IDomainField domainField = DomainDataSet.FieldManager.AlternativeField("InflowHydrographListCount", "DryLoad", DomainElementType.Name, ActiveAlternativeID);
			// Every call builds a fresh hydrograph field for the count field to wrap.
			IAlternativeField field = new InflowHydrographListCountAlternativeField(DomainDataSet, domainField.FieldType, DomainElementType, this.AlternativeRecordDataBroker, elementID, GetHydrographFieldFor(elementID, index));
			field.ActiveAlternativeID = ActiveAlternativeID;
			return field;
		}		

		#endregion
	
		#region IAlternativeField Members

		public int ActiveAlternativeID
		{
			get
			{
				return m_intAlternativeID;
			}
			set
			{
				m_intAlternativeID = value;
			}
		}

		#endregion
	}
}

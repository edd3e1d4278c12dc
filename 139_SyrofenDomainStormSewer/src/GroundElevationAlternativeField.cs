/*
 * Ground elevation field pinned to one chosen alternative. Setting ActiveAlternativeID stores the
 * id and pushes it into the two helper fields the base class uses. The overridden lookups fetch
 * those helpers as alternative fields for the same id, so reads and rim-elevation writes all go to
 * that one alternative.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// Ground elevation field bound to a specific alternative
	/// </summary>
	public class GroundElevationAlternativeField : GroundElevationDomainElementField, IAlternativeField
	{
		private int m_intActiveAlternativeID;

		public GroundElevationAlternativeField(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
			:
			base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
		}

		public override IAlternativeRecord AlternativeRecord()
		{
			// Finds the alternative with ActiveAlternativeID in this field's alternative type,
			// then returns its record for this element type; until the id is set it is 0.
			IAlternative alt = (IAlternative)this.DomainDataSet.AlternativeManager(AlternativeType.Id).Element(ActiveAlternativeID);
			return alt.AlternativeRecord(DomainElementType.Id);
		}

		public int ActiveAlternativeID
		{
			get { return m_intActiveAlternativeID; }
			set 
			{	
				// The id is stored before the helper properties are read, so a helper created
				// lazily here already sees the new id in its lookup.
				m_intActiveAlternativeID = value;

				((IAlternativeField) SetRimToGroundElevationField).ActiveAlternativeID = value;
				((IAlternativeField) RimElevationField).ActiveAlternativeID = value;
			}
		}

		protected override IField GetSetRimToGroundField()
		{
			try
			{
				((StormSewerFieldManager)this.DomainDataSet.FieldManager).UseStandardField = true;
				// Unlike the base lookup, this asks for the alternative-bound field, which is what
				// lets the setter above cast it to IAlternativeField.
				return this.DomainDataSet.FieldManager.AlternativeField(
					"Physical_SetRimToGroundElevation", this.AlternativeType.Id, DomainElementType.Id, ActiveAlternativeID);
			}
			finally
			{
				((StormSewerFieldManager)this.DomainDataSet.FieldManager).UseStandardField = false;
			}
		}

		protected override IField GetRimElevationField()
		{
			try
			{
				((StormSewerFieldManager)this.DomainDataSet.FieldManager).UseStandardField = true;
				return this.DomainDataSet.FieldManager.AlternativeField(
					"Physical_RimElevation", this.AlternativeType.Id, DomainElementType.Id, ActiveAlternativeID);
			}
			finally
			{
				((StormSewerFieldManager)this.DomainDataSet.FieldManager).UseStandardField = false;
			}
		}
	}
}

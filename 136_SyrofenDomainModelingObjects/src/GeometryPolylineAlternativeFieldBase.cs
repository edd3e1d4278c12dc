/*
 * Makes a polyline geometry field work against a selectable alternative. ActiveAlternativeID is
 * stored here and defaults to 0. AlternativeID() returns it, so it picks the alternative used by
 * inherited point reads, writes and scaled-length updates.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain;
using Syrofen.Support.Library;

namespace Syrofen.Domain.ModelingObjects
{
	#region GeometryPolylineAlternativeFieldBase
	public abstract class GeometryPolylineAlternativeFieldBase : GeometryPolylineFieldBase
		, IAlternativeField
	{
		private int alternativeID;

		#region IAlternativeField Members

		public int ActiveAlternativeID
		{
			get { return alternativeID; }
			set { alternativeID = value; }
		}

		#endregion

		public override IAlternativeRecord AlternativeRecord()
		{
			// Looks up the active alternative in the manager for this field's alternative type,
			// then takes that alternative's record for this element type.
			IAlternative alternative = (IAlternative)DomainDataSet.AlternativeManager(AlternativeType.Id).Element(ActiveAlternativeID);
			return alternative.AlternativeRecord(DomainElementType.Id);
		}

		public GeometryPolylineAlternativeFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
			: base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
		}

		protected override int AlternativeID()
		{
			return ActiveAlternativeID;
		}
	}
	#endregion
}

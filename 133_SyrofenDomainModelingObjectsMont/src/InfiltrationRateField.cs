/*
 * Holds infiltration rates whose per-depth units depend on each element's exponent. Before every
 * read or write it looks up the exponent field for the element's type, reads that element's
 * exponent and stores it on both the metric and US per-depth unit objects. Conversions for that
 * element's value then use its own exponent rather than one left over from an earlier element.
 */
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Montana
{
    /// <summary>
    /// This is for the InfiltrationHeadDepthType field
    /// </summary>
	public class InfiltrationRateField : DomainElementUnitizedFieldBase
	{
		private const int PhysicalAlternativeType = 13;

		private InfiltrationPerUnitDepthUnit _metricUnit;
		private InfiltrationPerUnitDepthUnit _usUnit;
		private IUnitizedField _KExpField;

        public InfiltrationRateField( Syrofen.Domain.IDomainDataSet domainDataSet, Syrofen.Domain.IFieldType fieldType, Syrofen.Domain.IDomainElementType domainElementType, Syrofen.Domain.DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker) : base( domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
			// The unit objects are fetched once here; only their exponent changes per call.
			_metricUnit = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.CentimeterPerHourPerMeterToKexp) as InfiltrationPerUnitDepthUnit;
			_usUnit = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.InchesPerHourPerFeetToKexp) as InfiltrationPerUnitDepthUnit;
		}

		public override object GetValue(int elementID)
		{
			// The exponent is refreshed on every read, since the previous call may have been for
			// another element.
			InitializeUnitsForId(elementID);

			return base.GetValue(elementID);
		}

		public override void SetValue(int elementID, object value)
		{
			InitializeUnitsForId(elementID);
			base.SetValue(elementID, value);
		}

		private void InitializeUnitsForId(int id)
		{
			InitializeField(id);
			// Both units take the same exponent, so converting between them stays consistent for
			// this element.
			double kExp = _KExpField.GetDoubleValue(id);
			_metricUnit.KExp = kExp;
			_usUnit.KExp = kExp;
		}

		private void InitializeField(int id)
		{
			int typeID = base.DomainDataSet.DomainElementTypeID(id);
			// Looked up on each call because elements of different types may use different
			// exponent fields.
			_KExpField = (IUnitizedField)base.DomainDataSet.FieldManager.DomainElementField("InfiltrationHeadDepthType_Exponent", PhysicalAlternativeType, typeID);
		}
	}
}

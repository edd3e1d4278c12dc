/*
 * Holds an infiltration exponent per element. When the support object reports a non-US display
 * unit, changing an element's exponent keeps that element's infiltration rate: the rate is read
 * before the write and written back after it.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Montana
{
	/// <summary>
	/// Used for columns with an infiltration rate units per inf depth unit
	/// </summary>
	public class InfiltrationKexpField : DomainElementUnitizedFieldBase
	{
		private const int PhysicalAlternativeType = 13;

        private InfiltrationFieldsSupportObject _InfiltrationSupportObject;
		private IEditField _InfiltrationRateField;

		public InfiltrationKexpField( NumericFormatter infiltrationPerDepth,IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, DataObjects.IAlternativeRecordDataBroker alternativeRecordDataBroker) : base( domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
            _InfiltrationSupportObject = new InfiltrationFieldsSupportObject(infiltrationPerDepth);
 		}

		public override void SetValue(int elementID, object value)
		{
			// Only the non-US path needs the rate kept; otherwise the exponent is written
			// directly.
			if (_InfiltrationSupportObject.IsConversionNecessary())
			{
				double rate_Metric = (double)GetValue(elementID);
				// The rate field must be looked up for this element's type before it is read.
				InitializeField(elementID);
				double rate_US = (double)_InfiltrationRateField.GetValue(elementID);
				// The old rate has to be read before this write and restored after it, so these
				// steps cannot be reordered.
				base.SetValue(elementID, value);
				_InfiltrationRateField.SetValue(elementID, rate_US);
			}
			else
			{
				base.SetValue(elementID, value);
			}
		}

		/// <summary>
		/// Looks up the rate field for the element's type under alternative type 13 and sets its
		/// working unit to the centimeter-per-hour-per-meter unit, so the saved and restored rate
		/// both use that unit.
		/// </summary>
		private void InitializeField(int elementID)
		{
			int typeID = base.DomainDataSet.DomainElementTypeID(elementID);
			_InfiltrationRateField = (IEditField)base.DomainDataSet.FieldManager.DomainElementField("InfiltrationHeadDepthType_InfiltrationRate", PhysicalAlternativeType, typeID);
			((IUnitizedField)_InfiltrationRateField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CentimeterPerHourPerMeterToKexp;
		}
	}
}

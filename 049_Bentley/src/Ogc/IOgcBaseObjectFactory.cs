/*
 * Declares one creation method for each base OGC interface, so callers get new objects through the
 * factory without naming an implementing class.
 */
namespace Bentley.Ogc
{
	/// <summary>
	/// Creates the base OGC objects.
	/// </summary>
	public interface IOgcBaseObjectFactory
	{
		IOgcIdentifier CreateIdentifier();
		IOgcDescribedObject CreateDescribedObject();
		IOgcObjectCollection CreateObjectCollection();
		IOgcProperty CreateProperty();
		IOgcQuantityType CreateQuantityType();
		IOgcQuantity CreateQuantity();
		IOgcPropertyType CreatePropertyType();
		/// <summary>
		/// Each limitation method returns a subtype of IOgcValueLimitation, so its result can be
		/// passed to IOgcPropertyType.SetValueLimitation.
		/// </summary>
		IOgcDoubleValueLimitation CreateDoubleValueLimitation();
		IOgcScaleValueLimitation CreateScaleValueLimitation();
		IOgcIntegerValueLimitation CreateIntegerValueLimitation();
		IOgcIntegerValueLimitation CreateIntegerValueLimitation(int minimumValue, int maximumValue);
		IOgcBoolValueLimitation CreateBoolValueLimitation();
		IOgcStringValueLimitation CreateStringValueLimitation();
		IOgcEnumeration CreateEnumeration();
		IOgcUnit CreateUnit();
		IOgcOperation CreateOperation();
		IOgcOperationCollection CreateOperationCollection();
	}
}

namespace Bentley.Ogc
{
	/// <summary>
	/// The type of a property: the kind of its value and the limitation on valid values.
	/// </summary>
	public interface IOgcPropertyType : IOgcDescribedObject
	{
		PropertyValueType ValueType { get; set; }
		PropertyValueType GetValueType();
		bool SetValueType(PropertyValueType valueType);

		IOgcValueLimitation ValueLimitation { get; set; }
		IOgcValueLimitation GetValueLimitation();
		bool SetValueLimitation(IOgcValueLimitation valueLimitation);

		public enum PropertyValueType
		{
			VT_DOUBLE,
			PVT_BoundedDouble,
			VT_Integer,
			String
		}
	}

	/// <summary>
	/// A property type whose values are measured in units of one kind.
	/// </summary>
	public interface IOgcQuantityType : IOgcPropertyType
	{
		IOgcUnit.OgcUnitType UnitType { get; set; }
		IOgcUnit.OgcUnitType GetUnitType();
		bool SetUnitType(IOgcUnit.OgcUnitType unitType);
	}

	/// <summary>
	/// A named value given as text, typed by a property type.
	/// </summary>
	public interface IOgcProperty
	{
		string Name { get; set; }
		string GetName();
		bool SetName(string name);

		IOgcPropertyType PropertyType { get; set; }
		IOgcPropertyType GetPropertyType();
		bool SetPropertyType(IOgcPropertyType propertyType);

		string StringValue { get; set; }
		string GetStringValue();
		bool SetStringValue(string stringValue);

		object Clone();
	}

	/// <summary>
	/// A property whose value is a number in a unit, typed by a quantity type.
	/// </summary>
	public interface IOgcQuantity : IOgcProperty
	{
		IOgcQuantityType QuantityType { get; set; }
		IOgcQuantityType GetQuantityType();
		bool SetQuantityType(IOgcQuantityType quantityType);

		double Value { get; set; }
		double GetValue();
		bool SetValue(double value);

		IOgcUnit Unit { get; set; }
		IOgcUnit GetUnit();
		bool SetUnit(IOgcUnit unit);
	}
}

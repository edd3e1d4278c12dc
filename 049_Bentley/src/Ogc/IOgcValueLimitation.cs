/*
 * Declares the limitations a property type can carry: a base that checks a value given as text and
 * clones itself, and kinds for doubles, scales, integers, text, booleans and lists of allowed
 * values.
 */
namespace Bentley.Ogc
{
	/// <summary>
	/// A constraint on the values of a property.
	/// </summary>
	public interface IOgcValueLimitation
	{
		bool ValidateStringValue(string stringValue);
		object Clone();
	}

	public interface IOgcDoubleValueLimitation : IOgcValueLimitation
	{
		bool ValidateValue(double value);
		double MinimumValue { get; set; }
		double MaximumValue { get; set; }
		bool DefinesMinimumValue();
		bool MinimumValueDefined { get; }
		string MinimumStringValue { get; }
		bool DefinesMaximumValue();
		bool MaximumValueDefined { get; }
		string MaximumStringValue { get; }
	}

	/// <summary>
	/// A scale limitation extends the double limitation, so it also has a minimum, a maximum and
	/// ValidateValue(double).
	/// </summary>
	public interface IOgcScaleValueLimitation : IOgcDoubleValueLimitation
	{
		double ScaleTolerance { get; set; }
		double GetScaleTolerance();
		bool SetScaleTolerance(double scaleTolerance);
	}

	/// <summary>
	/// The integer limitation derives from the base and not from the double one, so a double
	/// limitation cannot stand in for it.
	/// </summary>
	public interface IOgcIntegerValueLimitation : IOgcValueLimitation
	{
		bool ValidateValue(int value);
		int MinimumValue { get; set; }
		int MaximumValue { get; set; }
		bool DefinesMinimumValue();
		bool MinimumValueDefined { get; }
		string MinimumStringValue { get; }
		bool DefinesMaximumValue();
		bool MaximumValueDefined { get; }
		string MaximumStringValue { get; }
	}

	public interface IOgcStringValueLimitation : IOgcValueLimitation
	{
		bool DefinesMaximumLength();
		bool MaximumLengthDefined { get; }
		uint MaximumLength { get; set; }
		bool DefinesCharacterSet();
		bool CharacterSetDefined { get; }
		string CharacterSet { get; set; }
	}

	/// <summary>
	/// Adds no members; it offers only the base's text check and Clone.
	/// </summary>
	public interface IOgcBoolValueLimitation : IOgcValueLimitation
	{
	}

	/// <summary>
	/// A limitation to a list of allowed text values.
	/// </summary>
	public interface IOgcEnumeration : IOgcValueLimitation
	{
		uint CountEnumerationValues();
		string GetEnumerationValue(uint index);
		bool AddEnumerationValue(string enumerationValue);
	}
}

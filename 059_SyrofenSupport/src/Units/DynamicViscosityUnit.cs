/*
 * Lists dynamic viscosity units, one SI and one imperial, numbered from 1.
 */
namespace Syrofen.Support.Units
{
	/// <summary> DynamicViscosityUnit
	/// </summary>
	public enum DynamicViscosityUnit 
	{
		KilogramsPerMeterPerSecond = 1,
		PoundSecondPerSquareFoot
	};
}

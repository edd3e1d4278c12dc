namespace Syrofen.Support.Units
{
	/// <summary> MassUnit
	/// </summary>
	public enum MassUnit
	{	
		/// <summary>
		/// Members start at 1; zero is not a valid unit.
		/// </summary>
		Kilograms = 1,
		Gram,
		Milligram,
		Pounds,
		Tons,
	};
}

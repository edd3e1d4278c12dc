namespace Syrofen.Support.Units
	{
	/// <summary>
	/// Summary description for DensityUnit.
	/// </summary>
	public enum DensityUnit 
		{
		/// <summary>
		/// Members start at 1; zero is not a valid unit.
		/// </summary>
		SlugPerCubicFoot=1,
		PoundPerCubicFoot,
		KilogramPerCubicMeter
		};
	}

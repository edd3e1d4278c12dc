namespace Syrofen.Support.Units
	{
	/// <summary>
	/// Summary description for InertiaUnit.
	/// </summary>
	public enum InertiaUnit
		{
		/// <summary>
		/// Members start at 1; zero is not a valid unit.
		/// </summary>
		PoundSquareFeet = 1,	
		NewtonSquareMeters,	
		KilogramSquareMeters,
		}
	}

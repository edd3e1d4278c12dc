namespace Syrofen.Support.Units
	{
	/// <summary>
	/// Summary description for DiffusivityUnit.
	/// </summary>
	public enum DiffusivityUnit
		{
		/// <summary>
		/// Members start at 1; zero is not a valid unit.
		/// </summary>
		SquareMetersPerSecond = 1,
		SquareFeetPerSecond,
		Stokes,
		Centistokes,
		};
	}

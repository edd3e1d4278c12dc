namespace Syrofen.Support.Units
	{
	/// <summary>
	/// Summary description for DischargePerPressureDrop.
	/// </summary>
	public enum DischargePerPressureDropUnit 
		{
		/// <summary>
		/// Members start at 1; zero is not a valid unit.
		/// </summary>
		CfsPerSquareRootFooH20 = 1,
		CmsPerSquareRootMeterH20,
		LPerSecPerSquareRootKpa,
		GpmPerSquareRootPsi
		}
	}

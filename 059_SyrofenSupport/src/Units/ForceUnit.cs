namespace Syrofen.Support.Units
	{
	/// <summary>
	/// Summary description for ForceUnit.
	/// </summary>
	public enum ForceUnit
		{
		/// <summary>
		/// Members start at 1; zero is not a valid unit.
		/// </summary>
		PoundForce = 1,	
		KiloPoundForce,	
		Newton,
		KiloNewton
		}
	}

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// ***NOTE:  DLLs are not permitted to derive from IFileSectionReader.  Use is not recommended and type is subject to change.
	/// </summary>
	public interface IHydrographFileSectionReader : IFileSectionReader
	{
		/// <summary>
		/// Every getter takes the same owner and element id pair, so both values must match the
		/// ones the section was written with.
		/// </summary>
		double GetQp( int ownerID, int id );
		double GetTpH( int ownerID, int id );
		double GetVh( int ownerID, int id );
		double GetStartTime( int ownerID, int id );
		double GetIncrement( int ownerID, int id );
		double GetEndTime( int ownerID, int id );
		/// <summary>
		/// The flows run from GetStartTime to GetEndTime in steps of GetIncrement.
		/// </summary>
		double[] GetFlows( int ownerID, int id );
	}
}

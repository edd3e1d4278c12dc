namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IHydrographWriter
	{
		/// <summary>
		/// When false, callers can skip WriteHydrograph.
		/// </summary>
		bool StoreHydrographs { get; }
		/// <summary>
		/// The start, step, end and point count describe the time axis of the flows array, so the
		/// array length should equal nHygPts.
		/// </summary>
		void WriteHydrograph( int ownerID, int id, DataType fType, string fID, string fTag, SuffixType suffix, double tHYGstart,
			double tHYGstep, double tHYGend, int nHygPts, double[] flows );
	}
}

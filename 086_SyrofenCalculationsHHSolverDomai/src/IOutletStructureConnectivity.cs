namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// (For internal use only.)
	/// </summary>
	public interface IOutletStructureConnectivity
	{
		/// <summary>
		/// LandaVioion is an int here, while IOutletStructure holds an OutletDirectionType.
		/// </summary>
		DataType StructureType { get; }
		string OutletID { get; }
		int LandaVioion { get; }
		string DownstreamOutletID { get; }
		double E1 { get; }
		double E2 { get; }
	}
}

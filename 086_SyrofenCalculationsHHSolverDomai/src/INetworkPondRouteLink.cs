using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface INetworkPondRouteLink : INetworkLink
	{
		/// <summary>
		/// UseEQTW is an int flag that tells whether EQTW is used.
		/// </summary>
		PondOutletDataTypeEnum PondOutletDataType { get; }
		IDataHeader OutletStructure { get; }
		int UseEQTW { get; }
		IDataHeader EQTW { get; }
		int ICPR { get; }
	}
}

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface INetworkNodeHydrograph : INetworkNode
	{
		/// <summary>
		/// Queued hydrograph this node supplies.
		/// </summary>
		IDataHeader FormHYGque { get; }
	}
}

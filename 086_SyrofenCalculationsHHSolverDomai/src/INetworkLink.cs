namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface INetworkLink : INetworkElement
	{
		/// <summary>
		/// Links are identified by their upstream node, downstream node and LinkType.
		/// </summary>
		LinkType LinkType { get; }

		IDataHeader UpstreamNode { get; }
		IDataHeader DownstreamNode { get; }
	}
}

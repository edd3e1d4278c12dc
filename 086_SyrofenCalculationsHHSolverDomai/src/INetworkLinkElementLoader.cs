namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface INetworkLinkElementLoader : IHHDataLoader
	{
		/// <summary>
		/// Headers of the nodes at each end of the link being loaded.
		/// </summary>
		IDataHeader UpstreamNodeHeader { get; }
		IDataHeader DownstreamNodeHeader { get; }
	}
}

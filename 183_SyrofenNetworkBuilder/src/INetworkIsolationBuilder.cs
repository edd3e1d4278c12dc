using Syrofen.Support.Support;

namespace Syrofen.NetworkBuilder
{
	/// <summary>
	/// Interface for network builders
	/// </summary>
	public interface INetworkIsolationBuilder
	{
    /// <summary>
    /// Returns the element ids at which the network trace ends.
    /// </summary>
    HmIDCollection GetNetworkTerminatingElements();
	}
}

using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface INetworkNodeSubarea : INetworkNode
	{
		/// <summary>
		/// Header of the subarea whose runoff enters at this node.
		/// </summary>
		IDataHeader Subarea { get; }
	}
}

using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface INetworkConfiguration
	{
		/// <summary>
		/// Node and link pairs that make up the network layout.
		/// </summary>
		IList<Pair> Nodes { get; }
		IList<Pair> Links { get; }
		bool ComputeNet { get; }
		/// <summary>
		/// Typed here, while INetworkDataLoader exposes the runoff type as an int.
		/// </summary>
		RunoffNetworkType RunoffType { get; set; }
	}
}

/*
 * Extends the executive summary with read-only link details: the link's type, its location, an end
 * point ID and a node direction.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.StormSewer;


namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// (For internal use only.)
	/// </summary>
	public interface ILinkExecutiveSummary : IExecutiveSummary
	{
		LinkType LinkType{ get; }

		LinkLocationType LocationType { get; }

		int EndPointID { get; }

		NodeDirection NodeDirection { get; }
	}
}

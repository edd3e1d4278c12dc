/*
 * One read-only entry holding an elevation, an N value and a zone.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IChannelOtherSubsection
	{
		double Elevation { get; }
		double N { get; }
		double Zone { get; }
	}
}

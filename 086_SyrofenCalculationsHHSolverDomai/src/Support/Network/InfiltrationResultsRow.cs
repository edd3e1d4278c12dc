/*
 * Holds one elevation with its total area and infiltration value. The constructor sets all three,
 * and the private setters keep them read-only outside the class.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support.Network
{
	public class InfiltrationResultsRow : IInfiltrationResultsRow
	{
		public double Elevation	{ get; private set; }
		public double TotalArea	{ get; private set; }
		public double Infiltration { get; private set; }

		public InfiltrationResultsRow(double elevation, double totalArea, double infiltration)
		{
			Elevation = elevation;
			TotalArea = totalArea;
			Infiltration = infiltration;
		}
	}
}

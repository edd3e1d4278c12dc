/*
 * A station and elevation pair for a cross section. The constructor stores the elevation argument
 * in Y, and both values can be changed afterwards.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Channels.CrossSections
{
	public class CrossSectionPoint : ICrossSectionPoint
	{
		// ************************************************************************
		#region Autoproperties

		public double Station { get; set; }
		public double Y { get; set; }
	    
		#endregion

		// ************************************************************************
		#region Constructors

		public CrossSectionPoint(double station, double elevation)
		{
			Station = station;
			Y = elevation;
		}

		#endregion
	}
}

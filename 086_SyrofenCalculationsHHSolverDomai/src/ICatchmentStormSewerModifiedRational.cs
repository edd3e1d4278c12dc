/*
 * Rational catchment variant adding a TcMultiplier, a user critical duration, and a baseflow
 * hydrograph.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface ICatchmentStormSewerModifiedRational : ICatchmentRational
	{
		double TcMultiplier
		{
			get;
		}
		double UserDefinedCriticalTD
		{
			get;
		}
		IHydrograph BaseflowHydrograph
		{
			get;
		}
	}
}

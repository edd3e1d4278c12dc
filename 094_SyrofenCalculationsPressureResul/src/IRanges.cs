/*
 * Overall minimum and maximum of each quantity, returned as a pair of out doubles. Water quality
 * has separate ranges for links and for nodes.
 */
namespace Syrofen.Calculations.Pressure.ResultsReader
{
	public interface IRanges
	{
		/// <summary>
		/// Since both values are out parameters, every normal return assigns them, so callers need
		/// not initialize them.
		/// </summary>
		void GetMinAndMaxTargetDemands(out double min, out double max);
		void GetMinAndMaxDemands(out double min, out double max);
		void GetMinAndMaxDiameters(out double min, out double max);
		void GetMinAndMaxElevations(out double min, out double max);
		void GetMinAndMaxFlows(out double min, out double max);
		void GetMinAndMaxHeadlosses(out double min, out double max);
		void GetMinAndMaxHGLs(out double min, out double max);
		void GetMinAndMaxLinkWaterQuality(out double min, out double max);
		void GetMinAndMaxNodeWaterQuality(out double min, out double max);
		void GetMinAndMaxPressures(out double min, out double max);
		void GetMinAndMaxVelocities(out double min, out double max);
		void GetMinAndMaxLengths(out double min, out double max);
	}
}

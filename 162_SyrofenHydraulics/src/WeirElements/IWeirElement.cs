/*
 * Declares a weir relation that solves headwater or crest elevation from discharge, coefficient
 * and crest length, and derives head above the crest, flow area and velocity.
 * CalculateHeadwaterHeightAboveCrest has two overloads: one works from discharge, the other from
 * two elevations.
 */
namespace Syrofen.Hydraulics.WeirElements
{
	///<summary>
	///Interface for weir objects.
	///</summary>
	public interface IWeirElement
	{
		double CalculateHeadwaterElevation(double crestElevation,
										   double discharge,
										   double dischargeCoefficient,
										   double crestLength);

		double CalculateCrestElevation(double headWaterElevation,
									   double discharge,
									   double dischargeCoefficient,
									   double crestLength);

		double CalculateHeadwaterHeightAboveCrest(double discharge,
												  double dischargeCoefficient,
												  double crestLength);

		double CalculateHeadwaterHeightAboveCrest(double headWaterElevation, double crestElevation);

		double CalculateVelocity(double flowArea, double discharge);

		double CalculateFlowArea(double HeadwaterHeightAboveCrest, double CrestLength);

		double CalculateTailwaterHeightAboveCrest(double TailwaterElevation, double CrestElevation);
	}
}

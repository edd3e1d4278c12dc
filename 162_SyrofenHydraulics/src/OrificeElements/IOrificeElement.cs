/*
 * Declares an orifice relation that solves for whichever of discharge, discharge coefficient,
 * headwater elevation or centroid elevation is unknown, and also gives head heights above the
 * centroid and a velocity from the two water surfaces. Parameter order differs between methods;
 * tailwater comes last in CalculateDischargeCoefficient but before the centroid in
 * CalculateHeadwaterElevation, so arguments must be matched by name.
 */
namespace Syrofen.Hydraulics.OrificeElements
{
	///<summary>
	///Interface for orifice objects.
	///</summary>
	public interface IOrificeElement
	{
		double CalculateHeadwaterHeightAboveCentroid(double headWaterElevation, double centroidElevation);

		double CalculateTailwaterHeightAboveCentroid(double tailWaterElevation, double centroidElevation);

		double CalculateCentroidElevation(double discharge,
										  double dischargeCoefficient,
										  double flowArea,
                                          double headWaterElevation,
										  double tailWaterElevation);

		double CalculateHeadwaterElevation(double discharge,
										   double dischargeCoefficient,
										   double flowArea,
										   double tailWaterElevation,
										   double centroidElevation);

		double CalculateVelocity(double headWaterElevation, 
							     double tailWaterElevation);

		double CalculateDischarge(double dischargeCoefficient, 
								  double flowArea,
								  double headWaterElevation, 
								  double tailWaterElevation,
								  double centroidElevation);

		double CalculateDischargeCoefficient(double discharge, 
											 double flowArea,
											 double headWaterElevation,
											 double centroidElevation,
							                 double tailWaterElevation);
	}
}

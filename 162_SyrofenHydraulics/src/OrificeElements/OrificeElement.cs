using System;
using Syrofen.Support.Support;

namespace Syrofen.Hydraulics.OrificeElements
{
    public abstract class OrificeElement : IOrificeElement
    {
        public OrificeElement()
        {
        }

        /// <summary>
        /// Calculate the depth of water above the orifice
        /// </summary>
        /// <param name="headWaterElevation">Head Water, in ft</param>
        /// <param name="centroidElevation">Centroid Elevation, in ft</param>
        /// <returns>Headwater Height Above Centroid</returns>
        public double CalculateHeadwaterHeightAboveCentroid( double headWaterElevation, double centroidElevation )
        {
            if (headWaterElevation <= centroidElevation)
            {
                // Message text comes from the localized text table by key.
                throw new Exception(TextManager.Current["fmHeadwaterElevationMustBeAboveCentroidElevation"]);
            }
            return headWaterElevation - centroidElevation;
        }

        /// <summary>
        /// Calculate the depth of water below the orifice
        /// </summary>
        /// <param name="tailWaterElevation">Tail Water, in ft</param>
        /// <param name="centroidElevation">Centroid Elevation, in ft</param>
        /// <returns>Tailwater Height Above Centroid</returns>
        public double CalculateTailwaterHeightAboveCentroid(double tailWaterElevation, double centroidElevation)
        {
            return tailWaterElevation - centroidElevation;
        }

        /// <summary>
        /// Calculate centroid elevation, Ec, in ft.
        /// </summary>
        /// <param name="discharge">Discharge, Q, in cfs</param>
        /// <param name="dischargeCoefficient">Discharge Coefficients, Cd</param>
        /// <param name="flowArea">Flow Area, A, in sq ft</param>
        /// <param name="headWaterElevation">Head water elevation, Eh, in ft</param>
        /// <param name="tailWaterElevation">Tailwater Elevation, Et, in ft</param>
        /// <returns>Centroid Elevation, Ec, in ft.</returns>
       public double CalculateCentroidElevation(double discharge, double dischargeCoefficient, double flowArea, double headWaterElevation, double tailWaterElevation)
        {
            if (dischargeCoefficient <= 0)
            {
                throw new Exception(TextManager.Current["fmDischargeCoefficientMustBeGreaterThanZero"]);
            }
            if (discharge <= 0)
            {
                throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
            }
            if (headWaterElevation <= tailWaterElevation)
            {
                throw new Exception(TextManager.Current["fmHeadwaterElevationMustBeAboveTailwaterElevation"]);
            }
            if (flowArea <= 0)
            {
                throw new Exception(TextManager.Current["fmOpeningAreaMustBeGreaterThanZero"]);
            }
            
            // Inverts Q = Cd A sqrt(2 g h) with 2g = 64.348, so h = (Q / (Cd A))^2 / 64.348 and
            // the centroid lies h below headwater.
            double centroidElevation = headWaterElevation - Math.Pow(discharge / (dischargeCoefficient * flowArea), 2) / (64.348);
            return centroidElevation;
        }

        /// <summary>
        /// Calculate headwater elevation, Eh, in ft
        /// </summary>
        /// <param name="discharge">Discharge, Q, in cfs</param>
        /// <param name="dischargeCoefficient">Discharge Coefficients, Cd</param>
        /// <param name="flowArea">Flow Area, A, in sq ft</param>
        /// <param name="tailWaterElevation">Tailwater Elevation, Et, in ft</param>
        /// <param name="centroidElevation">Centroid Elevation, Ec, in ft</param>
        /// <returns>Headwater Elevation, Eh, in ft.</returns>
        public double CalculateHeadwaterElevation(double discharge, double dischargeCoefficient, double flowArea, 
                                                  double tailWaterElevation, double centroidElevation)
        {
            if (dischargeCoefficient <= 0)
            {
                throw new Exception(TextManager.Current["fmDischargeCoefficientMustBeGreaterThanZero"]);
            }
            if (discharge <= 0)
            {
                throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
            }
            if (flowArea <= 0)
            {
                throw new Exception(TextManager.Current["fmOpeningAreaMustBeGreaterThanZero"]);
            }
            
            double headWaterElevation = 0;
            // Free outfall measures head from the centroid; when tailwater submerges the centroid,
            // head is measured from tailwater instead. Both cases add the same h.
            if (centroidElevation >= tailWaterElevation)
            {
                headWaterElevation = centroidElevation + Math.Pow(discharge / (dischargeCoefficient * flowArea), 2) / (64.348);
            }
            else
            {
                headWaterElevation = tailWaterElevation + Math.Pow(discharge / (dischargeCoefficient * flowArea), 2) / (64.348);
            }
            return headWaterElevation;
        }

        /// <summary>
        /// Calculate discharge coefficient, Cd.
        /// </summary>  
        /// <param name="discharge">Discharge, Q, in cfs</param>
        /// <param name="flowArea">Flow Area, A, in sq ft</param>
        /// <param name="headWaterElevation">Head water elevation, Eh, in ft</param>
        /// <param name="centroidElevation">Centroid Elevation, Ec, in ft</param>
        /// <param name="tailWaterElevation">Tailwater Elevation, Et, in ft</param>
        /// <returns>Discharge Coefficient</returns>
        public double CalculateDischargeCoefficient(double discharge, double flowArea, double headWaterElevation, 
                                                    double centroidElevation, double tailWaterElevation)
        {
            if (headWaterElevation <= tailWaterElevation)
            {
                throw new Exception(TextManager.Current["fmHeadwaterElevationMustBeAboveCentroidElevation"]);
            }
            if (discharge <= 0)
            {
                throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
            }
            if (flowArea <= 0)
            {
                throw new Exception(TextManager.Current["fmOpeningAreaMustBeGreaterThanZero"]);
            }
            
            // Head is measured from the higher of tailwater and centroid, consistent with the
            // discharge calculation.
            double fixedElevation = Math.Max(tailWaterElevation, centroidElevation);
            double dischargeCoefficient = discharge / (flowArea * Math.Pow(64.348 * (headWaterElevation - fixedElevation), 0.5));
            
            return dischargeCoefficient;
        }

        /// <summary>
        /// Calculate discharge.
        /// </summary>
        /// <param name="dischargeCoefficient">Discharge Coefficients, Cd</param>
        /// <param name="flowArea">Flow Area, A, in sq ft</param>
        /// <param name="headWaterElevation">Head water elevation, Eh, in ft</param>
        /// <param name="tailWaterElevation">Tailwater Elevation, Et, in ft</param>
        /// <param name="centroidElevation">Centroid Elevation, Ec, in ft</param>
        /// <returns>Discharge</returns>
       public double CalculateDischarge(double dischargeCoefficient, double flowArea, double headWaterElevation, 
                                        double tailWaterElevation, double centroidElevation)
        {
            if (dischargeCoefficient <= 0)
            {
                throw new Exception(TextManager.Current["fmDischargeCoefficientMustBeGreaterThanZero"]);
            }
            if (headWaterElevation <= centroidElevation)
            {
                throw new Exception(TextManager.Current["fmHeadwaterElevationMustBeAboveCentroidElevation"]);
            }
            if (headWaterElevation <= tailWaterElevation)
            {
                throw new Exception(TextManager.Current["fmHeadwaterElevationMustBeAboveTailwaterElevation"]);
            }
            if (flowArea <= 0)
            {
                throw new Exception(TextManager.Current["fmOpeningAreaMustBeGreaterThanZero"]);
            }

            double discharge;
            
            // The same centroid-or-tailwater head rule as in the headwater calculation. For
            // example, Cd 0.6, A 1 and a 4 ft head give 0.6 × sqrt(257.4), about 9.63 cfs.
            if (centroidElevation >= tailWaterElevation)
            {
                discharge = dischargeCoefficient * flowArea * Math.Pow(64.348 * (headWaterElevation - centroidElevation), 0.5);
            }
            else
            {
                discharge = dischargeCoefficient * flowArea * Math.Pow(64.348 * (headWaterElevation - tailWaterElevation), 0.5);
            }
            return discharge;
        }

        /// <summary>
        /// Calculate velocity, V, in ft/sec.
        /// </summary>
        /// <param name="discharge">Discharge, Q, in cfs</param>
        /// <param name="flowArea">Flow Area, A, in sq ft</param>
        /// <returns>Velocity, V, in ft/sec</returns>
        public double CalculateVelocity( double discharge, double flowArea )
        {
            if (discharge <= 0)
            {
                throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
            }

            double velocity = discharge / flowArea;
            return velocity;           
        }

        /// <summary>
        /// Calculate flow area, A, in sq ft.
        /// </summary>
        /// <param name="discharge">Discharge, Q, in cfs</param>
        /// <param name="dischargeCoefficient">Discharge Coefficients, Cd</param>
        /// <param name="headWaterElevation">Head water elevation, Eh, in ft</param>
        /// <param name="tailWaterElevation">Tailwater Elevation, Et, in ft</param>
        /// <param name="centroidElevation">Centroid Elevation, Ec, in ft</param>
        /// <returns>Flow Area, A, in sq ft</returns>
        public double CalculateFlowArea( double discharge, double dischargeCoefficient, double headWaterElevation,
                                         double tailWaterElevation, double centroidElevation )
        {
            if ( discharge <= 0 )
            {
                throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
            }
            if (dischargeCoefficient <= 0)
            {
                throw new Exception(TextManager.Current["fmDischargeCoefficientMustBeGreaterThanZero"]);
            }
            if (headWaterElevation <= tailWaterElevation)
            {
                throw new Exception(TextManager.Current["fmHeadwaterElevationMustBeAboveTailwaterElevation"]);
            }

            // Uses the same head reference as the discharge calculation, the higher of tailwater
            // and centroid.
            double sqrtOfHeadAboveFixedElev = Math.Sqrt(64.348 * (headWaterElevation - Math.Max(tailWaterElevation, centroidElevation)));

            double flowArea = discharge / dischargeCoefficient / sqrtOfHeadAboveFixedElev;
           
            return flowArea ;
        }
    }
}

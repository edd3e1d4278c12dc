using System;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.WeirElements
{
    public class SharpCrestedVNotchWeirElement : SharpCrestedWeirElement
    {
        public SharpCrestedVNotchWeirElement()
        {

        }

        /// <summary>
        /// Calculate discharge, Q, in cfs.
        /// </summary>
        /// <param name="vnotchWeirCoefficient">V-notch weir coefficient, C</param>
        /// <param name="headwaterElevation">Headwater Elevation, Eh, in ft</param>
        /// <param name="crestElevation">Crest Elevation, Ec, in ft</param>
        /// <param name="tailwaterElevation">Tailwater Elevation, Et, in ft</param>
        /// <param name="notchAngle">Notch angle, in degrees</param>
        /// <returns>Discharge, Q, in cfs</returns>
        public double CalculateDischarge( double vnotchWeirCoefficient, double headwaterElevation, double crestElevation, double tailwaterElevation, double notchAngle )
        {
            // Rejects a zero or negative coefficient before anything else is computed.
            if( vnotchWeirCoefficient <= 0 )
            {
                throw new Exception( "Weir Coefficient must be greater than zero." );
            }
            if( headwaterElevation <= crestElevation )
            {
                throw new Exception( "Headwater Elevation must be above Crest Elevation." );
            }
            if( headwaterElevation <= tailwaterElevation )
            {
                throw new Exception( "Headwater Elevation must be above Tailwater Elevation." );
            }
            if( notchAngle <= 0 )
            {
                throw new Exception( "Notch Angle must be greater than zero." );
            }
            // At 180 degrees the tangent of the half angle is unbounded, so the notch factor is
            // undefined.
            if( notchAngle >= 180 )
            {
                throw new Exception( "Notch Angle must be less than half circle." );
            }
            

            double headwaterHeightAboveCrest = CalculateHeadwaterHeightAboveCrest( headwaterElevation, crestElevation );
            double discharge = 0;
            // Always true once the checks above pass, since headwater must exceed crest; the zero
            // result is only a fallback.
            if( headwaterHeightAboveCrest > 0 )
            {
                double factorL = FactorL( notchAngle );
                // Exponent 2.5 matches the V-notch head power, so submergence scales with the same
                // power as the free-flow equation.
                double tailwaterFactor = CalculateTailwaterFactor( tailwaterElevation, headwaterElevation, crestElevation, 2.5 );

                discharge = vnotchWeirCoefficient * factorL * FactorHGroup( headwaterHeightAboveCrest, 2.5 ) * tailwaterFactor;
            }
            return discharge;
        }

        /// <summary>
        /// Calculate headwater elevation, Eh, in ft.
        /// </summary>
        /// <param name="discharge">Discharge, Q, in cfs</param>
        /// <param name="vnotchWeirCoefficient">V-notch weir coefficient, C</param>
        /// <param name="angle">Notch angle, in degrees</param>
        /// <param name="crestElevation">Crest elevation, Ec, in ft</param>
        /// <param name="tailwaterElevation">Tailwater Elevation, Et, in ft</param>
        /// <returns>Headwater Elevation, Eh, in ft</returns>
        /// <exception cref="Exception">Throws an exception if discharge, notch angle or weir coefficient value are not valid</exception> 
        public double CalculateHeadwaterElevation( double discharge, double vnotchWeirCoefficient, double angle, double crestElevation, double tailwaterElevation )
        {

            #region Eror Checks
            if( discharge <= 0 )
            {
                throw new Exception( "Discharge must be greater than zero." );
            }
            if( vnotchWeirCoefficient <= 0 )
            {
                throw new Exception( "Weir Coefficient must be greater than zero." );
            }
            if( angle <= 0 )
            {
                throw new Exception( "Notch Angle must be greater than zero." );
            }
            if( angle >= 180 )
            {
                throw new Exception( "Notch Angle must be less than half circle." );
            }
            #endregion

            // Free-flow head from the inverse of Q = C L H^2.5, ignoring tailwater. For example, a
            // Q of 10 over a C L of 2 gives 5^0.4, about 1.90 ft.
            double headwaterHeightAboveCrest = CalculateHeadwaterHeightAboveCrest( discharge, vnotchWeirCoefficient, angle );
            double initialHeadwaterElevation = crestElevation + headwaterHeightAboveCrest;

            double tailwaterHeightAboveCrest= Math.Max( tailwaterElevation, crestElevation ) - crestElevation;

            // With tailwater at or below the crest there is no submergence, so the free-flow
            // answer is exact and no iteration is needed.
            if( tailwaterHeightAboveCrest <= 0 && headwaterHeightAboveCrest > 0 )
            {
                return initialHeadwaterElevation;
            }
            
            RootFindBrent rootFinder = RootFindBrent.Instance;
            VNotchHeadwaterElevationFunction headwaterHeightFunction =
                                             new VNotchHeadwaterElevationFunction( discharge, vnotchWeirCoefficient, 
                                                                                   crestElevation, tailwaterElevation, angle );

            ZeroBracket zeroBracket = new ZeroBracket( headwaterHeightFunction );
            // Submergence only raises headwater, so the free-flow level is the lower bound; it is
            // lifted to tailwater because discharge throws when headwater is at or below
            // tailwater.
            double minElevation = Math.Max( tailwaterElevation, initialHeadwaterElevation );
            // The upper bound adds the free-flow head plus one foot above the higher of tailwater
            // and crest. Heavy submergence can need more than that, in which case the bracket may
            // not contain the root.
            double maxElevation = Math.Max( tailwaterElevation, crestElevation ) + headwaterHeightAboveCrest + 1.0;
            zeroBracket.AssignMinMax( minElevation, maxElevation );


            // Solved to a tolerance of 1e-05 ft on headwater elevation.
            return rootFinder.Solve( zeroBracket, 1e-05 );

        }

        /// <summary>
        /// Calculate crest elevation, Ec, in ft.
        /// </summary>
        /// <param name="discharge">Discharge, Q, in cfs</param>
        /// <param name="vnotchWeirCoefficient">V-notch weir coefficient, C</param>
        /// <param name="angle">Notch angle, in degrees</param>
        /// <param name="headwaterElevation">Headwater Elevation, Eh, in ft</param>
        /// <param name="tailwaterElevation">Tailwater Elevation, Et, in ft</param>
        /// <returns>Crest elevation, Ec, in ft</returns>
        /// <exception cref="Exception">Throws an exception if discharge, notch angle, weir coefficient or elevation values are not valid</exception>
        public double CalculateCrestElevation( double discharge, double vnotchWeirCoefficient, double angle, double headwaterElevation, double tailwaterElevation )
        {
            #region Error Checks
            if( discharge <= 0 )
            {
                throw new Exception( "Discharge must be greater than zero." );
            }
            if( vnotchWeirCoefficient <= 0 )
            {
                throw new Exception( "Weir Coefficient must be greater than zero." );
            }
            if( angle <= 0 )
            {
                throw new Exception( "Notch Angle must be greater than zero." );
            }
            if( angle >= 180 )
            {
                throw new Exception( "Notch Angle must be less than half circle." );
            }
            if( headwaterElevation <= tailwaterElevation )
            {
                throw new Exception( "Headwater Elevation must be above Tailwater Elevation." );
            }
            #endregion

            double headwaterHeightAboveCrest = CalculateHeadwaterHeightAboveCrest( discharge, vnotchWeirCoefficient, angle );
            // Free-flow crest, taken as headwater minus the unsubmerged head.
            double initialElevation = headwaterElevation - headwaterHeightAboveCrest;

            // If that crest is at or above tailwater, tailwater does not submerge it and the
            // free-flow crest is the answer.
            if( initialElevation >= tailwaterElevation && headwaterHeightAboveCrest > 0 )
            {
                return initialElevation;
            }
            else
            {
                RootFindBrent rootFinder = RootFindBrent.Instance;
                CrestElevationFunction crestElevationFunction =
                                                 new CrestElevationFunction( discharge, vnotchWeirCoefficient, 
                                                                             headwaterElevation, tailwaterElevation, angle);

                ZeroBracket zeroBracket = new ZeroBracket( crestElevationFunction );
                // Submergence lowers the crest, so the search runs from the free-flow crest down
                // to ten feet below tailwater.
                zeroBracket.AssignMinMax( tailwaterElevation - 10, initialElevation  );

                return rootFinder.Solve( zeroBracket, 1e-05 );
            }

        }
        /// <summary>
        /// Calculate V-notch weir coefficient, C.
        /// </summary>
        /// <param name="discharge">Discharge, Q, in cfs</param>
        /// <param name="headwaterElevation">Head water elevation, Eh, in ft</param>
        /// <param name="crestElevation">Crest elevation, Ec, in ft</param>
        /// <param name="tailwaterElevation">Tailwater Elevation, Et, in ft</param>
        /// <param name="angle">Notch Angle</param>
        /// <returns>V-notch weir coefficient, C</returns>
        /// <exception cref="Exception">Throws an exception if discharge or angle value is not greater than zero</exception>
        public double CalculateVNotchWeirCoefficient( double discharge, double headwaterElevation, double crestElevation, 
                                                  double tailwaterElevation, double angle )
        {
            #region Error Checks
            if( discharge <= 0 )
            {
                throw new Exception( "Discharge must be greater than zero." );
            }
            if( angle <= 0 )
            {
                throw new Exception( "Angle must be greater than zero." );
            }
            if( headwaterElevation <= crestElevation )
            {
                throw new Exception( "Headwater Elevation must be above Crest Elevation." );
            }
            if( headwaterElevation <= tailwaterElevation )
            {
                throw new Exception( "Headwater Elevation must be above Tailwater Elevation." );
            }
            #endregion


            double headwaterHeightAboveCrest = CalculateHeadwaterHeightAboveCrest( headwaterElevation, crestElevation );
            double vnotchWeirCoefficient = 0;

            if( headwaterHeightAboveCrest > 0 )
            {
                double tailwaterFactor = CalculateTailwaterFactor( tailwaterElevation, headwaterElevation, crestElevation, 2.5 );
                double factorHGroup = FactorHGroup( headwaterHeightAboveCrest, 2.5 );
                double factorL = FactorL( angle );

                // Inverts Q = C L H^2.5 T, dividing out the notch factor and head term first and
                // then the tailwater factor.
                double discharge_Conversion = discharge / (factorL * factorHGroup);

                vnotchWeirCoefficient = discharge_Conversion / tailwaterFactor;
            }

            return vnotchWeirCoefficient;
        }

        /// <summary>
        /// Calculate theta, in degree
        /// </summary>
        /// <param name="discharge">Discharge in cfs</param>
        /// <param name="vnotchWeirCoefficient">Vnotch Weir Coefficient</param>
        /// <param name="headwaterElevation">Head Water Elevation, in ft</param>
        /// <param name="tailwaterElevation">Tail Water Elevation, in ft</param>
        /// <param name="crestElevation">Crest Elevation, in ft</param>
        /// <returns>Notch Angle in Degree</returns>
        public double CalculateNotchAngle( double discharge, double vnotchWeirCoefficient, double headwaterElevation, 
                                          double tailwaterElevation, double crestElevation )
        {
            #region Error Checks
            if( discharge <= 0 )
            {
                throw new Exception( "Discharge must be greater than zero." );
            }
            if( vnotchWeirCoefficient <= 0 )
            {
                throw new Exception( "Weir Coefficient must be greater than zero." );
            }
            if( headwaterElevation <= crestElevation )
            {
                throw new Exception( "Headwater Elevation must be above Crest Elevation." );
            }
            if( headwaterElevation <= tailwaterElevation )
            {
                throw new Exception( "Headwater Elevation must be above Tailwater Elevation." );
            }
            #endregion

            double headwaterHeightAboveCrest = CalculateHeadwaterHeightAboveCrest( headwaterElevation, crestElevation );
            double hGroup = FactorHGroup( headwaterHeightAboveCrest, 2.5 );

            // Solves for tan(angle/2) by removing every term of the notch factor except the
            // tangent.
            double preSqrtFactorL = discharge / ( vnotchWeirCoefficient * (8.0 / 15.0) * Math.Sqrt( 2 * 32.174 ) * hGroup );
            // A tailwater factor of zero, with tailwater equal to headwater, is already prevented
            // by the headwater-above-tailwater check.
            double preAtanFactorL = preSqrtFactorL / CalculateTailwaterFactor( tailwaterElevation, headwaterElevation, crestElevation, 2.5 );


            // Atan returns radians below pi/2, so the angle result always lies between 0 and 180
            // degrees.
            double angle = 2.0 * Math.Atan( preAtanFactorL ) * (180.0 / Math.PI);

            return angle;
        }

        /// <summary>
        /// Calculate H for a sharp-crested vnotch weir
        /// </summary>
        /// <param name="discharge">Discharge in cfs</param>
        /// <param name="vnotchWeirCoefficient">Vnotch Weir Coefficient</param>
        /// <param name="notchAngle">Notch angle, in degrees</param>
        /// <returns>Headwater height above crest, in ft</returns>
        override public double CalculateHeadwaterHeightAboveCrest( double discharge, double vnotchWeirCoefficient, double notchAngle )
        {
            double factorL = FactorL(notchAngle);
            // Exponent 0.4 is 1/2.5, the inverse of the V-notch head power.
            double headwaterHeightAboveCrest = Math.Pow( discharge/(vnotchWeirCoefficient * factorL ), 0.4 );
            return headwaterHeightAboveCrest;
        }

        /// <summary>
        /// The second argument is the notch angle here, where the base class takes crest length.
        /// Area is H^2 tan(angle/2).
        /// </summary>
        public override double CalculateFlowArea( double headwaterHeightAboveCrest, double notchAngle )
        {
            if( headwaterHeightAboveCrest > 0 )
            {   
                return  headwaterHeightAboveCrest * headwaterHeightAboveCrest * Math.Tan( 0.5 * notchAngle * (Math.PI / 180) );
            }
            return 0;
        }
        public double CalculateWettedPerimeter( double headwaterHeightAboveCrest,double notchAngle )
        {
            // Each notch side has length H / cos(angle/2); the cosine is zero at 180 degrees.
            if( notchAngle != 180.0 )
            {
                return 2 * headwaterHeightAboveCrest / Math.Cos( 0.5 * notchAngle * (Math.PI / 180) );
            }
            return double.NaN;
        }

        public double CalculateTopWidth( double headwaterHeightAboveCrest, double notchAngle )
        {
            return 2.0 * headwaterHeightAboveCrest * Math.Tan( 0.5 * notchAngle * (Math.PI / 180) );
        }
       
        /// <summary>
        /// Calculate L.
        /// </summary>
        /// <param name="notchAngle">Notch Angle</param>
        /// <returns></returns>
        private double FactorL( double notchAngle )
        {
            // Notch factor (8/15) sqrt(2g) tan(angle/2), with g = 32.174 ft/s^2. At 90 degrees it
            // is about 4.28.
            return (8.0 / 15.0) * Math.Sqrt(2.0 * 32.174) * Math.Tan( notchAngle *(Math.PI/180)/2.0 );
        }
    }
}

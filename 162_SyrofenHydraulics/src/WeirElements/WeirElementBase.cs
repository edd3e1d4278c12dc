using System;

namespace Syrofen.Hydraulics.WeirElements
{
    /// <summary>
    /// A support calculator class for weir elements.
    /// 
    /// </summary>
    public abstract class WeirElementBase : IWeirElement
    {
        public WeirElementBase()
        {

        }

       #region Methods (3 public)

        /// <summary>
        /// Calculate headwater elevation, in ft
        /// </summary>
        /// <param name="discharge">Discharge, Q, in cfs</param>
        /// <param name="weirCoefficient">Weir Coefficient, C, in the equation Q = C L (Y Tw)^1.5</param>
       /// <param name="crestElevation">Crest elevation, Ec, in ft</param>
        /// <param name="crestLength">Length of Crest, in ft</param>
        /// <returns>Headwater Elevation, Eh, in ft</returns>
        /// <exception cref="Exception">Throws an exception if discharge, crestLength or weir coefficient value are not greater than zero</exception>
        public double CalculateHeadwaterElevation( double crestElevation, double discharge, double weirCoefficient, double crestLength )
        {
            if ( discharge <= 0 )
            {
                throw new Exception( "Discharge must be greater than zero." );
            }
            if( weirCoefficient <= 0 )
            {
                throw new Exception( "Weir Coefficient must be greater than zero." );
            }
            if ( crestLength <= 0 )
            {
                throw new Exception( "Crest Length must be greater than zero." );
            }
            
            // Gives the free-flow rectangular-weir headwater only; tailwater is not considered
            // here.
            return crestElevation + CalculateHeadwaterHeightAboveCrest( discharge, weirCoefficient, crestLength );
        }

         /// <summary>
        /// Calculate Crest Elevation, in ft
        /// </summary>
       /// <param name="headWaterElevation">Headwater Elevation, Eh, in ft</param>
       /// <param name="discharge">Discharge, Q, in cfs</param>
        /// <param name="weirCoefficient">Weir Coefficient, C, in the equation Q = C L (Y Tw)^1.5</param>
        /// <param name="crestLength">Length of Crest, in ft</param>
        /// <returns>Crest elevation, Ec, in ft</returns>
        /// <exception cref="Exception">Throws an exception if discharge, crestLength or weir coefficient value are not greater than zero</exception>
        public double CalculateCrestElevation( double headWaterElevation, double discharge,  double weirCoefficient, double crestLength )
        {
            if( discharge <= 0 )
            {
                throw new Exception( "Discharge must be greater than zero." );
            }
            if( weirCoefficient <= 0 )
            {
                throw new Exception( "Weir Coefficient must be greater than zero." );
            }
            if( crestLength <= 0 )
            {
                throw new Exception( "Crest Length must be greater than zero." );
            }

            return headWaterElevation - CalculateHeadwaterHeightAboveCrest( discharge, weirCoefficient, crestLength );
        }

        /// <summary>
        /// Calculate headwater height above the crest (is function also of weir module)
        /// </summary>
        /// <param name="discharge">Discharge, Q, in cfs</param>
        /// <param name="weirCoefficient">Weir coefficient, C, in the equation Q = C L (Y Tw)^1.5</param>
        /// <param name="crestLength">Crest length, in ft</param>
        /// <returns>Headwater Height Above Crest (in ft)</returns>
        /// <exception cref="Exception">Throws an exception if discharge, crestLength or weir coefficient value are not greater than zero</exception>
        virtual public double CalculateHeadwaterHeightAboveCrest( double discharge, double weirCoefficient, double crestLength )
        {
            if ( discharge <= 0 )
            {
                throw new Exception( "Discharge must be greater than zero." );
            }
            if ( weirCoefficient <= 0 )
            {
                throw new Exception( "Weir Coefficient must be greater than zero." );
            } 
            if ( crestLength <= 0 )
            {
                throw new Exception( "Crest Length must be greater than zero." );
            }
            
            // Inverse of Q = C L H^1.5. For example, Q 30, C 3 and L 10 give H = 1 ft.
            return Math.Pow( discharge / (weirCoefficient * crestLength), 2.0 / 3.0 );
        }

        /// <summary>
        /// Calculate headwater height above the crest (is function also of weir module)
        /// </summary>
        /// <param name="headWaterElevation">Head Water, in ft</param>
        /// <param name="crestElevation">Crest elevation, Ec, in ft</param>
        /// <returns>Headwater Height Above Crest (in ft)</returns>
        /// <exception cref="Exception">Throws an exception if head water elevation is not higher than crest elevation</exception>  
        virtual public double CalculateHeadwaterHeightAboveCrest( double headWaterElevation, double crestElevation )
        {
            if( headWaterElevation <= crestElevation )
            {
                throw new Exception( "Headwater Elevation must be above Crest Elevation." );
            }
            return headWaterElevation - crestElevation;
        }
        
        /// <summary>
        /// Calculate tailwater feet above the crest
        /// </summary>
        /// <param name="tailWaterElevation">Tail Water, in ft</param>
        /// <param name="crestElevation">Crest elevation, Ec, in ft</param>
        /// <returns>Tailwater Height Above Crest (in ft)</returns>
        public double CalculateTailwaterHeightAboveCrest( double tailWaterElevation, double crestElevation )
       {    return tailWaterElevation - crestElevation;
       }
        /// <summary>
        /// Calculate flow area.
        /// </summary>
        /// <param name="headWaterHeightAboveCrest">Headwater Height Above Crest, (in ft)</param>
        /// <param name="crestLength">Crest length, in ft</param>
        /// <returns>Flow Area</returns>
        /// <exception cref="Exception">Throws an exception if crestLength is less than or equal to zero</exception>     
        virtual public double CalculateFlowArea( double headWaterHeightAboveCrest, double crestLength )
        {
            if( crestLength <= 0 )
            {
                throw new Exception( "Crest Length must be greater than zero." );
            }
            return  headWaterHeightAboveCrest * crestLength;
        }

        /// <summary>
        /// Calculate velocity in fps (is also a generic method of weir module)
        /// </summary>
        /// <param name="flowArea">Flow area, in sq ft</param>
        /// <param name="discharge">Discharge, Q, in cfs</param>
        /// <returns>Velocity</returns>
        public double CalculateVelocity( double flowArea, double discharge )
        {
            // A zero area returns zero velocity instead of dividing by zero.
            if (flowArea != 0)
            {
                return discharge / flowArea;
            }
            else
            {
                return 0;
            }
        }
    
        #endregion
        #region Helper Methods (1 protected)

        /// <summary>
        /// Calculate H value raised to the given power.
        /// </summary>
        /// <param name="headWaterHeightAboveCrest">Headwater Height Above  Crest (in ft)</param>
        /// <param name="factorN">Exponent applied to the headwater height</param>
        /// <returns>(Headwater height above the crest of the weir) to the power of factorN</returns>
        protected double FactorHGroup( double headWaterHeightAboveCrest, double factorN )
        {
            // A head at or below zero yields zero instead of passing a negative base to Math.Pow,
            // so discharge becomes zero rather than NaN.
            double headWaterHeightAboveCrestTo15 = 0;
            if( headWaterHeightAboveCrest > 0 )
            {
                headWaterHeightAboveCrestTo15 = Math.Pow( headWaterHeightAboveCrest, factorN );
            }
            return headWaterHeightAboveCrestTo15;
        }

        #endregion
    }
}

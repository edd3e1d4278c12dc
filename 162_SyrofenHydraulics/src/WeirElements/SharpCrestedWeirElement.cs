using System;

namespace Syrofen.Hydraulics.WeirElements
{
    /// <summary>
    /// Contains common methods for modeling weirs with sharp crests,
    /// as opposed to gradual crests.
    /// </summary>
    public abstract class SharpCrestedWeirElement : WeirElementBase
    {
        public SharpCrestedWeirElement()
        {

        }

        /// <summary>
        /// Calculate tailwater factor.
        /// </summary>
        /// <param name="tailWaterElevation">Tail water elevation in feet</param>
        /// <param name="headWaterElevation">Head water elevation in feet</param>
        /// <param name="crestElevation">Crest elevation in feet</param>
        /// <param name="power">2.5 is for weir element</param>
        /// <returns>Tail water factor.  Value between 0.0 and 1.0.</returns>
        protected double CalculateTailwaterFactor( double tailWaterElevation, double headWaterElevation, 
                                                   double crestElevation, double power )
        {
            // Calculate fraction of head water to tail water height above the crest.
            double tailWaterHeightAboveCrest = 0;

            // Tailwater below the crest counts as zero height, which means free flow.
            if( tailWaterElevation >= crestElevation )
            {
                tailWaterHeightAboveCrest = tailWaterElevation - crestElevation;
            }

            if( tailWaterHeightAboveCrest <= 0 )
            {
                return 1.0;
            }
            else
            {
                double headWaterHeightAboveCrest = 0;
                double headToTailWaterRatio = 0;

                headWaterHeightAboveCrest = headWaterElevation - crestElevation;
                // The 0.385 exponent reduces free-flow discharge as tailwater nears headwater. For
                // example, a ratio of 0.5 with power 2.5 gives (1 - 0.177)^0.385, about 0.93.
                if ( headWaterHeightAboveCrest > 0 )
                {    headToTailWaterRatio = Math.Pow( tailWaterHeightAboveCrest / headWaterHeightAboveCrest, power );
                }    
                return Math.Pow( (1.0 - headToTailWaterRatio), 0.385 );
            }
       }
    }
}

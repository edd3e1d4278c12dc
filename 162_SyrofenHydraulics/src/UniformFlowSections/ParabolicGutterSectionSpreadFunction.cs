using Syrofen.Support.NumericalMethods.RootFinding;
using System;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    public class ParabolicGutterSectionSpreadFunction : IOneDimensionalFunction
    {
        private double m_parabolicWidthB;
        private double m_parabolicHeightH;
        
        private double m_RoughnessCoefficient;
        private double m_Discharge;
        private double m_ChannelSlope;
        private double m_Conveyance;

        public ParabolicGutterSectionSpreadFunction(
            double parabolicHeightH,
            double parabolicWidthB,            
            double roughnessCoefficient,
            double discharge,
            double channelSlope)
        {
            m_parabolicHeightH = parabolicHeightH;
            m_parabolicWidthB = parabolicWidthB;
            
            m_RoughnessCoefficient = roughnessCoefficient;
            m_Discharge = discharge;
            m_ChannelSlope = channelSlope;
            if (m_ChannelSlope != 0)
            {
                // Target conveyance Q / sqrt(|S|); the slices below include the 1.49 Manning
                // factor, so both sides are in the same units.
                m_Conveyance = m_Discharge / Math.Sqrt(Math.Abs(m_ChannelSlope));
            }
            else
            {
                m_Conveyance = 0;
            }
        }

        public double FGivenX(double aSpread)
        {

            // Describes the profile y = 2H x / B - H x^2 / B^2, which rises from 0 at x = 0 to H
            // at x = B.
            var dVertComp = (2 * m_parabolicHeightH) / m_parabolicWidthB;
            var dHorzComp = (m_parabolicHeightH / (m_parabolicWidthB * m_parabolicWidthB));
            // sideSlopeY[0] is left at zero, so the first slice averages the curve height at the
            // edge with zero.
            var sideSlopeY= new double[11];
            Double dConveyance = 0;

            // Because it is "symmetric" around the central axiss, 
            // the GA function is treated on the top 
            // meaning, dVertComp is vertical descending comp, dHorzComp horizontal ascending comp
            for(var i = 1;i < 11; i++)
            {                 
                var dHoriComp = (i / 10.0) * aSpread;
                sideSlopeY[ i ] = dVertComp * dHoriComp
                    - ( dHorzComp * dHoriComp * dHoriComp );
                // remember to convert percent to slope rise/horizontal distance!!!
            }

            // go along the curve to calculate conveyance
            for (var i = 0; i < 10; ++i)
            {           
                // The spread is divided into 10 equal slices; each slice uses Manning's 1.49 / n *
                // width * depth^(5/3) with its mean depth.
                var dSpreadSlice = ( aSpread / 10);  // total width divide up by 10 short piece           
                var dSliceDepth = ( sideSlopeY[ i+1 ] + sideSlopeY[i]) / 2;

                // 1.49/n  --> Manning's factor
                // this is distance not slope,  since within the length of the width slice, 
                // in which flow is predominantly flat bottom with no sides.
                // Also the prupose of this is to figure out depth, and therefore depth is the height
                // and width is the hypotenus, The hypote ration does not affect this calculation,
                // in terms of conveyance's interaction with slope or distance, 
                dConveyance = dConveyance +                                         
                        (1.49 / m_RoughnessCoefficient) * dSpreadSlice * ( Math.Pow(dSliceDepth, 5.0 / 3.0) );

            }
            return m_Conveyance - dConveyance;  
        }

    }
}

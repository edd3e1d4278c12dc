using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    /// <summary>
    /// Function that, based on spread, calculates the depth
    /// </summary>
    public class ParabolicGutterSectionSpreadGivenDepthFunction : IOneDimensionalFunction
    {
        

        double m_parabolicWidthB;
        double m_parabolicHeightH;
        double m_Depth;

        public ParabolicGutterSectionSpreadGivenDepthFunction(
            double parabolicHeightH,
            double parabolicWidthB,
            double depth)
        {
            m_parabolicHeightH = parabolicHeightH;
            m_parabolicWidthB = parabolicWidthB;
            m_Depth = depth;
        }

        public double FGivenX(double aSpread)
        {
            double dVertComp = (2 * m_parabolicHeightH) / m_parabolicWidthB;

            double dHorzComp = (m_parabolicHeightH / (m_parabolicWidthB * m_parabolicWidthB));

            // Because it is "symmetric" around the central axis, 
            // the GA function is treated on the top 
            // meaning, dVertComp is vertical descending comp, dHorzComp horizontal ascending comp            
            // remember to convert percent to slope rise/horizontal distance!!!            

            double vertical = dVertComp * aSpread
                    - ( dHorzComp * aSpread * aSpread);

             
            // Zero when the profile height at aSpread equals the depth; past x = B the profile
            // falls again, so one depth has two roots and the bracket decides which one is found.
            return  m_Depth - vertical ;

            
        }
    }
}

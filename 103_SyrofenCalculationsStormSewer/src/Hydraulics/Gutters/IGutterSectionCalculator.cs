/*
 * Contract for gutter cross-section hydraulics. Each method takes the section data plus either a
 * depth or a flow, and returns a spread, a depth or a full result record.
 */
using Syrofen.Domain.StormSewer.Domain.Physical;
using Syrofen.Domain.StormSewer.Library.Gutters;

namespace Syrofen.Calculations.StormSewer.Hydraulics.Gutters
{
    public interface IGutterSectionCalculator
    {        
        double ComputeSpreadFromDepth (IGutterSectionData section, double depth);        
        double ComputeSpreadFromFlow(IGutterSectionData section, double flow);        
        double ComputeDepthFromFlow(IGutterSectionData section, double flow);
        /// <summary>
        /// This is the only method here that also takes a roughness, and the only one that returns
        /// a record rather than a single double.
        /// </summary>
        IGutterSectionDynamicResultRecord ComputeSectionForFlow(IGutterSectionData section, double flow, double roughness);        
    }
}

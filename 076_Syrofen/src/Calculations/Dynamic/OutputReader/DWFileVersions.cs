namespace Syrofen.Calculations.Dynamic.OutputReader
{
    /// <summary>
    /// Defines the versions of .dw (one or more results of profiling or time series)
    /// file that can be correctly read and understood by the FLDDecoder component.
    /// </summary>
    /// <remarks>
    /// The numerical value can be viewed as a version number in decimal format.
    /// Reading these version numbers in reverse order will read like a version number
    /// without periods.
    /// </remarks>
    public enum DWFileVersions
    {
        /// <summary>
        /// Indicates the version of the .dw file after Beta release. This version
        /// greatly comes from DWVersion0.97 for OW and .fld formats and adds RENDATIA and 
        /// TailWater simulation. See DW0.97 file spec for the details of .fld format.
        /// </summary>
        DWVersion101 = 101,
        /// <summary>
        /// Values are compared as plain integers, so a new version must be given a higher number.
        /// </summary>
        DWVersion102 = 102,//OWResultData.xls Header -> Add FileVersion

        /// <summary>
        /// 3/10/2007: the structure of the opt file follows .fld: Note that the numberOfelements should be be changed from Integer to Long.
        /// 4/5/2007: add Velocity. Add a structure to contain some new output options which are not directly related to elements. 
        /// 4/24/2007: public ResultType resultType; changed from short to int
        /// 6/19/2007: add Status to record if the section (pipe element) is empty/normal/surcharged.
        ///              add WaterLevelTimeSeriesData to track each manhole/tailWater's water elevations with time. 
        /// 7/23 return sanitary RENDATIA profile for WW engine.
        ///      9/11 return inletdrain structure for Inp command to create virtual sections and manholes - Catchbasins and inline storage.
        /// 10/20 BentleyStormCAD V8 i
        /// 12/19 Modified for InletInpCommand to save InletAttached returned by IIInlet because of a change in FLDEngineComponent::InpCommand().
        /// 02/29 Modified for InletInpCommand which will reinforce the new .xml settings for RENDATIAMinorLossOption. Ponds post 8-26 & Ditches
        /// 3/22 Returned pump.fldData
        /// 7/1 Added infiltration rates for data outputs.
        /// 8/12 Added design discharge for hydraulic structures as a trouble shooting hint.
        /// 8/12 Added passed-through flow for hydraulic structures as a trouble shooting hint.
        /// 
        /// Inp(for R9.10):        DRR problem: DW105
        /// Inp(for R8.10+):       1. Total Flow. 2. No Storage Inflow. 3.Generic Orifice. 4.Generic Weir.  5. PumpCapacity w/w pump 6. ForcedInvertOfIndependentElement 7.TailWater 8. Loop 9.Global Minor losses 
        /// 
        /// Inp(for OW V8i):       1. IIWeir  2.  IIOrifice
        /// 
        /// Inp(for R2007):        1. Inlet, HydrographJunction, Generic Junction : use 
        ///                        2. Inline Storage : 
        ///                        3. Catch Basin(Curb,Field,ContraintOutlet)
        ///                        4. Ditch, Ditch With Inlets
        /// </summary>
        DWVersion104 = 104,
        DWVersion105 = 105,
        DWVersion106 = 106,
        DWVersion107 = 107,
        DWVersion108 = 108,
        DWVersion109 = 109,
    }
}

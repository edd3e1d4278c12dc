/*
 * Collects the section names that input sections pass to their base constructor, e.g.
 * SwmmSectionNames.STORAGE for the storage section and SwmmSectionNames.REPORT for the report
 * section. Most names are upper case, but Polygons, H2S_Node and H2S_Pipe are mixed case and are
 * kept exactly as spelled.
 */
namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// Only constants are declared and the constructor sets no state, so the names are read through
    /// the type itself.
    /// </summary>
    public class SwmmSectionNames
    {
        public const string TITLE          = "TITLE";
        public const string OPTIONS        = "OPTIONS";
        public const string JUNCTIONS      = "JUNCTIONS";
        public const string COORDINATES    = "COORDINATES";
        public const string CONDUITS       = "CONDUITS";
        public const string XSECTIONS      = "XSECTIONS";
        public const string OUTFALLS       = "OUTFALLS";
        public const string DIVIDERS       = "DIVIDERS";
        public const string TIMESERIES     = "TIMESERIES";
        public const string INFLOWS        = "INFLOWS";
        public const string STORAGE        = "STORAGE";
        public const string CURVES         = "CURVES";
        public const string OUTLETS        = "OUTLETS";
        public const string LOSSES         = "LOSSES";
        public const string TRANSECTS      = "TRANSECTS";
        public const string VERTICES       = "VERTICES";
        public const string INFILTRATION   = "INFILTRATION";
        public const string SUBAREAS       = "SUBAREAS";
        public const string SUBCATCHMENTS  = "SUBCATCHMENTS";
        /// <summary>
        /// Spelled in mixed case unlike its neighbours; if names are compared case-sensitively,
        /// this exact spelling has to be matched.
        /// </summary>
        public const string POLYGONS       = "Polygons";
        public const string RAINGAGES      = "RAINGAGES";
        public const string PUMPS          = "PUMPS";
        public const string ORIFICES       = "ORIFICES";
        public const string WEIRS          = "WEIRS";
        public const string POLLUTANTS     = "POLLUTANTS";
        public const string AQUIFERS       = "AQUIFERS";
        public const string GROUNDWATER    = "GROUNDWATER";
        public const string BUILDUP        = "BUILDUP";
        public const string LANDUSES       = "LANDUSES";
        public const string WASHOFF        = "WASHOFF";
        public const string COVERAGES      = "COVERAGES";
        public const string EVAPORATION    = "EVAPORATION";
        public const string CONTROLS       = "CONTROLS";
        public const string RDII           = "RDII";
        /// <summary>
        /// Shares the value HYDROGRAPHS with RTKUnitHydrographs, so both constants name the same
        /// section.
        /// </summary>
        public const string HYDROGRAPHS    = "HYDROGRAPHS";
        public const string TREATMENT      = "TREATMENT";
        public const string LOADINGS       = "LOADINGS";
        public const string REPORT         = "REPORT";
        public const string TEMPERATURE    = "TEMPERATURE";
        public const string PATTERNS       = "PATTERNS";
        public const string SNOWPACK       = "SNOWPACK";
        public const string FILES          = "FILES";
        /// <summary>
        /// Used by SwmmRTKUnitHydrographInputSection; because it equals HYDROGRAPHS, that section
        /// is created with the HYDROGRAPHS name.
        /// </summary>
        public const string RTKUnitHydrographs = "HYDROGRAPHS";
        public const string DWF            = "DWF";
        public const string LID_CONTROLS   = "LID_CONTROLS";
        public const string LID_USAGE      = "LID_USAGE";
        public const string INLET_CURVE    = "INLET_CURVE";
        /// <summary>
        /// H2S_Node and H2S_Pipe keep their mixed-case spelling.
        /// </summary>
        public const string H2S_NODE       = "H2S_Node";
        public const string H2S_PIPE       = "H2S_Pipe";
        public const string ADJUSTMENTS	   = "ADJUSTMENTS";
        public const string EVENTS		   = "EVENTS";
        public const string GWF            = "GWF";
        
        public SwmmSectionNames() { }
    }
}

/*
 * Groups string constants for file extensions without a leading dot, including the two-part forms
 * stsw.inp and stsw.map.
 */
namespace Syrofen.Calculations.SWMM5.Flood
{
    public struct SwmmFloodFileTypes
    {
        public const string INP = "inp";
        public const string STSW_INP = "stsw.inp";
        public const string SWM = "swm";
        public const string SW2 = "sw2";
        public const string MAP = "map";
        public const string STSW_MAP = "stsw.map";
        public const string RPT = "rpt";
        public const string HDF = "hdf5";
    }
}

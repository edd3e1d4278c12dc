/*
 * Holds the option keys looked up in these files. Reading STORMWATER_DAT triggers loading the file
 * it names, and MODEL_CONFIGURATION values are turned into full paths relative to the directory of
 * the file being read.
 */
namespace Syrofen.Calculations.SWMM5.Flood.Support
{
    public static class ActionSoftStrings
    {
        public const string NOMFICH_IN_BASIN = "IN_BASIN";
        public const string NOMFICH_ROOT = "ROOT";
        public const string NOMFICH_ROOT_SRT = "ROOT_SRT";
        public const string NOMFICH_SURF_DAT = "SURF_DAT";
        public const string NOMFICH_BASIN_DATA = "BASIN_DATA";
        public const string NOMFICH_BASIN_HDF = "BASIN_HDF";
        public const string NOMFICH_BASIN_FIN = "BASIN_FIN";
        public const string NOMFICH_BASIN_GEOMETRY = "BASIN_GEOMETRY";
        public const string NOMFICH_IN_MODEL = "IN_MODEL";
        public const string NOMFICH_RUNOFF_DATA = "RUNOFF_DATA";
        public const string NOMFICH_RUNOFF_HDF = "RUNOFF_HDF";
        public const string NOMFICH_RUNOFF_FIN = "RUNOFF_FIN";
        public const string NOMFICH_STORMWATER_DAT = "STORMWATER_DAT";
        public const string NOMFICH_STORMWATER_HDF = "STORMWATER_HDF";

        public const string STORMWATER_DAT_MODEL_CONFIGURATION = "MODEL_CONFIGURATION";

    }
}

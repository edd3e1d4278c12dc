// Stand-in for the native half of this plug-in: the CAD host's (MicroStation's) MDL and XFM
// functions that the publisher's persistence strategy calls. There is no CAD host here: the raster
// preferences are a block of memory kept by this stand-in (saved nowhere), configuration flags are
// read from the process environment ("1" or "true" sets one), no model has a name, and XFM defines
// no feature, so no export definition names one and no feature is a sub-feature of another.
using System;
using System.Runtime.InteropServices;

namespace Bentley.Ustn
{
    /// <summary>The host's native model reference; opaque here (none is ever handed out).</summary>
    public struct DgnModelRef { }
}

namespace Bentley.Map.Mobile.DgnECPlugin
{
    /// <summary>The host's native definition of a feature being exported; opaque here.</summary>
    public struct DataExportFeatureDefinition { }

    internal static unsafe class NativeMethods
    {
        /// <summary>The raster user preferences, as ints (the publisher writes at offset 565).</summary>
        private const int RASTER_USERPREFS_INTS = 1024;
        private static readonly IntPtr s_rasterUserprefs = Marshal.AllocHGlobal(RASTER_USERPREFS_INTS * sizeof(int));

        internal static void* mdlRasterUserprefs_get()
        {
            return (void*)s_rasterUserprefs;
        }

        /// <summary>Nowhere to save them without the host: SUCCESS, nothing written.</summary>
        internal static int mdlRasterUserprefs_save(int flags)
        {
            return 0;
        }

        /// <summary>Whether the configuration variable is set to "1" or "true".</summary>
        internal static bool bx(string configVariable)
        {
            string value = (Environment.GetEnvironmentVariable(configVariable) ?? string.Empty).Trim();
            return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>No model is open: an error status, and no name.</summary>
        internal static int mdlModelRef_getModelName(Bentley.Ustn.DgnModelRef* modelRef, char** name)
        {
            *name = null;
            return -1;
        }

        internal static void dlmSystem_mdlFree(void* memory)
        {
        }

        /// <summary>XFM defines no feature here: no export definition names one.</summary>
        internal static int xfmDataExport_getFeatureName(DataExportFeatureDefinition* featureDef, char** name)
        {
            *name = null;
            return -1;
        }

        /// <summary>XFM defines no feature here, so none is a sub-feature of another.</summary>
        internal static bool xfmFeature_isSubFeature(string featureName, string parentFeatureName)
        {
            return false;
        }
    }
}

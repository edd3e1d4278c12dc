/*
 * Registers managed hooks with the XFM system and forwards feature queries to Module1. Each Set
 * method passes a function code and a Module1 function pointer to xfmSystem_setFunction. The hook
 * methods with matching names only write an Info line through the shared static logger.
 */
using log4net;

namespace Bentley.Map.Mobile.NativeApiWrapper
{
    public static class XfmHelper
    {
        /// <summary>
        /// Function codes that choose which XFM slot each pointer fills; each Set method uses one.
        /// </summary>
        private const int IsReadyFunction = 1000;
        private const int OpenMasterFileEndFunction = 2011;

        private static ILog s_log = LogManager.GetLogger(typeof (XfmHelper));

        public static bool XfmIsReady()
        {
            // Only a return of exactly 1 counts as ready; 0 or any other value gives false.
            return 1 == Module1.xfmSystem_isSystemReady();
        }

        /// <summary>The names of the features the XFM project defines (written for 047, which calls it).</summary>
        public static System.Collections.Generic.List<string> GetAllFeatureNames(bool sessionFeaturesOnly)
        {
            return Module1.xfmFeature_getAllNames(sessionFeaturesOnly);
        }

        /// <summary>A property's display name; null when none is defined (written for 047, which calls it).</summary>
        public static string GetPropertyDefDisplayName(string featureName, string propertyName)
        {
            return Module1.xfmProperty_getDisplayName(featureName, propertyName);
        }

        public static unsafe void SetXfmIsReadyHook()
        {
            Module1.xfmSystem_setFunction(IsReadyFunction, (void*)Module1.XfmIsReadyHookFunction);
        }

        public static void XfmIsReadyHook()
        {
            s_log.Info("XfmIsReadyHook called");
        }

        public static unsafe void SetXfmOpenMasterfileEndHook()
        {
            Module1.xfmSystem_setFunction(OpenMasterFileEndFunction, (void*)Module1.XfmOpenMasterfileEndHookFunction);
        }

        public static void XfmOpenMasterfileEndHook()
        {
            s_log.Info("XfmOpenMasterfileEndHook called");
        }
    }
}

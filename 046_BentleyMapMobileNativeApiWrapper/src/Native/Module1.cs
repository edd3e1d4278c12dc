// Stand-in for the native half of this mixed-mode module: the CAD host's (MicroStation's) MDL,
// XFM and GeoCoord functions and the maker's native publishing to CONNECT. There is no CAD host
// here, so this stand-in sends no key-in, shows no message (it writes both to the trace and says
// they went nowhere), has no active model (not 3D, no coordinate system), reports the XFM system
// as not ready (no feature is defined), has no open design file, no view displaying patterns and
// nobody signed in to CONNECT, refuses every licence check and publishes nothing (and says so).
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Bentley.GeoCoordinates
{
    /// <summary>The native geographic coordinate system; opaque here (none is ever handed out).</summary>
    public struct BaseGCS { }
}

namespace Bentley.Map.Mobile.NativeApiWrapper
{
    internal static unsafe class Module1
    {
        private const string NoHost = "No CAD host is loaded (native stand-in): ";

        internal static int mdlInput_sendKeyin(sbyte* keyin, int literal, int position, int taskId)
        {
            Trace.WriteLine(NoHost + "key-in not sent: " + new string(keyin));
            return -1;
        }

        internal static int mdlInput_sendSynchronizedKeyin(sbyte* keyin, int literal, int position, int taskId)
        {
            Trace.WriteLine(NoHost + "synchronized key-in not sent: " + new string(keyin));
            return -1;
        }

        internal static void mdlOutput_messageCenterW(int priority, char* brief, char* detailed, int openAlertBox)
        {
            Trace.WriteLine(NoHost + "message not shown (priority " + priority + "): "
                + (brief == null ? "" : new string(brief)) + " / " + (detailed == null ? "" : new string(detailed)));
        }

        /// <summary>No active model: answers 0 (not 3D).</summary>
        internal static int mdlActiveModel_is3d()
        {
            return 0;
        }

        /// <summary>No active model: a null model reference.</summary>
        internal static void* mdlModelRef_getActive()
        {
            return null;
        }

        /// <summary>A null model has no geographic coordinate system.</summary>
        internal static void* PsActiveGCS(void* modelRef, bool primaryCoordSys)
        {
            return null;
        }

        /// <summary>Never reached: no coordinate system is ever handed out.</summary>
        internal static char* GCS_getName(Bentley.GeoCoordinates.BaseGCS* gcs)
        {
            throw new InvalidOperationException(NoHost + "there is no coordinate system to name.");
        }

        internal static void dlmSystem_mdlFree(void* memory)
        {
        }

        /// <summary>The XFM system is never ready without its host.</summary>
        internal static int xfmSystem_isSystemReady()
        {
            return 0;
        }

        internal static int xfmSystem_setFunction(int functionId, void* function)
        {
            Trace.WriteLine(NoHost + "XFM hook " + functionId + " not installed.");
            return -1;
        }

        private delegate void HookFunction();
        private static readonly HookFunction s_isReadyHook = XfmHelper.XfmIsReadyHook;
        private static readonly HookFunction s_openMasterfileEndHook = XfmHelper.XfmOpenMasterfileEndHook;

        /// <summary>The native trampolines that call the managed hooks.</summary>
        internal static IntPtr XfmIsReadyHookFunction = Marshal.GetFunctionPointerForDelegate(s_isReadyHook);
        internal static IntPtr XfmOpenMasterfileEndHookFunction = Marshal.GetFunctionPointerForDelegate(s_openMasterfileEndHook);

        /// <summary>The host's product licence check: there is no licence server here, so it always refuses.</summary>
        internal static bool mdlLicense_isProductLicensed(string productVersion)
        {
            Trace.WriteLine(NoHost + "the product licence (version " + productVersion + ") cannot be checked; refused.");
            return false;
        }

        /// <summary>The maker's native publishing to CONNECT: nothing is published; returns the failure code -1.</summary>
        internal static int publishToConnect(string fileName, Guid projectGuid)
        {
            Trace.WriteLine("The native CONNECT publishing is not available (stand-in): " + fileName + " was not published.");
            return -1;
        }

        /// <summary>No design file is open without a host: an empty name.</summary>
        internal static string mdlSystem_getCurrMasterFileName()
        {
            return string.Empty;
        }

        /// <summary>No view is open: patterns are not displayed.</summary>
        internal static bool mdlView_getDisplayPatterns()
        {
            return false;
        }

        /// <summary>A null model has no working units to scale by.</summary>
        internal static double mdlModelRef_getUorPerMeter(void* modelRef)
        {
            if (modelRef == null)
                throw new InvalidOperationException(NoHost + "there is no active model to scale.");
            return 0;
        }

        /// <summary>No XFM project is loaded: it defines no feature.</summary>
        internal static System.Collections.Generic.List<string> xfmFeature_getAllNames(bool sessionFeaturesOnly)
        {
            return new System.Collections.Generic.List<string>();
        }

        /// <summary>No XFM project is loaded: no property definition has a display name.</summary>
        internal static string xfmProperty_getDisplayName(string featureName, string propertyName)
        {
            return null;
        }

        /// <summary>Nobody is signed in to CONNECT without the host's client.</summary>
        internal static bool connect_isUserSessionActive()
        {
            return false;
        }
    }
}

// Stand-in for the native half of this mixed-mode module: the CAD host's design-file library (the
// MDL functions behind Module1 and the native DgnFile, DgnModelRef and IElementRef records), which
// runs only inside the host and can't be had. There is no host here: no key-in is run, no design file
// is created, opened or published and no provenance is written; each call says so on the part's log
// and answers "nothing" (null handles, false, a non-zero status). No native record is ever handed out,
// so the element accessors are never reached; they refuse.
using System;

namespace Bentley.IModelToolkit.DgnUtilities
{
    /// <summary>The host's native records; opaque here (none is ever handed out).</summary>
    public struct DgnFile { }
    public struct DgnModelRef { }
    public struct IElementRef { }

    /// <summary>The host's provenance operations.</summary>
    public enum OPERATION_TYPE
    {
        EXTRACT,
        TRANSFORM
    }

    internal static unsafe class Module1
    {
        internal const string NoHost = "The design-file host (MicroStation and its design-file library) is not available here";

        internal static void SaysNoHost(string what)
        {
            DgnUtilitiesLogger.Log.info(NoHost + ": " + what);
        }

        /// <summary>Would run the key-in in the host; none runs.</summary>
        internal static void mdlInput_sendSynchronizedKeyin(sbyte* keyin, int literal, int inputq, int taskId)
        {
            SaysNoHost("the key-in '" + new string(keyin) + "' is not run.");
        }

        internal static void mdlModelRef_freeWorking(DgnModelRef* modelRef)
        {
        }

        /// <summary>The host's active design file: none.</summary>
        internal static DgnFile* fd()
        {
            return null;
        }

        /// <summary>The host's active model: none.</summary>
        internal static DgnModelRef* fh()
        {
            return null;
        }

        internal static int elementRef_getElemType(IElementRef* elementRef) { throw new InvalidOperationException(NoHost + "."); }
        internal static uint elementRef_getFilePos(IElementRef* elementRef) { throw new InvalidOperationException(NoHost + "."); }
        internal static ulong elementRef_getElemID(IElementRef* elementRef) { throw new InvalidOperationException(NoHost + "."); }
    }
}

/*
 * Exposes a static copy entry point that passes both pointers to this struct, in the order given,
 * straight to Module1.aun and returns nothing.
 */
namespace StandardNative {
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct NativeCopyOperator
    {
        [System.Runtime.CompilerServices.SpecialName]
        public unsafe static void CopyOperands(StandardNative.NativeCopyOperator* s, StandardNative.NativeCopyOperator* t)
        {
            Module1.aun(s, t);
        }
    }
}

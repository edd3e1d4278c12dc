/*
 * Exposes a static move entry point that passes both pointers to this struct, in the order given,
 * straight to Module1.ayq and returns nothing.
 */
namespace StandardNative {
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct NativeMoveOperator
    {
        [System.Runtime.CompilerServices.SpecialName]
        public unsafe static void MoveOperands(StandardNative.NativeMoveOperator* s, StandardNative.NativeMoveOperator* t)
        {
            Module1.ayq(s, t);
        }
    }
}

/*
 * Exposes a static swap entry point that passes both pointers to this struct, in the order given,
 * straight to Module1.blt and returns nothing.
 */
namespace StandardNative {
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct NativeSwapOperator
    {
        [System.Runtime.CompilerServices.SpecialName]
        public unsafe static void SwapOperands(StandardNative.NativeSwapOperator* s, StandardNative.NativeSwapOperator* t)
        {
            Module1.blt(s, t);
        }
    }
}

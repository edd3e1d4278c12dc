/*
 * Exposes a static compare entry point that passes both pointers to this struct, in the order
 * given, straight to Module1.bkw and returns nothing.
 */
namespace StandardNative {
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct NativeCompareOperator
    {
        [System.Runtime.CompilerServices.SpecialName]
        public unsafe static void CompareOperands(StandardNative.NativeCompareOperator* s, StandardNative.NativeCompareOperator* t)
        {
            Module1.bkw(s, t);
        }
    }
}

// Stand-in for the native OpenGL functions of the device's C++ half that the managed half calls:
// the renderer is not on this machine, so each call draws nothing and queries answer with
// nothing (0, false, null).
using StandardNative;

internal partial class Module1
{
    /// <summary>
    /// Like each draw call in this class, the body is empty: the recorder pointer is never
    /// dereferenced, so a null CDrawingRecorder* passes through without fault, and no double or int
    /// argument is checked.
    /// </summary>
    internal static unsafe void DrawOutlineCircle(CDrawingRecorder* arg0, double arg1, double arg2, double arg3, int arg4) { }
    /// <summary>
    /// The ellipse form takes one more double than the circle form. Both are empty, so no argument,
    /// including the trailing int, has any effect.
    /// </summary>
    internal static unsafe void DrawOutlineEllipse(CDrawingRecorder* arg0, double arg1, double arg2, double arg3, double arg4, int arg5) { }
    /// <summary>
    /// The partial forms take two further doubles after the circle's or ellipse's own values. Like
    /// the whole forms, they return without touching the recorder.
    /// </summary>
    internal static unsafe void DrawOutlinePartialCircle(CDrawingRecorder* arg0, double arg1, double arg2, double arg3, double arg4, double arg5, int arg6) { }
    internal static unsafe void DrawOutlinePartialEllipse(CDrawingRecorder* arg0, double arg1, double arg2, double arg3, double arg4, double arg5, double arg6, int arg7) { }
    /// <summary>
    /// The solid variants match the outline ones parameter for parameter, so a call can switch
    /// between outline and solid without changing its arguments. Both kinds do nothing.
    /// </summary>
    internal static unsafe void DrawSolidCircle(CDrawingRecorder* arg0, double arg1, double arg2, double arg3, int arg4) { }
    internal static unsafe void DrawSolidEllipse(CDrawingRecorder* arg0, double arg1, double arg2, double arg3, double arg4, int arg5) { }
    internal static unsafe void DrawSolidPartialCircle(CDrawingRecorder* arg0, double arg1, double arg2, double arg3, double arg4, double arg5, int arg6) { }
    internal static unsafe void DrawSolidPartialEllipse(CDrawingRecorder* arg0, double arg1, double arg2, double arg3, double arg4, double arg5, double arg6, int arg7) { }
    /// <summary>
    /// DrawSolidRing has no outline counterpart; its four doubles and int are ignored.
    /// </summary>
    internal static unsafe void DrawSolidRing(CDrawingRecorder* arg0, double arg1, double arg2, double arg3, double arg4, int arg5) { }
    /// <summary>
    /// Always returns a null pointer, whatever the rectangle, format and type, and allocates
    /// nothing. A caller that reads pixels from the result must test for null first, and there is
    /// no buffer for it to free.
    /// </summary>
    internal static unsafe void* ReadPixels(CFramebufferManager* arg0, int arg1, int arg2, int arg3, int arg4, uint arg5, uint arg6, int arg7) { return null; }
    /// <summary>
    /// Keeps no state, so calling it twice, or before any feedback buffer exists, has no effect.
    /// </summary>
    internal static unsafe void ReleaseFeedbackBuffer(CFeedback* arg0) { }
    /// <summary>
    /// aun takes two NativeCopyOperator pointers and reads neither. ayq, bkw and blt have the same
    /// two-pointer shape for their own operator types and are just as empty.
    /// </summary>
    internal static unsafe void aun(NativeCopyOperator* arg0, NativeCopyOperator* arg1) { }
    /// <summary>
    /// Returns default(uint), which is 0, for every input, so two calls with different arguments
    /// give the same value.
    /// </summary>
    internal static unsafe uint awt(CDisplayListManager* arg0, uint arg1, float arg2, float arg3, uint arg4) { return default(uint); }
    internal static unsafe void ayq(NativeMoveOperator* arg0, NativeMoveOperator* arg1) { }
    /// <summary>
    /// The four beg overloads differ by element type and count. Since all are empty, the choice
    /// matters only if a body is added. C# picks by argument types: beg(p, 1f, 2f) binds to the
    /// float form; beg(p, 1f, 2.0) binds to the double form, since double never converts implicitly
    /// to float; beg(p, 1, 2) binds to the float form, because int converts to both and float
    /// converts to double.
    /// </summary>
    internal static unsafe void beg(CPrimitiveDrawing* arg0, double arg1, double arg2) { }
    internal static unsafe void beg(CPrimitiveDrawing* arg0, double arg1, double arg2, double arg3) { }
    internal static unsafe void beg(CPrimitiveDrawing* arg0, float arg1, float arg2) { }
    internal static unsafe void beg(CPrimitiveDrawing* arg0, float arg1, float arg2, float arg3) { }
    /// <summary>
    /// The beh overloads share their first six parameters and add trailing pointers one at a time,
    /// so the argument count alone selects the overload. None of them reads the buffers behind its
    /// pointers.
    /// </summary>
    internal static unsafe void beh(CPrimitiveDrawing* arg0, void* arg1, int arg2, byte* arg3, int arg4, bool arg5) { }
    internal static unsafe void beh(CPrimitiveDrawing* arg0, void* arg1, int arg2, byte* arg3, int arg4, bool arg5, bool* arg6) { }
    internal static unsafe void beh(CPrimitiveDrawing* arg0, void* arg1, int arg2, byte* arg3, int arg4, bool arg5, bool* arg6, double* arg7) { }
    internal static unsafe void beh(CPrimitiveDrawing* arg0, void* arg1, int arg2, byte* arg3, int arg4, bool arg5, bool* arg6, double* arg7, bool* arg8) { }
    /// <summary>
    /// bej has a single form; its pointer, int and bool arguments are accepted and ignored.
    /// </summary>
    internal static unsafe void bej(CPrimitiveDrawing* arg0, double* arg1, int* arg2, int arg3, bool arg4, bool* arg5, bool* arg6, byte* arg7, bool arg8, bool arg9, int arg10, int arg11) { }
    /// <summary>
    /// Each of the seven bek overloads has a different parameter count (6, 7, 8, 9, 10, 11 and 14),
    /// so no call is ambiguous between them. All return at once.
    /// </summary>
    internal static unsafe void bek(CPrimitiveDrawing* arg0, uint arg1, double* arg2, byte* arg3, int arg4, bool arg5) { }
    internal static unsafe void bek(CPrimitiveDrawing* arg0, uint arg1, double* arg2, byte* arg3, int arg4, bool arg5, bool* arg6) { }
    internal static unsafe void bek(CPrimitiveDrawing* arg0, uint arg1, double* arg2, byte* arg3, int arg4, bool arg5, bool* arg6, double arg7, double arg8) { }
    internal static unsafe void bek(CPrimitiveDrawing* arg0, uint arg1, double* arg2, byte* arg3, int arg4, bool arg5, bool* arg6, double arg7, double arg8, byte* arg9) { }
    internal static unsafe void bek(CPrimitiveDrawing* arg0, uint arg1, double* arg2, byte* arg3, int arg4, bool arg5, bool* arg6, double* arg7, double* arg8, double arg9, double arg10) { }
    internal static unsafe void bek(CPrimitiveDrawing* arg0, uint arg1, double* arg2, byte* arg3, int arg4, bool arg5, bool* arg6, double* arg7, double* arg8, double arg9, double arg10, byte* arg11, double arg12, double arg13) { }
    internal static unsafe void bek(CPrimitiveDrawing* arg0, uint arg1, double* arg2, byte* arg3, int arg4, bool arg5, double arg6, double arg7) { }
    /// <summary>
    /// bel repeats the bek layout with seven overloads of 6, 7, 8, 9, 10, 11 and 12 parameters, and
    /// some end in a bool* where bek has a byte*. None writes through any pointer, so memory a
    /// caller passes in keeps whatever it held.
    /// </summary>
    internal static unsafe void bel(CPrimitiveDrawing* arg0, uint arg1, double* arg2, byte* arg3, int arg4, bool arg5) { }
    internal static unsafe void bel(CPrimitiveDrawing* arg0, uint arg1, double* arg2, byte* arg3, int arg4, bool arg5, bool* arg6) { }
    internal static unsafe void bel(CPrimitiveDrawing* arg0, uint arg1, double* arg2, byte* arg3, int arg4, bool arg5, bool* arg6, double arg7, double arg8) { }
    internal static unsafe void bel(CPrimitiveDrawing* arg0, uint arg1, double* arg2, byte* arg3, int arg4, bool arg5, bool* arg6, double arg7, double arg8, bool* arg9) { }
    internal static unsafe void bel(CPrimitiveDrawing* arg0, uint arg1, double* arg2, byte* arg3, int arg4, bool arg5, bool* arg6, double* arg7, double* arg8, double arg9, double arg10) { }
    internal static unsafe void bel(CPrimitiveDrawing* arg0, uint arg1, double* arg2, byte* arg3, int arg4, bool arg5, bool* arg6, double* arg7, double* arg8, double arg9, double arg10, bool* arg11) { }
    internal static unsafe void bel(CPrimitiveDrawing* arg0, uint arg1, double* arg2, byte* arg3, int arg4, bool arg5, double arg6, double arg7) { }
    internal static unsafe void bem(CPrimitiveDrawing* arg0, double arg1, double arg2, double arg3, double arg4) { }
    internal static unsafe void bem(CPrimitiveDrawing* arg0, double arg1, double arg2, double arg3, double arg4, double arg5, double arg6) { }
    internal static unsafe void bem(CPrimitiveDrawing* arg0, float arg1, float arg2, float arg3, float arg4) { }
    internal static unsafe void bem(CPrimitiveDrawing* arg0, float arg1, float arg2, float arg3, float arg4, float arg5, float arg6) { }
    /// <summary>
    /// Two bep overloads take eleven parameters and differ only in the ninth: long versus double*.
    /// A null literal there selects the double* form, since null converts to a pointer but not to
    /// long. The literal 0 selects the long form, since an integer literal does not convert to a
    /// pointer.
    /// </summary>
    internal static unsafe void bep(CPrimitiveDrawing* arg0, void* arg1, int arg2, byte* arg3, int* arg4, int arg5, bool arg6) { }
    internal static unsafe void bep(CPrimitiveDrawing* arg0, void* arg1, int arg2, byte* arg3, int* arg4, int arg5, bool arg6, bool* arg7) { }
    internal static unsafe void bep(CPrimitiveDrawing* arg0, void* arg1, int arg2, byte* arg3, int* arg4, int arg5, bool arg6, bool* arg7, long arg8, byte* arg9, byte* arg10) { }
    internal static unsafe void bep(CPrimitiveDrawing* arg0, void* arg1, int arg2, byte* arg3, int* arg4, int arg5, bool arg6, bool* arg7, double* arg8) { }
    internal static unsafe void bep(CPrimitiveDrawing* arg0, void* arg1, int arg2, byte* arg3, int* arg4, int arg5, bool arg6, bool* arg7, double* arg8, byte* arg9, byte* arg10) { }
    internal static unsafe void bep(CPrimitiveDrawing* arg0, void* arg1, int arg2, byte* arg3, int* arg4, int arg5, bool arg6, bool* arg7, double* arg8, byte* arg9, byte* arg10, double arg11) { }
    /// <summary>
    /// ber and beu both begin with the same seven parameters as the shortest bep and differ from
    /// each other only in what follows the first bool*. All six bodies are empty.
    /// </summary>
    internal static unsafe void ber(CPrimitiveDrawing* arg0, void* arg1, int arg2, byte* arg3, int* arg4, int arg5, bool arg6) { }
    internal static unsafe void ber(CPrimitiveDrawing* arg0, void* arg1, int arg2, byte* arg3, int* arg4, int arg5, bool arg6, bool* arg7) { }
    internal static unsafe void ber(CPrimitiveDrawing* arg0, void* arg1, int arg2, byte* arg3, int* arg4, int arg5, bool arg6, bool* arg7, bool* arg8, byte* arg9) { }
    internal static unsafe void beu(CPrimitiveDrawing* arg0, void* arg1, int arg2, byte* arg3, int* arg4, int arg5, bool arg6) { }
    internal static unsafe void beu(CPrimitiveDrawing* arg0, void* arg1, int arg2, byte* arg3, int* arg4, int arg5, bool arg6, bool* arg7) { }
    internal static unsafe void beu(CPrimitiveDrawing* arg0, void* arg1, int arg2, byte* arg3, int* arg4, int arg5, bool arg6, bool* arg7, bool* arg8) { }
    /// <summary>
    /// bev and bew each have double and float forms with four and five values, and they resolve
    /// like beg: all-int arguments bind to the float form.
    /// </summary>
    internal static unsafe void bev(CPrimitiveDrawing* arg0, double arg1, double arg2, double arg3, double arg4) { }
    internal static unsafe void bev(CPrimitiveDrawing* arg0, double arg1, double arg2, double arg3, double arg4, double arg5) { }
    internal static unsafe void bev(CPrimitiveDrawing* arg0, float arg1, float arg2, float arg3, float arg4) { }
    internal static unsafe void bev(CPrimitiveDrawing* arg0, float arg1, float arg2, float arg3, float arg4, float arg5) { }
    internal static unsafe void bew(CPrimitiveDrawing* arg0, double arg1, double arg2, double arg3, double arg4) { }
    internal static unsafe void bew(CPrimitiveDrawing* arg0, double arg1, double arg2, double arg3, double arg4, double arg5) { }
    internal static unsafe void bew(CPrimitiveDrawing* arg0, float arg1, float arg2, float arg3, float arg4) { }
    internal static unsafe void bew(CPrimitiveDrawing* arg0, float arg1, float arg2, float arg3, float arg4, float arg5) { }
    /// <summary>
    /// The six bey overloads take a char* after the uint and range from 10 to 15 parameters, each
    /// count used once. The text behind the char* is never read, so its length and termination do
    /// not matter here.
    /// </summary>
    internal static unsafe void bey(CPrimitiveDrawing* arg0, uint arg1, char* arg2, double* arg3, double* arg4, double* arg5, byte* arg6, int* arg7, int arg8, bool arg9) { }
    internal static unsafe void bey(CPrimitiveDrawing* arg0, uint arg1, char* arg2, double* arg3, double* arg4, double* arg5, byte* arg6, int* arg7, int arg8, bool arg9, bool* arg10) { }
    internal static unsafe void bey(CPrimitiveDrawing* arg0, uint arg1, char* arg2, double* arg3, double* arg4, double* arg5, byte* arg6, int* arg7, int arg8, bool arg9, bool* arg10, double arg11, double arg12) { }
    internal static unsafe void bey(CPrimitiveDrawing* arg0, uint arg1, char* arg2, double* arg3, double* arg4, double* arg5, byte* arg6, int* arg7, int arg8, bool arg9, bool* arg10, double arg11, double arg12, double* arg13) { }
    internal static unsafe void bey(CPrimitiveDrawing* arg0, uint arg1, char* arg2, double* arg3, double* arg4, double* arg5, byte* arg6, int* arg7, int arg8, bool arg9, bool* arg10, double arg11, double arg12, double* arg13, byte* arg14) { }
    internal static unsafe void bey(CPrimitiveDrawing* arg0, uint arg1, char* arg2, double* arg3, double* arg4, double* arg5, byte* arg6, int* arg7, int arg8, bool arg9, double arg10, double arg11) { }
    /// <summary>
    /// Of the four bfa overloads, the 11- and 12-parameter forms differ at the eighth parameter,
    /// bool against double*. Every form ignores its arguments.
    /// </summary>
    internal static unsafe void bfa(CPrimitiveDrawing* arg0, double* arg1, byte* arg2, int* arg3, int arg4, bool arg5, bool* arg6) { }
    internal static unsafe void bfa(CPrimitiveDrawing* arg0, double* arg1, byte* arg2, int* arg3, int arg4, bool arg5, bool* arg6, bool arg7, double arg8, uint arg9, bool arg10) { }
    internal static unsafe void bfa(CPrimitiveDrawing* arg0, double* arg1, byte* arg2, int* arg3, int arg4, bool arg5, bool* arg6, double* arg7, bool arg8, double arg9, uint arg10, bool arg11) { }
    internal static unsafe void bfa(CPrimitiveDrawing* arg0, double* arg1, byte* arg2, int* arg3, int arg4, bool arg5, bool* arg6, double* arg7, bool arg8, double arg9, uint arg10, bool arg11, bool* arg12) { }
    /// <summary>
    /// From here to bgd, each call takes the drawing pointer plus at most eight plain values and
    /// does nothing with any of them.
    /// </summary>
    internal static unsafe void bfd(CPrimitiveDrawing* arg0, double arg1, double arg2) { }
    internal static unsafe void bfe(CPrimitiveDrawing* arg0, int arg1, int arg2, int arg3, int arg4) { }
    /// <summary>
    /// The argument-free calls take only the pointer, which none of them dereferences, so their
    /// call order has no effect.
    /// </summary>
    internal static unsafe void bff(CPrimitiveDrawing* arg0) { }
    internal static unsafe void bfg(CPrimitiveDrawing* arg0) { }
    internal static unsafe void bfh(CPrimitiveDrawing* arg0, double arg1, double arg2) { }
    internal static unsafe void bfi(CPrimitiveDrawing* arg0) { }
    internal static unsafe void bfj(CPrimitiveDrawing* arg0) { }
    internal static unsafe void bfl(CPrimitiveDrawing* arg0) { }
    internal static unsafe void bfm(CPrimitiveDrawing* arg0) { }
    internal static unsafe void bfp(CPrimitiveDrawing* arg0) { }
    internal static unsafe void bfq(CPrimitiveDrawing* arg0) { }
    internal static unsafe void bft(CPrimitiveDrawing* arg0, float arg1) { }
    internal static unsafe void bfu(CPrimitiveDrawing* arg0, double arg1, double arg2) { }
    internal static unsafe void bfw(CPrimitiveDrawing* arg0, int arg1, int arg2) { }
    internal static unsafe void bgd(CPrimitiveDrawing* arg0, double arg1, double arg2, double arg3, double arg4, double arg5, double arg6, double arg7, double arg8) { }
    /// <summary>
    /// Same empty two-pointer form as aun, over NativeCompareOperator.
    /// </summary>
    internal static unsafe void bkw(NativeCompareOperator* arg0, NativeCompareOperator* arg1) { }
    internal static unsafe void blt(NativeSwapOperator* arg0, NativeSwapOperator* arg1) { }
}

namespace Syrofen.GraphicsLibrary.OpenGL
{
    /// <summary>
    /// The setters here keep nothing, so neither getter ever reflects an earlier setter call, and
    /// every other entry point returns without effect.
    /// </summary>
    internal static class NativeMethods
    {
        internal static unsafe void CPrimitiveDrawing_DisableClipping(CPrimitiveDrawing* arg0) { }
        internal static unsafe void CPrimitiveDrawing_EnableClipping(CPrimitiveDrawing* arg0) { }
        /// <summary>
        /// LockView and UnlockView keep no count, so unbalanced or nested calls leave nothing
        /// pending.
        /// </summary>
        internal static unsafe void CPrimitiveDrawing_LockView(CPrimitiveDrawing* arg0) { }
        /// <summary>
        /// The clipping region and both ratios are discarded, so EnableClipping afterwards clips
        /// nothing.
        /// </summary>
        internal static unsafe void CPrimitiveDrawing_SetDeviceClippingRegion(CPrimitiveDrawing* arg0, int arg1, int arg2, int arg3, int arg4) { }
        internal static unsafe void CPrimitiveDrawing_SetDeviceToWorldRatio(CPrimitiveDrawing* arg0, double arg1, double arg2) { }
        internal static unsafe void CPrimitiveDrawing_SetTransformBaseSize(CPrimitiveDrawing* arg0, double arg1, double arg2) { }
        internal static unsafe void CPrimitiveDrawing_UnlockView(CPrimitiveDrawing* arg0) { }
        /// <summary>
        /// The data pointer is not read, so any size or byte arguments pass unchecked.
        /// </summary>
        internal static unsafe void CTextureManager_AddMipmapLevel(CTextureManager* arg0, void* arg1, int arg2, int arg3, int arg4, int arg5, byte arg6, byte arg7, byte arg8, bool arg9) { }
        /// <summary>
        /// Returns texture id 0 for every call. Two textures created in a row both get 0, and
        /// passing that id to RemoveTexture or SetTextureFilters does nothing.
        /// </summary>
        internal static unsafe uint CTextureManager_CreateTexture(CTextureManager* arg0, void* arg1, int arg2, int arg3, int arg4, bool arg5, int arg6, int arg7, int arg8, int arg9, int arg10, byte arg11, byte arg12, byte arg13, bool arg14) { return default(uint); }
        /// <summary>
        /// Worked case: after SetUseOptimalRasterMode(p, true), this still returns false, because
        /// the setter stores nothing.
        /// </summary>
        internal static unsafe bool CTextureManager_GetUseOptimalRasterMode(CTextureManager* arg0) { return default(bool); }
        internal static unsafe void CTextureManager_RemoveTexture(CTextureManager* arg0, uint arg1) { }
        internal static unsafe void CTextureManager_SetUseOptimalRasterMode(CTextureManager* arg0, bool arg1) { }
        /// <summary>
        /// DeleteDisplayList and DestroyGlDevice accept any id, including one never issued, and do
        /// nothing with it.
        /// </summary>
        internal static unsafe void DeleteDisplayList(CDisplayListManager* arg0, uint arg1) { }
        internal static unsafe void DestroyGlDevice(CGLDevice* arg0, uint arg1) { }
        /// <summary>
        /// Like GetUseOptimalRasterMode, this reports false even after SetTextureFlag(p, true).
        /// </summary>
        internal static unsafe bool GetTextureFlag(CTextureManager* arg0) { return default(bool); }
        internal static unsafe void SetTextureFilters(CTextureManager* arg0, uint arg1, int arg2, int arg3) { }
        internal static unsafe void SetTextureFlag(CTextureManager* arg0, bool arg1) { }
    }
}

/*
 * Bridges managed callers to native OpenGL, GLU, GDI, user32 and C runtime entry points for the
 * graphics library. Most drawing and state helpers take a raw pointer to a native object as self
 * and issue fixed-function OpenGL calls, many without ever reading that object. Module start-up
 * goes through StartNativeModule, which writes a failure message into a GC handle slot, takes an
 * app-domain reference and then initializes. OnAppDomainUnload, ReleaseAppExitReference and
 * RunModuleExit later drop that reference and run exit callbacks, with an interlocked flag keeping
 * the unload handler to one run. A managed lock object, reached through ManagedHandleCookie and
 * counted by ReferenceCount, gates creation of the encoded at-exit lists, and native objects that
 * carry managed interfaces store a GCHandle as a 64-bit value in their first field. Many overloads
 * only supply default arguments and forward to fuller overloads.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;

using Syrofen.Support;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.GraphicsLibrary.OpenGL;

internal partial class Module1
{
    /// <summary>
    /// Progress marker for the main initialization phase; ResetMainProgressState returns it to
    /// Uninitialized. FixedAddressValueType keeps this field, and each field below that carries it,
    /// at one fixed address for its lifetime, so native code can hold a pointer to it.
    /// </summary>
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State MainProgressState;
    /// <summary>
    /// Cleared to false by ClearExitCallbackPending; nothing else in this class reads or sets it.
    /// </summary>
    [FixedAddressValueType]
    internal static bool ExitCallbackPending;
    /// <summary>
    /// Progress marker for the release phase; ResetReleaseProgressState puts it back to
    /// Uninitialized.
    /// </summary>
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State ReleaseProgressState;
    /// <summary>
    /// Progress marker for the shutdown phase; ResetShutdownProgressState puts it back to
    /// Uninitialized.
    /// </summary>
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State ShutdownProgressState;
    /// <summary>
    /// OnAppDomainUnload swaps this to 1 with Interlocked.Exchange and only the caller that saw the
    /// old value 0 does the exit work, so a second unload event does nothing. ResetExitCounter sets
    /// it to 0 again, which re-arms the handler.
    /// </summary>
    [FixedAddressValueType]
    internal static int ExitCallbackFlag;
    /// <summary>
    /// Must be nonzero for OnAppDomainUnload to act at all; while it is 0 the handler returns
    /// without touching ExitCallbackFlag or the reference count.
    /// </summary>
    [FixedAddressValueType]
    internal static int ExitRegistered;
    /// <summary>
    /// Progress marker for the init phase; ResetInitProgressState puts it back to Uninitialized.
    /// </summary>
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State InitProgressState;
    /// <summary>
    /// Capacity of the app-domain exit list in entries; _initatexit_app_domain sets it to 32, which
    /// matches its 256-byte block of 8-byte function pointers.
    /// </summary>
    [FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;
    /// <summary>
    /// Start of the app-domain exit list as returned by _encode_pointer, so it holds an encoded
    /// value rather than the raw block address.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;
    /// <summary>
    /// End of the app-domain exit list; it starts equal to the begin value, which is how an empty
    /// list is represented.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// Number of holders of the managed lock object. EnsureManagedHandle adds one (restarting from
    /// 0 when it creates a new lock object) and ReleaseLockCount or ReleaseLockReference subtract
    /// one, releasing the handle when the count reaches exactly 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int ReferenceCount;
    /// <summary>
    /// Raw GCHandle value for the managed lock object, or null when none is stored.
    /// GetManagedHandleTarget turns it back into a GCHandle, while SetManagedHandle and
    /// EnsureManagedHandle clear it before storing a new object.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* ManagedHandleCookie;

    /// <summary>
    /// Unlike most declarations below, this one names no library in a DllImport;
    /// MethodImplOptions.Unmanaged marks its implementation as native code and PreserveSig keeps
    /// the signature exactly as declared.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _getFiberPtrId();

    /// <summary>
    /// Imported from msvcrt.dll with the Cdecl convention, like the other C runtime functions
    /// declared in this class.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void _amsg_exit(int errorCode);

    /// <summary>
    /// Another native-bodied declaration with no DllImport library, bound the same way as
    /// _getFiberPtrId.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern void __security_init_cookie();

    /// <summary>
    /// Imported from kernel32.dll; the argument is a delay in milliseconds.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("kernel32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void Sleep(uint milliseconds);

    /// <summary>
    /// StartNativeModule calls this with the message read back from the GC handle slot and the
    /// caught exception, so the reported text names the last start-up stage that stored a message.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("Syrofen.GraphicsLibrary.OpenGL.Native.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void ThrowModuleLoadException(string message, Exception innerException);

    /// <summary>
    /// Message-only form of the load exception; nothing in this class calls it.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("Syrofen.GraphicsLibrary.OpenGL.Native.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void ThrowModuleLoadException(string message);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("Syrofen.GraphicsLibrary.OpenGL.Native.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void ReportModuleLoadFailure();

    /// <summary>
    /// ReleaseAppExitReference uses this when its own cleanup throws, passing the original load
    /// failure together with the cleanup failure, or null in place of the original failure when
    /// none was given.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("Syrofen.GraphicsLibrary.OpenGL.Native.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException);

    /// <summary>
    /// ReportUnloadRegistrationFailure hands OnAppDomainUnload to this as the handler to run when
    /// the module is torn down.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("Syrofen.GraphicsLibrary.OpenGL.Native.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void RegisterModuleUninitializer(EventHandler handler);

    /// <summary>
    /// RunModuleExit calls this only while NativeExitPending is set, and clears that flag right
    /// after.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void _cexit();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void terminate();

    /// <summary>
    /// This and the following native helpers come from the library's own native DLL rather than
    /// from the system C runtime.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("Syrofen.GraphicsLibrary.OpenGL.Native.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe StandardNative.locale.facet* RegisterFacet(StandardNative.locale.facet* facet);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("Syrofen.GraphicsLibrary.OpenGL.Native.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe StandardNative.NativeError* ConstructNativeError(StandardNative.NativeError* error, StandardNative.NativeError* other);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("Syrofen.GraphicsLibrary.OpenGL.Native.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void DestroyNativeError(StandardNative.NativeError* error);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("Syrofen.GraphicsLibrary.OpenGL.Native.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe sbyte* GetNativeErrorMessage(StandardNative.NativeError* error);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("Syrofen.GraphicsLibrary.OpenGL.Native.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void* @new(ulong size);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("Syrofen.GraphicsLibrary.OpenGL.Native.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void delete(void* memory);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("Syrofen.GraphicsLibrary.OpenGL.Native.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void DeleteArray(void* memory);

    /// <summary>
    /// Paired with LeaveNativeLock using the same kind value; _Fac_tidy_m passes 0 to both and
    /// leaves only if the enter completed.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("Syrofen.GraphicsLibrary.OpenGL.Native.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void EnterNativeLock(int kind);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("Syrofen.GraphicsLibrary.OpenGL.Native.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void LeaveNativeLock(int kind);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("Syrofen.GraphicsLibrary.OpenGL.Native.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe StandardNative.exception* ConstructException(StandardNative.exception* target, StandardNative.exception* source);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("Syrofen.GraphicsLibrary.OpenGL.Native.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void DestroyException(StandardNative.exception* target);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void abort();

    /// <summary>
    /// _initatexit_m and _initatexit_app_domain store only pointers encoded by this function in
    /// their list fields.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void* _encode_pointer(void* pointer);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void* _decode_pointer(void* pointer);

    /// <summary>
    /// Returns the encoded form of a null pointer from the C runtime.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void* _encoded_null();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* exceptionPointers);

    /// <summary>
    /// glEnable and glDisable receive the raw numeric capability values used by the Set*Enabled
    /// helpers in this class.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glEnable(uint capability);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void glGetIntegerv(uint name, int* values);

    /// <summary>
    /// Declared without a DllImport library, like _getFiberPtrId; nothing in this class calls it.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* SyrofenAllocator(ulong size);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void* malloc(ulong size);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("Syrofen.GraphicsLibrary.OpenGL.Native.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe sbyte* GetExceptionMessage(StandardNative.exception* target);

    /// <summary>
    /// Releases blocks from malloc, calloc or realloc. FreeGeometryBuffer, ReleaseFeedback and
    /// FreeFeedbackBuffer each call it and then zero their stored pointer, so a second release
    /// finds nothing to free.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void free(void* memory);

    /// <summary>
    /// GetGeometryBuffer grows its shared block through this; a null return leaves the old block
    /// valid, and bytes beyond the old size are not cleared.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void* realloc(void* memory, ulong size);

    /// <summary>
    /// GetGeometryBuffer makes its first allocation through this, so a brand-new buffer starts
    /// zero-filled.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void* calloc(ulong count, ulong size);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glTranslated(double x, double y, double z);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glLoadIdentity();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern double atan(double value);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern double tan(double value);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("glu32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void gluOrtho2D(double left, double right, double bottom, double top);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glOrtho(double left, double right, double bottom, double top, double zNear, double zFar);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("glu32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void gluPerspective(double fovY, double aspect, double zNear, double zFar);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glFrustum(double left, double right, double bottom, double top, double zNear, double zFar);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("glu32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void gluLookAt(double eyeX, double eyeY, double eyeZ, double centerX, double centerY, double centerZ, double upX, double upY, double upZ);

    /// <summary>
    /// The helpers pass raw numeric matrix-mode values here, 5889 in SetCameraLookAt and 5888 in
    /// DrawLegendSymbol.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glMatrixMode(uint mode);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glDisable(uint capability);

    /// <summary>
    /// Returns a byte; some helpers below treat only 1 as enabled, others accept any nonzero value.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern byte glIsEnabled(uint capability);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glLogicOp(uint opcode);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glShadeModel(uint mode);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glColor4ub(byte red, byte green, byte blue, byte alpha);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glColor3ub(byte red, byte green, byte blue);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glColor4f(float red, float green, float blue, float alpha);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glColor3f(float red, float green, float blue);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glClearColor(float red, float green, float blue, float alpha);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern double fabs(double value);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void _CxxThrowException(void* exceptionObject, _s__ThrowInfo* throwInfo);

    /// <summary>
    /// Declared for coordinate conversion between window and object space; nothing in this class
    /// calls it.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("glu32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int gluUnProject(double winX, double winY, double winZ, double* modelMatrix, double* projectionMatrix, int* viewport, double* objX, double* objY, double* objZ);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("glu32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int gluProject(double objX, double objY, double objZ, double* modelMatrix, double* projectionMatrix, int* viewport, double* winX, double* winY, double* winZ);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void glGetDoublev(uint name, double* values);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("glu32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe byte* gluGetString(uint name);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe byte* glGetString(uint name);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glPopMatrix();

    /// <summary>
    /// DrawLegendSymbol plays a prebuilt display list through this after setting up its transform
    /// and colour.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glCallList(uint list);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glPushMatrix();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern byte glIsList(uint list);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glDeleteLists(uint list, int range);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glEndList();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glTexCoord2f(float u, float v);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glBindTexture(uint target, uint texture);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glEnd();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glVertex2d(double x, double y);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glBegin(uint mode);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern byte glIsTexture(uint texture);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glNewList(uint list, uint mode);

    /// <summary>
    /// Returns the first of range consecutive new list names, or 0 when the names cannot be
    /// reserved.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern uint glGenLists(int range);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("Syrofen.GraphicsLibrary.OpenGL.Native.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe StandardNative.NativeError* ConstructNativeError(StandardNative.NativeError* error, sbyte* message);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("Syrofen.GraphicsLibrary.OpenGL.Native.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe StandardNative.exception* ConstructException(StandardNative.exception* target);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("Syrofen.GraphicsLibrary.OpenGL.Native.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe StandardNative.exception* ConstructException(StandardNative.exception* target, sbyte** message);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void _invalid_parameter_noinfo();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void __CxxUnregisterExceptionObject(void* exceptionObject, int rethrow);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern int __CxxQueryExceptionSize();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int __CxxDetectRethrow(void* exceptionObject);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int __CxxRegisterExceptionObject(void* exceptionPointers, void* storage);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int __CxxExceptionFilter(void* exceptionPointers, void* type, int adjectives, void* buffer);

    /// <summary>
    /// CopyFeedbackBuffer copies numFloats * 4 bytes with this.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void* memcpy(void* destination, void* source, ulong count);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void* memset(void* destination, int value, ulong count);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glEdgeFlag(byte flag);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void glVertex3dv(double* vertex);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern double sin(double value);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern double cos(double value);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void glVertex2dv(double* vertex);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glPopAttrib();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glLineWidth(float width);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glPushAttrib(uint mask);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glVertex3d(double x, double y, double z);

    /// <summary>
    /// EndFeedbackMode returns this call's result unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern int glRenderMode(uint mode);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void glFeedbackBuffer(int size, uint type, float* buffer);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("Syrofen.GraphicsLibrary.OpenGL.Native.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe StandardNative.NativeSwapOperator* CopySwapOperator(StandardNative.NativeSwapOperator* target, StandardNative.NativeSwapOperator* source);

    /// <summary>
    /// IsFontGlyphOutlineCreated calls this with the requested font selected into the current
    /// device context; a nonzero result counts as success.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int wglUseFontOutlinesW(HDC__* deviceContext, uint first, uint count, uint listBase, float deviation, float extrusion, int format, _GLYPHMETRICSFLOAT* glyphMetrics);

    /// <summary>
    /// Returns the object previously selected into the context, which IsFontGlyphOutlineCreated
    /// keeps so it can restore the selection.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("gdi32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void* SelectObject(HDC__* deviceContext, void* graphicsObject);

    /// <summary>
    /// Gives the device context of the current OpenGL rendering context; IsFontGlyphOutlineCreated
    /// selects its font into this context.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe HDC__* wglGetCurrentDC();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glScissor(int x, int y, int width, int height);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void glReadPixels(int x, int y, int width, int height, uint format, uint type, void* pixels);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glPixelStorei(uint name, int value);

    /// <summary>
    /// CopyDeviceBuffer copies a block from the read buffer to the current raster position with
    /// this call.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glCopyPixels(int x, int y, int width, int height, uint type);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glReadBuffer(uint mode);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("gdi32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int DeleteDC(HDC__* deviceContext);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int wglShareLists(HGLRC__* sourceContext, HGLRC__* targetContext);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("gdi32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int BitBlt(HDC__* destination, int x, int y, int width, int height, HDC__* source, int sourceX, int sourceY, uint rasterOperation);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("gdi32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int SwapBuffers(HDC__* deviceContext);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glFlush();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("glu32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe byte* gluErrorString(uint errorCode);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern uint glGetError();

    /// <summary>
    /// The mask is a bitwise OR of buffer bits; ClearGlDevice and CopyDeviceBuffer pass different
    /// combinations.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glClear(uint mask);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int wglDeleteContext(HGLRC__* renderContext);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("gdi32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int DeleteObject(void* graphicsObject);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glViewport(int x, int y, int width, int height);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glPolygonMode(uint face, uint mode);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glBlendFunc(uint sourceFactor, uint destinationFactor);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glCullFace(uint mode);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glLineStipple(int factor, ushort pattern);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glHint(uint target, uint mode);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("gdi32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe HBITMAP__* CreateDIBSection(HDC__* deviceContext, tagBITMAPINFO* bitmapInfo, uint usage, void** bits, void* section, uint offset);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("gdi32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe HDC__* CreateCompatibleDC(HDC__* deviceContext);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("user32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int GetClientRect(HWND__* window, tagRECT* rectangle);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int wglMakeCurrent(HDC__* deviceContext, HGLRC__* renderContext);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe HGLRC__* wglCreateContext(HDC__* deviceContext);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("gdi32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int SetPixelFormat(HDC__* deviceContext, int pixelFormat, tagPIXELFORMATDESCRIPTOR* descriptor);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("gdi32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int ChoosePixelFormat(HDC__* deviceContext, tagPIXELFORMATDESCRIPTOR* descriptor);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("user32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe HDC__* GetDC(HWND__* window);

    /// <summary>
    /// DrawLegendSymbol compares a 4-byte RGBA color against a key with this; 0 means all four
    /// bytes match.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int memcmp(void* first, void* second, ulong count);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void glColor4ubv(byte* color);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glScaled(double x, double y, double z);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glRotated(double angle, double x, double y, double z);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void glGetFloatv(uint name, float* values);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glPointSize(float size);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("glu32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void gluTessVertex(GLUtesselator* tesselator, double* location, void* data);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("glu32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void gluTessEndContour(GLUtesselator* tesselator);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("glu32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void gluTessBeginContour(GLUtesselator* tesselator);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("glu32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void gluTessEndPolygon(GLUtesselator* tesselator);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("glu32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void gluTessBeginPolygon(GLUtesselator* tesselator, void* polygonData);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("glu32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void gluTessNormal(GLUtesselator* tesselator, double x, double y, double z);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("glu32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void gluTessProperty(GLUtesselator* tesselator, uint which, double value);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("glu32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void gluGetTessProperty(GLUtesselator* tesselator, uint which, double* value);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("glu32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void gluDeleteTess(GLUtesselator* tesselator);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("glu32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe GLUtesselator* gluNewTess();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int memmove_s(void* destination, ulong destinationSize, void* source, ulong count);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void glTexCoord2dv(double* coordinates);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void glColor3ubv(byte* color);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glArrayElement(int index);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void glCallLists(int count, uint type, void* lists);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glListBase(uint listBase);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glEvalMesh2(uint mode, int i1, int i2, int j1, int j2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glMapGrid2d(int uSteps, double u1, double u2, int vSteps, double v1, double v2);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void glMap2d(uint target, double u1, double u2, int uStride, int uOrder, double v1, double v2, int vStride, int vOrder, double* points);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void glColor4fv(float* color);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glDisableClientState(uint array);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glDrawArrays(uint mode, int first, int count);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void glColorPointer(int size, uint type, int stride, void* pointer);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void glVertexPointer(int size, uint type, int stride, void* pointer);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glEnableClientState(uint array);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glVertex3f(float x, float y, float z);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glVertex2f(float x, float y);

    /// <summary>
    /// The printer helpers query indices 8 and 10 of the printer device context with this.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("gdi32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int GetDeviceCaps(HDC__* deviceContext, int index);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void glDeleteTextures(int count, uint* textures);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int _read(int fileHandle, void* buffer, uint count);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int _wremove(char* path);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern int _close(int fileHandle);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int _write(int fileHandle, void* buffer, uint count);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int _wsopen_s(int* fileHandle, char* path, int openFlag, int shareFlag, int permissionMode);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int _wstat64(char* path, _stat64* status);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void glGetTexLevelParameteriv(uint target, int level, uint name, int* values);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int _wcsicmp(char* first, char* second);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe ulong wcslen(char* text);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void glTexSubImage2D(uint target, int level, int xOffset, int yOffset, int width, int height, uint format, uint type, void* pixels);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void glTexImage2D(uint target, int level, int internalFormat, int width, int height, int border, uint format, uint type, void* pixels);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("glu32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int gluBuild2DMipmaps(uint target, int components, int width, int height, uint format, uint type, void* data);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glTexEnvi(uint target, uint name, int value);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glTexParameteri(uint target, uint name, int value);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void glGenTextures(int count, uint* textures);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern double sqrt(double value);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern double fmod(double numerator, double denominator);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glScalef(float x, float y, float z);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glRotatef(float angle, float x, float y, float z);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("opengl32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern void glTranslatef(float x, float y, float z);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("gdi32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int LineTo(HDC__* deviceContext, int x, int y);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("gdi32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int MoveToEx(HDC__* deviceContext, int x, int y, tagPOINT* previous);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("gdi32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int DeleteEnhMetaFile(HENHMETAFILE__* metafile);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("user32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern int CloseClipboard();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("user32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe void* SetClipboardData(uint format, void* data);

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("user32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern int EmptyClipboard();

    [MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity, DllImport("user32.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    public static extern unsafe int OpenClipboard(HWND__* owner);

    /// <summary>
    /// Returns false only when __native_dllmain_reason holds uint.MaxValue, the value these checks
    /// treat as not set. Every other value, 0 included, counts as set.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDllMainReasonSet()
    {
        int result;
        if (__native_dllmain_reason == uint.MaxValue)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        // The 0 or 1 is narrowed to a byte before the test, which does not change the outcome for
        // these two values.
        return (byte)result != 0;
    }

    /// <summary>
    /// True only when the DllMain reason equals 1; uint.MaxValue and every other value give false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDllMainProcessAttach()
    {
        return (byte)(__native_dllmain_reason == 1u ? 1 : 0) != 0;
    }

    /// <summary>
    /// True only when the DllMain reason equals 0. A reason of 0 still passes IsDllMainReasonSet,
    /// because only uint.MaxValue counts as unset.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDllMainProcessDetach()
    {
        return (byte)(__native_dllmain_reason == 0u ? 1 : 0) != 0;
    }

    /// <summary>
    /// Same test as IsDllMainReasonSet applied to __native_vcclrit_reason: only uint.MaxValue means
    /// not set.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsVcclritReasonSet()
    {
        int result;
        if (__native_vcclrit_reason == uint.MaxValue)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return (byte)result != 0;
    }

    /// <summary>
    /// Returns true in three cases, tested in order: the DllMain reason is unset, the vcclrit
    /// reason is set, or the DllMain reason is set but is neither 1 nor 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNativeShutdownPending()
    {
        int dllMainSet;
        if (__native_dllmain_reason == uint.MaxValue)
        {
            dllMainSet = 0;
        }
        else
        {
            dllMainSet = 1;
        }
        // An unset DllMain reason short-circuits to true before the vcclrit reason is examined.
        if ((byte)dllMainSet == 0)
        {
            return true;
        }
        int vcclritSet;
        if (__native_vcclrit_reason == uint.MaxValue)
        {
            vcclritSet = 0;
        }
        else
        {
            vcclritSet = 1;
        }
        // Any set vcclrit reason also returns true, whatever the DllMain reason holds.
        if ((byte)vcclritSet != 0)
        {
            return true;
        }
        int result;
        // Only a set DllMain reason other than 1 or 0 reaches true here; for example reason 3
        // gives true, while reason 1 or 0 gives false.
        if ((byte)(__native_dllmain_reason == 1u ? 1 : 0) == 0 && (byte)(__native_dllmain_reason == 0u ? 1 : 0) == 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return (byte)result != 0;
    }

    /// <summary>
    /// Returns 0 in every case; cookie is not read.
    /// </summary>
    internal static unsafe int KeepAliveCookie(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// True when the default domain is active but not yet initialized, or when the native domain is
    /// active, not initialized and the native startup state is still __e_uninitialized. Because
    /// &amp;&amp; binds tighter than ||, the startup-state test applies only to the native-domain
    /// case.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldRunNativeExit()
    {
        int result;
        if (IsDefaultDomainActive() && !DefaultDomainInitialized || IsNativeDomainActive() && !NativeDomainInitialized && __native_startup_state == __enative_startup_state.__e_uninitialized)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return (byte)result != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInitialized()
    {
        // Reads the ModuleInitialized flag without changing it.
        return ModuleInitialized;
    }

    internal static void ResetExitRegistered()
    {
        // Setting 0 makes OnAppDomainUnload return at its first test until the value becomes
        // nonzero again.
        ExitRegistered = 0;
    }

    internal static void ResetExitCounter()
    {
        // Lets the next Interlocked.Exchange in OnAppDomainUnload see 0 again, so one more unload
        // event can run the exit work.
        ExitCallbackFlag = 0;
    }

    internal static void ClearExitCallbackPending()
    {
        // Only clears the flag; no callback is run or removed here.
        ExitCallbackPending = false;
    }

    /// <summary>
    /// This and the three resets below each return a single progress marker to Uninitialized and
    /// touch nothing else.
    /// </summary>
    internal static void ResetMainProgressState()
    {
        MainProgressState = CrtImplementationDetails.Progress.State.Uninitialized;
    }

    internal static void ResetShutdownProgressState()
    {
        ShutdownProgressState = CrtImplementationDetails.Progress.State.Uninitialized;
    }

    internal static void ResetInitProgressState()
    {
        InitProgressState = CrtImplementationDetails.Progress.State.Uninitialized;
    }

    internal static void ResetReleaseProgressState()
    {
        ReleaseProgressState = CrtImplementationDetails.Progress.State.Uninitialized;
    }

    /// <summary>
    /// Writes the failure text into the GC handle slot at self before InitializeDefaultAppDomain
    /// runs, so if that call throws, a later GetGcHandleTarget on the same slot returns this text.
    /// The slot must already hold a handle from AllocateGcHandle.
    /// </summary>
    internal static unsafe void ReportAppDomainInitFailure(CrtImplementationDetails.LanguageSupport* self)
    {
        // The LanguageSupport object is reinterpreted as a GcHandleSlot, so its first 8 bytes must
        // hold the handle value.
        SetGcHandleTarget((GcHandleSlot*)self, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        InitializeDefaultAppDomain();
    }

    /// <summary>
    /// Same message-then-act pattern as ReportAppDomainInitFailure: the stage text is stored first,
    /// then OnAppDomainUnload is registered as the module uninitializer.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void ReportUnloadRegistrationFailure(CrtImplementationDetails.LanguageSupport* self)
    {
        SetGcHandleTarget((GcHandleSlot*)self, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(new EventHandler(OnAppDomainUnload));
    }

    internal static void RunAppExitCallback()
    {
        // Thin wrapper; ReleaseAppExitReference calls this, while OnAppDomainUnload calls
        // _app_exit_callback directly.
        _app_exit_callback();
    }

    /// <summary>
    /// Runs the module exit callback and clears DefaultDomainInitialized. Native runtime shutdown
    /// through _cexit happens only if NativeExitPending was set; the startup state then returns to
    /// __e_uninitialized and the pending flag is cleared, so a second call skips _cexit.
    /// NativeDomainInitialized is cleared in every case and cookie is never read.
    /// </summary>
    internal static unsafe int RunModuleExit(void* cookie)
    {
        _exit_callback();
        DefaultDomainInitialized = false;
        if (NativeExitPending)
        {
            _cexit();
            // Resetting the startup state after _cexit lets ShouldRunNativeExit see
            // __e_uninitialized again.
            __native_startup_state = __enative_startup_state.__e_uninitialized;
            NativeExitPending = false;
        }
        NativeDomainInitialized = false;
        return 0;
    }

    /// <summary>
    /// App-domain unload handler. It acts only when ExitRegistered is nonzero and only for the
    /// first caller to swap ExitCallbackFlag from 0 to 1. The reference is dropped before the exit
    /// callback runs, but the default domain is shut down after it, and only by the caller that
    /// took the count to 0: a count of 2 becomes 1 and only the callback runs, a count of 1 becomes
    /// 0 and shutdown follows.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), PrePrepareMethod]
    internal static void OnAppDomainUnload(object source, EventArgs arguments)
    {
        if (ExitRegistered != 0 && System.Threading.Interlocked.Exchange(ref ExitCallbackFlag, 1) == 0)
        {
            // The result of the decrement is captured now so the shutdown decision does not depend
            // on the count after _app_exit_callback returns.
            bool lastReference = System.Threading.Interlocked.Decrement(ref AppDomainReferenceCount) == 0;
            _app_exit_callback();
            if (lastReference)
            {
                ShutdownDefaultDomain();
            }
        }
    }

    /// <summary>
    /// Undoes the app-domain reference after a failed start-up, with the same decrement, callback
    /// and shutdown order as OnAppDomainUnload but without the ExitRegistered and flag gate. Any
    /// exception thrown during this cleanup is reported as a nested load exception that combines
    /// innerException with the cleanup error.
    /// </summary>
    [DebuggerStepThrough, ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void ReleaseAppExitReference(CrtImplementationDetails.LanguageSupport* self, Exception innerException)
    {
        try
        {
            bool lastReference = System.Threading.Interlocked.Decrement(ref AppDomainReferenceCount) == 0;
            RunAppExitCallback();
            if (lastReference)
            {
                ShutdownDefaultDomain();
            }
        }
        catch (Exception exception)
        {
            // The cleanup failure is passed as the nested exception, keeping the original start-up
            // failure as the first argument.
            ThrowNestedModuleLoadException(innerException, exception);
        }
        catch
        {
            // A throw whose object does not derive from System.Exception reaches this bare catch,
            // and null stands in for its cleanup exception.
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    /// <summary>
    /// Start-up sequence: allocate nothing, but store the base failure message in the GC handle
    /// slot, take an app-domain reference, then run InitializeModule. Any failure releases the
    /// reference if it was taken and rethrows as a module load exception carrying the slot's
    /// current message.
    /// </summary>
    [DebuggerStepThrough, ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void StartNativeModule(CrtImplementationDetails.LanguageSupport* self)
    {
        bool referenceTaken = false;
        // PrepareConstrainedRegions readies the following try so its finally blocks can run
        // without a runtime-injected failure, such as a thread abort, interrupting them.
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            // First message stage; if InitializeModule throws before a later stage replaces the
            // text, ThrowModuleLoadException receives this message.
            SetGcHandleTarget((GcHandleSlot*)self, "The C++ module failed to load.\n");
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                // Doing the increment inside the finally of an empty try keeps it together with
                // referenceTaken = true, so a thread abort cannot land between them and the catch
                // blocks release the reference only when it was taken.
                System.Threading.Interlocked.Increment(ref AppDomainReferenceCount);
                referenceTaken = true;
            }
            // Runs only after the reference is held; any exception from here reaches the catch
            // blocks below with referenceTaken already true.
            InitializeModule(self);
        }
        catch (Exception exception)
        {
            // The reference is released before throwing, so the app-domain count is restored even
            // though the load fails.
            if (referenceTaken)
            {
                ReleaseAppExitReference(self, exception);
            }
            // GetGcHandleTarget reads whatever stage message was stored last, so the reported text
            // matches how far start-up got.
            ThrowModuleLoadException(GetGcHandleTarget((GcHandleSlot*)self), exception);
        }
        catch
        {
            // Same release-then-throw path for throws that do not derive from System.Exception; no
            // inner exception is available, so null is passed.
            if (referenceTaken)
            {
                ReleaseAppExitReference(self, null);
            }
            ThrowModuleLoadException(GetGcHandleTarget((GcHandleSlot*)self), null);
        }
    }

    /// <summary>
    /// Treats the LanguageSupport object as a GcHandleSlot so its first 8 bytes receive a fresh
    /// handle, then returns self for chaining.
    /// </summary>
    internal static unsafe CrtImplementationDetails.LanguageSupport* AllocateAndInitGcHandle(CrtImplementationDetails.LanguageSupport* self)
    {
        AllocateGcHandle((GcHandleSlot*)self);
        return self;
    }

    /// <summary>
    /// Frees the handle allocated by AllocateAndInitGcHandle on the same object; each allocation
    /// must be freed exactly once.
    /// </summary>
    internal static unsafe void FreeGcHandleSlot(CrtImplementationDetails.LanguageSupport* self)
    {
        FreeGcHandle((GcHandleSlot*)self);
    }

    /// <summary>
    /// Allocates a normal GCHandle with no target yet and stores its IntPtr as a 64-bit value in
    /// the slot's first 8 bytes; SetGcHandleTarget fills in the target later. The slot owns the
    /// handle until FreeGcHandle.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe GcHandleSlot* AllocateGcHandle(GcHandleSlot* slot)
    {
        System.IntPtr handle = (System.IntPtr)GCHandle.Alloc(null);
        *(long*)slot = handle.ToInt64();
        return slot;
    }

    /// <summary>
    /// Rebuilds the GCHandle from the stored 64-bit value, frees it and writes 0 back, so the slot
    /// no longer refers to the released handle.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void FreeGcHandle(GcHandleSlot* slot)
    {
        nint handlePointer = new System.IntPtr(*(long*)slot);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
        handle.Free();
        *(long*)slot = 0L;
    }

    /// <summary>
    /// Replaces the handle's target with message while keeping the same handle, so only the most
    /// recently stored stage text survives.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe GcHandleSlot* SetGcHandleTarget(GcHandleSlot* slot, string message)
    {
        nint handlePointer = new System.IntPtr(*(long*)slot);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
        handle.Target = message;
        return slot;
    }

    /// <summary>
    /// Returns the handle's target cast to string; a null target gives null, and a target of any
    /// other type makes the cast throw InvalidCastException.
    /// </summary>
    internal static unsafe string GetGcHandleTarget(GcHandleSlot* slot)
    {
        nint handlePointer = new System.IntPtr(*(long*)slot);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
        return (string)handle.Target;
    }

    /// <summary>
    /// Copy form that ignores other and writes nothing, returning self unchanged.
    /// </summary>
    [SpecialName]
    internal static unsafe StandardNative._Container_base_aux* InitContainerBase(StandardNative._Container_base_aux* self, StandardNative._Container_base_aux* other)
    {
        return self;
    }

    /// <summary>
    /// Adds pf to the app-domain exit list; a nonzero result from _atexit_m_appdomain calls abort,
    /// so a failed registration ends the process instead of returning.
    /// </summary>
    internal static unsafe void _AtModuleExit_m(delegate*<void> pf)
    {
        if (_atexit_m_appdomain(pf) != 0)
        {
            abort();
        }
    }

    /// <summary>
    /// Empties the global facet list under native lock 0. Each node's first 8 bytes hold its next
    /// pointer, and the head is advanced before the old node is freed, so the walk never reads a
    /// freed node. The lock is entered inside the finally of an empty try so acquiring it and
    /// setting locked cannot be split, and the outer finally leaves it only when locked is true.
    /// </summary>
    internal static unsafe void _Fac_tidy_m()
    {
        StandardNative._Fac_node* node;
        int lockKind;
        bool locked = false;
        lockKind = 0;
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                EnterNativeLock(lockKind);
                locked = true;
            }
            // Loops until the head is null, so an empty list takes no iterations and the lock is
            // still entered and left once.
            while (FacetListHead != null)
            {
                node = FacetListHead;
                FacetListHead = *(StandardNative._Fac_node**)FacetListHead;
                // Flag 1 makes FreeFacetNode delete the node's memory after destroying it.
                FreeFacetNode(node, 1u);
            }
        }
        finally
        {
            if (locked)
            {
                LeaveNativeLock(lockKind);
            }
        }
    }

    /// <summary>
    /// Runs DestroyFacetNode, then deletes the memory only when bit 0 of flags is set; flags 0
    /// destroys in place and leaves the memory to the caller. The returned pointer is node in both
    /// cases, so after a deleting call it must not be dereferenced.
    /// </summary>
    internal static unsafe void* FreeFacetNode(StandardNative._Fac_node* node, uint flags)
    {
        DestroyFacetNode(node);
        if ((flags & 1u) != 0u)
        {
            delete(node);
        }
        return node;
    }

    /// <summary>
    /// Assignment form that ignores other and writes nothing, returning self.
    /// </summary>
    [SpecialName]
    internal static unsafe StandardNative.NativeCopyOperator* AssignCopyOperator(StandardNative.NativeCopyOperator* self, StandardNative.NativeCopyOperator* other)
    {
        return self;
    }

    /// <summary>
    /// Rebuilds the GCHandle from ManagedHandleCookie and returns it boxed as a ValueType, or
    /// returns null when no cookie is stored.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe System.ValueType GetManagedHandleTarget()
    {
        if (ManagedHandleCookie != null)
        {
            nint handlePointer = new System.IntPtr(ManagedHandleCookie);
            return System.Runtime.InteropServices.GCHandle.FromIntPtr(handlePointer);
        }
        return null;
    }

    /// <summary>
    /// Clears the cookie before StoreManagedHandle runs, so the store starts from an empty cookie
    /// whatever was held before.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void SetManagedHandle(object value)
    {
        ManagedHandleCookie = null;
        StoreManagedHandle(value);
    }

    /// <summary>
    /// True when GetLockObject returns a non-null object; the result depends only on that call.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasManagedHandle()
    {
        int result;
        if (GetLockObject() == null)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        return (byte)result != 0;
    }

    /// <summary>
    /// The first call creates a fresh lock object, stores it and restarts ReferenceCount at 0;
    /// every call then adds one. So two calls in a row leave the count at 2 with one lock object.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void EnsureManagedHandle()
    {
        if (!HasManagedHandle())
        {
            object lockObject = new object();
            ManagedHandleCookie = null;
            StoreManagedHandle(lockObject);
            ReferenceCount = 0;
        }
        ReferenceCount = ReferenceCount + 1;
    }

    /// <summary>
    /// Drops one reference and releases the managed handle when the count reaches exactly 0. A
    /// count already at 0 moves to -1 and releases nothing, so each call must match an earlier
    /// EnsureManagedHandle.
    /// </summary>
    [DebuggerStepThrough]
    internal static void ReleaseLockCount()
    {
        ReferenceCount = ReferenceCount + -1;
        if (ReferenceCount == 0)
        {
            ReleaseManagedHandle();
        }
    }

    /// <summary>
    /// Monitor.Enter on the current lock object; it must be balanced by ExitManagedLock on the same
    /// thread, and it throws ArgumentNullException if no lock object exists.
    /// </summary>
    [DebuggerStepThrough]
    internal static void EnterManagedLock()
    {
        System.Threading.Monitor.Enter(GetLockObject());
    }

    [DebuggerStepThrough]
    internal static void ExitManagedLock()
    {
        System.Threading.Monitor.Exit(GetLockObject());
    }

    /// <summary>
    /// Enters the monitor only when a lock object exists and reports whether it did. The wait is a
    /// blocking Monitor.Enter, so false means only that no lock object was there.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterManagedLock()
    {
        bool entered = false;
        if (HasManagedHandle())
        {
            System.Threading.Monitor.Enter(GetLockObject());
            entered = true;
        }
        return entered;
    }

    /// <summary>
    /// Exits only when a lock object exists; true means an exit was attempted on the current lock
    /// object.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitManagedLock()
    {
        bool exited = false;
        if (HasManagedHandle())
        {
            System.Threading.Monitor.Exit(GetLockObject());
            exited = true;
        }
        return exited;
    }

    /// <summary>
    /// Takes a reference on the lock object, creating it if needed, and then reports whether a lock
    /// object now exists. The reference stays counted whatever the result, so a matching release is
    /// still needed.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AcquireAtExitLock()
    {
        EnsureManagedHandle();
        return HasManagedHandle();
    }

    /// <summary>
    /// Same decrement-and-release rule as ReleaseLockCount: the managed handle goes away only when
    /// the count reaches exactly 0.
    /// </summary>
    [DebuggerStepThrough]
    internal static void ReleaseLockReference()
    {
        ReferenceCount = ReferenceCount + -1;
        if (ReferenceCount == 0)
        {
            ReleaseManagedHandle();
        }
    }

    /// <summary>
    /// Sets up an empty module exit list: 256 bytes of unmanaged memory hold 32 entries of 8 bytes,
    /// recorded as an encoded begin pointer, an end equal to begin, and a capacity of 32. Returns 1
    /// only when the lock object exists; otherwise nothing is allocated and 0 is returned.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        bool expected = true;
        int result = 0;
        if (AcquireAtExitLock() == expected)
        {
            // Marshal.AllocHGlobal throws OutOfMemoryException rather than returning zero, so no
            // null check follows.
            System.IntPtr memory = Marshal.AllocHGlobal(256);
            AtExitListBegin = (delegate*<void>*)_encode_pointer(memory.ToPointer());
            // End equal to begin marks the list as empty.
            AtExitListEnd = AtExitListBegin;
            AtExitListSize = 32ul;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Same setup as _initatexit_m for the app-domain list fields, but it returns 1 whether or not
    /// the lock object exists, and without one the list fields are left untouched.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        bool expected = true;
        if (AcquireAtExitLock() == expected)
        {
            System.IntPtr memory = Marshal.AllocHGlobal(256);
            __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(memory.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32ul;
        }
        return 1;
    }

    /// <summary>
    /// Uses the module containing CrtImplementationDetails.ThisModule, so method tokens resolve
    /// against this assembly's own module.
    /// </summary>
    [DebuggerStepThrough]
    internal static System.ModuleHandle GetThisModuleHandle()
    {
        return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// The pointer argument carries a metadata method token; casting it to int keeps its low 32
    /// bits, the token resolves to a method in this module, and that method's native entry point is
    /// returned as a function pointer.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
    {
        System.IntPtr functionPointer;
        RuntimeMethodHandle methodHandle;
        System.ModuleHandle moduleHandle = GetThisModuleHandle();
        methodHandle = moduleHandle.ResolveMethodHandle((int)(nint)methodToken);
        functionPointer = methodHandle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }

    internal static void ThrowOutOfMemoryException()
    {
        // Throws a new OutOfMemoryException on every call; nothing is returned.
        throw new OutOfMemoryException();
    }

    /// <summary>
    /// Returns the shared scratch buffer of point pairs, growing it when needed, and reports its
    /// capacity in points through actualNumPoints. The buffer is shared across callers and only
    /// FreeGeometryBuffer releases it.
    /// </summary>
    internal static unsafe double* GetGeometryBuffer(int* actualNumPoints, int minimumNumPoints)
    {
        long requestedBytes;
        // Requests below 1000 points still get 16000 bytes, room for 1000 points of two 8-byte
        // doubles; larger requests get minimumNumPoints * 16 bytes, so 1500 points asks for 24000.
        if (minimumNumPoints < 1000)
        {
            requestedBytes = 16000L;
        }
        else
        {
            requestedBytes = minimumNumPoints * 2 * 8L;
        }
        int byteCount = (int)requestedBytes;
        double* resized;
        // The first call allocates the requested size, zero-filled; later calls only grow the
        // block, so a smaller request reuses the existing one as is.
        if (geometry_buffer == null)
        {
            geometry_buffer = (double*)calloc((ulong)byteCount, 1);
            geometry_buffer_size = byteCount;
        }
        else if (byteCount > geometry_buffer_size)
        {
            resized = (double*)realloc(geometry_buffer, (ulong)byteCount);
            // If realloc returns null, the old block and size remain, so the caller gets the
            // smaller buffer and must check actualNumPoints instead of assuming the request was
            // met.
            if (resized != null)
            {
                geometry_buffer = resized;
                geometry_buffer_size = byteCount;
            }
        }
        // Capacity in points is bytes / 2 / 8: 16000 bytes reports 1000 points and 24000 reports
        // 1500. A null actualNumPoints skips the report.
        if (actualNumPoints != null)
        {
            *actualNumPoints = (int)((ulong)(long)(geometry_buffer_size / 2) / 8ul);
        }
        // The same pointer is returned to every caller until a realloc moves it, so pointers held
        // from earlier calls can become stale after a growing call.
        double* buffer = geometry_buffer;
        return buffer;
    }

    /// <summary>
    /// Frees the shared buffer and resets the size to 0, so the next GetGeometryBuffer starts over
    /// with calloc; with no buffer allocated it only resets the size.
    /// </summary>
    internal static unsafe void FreeGeometryBuffer()
    {
        if (geometry_buffer != null)
        {
            free(geometry_buffer);
            geometry_buffer = null;
        }
        geometry_buffer_size = 0;
    }

    /// <summary>
    /// Selects matrix mode 5889 and applies the gluLookAt view to that matrix. gluLookAt multiplies
    /// the current matrix instead of replacing it, so repeated calls accumulate unless the caller
    /// loads identity first; self is not read.
    /// </summary>
    internal static unsafe void SetCameraLookAt(CCamera* self, double eyeX, double eyeY, double eyeZ, double targetX, double targetY, double targetZ, double upX, double upY, double upZ)
    {
        glMatrixMode(5889u);
        gluLookAt(eyeX, eyeY, eyeZ, targetX, targetY, targetZ, upX, upY, upZ);
    }

    /// <summary>
    /// Sets the colour later used by glClear on the current GL context; self is not read.
    /// </summary>
    internal static unsafe void SetClearColor(CColorStateManager* self, float red, float green, float blue, float alpha)
    {
        glClearColor(red, green, blue, alpha);
    }

    /// <summary>
    /// The four SetColor overloads map one-to-one onto glColor3f, glColor4f, glColor3ub and
    /// glColor4ub; the three-component forms leave alpha to GL's default.
    /// </summary>
    internal static unsafe void SetColor(CColorStateManager* self, float red, float green, float blue)
    {
        glColor3f(red, green, blue);
    }

    internal static unsafe void SetColor(CColorStateManager* self, float red, float green, float blue, float alpha)
    {
        glColor4f(red, green, blue, alpha);
    }

    internal static unsafe void SetColor(CColorStateManager* self, byte red, byte green, byte blue)
    {
        glColor3ub(red, green, blue);
    }

    internal static unsafe void SetColor(CColorStateManager* self, byte red, byte green, byte blue, byte alpha)
    {
        glColor4ub(red, green, blue, alpha);
    }

    /// <summary>
    /// Only 7424 and 7425 pass through unchanged; any other value, for example 0 or 7426, is
    /// replaced by 7424, so glShadeModel always receives one of those two values.
    /// </summary>
    internal static unsafe void SetShadeModel(CColorStateManager* self, uint shadeModel)
    {
        uint mode;
        if (shadeModel >= 7424u && shadeModel <= 7425u)
        {
            mode = shadeModel;
        }
        else
        {
            mode = 7424u;
        }
        glShadeModel(mode);
    }

    /// <summary>
    /// Accepts the sixteen values 5376 through 5391 unchanged; anything outside, such as 5400,
    /// falls back to 5379.
    /// </summary>
    internal static unsafe void SetLogicOp(CColorStateManager* self, uint logicOp)
    {
        uint opcode;
        if (logicOp >= 5376u && logicOp <= 5391u)
        {
            opcode = logicOp;
        }
        else
        {
            opcode = 5379u;
        }
        glLogicOp(opcode);
    }

    /// <summary>
    /// Queries capability 3058, the same value SetBlendEnabled toggles, and treats only a byte
    /// result of exactly 1 as enabled.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsBlendEnabled(CColorStateManager* self)
    {
        bool enabled;
        if (glIsEnabled(3058u) == 1)
        {
            enabled = true;
        }
        else
        {
            enabled = false;
        }
        return enabled;
    }

    /// <summary>
    /// Toggles capability 3058 on the current GL context; IsBlendEnabled reads the same capability
    /// back.
    /// </summary>
    internal static unsafe void SetBlendEnabled(CColorStateManager* self, [MarshalAs(UnmanagedType.U1)] bool enabled)
    {
        if (enabled)
        {
            glEnable(3058u);
        }
        else
        {
            glDisable(3058u);
        }
    }

    /// <summary>
    /// Construction writes nothing and returns self; the matching release below is empty.
    /// </summary>
    internal static unsafe CCoordinateHelper* CreateCoordinateHelper(CCoordinateHelper* self)
    {
        return self;
    }

    internal static unsafe void ReleaseCoordinateHelper(CCoordinateHelper* self)
    {
    }

    /// <summary>
    /// Construction writes nothing and returns self; the statistics getters below read only GL and
    /// GLU strings, not this object.
    /// </summary>
    internal static unsafe CDeviceStatistics* CreateDeviceStatistics(CDeviceStatistics* self)
    {
        return self;
    }

    internal static unsafe void ReleaseDeviceStatistics(CDeviceStatistics* self)
    {
    }

    /// <summary>
    /// Returns the pointer from glGetString for 7936 unchanged. The string belongs to the GL
    /// implementation and must not be freed, and glGetString returns null on error, so callers
    /// should check it.
    /// </summary>
    internal static unsafe byte* GetVendorString(CDeviceStatistics* self)
    {
        byte* text = glGetString(7936u);
        return text;
    }

    /// <summary>
    /// Same as GetVendorString with value 7937.
    /// </summary>
    internal static unsafe byte* GetRendererString(CDeviceStatistics* self)
    {
        byte* text = glGetString(7937u);
        return text;
    }

    /// <summary>
    /// Same as GetVendorString with value 7938.
    /// </summary>
    internal static unsafe byte* GetVersionString(CDeviceStatistics* self)
    {
        byte* text = glGetString(7938u);
        return text;
    }

    /// <summary>
    /// Same as GetVendorString with value 7939.
    /// </summary>
    internal static unsafe byte* GetExtensionsString(CDeviceStatistics* self)
    {
        byte* text = glGetString(7939u);
        return text;
    }

    /// <summary>
    /// GLU counterpart: returns gluGetString for 100800 unchanged; the string belongs to GLU and
    /// must not be freed.
    /// </summary>
    internal static unsafe byte* GetGluVersionString(CDeviceStatistics* self)
    {
        byte* text = gluGetString(100800u);
        return text;
    }

    /// <summary>
    /// Same as GetGluVersionString with value 100801.
    /// </summary>
    internal static unsafe byte* GetGluExtensionsString(CDeviceStatistics* self)
    {
        byte* text = gluGetString(100801u);
        return text;
    }

    /// <summary>
    /// Clears the first byte, the flag that records whether a list is being compiled;
    /// BeginDisplayList and EndDisplayList read and update it.
    /// </summary>
    internal static unsafe CDisplayListManager* CreateDisplayListManager(CDisplayListManager* self)
    {
        *(sbyte*)self = 0;
        return self;
    }

    internal static unsafe void ReleaseDisplayListManager(CDisplayListManager* self)
    {
    }

    /// <summary>
    /// Reserves one list name; a result of 0 means no name could be reserved.
    /// </summary>
    internal static unsafe uint GenerateDisplayList(CDisplayListManager* self)
    {
        uint listId = glGenLists(1);
        return listId;
    }

    /// <summary>
    /// Reserved names are consecutive from the returned value; for example range 3 returning 10
    /// reserves 10, 11 and 12.
    /// </summary>
    internal static unsafe uint GenerateDisplayListRange(CDisplayListManager* self, int range)
    {
        uint listId = glGenLists(range);
        return listId;
    }

    /// <summary>
    /// Deletes the single list named listId; deleting a name that holds no list has no effect in
    /// GL.
    /// </summary>
    internal static unsafe void DeleteDisplayList(CDisplayListManager* self, uint listId)
    {
        glDeleteLists(listId, 1);
    }

    /// <summary>
    /// Deletes range consecutive lists starting at listId, matching a block from
    /// GenerateDisplayListRange.
    /// </summary>
    internal static unsafe void DeleteDisplayListRange(CDisplayListManager* self, uint listId, int range)
    {
        glDeleteLists(listId, range);
    }

    /// <summary>
    /// Only a byte result of exactly 1 from glIsList counts as a list.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDisplayList(CDisplayListManager* self, uint listId)
    {
        bool isList;
        if (glIsList(listId) == 1)
        {
            isList = true;
        }
        else
        {
            isList = false;
        }
        bool result = isList;
        return result;
    }

    /// <summary>
    /// Starts compiling listId in mode 4864 only when no list is open, then sets the flag. A second
    /// Begin before End is ignored, so lists cannot be nested through this manager.
    /// </summary>
    internal static unsafe void BeginDisplayList(CDisplayListManager* self, uint listId)
    {
        if (*(byte*)self == 0)
        {
            glNewList(listId, 4864u);
            *(sbyte*)self = 1;
        }
    }

    /// <summary>
    /// Ends compilation only if the flag is set, so an End without a matching Begin issues no GL
    /// call.
    /// </summary>
    internal static unsafe void EndDisplayList(CDisplayListManager* self)
    {
        if (*(byte*)self != 0)
        {
            glEndList();
            *(sbyte*)self = 0;
        }
    }

    /// <summary>
    /// Construction writes nothing and returns self; the draw methods below never read this object.
    /// </summary>
    internal static unsafe CDrawingRecorder* CreateDrawingRecorder(CDrawingRecorder* self)
    {
        return self;
    }

    internal static unsafe void ReleaseDrawingRecorder(CDrawingRecorder* self)
    {
    }

    /// <summary>
    /// Each call issues its own glBegin/glEnd pair with mode 0 and one vertex, so many points cost
    /// one pair each; DrawColoredPoints uses vertex arrays for bulk points.
    /// </summary>
    internal static unsafe void DrawPoint3d(CDrawingRecorder* self, double x, double y, double z)
    {
        glBegin(0u);
        glVertex3d(x, y, z);
        glEnd();
    }

    /// <summary>
    /// Two vertices between one glBegin(1) and glEnd give one segment.
    /// </summary>
    internal static unsafe void DrawLine3d(CDrawingRecorder* self, double x1, double y1, double z1, double x2, double y2, double z2)
    {
        glBegin(1u);
        glVertex3d(x1, y1, z1);
        glVertex3d(x2, y2, z2);
        glEnd();
    }

    /// <summary>
    /// Saves the attribute group for mask 4 before changing the width, so glPopAttrib restores the
    /// caller's line width; the push and pop must stay paired even if the body changes.
    /// </summary>
    internal static unsafe void DrawLine3d(CDrawingRecorder* self, double x1, double y1, double z1, double x2, double y2, double z2, float width)
    {
        glPushAttrib(4u);
        glLineWidth(width);
        glBegin(1u);
        glVertex3d(x1, y1, z1);
        glVertex3d(x2, y2, z2);
        glEnd();
        glPopAttrib();
    }

    /// <summary>
    /// Three vertices with mode 4 give one filled triangle in the order given.
    /// </summary>
    internal static unsafe void DrawTriangles3d(CDrawingRecorder* self, double x1, double y1, double z1, double x2, double y2, double z2, double x3, double y3, double z3)
    {
        glBegin(4u);
        glVertex3d(x1, y1, z1);
        glVertex3d(x2, y2, z2);
        glVertex3d(x3, y3, z3);
        glEnd();
    }

    /// <summary>
    /// Same three vertices as DrawTriangles3d, but with mode 2, the mode the rectangle outline
    /// helpers also use.
    /// </summary>
    internal static unsafe void DrawLineLoop3d(CDrawingRecorder* self, double x1, double y1, double z1, double x2, double y2, double z2, double x3, double y3, double z3)
    {
        glBegin(2u);
        glVertex3d(x1, y1, z1);
        glVertex3d(x2, y2, z2);
        glVertex3d(x3, y3, z3);
        glEnd();
    }

    /// <summary>
    /// Four vertices with mode 7; the order given sets the winding of the single quad.
    /// </summary>
    internal static unsafe void DrawQuads3d(CDrawingRecorder* self, double x1, double y1, double z1, double x2, double y2, double z2, double x3, double y3, double z3, double x4, double y4, double z4)
    {
        glBegin(7u);
        glVertex3d(x1, y1, z1);
        glVertex3d(x2, y2, z2);
        glVertex3d(x3, y3, z3);
        glVertex3d(x4, y4, z4);
        glEnd();
    }

    /// <summary>
    /// Mode 2 with four vertices, the outline counterpart of DrawQuads3d.
    /// </summary>
    internal static unsafe void DrawLoop4Points3d(CDrawingRecorder* self, double x1, double y1, double z1, double x2, double y2, double z2, double x3, double y3, double z3, double x4, double y4, double z4)
    {
        glBegin(2u);
        glVertex3d(x1, y1, z1);
        glVertex3d(x2, y2, z2);
        glVertex3d(x3, y3, z3);
        glVertex3d(x4, y4, z4);
        glEnd();
    }

    /// <summary>
    /// Runs ReleasePolygonTesselator, then deletes the object only when bit 0 of flags is set; the
    /// returned pointer is self either way and is dangling after a deleting call.
    /// </summary>
    internal static unsafe void* DestroyPolygonTesselator(CPolygonTesselator* self, uint flags)
    {
        ReleasePolygonTesselator(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        void* result = self;
        return result;
    }

    /// <summary>
    /// Reinterprets the mutable iterator as its const base and forwards to
    /// DereferenceListConstIterator, returning the element's address.
    /// </summary>
    internal static unsafe double** DereferenceListIterator(StandardNative.NativePointerList.Iterator* self)
    {
        double** value = DereferenceListConstIterator((StandardNative.NativePointerList.ConstIterator*)self);
        return value;
    }

    /// <summary>
    /// Defined as the negation of ListConstIteratorEquals, so both always agree.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ListConstIteratorNotEquals(StandardNative.NativePointerList.ConstIterator* self, StandardNative.NativePointerList.ConstIterator* _Right)
    {
        int notEqual;
        if (!ListConstIteratorEquals(self, _Right))
        {
            notEqual = 1;
        }
        else
        {
            notEqual = 0;
        }
        bool result = notEqual != 0;
        return result;
    }

    /// <summary>
    /// Destruction walks the base chain by reinterpreting the same pointer: container, then value
    /// base, then node base, then aux base.
    /// </summary>
    internal static unsafe void DestroyListContainer(StandardNative.NativeListContainer* self)
    {
        DestroyListValueBase((StandardNative.NativeListValueBase*)self);
    }

    internal static unsafe void DestroyListValueBase(StandardNative.NativeListValueBase* self)
    {
        DestroyListNodeBase((StandardNative.NativeListNodeBase*)self);
    }

    internal static unsafe void DestroyListNodeBase(StandardNative.NativeListNodeBase* self)
    {
        DestroyListAuxBase((StandardNative.NativeListAuxBase*)self);
    }

    /// <summary>
    /// The node's first 8 bytes are its next link, so the node's own address doubles as the address
    /// of that link.
    /// </summary>
    internal static unsafe StandardNative.NativeListNodeBase._Node** GetNodeNextPointer(StandardNative.NativeListNodeBase._Node* _Pnode)
    {
        StandardNative.NativeListNodeBase._Node** next = (StandardNative.NativeListNodeBase._Node**)_Pnode;
        return next;
    }

    /// <summary>
    /// Default construction writes nothing and returns self.
    /// </summary>
    internal static unsafe StandardNative.NativeMoveOperator* InitMoveOperator(StandardNative.NativeMoveOperator* self)
    {
        return self;
    }

    /// <summary>
    /// Copy form ignores other and returns self.
    /// </summary>
    [SpecialName]
    internal static unsafe StandardNative.NativeMoveOperator* InitMoveOperator(StandardNative.NativeMoveOperator* self, StandardNative.NativeMoveOperator* other)
    {
        return self;
    }

    /// <summary>
    /// Builds the const base in place through the same pointer, then returns self typed as the
    /// mutable iterator.
    /// </summary>
    internal static unsafe StandardNative.NativePointerList.Iterator* ConstructListIterator(StandardNative.NativePointerList.Iterator* self, StandardNative.NativeListNodeBase._Node* _Pnode, StandardNative.NativePointerList* _Plist)
    {
        ConstructListConstIterator((StandardNative.NativePointerList.ConstIterator*)self, _Pnode, _Plist);
        return self;
    }

    /// <summary>
    /// Advances through the const base and returns self so increments can chain.
    /// </summary>
    internal static unsafe StandardNative.NativePointerList.Iterator* IncrementListIterator(StandardNative.NativePointerList.Iterator* self)
    {
        IncrementListConstIterator((StandardNative.NativePointerList.ConstIterator*)self);
        StandardNative.NativePointerList.Iterator* result = self;
        return result;
    }

    /// <summary>
    /// count is ignored; the whole block goes to delete regardless of how many containers it held.
    /// </summary>
    internal static unsafe void DeallocateAuxContainer(StandardNative.NativeAuxAllocator* self, StandardNative._Aux_cont* _Ptr, ulong count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// count is ignored; the node block goes to delete as a whole.
    /// </summary>
    internal static unsafe void DeallocateListNode(StandardNative.NativeNodeAllocator* self, StandardNative.NativeListNodeBase._Node* _Ptr, ulong count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Forwards the count with a null hint to AllocateListNodes.
    /// </summary>
    internal static unsafe StandardNative.NativeListNodeBase._Node* AllocateListNode(StandardNative.NativeNodeAllocator* self, ulong _Count)
    {
        StandardNative.NativeListNodeBase._Node* node = AllocateListNodes(_Count, null);
        return node;
    }

    /// <summary>
    /// Copies the node pointer at _Val into the storage at _Ptr through placement construction.
    /// </summary>
    internal static unsafe void ConstructNodePointer(StandardNative.NativeNodePointerAllocator* self, StandardNative.NativeListNodeBase._Node** _Ptr, StandardNative.NativeListNodeBase._Node** _Val)
    {
        PlaceNodePointer(_Ptr, _Val);
    }

    /// <summary>
    /// Forwards to ReleaseNodePointer, which has an empty body.
    /// </summary>
    internal static unsafe void DestroyNodePointer(StandardNative.NativeNodePointerAllocator* self, StandardNative.NativeListNodeBase._Node** _Ptr)
    {
        ReleaseNodePointer(_Ptr);
    }

    /// <summary>
    /// Initializes the aux base through the same pointer, which in turn zeroes the container field.
    /// </summary>
    internal static unsafe StandardNative.NativeListIteratorBase* InitListIteratorBase(StandardNative.NativeListIteratorBase* self)
    {
        InitListIteratorAuxBase((StandardNative.NativeListIteratorAuxBase*)self);
        return self;
    }

    /// <summary>
    /// Ends in InitIteratorBase, which writes 0 to the first 8 bytes, leaving the iterator
    /// detached.
    /// </summary>
    internal static unsafe StandardNative.NativeListIteratorAuxBase* InitListIteratorAuxBase(StandardNative.NativeListIteratorAuxBase* self)
    {
        InitIteratorBase((StandardNative._Iterator_base_aux*)self);
        return self;
    }

    /// <summary>
    /// Copies the double pointer at _Val into the storage at _Ptr through placement construction.
    /// </summary>
    internal static unsafe void ConstructPointerValue(StandardNative.NativeMoveOperator* self, double** _Ptr, double** _Val)
    {
        PlacePointerValue(_Ptr, _Val);
    }

    /// <summary>
    /// Forwards to ReleaseListNode, whose body is empty.
    /// </summary>
    internal static unsafe void DestroyListNodeValue(StandardNative.NativeNodeAllocator* self, StandardNative.NativeListNodeBase._Node* _Ptr)
    {
        ReleaseListNode(_Ptr);
    }

    /// <summary>
    /// 2305843009213693951 is ulong.MaxValue / 8, the largest count of 8-byte pointers whose total
    /// byte size fits in 64 bits. The 0 &lt; maxCount test always holds, so the fallback of 1 is
    /// never chosen.
    /// </summary>
    internal static unsafe ulong GetPointerMaxSize(StandardNative.NativeMoveOperator* self)
    {
        ulong maxCount = 2305843009213693951ul;
        ulong result;
        if (0ul < maxCount)
        {
            result = maxCount;
        }
        else
        {
            result = 1ul;
        }
        return result;
    }

    /// <summary>
    /// Forwards the count with a null hint to AllocateAuxContainers.
    /// </summary>
    internal static unsafe StandardNative._Aux_cont* AllocateAuxContainer(StandardNative.NativeAuxAllocator* self, ulong _Count)
    {
        StandardNative._Aux_cont* container = AllocateAuxContainers(_Count, null);
        return container;
    }

    /// <summary>
    /// Conversion from another allocator ignores other and returns self.
    /// </summary>
    internal static unsafe StandardNative.NativeNodePointerAllocator* ConvertToNodePointerAllocator(StandardNative.NativeNodePointerAllocator* self, StandardNative.NativeMoveOperator* other)
    {
        return self;
    }

    internal static unsafe void PlaceNodePointer(StandardNative.NativeListNodeBase._Node** _Ptr, StandardNative.NativeListNodeBase._Node** _Val)
    {
        StandardNative.NativeListNodeBase._Node** target;
        void* where = _Ptr;
        target = (StandardNative.NativeListNodeBase._Node**)@new(8ul, where);
        if (target != null)
        {
            *(long*)target = *(long*)_Val;
        }
    }

    /// <summary>
    /// A raw pointer needs no destruction, so this body is empty.
    /// </summary>
    internal static unsafe void ReleaseNodePointer(StandardNative.NativeListNodeBase._Node** _Ptr)
    {
    }

    /// <summary>
    /// Conversion from another allocator ignores other and returns self.
    /// </summary>
    internal static unsafe StandardNative.NativeNodeAllocator* ConvertToNodeAllocator(StandardNative.NativeNodeAllocator* self, StandardNative.NativeMoveOperator* other)
    {
        return self;
    }

    /// <summary>
    /// Same placement pattern as PlaceNodePointer for a double* element: 8 bytes copied from _Val
    /// into _Ptr when _Ptr is not null.
    /// </summary>
    internal static unsafe void PlacePointerValue(double** _Ptr, double** _Val)
    {
        double** target;
        void* where = _Ptr;
        target = (double**)@new(8ul, where);
        if (target != null)
        {
            *(long*)target = *(long*)_Val;
        }
    }

    /// <summary>
    /// A node holding plain pointers needs no destruction, so this body is empty.
    /// </summary>
    internal static unsafe void ReleaseListNode(StandardNative.NativeListNodeBase._Node* _Ptr)
    {
    }

    /// <summary>
    /// Conversion from another allocator ignores other and returns self.
    /// </summary>
    internal static unsafe StandardNative.NativeAuxAllocator* ConvertToAuxAllocator(StandardNative.NativeAuxAllocator* self, StandardNative.NativeMoveOperator* other)
    {
        return self;
    }

    /// <summary>
    /// Stores the owner's address in the first 8 bytes; GetAuxContainerOwner reads the same field
    /// back.
    /// </summary>
    internal static unsafe StandardNative._Aux_cont* InitAuxContainer(StandardNative._Aux_cont* self, StandardNative._Container_base_aux* _Pcont)
    {
        *(long*)self = (long)_Pcont;
        return self;
    }

    internal static unsafe void delete(void* memory, void* place)
    {
    }

    internal static unsafe void* @new(ulong size, void* _Where)
    {
        void* result = _Where;
        return result;
    }

    /// <summary>
    /// Default construction writes nothing and returns self.
    /// </summary>
    internal static unsafe StandardNative._Container_base_aux* InitContainerBase(StandardNative._Container_base_aux* self)
    {
        return self;
    }

    /// <summary>
    /// Writing 0 to the first 8 bytes detaches the iterator from any container; HasContainer tests
    /// exactly this field.
    /// </summary>
    internal static unsafe StandardNative._Iterator_base_aux* InitIteratorBase(StandardNative._Iterator_base_aux* self)
    {
        *(long*)self = 0L;
        return self;
    }

    /// <summary>
    /// Copies the container's first 8 bytes into the iterator's first 8 bytes, not the container's
    /// own address.
    /// </summary>
    internal static unsafe void AdoptContainer(StandardNative._Iterator_base_aux* self, StandardNative._Container_base_aux* _Pcont)
    {
        *(long*)self = *(long*)_Pcont;
    }

    /// <summary>
    /// Two iterator bases are equal when their first 8 bytes match; two detached iterators, both 0,
    /// compare equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorBaseEquals(StandardNative._Iterator_base_aux* self, StandardNative._Iterator_base_aux* _Other)
    {
        int equal;
        if (*(long*)self == *(long*)_Other)
        {
            equal = 1;
        }
        else
        {
            equal = 0;
        }
        bool result = equal != 0;
        return result;
    }

    /// <summary>
    /// Reads back the owner address stored by InitAuxContainer.
    /// </summary>
    internal static unsafe StandardNative._Container_base_aux* GetAuxContainerOwner(StandardNative._Aux_cont* self)
    {
        StandardNative._Container_base_aux* owner = *(StandardNative._Container_base_aux**)self;
        return owner;
    }

    /// <summary>
    /// True for any nonzero first field, false only after InitIteratorBase or when 0 was copied in.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasContainer(StandardNative._Iterator_base_aux* self)
    {
        int hasContainer;
        if (*(long*)self != 0L)
        {
            hasContainer = 1;
        }
        else
        {
            hasContainer = 0;
        }
        bool result = hasContainer != 0;
        return result;
    }

    /// <summary>
    /// Empty: the container base owns nothing to release.
    /// </summary>
    internal static unsafe void ReleaseContainerBase(StandardNative._Container_base_aux* self)
    {
    }

    /// <summary>
    /// The first 8 bytes hold the feedback buffer pointer; starting at 0 lets ReleaseFeedback and
    /// FreeFeedbackBuffer tell whether anything is held.
    /// </summary>
    internal static unsafe CFeedback* CreateFeedback(CFeedback* self)
    {
        *(long*)self = 0L;
        return self;
    }

    /// <summary>
    /// Frees and zeroes the stored buffer; a second call finds 0 and does nothing.
    /// </summary>
    internal static unsafe void ReleaseFeedback(CFeedback* self)
    {
        if (*(long*)self != 0L)
        {
            free(*(void**)self);
            *(long*)self = 0L;
        }
    }

    /// <summary>
    /// Switches the render mode to 7168 and returns glRenderMode's result; when a feedback session
    /// ends this is the count of values written, and it is negative if the buffer overflowed. self
    /// is not read.
    /// </summary>
    internal static unsafe int EndFeedbackMode(CFeedback* self)
    {
        int count = glRenderMode(7168u);
        return count;
    }

    /// <summary>
    /// Copies numFloats * 4 bytes from the stored buffer into buffer, so 10 floats copy 40 bytes.
    /// numFloats must not exceed what was stored or what buffer can hold; with nothing stored, no
    /// copy happens and the caller's buffer is untouched.
    /// </summary>
    internal static unsafe void CopyFeedbackBuffer(CFeedback* self, float* buffer, int numFloats)
    {
        if (*(long*)self == 0L)
        {
            buffer = null;
        }
        else
        {
            memcpy(buffer, *(void**)self, (ulong)numFloats * 4ul);
        }
    }

    /// <summary>
    /// Same body as ReleaseFeedback: frees and zeroes, so repeated calls after the first do
    /// nothing.
    /// </summary>
    internal static unsafe void FreeFeedbackBuffer(CFeedback* self)
    {
        if (*(long*)self != 0L)
        {
            free(*(void**)self);
            *(long*)self = 0L;
        }
    }

    /// <summary>
    /// Zeroes the bit set, then either leaves every character bit clear when lazyInitialized is
    /// true or sets all of them when it is false. With lazy initialization, TryGetFontCharacter
    /// starts out reporting false for every character.
    /// </summary>
    internal static unsafe CFontInfo* CreateFontInfo(CFontInfo* self, [MarshalAs(UnmanagedType.U1)] bool lazyInitialized)
    {
        ResetFontInfoLazy((StandardNative.NativeBitSet*)self);
        if (lazyInitialized)
        {
            ClearFontBits((StandardNative.NativeBitSet*)self);
        }
        else
        {
            SetAllFontBits((StandardNative.NativeBitSet*)self);
        }
        return self;
    }

    internal static unsafe void ReleaseFontInfo(CFontInfo* self)
    {
    }

    /// <summary>
    /// Tests the bit indexed by the UTF-16 code unit of character.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TryGetFontCharacter(CFontInfo* self, [MarshalAs(UnmanagedType.U2)] char character)
    {
        bool result = TestCharacterBit((StandardNative.NativeBitSet*)self, character);
        return result;
    }

    /// <summary>
    /// Fills every word of the set with 0, so no character bit is set afterwards.
    /// </summary>
    internal static unsafe StandardNative.NativeBitSet* ResetFontInfoLazy(StandardNative.NativeBitSet* self)
    {
        FillFontBits(self, 0u);
        return self;
    }

    /// <summary>
    /// Fills every word with uint.MaxValue, setting all 32 bits of each word.
    /// </summary>
    internal static unsafe StandardNative.NativeBitSet* SetAllFontBits(StandardNative.NativeBitSet* self)
    {
        FillFontBits(self, uint.MaxValue);
        StandardNative.NativeBitSet* result = self;
        return result;
    }

    /// <summary>
    /// Same fill with 0 as ResetFontInfoLazy.
    /// </summary>
    internal static unsafe StandardNative.NativeBitSet* ClearFontBits(StandardNative.NativeBitSet* self)
    {
        FillFontBits(self, 0u);
        StandardNative.NativeBitSet* result = self;
        return result;
    }

    /// <summary>
    /// Empty: the bit set owns no separate memory to release.
    /// </summary>
    internal static unsafe void ReleaseFontBits(StandardNative.NativeBitSet* self)
    {
    }

    /// <summary>
    /// Construction writes nothing and returns self.
    /// </summary>
    internal static unsafe CFontManager* CreateFontManager(CFontManager* self)
    {
        return self;
    }

    /// <summary>
    /// Empty body; the two-argument DestroyFontManager below relies on this overload and adds only
    /// the optional delete.
    /// </summary>
    internal static unsafe void DestroyFontManager(CFontManager* self)
    {
    }

    /// <summary>
    /// Builds outline display lists for count glyphs starting at character first, numbered from
    /// listBaseId, through the device context of the current GL context. The font stays selected
    /// only for the call, and self is not read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFontGlyphOutlineCreated(CFontManager* self, uint listBaseId, HFONT__* trueTypeFont, uint first, uint count, float deviation, float extrusion, int format, _GLYPHMETRICSFLOAT* gmf)
    {
        HDC__* deviceContext = wglGetCurrentDC();
        bool created, result, outcome;
        void* previousObject = SelectObject(deviceContext, trueTypeFont);
        // Success is any nonzero result; the outcome is recorded before the selection is restored
        // so restoring cannot change it.
        if (wglUseFontOutlinesW(deviceContext, first, count, listBaseId, deviation, extrusion, format, gmf) != 0)
        {
            created = true;
        }
        else
        {
            created = false;
        }
        outcome = created;
        // The previous object goes back into the context whatever the outcome, so the device
        // context ends with the same selection it started with.
        SelectObject(deviceContext, previousObject);
        result = outcome;
        return result;
    }

    /// <summary>
    /// Construction writes nothing and returns self; the queries below read GL state only.
    /// </summary>
    internal static unsafe CFragmentTests* CreateFragmentTests(CFragmentTests* self)
    {
        return self;
    }

    internal static unsafe void ReleaseFragmentTests(CFragmentTests* self)
    {
    }

    /// <summary>
    /// Reads capability 3089 through glIsEnabled; any nonzero byte counts as enabled.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDepthTestEnabled(CFragmentTests* self)
    {
        bool enabled;
        if (glIsEnabled(3089u) != 0)
        {
            enabled = true;
        }
        else
        {
            enabled = false;
        }
        bool result = enabled;
        return result;
    }

    /// <summary>
    /// Toggles capability 3089 on the current GL context.
    /// </summary>
    internal static unsafe void SetScissorTestEnabled(CFragmentTests* self, [MarshalAs(UnmanagedType.U1)] bool enable)
    {
        if (enable)
        {
            glEnable(3089u);
        }
        else
        {
            glDisable(3089u);
        }
    }

    /// <summary>
    /// Lower-left corner and size in window pixels; GL rejects a negative width or height with an
    /// error rather than clipping.
    /// </summary>
    internal static unsafe void SetScissorBox(CFragmentTests* self, int leftX, int lowerY, int width, int height)
    {
        glScissor(leftX, lowerY, width, height);
    }

    /// <summary>
    /// Reads capability 2929 through glIsEnabled; any nonzero byte counts as enabled.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsScissorTestEnabled(CFragmentTests* self)
    {
        bool enabled;
        if (glIsEnabled(2929u) != 0)
        {
            enabled = true;
        }
        else
        {
            enabled = false;
        }
        bool result = enabled;
        return result;
    }

    /// <summary>
    /// Toggles capability 2929 on the current GL context.
    /// </summary>
    internal static unsafe void SetDepthTestEnabled(CFragmentTests* self, [MarshalAs(UnmanagedType.U1)] bool enable)
    {
        if (enable)
        {
            glEnable(2929u);
        }
        else
        {
            glDisable(2929u);
        }
    }

    internal static unsafe CFramebufferManager* CreateFramebufferManager(CFramebufferManager* self)
    {
        return self;
    }

    internal static unsafe void ReleaseFramebufferManager(CFramebufferManager* self)
    {
    }

    /// <summary>
    /// Mask 16640 is 16384 | 256: the bit CopyDeviceBuffer clears plus one more buffer bit, both
    /// cleared in one call.
    /// </summary>
    internal static unsafe void ClearGlDevice(CGLDevice* self)
    {
        glClear(16640u);
    }

    /// <summary>
    /// Clears with mask 16384, saves the attribute groups in mask 3074, sets the read buffer to
    /// 1028 and copies a width by height block starting at window origin 0,0 with type 6144, then
    /// restores the saved attributes. glCopyPixels writes at the current raster position, so the
    /// caller places it beforehand.
    /// </summary>
    internal static unsafe void CopyDeviceBuffer(CGLDevice* self, int width, int height)
    {
        glClear(16384u);
        glPushAttrib(3074u);
        glReadBuffer(1028u);
        glCopyPixels(0, 0, width, height, 6144u);
        glPopAttrib();
    }

    /// <summary>
    /// Construction writes nothing and returns self.
    /// </summary>
    internal static unsafe Syrofen.GraphicsLibrary.OpenGL.CLegendDrawingHelper* CreateLegendDrawingHelper(Syrofen.GraphicsLibrary.OpenGL.CLegendDrawingHelper* self)
    {
        return self;
    }

    internal static unsafe void ReleaseLegendDrawingHelper(Syrofen.GraphicsLibrary.OpenGL.CLegendDrawingHelper* self)
    {
    }

    /// <summary>
    /// Forwards to the fuller DrawLegends, passing null for its two extra pointer arguments and 0
    /// for its two extra double arguments ahead of globalScale.
    /// </summary>
    internal static unsafe void DrawLegends(Syrofen.GraphicsLibrary.OpenGL.CLegendDrawingHelper* self, uint* drawingIds, int numLegends, double* coordinates, byte* colors, bool* isVisibles, double* scales, double* rotations, byte* colorKey, byte* colorValue, double globalScale)
    {
        DrawLegends(self, drawingIds, numLegends, coordinates, colors, isVisibles, scales, rotations, colorKey, colorValue, null, null, 0d, 0d, globalScale);
    }

    /// <summary>
    /// Draws one legend symbol list at (x, y) with its own transform and colour, leaving the
    /// caller's matrix and attributes as they were.
    /// </summary>
    internal static unsafe void DrawLegendSymbol(Syrofen.GraphicsLibrary.OpenGL.CLegendDrawingHelper* self, double x, double y, byte* color, uint colorSymbolDrawingId, double multiplier, [MarshalAs(UnmanagedType.U1)] bool multiplierAsLineWidth, double widthMultiplier, byte* colorKey, byte* colorValue)
    {
        double effectiveMultiplier;
        // A multiplier of 0 or less becomes 1, so a zero or negative scale draws the symbol at
        // unit size, or with width 1 in line-width mode.
        if (multiplier <= 0d)
        {
            effectiveMultiplier = 1d;
        }
        else
        {
            effectiveMultiplier = multiplier;
        }
        multiplier = effectiveMultiplier;
        glMatrixMode(5888u);
        // Matrix and attribute pushes here are undone in reverse order at the end; the optional
        // push of mask 4 and its pop share the same multiplierAsLineWidth test, which keeps the
        // attribute stack balanced.
        glPushMatrix();
        glPushAttrib(1u);
        if (multiplierAsLineWidth)
        {
            glPushAttrib(4u);
        }
        glTranslated(x, y, 0d);
        // The multiplier either sets the line width or scales x and y uniformly, never both; 2.5
        // in line-width mode draws 2.5-wide lines at the symbol's own size.
        if (multiplierAsLineWidth)
        {
            glLineWidth((float)multiplier);
        }
        else
        {
            glScaled(multiplier, multiplier, 1d);
        }
        // widthMultiplier stretches only x, on top of any uniform scale; multiplier 2 with
        // widthMultiplier 3 makes the symbol 6 times wider and 2 times taller.
        glScaled(widthMultiplier, 1d, 1d);
        // When all four RGBA bytes of color equal colorKey, colorValue is drawn instead; a
        // difference in any one byte keeps color.
        if (memcmp(color, colorKey, 4) == 0)
        {
            glColor4ubv(colorValue);
        }
        else
        {
            glColor4ubv(color);
        }
        // The list is played under the transform and colour set above; pops follow in reverse
        // order of the pushes.
        glCallList(colorSymbolDrawingId);
        glPopAttrib();
        if (multiplierAsLineWidth)
        {
            glPopAttrib();
        }
        glPopMatrix();
    }

    /// <summary>
    /// Widths of 0 or less become 1 before reaching glLineWidth; the test against 0d promotes the
    /// float to double.
    /// </summary>
    internal static unsafe void SetLineWidth(CLineDetails* self, float width)
    {
        float effectiveWidth;
        if (width <= 0d)
        {
            effectiveWidth = 1f;
        }
        else
        {
            effectiveWidth = width;
        }
        width = effectiveWidth;
        glLineWidth(width);
    }

    /// <summary>
    /// factor repeats each bit of the 16-bit pattern; the pattern only shows while
    /// SetLineStippleEnabled(true) is in effect.
    /// </summary>
    internal static unsafe void SetLineStipple(CLineDetails* self, int factor, ushort pattern)
    {
        glLineStipple(factor, pattern);
    }

    /// <summary>
    /// Reads capability 2852, the one SetLineStippleEnabled toggles; only a byte of exactly 1
    /// counts as enabled.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLineStippleEnabled(CLineDetails* self)
    {
        bool enabled;
        if (glIsEnabled(2852u) == 1)
        {
            enabled = true;
        }
        else
        {
            enabled = false;
        }
        return enabled;
    }

    /// <summary>
    /// Toggles capability 2852 on the current GL context.
    /// </summary>
    internal static unsafe void SetLineStippleEnabled(CLineDetails* self, [MarshalAs(UnmanagedType.U1)] bool enabled)
    {
        if (enabled)
        {
            glEnable(2852u);
        }
        else
        {
            glDisable(2852u);
        }
    }

    /// <summary>
    /// Reads capability 2848, the one SetLineSmoothEnabled toggles; only a byte of exactly 1 counts
    /// as enabled.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLineSmoothEnabled(CLineDetails* self)
    {
        bool enabled;
        if (glIsEnabled(2848u) == 1)
        {
            enabled = true;
        }
        else
        {
            enabled = false;
        }
        return enabled;
    }

    /// <summary>
    /// Toggles capability 2848 on the current GL context.
    /// </summary>
    internal static unsafe void SetLineSmoothEnabled(CLineDetails* self, [MarshalAs(UnmanagedType.U1)] bool enabled)
    {
        if (enabled)
        {
            glEnable(2848u);
        }
        else
        {
            glDisable(2848u);
        }
    }

    /// <summary>
    /// Passes size straight to glPointSize, without the non-positive fallback SetLineWidth applies.
    /// </summary>
    internal static unsafe void SetPointSize(CPointDetails* self, float size)
    {
        glPointSize(size);
    }

    /// <summary>
    /// Forwards face and mode unchanged to glPolygonMode.
    /// </summary>
    internal static unsafe void SetPolygonMode(CPolygonDetails* self, uint face, uint mode)
    {
        glPolygonMode(face, mode);
    }

    /// <summary>
    /// The first 8 bytes of the drawing object point to its polygon tesselator; a non-null one is
    /// destroyed and its memory deleted through flag 1.
    /// </summary>
    internal static unsafe void ReleasePrimitiveTesselator(CPrimitiveDrawing* self)
    {
        CPolygonTesselator* tesselator = *(CPolygonTesselator**)self;
        if (tesselator != null)
        {
            DestroyPolygonTesselator(tesselator, 1u);
        }
    }

    /// <summary>
    /// The four DrawPoint overloads differ only in vertex call: 2 or 3 components, float or double,
    /// each inside its own glBegin(0)/glEnd pair.
    /// </summary>
    internal static unsafe void DrawPoint(CPrimitiveDrawing* self, float x, float y)
    {
        glBegin(0u);
        glVertex2f(x, y);
        glEnd();
    }

    internal static unsafe void DrawPoint(CPrimitiveDrawing* self, float x, float y, float z)
    {
        glBegin(0u);
        glVertex3f(x, y, z);
        glEnd();
    }

    internal static unsafe void DrawPoint(CPrimitiveDrawing* self, double x, double y)
    {
        glBegin(0u);
        glVertex2d(x, y);
        glEnd();
    }

    internal static unsafe void DrawPoint(CPrimitiveDrawing* self, double x, double y, double z)
    {
        glBegin(0u);
        glVertex3d(x, y, z);
        glEnd();
    }

    /// <summary>
    /// The three shorter DrawPoints overloads fill the missing trailing arguments with null and
    /// reach the full nine-argument form.
    /// </summary>
    internal static unsafe void DrawPoints(CPrimitiveDrawing* self, void* coords, int bytesPerNumber, byte* colors, int numPoints, [MarshalAs(UnmanagedType.U1)] bool includesZ)
    {
        DrawPoints(self, coords, bytesPerNumber, colors, numPoints, includesZ, null, null, null);
    }

    internal static unsafe void DrawPoints(CPrimitiveDrawing* self, void* coords, int bytesPerNumber, byte* colors, int numPoints, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles)
    {
        DrawPoints(self, coords, bytesPerNumber, colors, numPoints, includesZ, isVisibles, null, null);
    }

    internal static unsafe void DrawPoints(CPrimitiveDrawing* self, void* coords, int bytesPerNumber, byte* colors, int numPoints, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles, double* scales)
    {
        DrawPoints(self, coords, bytesPerNumber, colors, numPoints, includesZ, isVisibles, scales, null);
    }

    /// <summary>
    /// Draws numPoints coloured points with client vertex and colour arrays in one glDrawArrays
    /// call instead of a glBegin/glEnd pair per point.
    /// </summary>
    internal static unsafe void DrawColoredPoints(CPrimitiveDrawing* self, void* coords, int bytesPerNumber, byte* colors, int numPoints, [MarshalAs(UnmanagedType.U1)] bool includesZ)
    {
        int componentCount;
        // Each vertex has 3 components when includesZ is true and 2 otherwise.
        if (includesZ)
        {
            componentCount = 3;
        }
        else
        {
            componentCount = 2;
        }
        int numberType;
        int vertexSize = componentCount;
        // Capability 3042 is on only for this call and switched off again before returning.
        glEnable(3042u);
        glEnableClientState(32884u);
        glEnableClientState(32886u);
        // A 4-byte number selects type 5126; any other bytesPerNumber, 8 for example, selects
        // 5130.
        if (bytesPerNumber == 4)
        {
            numberType = 5126;
        }
        else
        {
            numberType = 5130;
        }
        // Stride 0 means tightly packed: with includesZ and 8-byte numbers each vertex takes 24
        // bytes. Colours are read as 4 unsigned bytes per point, 4 bytes each.
        glVertexPointer(vertexSize, (uint)numberType, 0, coords);
        glColorPointer(4, 5121u, 0, colors);
        // Vertices 0 through numPoints - 1 are read, so both arrays must hold at least numPoints
        // entries.
        glDrawArrays(0u, 0, numPoints);
        // Both client arrays are turned off again so later immediate-mode drawing does not read
        // stale pointers.
        glDisableClientState(32884u);
        glDisableClientState(32886u);
        glDisable(3042u);
    }

    /// <summary>
    /// Forwards with null for the two trailing pointer arguments of the full overload.
    /// </summary>
    internal static unsafe void DrawPolylineVertices(CPrimitiveDrawing* self, double* coords, int* lengths, int numPoints, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles, bool* isSelecteds, byte* indexGroups, [MarshalAs(UnmanagedType.U1)] bool ignoreEndPoints, [MarshalAs(UnmanagedType.U1)] bool convertTwoPointsToMidpoint)
    {
        DrawPolylineVertices(self, coords, lengths, numPoints, includesZ, isVisibles, isSelecteds, indexGroups, ignoreEndPoints, convertTwoPointsToMidpoint, null, null);
    }

    /// <summary>
    /// DrawSymbols overloads without scale factors pass 1 for scaleX and scaleY, and those without
    /// rotation or per-item scale arrays pass null.
    /// </summary>
    internal static unsafe void DrawSymbols(CPrimitiveDrawing* self, uint listId, double* coords, byte* colors, int numPoints, [MarshalAs(UnmanagedType.U1)] bool includesZ)
    {
        DrawSymbols(self, listId, coords, colors, numPoints, includesZ, null, null, null, 1d, 1d);
    }

    internal static unsafe void DrawSymbols(CPrimitiveDrawing* self, uint listId, double* coords, byte* colors, int numPoints, [MarshalAs(UnmanagedType.U1)] bool includesZ, double scaleX, double scaleY)
    {
        DrawSymbols(self, listId, coords, colors, numPoints, includesZ, null, null, null, scaleX, scaleY);
    }

    /// <summary>
    /// The opacity form forwards two trailing true values to its full overload.
    /// </summary>
    internal static unsafe void DrawSymbols(CPrimitiveDrawing* self, uint listId, double* coords, byte* colors, int numPoints, [MarshalAs(UnmanagedType.U1)] bool includesZ, double scaleX, double scaleY, byte opacity, bool* isSpecialColors, byte* specialColor)
    {
        DrawSymbols(self, listId, coords, colors, numPoints, includesZ, scaleX, scaleY, opacity, isSpecialColors, specialColor, true, true);
    }

    internal static unsafe void DrawSymbols(CPrimitiveDrawing* self, uint listId, double* coords, byte* colors, int numPoints, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles)
    {
        DrawSymbols(self, listId, coords, colors, numPoints, includesZ, isVisibles, null, null, 1d, 1d);
    }

    internal static unsafe void DrawSymbols(CPrimitiveDrawing* self, uint listId, double* coords, byte* colors, int numPoints, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles, double scaleX, double scaleY)
    {
        DrawSymbols(self, listId, coords, colors, numPoints, includesZ, isVisibles, null, null, scaleX, scaleY);
    }

    /// <summary>
    /// The isSelecteds form passes null rotations and scales plus 0 for the two trailing doubles of
    /// the fourteen-argument overload.
    /// </summary>
    internal static unsafe void DrawSymbols(CPrimitiveDrawing* self, uint listId, double* coords, byte* colors, int numPoints, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles, double scaleX, double scaleY, byte* isSelecteds)
    {
        DrawSymbols(self, listId, coords, colors, numPoints, includesZ, isVisibles, null, null, scaleX, scaleY, isSelecteds, 0d, 0d);
    }

    /// <summary>
    /// Passes null for isSelecteds and 0 for the two trailing doubles, as the isSelecteds form does
    /// for its missing arrays.
    /// </summary>
    internal static unsafe void DrawSymbols(CPrimitiveDrawing* self, uint listId, double* coords, byte* colors, int numPoints, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles, double* rotations, double* scales, double scaleX, double scaleY)
    {
        DrawSymbols(self, listId, coords, colors, numPoints, includesZ, isVisibles, rotations, scales, scaleX, scaleY, null, 0d, 0d);
    }

    /// <summary>
    /// DrawTexturedSymbols overloads follow the DrawSymbols defaults: scales of 1 when none are
    /// given and null for missing visibility, rotation, scale and selection arrays.
    /// </summary>
    internal static unsafe void DrawTexturedSymbols(CPrimitiveDrawing* self, uint texId, double* coords, byte* colors, int numPoints, [MarshalAs(UnmanagedType.U1)] bool includesZ)
    {
        DrawTexturedSymbols(self, texId, coords, colors, numPoints, includesZ, null, null, null, 1d, 1d);
    }

    internal static unsafe void DrawTexturedSymbols(CPrimitiveDrawing* self, uint texId, double* coords, byte* colors, int numPoints, [MarshalAs(UnmanagedType.U1)] bool includesZ, double scaleX, double scaleY)
    {
        DrawTexturedSymbols(self, texId, coords, colors, numPoints, includesZ, null, null, null, scaleX, scaleY);
    }

    internal static unsafe void DrawTexturedSymbols(CPrimitiveDrawing* self, uint texId, double* coords, byte* colors, int numPoints, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles)
    {
        DrawTexturedSymbols(self, texId, coords, colors, numPoints, includesZ, isVisibles, null, null, 1d, 1d);
    }

    internal static unsafe void DrawTexturedSymbols(CPrimitiveDrawing* self, uint texId, double* coords, byte* colors, int numPoints, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles, double scaleX, double scaleY)
    {
        DrawTexturedSymbols(self, texId, coords, colors, numPoints, includesZ, isVisibles, null, null, scaleX, scaleY, null);
    }

    internal static unsafe void DrawTexturedSymbols(CPrimitiveDrawing* self, uint texId, double* coords, byte* colors, int numPoints, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles, double scaleX, double scaleY, bool* isSelecteds)
    {
        DrawTexturedSymbols(self, texId, coords, colors, numPoints, includesZ, isVisibles, null, null, scaleX, scaleY, isSelecteds);
    }

    internal static unsafe void DrawTexturedSymbols(CPrimitiveDrawing* self, uint texId, double* coords, byte* colors, int numPoints, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles, double* rotations, double* scales, double scaleX, double scaleY)
    {
        DrawTexturedSymbols(self, texId, coords, colors, numPoints, includesZ, isVisibles, rotations, scales, scaleX, scaleY, null);
    }

    /// <summary>
    /// The four DrawLine overloads each emit one segment between two vertices, in float or double,
    /// with or without z.
    /// </summary>
    internal static unsafe void DrawLine(CPrimitiveDrawing* self, float x1, float y1, float x2, float y2)
    {
        glBegin(1u);
        glVertex2f(x1, y1);
        glVertex2f(x2, y2);
        glEnd();
    }

    internal static unsafe void DrawLine(CPrimitiveDrawing* self, float x1, float y1, float z1, float x2, float y2, float z2)
    {
        glBegin(1u);
        glVertex3f(x1, y1, z1);
        glVertex3f(x2, y2, z2);
        glEnd();
    }

    internal static unsafe void DrawLine(CPrimitiveDrawing* self, double x1, double y1, double x2, double y2)
    {
        glBegin(1u);
        glVertex2d(x1, y1);
        glVertex2d(x2, y2);
        glEnd();
    }

    internal static unsafe void DrawLine(CPrimitiveDrawing* self, double x1, double y1, double z1, double x2, double y2, double z2)
    {
        glBegin(1u);
        glVertex3d(x1, y1, z1);
        glVertex3d(x2, y2, z2);
        glEnd();
    }

    /// <summary>
    /// Passes null for the fourth argument of the full DrawLines overload.
    /// </summary>
    internal static unsafe void DrawLines(CPrimitiveDrawing* self, double* coords, int numLines)
    {
        DrawLines(self, coords, numLines, null);
    }

    /// <summary>
    /// Shortest form: includesZ false, so each vertex has 2 components.
    /// </summary>
    internal static unsafe void DrawLineStrip(CPrimitiveDrawing* self, void* dataBlob, int bytesPerNumber, int numPoints)
    {
        DrawLineStrip(self, dataBlob, bytesPerNumber, numPoints, false);
    }

    /// <summary>
    /// Passes includesZ false into the coloured overload.
    /// </summary>
    internal static unsafe void DrawLineStrip(CPrimitiveDrawing* self, void* dataBlob, int bytesPerNumber, int numPoints, byte* colors, [MarshalAs(UnmanagedType.U1)] bool multiple)
    {
        DrawLineStrip(self, dataBlob, bytesPerNumber, numPoints, false, colors, multiple);
    }

    /// <summary>
    /// Same type and component choice as DrawColoredPoints, drawn with mode 3 as one connected
    /// strip of numPoints vertices; the array is disabled again at the end.
    /// </summary>
    internal static unsafe void DrawLineStrip(CPrimitiveDrawing* self, void* dataBlob, int bytesPerNumber, int numPoints, [MarshalAs(UnmanagedType.U1)] bool includesZ)
    {
        int numberType;
        if (bytesPerNumber == 4)
        {
            numberType = 5126;
        }
        else
        {
            numberType = 5130;
        }
        int componentCount;
        if (includesZ)
        {
            componentCount = 3;
        }
        else
        {
            componentCount = 2;
        }
        // Setting the pointer before enabling the array means the array is never enabled with a
        // stale pointer.
        glVertexPointer(componentCount, (uint)numberType, 0, dataBlob);
        glEnableClientState(32884u);
        glDrawArrays(3u, 0, numPoints);
        glDisableClientState(32884u);
    }

    /// <summary>
    /// The DrawPolylines overloads fill missing visibility, scale, mask, selection and index-group
    /// arrays with null and use a line-width multiplier of 1 unless one is given.
    /// </summary>
    internal static unsafe void DrawPolylines(CPrimitiveDrawing* self, void* coords, int bytesPerNumber, byte* colors, int* lengths, int numPolylines, [MarshalAs(UnmanagedType.U1)] bool includesZ)
    {
        DrawPolylines(self, coords, bytesPerNumber, colors, lengths, numPolylines, includesZ, null, null, null, null, 1d);
    }

    internal static unsafe void DrawPolylines(CPrimitiveDrawing* self, void* coords, int bytesPerNumber, byte* colors, int* lengths, int numPolylines, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles)
    {
        DrawPolylines(self, coords, bytesPerNumber, colors, lengths, numPolylines, includesZ, isVisibles, null, null, null, 1d);
    }

    internal static unsafe void DrawPolylines(CPrimitiveDrawing* self, void* coords, int bytesPerNumber, byte* colors, int* lengths, int numPolylines, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles, double* scales)
    {
        // Reaches the thirteen-argument overload directly, with null for the visibility mask,
        // selections and index groups.
        DrawPolylines(self, coords, bytesPerNumber, colors, lengths, numPolylines, includesZ, isVisibles, scales, null, null, null, 1d);
    }

    internal static unsafe void DrawPolylines(CPrimitiveDrawing* self, void* coords, int bytesPerNumber, byte* colors, int* lengths, int numPolylines, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles, double* scales, byte* isSelecteds, byte* indexGroups)
    {
        DrawPolylines(self, coords, bytesPerNumber, colors, lengths, numPolylines, includesZ, isVisibles, scales, null, isSelecteds, indexGroups, 1d);
    }

    internal static unsafe void DrawPolylines(CPrimitiveDrawing* self, void* coords, int bytesPerNumber, byte* colors, int* lengths, int numPolylines, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles, double* scales, byte* isSelecteds, byte* indexGroups, double lineWidthMultiplier)
    {
        DrawPolylines(self, coords, bytesPerNumber, colors, lengths, numPolylines, includesZ, isVisibles, scales, null, isSelecteds, indexGroups, lineWidthMultiplier);
    }

    /// <summary>
    /// The only short form that supplies visibilityMask; selections and index groups are null.
    /// </summary>
    internal static unsafe void DrawPolylines(CPrimitiveDrawing* self, void* coords, int bytesPerNumber, byte* colors, int* lengths, int numPolylines, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles, double* scales, bool* visibilityMask)
    {
        DrawPolylines(self, coords, bytesPerNumber, colors, lengths, numPolylines, includesZ, isVisibles, scales, visibilityMask, null, null, 1d);
    }

    /// <summary>
    /// Passes null for the trailing pointer argument of the full DrawPolylineArrays.
    /// </summary>
    internal static unsafe void DrawPolylineArrays(CPrimitiveDrawing* self, void* coords, int bytesPerNumber, int* lengths, byte* colors, int numPolylines, [MarshalAs(UnmanagedType.U1)] bool includesZ, [MarshalAs(UnmanagedType.U1)] bool isSingleColor, [MarshalAs(UnmanagedType.U1)] bool isColorPerVertex)
    {
        DrawPolylineArrays(self, coords, bytesPerNumber, lengths, colors, numPolylines, includesZ, isSingleColor, isColorPerVertex, null);
    }

    /// <summary>
    /// The DrawPolylineLoops overloads pass null for every array argument they do not take.
    /// </summary>
    internal static unsafe void DrawPolylineLoops(CPrimitiveDrawing* self, void* coords, int bytesPerNumber, byte* colors, int* lengths, int numPolylines, [MarshalAs(UnmanagedType.U1)] bool includesZ)
    {
        DrawPolylineLoops(self, coords, bytesPerNumber, colors, lengths, numPolylines, includesZ, null, null, null);
    }

    internal static unsafe void DrawPolylineLoops(CPrimitiveDrawing* self, void* coords, int bytesPerNumber, byte* colors, int* lengths, int numPolylines, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles)
    {
        DrawPolylineLoops(self, coords, bytesPerNumber, colors, lengths, numPolylines, includesZ, isVisibles, null, null);
    }

    /// <summary>
    /// The DrawPolygons overloads pass null for visibility and the trailing pointer when not given.
    /// </summary>
    internal static unsafe void DrawPolygons(CPrimitiveDrawing* self, void* coords, int bytesPerNumber, byte* colors, int* lengths, int numPolygons, [MarshalAs(UnmanagedType.U1)] bool includesZ)
    {
        DrawPolygons(self, coords, bytesPerNumber, colors, lengths, numPolygons, includesZ, null, null);
    }

    internal static unsafe void DrawPolygons(CPrimitiveDrawing* self, void* coords, int bytesPerNumber, byte* colors, int* lengths, int numPolygons, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles)
    {
        DrawPolygons(self, coords, bytesPerNumber, colors, lengths, numPolygons, includesZ, isVisibles, null);
    }

    /// <summary>
    /// Corners go top-left, bottom-left, bottom-right, top-right, counter-clockwise when y grows
    /// upwards; mode 2 joins the last corner back to the first.
    /// </summary>
    internal static unsafe void DrawRectangleOutline(CPrimitiveDrawing* self, float left, float right, float bottom, float top)
    {
        glBegin(2u);
        glVertex2f(left, top);
        glVertex2f(left, bottom);
        glVertex2f(right, bottom);
        glVertex2f(right, top);
        glEnd();
    }

    /// <summary>
    /// Same outline at a fixed depth z for all four corners.
    /// </summary>
    internal static unsafe void DrawRectangleOutline(CPrimitiveDrawing* self, float left, float right, float bottom, float top, float z)
    {
        glBegin(2u);
        glVertex3f(left, top, z);
        glVertex3f(left, bottom, z);
        glVertex3f(right, bottom, z);
        glVertex3f(right, top, z);
        glEnd();
    }

    /// <summary>
    /// Double-precision version of the same four-corner outline.
    /// </summary>
    internal static unsafe void DrawRectangleOutline(CPrimitiveDrawing* self, double left, double right, double bottom, double top)
    {
        glBegin(2u);
        glVertex2d(left, top);
        glVertex2d(left, bottom);
        glVertex2d(right, bottom);
        glVertex2d(right, top);
        glEnd();
    }

    /// <summary>
    /// Double-precision outline at a fixed depth z.
    /// </summary>
    internal static unsafe void DrawRectangleOutline(CPrimitiveDrawing* self, double left, double right, double bottom, double top, double z)
    {
        glBegin(2u);
        glVertex3d(left, top, z);
        glVertex3d(left, bottom, z);
        glVertex3d(right, bottom, z);
        glVertex3d(right, top, z);
        glEnd();
    }

    /// <summary>
    /// Same corner order as the outline, drawn with mode 7 to fill the rectangle.
    /// </summary>
    internal static unsafe void DrawFilledRectangle(CPrimitiveDrawing* self, float left, float right, float bottom, float top)
    {
        glBegin(7u);
        glVertex2f(left, top);
        glVertex2f(left, bottom);
        glVertex2f(right, bottom);
        glVertex2f(right, top);
        glEnd();
    }

    /// <summary>
    /// Filled rectangle at a fixed depth z for all four corners.
    /// </summary>
    internal static unsafe void DrawFilledRectangle(CPrimitiveDrawing* self, float left, float right, float bottom, float top, float z)
    {
        glBegin(7u);
        glVertex3f(left, top, z);
        glVertex3f(left, bottom, z);
        glVertex3f(right, bottom, z);
        glVertex3f(right, top, z);
        glEnd();
    }

    /// <summary>
    /// Double-precision version of the filled rectangle.
    /// </summary>
    internal static unsafe void DrawFilledRectangle(CPrimitiveDrawing* self, double left, double right, double bottom, double top)
    {
        glBegin(7u);
        glVertex2d(left, top);
        glVertex2d(left, bottom);
        glVertex2d(right, bottom);
        glVertex2d(right, top);
        glEnd();
    }

    /// <summary>
    /// Double-precision filled rectangle at a fixed depth z.
    /// </summary>
    internal static unsafe void DrawFilledRectangle(CPrimitiveDrawing* self, double left, double right, double bottom, double top, double z)
    {
        glBegin(7u);
        glVertex3d(left, top, z);
        glVertex3d(left, bottom, z);
        glVertex3d(right, bottom, z);
        glVertex3d(right, top, z);
        glEnd();
    }

    /// <summary>
    /// Forwards with null in the slot before listBaseId of the full DrawText overload.
    /// </summary>
    internal static unsafe void DrawText(CPrimitiveDrawing* self, char* text, int charCount, double x, double y, double z, double angle, double scaleX, double scaleY, double scaleZ, uint listBaseId, _GLYPHMETRICSFLOAT* glyphMetrics)
    {
        DrawText(self, text, charCount, x, y, z, angle, scaleX, scaleY, scaleZ, null, listBaseId, glyphMetrics);
    }

    /// <summary>
    /// The DrawStrings overloads pass null for translations, offsets, selections and the trailing
    /// pointer, false for the flag, and 1 for any scale factor not given.
    /// </summary>
    internal static unsafe void DrawStrings(CPrimitiveDrawing* self, uint listBaseId, char* text, double* coords, double* rotations, double* scales, byte* colors, int* lengths, int numStrings, [MarshalAs(UnmanagedType.U1)] bool includesZ)
    {
        DrawStrings(self, listBaseId, text, coords, rotations, scales, colors, lengths, numStrings, includesZ, null, 1d, 1d, null, null, null, false, null);
    }

    internal static unsafe void DrawStrings(CPrimitiveDrawing* self, uint listBaseId, char* text, double* coords, double* rotations, double* scales, byte* colors, int* lengths, int numStrings, [MarshalAs(UnmanagedType.U1)] bool includesZ, double scaleX, double scaleY)
    {
        DrawStrings(self, listBaseId, text, coords, rotations, scales, colors, lengths, numStrings, includesZ, null, scaleX, scaleY, null, null, null, false, null);
    }

    internal static unsafe void DrawStrings(CPrimitiveDrawing* self, uint listBaseId, char* text, double* coords, double* rotations, double* scales, byte* colors, int* lengths, int numStrings, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles)
    {
        DrawStrings(self, listBaseId, text, coords, rotations, scales, colors, lengths, numStrings, includesZ, isVisibles, 1d, 1d, null, null, null, false, null);
    }

    internal static unsafe void DrawStrings(CPrimitiveDrawing* self, uint listBaseId, char* text, double* coords, double* rotations, double* scales, byte* colors, int* lengths, int numStrings, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles, double scaleX, double scaleY)
    {
        DrawStrings(self, listBaseId, text, coords, rotations, scales, colors, lengths, numStrings, includesZ, isVisibles, scaleX, scaleY, null, null, null, false, null);
    }

    internal static unsafe void DrawStrings(CPrimitiveDrawing* self, uint listBaseId, char* text, double* coords, double* rotations, double* scales, byte* colors, int* lengths, int numStrings, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles, double scaleX, double scaleY, double* translations)
    {
        DrawStrings(self, listBaseId, text, coords, rotations, scales, colors, lengths, numStrings, includesZ, isVisibles, scaleX, scaleY, translations, null, null, false, null);
    }

    internal static unsafe void DrawStrings(CPrimitiveDrawing* self, uint listBaseId, char* text, double* coords, double* rotations, double* scales, byte* colors, int* lengths, int numStrings, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles, double scaleX, double scaleY, double* translations, byte* isSelecteds)
    {
        DrawStrings(self, listBaseId, text, coords, rotations, scales, colors, lengths, numStrings, includesZ, isVisibles, scaleX, scaleY, translations, null, isSelecteds, false, null);
    }

    internal static unsafe void DrawStrings(CPrimitiveDrawing* self, uint listBaseId, char* text, double* coords, double* rotations, double* scales, byte* colors, int* lengths, int numStrings, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles, double scaleX, double scaleY, double* translations, double* offsets)
    {
        DrawStrings(self, listBaseId, text, coords, rotations, scales, colors, lengths, numStrings, includesZ, isVisibles, scaleX, scaleY, translations, offsets, null, false, null);
    }

    internal static unsafe void DrawStrings(CPrimitiveDrawing* self, uint listBaseId, char* text, double* coords, double* rotations, double* scales, byte* colors, int* lengths, int numStrings, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles, double scaleX, double scaleY, double* translations, double* offsets, byte* isSelecteds)
    {
        DrawStrings(self, listBaseId, text, coords, rotations, scales, colors, lengths, numStrings, includesZ, isVisibles, scaleX, scaleY, translations, offsets, isSelecteds, false, null);
    }

    /// <summary>
    /// Forwards to the twelve-argument DrawStrings, which passes null visibility and continues to
    /// the full overload.
    /// </summary>
    internal static unsafe void DrawStringsScaled(CPrimitiveDrawing* self, uint listBaseId, char* text, double* coords, double* rotations, double* scales, byte* colors, int* lengths, int numStrings, [MarshalAs(UnmanagedType.U1)] bool includesZ, double scaleX, double scaleY)
    {
        DrawStrings(self, listBaseId, text, coords, rotations, scales, colors, lengths, numStrings, includesZ, scaleX, scaleY);
    }

    /// <summary>
    /// Defaults: no scales, boundaryOnly false, tolerance 0, winding rule 100130, ignoreAlpha false
    /// and a null trailing pointer.
    /// </summary>
    internal static unsafe void DrawTesselatedPolygons(CPrimitiveDrawing* self, double* coords, byte* colors, int* lengths, int numPolygons, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles)
    {
        DrawTesselatedPolygons(self, coords, colors, lengths, numPolygons, includesZ, isVisibles, null, false, 0d, 100130u, false, null);
    }

    /// <summary>
    /// Caller supplies boundaryOnly, tolerance and winding rule; scales stay null and ignoreAlpha
    /// false.
    /// </summary>
    internal static unsafe void DrawTesselatedPolygons(CPrimitiveDrawing* self, double* coords, byte* colors, int* lengths, int numPolygons, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles, [MarshalAs(UnmanagedType.U1)] bool boundaryOnly, double tolerance, uint windingRule)
    {
        DrawTesselatedPolygons(self, coords, colors, lengths, numPolygons, includesZ, isVisibles, null, boundaryOnly, tolerance, windingRule, false, null);
    }

    internal static unsafe void DrawTesselatedPolygons(CPrimitiveDrawing* self, double* coords, byte* colors, int* lengths, int numPolygons, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles, double* scales, [MarshalAs(UnmanagedType.U1)] bool boundaryOnly, double tolerance, uint windingRule)
    {
        DrawTesselatedPolygons(self, coords, colors, lengths, numPolygons, includesZ, isVisibles, scales, boundaryOnly, tolerance, windingRule, false, null);
    }

    /// <summary>
    /// Adds ignoreAlpha to the caller-supplied settings; scales stay null.
    /// </summary>
    internal static unsafe void DrawTesselatedPolygons(CPrimitiveDrawing* self, double* coords, byte* colors, int* lengths, int numPolygons, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles, [MarshalAs(UnmanagedType.U1)] bool boundaryOnly, double tolerance, uint windingRule, [MarshalAs(UnmanagedType.U1)] bool ignoreAlpha)
    {
        DrawTesselatedPolygons(self, coords, colors, lengths, numPolygons, includesZ, isVisibles, null, boundaryOnly, tolerance, windingRule, ignoreAlpha, null);
    }

    internal static unsafe void DrawTesselatedPolygons(CPrimitiveDrawing* self, double* coords, byte* colors, int* lengths, int numPolygons, [MarshalAs(UnmanagedType.U1)] bool includesZ, bool* isVisibles, double* scales, [MarshalAs(UnmanagedType.U1)] bool boundaryOnly, double tolerance, uint windingRule, [MarshalAs(UnmanagedType.U1)] bool ignoreAlpha)
    {
        DrawTesselatedPolygons(self, coords, colors, lengths, numPolygons, includesZ, isVisibles, scales, boundaryOnly, tolerance, windingRule, ignoreAlpha, null);
    }

    /// <summary>
    /// Forwards with null for the trailing pointer argument of the full DrawSymbolElements.
    /// </summary>
    internal static unsafe void DrawSymbolElements(CPrimitiveDrawing* self, int* symbols, int* listIdKeys, uint* listIdValues, int numListIds, int* lengths, double* coords, byte* colors, bool* isVisibles, double* scales, double* rotations, double scaleX, double scaleY, int numElements)
    {
        DrawSymbolElements(self, symbols, listIdKeys, listIdValues, numListIds, lengths, coords, colors, isVisibles, scales, rotations, scaleX, scaleY, numElements, null);
    }

    /// <summary>
    /// Counts the corners of the numPoints coordinate pairs and accepts 2, 3 or 4; 1 corner or 5
    /// corners gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSimpleShape(CPrimitiveDrawing* self, double* coordinatePtr, int numPoints)
    {
        bool result;
        int cornerCount;
        CoordinatePairBuffer* pairs = (CoordinatePairBuffer*)coordinatePtr;
        cornerCount = CountShapeCorners(numPoints, pairs);
        if (cornerCount >= 2 && cornerCount <= 4)
        {
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Tests whether the segment (x1,y1)-(x2,y2) meets (x3,y3)-(x4,y4) using slopes, with separate
    /// branches for vertical segments.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SegmentsIntersect(CPrimitiveDrawing* self, double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
    {
        double deltaX1 = x2 - x1;
        double deltaX2 = x4 - x3;
        // Slopes are computed before the vertical checks; for a vertical segment this division
        // yields an infinity or NaN that the branches below do not use.
        double slope1 = (y2 - y1) / deltaX1;
        double slope2 = (y4 - y3) / deltaX2;
        // When both segments are vertical the result is x1 == x3.
        if (deltaX1 == 0d && deltaX2 == 0d)
        {
            return x1 == x3;
        }
        // First segment vertical: evaluate the second line at x1 and check that point against the
        // first segment's y range and the second segment's x range. For (1,0)-(1,4) against
        // (0,1)-(2,3), crossingY is 2, inside 0 to 4, and 1 lies in 0 to 2, so the result is true.
        if (deltaX1 == 0d)
        {
            double crossingY = slope2 * (x1 - x3) + y3;
            double lowY = y1 < y2 ? y1 : y2;
            double highY = y1 > y2 ? y1 : y2;
            double lowX = x3 < x4 ? x3 : x4;
            double highX = x3 > x4 ? x3 : x4;
            return crossingY >= lowY && crossingY <= highY && lowX <= x1 && highX >= x1;
        }
        // Second segment vertical: the mirror of the previous branch, evaluating the first line at
        // x3.
        if (deltaX2 == 0d)
        {
            double crossingY = slope1 * (x3 - x1) + y1;
            double lowY = y3 < y4 ? y3 : y4;
            double highY = y3 > y4 ? y3 : y4;
            double lowX = x1 < x2 ? x1 : x2;
            double highX = x1 > x2 ? x1 : x2;
            return crossingY >= lowY && crossingY <= highY && lowX <= x3 && highX >= x3;
        }
        // side3 and side4 are the signed vertical offsets of the second segment's endpoints from
        // the first segment's line; matching nonzero signs put both on one side, so no crossing is
        // possible. A zero offset lets the test continue.
        double side3 = slope1 * x3 - slope1 * x1 - y3 + y1;
        double side4 = slope1 * x4 - slope1 * x1 - y4 + y1;
        if (side3 != 0d && side4 != 0d && (side3 < 0d) == (side4 < 0d))
        {
            return false;
        }
        // The same test with the roles swapped. For (0,0)-(2,2) against (0,2)-(2,0): side3 is -2,
        // side4 2, side1 2, side2 -2, so both tests pass and the result is true.
        double side1 = slope2 * x1 - slope2 * x3 - y1 + y3;
        double side2 = slope2 * x2 - slope2 * x3 - y2 + y3;
        if (side1 != 0d && side2 != 0d && (side1 < 0d) == (side2 < 0d))
        {
            return false;
        }
        // An endpoint lying on the other segment gives a zero offset and reaches this point, so
        // touching counts as intersecting.
        return true;
    }

    /// <summary>
    /// Draws the view-window rectangle plus four connector lines from the control's edges to the
    /// window's edges along the window's centre lines, restoring attributes afterwards.
    /// </summary>
    internal static unsafe void DrawViewWindowFrame(CPrimitiveDrawing* self, double viewWindowLeft, double viewWindowBottom, double viewWindowRight, double viewWindowTop, double controlLeft, double controlBottom, double controlRight, double controlTop)
    {
        double centerY;
        // Centres are midpoints; left 10 and right 30 give centerX 20.
        double centerX = (viewWindowRight - viewWindowLeft) * 0.5 + viewWindowLeft;
        centerY = (viewWindowTop - viewWindowBottom) * 0.5 + viewWindowBottom;
        // Mask 16388 is 16384 | 4, so it includes the bit DrawLine3d saves around its width
        // change; the single glPopAttrib at the end matches this push.
        glPushAttrib(16388u);
        glLogicOp(5382u);
        glEnable(3058u);
        glColor4f(1f, 1f, 1f, 1f);
        glLineWidth(3f);
        // The rectangle runs from bottom-left counter-clockwise when y grows upwards, closed by
        // mode 2.
        glBegin(2u);
        glVertex2d(viewWindowLeft, viewWindowBottom);
        glVertex2d(viewWindowRight, viewWindowBottom);
        glVertex2d(viewWindowRight, viewWindowTop);
        glVertex2d(viewWindowLeft, viewWindowTop);
        glEnd();
        // Four connectors, each a vertex pair: from the control's left, bottom, right and top
        // edges to the matching window edge along the centre lines. With control left 0, window
        // left 10 and centerY 5, the first runs from (0,5) to (10,5).
        glBegin(1u);
        glVertex2d(controlLeft, centerY);
        glVertex2d(viewWindowLeft, centerY);
        glVertex2d(centerX, controlBottom);
        glVertex2d(centerX, viewWindowBottom);
        glVertex2d(controlRight, centerY);
        glVertex2d(viewWindowRight, centerY);
        glVertex2d(centerX, controlTop);
        glVertex2d(centerX, viewWindowTop);
        glEnd();
        glPopAttrib();
    }

    /// <summary>
    /// Builds the const base in place through the same pointer and returns it typed as the mutable
    /// iterator.
    /// </summary>
    internal static unsafe StandardNative.NativeIntIterator* ConstructIntIterator(StandardNative.NativeIntIterator* self, int* _Ptr, StandardNative._Container_base_aux* _Pvector)
    {
        ConstructIntConstIterator((StandardNative.NativeIntConstIterator*)self, _Ptr, _Pvector);
        return self;
    }

    /// <summary>
    /// count is ignored; the block goes to delete as a whole.
    /// </summary>
    internal static unsafe void DeallocateInts(StandardNative.NativeCompareOperator* self, int* _Ptr, ulong count)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Forwards the count with a null hint to AllocateIntBlock.
    /// </summary>
    internal static unsafe int* AllocateInts(StandardNative.NativeCompareOperator* self, ulong _Count)
    {
        int* block = AllocateIntBlock(_Count, null);
        return block;
    }

    /// <summary>
    /// Moves by _Off elements through the const base and returns self so calls can chain.
    /// </summary>
    internal static unsafe StandardNative.NativeIntIterator* AdvanceIntIterator(StandardNative.NativeIntIterator* self, long _Off)
    {
        AdvanceIntConstIterator((StandardNative.NativeIntConstIterator*)self, _Off);
        StandardNative.NativeIntIterator* result = self;
        return result;
    }

    /// <summary>
    /// Initializes the aux base through the same pointer, which ends by zeroing the container
    /// field.
    /// </summary>
    internal static unsafe StandardNative.NativeIntIteratorBase* InitIntIteratorBase(StandardNative.NativeIntIteratorBase* self)
    {
        InitIntIteratorAuxBase((StandardNative.NativeIntIteratorAuxBase*)self);
        return self;
    }

    internal static unsafe StandardNative.NativeIntIteratorAuxBase* InitIntIteratorAuxBase(StandardNative.NativeIntIteratorAuxBase* self)
    {
        InitIteratorBase((StandardNative._Iterator_base_aux*)self);
        return self;
    }

    /// <summary>
    /// 4611686018427387903 is ulong.MaxValue / 4, the largest count of 4-byte ints whose total byte
    /// size fits in 64 bits; the fallback of 1 is never chosen.
    /// </summary>
    internal static unsafe ulong GetIntMaxSize(StandardNative.NativeCompareOperator* self)
    {
        ulong maxCount = 4611686018427387903ul;
        ulong result;
        if (0ul < maxCount)
        {
            result = maxCount;
        }
        else
        {
            result = 1ul;
        }
        return result;
    }

    /// <summary>
    /// Returns a default tag value; the tag's type, not its content, selects which overload callers
    /// reach.
    /// </summary>
    internal static unsafe StandardNative._Scalar_ptr_iterator_tag GetPointerCategory(int** first, int** last)
    {
        StandardNative._Scalar_ptr_iterator_tag category = default(StandardNative._Scalar_ptr_iterator_tag);
        return category;
    }

    /// <summary>
    /// The tag parameters only select this overload; the fill ignores the allocator and tags and
    /// writes _Count copies of *_Val from _First.
    /// </summary>
    internal static unsafe void UninitializedFillInts(int* _First, ulong _Count, int* _Val, StandardNative.NativeCompareOperator* allocator, StandardNative._Scalar_ptr_iterator_tag category, StandardNative._Range_checked_iterator_tag checkedTag)
    {
        FillIntsUnchecked(_First, _Count, _Val);
    }

    /// <summary>
    /// Builds a default tag and forwards, so the result is simply *_It.
    /// </summary>
    internal static unsafe int* GetCheckedBase(int** _It)
    {
        int* result;
        StandardNative._Unchanged_checked_iterator_base_type_tag tag = default(StandardNative._Unchanged_checked_iterator_base_type_tag);
        result = GetCheckedBase(_It, tag);
        return result;
    }

    /// <summary>
    /// Returns self; the tag object carries no data, only its type matters.
    /// </summary>
    internal static unsafe StandardNative.random_access_iterator_tag* GetIteratorCategory(StandardNative.random_access_iterator_tag* self, int** first, int** last)
    {
        StandardNative.random_access_iterator_tag* result = self;
        return result;
    }

    /// <summary>
    /// Returns a default tag whose type selects the copy-based move path.
    /// </summary>
    internal static unsafe StandardNative._Undefined_move_tag GetMoveCategory(int** iterator)
    {
        StandardNative._Undefined_move_tag category = default(StandardNative._Undefined_move_tag);
        return category;
    }

    /// <summary>
    /// Empty: ints need no destruction, so the range is left as it is.
    /// </summary>
    internal static unsafe void DestroyIntRange(int* _First, int* _Last, StandardNative.NativeCompareOperator* _Al, StandardNative._Scalar_ptr_iterator_tag category)
    {
    }

    /// <summary>
    /// Moving ints is a plain copy; the result is whatever UninitializedCopyInts returns for the
    /// range.
    /// </summary>
    internal static unsafe int* UninitializedMoveInts(int* _First, int* _Last, int* _Dest, StandardNative.NativeCompareOperator* _Al, StandardNative._Undefined_move_tag moveCategory, StandardNative._Range_checked_iterator_tag checkedTag)
    {
        int* end = UninitializedCopyInts(_First, _Last, _Dest, _Al);
        return end;
    }

    /// <summary>
    /// Dereferences the iterator's stored pointer and returns it unchanged.
    /// </summary>
    internal static unsafe int* GetCheckedBase(int** _It, StandardNative._Unchanged_checked_iterator_base_type_tag tag)
    {
        int* result = *_It;
        return result;
    }

    /// <summary>
    /// Returns self; only the tag type matters to callers.
    /// </summary>
    internal static unsafe StandardNative.random_access_iterator_tag* GetSingleIteratorCategory(StandardNative.random_access_iterator_tag* self, int** iterator)
    {
        StandardNative.random_access_iterator_tag* result = self;
        return result;
    }

    /// <summary>
    /// Construction writes nothing and returns self; the resolution queries below read only
    /// hPrintDC.
    /// </summary>
    internal static unsafe CPrinterHelper* CreatePrinterHelper(CPrinterHelper* self)
    {
        return self;
    }

    internal static unsafe void ReleasePrinterHelper(CPrinterHelper* self)
    {
    }

    /// <summary>
    /// Returns GetDeviceCaps index 8 for hPrintDC; self is not read.
    /// </summary>
    internal static unsafe int GetPrinterHorizontalResolution(CPrinterHelper* self, HDC__* hPrintDC)
    {
        int resolution = GetDeviceCaps(hPrintDC, 8);
        return resolution;
    }

    /// <summary>
    /// Returns GetDeviceCaps index 10 for hPrintDC; self is not read.
    /// </summary>
    internal static unsafe int GetPrinterVerticalResolution(CPrinterHelper* self, HDC__* hPrintDC)
    {
        int resolution = GetDeviceCaps(hPrintDC, 10);
        return resolution;
    }

    /// <summary>
    /// Shorter form with genMipmaps false.
    /// </summary>
    internal static unsafe uint CreateTexture(CTextureManager* self, void* imageData, int width, int height, int pixelFormat)
    {
        uint textureId = CreateTexture(self, imageData, width, height, pixelFormat, false);
        return textureId;
    }

    /// <summary>
    /// Chooses minification filter 9984 when mipmaps are generated and 9728 otherwise, then passes
    /// it after the fixed values 10496, 10496 and 9728, followed by 7681, three zeros and false.
    /// </summary>
    internal static unsafe uint CreateTexture(CTextureManager* self, void* imageData, int width, int height, int pixelFormat, [MarshalAs(UnmanagedType.U1)] bool genMipmaps)
    {
        int minFilter;
        if (genMipmaps)
        {
            minFilter = 9984;
        }
        else
        {
            minFilter = 9728;
        }
        uint textureId = CreateTexture(self, imageData, width, height, pixelFormat, genMipmaps, 10496, 10496, 9728, minFilter, 7681, 0, 0, 0, false);
        return textureId;
    }

    /// <summary>
    /// Binds id to target 3553; an id of 0 binds the default texture.
    /// </summary>
    internal static unsafe void BindTexture(CTextureManager* self, uint id)
    {
        glBindTexture(3553u, id);
    }

    /// <summary>
    /// Only a byte result of exactly 1 from glIsTexture counts as a texture.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsTexture(CTextureManager* self, uint id)
    {
        bool isTexture;
        if (glIsTexture(id) == 1)
        {
            isTexture = true;
        }
        else
        {
            isTexture = false;
        }
        bool result = isTexture;
        return result;
    }

    /// <summary>
    /// Binds id first because glTexParameteri acts on the texture currently bound to 3553; the
    /// binding stays changed after return.
    /// </summary>
    internal static unsafe void SetTextureFilters(CTextureManager* self, uint id, int magFilter, int minFilter)
    {
        glBindTexture(3553u, id);
        glTexParameteri(3553u, 10240u, magFilter);
        glTexParameteri(3553u, 10241u, minFilter);
    }

    /// <summary>
    /// Binds id before setting environment mode envMode, and leaves id bound after return.
    /// </summary>
    internal static unsafe void SetTextureEnvMode(CTextureManager* self, uint id, int envMode)
    {
        glBindTexture(3553u, id);
        glTexEnvi(8960u, 8704u, envMode);
    }

    /// <summary>
    /// The first byte of the manager stores this flag; GetTextureFlag reads it back.
    /// </summary>
    internal static unsafe void SetTextureFlag(CTextureManager* self, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        *(bool*)self = value;
    }

    /// <summary>
    /// Any nonzero first byte reads as true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetTextureFlag(CTextureManager* self)
    {
        bool value = *(byte*)self != 0;
        return value;
    }

    /// <summary>
    /// Stores a normal GCHandle to compression in the first 8 bytes, which keeps the managed object
    /// from being collected while the native object holds it; FreeArbTextureCompressionHandle must
    /// run once to release it.
    /// </summary>
    internal static unsafe ArbTextureCompressionHandle* CreateArbTextureCompressionHandle(ArbTextureCompressionHandle* self, Syrofen.GraphicsLibrary.OpenGL.IARBTextureCompression compression)
    {
        System.IntPtr handle = (System.IntPtr)GCHandle.Alloc(compression);
        *(long*)self = handle.ToInt64();
        return self;
    }

    /// <summary>
    /// Frees the handle and zeroes the field, so the managed object can be collected once nothing
    /// else refers to it.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void FreeArbTextureCompressionHandle(ArbTextureCompressionHandle* self)
    {
        nint handlePointer = new System.IntPtr(*(long*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
        handle.Free();
        *(long*)self = 0L;
    }

    /// <summary>
    /// Casts the handle's target back to the interface; the handle must still be allocated.
    /// </summary>
    internal static unsafe Syrofen.GraphicsLibrary.OpenGL.IARBTextureCompression GetArbTextureCompression(ArbTextureCompressionHandle* self)
    {
        Syrofen.GraphicsLibrary.OpenGL.IARBTextureCompression compression;
        nint handlePointer = new System.IntPtr(*(long*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
        compression = (Syrofen.GraphicsLibrary.OpenGL.IARBTextureCompression)handle.Target;
        return compression;
    }

    /// <summary>
    /// Same GCHandle pattern as the texture-compression handle, holding the framebuffer object
    /// alive until FreeFramebufferObjectHandle.
    /// </summary>
    internal static unsafe FramebufferObjectHandle* CreateFramebufferObjectHandle(FramebufferObjectHandle* self, Syrofen.GraphicsLibrary.OpenGL.IARBFramebufferObject framebufferObject)
    {
        System.IntPtr handle = (System.IntPtr)GCHandle.Alloc(framebufferObject);
        *(long*)self = handle.ToInt64();
        return self;
    }

    /// <summary>
    /// Frees the framebuffer object's handle and zeroes the field.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void FreeFramebufferObjectHandle(FramebufferObjectHandle* self)
    {
        nint handlePointer = new System.IntPtr(*(long*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
        handle.Free();
        *(long*)self = 0L;
    }

    /// <summary>
    /// Returns the framebuffer object held by the handle; the handle must still be allocated.
    /// </summary>
    internal static unsafe Syrofen.GraphicsLibrary.OpenGL.IARBFramebufferObject GetFramebufferObject(FramebufferObjectHandle* self)
    {
        Syrofen.GraphicsLibrary.OpenGL.IARBFramebufferObject framebufferObject;
        nint handlePointer = new System.IntPtr(*(long*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
        framebufferObject = (Syrofen.GraphicsLibrary.OpenGL.IARBFramebufferObject)handle.Target;
        return framebufferObject;
    }

    /// <summary>
    /// Same GCHandle pattern holding a TraceHelper; SetTraceHelper can later swap the target
    /// without a new handle.
    /// </summary>
    internal static unsafe TraceHelperHandle* CreateTraceHelperHandle(TraceHelperHandle* self, TraceHelper traceHelper)
    {
        System.IntPtr handle = (System.IntPtr)GCHandle.Alloc(traceHelper);
        *(long*)self = handle.ToInt64();
        return self;
    }

    /// <summary>
    /// Frees the trace helper's handle and zeroes the field.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void FreeTraceHelperHandle(TraceHelperHandle* self)
    {
        nint handlePointer = new System.IntPtr(*(long*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
        handle.Free();
        *(long*)self = 0L;
    }

    /// <summary>
    /// Replaces the handle's target while keeping the same handle, so no free or new allocation is
    /// needed to change helpers.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe TraceHelperHandle* SetTraceHelper(TraceHelperHandle* self, TraceHelper traceHelper)
    {
        TraceHelperHandle* result;
        nint handlePointer = new System.IntPtr(*(long*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
        handle.Target = traceHelper;
        result = self;
        return result;
    }

    /// <summary>
    /// Returns the current TraceHelper target, null if the target was set to null.
    /// </summary>
    internal static unsafe TraceHelper GetTraceHelper(TraceHelperHandle* self)
    {
        TraceHelper traceHelper;
        nint handlePointer = new System.IntPtr(*(long*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
        traceHelper = (TraceHelper)handle.Target;
        return traceHelper;
    }

    /// <summary>
    /// Same body as GetTraceHelper.
    /// </summary>
    internal static unsafe TraceHelper ReadTraceHelper(TraceHelperHandle* self)
    {
        TraceHelper traceHelper;
        nint handlePointer = new System.IntPtr(*(long*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)handlePointer;
        traceHelper = (TraceHelper)handle.Target;
        return traceHelper;
    }

    /// <summary>
    /// Sets the GL viewport directly; self is not read.
    /// </summary>
    internal static unsafe void SetViewport(CViewport* self, int x, int y, int width, int height)
    {
        glViewport(x, y, width, height);
    }

    /// <summary>
    /// Runs ReleaseCamera, then deletes the object only when bit 0 of flags is set; flags 0 keeps
    /// the memory for the caller. self is returned either way.
    /// </summary>
    internal static unsafe void* DestroyCamera(CCamera* self, uint flags)
    {
        ReleaseCamera(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        void* result = self;
        return result;
    }

    /// <summary>
    /// Same destroy pattern: release first, then delete only for flags with bit 0 set, such as 1 or
    /// 3.
    /// </summary>
    internal static unsafe void* DestroyColorStateManager(CColorStateManager* self, uint flags)
    {
        ReleaseColorStateManager(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        void* result = self;
        return result;
    }

    /// <summary>
    /// The release it calls is empty, so only the optional delete does work here.
    /// </summary>
    internal static unsafe void* DestroyCoordinateHelper(CCoordinateHelper* self, uint flags)
    {
        ReleaseCoordinateHelper(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        void* result = self;
        return result;
    }

    /// <summary>
    /// The release it calls is empty, so only the optional delete does work here.
    /// </summary>
    internal static unsafe void* DestroyDeviceStatistics(CDeviceStatistics* self, uint flags)
    {
        ReleaseDeviceStatistics(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        void* result = self;
        return result;
    }

    /// <summary>
    /// The release it calls is empty; an open list flag is not checked or closed before the memory
    /// goes.
    /// </summary>
    internal static unsafe void* DestroyDisplayListManager(CDisplayListManager* self, uint flags)
    {
        ReleaseDisplayListManager(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        void* result = self;
        return result;
    }

    /// <summary>
    /// Runs ReleaseTransform, then the optional delete.
    /// </summary>
    internal static unsafe void* DestroyTransform(CTransform* self, uint flags)
    {
        ReleaseTransform(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        void* result = self;
        return result;
    }

    /// <summary>
    /// The release it calls is empty, so only the optional delete does work.
    /// </summary>
    internal static unsafe void* DestroyDrawingRecorder(CDrawingRecorder* self, uint flags)
    {
        ReleaseDrawingRecorder(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        void* result = self;
        return result;
    }

    /// <summary>
    /// ReleaseFeedback frees the captured buffer before the object itself may be deleted; that
    /// order matters because the buffer pointer lives inside the object.
    /// </summary>
    internal static unsafe void* DestroyFeedback(CFeedback* self, uint flags)
    {
        ReleaseFeedback(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        void* result = self;
        return result;
    }

    /// <summary>
    /// The release it calls is empty, so only the optional delete does work.
    /// </summary>
    internal static unsafe void* DestroyFontInfo(CFontInfo* self, uint flags)
    {
        ReleaseFontInfo(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        void* result = self;
        return result;
    }

    /// <summary>
    /// The one-argument overload it calls has an empty body, so only the optional delete does work.
    /// </summary>
    internal static unsafe void* DestroyFontManager(CFontManager* self, uint flags)
    {
        DestroyFontManager(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        void* result = self;
        return result;
    }

    /// <summary>
    /// The release it calls is empty, so only the optional delete does work.
    /// </summary>
    internal static unsafe void* DestroyFragmentTests(CFragmentTests* self, uint flags)
    {
        ReleaseFragmentTests(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        void* result = self;
        return result;
    }

    /// <summary>
    /// The release it calls is empty, so only the optional delete does work.
    /// </summary>
    internal static unsafe void* DestroyFramebufferManager(CFramebufferManager* self, uint flags)
    {
        ReleaseFramebufferManager(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        void* result = self;
        return result;
    }

    /// <summary>
    /// Runs ReleaseGlDevice, then the optional delete.
    /// </summary>
    internal static unsafe void* DestroyGlDevice(CGLDevice* self, uint flags)
    {
        ReleaseGlDevice(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        void* result = self;
        return result;
    }

    /// <summary>
    /// Runs ReleaseTextureManager, then the optional delete.
    /// </summary>
    internal static unsafe void* DestroyTextureManager(CTextureManager* self, uint flags)
    {
        ReleaseTextureManager(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        void* result = self;
        return result;
    }

    /// <summary>
    /// The owned tesselator is destroyed through ReleasePrimitiveTesselator before the drawing
    /// object's memory may be deleted, because the tesselator pointer is stored inside that object.
    /// </summary>
    internal static unsafe void* DestroyPrimitiveDrawing(CPrimitiveDrawing* self, uint flags)
    {
        ReleasePrimitiveTesselator(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        void* result = self;
        return result;
    }

    /// <summary>
    /// The release it calls is empty, so only the optional delete does work.
    /// </summary>
    internal static unsafe void* DestroyLegendDrawingHelper(Syrofen.GraphicsLibrary.OpenGL.CLegendDrawingHelper* self, uint flags)
    {
        ReleaseLegendDrawingHelper(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        void* result = self;
        return result;
    }

    /// <summary>
    /// Runs ReleaseLineDetails, then the optional delete.
    /// </summary>
    internal static unsafe void* DestroyLineDetails(CLineDetails* self, uint flags)
    {
        ReleaseLineDetails(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        void* result = self;
        return result;
    }

    /// <summary>
    /// Runs ReleasePointDetails, then the optional delete.
    /// </summary>
    internal static unsafe void* DestroyPointDetails(CPointDetails* self, uint flags)
    {
        ReleasePointDetails(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        void* result = self;
        return result;
    }

    /// <summary>
    /// Runs ReleasePolygonDetails, then the optional delete.
    /// </summary>
    internal static unsafe void* DestroyPolygonDetails(CPolygonDetails* self, uint flags)
    {
        ReleasePolygonDetails(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        void* result = self;
        return result;
    }

    /// <summary>
    /// Reinterprets the mutable iterator as its const base and returns the element's address from
    /// there.
    /// </summary>
    internal static unsafe int* DereferenceIntIterator(StandardNative.NativeIntIterator* self)
    {
        int* value = DereferenceIntConstIterator((StandardNative.NativeIntConstIterator*)self);
        return value;
    }

    /// <summary>
    /// Advances through the const base and returns self so increments can chain.
    /// </summary>
    internal static unsafe StandardNative.NativeIntIterator* IncrementIntIterator(StandardNative.NativeIntIterator* self)
    {
        IncrementIntConstIterator((StandardNative.NativeIntConstIterator*)self);
        StandardNative.NativeIntIterator* result = self;
        return result;
    }

    /// <summary>
    /// Defined as the negation of IntConstIteratorEquals, so both always agree.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IntConstIteratorNotEquals(StandardNative.NativeIntConstIterator* self, StandardNative.NativeIntConstIterator* _Right)
    {
        int notEqual;
        if (!IntConstIteratorEquals(self, _Right))
        {
            notEqual = 1;
        }
        else
        {
            notEqual = 0;
        }
        bool result = notEqual != 0;
        return result;
    }

    /// <summary>
    /// Destroys the vector by reinterpreting it as its value base through the same pointer.
    /// </summary>
    internal static unsafe void DestroyIntVector(StandardNative.NativeIntVector* self)
    {
        DestroyIntVectorValue((StandardNative.NativeIntVectorValue*)self);
    }

    /// <summary>
    /// Default construction writes nothing and returns self.
    /// </summary>
    internal static unsafe StandardNative.NativeCompareOperator* InitCompareOperator(StandardNative.NativeCompareOperator* self)
    {
        return self;
    }

    /// <summary>
    /// Copy form ignores other and returns self.
    /// </summary>
    [SpecialName]
    internal static unsafe StandardNative.NativeCompareOperator* InitCompareOperator(StandardNative.NativeCompareOperator* self, StandardNative.NativeCompareOperator* other)
    {
        return self;
    }

    /// <summary>
    /// Conversion from the compare allocator ignores other and returns self.
    /// </summary>
    internal static unsafe StandardNative.NativeAuxAllocator* ConvertCompareToAuxAllocator(StandardNative.NativeAuxAllocator* self, StandardNative.NativeCompareOperator* other)
    {
        return self;
    }

    /// <summary>
    /// The release it calls is empty, so only the optional delete does work.
    /// </summary>
    internal static unsafe void* DestroyPrinterHelper(CPrinterHelper* self, uint flags)
    {
        ReleasePrinterHelper(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        void* result = self;
        return result;
    }

    /// <summary>
    /// Runs ReleaseViewport, then deletes only when bit 0 of flags is set; the returned pointer is
    /// self either way.
    /// </summary>
    internal static unsafe void* DestroyViewport(CViewport* self, uint flags)
    {
        ReleaseViewport(self);
        if ((flags & 1u) != 0u)
        {
            delete(self);
        }
        void* result = self;
        return result;
    }
}

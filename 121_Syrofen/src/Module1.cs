internal partial class Module1 {
    /// <summary>
    /// FixedAddressValueType keeps this static at one address for its whole lifetime, so native
    /// code holding a pointer to it keeps reaching the same storage. ExportState starts at the
    /// enum's zero value, and ResetExportState sets it back to Uninitialized.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static b.Progress.State ExportState;
    /// <summary>
    /// ClearIsInitialized is the only shown code that writes this flag, and it sets it to false.
    /// Like the other fields here, it has a fixed address, so native code can read or write it
    /// through a pointer.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static bool IsInitialized;
    /// <summary>
    /// ResetImportState returns this to Uninitialized. It has a fixed address, so code that took
    /// its address earlier still sees every later change.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static b.Progress.State ImportState;
    /// <summary>
    /// ResetRegisterState returns this to Uninitialized. Nothing shown reads it, so any ordering
    /// between the states depends on code that writes them.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static b.Progress.State RegisterState;
    /// <summary>
    /// Works as a one-shot latch for OnAppDomainUnload. Interlocked.Exchange writes 1, and only the
    /// caller that got back 0 runs the exit work. If two threads unload at once, one sees 0 and
    /// proceeds while the other sees 1 and returns. ClearExitGuard sets it back to 0 so the latch
    /// can fire again.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int ExitGuard;
    /// <summary>
    /// OnAppDomainUnload does nothing while this is 0. Because that test comes first in a
    /// short-circuit &amp;&amp;, an unarmed unload never touches ExitGuard, so the latch stays open
    /// for a later armed call. ClearShutdownArmed writes 0.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int ShutdownArmed;
    /// <summary>
    /// ResetLoadState returns this to Uninitialized, matching the other three progress fields.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static b.Progress.State LoadState;
    /// <summary>
    /// The capacity of the app-domain exit list, in entries. _initatexit_app_domain sets it to 32
    /// for a 256-byte block, because 256 / 8 = 32 function-pointer slots in a 64-bit process. The
    /// count and the block size must change together.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;
    /// <summary>
    /// Holds the value returned by _encode_pointer, not the raw AllocHGlobal address. Anything that
    /// walks or frees the list must first pass it through _decode_pointer.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;
    /// <summary>
    /// Starts equal to __onexitbegin_app_domain, so the span between the two pointers covers zero
    /// entries until something advances this end pointer.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// The nesting count for EnsureFiberObject. Each call adds one, and each DecrementLockDepth or
    /// ReleaseLockDepth call takes one away. jo runs only when the count lands exactly on 0. It is
    /// reset to 0 whenever EnsureFiberObject installs a new object, so the first call after that
    /// leaves it at 1.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int LockDepth;
    /// <summary>
    /// GetFiberValue reads this as the IntPtr form of a GCHandle. SetFiberValue and
    /// EnsureFiberObject both set it to null before calling jm.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe void* FiberHandle;

    /// <summary>
    /// Every DllImport in this class uses Cdecl, so the caller pops the arguments. SetLastError
    /// makes the runtime save the Win32 last-error value after each call, for
    /// Marshal.GetLastWin32Error to read. SuppressUnmanagedCodeSecurity skips the permission stack
    /// walk. The four double pointers must each point at storage that stays put during the call,
    /// such as locals or fields pinned with fixed.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void EntityIteratorGetExtents(Syrofen.DgnPlatform.EntityDataIterator* p0, double* p1, double* p2, double* p3, double* p4);

    /// <summary>
    /// The result is marshalled as one byte: zero becomes false and any other value becomes true.
    /// The same U1 rule applies to every bool parameter and return in this class.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool EntityIteratorIsValid(Syrofen.DgnPlatform.EntityDataIterator* p0);

    /// <summary>
    /// The iterator pointer goes to native code without any managed check. The caller must pass a
    /// live pointer, such as one returned by DataSourceCreateIterator.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void EntityIteratorReset(Syrofen.DgnPlatform.EntityDataIterator* p0);

    /// <summary>
    /// Returns nothing, so the caller learns where the iterator stands only through the other
    /// EntityIterator imports, such as EntityIteratorIsValid and EntityIteratorGetIndex.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void EntityIteratorMoveNext(Syrofen.DgnPlatform.EntityDataIterator* p0);

    /// <summary>
    /// After this call the caller still holds the same pointer value, because nothing on the
    /// managed side clears it. Later code must not reuse that copy.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void EntityIteratorRelease(Syrofen.DgnPlatform.EntityDataIterator* p0);

    /// <summary>
    /// Returns a plain int count with no status code. It is the natural bound to compare with
    /// EntityIteratorGetIndex.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int EntityIteratorGetCount(Syrofen.DgnPlatform.EntityDataIterator* p0);

    /// <summary>
    /// The returned position is an int, the same type as EntityIteratorGetCount, so the two can be
    /// compared directly.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int EntityIteratorGetIndex(Syrofen.DgnPlatform.EntityDataIterator* p0);

    /// <summary>
    /// A separate teardown import from EntityIteratorRelease that takes the same pointer type.
    /// Treat them as distinct calls.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void EntityIteratorClose(Syrofen.DgnPlatform.EntityDataIterator* p0);

    /// <summary>
    /// Takes no arguments, so any state it reports is global on the native side rather than tied to
    /// one data source.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern int GetNativeStatus();

    /// <summary>
    /// Both arguments are null-terminated UTF-16 strings. A managed string can be passed with fixed
    /// (char* p = s), which yields a pointer to its characters, and that pointer is valid only
    /// inside the fixed block.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Syrofen.DgnPlatform.NativeDataSource* OpenDataSource(char* p0, char* p1);

    /// <summary>
    /// Same as OpenDataSource plus one flag, marshalled as a single byte. Callers choose the
    /// overload by whether they need to pass that flag.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Syrofen.DgnPlatform.NativeDataSource* OpenDataSourceWithOption(char* p0, char* p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p2);

    /// <summary>
    /// Returns a raw UTF-16 pointer. new string(ptr), the conversion ReadStringResult uses, copies
    /// the characters up to the first null, so the managed result does not depend on the native
    /// buffer afterwards.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* CombinePath(char* p0, char* p1);

    /// <summary>
    /// Takes the module handle type that LoadLibraryW returns, so a handle from one can be passed
    /// straight to the other. The int result follows the Win32 convention of nonzero for success.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int FreeLibrary(HINSTANCE__* p0);

    /// <summary>
    /// The flag is marshalled as one byte. There is no return value, so nothing here reports
    /// whether the option was accepted.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void SetNativeOption([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p0);

    /// <summary>
    /// Returns the native thread id as a uint. That id is not the same number as a managed thread's
    /// ManagedThreadId.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern uint GetCurrentThreadId();

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void InitializeNativeHost();

    /// <summary>
    /// Takes a null-terminated UTF-16 path, such as one pinned from a managed string with fixed.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void SetNativeDirectory(char* p0);

    /// <summary>
    /// Has no DllImport. The Unmanaged and PreserveSig flags declare an unmanaged implementation
    /// whose signature is used exactly as written, so the int result arrives as a raw HRESULT and
    /// the caller must test it instead of expecting an exception. The name argument is an 8-bit
    /// sbyte string, not UTF-16.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __HrLoadAllImportsForDll(sbyte* p0);

    /// <summary>
    /// Takes a null-terminated UTF-16 path, and its result is the handle type that FreeLibrary
    /// accepts.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe HINSTANCE__* LoadLibraryW(char* p0);

    /// <summary>
    /// Returns nonzero on success under the Win32 contract. SetLastError on the import keeps the
    /// failure code available afterwards.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int SetDllDirectoryW(char* p0);

    /// <summary>
    /// Pairs with malloc below. Memory from malloc must come back through this call, not through
    /// Marshal.FreeHGlobal, which releases the AllocHGlobal blocks used elsewhere in this class.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void free(void* p0);

    /// <summary>
    /// The size is a 64-bit unsigned byte count, and the result is untyped native memory that must
    /// be released with free.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* malloc(ulong p0);

    /// <summary>
    /// The first argument is the buffer length and the second is a caller-owned UTF-16 buffer of at
    /// least that many chars. The uint result is the length the native side reports.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint GetDllDirectoryW(uint p0, char* p1);

    /// <summary>
    /// The int index selects one entry, and PartsGetCount on the same PartsData gives the number of
    /// entries to loop over.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Syrofen.DgnPlatform.PointsData* PartsGetPoints(Syrofen.DgnPlatform.PartsData* p0, int p1);

    /// <summary>
    /// The loop bound for the index passed to PartsGetPoints.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int PartsGetCount(Syrofen.DgnPlatform.PartsData* p0);

    /// <summary>
    /// Returns a raw UTF-16 pointer that must be copied with new string(ptr) before it is kept in a
    /// managed string.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* PointGetText(Syrofen.DgnPlatform.PointData* p0);

    /// <summary>
    /// Returns one double per call. Each scalar property of an element comes from its own call, not
    /// from a shared struct.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double ElementGetThickness(Syrofen.DgnPlatform.ElementData* p0);

    /// <summary>
    /// Each coordinate has its own call, so a full point takes three separate native transitions:
    /// X, Y and Z.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double PointGetX(Syrofen.DgnPlatform.PointData* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double PointGetY(Syrofen.DgnPlatform.PointData* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double PointGetZ(Syrofen.DgnPlatform.PointData* p0);

    /// <summary>
    /// Returns a UTF-16 pointer, converted the same way as the other char* results here, with new
    /// string(ptr).
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* ElementGetLayer(Syrofen.DgnPlatform.ElementData* p0);

    /// <summary>
    /// Returns an unsigned 64-bit id. GetEcClassId later converts such ids to long with
    /// Convert.ToInt64.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe ulong ElementGetClassId(Syrofen.DgnPlatform.ElementData* p0);

    /// <summary>
    /// Unsigned 64-bit id. It goes through the same long conversion as the class id in
    /// GetEcInstanceId.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe ulong ElementGetInstanceId(Syrofen.DgnPlatform.ElementData* p0);

    /// <summary>
    /// The element's handle comes back as a UTF-16 string pointer, not a number, unlike the class
    /// and instance ids.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* ElementGetHandle(Syrofen.DgnPlatform.ElementData* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* ElementGetEntity(Syrofen.DgnPlatform.ElementData* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* ElementGetLinetype(Syrofen.DgnPlatform.ElementData* p0);

    /// <summary>
    /// Returns the color as a raw uint. GetColorArgb works on a DrawingColor instead, so some
    /// conversion sits between the two.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint ElementGetColor(Syrofen.DgnPlatform.ElementData* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint ElementGetPriority(Syrofen.DgnPlatform.ElementData* p0);

    /// <summary>
    /// Returns the element's transparency as a double. GetTransparency returns that property boxed,
    /// without changing it.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double ElementGetTransparency(Syrofen.DgnPlatform.ElementData* p0);

    /// <summary>
    /// Returns a pointer to the current PointData, which can be passed to the PointGet* imports.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Syrofen.DgnPlatform.PointData* PointIteratorCurrent(Syrofen.DgnPlatform.PointDataIterator* p0);

    /// <summary>
    /// The three double pointers must point at caller storage for one point, and the int index
    /// pairs with PointsGetCount on the same PointsData.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void PointsGetPoint(Syrofen.DgnPlatform.PointsData* p0, int p1, double* p2, double* p3, double* p4);

    /// <summary>
    /// The loop bound for the index passed to PointsGetPoint.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int PointsGetCount(Syrofen.DgnPlatform.PointsData* p0);

    /// <summary>
    /// Each polygon measure has its own import returning a double. Nothing is batched, so reading
    /// area, perimeter and centroid costs one native call each.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double PolygonGetArea(Syrofen.DgnPlatform.PolygonData* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double PolygonGetPerimeter(Syrofen.DgnPlatform.PolygonData* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double PolygonGetCentroidX(Syrofen.DgnPlatform.PolygonData* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double PolygonGetCentroidY(Syrofen.DgnPlatform.PolygonData* p0);

    /// <summary>
    /// Returns one double per call, like the other Curve* measures.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double CurveGetLength(Syrofen.DgnPlatform.CurveData* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double CurveGetElevation(Syrofen.DgnPlatform.CurveData* p0);

    /// <summary>
    /// Returns a PartsData pointer, which is the input to PartsGetCount and PartsGetPoints.
    /// Together they form a chain from a curve down to individual points.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Syrofen.DgnPlatform.PartsData* CurveGetParts(Syrofen.DgnPlatform.CurveData* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double CurveGetThickness(Syrofen.DgnPlatform.CurveData* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double CurveGetCentroidZ(Syrofen.DgnPlatform.CurveData* p0);

    /// <summary>
    /// Returns a pointer to the current PolygonData, which can be passed to the Polygon* imports.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Syrofen.DgnPlatform.PolygonData* PolygonIteratorCurrent(Syrofen.DgnPlatform.PolygonDataIterator* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double TextGetX(Syrofen.DgnPlatform.TextData* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double TextGetY(Syrofen.DgnPlatform.TextData* p0);

    /// <summary>
    /// The text content comes back as a raw UTF-16 pointer, while position, size, rotation and
    /// slant come from separate double getters.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* TextGetString(Syrofen.DgnPlatform.TextData* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double TextGetZ(Syrofen.DgnPlatform.TextData* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double TextGetHeight(Syrofen.DgnPlatform.TextData* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double TextGetWidth(Syrofen.DgnPlatform.TextData* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double TextGetRotation(Syrofen.DgnPlatform.TextData* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double TextGetSlant(Syrofen.DgnPlatform.TextData* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double TextGetElevation(Syrofen.DgnPlatform.TextData* p0);

    /// <summary>
    /// Returns a pointer to the current TextData, which can be passed to the TextGet* imports.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Syrofen.DgnPlatform.TextData* TextIteratorCurrent(Syrofen.DgnPlatform.TextDataIterator* p0);

    /// <summary>
    /// The returned accessor is the first argument to AccessorFindClass, AccessorGetClassId and
    /// AccessorGetClassCount.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Syrofen.DgnPlatform.ECSqlAccessor* DataSourceGetAccessor(Syrofen.DgnPlatform.NativeDataSource* p0);

    /// <summary>
    /// Returns a raw UTF-16 pointer that must be copied with new string(ptr) to keep a managed
    /// copy.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* DataSourceGetFileName(Syrofen.DgnPlatform.NativeDataSource* p0);

    /// <summary>
    /// The four extent values come from four separate calls rather than one call with out
    /// parameters, so each bound is a separate read.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double DataSourceGetMinX(Syrofen.DgnPlatform.NativeDataSource* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double DataSourceGetMinY(Syrofen.DgnPlatform.NativeDataSource* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double DataSourceGetMaxX(Syrofen.DgnPlatform.NativeDataSource* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double DataSourceGetMaxY(Syrofen.DgnPlatform.NativeDataSource* p0);

    /// <summary>
    /// The setter and DataSourceGetIncludeHidden below form a pair, and both marshal the flag as
    /// one byte.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DataSourceSetIncludeHidden(Syrofen.DgnPlatform.NativeDataSource* p0, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool DataSourceGetIncludeHidden(Syrofen.DgnPlatform.NativeDataSource* p0);

    /// <summary>
    /// Paired with DataSourceGetCacheEnabled. Both pass the flag as one byte.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DataSourceSetCacheEnabled(Syrofen.DgnPlatform.NativeDataSource* p0, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool DataSourceGetCacheEnabled(Syrofen.DgnPlatform.NativeDataSource* p0);

    /// <summary>
    /// One of four per-kind counts, alongside the polyline, polygon and text counts. Each is a
    /// separate call on the same data source.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int DataSourceGetPointCount(Syrofen.DgnPlatform.NativeDataSource* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int DataSourceGetPolylineCount(Syrofen.DgnPlatform.NativeDataSource* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int DataSourceGetPolygonCount(Syrofen.DgnPlatform.NativeDataSource* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int DataSourceGetTextCount(Syrofen.DgnPlatform.NativeDataSource* p0);

    /// <summary>
    /// Both this and DataSourceIsValid return a one-byte bool about the same data source, but
    /// through separate imports, so they are not interchangeable.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool DataSourceIsOpen(Syrofen.DgnPlatform.NativeDataSource* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool DataSourceHasErrors(Syrofen.DgnPlatform.NativeDataSource* p0);

    /// <summary>
    /// Returns a raw UTF-16 pointer to the message text, which must be copied with new string(ptr)
    /// to keep it as a managed string.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* DataSourceGetLastError(Syrofen.DgnPlatform.NativeDataSource* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* DataSourceGetUnits(Syrofen.DgnPlatform.NativeDataSource* p0);

    /// <summary>
    /// The bool result is the only signal of success, marshalled as one byte.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool DataSourceRefresh(Syrofen.DgnPlatform.NativeDataSource* p0);

    /// <summary>
    /// The table name is a null-terminated UTF-16 string, and the answer comes back as a one-byte
    /// bool.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool DataSourceContainsTable(Syrofen.DgnPlatform.NativeDataSource* p0, char* p1);

    /// <summary>
    /// The returned statement pointer is the first argument to every Statement* import below,
    /// including the reads that the Read*Result methods make.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Syrofen.DgnPlatform.NativeSqlStatement* DataSourceCreateStatement(Syrofen.DgnPlatform.NativeDataSource* p0);

    /// <summary>
    /// Takes two UTF-16 strings and returns an int result code.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int DataSourceExecute(Syrofen.DgnPlatform.NativeDataSource* p0, char* p1, char* p2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* ClassGetName(Syrofen.DgnPlatform.ECClassMetaData* p0);

    /// <summary>
    /// Returns the same PropertyDataType enum that GetResultDelegate switches on, so a property's
    /// type can choose a reader directly.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Syrofen.DgnPlatform.PropertyDataType ClassGetPropertyType(Syrofen.DgnPlatform.ECClassMetaData* p0, int p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* ClassGetPropertyName(Syrofen.DgnPlatform.ECClassMetaData* p0, int p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* ClassGetPropertyDisplayLabel(Syrofen.DgnPlatform.ECClassMetaData* p0, int p1);

    /// <summary>
    /// One of two overloads. This one looks a class up by a UTF-16 name, and the other, further
    /// down, takes a ulong id. C# chooses between them by the argument's type.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Syrofen.DgnPlatform.ECClassMetaData* AccessorFindClass(Syrofen.DgnPlatform.ECSqlAccessor* p0, char* p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* ClassGetSchemaName(Syrofen.DgnPlatform.ECClassMetaData* p0);

    /// <summary>
    /// The count that bounds the int index passed to the ClassGetProperty* imports.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ClassGetPropertyCount(Syrofen.DgnPlatform.ECClassMetaData* p0);

    /// <summary>
    /// The ulong overload accepts exactly the type that AccessorGetClassId returns, so a caller can
    /// walk classes by index and then resolve each id.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Syrofen.DgnPlatform.ECClassMetaData* AccessorFindClass(Syrofen.DgnPlatform.ECSqlAccessor* p0, ulong p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe ulong AccessorGetClassId(Syrofen.DgnPlatform.ECSqlAccessor* p0, int p1);

    /// <summary>
    /// The loop bound for the index passed to AccessorGetClassId.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int AccessorGetClassCount(Syrofen.DgnPlatform.ECSqlAccessor* p0);

    /// <summary>
    /// The int argument selects what the iterator covers. The returned pointer is what the
    /// EntityIterator* imports expect.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Syrofen.DgnPlatform.EntityDataIterator* DataSourceCreateIterator(Syrofen.DgnPlatform.NativeDataSource* p0, int p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool DataSourceIsValid(Syrofen.DgnPlatform.NativeDataSource* p0);

    /// <summary>
    /// After this call the NativeDataSource pointer must not be used again. The managed side keeps
    /// the old value, and nothing clears it.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DataSourceRelease(Syrofen.DgnPlatform.NativeDataSource* p0);

    /// <summary>
    /// Returns a pointer to the current PolylineData.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Syrofen.DgnPlatform.PolylineData* PolylineIteratorCurrent(Syrofen.DgnPlatform.PolylineDataIterator* p0);

    /// <summary>
    /// Its result is the PropertyDataType that GetResultDelegate maps to a reader, so a column's
    /// type decides how that column's value is read.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe Syrofen.DgnPlatform.PropertyDataType StatementGetColumnType(Syrofen.DgnPlatform.NativeSqlStatement* p0, int p1);

    /// <summary>
    /// Returns a one-byte bool that tells the caller whether to keep stepping.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool StatementStep(Syrofen.DgnPlatform.NativeSqlStatement* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* StatementGetColumnName(Syrofen.DgnPlatform.NativeSqlStatement* p0, int p1);

    /// <summary>
    /// The count that bounds the column index passed to the StatementGet* and StatementIsNull
    /// imports.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int StatementGetColumnCount(Syrofen.DgnPlatform.NativeSqlStatement* p0);

    /// <summary>
    /// The values come back through nine out pointers whose types match StatementBindDateTime's
    /// parameters one for one. A value read here can be passed straight back to a bind, and every
    /// pointer must point at writable storage.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void StatementGetDateTime(Syrofen.DgnPlatform.NativeSqlStatement* p0, int p1, Syrofen.DgnPlatform.DateTimeKind* p2, short* p3, byte* p4, byte* p5, byte* p6, byte* p7, byte* p8, uint* p9);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe double StatementGetDouble(Syrofen.DgnPlatform.NativeSqlStatement* p0, int p1);

    /// <summary>
    /// Both StatementGetUInt64 and StatementGetInt64 exist, and ReadUlongResult and ReadLongResult
    /// pick between them by column type rather than by the stored value.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe ulong StatementGetUInt64(Syrofen.DgnPlatform.NativeSqlStatement* p0, int p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe long StatementGetInt64(Syrofen.DgnPlatform.NativeSqlStatement* p0, int p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int StatementGetInt(Syrofen.DgnPlatform.NativeSqlStatement* p0, int p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool StatementGetBoolean(Syrofen.DgnPlatform.NativeSqlStatement* p0, int p1);

    /// <summary>
    /// Returns a raw UTF-16 pointer. ReadStringResult copies it with new string(ptr) after first
    /// checking StatementIsNull.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* StatementGetString(Syrofen.DgnPlatform.NativeSqlStatement* p0, int p1);

    /// <summary>
    /// Every Read*Result method except ReadNullResult calls this first, so a null column is boxed
    /// as null instead of the 0, false or empty value a typed getter would produce.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool StatementIsNull(Syrofen.DgnPlatform.NativeSqlStatement* p0, int p1);

    /// <summary>
    /// Takes the date-time parts by value, in the same order and types that StatementGetDateTime
    /// writes them.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void StatementBindDateTime(Syrofen.DgnPlatform.NativeSqlStatement* p0, int p1, Syrofen.DgnPlatform.DateTimeKind p2, short p3, byte p4, byte p5, byte p6, byte p7, byte p8, uint p9);

    /// <summary>
    /// The value to bind is a null-terminated UTF-16 string, such as one pinned with fixed (char* p
    /// = s) for the duration of the call.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void StatementBindString(Syrofen.DgnPlatform.NativeSqlStatement* p0, int p1, char* p2);

    /// <summary>
    /// The bound flag is marshalled as one byte.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void StatementBindBoolean(Syrofen.DgnPlatform.NativeSqlStatement* p0, int p1, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void StatementBindUInt64(Syrofen.DgnPlatform.NativeSqlStatement* p0, int p1, ulong p2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void StatementBindInt64(Syrofen.DgnPlatform.NativeSqlStatement* p0, int p1, long p2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void StatementBindInt(Syrofen.DgnPlatform.NativeSqlStatement* p0, int p1, int p2);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void StatementBindDouble(Syrofen.DgnPlatform.NativeSqlStatement* p0, int p1, double p2);

    /// <summary>
    /// Binds a null to one parameter index, the counterpart of StatementIsNull on the read side.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void StatementBindNull(Syrofen.DgnPlatform.NativeSqlStatement* p0, int p1);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void StatementReset(Syrofen.DgnPlatform.NativeSqlStatement* p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void StatementClearBindings(Syrofen.DgnPlatform.NativeSqlStatement* p0);

    /// <summary>
    /// Returns a one-byte bool that lets a caller skip StatementPrepare on a statement that is
    /// already prepared.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool StatementIsPrepared(Syrofen.DgnPlatform.NativeSqlStatement* p0);

    /// <summary>
    /// The statement text is a null-terminated UTF-16 string. Nothing is returned, so
    /// StatementIsPrepared is the visible way to check the outcome.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void StatementPrepare(Syrofen.DgnPlatform.NativeSqlStatement* p0, char* p1);

    /// <summary>
    /// After this call the statement pointer must not be passed to any other Statement* import.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void StatementRelease(Syrofen.DgnPlatform.NativeSqlStatement* p0);

    /// <summary>
    /// Has no DllImport. Like __HrLoadAllImportsForDll, it is declared with Unmanaged and
    /// PreserveSig, so it runs as unmanaged code with its signature used exactly as written. The
    /// pointer it returns is what EnsureFiberObject and its helpers revolve around.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _getFiberPtrId();

    /// <summary>
    /// Takes an int code and returns nothing.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void _amsg_exit(int p0);

    /// <summary>
    /// Declared like _getFiberPtrId, with no DllImport, no arguments and no result.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void __security_init_cookie();

    /// <summary>
    /// The argument is a duration in milliseconds under the Win32 contract.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint p0);

    /// <summary>
    /// InitializeNative calls this with the message currently stored in the module's GCHandle, plus
    /// the caught exception or null.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadException(string p0, System.Exception p1);

    /// <summary>
    /// An overload that takes only a message, with no inner exception.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadException(string p0);

    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void ReportModuleFailure();

    /// <summary>
    /// HandleLoadFailure calls this when its own cleanup fails. It passes the original failure
    /// first and the cleanup failure second, or null for a non-Exception throw.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void ThrowNestedModuleLoadException(System.Exception p0, System.Exception p1);

    /// <summary>
    /// RegisterUnloadEvents passes OnAppDomainUnload here as an EventHandler.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void RegisterModuleUninitializer(System.EventHandler p0);

    /// <summary>
    /// OnProcessExit calls this only while dq is true, then clears dq.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void _cexit();

    /// <summary>
    /// _initatexit_m and _initatexit_app_domain store the result of this call instead of the raw
    /// address from AllocHGlobal. _decode_pointer is its counterpart.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encode_pointer(void* p0);

    /// <summary>
    /// The counterpart of _encode_pointer. It is needed before either exit-list pointer is
    /// dereferenced or freed.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _decode_pointer(void* p0);

    /// <summary>
    /// Returns the encoded form of a null pointer, useful for comparing against slots filled by
    /// _encode_pointer.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encoded_null();

    /// <summary>
    /// Takes a pointer to exception information and returns an int.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    /// <summary>
    /// Uses an as cast, so when GeometryData is not a DgnDbBaseData the cast yields null and
    /// reading ECClassId throws NullReferenceException, not InvalidCastException. Convert.ToInt64
    /// turns the id into a boxed long. If the id is unsigned and above long.MaxValue,
    /// Convert.ToInt64 throws OverflowException.
    /// </summary>
    internal static object GetEcClassId(Syrofen.Support.Cad.ICADFileDataSet dataset) {
        return System.Convert.ToInt64((dataset.GeometryData as Syrofen.DgnPlatform.DgnDbBaseData).ECClassId);
    }

    /// <summary>
    /// Follows the same path as GetEcClassId, with the same null and overflow cases: an as cast,
    /// then Convert.ToInt64, then a boxed long.
    /// </summary>
    internal static object GetEcInstanceId(Syrofen.Support.Cad.ICADFileDataSet dataset) {
        return System.Convert.ToInt64((dataset.GeometryData as Syrofen.DgnPlatform.DgnDbBaseData).ECInstanceId);
    }

    /// <summary>
    /// Returns Handle as stored, with no numeric conversion, unlike the two id getters above.
    /// </summary>
    internal static object GetHandle(Syrofen.Support.Cad.ICADFileDataSet dataset) {
        return (dataset.GeometryData as Syrofen.DgnPlatform.DgnDbBaseData).Handle;
    }

    /// <summary>
    /// Like the other DgnDbBaseData getters, it fails with NullReferenceException when GeometryData
    /// has a different type.
    /// </summary>
    internal static object GetLayer(Syrofen.Support.Cad.ICADFileDataSet dataset) {
        return (dataset.GeometryData as Syrofen.DgnPlatform.DgnDbBaseData).Layer;
    }

    internal static object GetEntity(Syrofen.Support.Cad.ICADFileDataSet dataset) {
        return (dataset.GeometryData as Syrofen.DgnPlatform.DgnDbBaseData).Entity;
    }

    /// <summary>
    /// ToARGBString formats the color, so callers receive that string rather than the DrawingColor
    /// value itself.
    /// </summary>
    internal static object GetColorArgb(Syrofen.Support.Cad.ICADFileDataSet dataset) {
        Syrofen.Support.Support.DrawingColor drawingColor = (dataset.GeometryData as Syrofen.DgnPlatform.DgnDbBaseData).Color;
        return drawingColor.ToARGBString();
    }

    /// <summary>
    /// Returns the stored Priority boxed into object, matching the other getters' common signature
    /// of object(ICADFileDataSet).
    /// </summary>
    internal static object GetPriority(Syrofen.Support.Cad.ICADFileDataSet dataset) {
        return (dataset.GeometryData as Syrofen.DgnPlatform.DgnDbBaseData).Priority;
    }

    internal static object GetTransparency(Syrofen.Support.Cad.ICADFileDataSet dataset) {
        return (dataset.GeometryData as Syrofen.DgnPlatform.DgnDbBaseData).Transparency;
    }

    /// <summary>
    /// Uses a direct cast, so GeometryData that does not implement ICADPointData throws
    /// InvalidCastException here. The DgnDbBaseData getters above use as and fail with
    /// NullReferenceException instead.
    /// </summary>
    internal static object GetPointText(Syrofen.Support.Cad.ICADFileDataSet dataset) {
        return ((Syrofen.Support.Cad.ICADPointData)dataset.GeometryData).Text;
    }

    /// <summary>
    /// The same direct ICADPointData cast as GetPointText, so the same type rule applies.
    /// </summary>
    internal static object GetPointElevation(Syrofen.Support.Cad.ICADFileDataSet dataset) {
        return ((Syrofen.Support.Cad.ICADPointData)dataset.GeometryData).Elevation;
    }

    internal static object GetPointThickness(Syrofen.Support.Cad.ICADFileDataSet dataset) {
        return ((Syrofen.Support.Cad.ICADPointData)dataset.GeometryData).Thickness;
    }

    /// <summary>
    /// Direct ICADPointData cast. Linetype is returned without change.
    /// </summary>
    internal static object GetPointLinetype(Syrofen.Support.Cad.ICADFileDataSet dataset) {
        return ((Syrofen.Support.Cad.ICADPointData)dataset.GeometryData).Linetype;
    }

    /// <summary>
    /// Returns a pointer, not a value, so the caller can write through whichever side holds the
    /// minimum. Ties go to _Left because 3 &lt; 3 is false. If either value is NaN the comparison
    /// is false and _Left comes back as well. Both pointers are dereferenced, so both must be
    /// valid.
    /// </summary>
    internal static unsafe double* MinDoublePointer(double* _Left, double* _Right) {
        return *_Right < *_Left ? _Right : _Left;
    }

    /// <summary>
    /// A tie returns _Left, since for 5 and 5 the test 5 &lt; 5 fails. A NaN on either side also
    /// fails the test and yields _Left, matching MinDoublePointer.
    /// </summary>
    internal static unsafe double* MaxDoublePointer(double* _Left, double* _Right) {
        return *_Left < *_Right ? _Right : _Left;
    }

    /// <summary>
    /// Uses a direct cast to ICADPolygonData, so a dataset of another geometry kind throws
    /// InvalidCastException. The other polygon getters below follow the same pattern.
    /// </summary>
    internal static object GetPolygonElevation(Syrofen.Support.Cad.ICADFileDataSet dataset) {
        return ((Syrofen.Support.Cad.ICADPolygonData)dataset.GeometryData).Elevation;
    }

    /// <summary>
    /// Reads Area through the same direct polygon cast, and the value is boxed into object.
    /// </summary>
    internal static object GetPolygonArea(Syrofen.Support.Cad.ICADFileDataSet dataset) {
        return ((Syrofen.Support.Cad.ICADPolygonData)dataset.GeometryData).Area;
    }

    internal static object GetPolygonPerimeter(Syrofen.Support.Cad.ICADFileDataSet dataset) {
        return ((Syrofen.Support.Cad.ICADPolygonData)dataset.GeometryData).Perimeter;
    }

    /// <summary>
    /// CentroidX, CentroidY and CentroidZ are read through three separate getters, each repeating
    /// the cast.
    /// </summary>
    internal static object GetPolygonCentroidX(Syrofen.Support.Cad.ICADFileDataSet dataset) {
        return ((Syrofen.Support.Cad.ICADPolygonData)dataset.GeometryData).CentroidX;
    }

    internal static object GetPolygonCentroidY(Syrofen.Support.Cad.ICADFileDataSet dataset) {
        return ((Syrofen.Support.Cad.ICADPolygonData)dataset.GeometryData).CentroidY;
    }

    internal static object GetPolygonCentroidZ(Syrofen.Support.Cad.ICADFileDataSet dataset) {
        return ((Syrofen.Support.Cad.ICADPolygonData)dataset.GeometryData).CentroidZ;
    }

    internal static object GetPolygonThickness(Syrofen.Support.Cad.ICADFileDataSet dataset) {
        return ((Syrofen.Support.Cad.ICADPolygonData)dataset.GeometryData).Thickness;
    }

    internal static object GetPolygonLinetype(Syrofen.Support.Cad.ICADFileDataSet dataset) {
        return ((Syrofen.Support.Cad.ICADPolygonData)dataset.GeometryData).Linetype;
    }

    /// <summary>
    /// Direct cast to ICADPolylineData. A point or polygon dataset passed here throws
    /// InvalidCastException.
    /// </summary>
    internal static object GetPolylineElevation(Syrofen.Support.Cad.ICADFileDataSet dataset) {
        return ((Syrofen.Support.Cad.ICADPolylineData)dataset.GeometryData).Elevation;
    }

    /// <summary>
    /// Returns the polyline's Length boxed into object, using the same cast rule as
    /// GetPolylineElevation.
    /// </summary>
    internal static object GetPolylineLength(Syrofen.Support.Cad.ICADFileDataSet dataset) {
        return ((Syrofen.Support.Cad.ICADPolylineData)dataset.GeometryData).Length;
    }

    internal static object GetPolylineThickness(Syrofen.Support.Cad.ICADFileDataSet dataset) {
        return ((Syrofen.Support.Cad.ICADPolylineData)dataset.GeometryData).Thickness;
    }

    internal static object GetPolylineLinetype(Syrofen.Support.Cad.ICADFileDataSet dataset) {
        return ((Syrofen.Support.Cad.ICADPolylineData)dataset.GeometryData).Linetype;
    }

    /// <summary>
    /// Converts a column's PropertyDataType, such as the one from StatementGetColumnType, into a
    /// reader that takes (statement, index) and returns a boxed value. Each return converts a
    /// method group into a new GetManagedResultDelegate. Any enum value without a case, including
    /// one cast from an unknown int, throws InvalidOperationException, so adding a PropertyDataType
    /// member needs a new case here.
    /// </summary>
    internal static unsafe Syrofen.DgnPlatform.GetManagedResultDelegate GetResultDelegate(Syrofen.DgnPlatform.PropertyDataType dataType) {
        switch (dataType) {
            case Syrofen.DgnPlatform.PropertyDataType.Null:
                return ReadNullResult;
            case Syrofen.DgnPlatform.PropertyDataType.Boolean:
                return ReadBoolResult;
            case Syrofen.DgnPlatform.PropertyDataType.Integer:
                return ReadIntResult;
            case Syrofen.DgnPlatform.PropertyDataType.Long:
                return ReadLongResult;
            case Syrofen.DgnPlatform.PropertyDataType.UnsignedLong:
                return ReadUlongResult;
            case Syrofen.DgnPlatform.PropertyDataType.Double:
                return ReadDoubleResult;
            case Syrofen.DgnPlatform.PropertyDataType.String:
                return ReadStringResult;
            case Syrofen.DgnPlatform.PropertyDataType.Point:
                return ht;
            default:
                throw new System.InvalidOperationException("Unhandled PropertyDataType");
        }
    }

    /// <summary>
    /// Ignores both arguments and never calls into native code, so a Null-typed column costs
    /// nothing to read.
    /// </summary>
    internal static unsafe object ReadNullResult(Syrofen.DgnPlatform.NativeSqlStatement* statement, int index) {
        return null;
    }

    /// <summary>
    /// Checks StatementIsNull first, so a null column becomes a null object rather than a string
    /// built from whatever StatementGetString returns. new string(ptr) copies the UTF-16 text up to
    /// the first null character.
    /// </summary>
    internal static unsafe object ReadStringResult(Syrofen.DgnPlatform.NativeSqlStatement* statement, int index) {
        return StatementIsNull(statement, index) ? null : new string(StatementGetString(statement, index));
    }

    /// <summary>
    /// The null check comes first, so a null column gives null instead of a boxed false that would
    /// look like real data.
    /// </summary>
    internal static unsafe object ReadBoolResult(Syrofen.DgnPlatform.NativeSqlStatement* statement, int index) {
        return StatementIsNull(statement, index) ? null : StatementGetBoolean(statement, index);
    }

    /// <summary>
    /// Returns null for a null column. Otherwise the int is boxed, so a stored 0 comes back as a
    /// boxed 0, distinct from null.
    /// </summary>
    internal static unsafe object ReadIntResult(Syrofen.DgnPlatform.NativeSqlStatement* statement, int index) {
        return StatementIsNull(statement, index) ? null : StatementGetInt(statement, index);
    }

    /// <summary>
    /// Same null-first pattern. The value is read as a signed 64-bit integer and boxed as long.
    /// </summary>
    internal static unsafe object ReadLongResult(Syrofen.DgnPlatform.NativeSqlStatement* statement, int index) {
        return StatementIsNull(statement, index) ? null : StatementGetInt64(statement, index);
    }

    /// <summary>
    /// Reads through StatementGetUInt64, so a value such as 2^63 survives intact as a boxed ulong.
    /// Reading it as long would make it negative.
    /// </summary>
    internal static unsafe object ReadUlongResult(Syrofen.DgnPlatform.NativeSqlStatement* statement, int index) {
        return StatementIsNull(statement, index) ? null : StatementGetUInt64(statement, index);
    }

    /// <summary>
    /// Same null-first pattern. The double is boxed as is, including NaN or infinity if the native
    /// side returns one.
    /// </summary>
    internal static unsafe object ReadDoubleResult(Syrofen.DgnPlatform.NativeSqlStatement* statement, int index) {
        return StatementIsNull(statement, index) ? null : StatementGetDouble(statement, index);
    }

    /// <summary>
    /// Returns i unchanged, whatever p holds, and never dereferences either pointer.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std._Container_base_aux* PassThroughContainer(std._Container_base_aux* i, std._Container_base_aux* p) {
        return i;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsDllMainReasonSet() {
        // uint.MaxValue marks the reason as unset, so any other value, including 0, counts as set.
        return __native_dllmain_reason == uint.MaxValue ? false : true;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsDllMainAttachReason() {
        // True only for the exact value 1. Any other value, including uint.MaxValue, gives false.
        return __native_dllmain_reason == 1u ? true : false;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsDllMainDetachReason() {
        // True only for the exact value 0. An unset reason of uint.MaxValue is not treated as
        // detach.
        return __native_dllmain_reason == 0u ? true : false;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsVcclrItReasonSet() {
        // Uses the same uint.MaxValue sentinel as IsDllMainReasonSet, but for the second reason
        // field.
        return __native_vcclrit_reason == uint.MaxValue ? false : true;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsNativeRuntimeActive() {
        // && binds tighter than ||, so this is true if the dllmain reason is unset, or the vcclrit
        // reason is set, or the dllmain reason is neither 1 nor 0. For example, dllmain reason 1
        // with vcclrit unset gives false, while dllmain reason 2 with vcclrit unset gives true.
        return __native_dllmain_reason == uint.MaxValue || __native_vcclrit_reason != uint.MaxValue || __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
    }

    internal static unsafe int KeepAliveCookie(void* cookie) {
        // The cookie is never read. GC.KeepAlive gets a freshly boxed int, and the method always
        // returns 0.
        System.GC.KeepAlive(int.MaxValue);
        return 0;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool ShouldRunCleanup() {
        // With && binding tighter than ||, this is true when ib() holds and dd is false, or when
        // ic() holds, dg is false and __native_startup_state is __uninitialized. ic() is evaluated
        // only if the first group is false.
        return ib() && dd == false || ic() && dg == false && __native_startup_state == __enative_startup_state.__uninitialized;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsStartupComplete() {
        return df;
    }

    internal static void ClearShutdownArmed() {
        // Writing 0 makes OnAppDomainUnload a no-op until the value becomes nonzero again.
        ShutdownArmed = 0;
    }

    internal static void ClearExitGuard() {
        // Reopens the one-shot latch, so the next armed OnAppDomainUnload call can run the exit
        // work again.
        ExitGuard = 0;
    }

    internal static void ClearIsInitialized() {
        IsInitialized = false;
    }

    internal static void ResetExportState() {
        ExportState = b.Progress.State.Uninitialized;
    }

    internal static void ResetRegisterState() {
        RegisterState = b.Progress.State.Uninitialized;
    }

    internal static void ResetLoadState() {
        LoadState = b.Progress.State.Uninitialized;
    }

    internal static void ResetImportState() {
        ImportState = b.Progress.State.Uninitialized;
    }

    internal static unsafe void ReportInitFailure(b.LanguageSupport* i) {
        // The message is stored in the GCHandle before ig runs. If ig throws, a handler that calls
        // GetGCHandleTarget, as InitializeNative's catch blocks do, reports this message. i must
        // hold a handle made by AllocNativeHandle.
        SetGCHandleTarget((OpaqueHandle*)i, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        ig();
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void RegisterUnloadEvents(b.LanguageSupport* i) {
        // The message is replaced before registration, so a failure inside
        // RegisterModuleUninitializer is reported as an unload-registration failure.
        // OnAppDomainUnload is converted to an EventHandler at this call.
        SetGCHandleTarget((OpaqueHandle*)i, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(OnAppDomainUnload);
    }

    internal static void RunAppExitCallback() {
        // A thin wrapper that lets HandleLoadFailure run _app_exit_callback inside its own try
        // block.
        _app_exit_callback();
    }

    internal static unsafe int OnProcessExit(void* cookie) {
        // _exit_callback runs before any flag changes, so an exception from it leaves dd, dq and
        // dg untouched. dq is tested so that _cexit runs at most once per time dq is set, and
        // __native_startup_state returns to __uninitialized only on that path. The cookie is not
        // read, and the result is always 0.
        _exit_callback();
        dd = false;
        if (dq) {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            dq = false;
        }
        dg = false;
        return 0;
    }

    [System.Runtime.ConstrainedExecution.PrePrepareMethod]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    internal static void OnAppDomainUnload(object source, System.EventArgs arguments) {
        // PrePrepareMethod and the reliability contract let the method be prepared ahead for
        // constrained execution. The condition fires only when ShutdownArmed is nonzero and this
        // caller moves ExitGuard from 0 to 1. Whether dh reached zero is recorded before
        // _app_exit_callback runs. With dh at 1 the decrement gives 0 and ja runs afterwards; with
        // dh at 2 it gives 1 and ja is skipped. If the callback throws, ja is skipped as well.
        if (ShutdownArmed != 0 && System.Threading.Interlocked.Exchange(ref ExitGuard, 1) == 0) {
            bool i = System.Threading.Interlocked.Decrement(ref dh) == 0;
            _app_exit_callback();
            if (i) {
                ja();
            }
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    internal static unsafe void HandleLoadFailure(b.LanguageSupport* i, System.Exception innerException) {
        try {
            // Undoes the dh increment from InitializeNative and calls ja only when this decrement
            // reaches zero, so an earlier successful load that still holds a count is not torn
            // down. Cleanup exceptions are wrapped together with innerException through
            // ThrowNestedModuleLoadException. The second catch covers thrown objects that are not
            // System.Exception and passes null for them.
            bool flushIOandExitOnUnload = System.Threading.Interlocked.Decrement(ref dh) == 0;
            RunAppExitCallback();
            if (flushIOandExitOnUnload)
                ja();
        } catch (System.Exception ex2) {
            ThrowNestedModuleLoadException(innerException, ex2);
        } catch {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    internal static unsafe void InitializeNative(b.LanguageSupport* i) {
        // flag1 records whether dh was incremented. The catch blocks rely on it to call
        // HandleLoadFailure only when there is an increment to undo.
        bool flag1 = false;
        // The message is set before the increment, so even a failure right after this point
        // reports text from the handle rather than a null string.
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try {
            SetGCHandleTarget((OpaqueHandle*)i, "The C++ module failed to load.\n");
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            // The increment and flag1 = true sit in a finally block under
            // PrepareConstrainedRegions. A finally is not cut short by a thread abort, so dh is
            // never incremented without flag1 becoming true.
            try {
            }
            finally {
                System.Threading.Interlocked.Increment(ref dh);
                flag1 = true;
            }

            // If ix replaces the handle's message, that later text is what the catch blocks pass
            // to ThrowModuleLoadException.
            ix(i);
        }
        catch (System.Exception ex2) {
            // The count is undone before the load exception is raised. If HandleLoadFailure itself
            // throws a nested exception, the ThrowModuleLoadException call below is not reached.
            if (flag1 == true) {
                HandleLoadFailure(i, ex2);
            }

            ThrowModuleLoadException(GetGCHandleTarget((OpaqueHandle*)i), ex2);
        }
        catch {
            // Handles a thrown object that is not System.Exception the same way as the block
            // above, passing null as the inner exception.
            if (flag1 == true) {
                HandleLoadFailure(i, null);
            }

            ThrowModuleLoadException(GetGCHandleTarget((OpaqueHandle*)i), null);
        }
    }

    internal static unsafe b.LanguageSupport* AllocNativeHandle(b.LanguageSupport* i) {
        // Returns the same pointer so it can be used in an expression. The storage at i must hold
        // at least 8 bytes, because AllocGCHandle writes a 64-bit value there.
        AllocGCHandle((OpaqueHandle*)i);
        return i;
    }

    internal static unsafe void FreeNativeHandle(b.LanguageSupport* i) {
        // After this call the first 8 bytes at i are zero. A second free of the same slot converts
        // IntPtr.Zero to a GCHandle, which throws InvalidOperationException.
        FreeGCHandle((OpaqueHandle*)i);
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe OpaqueHandle* AllocGCHandle(OpaqueHandle* i) {
        // GCHandle.Alloc(null) creates a normal handle with no target yet. Its IntPtr is written
        // as a long into the first 8 bytes at i, which is the same slot FreeGCHandle,
        // SetGCHandleTarget and GetGCHandleTarget read back.
        System.IntPtr intPtr = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(long*)i = (long)intPtr.ToPointer();
        return i;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeGCHandle(OpaqueHandle* i) {
        // Reads the same 8-byte slot AllocGCHandle wrote, frees the handle, then zeroes the slot
        // so that stale handle value is no longer held.
        System.IntPtr intPtr = new System.IntPtr(*(long*)i);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        gCHandle.Free();
        *(long*)i = 0L;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe OpaqueHandle* SetGCHandleTarget(OpaqueHandle* i, string t) {
        // A normal GCHandle keeps its target reachable, so the stored message string lives until
        // it is replaced or the handle is freed. Returning i lets calls be chained, as
        // AllocNativeHandle does.
        System.IntPtr intPtr = new System.IntPtr(*(long*)i);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        gCHandle.Target = t;
        return i;
    }

    internal static unsafe string GetGCHandleTarget(OpaqueHandle* i) {
        // Casts the target back to string. A handle that still has the null target from
        // Alloc(null) returns null, and a target that is not a string throws InvalidCastException.
        System.IntPtr intPtr = new System.IntPtr(*(long*)i);
        System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
        return (string)gCHandle.Target;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe System.ValueType GetFiberValue() {
        // Returns the GCHandle struct itself, boxed as ValueType, not its Target. Callers must
        // take .Target themselves. A null FiberHandle gives null rather than an empty handle.
        if (FiberHandle != null) {
            System.IntPtr intPtr = new System.IntPtr(FiberHandle);
            return (System.ValueType)System.Runtime.InteropServices.GCHandle.FromIntPtr(intPtr);
        }
        else {
            return null;
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void SetFiberValue(object value) {
        // FiberHandle is cleared before jm, so GetFiberValue returns null while jm runs.
        FiberHandle = null;
        jm(value);
    }

    [System.Diagnostics.DebuggerStepThrough]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool HasFiberObject() {
        // The only test used before taking the lock in TryEnterLock, TryExitLock and
        // EnsureAndCheckFiber.
        return jn() != null;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void EnsureFiberObject() {
        // A new object is installed only when jn() is null. In that case FiberHandle is cleared
        // and LockDepth restarts at 0, so the increment below leaves it at exactly 1. When an
        // object already exists, only the depth grows: 1 becomes 2, and so on.
        if (HasFiberObject() == false) {
            object obj = new object();
            FiberHandle = null;
            jm(obj);
            LockDepth = 0;
        }

        LockDepth = LockDepth + 1;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static void DecrementLockDepth() {
        // Brings the count down by one and calls jo only on reaching exactly 0. Starting at 2
        // gives 1 and no call, starting at 1 gives 0 and a call. Starting at 0 gives -1, and jo is
        // not called.
        LockDepth = LockDepth - 1;
        if (LockDepth == 0) {
            jo();
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static void EnterLock() {
        // Monitor.Enter on the object jn() returns. It must be paired with ExitLock on the same
        // thread, because Monitor.Exit from a thread that does not own the lock throws
        // SynchronizationLockException.
        System.Threading.Monitor.Enter(jn());
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static void ExitLock() {
        // Releases the monitor on jn(). It has to be the same object EnterLock locked, so the
        // object must not be replaced between the two calls.
        System.Threading.Monitor.Exit(jn());
    }

    [System.Diagnostics.DebuggerStepThrough]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool TryEnterLock() {
        // Returns whether the monitor was actually entered, so a caller can pair it with ExitLock,
        // or with TryExitLock only when this returned true.
        bool flag = false;
        if (HasFiberObject()) {
            System.Threading.Monitor.Enter(jn());
            flag = true;
        }

        return flag;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool TryExitLock() {
        // Returns true only when a lock object exists and Monitor.Exit ran. A false return means
        // nothing was released.
        bool flag = false;
        if (HasFiberObject()) {
            System.Threading.Monitor.Exit(jn());
            flag = true;
        }

        return flag;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool EnsureAndCheckFiber() {
        // EnsureFiberObject always raises LockDepth, so each call here needs a matching
        // DecrementLockDepth or ReleaseLockDepth even though only a bool comes back.
        EnsureFiberObject();
        return HasFiberObject();
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static void ReleaseLockDepth() {
        // The same steps as DecrementLockDepth: decrement, then call jo only when the count is
        // exactly 0.
        LockDepth = LockDepth - 1;
        if (LockDepth == 0) {
            jo();
        }
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe int _initatexit_m() {
        // Returns 1 only when the fiber object exists after EnsureAndCheckFiber, and 0 otherwise.
        // The LockDepth raised by that check is not lowered here. Marshal.AllocHGlobal throws
        // OutOfMemoryException rather than returning null, so reaching the assignments means the
        // block exists.
        bool _inmgdF = true;
        int _inmgdP = 0;
        if (EnsureAndCheckFiber() == _inmgdF) {
            System.IntPtr intPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(256);
            // The encoded address goes into fc, fd starts equal to it, and fb is 32, because a
            // 256-byte block holds 32 eight-byte function pointers in a 64-bit process.
            fc = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
            fd = fc;
            fb = 32ul;
            _inmgdP = 1;
        }

        return _inmgdP;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain() {
        // Unlike _initatexit_m, this returns 1 even when the fiber check fails and no block is
        // allocated. It also raises LockDepth through EnsureAndCheckFiber without lowering it.
        bool _inmgdBlockedReEntry = true;
        if (EnsureAndCheckFiber() == _inmgdBlockedReEntry) {
            // Allocates 256 bytes, stores the encoded address in __onexitbegin_app_domain, starts
            // __onexitend_app_domain at the same value, and records 32 slots. Changing the byte
            // count means changing the slot count too.
            System.IntPtr intPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(256);
            __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32ul;
        }

        return 1;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static System.ModuleHandle GetThisModuleHandle() {
        // Resolution in ResolveMethodPointer is done against the module that defines the type
        // b.ThisModule, so tokens passed there must belong to that module.
        return typeof(b.ThisModule).Module.ModuleHandle;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken) {
        System.IntPtr functionPointer;
        System.RuntimeMethodHandle runtimeMethodHandle;
        // The function-pointer argument is really a metadata token carried in pointer form. It is
        // narrowed through nint to int, keeping the low 32 bits, resolved to a RuntimeMethodHandle
        // in this module, and then turned into a callable entry address with GetFunctionPointer. A
        // token from another module, or one that is not a method, makes ResolveMethodHandle throw.
        System.ModuleHandle moduleHandle = GetThisModuleHandle();
        runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)(nint)methodToken);
        functionPointer = runtimeMethodHandle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }
}

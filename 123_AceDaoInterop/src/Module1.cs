/*
 * Provides the native glue for a mixed managed and native module: P/Invoke declarations into the C
 * runtime, kernel32, ole32 and oleaut32, module load and shutdown bookkeeping, and wrappers that
 * treat each holder block's first eight bytes as a raw COM interface pointer for ADOX, ADODB and
 * DAO objects. LoadCppModule stores a failure message in a GCHandle-backed slot, increments mc and
 * calls azl. OnAppExit and HandleExitFailure decrement mc and call azo when it reaches zero. Exit
 * lists are set up by the _initatexit methods, which first register a reference through
 * EnsureHandleInitialized. Most holder methods repeat one pattern: Init zeroes the slot, Attach
 * stores a pointer, Copy copies it and makes a follow-up call, Get*Pointer raises through
 * _com_issue_error on an empty slot, and Release forwards to a helper.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

internal partial class Module1
{
  /// <summary>
  /// These statics carry FixedAddressValueType, so each keeps one fixed address that native code
  /// can hold a pointer to; the four progress states are put back to NotStarted by the Reset*
  /// methods below.
  /// </summary>
  [System.Runtime.CompilerServices.FixedAddressValueType]
  internal static b.Progress.State ProgressState;

  /// <summary>
  /// Only ClearShutdownPending writes this field here, and it sets it to false.
  /// </summary>
  [System.Runtime.CompilerServices.FixedAddressValueType]
  internal static bool isShutdownPending;

  [System.Runtime.CompilerServices.FixedAddressValueType]
  internal static b.Progress.State ProgressStateB;

  [System.Runtime.CompilerServices.FixedAddressValueType]
  internal static b.Progress.State ProgressStateC;

  /// <summary>
  /// The first enabled OnAppExit call sets this to 1 through Interlocked.Exchange, so later calls
  /// skip the exit work; only ResetLu sets it back to 0.
  /// </summary>
  [System.Runtime.CompilerServices.FixedAddressValueType]
  internal static int exitCallbackRunning;

  /// <summary>
  /// Gate for OnAppExit: while it is 0 the handler does nothing, not even claiming
  /// exitCallbackRunning; ResetLw sets it to 0.
  /// </summary>
  [System.Runtime.CompilerServices.FixedAddressValueType]
  internal static int exitCallbackEnabled;

  [System.Runtime.CompilerServices.FixedAddressValueType]
  internal static b.Progress.State ProgressStateD;

  /// <summary>
  /// Capacity of the app-domain exit list in entries; _initatexit_app_domain sets it to 32,
  /// matching its 256-byte block at 8 bytes per pointer.
  /// </summary>
  [System.Runtime.CompilerServices.FixedAddressValueType]
  internal static ulong __exit_list_size_app_domain;

  /// <summary>
  /// Start of the app-domain exit list, stored in the encoded form returned by _encode_pointer, so
  /// it has to go through _decode_pointer before being used as an address.
  /// </summary>
  [System.Runtime.CompilerServices.FixedAddressValueType]
  internal static unsafe delegate*<void>* __onexitbegin_app_domain;

  /// <summary>
  /// End of the same list; setting it equal to the start makes a freshly initialized list empty.
  /// </summary>
  [System.Runtime.CompilerServices.FixedAddressValueType]
  internal static unsafe delegate*<void>* __onexitend_app_domain;

  /// <summary>
  /// Counts EnsureHandleInitialized calls not yet matched by ReleaseHandleReference or
  /// DecrementHandleCount; bad() runs when it drops back to 0.
  /// </summary>
  [System.Runtime.CompilerServices.FixedAddressValueType]
  internal static int refCount;

  /// <summary>
  /// Raw GCHandle value read by GetHandleValueType; SetHandleValue and EnsureHandleInitialized set
  /// it to null before calling bab.
  /// </summary>
  [System.Runtime.CompilerServices.FixedAddressValueType]
  internal static unsafe void* handleValue;


  [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* _getFiberPtrId();

  [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void _amsg_exit(int p0);

  [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  public static extern void __security_init_cookie();

  [DllImport("kernel32", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void Sleep(uint p0);

  [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void ReportError(string p0, System.Exception p1);

  [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void ReportMessage(string p0);

  [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void ClearErrorState();

  [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void CombineExceptions(System.Exception p0, System.Exception p1);

  [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void RegisterExitHandler(System.EventHandler p0);

  [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void _cexit();

  [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern void terminate();

  [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe void* _encode_pointer(void* p0);

  [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe void* _decode_pointer(void* p0);

  [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe void* _encoded_null();

  [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

  [DllImport("ole32", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int OleRun(IUnknown* p0);

  [DllImport("ole32", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int CoCreateInstance(_GUID* p0, IUnknown* p1, uint @p2, _GUID* p3, void** p4);

  [DllImport("oleaut32", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe void VariantInit(tagVARIANT* p0);

  [DllImport("oleaut32", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int VariantCopy(tagVARIANT* p0, tagVARIANT* p1);

  /// <summary>
  /// memcpy_s takes the destination size before the source pointer; CopyVariant passes 24 for both
  /// sizes.
  /// </summary>
  [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int memcpy_s(void* p0, ulong @p1, void* p2, ulong @p3);

  [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe void __CxxUnregisterExceptionObject(void* @p0, int @p1);

  [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern int __CxxQueryExceptionSize();

  [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int __CxxDetectRethrow(void* @p0);

  [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

  [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int __CxxExceptionFilter(void* @p0, void* @p1, int @p2, void* @p3);

  [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  public static extern unsafe void _com_issue_errorex(int @p0, IUnknown* @p1, _GUID* p2);

  /// <summary>
  /// The C runtime malloc under a descriptive name; FreeNativeBlock and delete below both bind to
  /// the same runtime's free, so blocks released through them have to come from this malloc.
  /// </summary>
  [DllImport("msvcrt", EntryPoint = "malloc", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe void* AllocateNativeBlock(ulong p0);

  /// <summary>
  /// Allocates a BSTR from a byte count rather than a character count; DetachComBstr pairs it with
  /// SysStringByteLen so the copy has the same byte length as the source.
  /// </summary>
  [DllImport("oleaut32", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe char* SysAllocStringByteLen(sbyte* p0, uint @p1);

  [DllImport("oleaut32", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe uint SysStringByteLen(char* p0);

  [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  public static extern void _com_issue_error(int @p0);

  [DllImport("msvcrt", EntryPoint = "free", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe void FreeNativeBlock(void* p0);

  /// <summary>
  /// This delete is bound to the C runtime free, so DetachBstrData and the DeleteDao* methods
  /// release their objects with free.
  /// </summary>
  [DllImport("msvcrt", EntryPoint = "free", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe void delete(void* p0);

  [DllImport("kernel32", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe void* LocalFree(void* p0);

  [DllImport("oleaut32", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int VariantClear(tagVARIANT* p0);

  [DllImport("oleaut32", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe char* SysAllocString(char* p0);

  [DllImport("oleaut32", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe void SysFreeString(char* p0);

  [DllImport("oleaut32", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int SafeArrayGetElement(tagSAFEARRAY* p0, int* p1, void* p2);

  [DllImport("oleaut32", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int SafeArrayGetUBound(tagSAFEARRAY* p0, uint @p1, int* p2);

  [DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

  [DllImport("oleaut32", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int SafeArrayGetLBound(tagSAFEARRAY* p0, uint @p1, int* p2);

  [DllImport("oleaut32", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int VariantChangeType(tagVARIANT* p0, tagVARIANT* p1, ushort p2, ushort p3);

  [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  public static extern unsafe char* ConvertToWideString(sbyte* p0);

  [DllImport("oleaut32", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe uint SysStringLen(char* p0);

  [DllImport("oleaut32", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int SafeArrayUnlock(tagSAFEARRAY* p0);

  [DllImport("oleaut32", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int SafeArrayLock(tagSAFEARRAY* p0);

  [DllImport("oleaut32", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int SafeArrayDestroy(tagSAFEARRAY* p0);

  [DllImport("oleaut32", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe int SafeArrayGetVartype(tagSAFEARRAY* p0, ushort* p1);

  [DllImport("kernel32", CallingConvention = CallingConvention.Cdecl, SetLastError = true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
  public static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

  /// <summary>
  /// Returns true for every value of __native_dllmain_reason except uint.MaxValue.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool IsDllMainReasonUnset() => (__native_dllmain_reason != uint.MaxValue) ? true : false;

  /// <summary>
  /// True only when the dllmain reason is exactly 1.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool IsDllMainProcessAttach() => __native_dllmain_reason == 1 ? true : false;

  /// <summary>
  /// True only when the dllmain reason is exactly 0.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool IsDllMainProcessDetach() => __native_dllmain_reason == 0 ? true : false;

  /// <summary>
  /// Returns true for every value of __native_vcclrit_reason except uint.MaxValue.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool IsVcclritReasonUnset() => (__native_vcclrit_reason != uint.MaxValue) ? true : false;

  /// <summary>
  /// Returns true when the dllmain reason equals uint.MaxValue, or when the vcclrit reason is
  /// anything but uint.MaxValue; otherwise true only if the dllmain reason is neither 0 nor 1.
  /// Example: dllmain 1 with vcclrit uint.MaxValue gives false, dllmain 3 with vcclrit
  /// uint.MaxValue gives true.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool IsRuntimeShutdownReason()
  {
    byte b;
    if (__native_dllmain_reason != uint.MaxValue)
    {
      b = 1;
    }
    else
    {
      b = 0;
    }

    // b is 0 exactly when the dllmain reason equals uint.MaxValue, and that case returns true at
    // once without looking at the vcclrit reason.
    if (b == 0)
    {
      return true;
    }

    byte b2;
    if (__native_vcclrit_reason != uint.MaxValue)
    {
      b2 = 1;
    }
    else
    {
      b2 = 0;
    }

    // Any vcclrit reason other than uint.MaxValue yields true whatever the dllmain reason is.
    if (b2 != 0)
    {
      return true;
    }

    byte b3;
    // Reached only with the dllmain reason set and the vcclrit reason equal to uint.MaxValue; the
    // result is false just for reasons 0 and 1.
    if (__native_dllmain_reason != 1 && __native_dllmain_reason != 0)
    {
      b3 = 1;
    }
    else
    {
      b3 = 0;
    }

    return b3 != 0;
  }

  /// <summary>
  /// Returns 0 in every case; the KeepAlive call on a boxed constant does not change the result.
  /// </summary>
  internal static unsafe int ReturnZeroCookie(void* cookie)
  {
    GC.KeepAlive(int.MaxValue);
    return 0;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool ShouldRunExitCallbacks()
  {
    int b;
    // && binds tighter than ||, so this reads (ayt() && !ly) || (ayu() && !mb && startup state is
    // __uninitialized); ayu() is not called when the first group is already true.
    if (ayt() && !ly || ayu() && !mb && __native_startup_state == __enative_startup_state.__uninitialized)
    {
      b = 1;
    }
    else
    {
      b = 0;
    }

    return b != 0;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool IsMaStateSet()
  {
    return ma;
  }

  internal static void ResetLw()
  {
    // With this at 0, every later OnAppExit call returns without running _app_exit_callback or
    // touching mc.
    exitCallbackEnabled = 0;
  }

  internal static void ResetLu()
  {
    // Clearing the flag lets the next enabled OnAppExit call claim and run the exit work again.
    exitCallbackRunning = 0;
  }

  internal static void ClearShutdownPending()
  {
    isShutdownPending = false;
  }

  internal static void ResetProgressStateLi()
  {
    // Each Reset* progress method returns exactly one of the four fixed-address states to
    // NotStarted and touches no other field.
    ProgressState = b.Progress.State.NotStarted;
  }

  internal static void ResetProgressStateLr()
  {
    ProgressStateC = b.Progress.State.NotStarted;
  }

  internal static void ResetProgressStateLz()
  {
    ProgressStateD = b.Progress.State.NotStarted;
  }

  internal static void ResetProgressStateLn()
  {
    ProgressStateB = b.Progress.State.NotStarted;
  }

  /// <summary>
  /// The message is written into e's handle slot before ayx runs, so anything reading the slot
  /// through GetHandleTarget from then on sees this text; e has to hold a GCHandle from
  /// CreateLanguageSupportHandle or the handle conversion throws.
  /// </summary>
  internal static unsafe void ReportDefaultAppDomainFailure(b.LanguageSupport* e)
  {
    SetHandleTarget((j*)e, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
    ayx();
  }

  /// <summary>
  /// The message is recorded first and then OnAppExit is subscribed; if RegisterExitHandler throws,
  /// the slot still holds this text for the caller to report.
  /// </summary>
  [DebuggerStepThrough]
  internal static unsafe void ReportUnloadRegistrationFailure(b.LanguageSupport* e)
  {
    SetHandleTarget((j*)e, "The C++ module failed to load during registration for the unload events.\n");
    RegisterExitHandler(new global::System.EventHandler(OnAppExit));
  }

  internal static void RunAppExitCallback()
  {
    _app_exit_callback();
  }

  /// <summary>
  /// Runs _exit_callback, then clears ly and mb. _cexit runs only while mk is set, and mk is
  /// cleared right after, so a repeated call skips _cexit; the startup state returns to
  /// __uninitialized only on that branch. The result is always 0.
  /// </summary>
  internal static unsafe int RunExitCleanup(void* cookie)
  {
    _exit_callback();
    ly = false;
    if (mk)
    {
      _cexit();
      __native_startup_state = __enative_startup_state.__uninitialized;
      mk = false;
    }

    mb = false;
    return 0;
  }

  /// <summary>
  /// The exit work runs only when exitCallbackEnabled is nonzero and Interlocked.Exchange finds
  /// exitCallbackRunning at 0, so of several concurrent calls only one proceeds. It decrements mc,
  /// runs _app_exit_callback and calls azo only if its own decrement reached 0. Example: with mc at
  /// 2 the winning call leaves 1 and skips azo.
  /// </summary>
  [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
  [PrePrepareMethod]
  internal static void OnAppExit(object source, EventArgs arguments)
  {
    if (exitCallbackEnabled != 0 && Interlocked.Exchange(ref exitCallbackRunning, 1) == 0)
    {
      // The decrement comes before the callback, so if _app_exit_callback throws, mc already
      // reflects this exit while azo is skipped because the throw leaves before the check.
      int num = Interlocked.Decrement(ref mc);
      _app_exit_callback();
      if (num == 0)
      {
        azo();
      }
    }
  }

  /// <summary>
  /// Undoes the mc increment made by LoadCppModule after a failed load: it decrements mc, runs the
  /// app exit callback and calls azo when the count reaches 0. An exception from that work is
  /// handed to CombineExceptions with innerException instead of escaping; a non-Exception throw
  /// passes null as the second argument.
  /// </summary>
  [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
  [DebuggerStepThrough]
  internal static unsafe void HandleExitFailure(b.LanguageSupport* e, Exception innerException)
  {
    try
    {
      int num = Interlocked.Decrement(ref mc);
      RunAppExitCallback();
      if (num == 0)
      {
        azo();
      }
    }
    catch (Exception value)
    {
      CombineExceptions(innerException, value);
    }
    catch
    {
      CombineExceptions(innerException, null);
    }
  }

  /// <summary>
  /// Sets the default failure message, increments mc, then calls azl. On any throw the increment is
  /// undone through HandleExitFailure only if flag shows it happened, and ReportError then gets the
  /// exception with whatever text the slot holds at that moment, which the other Report* methods
  /// may have overwritten.
  /// </summary>
  [DebuggerStepThrough]
  [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
  internal static unsafe void LoadCppModule(b.LanguageSupport* e)
  {
    bool flag = false;
    RuntimeHelpers.PrepareConstrainedRegions();
    try
    {
      SetHandleTarget((j*)e, "The C++ module failed to load.\n");
      RuntimeHelpers.PrepareConstrainedRegions();
      try
      {
      }
      finally
      {
        // The increment and flag are set together inside a finally block prepared as a constrained
        // region, so a thread abort cannot land between them; flag is therefore true exactly when
        // mc was incremented.
        Interlocked.Increment(ref mc);
        flag = true;
      }

      azl(e);
    }
    catch (Exception value3)
    {
      if (flag)
      {
        HandleExitFailure(e, value3);
      }

      // The message is read back from e after the cleanup rather than reused from above, so the
      // reported text is the slot's current content.
      ReportError(GetHandleTarget((j*)e), value3);
    }
    catch
    {
      if (flag)
      {
        HandleExitFailure(e, null);
      }

      ReportError(GetHandleTarget((j*)e), (Exception)null);
    }
  }

  /// <summary>
  /// Allocates a fresh GCHandle into e's first eight bytes and returns e; this has to run before
  /// any SetHandleTarget or GetHandleTarget on the block, and DisposeLanguageSupportHandle frees
  /// it.
  /// </summary>
  internal static unsafe b.LanguageSupport* CreateLanguageSupportHandle(b.LanguageSupport* e)
  {
    AllocateGcHandle((j*)e);
    return e;
  }

  internal static unsafe void DisposeLanguageSupportHandle(b.LanguageSupport* e)
  {
    FreeGcHandle((j*)e);
  }

  [DebuggerStepThrough]
  internal static unsafe j* AllocateGcHandle(j* e)
  {
    // GCHandle.Alloc(null) makes a normal handle with no target yet; its IntPtr value is written
    // raw into the first eight bytes of the block.
    IntPtr value = (IntPtr)GCHandle.Alloc(null);
    *(void**)e = value.ToPointer();
    return e;
  }

  [DebuggerStepThrough]
  internal static unsafe void FreeGcHandle(j* e)
  {
    // The handle is rebuilt from the stored value, freed, and the slot zeroed; calling this again
    // on the zeroed slot converts IntPtr.Zero to a GCHandle, which throws
    // InvalidOperationException.
    IntPtr intPtr = new IntPtr(*(long*)e);
    GCHandle gCHandle = (GCHandle)intPtr;
    gCHandle.Free();
    *(long*)e = 0L;
  }

  [DebuggerStepThrough]
  internal static unsafe j* SetHandleTarget(j* @this, string @object)
  {
    // Replaces the handle's target with the given string and returns the same pointer for
    // chaining; the block has to hold a live handle from AllocateGcHandle.
    IntPtr intPtr = new IntPtr(*(long*)@this);
    GCHandle gCHandle = (GCHandle)intPtr;
    gCHandle.Target = @object;
    return @this;
  }

  internal static unsafe string GetHandleTarget(j* @this)
  {
    // The target is cast to string, so a null target returns null; within this code only strings
    // are stored through SetHandleTarget.
    IntPtr intPtr = new IntPtr(*(long*)@this);
    GCHandle gCHandle = (GCHandle)intPtr;
    return (string)gCHandle.Target;
  }

  [DebuggerStepThrough]
  internal static unsafe ValueType GetHandleValueType()
  {
    // A null handleValue returns null; otherwise the stored value is turned back into a GCHandle
    // and returned boxed, not the object the handle points to.
    if (handleValue != null)
    {
      IntPtr pointer = new IntPtr(handleValue);
      return (ValueType)GCHandle.FromIntPtr(pointer);
    }

    return null;
  }

  [DebuggerStepThrough]
  internal static unsafe void SetHandleValue(object value)
  {
    // handleValue is cleared before bab runs, so nothing from a previous handle value stays
    // recorded here.
    handleValue = null;
    bab(value);
  }

  [DebuggerStepThrough]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool HasHandleTarget()
  {
    // True when bac() returns a non-null reference; EnsureHandleInitialized, TryEnterHandleLock
    // and TryExitHandleLock all decide on this.
    return (bac() != null) ? true : false;
  }

  [DebuggerStepThrough]
  internal static unsafe void EnsureHandleInitialized()
  {
    // When no target exists a new object is passed to bab and refCount restarts at 0; every call
    // then increments refCount. Example: the first call leaves 1, a second leaves 2, and two later
    // releases bring it to 0, where bad() runs.
    if (!HasHandleTarget())
    {
      object value = new object();
      handleValue = null;
      bab(value);
      refCount = 0;
    }

    refCount++;
  }

  [DebuggerStepThrough]
  internal static void ReleaseHandleReference()
  {
    // bad() runs only when the count lands on exactly 0; a further call takes it negative and
    // bad() is not called again.
    refCount--;
    if (refCount == 0)
    {
      bad();
    }
  }

  [DebuggerStepThrough]
  internal static void EnterHandleLock()
  {
    // Uses bac()'s object as the monitor; Monitor.Enter throws ArgumentNullException for null, so
    // this depends on a target having been set through EnsureHandleInitialized.
    Monitor.Enter(bac());
  }

  [DebuggerStepThrough]
  internal static void ExitHandleLock()
  {
    // Has to run on the thread that entered, with the same object from bac(); Monitor.Exit throws
    // SynchronizationLockException otherwise.
    Monitor.Exit(bac());
  }

  [DebuggerStepThrough]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool TryEnterHandleLock()
  {
    // Locks only when a target exists; the returned bool tells the caller whether it now holds the
    // monitor and so whether to call TryExitHandleLock.
    bool result = false;
    if (HasHandleTarget())
    {
      Monitor.Enter(bac());
      result = true;
    }

    return result;
  }

  [DebuggerStepThrough]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool TryExitHandleLock()
  {
    // Releases only when a target exists; it does not check that this thread holds the lock first.
    bool result = false;
    if (HasHandleTarget())
    {
      Monitor.Exit(bac());
      result = true;
    }

    return result;
  }

  [DebuggerStepThrough]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool InitializeAndCheckHandle()
  {
    // Registers one more reference and then reports whether a target now exists; both _initatexit
    // methods gate their allocation on this.
    EnsureHandleInitialized();
    return HasHandleTarget();
  }

  [DebuggerStepThrough]
  internal static void DecrementHandleCount()
  {
    // Same steps as ReleaseHandleReference: bad() runs when the count returns to exactly 0.
    refCount--;
    if (refCount == 0)
    {
      bad();
    }
  }

  [DebuggerStepThrough]
  internal static unsafe int _initatexit_m()
  {
    // Allocates 256 bytes, encodes the address with _encode_pointer and stores it as both start
    // and end, giving an empty list of 32 entries (256 / 8 bytes per pointer). Returns 1 when this
    // happens and 0 when no handle target exists; AllocHGlobal throws OutOfMemoryException rather
    // than returning null.
    bool flag = true;
    int result = 0;
    if (InitializeAndCheckHandle() == flag)
    {
      IntPtr intPtr = Marshal.AllocHGlobal(256);
      ny = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
      nz = ny;
      nx = 32uL;
      result = 1;
    }

    return result;
  }

  [DebuggerStepThrough]
  internal static unsafe int _initatexit_app_domain()
  {
    // Same setup for the app-domain list fields, but the result is 1 whether or not the allocation
    // ran.
    bool flag = true;
    if (InitializeAndCheckHandle() == flag)
    {
      IntPtr intPtr = Marshal.AllocHGlobal(256);
      __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
      __onexitend_app_domain = __onexitbegin_app_domain;
      __exit_list_size_app_domain = 32uL;
    }

    return 1;
  }

  [DebuggerStepThrough]
  internal static ModuleHandle GetThisModuleHandle()
  {
    // Uses the module that declares b.ThisModule, so method tokens resolved through this handle
    // refer to this assembly's metadata.
    Type typeFromHandle = typeof(b.ThisModule);
    return typeFromHandle.Module.ModuleHandle;
  }

  [DebuggerStepThrough]
  internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
  {
    ModuleHandle moduleHandle = GetThisModuleHandle();
    RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)(nint)methodToken);
    IntPtr functionPointer = runtimeMethodHandle.GetFunctionPointer();
    return (delegate*<void*>)functionPointer.ToPointer();
  }

  internal static unsafe ak* AttachUnknown(ak* e, IUnknown* pInterface)
  {
    *(IUnknown**)e = pInterface;
    bbr(e);
    return e;
  }

  internal static unsafe IUnknown* GetUnknown(ak* @this)
  {
    // Unchecked read: an empty holder returns null without raising.
    return *(IUnknown**)@this;
  }

  internal static unsafe ADOX._Table* GetTablePointer(al* @this)
  {
    // When the slot is zero, _com_issue_error is called with a fixed failure code instead of
    // returning null; every other Get*Pointer method below repeats this check for its own
    // interface type.
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(ADOX._Table**)@this;
  }

  internal static unsafe ADOX._Column* GetColumnPointer(am* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(ADOX._Column**)@this;
  }

  internal static unsafe ADOX.ADOXProperty* GetPropertyPointer(an* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(ADOX.ADOXProperty**)@this;
  }

  internal static unsafe ADOX.Columns* GetColumnsPointer(ao* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(ADOX.Columns**)@this;
  }

  internal static unsafe ADOX.ADOXProperties* GetPropertiesPointer(ap* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(ADOX.ADOXProperties**)@this;
  }

  internal static unsafe ADOX.Tables* GetTablesPointer(aq* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(ADOX.Tables**)@this;
  }

  internal static unsafe ar* CreateCatalogInstance(ar* @this, _GUID* clsid, IUnknown* pOuter, uint @dwClsContext)
  {
    *(long*)@this = 0L;
    int num = bbf(@this, clsid, pOuter, @dwClsContext);
    // Non-negative results and this one negative code both return the holder normally; any other
    // negative result is raised, so a caller receiving the holder back should still test whether
    // it is empty.
    if (num < 0 && num != -2147467262)
    {
      _com_issue_error(num);
    }

    return @this;
  }

  internal static unsafe ADOX._Catalog* GetCatalogPointer(ar* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(ADOX._Catalog**)@this;
  }

  internal static unsafe ax* CreateConnectionInstance(ax* @this, _GUID* clsid, IUnknown* pOuter, uint @dwClsContext)
  {
    *(long*)@this = 0L;
    // Same create-and-check steps as CreateCatalogInstance, through bbh.
    int num = bbh(@this, clsid, pOuter, @dwClsContext);
    if (num < 0 && num != -2147467262)
    {
      _com_issue_error(num);
    }

    return @this;
  }

  internal static unsafe ax* ClearConnectionIfNull(ax* @this, int @null)
  {
    // Only 0 is accepted for @null: any other value raises through _com_issue_error before 0 is
    // passed to bbg.
    if (@null != 0)
    {
      _com_issue_error(-2147467261);
    }

    return bbg(@this, 0L);
  }

  internal static unsafe void ReleaseConnection(ax* @this)
  {
    // bbi is also the call AttachConnection makes on the old pointer before replacing it.
    bbi(@this);
  }

  internal static unsafe ADODB.Connection15* GetConnectionPointer(ax* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(ADODB.Connection15**)@this;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsConnectionSet(ax* @this)
  {
    int num;
    // Reads the slot without raising; true when it holds any nonzero value.
    if (*(long*)@this != 0)
    {
      num = 1;
    }
    else
    {
      num = 0;
    }

    return num != 0;
  }

  internal static unsafe ADODB.Connection15** GetConnectionPointerRef(ax* @this)
  {
    // Returns the slot's address without calling anything on its current pointer, unlike
    // GetDatabasePointerRef.
    return (ADODB.Connection15**)@this;
  }

  internal static unsafe _GUID* GetGuidConnection()
  {
    _GUID* guid = bbm();
    return guid;
  }

  internal static unsafe _GUID* GetGuidConnectionAlt()
  {
    _GUID* guid = bbn();
    return guid;
  }

  internal static unsafe ax* AttachConnectionUnknown(ax* @this, IUnknown* lp)
  {
    *(long*)@this = 0L;
    // Zeroes the holder, then builds it from lp through bbp; the same single negative code is
    // tolerated as in the create methods.
    int num = bbp(@this, lp);
    if (num < 0 && num != -2147467262)
    {
      _com_issue_error(num);
    }

    return @this;
  }

  internal static unsafe void AttachConnection(ax* @this, ADODB.Connection15* pInterface)
  {
    // bbi, the call ReleaseConnection makes, runs on the old pointer before pInterface overwrites
    // the slot; no further call is made for the new pointer.
    bbi(@this);
    *(ADODB.Connection15**)@this = pInterface;
  }

  internal static void ThrowIfFailed(int hr)
  {
    // Any negative HRESULT is raised through _com_issue_error; zero and positive success codes
    // pass through.
    if (hr < 0)
    {
      _com_issue_error(hr);
    }
  }

  internal static unsafe _variant_t* CopyVariant(_variant_t* @this, tagVARIANT* varSrc, [MarshalAs(UnmanagedType.U1)] bool fCopy)
  {
    // With fCopy true the destination is initialized and a full VariantCopy is made, raising on
    // failure. With false the 24 variant bytes are moved raw and the source's type tag set to 0,
    // so the source reads as an empty variant and its data now lives only in the destination.
    if (fCopy)
    {
      VariantInit((tagVARIANT*)@this);
      ThrowIfFailed(VariantCopy((tagVARIANT*)@this, varSrc));
    }
    else
    {
      memcpy_s(@this, 24uL, varSrc, 24uL);
      *(short*)varSrc = 0;
    }

    return @this;
  }

  internal static unsafe ap* AttachPropertiesRef(ap* @this, ADOX.ADOXProperties* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(ADOX.ADOXProperties**)@this = pInterface;
    if (fAddRef)
    {
      bby(@this);
    }

    return @this;
  }

  internal static unsafe void ReleasePropertiesRef(ap* @this)
  {
    // Each Release*Ref method forwards the whole holder to a single helper and leaves the slot to
    // that helper.
    bca(@this);
  }

  internal static unsafe an* AttachPropertyRef(an* @this, ADOX.ADOXProperty* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(ADOX.ADOXProperty**)@this = pInterface;
    if (fAddRef)
    {
      bcd(@this);
    }

    return @this;
  }

  internal static unsafe void ReleasePropertyRef(an* @this)
  {
    bcf(@this);
  }

  internal static unsafe ao* AttachColumnsRef(ao* @this, ADOX.Columns* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(ADOX.Columns**)@this = pInterface;
    if (fAddRef)
    {
      bci(@this);
    }

    return @this;
  }

  internal static unsafe void ReleaseColumnsRef(ao* @this)
  {
    bck(@this);
  }

  internal static unsafe am* AttachColumnRef(am* @this, ADOX._Column* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(ADOX._Column**)@this = pInterface;
    if (fAddRef)
    {
      bcn(@this);
    }

    return @this;
  }

  internal static unsafe void ReleaseColumnRef(am* @this)
  {
    bcp(@this);
  }

  internal static unsafe aq* AttachTablesRef(aq* @this, ADOX.Tables* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(ADOX.Tables**)@this = pInterface;
    if (fAddRef)
    {
      bcs(@this);
    }

    return @this;
  }

  internal static unsafe void ReleaseTablesRef(aq* @this)
  {
    bcu(@this);
  }

  internal static unsafe al* AttachTableRef(al* @this, ADOX._Table* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(ADOX._Table**)@this = pInterface;
    if (fAddRef)
    {
      bcx(@this);
    }

    return @this;
  }

  internal static unsafe void ReleaseTableRef(al* @this)
  {
    bcz(@this);
  }

  internal static unsafe void ClearVariant(_variant_t* @this)
  {
    // Clears the variant in place; the HRESULT returned by VariantClear is dropped.
    VariantClear((tagVARIANT*)@this);
  }

  internal static unsafe void ReleaseCatalogRef(ar* @this)
  {
    bde(@this);
  }

  internal static unsafe void ReleaseUnknownRef(ak* @this)
  {
    bdg(@this);
  }

  internal static unsafe void ReleaseBstr(_bstr_t* @this)
  {
    // Passes the stored data pointer to bdk only when it is nonzero; the slot itself is not
    // zeroed, unlike ClearBstr.
    if (*(long*)@this != 0)
    {
      bdk(*(long*)@this);
    }
  }

  /// <summary>
  /// Copies s's data pointer into e, overwriting e's previous value without any call on it, then
  /// passes the new value to bdk through ReleaseBstr; with an empty s nothing is called.
  /// </summary>
  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe _bstr_t* AssignBstr(_bstr_t* e, _bstr_t* s)
  {
    *(long*)e = *(long*)s;
    ReleaseBstr(e);
    return e;
  }

  internal static unsafe char* GetBstrChars(_bstr_t* @this)
  {
    char* result;
    // A zero slot gives null; otherwise the first field of the data block is read as the character
    // pointer.
    if (*(long*)@this != 0)
    {
      result = *GetBstrDataChars(*(_bstr_t.Data_t**)@this);
    }
    else
    {
      result = null;
    }

    return result;
  }

  internal static unsafe void ReleaseBstrData(_bstr_t.Data_t* @this)
  {
    bdr(@this);
  }

  internal static unsafe void* DetachBstrData(_bstr_t.Data_t* @this, uint uFlags)
  {
    // ReleaseBstrData runs first, then the block is freed only when bit 0 of uFlags is set; the
    // pointer is returned either way. Example: uFlags 1 frees it, uFlags 0 leaves it allocated.
    ReleaseBstrData(@this);
    if ((uFlags & 1) != 0)
    {
      delete(@this);
    }

    return @this;
  }

  internal static unsafe void ClearBstr(_bstr_t* @this)
  {
    // bdu runs and the slot is zeroed, so a second ClearBstr finds nothing to do;
    // AssignBstrChecked relies on this before overwriting.
    if (*(long*)@this != 0)
    {
      bdu(*(long*)@this);
      *(long*)@this = 0L;
    }
  }

  internal static unsafe void ResetBstr(_bstr_t* @this)
  {
    // ResetBstr forwards to ClearBstr and adds no extra step.
    ClearBstr(@this);
  }

  internal static unsafe void* AllocateBlock(ulong n)
  {
    void* result = AllocateNativeBlock(n);
    return result;
  }

  internal static unsafe char** GetBstrDataChars(_bstr_t.Data_t* @this)
  {
    return (char**)@this;
  }

  internal static unsafe int GetSafeArrayElement(ATL.au* @this, int* alIndex, tagVARIANT* t)
  {
    // Reads the element at alIndex from the SAFEARRAY held in the first slot into t; the HRESULT
    // is returned to the caller, not raised.
    int num = SafeArrayGetElement(*(tagSAFEARRAY**)@this, alIndex, t);
    return num;
  }

  internal static unsafe ATL.CAtlException* SetAtlExceptionHResult(ATL.CAtlException* @this, int @hr)
  {
    *(int*)@this = @hr;
    return @this;
  }

  internal static unsafe _variant_t* InitVariant(_variant_t* @this)
  {
    // The variant is initialized in place and the same pointer returned for chaining.
    VariantInit((tagVARIANT*)@this);
    return @this;
  }

  internal static unsafe tagVARIANT* GetVariantPointer(_variant_t* @this)
  {
    return (tagVARIANT*)@this;
  }

  /// <summary>
  /// Strips spaces, turns dots into underscores, keeps at most 17 characters and appends a number
  /// from 0 to 998 in invariant digits, so the result has at most 20 characters. Example: "C:\db\My
  /// Data.v2.mdb" gives "My Data.v2", then "MyData_v2", then for instance "MyData_v2417". A null
  /// fileName makes GetFileNameWithoutExtension return null, and Replace then throws
  /// NullReferenceException.
  /// </summary>
  internal static string GetWorkSpaceName(string fileName)
  {
    string text = null;
    global::System.Random random = null;
    text = global::System.IO.Path.GetFileNameWithoutExtension(fileName);
    text = text.Replace(" ", "");
    text = text.Replace(".", "_");
    // Truncation comes after the replacements, so the 17-character limit counts the cleaned text.
    if (text.Length > 17)
    {
      text = text.Substring(0, 17);
    }

    random = new global::System.Random();
    string result;
    // Next(999) never returns 999, and the number is not padded, so the suffix has one to three
    // digits: "Name" with 7 becomes "Name7".
    int num = random.Next(999);
    text += num.ToString((IFormatProvider)CultureInfo.InvariantCulture);
    result = text;
    return result;
  }

  internal static unsafe DAO._TableDef* GetTableDefPointer(cf* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(DAO._TableDef**)@this;
  }

  internal static unsafe NativeBlockE* CreateFieldFromVariant(NativeBlockE* @this, _variant_t* varSrc)
  {
    *(long*)@this = 0L;
    // Zeroes the holder, then builds it from the variant through bfr; the same single negative
    // code is tolerated as in the create methods.
    int num = bfr(@this, varSrc);
    if (num < 0 && num != -2147467262)
    {
      _com_issue_error(num);
    }

    return @this;
  }

  internal static unsafe DAO._Field* GetFieldPointer(NativeBlockE* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(DAO._Field**)@this;
  }

  internal static unsafe DAO._Index* GetIndexPointer(NativeBlockF* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(DAO._Index**)@this;
  }

  /// <summary>
  /// Copies cp's raw pointer and calls bht on the destination, the same helper AttachRelationRef
  /// uses when fAddRef is true; the destination's previous value is overwritten without any call.
  /// The other Copy*Ref methods follow this pattern with their own helper.
  /// </summary>
  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe NativeBlockC* CopyRelation(NativeBlockC* e, NativeBlockC* cp)
  {
    *(long*)e = *(long*)cp;
    bht(e);
    return e;
  }

  /// <summary>
  /// Zeroing the slot makes Get*Pointer raise and Is*Null return true until a pointer is attached.
  /// </summary>
  internal static unsafe NativeBlockB* InitErrorRef(NativeBlockB* @this)
  {
    *(long*)@this = 0L;
    return @this;
  }

  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe NativeBlockB* CopyErrorRef(NativeBlockB* e, NativeBlockB* cp)
  {
    *(long*)e = *(long*)cp;
    bhz(e);
    return e;
  }

  internal static unsafe ci* InitFieldsRef(ci* @this)
  {
    *(long*)@this = 0L;
    return @this;
  }

  internal static unsafe ci* AssignFieldsRef(ci* e, ci* cp)
  {
    // Hands cp's raw pointer value to bfs and returns what bfs returns; the other Assign*Ref
    // methods do the same with their own helper.
    ci* result = bfs(e, *(long*)cp);
    return result;
  }

  internal static unsafe DAO.Fields* GetFieldsPointer(ci* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(DAO.Fields**)@this;
  }

  internal static unsafe DAO.Properties* GetPropertiesDaoPointer(cj* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(DAO.Properties**)@this;
  }

  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe NativeBlockD* CopyPropertyRef(NativeBlockD* e, NativeBlockD* cp)
  {
    *(long*)e = *(long*)cp;
    bhn(e);
    return e;
  }

  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe ca* CopyWorkspaceRef(ca* e, ca* cp)
  {
    *(long*)e = *(long*)cp;
    bje(e);
    return e;
  }

  internal static unsafe ca* AssignWorkspaceRef(ca* e, ca* cp)
  {
    ca* result = bft(e, *(long*)cp);
    return result;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsWorkspaceNull(ca* e, int @null)
  {
    if (@null != 0)
    {
      _com_issue_error(-2147467261);
    }

    int num;
    if (*(long*)e == 0)
    {
      num = 1;
    }
    else
    {
      num = 0;
    }

    return num != 0;
  }

  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe NativeBlockA* CopyErrorsRef(NativeBlockA* e, NativeBlockA* cp)
  {
    *(long*)e = *(long*)cp;
    bhj(e);
    return e;
  }

  internal static unsafe DAO.Errors* GetErrorsPointer(NativeBlockA* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(DAO.Errors**)@this;
  }

  /// <summary>
  /// Same contract as IsWorkspaceNull: only 0 may be passed, and the result is true for an empty
  /// slot.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsErrorsNull(NativeBlockA* @this, int @null)
  {
    if (@null != 0)
    {
      _com_issue_error(-2147467261);
    }

    int num;
    if (*(long*)@this == 0)
    {
      num = 1;
    }
    else
    {
      num = 0;
    }

    return num != 0;
  }

  internal static unsafe ck* InitTableDefsRef(ck* @this)
  {
    *(long*)@this = 0L;
    return @this;
  }

  internal static unsafe ck* AssignTableDefsRef(ck* e, ck* cp)
  {
    ck* result = bfu(e, *(long*)cp);
    return result;
  }

  internal static unsafe DAO.TableDefs* GetTableDefsPointer(ck* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(DAO.TableDefs**)@this;
  }

  internal static unsafe DAO.Relations* GetRelationsPointer(cl* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(DAO.Relations**)@this;
  }

  internal static unsafe cm* InitIndexesRef(cm* @this)
  {
    *(long*)@this = 0L;
    return @this;
  }

  internal static unsafe cm* AssignIndexesRef(cm* e, cm* cp)
  {
    cm* result = bfv(e, *(long*)cp);
    return result;
  }

  internal static unsafe DAO.Indexes* GetIndexesPointer(cm* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(DAO.Indexes**)@this;
  }

  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe bz* CopyDatabaseRef(bz* e, bz* cp)
  {
    *(long*)e = *(long*)cp;
    bfz(e);
    return e;
  }

  internal static unsafe bz* CreateDatabaseEngineInstance(bz* @this, _GUID* clsid, IUnknown* pOuter, uint @dwClsContext)
  {
    *(long*)@this = 0L;
    // Same create-and-check steps as CreateCatalogInstance, through bfx.
    int num = bfx(@this, clsid, pOuter, @dwClsContext);
    if (num < 0 && num != -2147467262)
    {
      _com_issue_error(num);
    }

    return @this;
  }

  internal static unsafe bz* AssignDatabaseRef(bz* e, bz* cp)
  {
    bz* result = bfw(e, *(long*)cp);
    return result;
  }

  internal static unsafe void ReleaseDatabaseRef(bz* @this)
  {
    bfy(@this);
  }

  internal static unsafe DAO._DBEngine* GetDatabaseEnginePointer(bz* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(DAO._DBEngine**)@this;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsDatabaseEngineNull(bz* @this, int @null)
  {
    if (@null != 0)
    {
      _com_issue_error(-2147467261);
    }

    int num;
    if (*(long*)@this == 0)
    {
      num = 1;
    }
    else
    {
      num = 0;
    }

    return num != 0;
  }

  internal static unsafe cn* InitIndexFieldsRef(cn* @this)
  {
    *(long*)@this = 0L;
    return @this;
  }

  internal static unsafe void ReleaseIndexFieldsRef(cn* @this)
  {
    bga(@this);
  }

  internal static unsafe DAO.IndexFields* GetIndexFieldsPointer(cn* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(DAO.IndexFields**)@this;
  }

  internal static unsafe _GUID* GetGuidIndexFields()
  {
    _GUID* guid = bgc();
    return guid;
  }

  internal static unsafe cn* AttachIndexFieldsDispatch(cn* @this, IDispatch* lp)
  {
    // Unlike the create methods, this does not zero the holder before calling bgo; the same single
    // negative code is tolerated.
    int num = bgo(@this, lp);
    if (num < 0 && num != -2147467262)
    {
      _com_issue_error(num);
    }

    return @this;
  }

  internal static unsafe _GUID* GetGuidFieldRef()
  {
    _GUID* guid = bgl();
    return guid;
  }

  internal static unsafe void AttachFieldRef(NativeBlockE* @this, DAO._Field* pInterface)
  {
    // bio, the same call ReleaseFieldRef makes, runs on the old pointer before the new one is
    // stored without a further call.
    bio(@this);
    *(DAO._Field**)@this = pInterface;
  }

  internal static unsafe _GUID* GetGuidErrorRef()
  {
    _GUID* guid = bhc();
    return guid;
  }

  internal static unsafe void AttachErrorRef(NativeBlockB* @this, DAO.Error* pInterface)
  {
    // bia, the call ReleaseErrorRef makes, runs on the old pointer before the new one is stored.
    bia(@this);
    *(DAO.Error**)@this = pInterface;
  }

  internal static unsafe DAO.Error* GetErrorPointer(NativeBlockB* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(DAO.Error**)@this;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsErrorNotSet(NativeBlockB* @this, int @null)
  {
    int num;
    if (!IsErrorNull(@this, @null))
    {
      num = 1;
    }
    else
    {
      num = 0;
    }

    return num != 0;
  }

  internal static unsafe _GUID* GetGuidErrorsRef()
  {
    _GUID* guid = bhd();
    return guid;
  }

  internal static unsafe void AttachErrorsRef(NativeBlockA* @this, DAO.Errors* pInterface)
  {
    // bid, the call ReleaseErrorsRef makes, runs on the old pointer before the new one is stored.
    bid(@this);
    *(DAO.Errors**)@this = pInterface;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsErrorsNotSet(NativeBlockA* @this, int @null)
  {
    int num;
    if (!IsErrorsNull(@this, @null))
    {
      num = 1;
    }
    else
    {
      num = 0;
    }

    return num != 0;
  }

  internal static unsafe _GUID* GetGuidTableRef()
  {
    _GUID* guid = bhf();
    return guid;
  }

  internal static unsafe void AttachIndexFieldsRef(cn* @this, DAO.IndexFields* pInterface)
  {
    // bga, the call ReleaseIndexFieldsRef makes, runs on the old pointer before the new one is
    // stored.
    bga(@this);
    *(DAO.IndexFields**)@this = pInterface;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsErrorNull(NativeBlockB* @this, int @null)
  {
    if (@null != 0)
    {
      _com_issue_error(-2147467261);
    }

    int num;
    if (*(long*)@this == 0)
    {
      num = 1;
    }
    else
    {
      num = 0;
    }

    return num != 0;
  }

  /// <summary>
  /// A null pSrc converts e in place. The call is skipped only when converting in place to the type
  /// e already has, read from its first two bytes; a separate source always converts. Flags are 0
  /// and a negative HRESULT is raised. Example: in place to the same type does nothing, in place to
  /// another type calls VariantChangeType.
  /// </summary>
  internal static unsafe void ChangeVariantType(_variant_t* e, ushort vartype, _variant_t* pSrc)
  {
    if (pSrc == null)
    {
      pSrc = e;
    }

    if (e != pSrc || vartype != *(ushort*)e)
    {
      ThrowIfFailed(VariantChangeType((tagVARIANT*)e, (tagVARIANT*)pSrc, 0, vartype));
    }
  }

  internal static unsafe NativeBlockD* AttachPropertyDaoRef(NativeBlockD* @this, DAO.Property* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(DAO.Property**)@this = pInterface;
    if (fAddRef)
    {
      bhn(@this);
    }

    return @this;
  }

  internal static unsafe void ReleasePropertyDaoRef(NativeBlockD* @this)
  {
    bho(@this);
  }

  internal static unsafe void ReleasePropertiesDaoRef(cj* @this)
  {
    bhr(@this);
  }

  internal static unsafe NativeBlockC* AttachRelationRef(NativeBlockC* @this, DAO._Relation* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(DAO._Relation**)@this = pInterface;
    if (fAddRef)
    {
      bht(@this);
    }

    return @this;
  }

  internal static unsafe void ReleaseRelationRef(NativeBlockC* @this)
  {
    bhu(@this);
  }

  internal static unsafe void ReleaseRelationsRef(cl* @this)
  {
    bhx(@this);
  }

  internal static unsafe NativeBlockB* AttachErrorWithRef(NativeBlockB* @this, DAO.Error* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(DAO.Error**)@this = pInterface;
    if (fAddRef)
    {
      bhz(@this);
    }

    return @this;
  }

  internal static unsafe void ReleaseErrorRef(NativeBlockB* @this)
  {
    bia(@this);
  }

  internal static unsafe void ReleaseErrorsRef(NativeBlockA* @this)
  {
    bid(@this);
  }

  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe _variant_t* CopyVariantRef(_variant_t* e, _variant_t* varSrc)
  {
    // e is initialized before the copy, so VariantCopy does not try to clear whatever bytes e
    // held; this fits uninitialized memory.
    VariantInit((tagVARIANT*)e);
    ThrowIfFailed(VariantCopy((tagVARIANT*)e, (tagVARIANT*)varSrc));
    return e;
  }

  internal static unsafe NativeBlockF* AttachIndexRef(NativeBlockF* @this, DAO._Index* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(DAO._Index**)@this = pInterface;
    if (fAddRef)
    {
      bif(@this);
    }

    return @this;
  }

  internal static unsafe void ReleaseIndexRef(NativeBlockF* @this)
  {
    bih(@this);
  }

  internal static unsafe void ReleaseIndexesRef(cm* @this)
  {
    bil(@this);
  }

  internal static unsafe NativeBlockE* AttachFieldWithRef(NativeBlockE* @this, DAO._Field* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(DAO._Field**)@this = pInterface;
    if (fAddRef)
    {
      bin(@this);
    }

    return @this;
  }

  internal static unsafe void ReleaseFieldRef(NativeBlockE* @this)
  {
    bio(@this);
  }

  internal static unsafe void ReleaseFieldsRef(ci* @this)
  {
    bis(@this);
  }

  internal static unsafe cf* AttachTableDefRef(cf* @this, DAO._TableDef* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(DAO._TableDef**)@this = pInterface;
    if (fAddRef)
    {
      biv(@this);
    }

    return @this;
  }

  internal static unsafe void ReleaseTableDefRef(cf* @this)
  {
    bix(@this);
  }

  internal static unsafe void ReleaseTableDefsRef(ck* @this)
  {
    bjc(@this);
  }

  internal static unsafe ca* AttachWorkspacesRef(ca* @this, DAO.Workspaces* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(DAO.Workspaces**)@this = pInterface;
    if (fAddRef)
    {
      bje(@this);
    }

    return @this;
  }

  internal static unsafe void ReleaseWorkspacesRef(ca* @this)
  {
    bjf(@this);
  }

  /// <summary>
  /// The held error pointer is released first, then the object is freed with free only when bit 0
  /// of uFlags is set; the same steps repeat for field, index, parameter, property, query
  /// definition, recordset and relation below.
  /// </summary>
  internal static unsafe void* DeleteDaoError(CDaoError* @this, uint uFlags)
  {
    ReleaseDaoErrorRef(@this);
    if ((uFlags & 1) != 0)
    {
      delete(@this);
    }

    return @this;
  }

  internal static unsafe void* DeleteDaoField(CDaoField* @this, uint uFlags)
  {
    ReleaseDaoFieldRef(@this);
    if ((uFlags & 1) != 0)
    {
      delete(@this);
    }

    return @this;
  }

  internal static unsafe void* DeleteDaoIndex(CDaoIndex* @this, uint uFlags)
  {
    ReleaseDaoIndexRef(@this);
    if ((uFlags & 1) != 0)
    {
      delete(@this);
    }

    return @this;
  }

  internal static unsafe void* DeleteDaoParameter(CDaoParameter* @this, uint uFlags)
  {
    ReleaseDaoParameterRef(@this);
    if ((uFlags & 1) != 0)
    {
      delete(@this);
    }

    return @this;
  }

  internal static unsafe void* DeleteDaoProperty(CDaoProperty* @this, uint uFlags)
  {
    bqu(@this);
    if ((uFlags & 1) != 0)
    {
      delete(@this);
    }

    return @this;
  }

  internal static unsafe void* DeleteDaoQueryDef(CDaoQueryDef* @this, uint uFlags)
  {
    brc(@this);
    if ((uFlags & 1) != 0)
    {
      delete(@this);
    }

    return @this;
  }

  internal static unsafe void* DeleteDaoRecordset(CDaoRecordset* @this, uint uFlags)
  {
    bsd(@this);
    if ((uFlags & 1) != 0)
    {
      delete(@this);
    }

    return @this;
  }

  internal static unsafe void* DeleteDaoRelation(CDaoRelation* @this, uint uFlags)
  {
    ReleaseDaoRelationRef(@this);
    if ((uFlags & 1) != 0)
    {
      delete(@this);
    }

    return @this;
  }

  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe NativeBlockE* CopyFieldRef(NativeBlockE* e, NativeBlockE* cp)
  {
    *(long*)e = *(long*)cp;
    bin(e);
    return e;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsDaoDatabaseOpen(CDaoDatabase* @this)
  {
    // Treats the start of CDaoDatabase as a database holder; true when that slot holds a pointer.
    return IsDatabaseSet((cy*)@this, 0);
  }

  internal static unsafe DAO._Field* GetFieldValue(NativeBlockE* @this)
  {
    // Unchecked counterpart of GetFieldPointer: an empty holder returns null instead of raising.
    return *(DAO._Field**)@this;
  }

  internal static unsafe NativeBlockF* InitIndexRef(NativeBlockF* @this)
  {
    *(long*)@this = 0L;
    return @this;
  }

  internal static unsafe NativeBlockF* AssignIndexRef(NativeBlockF* e, NativeBlockF* cp)
  {
    NativeBlockF* result = bma(e, *(long*)cp);
    return result;
  }

  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe NativeBlockH* CopyQueryDefRef(NativeBlockH* e, NativeBlockH* cp)
  {
    *(long*)e = *(long*)cp;
    bni(e);
    return e;
  }

  internal static unsafe DAO._Relation* GetRelationValue(NativeBlockC* @this)
  {
    return *(DAO._Relation**)@this;
  }

  internal static unsafe DAO._Relation* GetRelationPointer(NativeBlockC* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(DAO._Relation**)@this;
  }

  internal static unsafe DAO.Properties* GetPropertiesValue(cj* @this)
  {
    return *(DAO.Properties**)@this;
  }

  internal static unsafe DAO.Property* GetPropertyValue(NativeBlockD* @this)
  {
    return *(DAO.Property**)@this;
  }

  internal static unsafe DAO.Property* GetPropertyPointer(NativeBlockD* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(DAO.Property**)@this;
  }

  internal static unsafe ca* InitWorkspaceRef(ca* @this)
  {
    *(long*)@this = 0L;
    return @this;
  }

  internal static unsafe ca* AssignWorkspaceNull(ca* @this, int @null)
  {
    // Only 0 is accepted; bft then receives 0 for the holder.
    if (@null != 0)
    {
      _com_issue_error(-2147467261);
    }

    return bft(@this, 0L);
  }

  internal static unsafe DAO.Workspaces* GetWorkspacesPointer(ca* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(DAO.Workspaces**)@this;
  }

  internal static unsafe cx* InitWorkspaceHolder(cx* @this)
  {
    *(long*)@this = 0L;
    return @this;
  }

  internal static unsafe cx* AssignWorkspaceHolder(cx* e, cx* cp)
  {
    cx* result = bmb(e, *(long*)cp);
    return result;
  }

  internal static unsafe cx* AssignWorkspaceHolderNull(cx* @this, int @null)
  {
    if (@null != 0)
    {
      _com_issue_error(-2147467261);
    }

    return bmb(@this, 0L);
  }

  internal static unsafe DAO.Workspace* GetWorkspacePointer(cx* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(DAO.Workspace**)@this;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsWorkspaceHolderNull(cx* @this, int @null)
  {
    if (@null != 0)
    {
      _com_issue_error(-2147467261);
    }

    int num;
    if (*(long*)@this == 0)
    {
      num = 1;
    }
    else
    {
      num = 0;
    }

    return num != 0;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsWorkspaceHolderSet(cx* @this, int @null)
  {
    int num;
    if (!IsWorkspaceHolderNull(@this, @null))
    {
      num = 1;
    }
    else
    {
      num = 0;
    }

    return num != 0;
  }

  internal static unsafe cy* InitDatabaseHolder(cy* @this)
  {
    *(long*)@this = 0L;
    return @this;
  }

  internal static unsafe cy* AssignDatabaseHolder(cy* e, cy* cp)
  {
    cy* result = bmc(e, *(long*)cp);
    return result;
  }

  internal static unsafe cy* AssignDatabaseHolderNull(cy* @this, int @null)
  {
    if (@null != 0)
    {
      _com_issue_error(-2147467261);
    }

    return bmc(@this, 0L);
  }

  internal static unsafe DAO.Database** GetDatabasePointerRef(cy* @this)
  {
    // bow, the call ReleaseDatabaseHolderRef makes, runs on the current pointer, the slot is
    // zeroed and its address returned, so a callee can write a new pointer without overwriting a
    // held one.
    bow(@this);
    *(long*)@this = 0L;
    return (DAO.Database**)@this;
  }

  internal static unsafe DAO.Database* GetDatabasePointer(cy* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(DAO.Database**)@this;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsDatabaseNull(cy* @this, int @null)
  {
    if (@null != 0)
    {
      _com_issue_error(-2147467261);
    }

    int num;
    if (*(long*)@this == 0)
    {
      num = 1;
    }
    else
    {
      num = 0;
    }

    return num != 0;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsDatabaseSet(cy* @this, int @null)
  {
    int num;
    if (!IsDatabaseNull(@this, @null))
    {
      num = 1;
    }
    else
    {
      num = 0;
    }

    return num != 0;
  }

  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe ck* CopyTableDefsRef(ck* e, ck* cp)
  {
    *(long*)e = *(long*)cp;
    bhh(e);
    return e;
  }

  internal static unsafe DAO.QueryDefs* GetQueryDefsPointer(cz* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(DAO.QueryDefs**)@this;
  }

  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe cl* CopyRelationsRef(cl* e, cl* cp)
  {
    *(long*)e = *(long*)cp;
    bmy(e);
    return e;
  }

  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe NativeBlockG* CopyRecordsetRef(NativeBlockG* e, NativeBlockG* cp)
  {
    *(long*)e = *(long*)cp;
    bnn(e);
    return e;
  }

  internal static unsafe bz* InitDatabaseEngineRef(bz* @this)
  {
    *(long*)@this = 0L;
    return @this;
  }

  internal static unsafe bz* AssignDatabaseEngineNull(bz* @this, int @null)
  {
    if (@null != 0)
    {
      _com_issue_error(-2147467261);
    }

    return bfw(@this, 0L);
  }

  internal static unsafe _variant_t* CopyVariantToHandle(_variant_t* e, _variant_t* varSrc)
  {
    // No VariantInit here: VariantCopy clears e first, so e has to hold a valid variant already,
    // unlike CopyVariantRef.
    ThrowIfFailed(VariantCopy((tagVARIANT*)e, (tagVARIANT*)varSrc));
    return e;
  }

  internal static unsafe NativeBlockA* AttachErrorsWithRef(NativeBlockA* @this, DAO.Errors* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(DAO.Errors**)@this = pInterface;
    if (fAddRef)
    {
      bhj(@this);
    }

    return @this;
  }

  internal static unsafe _variant_t* CopyRawVariant(_variant_t* e, tagVARIANT* varSrc)
  {
    // Same as CopyVariantRef, but the source is a plain tagVARIANT.
    VariantInit((tagVARIANT*)e);
    ThrowIfFailed(VariantCopy((tagVARIANT*)e, varSrc));
    return e;
  }

  internal static unsafe cm* AttachIndexesRef(cm* @this, DAO.Indexes* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(DAO.Indexes**)@this = pInterface;
    if (fAddRef)
    {
      bhg(@this);
    }

    return @this;
  }

  internal static unsafe ci* AttachFieldsRef(ci* @this, DAO.Fields* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(DAO.Fields**)@this = pInterface;
    if (fAddRef)
    {
      bhi(@this);
    }

    return @this;
  }

  internal static unsafe cl* AttachRelationsRef(cl* @this, DAO.Relations* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(DAO.Relations**)@this = pInterface;
    if (fAddRef)
    {
      bmy(@this);
    }

    return @this;
  }

  internal static unsafe ck* AttachTableDefsRef(ck* @this, DAO.TableDefs* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(DAO.TableDefs**)@this = pInterface;
    if (fAddRef)
    {
      bhh(@this);
    }

    return @this;
  }

  internal static unsafe cz* AttachQueryDefsRef(cz* @this, DAO.QueryDefs* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(DAO.QueryDefs**)@this = pInterface;
    if (fAddRef)
    {
      bnc(@this);
    }

    return @this;
  }

  internal static unsafe void ReleaseQueryDefsRef(cz* @this)
  {
    bne(@this);
  }

  internal static unsafe NativeBlockH* AttachQueryDefRef(NativeBlockH* @this, DAO._QueryDef* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(DAO._QueryDef**)@this = pInterface;
    if (fAddRef)
    {
      bni(@this);
    }

    return @this;
  }

  internal static unsafe void ReleaseQueryDefRef(NativeBlockH* @this)
  {
    bnj(@this);
  }

  internal static unsafe NativeBlockG* AttachRecordsetRef(NativeBlockG* @this, DAO.Recordset* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(DAO.Recordset**)@this = pInterface;
    if (fAddRef)
    {
      bnn(@this);
    }

    return @this;
  }

  internal static unsafe void ReleaseRecordsetRef(NativeBlockG* @this)
  {
    bno(@this);
  }

  /// <summary>
  /// True exactly when CompareBstr returns 0, so an empty holder equals an empty string.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsBstrEqual(_bstr_t* @this, _bstr_t* @str)
  {
    int num;
    if (CompareBstr(@this, str) == 0)
    {
      num = 1;
    }
    else
    {
      num = 0;
    }

    return num != 0;
  }

  internal static unsafe cj* AttachPropertiesDaoRef(cj* @this, DAO.Properties* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(DAO.Properties**)@this = pInterface;
    if (fAddRef)
    {
      bny(@this);
    }

    return @this;
  }

  internal static unsafe cy* AttachDatabaseRef(cy* @this, DAO.Database* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(DAO.Database**)@this = pInterface;
    if (fAddRef)
    {
      bof(@this);
    }

    return @this;
  }

  /// <summary>
  /// An unsigned sum smaller than one operand means it wrapped. Example: 0xFFFFFFFF + 2 wraps to 1,
  /// which is below 2, so -1 is returned and puResult is untouched; 3 + 4 stores 7 and returns 0.
  /// </summary>
  internal static unsafe int AddUintChecked(uint uAugend, uint uAddend, uint* puResult)
  {
    int result;
    if (uAugend + uAddend < uAddend)
    {
      result = -1;
    }
    else
    {
      *(int*)puResult = (int)(uAugend + uAddend);
      result = 0;
    }

    return result;
  }

  /// <summary>
  /// The product is formed in 64 bits so it cannot wrap, then tested against uint.MaxValue.
  /// Example: 70000 x 70000 = 4,900,000,000, above 4,294,967,295, so -1 is returned and puResult is
  /// untouched; 6 x 7 stores 42.
  /// </summary>
  internal static unsafe int MultiplyUintChecked(uint uMultiplicand, uint uMultiplier, uint* puResult)
  {
    int result;
    ulong num = (ulong)uMultiplicand * (ulong)uMultiplier;
    if (num <= uint.MaxValue)
    {
      *puResult = (uint)num;
      result = 0;
    }
    else
    {
      result = -1;
    }

    return result;
  }

  internal static unsafe char* GetBstrCharsAlt(_bstr_t* @this)
  {
    char* result;
    // Same steps as GetBstrChars: a zero slot gives null, otherwise the data block's first field.
    if (*(long*)@this != 0)
    {
      result = *GetBstrDataChars(*(_bstr_t.Data_t**)@this);
    }
    else
    {
      result = null;
    }

    return result;
  }

  /// <summary>
  /// Self-assignment does nothing. Otherwise e's current data goes through ClearBstr, s's pointer
  /// is copied in, and bdk is called on it through ReleaseBstr.
  /// </summary>
  internal static unsafe _bstr_t* AssignBstrChecked(_bstr_t* @this, _bstr_t* s)
  {
    if (@this != s)
    {
      ClearBstr(@this);
      *(long*)@this = *(long*)s;
      ReleaseBstr(@this);
    }

    return @this;
  }

  internal static unsafe uint GetBstrDataLength(_bstr_t.Data_t* @this)
  {
    uint result;
    // A null data pointer gives 0; otherwise SysStringLen counts characters, not bytes.
    if (*(long*)@this != 0)
    {
      result = SysStringLen(*(char**)@this);
    }
    else
    {
      result = 0u;
    }

    return result;
  }

  internal static unsafe uint GetBstrLength(_bstr_t* @this)
  {
    uint result;
    if (*(long*)@this != 0)
    {
      result = GetBstrDataLength(*(_bstr_t.Data_t**)@this);
    }
    else
    {
      result = 0u;
    }

    return result;
  }

  /// <summary>
  /// The same data pointer, both empty included, compares equal. An empty side equals the other
  /// only when the other's length is 0; otherwise the empty side sorts first, -1 when this is empty
  /// and 1 when str is. Two different non-null pointers go to bop. Example: empty versus "" gives
  /// 0, empty versus "a" gives -1.
  /// </summary>
  internal static unsafe int CompareBstr(_bstr_t* @this, _bstr_t* @str)
  {
    int result;
    if (*(long*)@this == *(long*)str)
    {
      result = 0;
    }
    else if (*(long*)@this == 0)
    {
      if (GetBstrLength(@str) == 0)
      {
        result = 0;
      }
      else
      {
        result = -1;
      }
    }
    else if (*(long*)str == 0)
    {
      if (GetBstrLength(@this) == 0)
      {
        result = 0;
      }
      else
      {
        result = 1;
      }
    }
    else
    {
      result = bop(*(long*)@this, *(long*)str);
    }

    return result;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsBstrNotEqual(_bstr_t* @this, _bstr_t* @str)
  {
    int num;
    // The negation of IsBstrEqual: any nonzero CompareBstr result counts as different.
    if (CompareBstr(@this, @str) != 0)
    {
      num = 1;
    }
    else
    {
      num = 0;
    }

    return num != 0;
  }

  internal static unsafe cx* AttachWorkspaceRef(cx* @this, DAO.Workspace* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(DAO.Workspace**)@this = pInterface;
    if (fAddRef)
    {
      bos(@this);
    }

    return @this;
  }

  internal static unsafe void ReleaseWorkspaceRef(cx* @this)
  {
    bou(@this);
  }

  internal static unsafe void ReleaseDatabaseHolderRef(cy* @this)
  {
    bow(@this);
  }

  internal static unsafe void ReleaseDaoErrorRef(CDaoError* @this)
  {
    // The error holder sits at the start of CDaoError, so the cast releases it directly.
    ReleaseErrorRef((NativeBlockB*)@this);
  }

  internal static unsafe int GetDaoErrorNumber(CDaoError* @this)
  {
    // GetErrorPointer raises on an empty holder before bpg is called.
    return bpg(GetErrorPointer((NativeBlockB*)@this));
  }

  internal static unsafe NativeBlockB* CopyErrorHolder(NativeBlockB* e, NativeBlockB* cp)
  {
    NativeBlockB* result = bgq(e, *(long*)cp);
    return result;
  }

  internal static unsafe void ReleaseDaoFieldRef(CDaoField* @this)
  {
    ReleaseFieldRef((NativeBlockE*)@this);
  }

  internal static unsafe short GetDaoFieldType(CDaoField* @this)
  {
    // GetFieldPointer raises on an empty holder before bpw runs; GetDaoFieldSize below follows the
    // same order with bpt.
    return bpw(GetFieldPointer((NativeBlockE*)@this));
  }

  /// <summary>
  /// Bit 0x10 of the field attributes (dbAutoIncrField) marks an auto-numbered field.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsDaoFieldVariableLength(CDaoField* @this)
  {
    int num;
    if ((bpu(GetFieldPointer((NativeBlockE*)@this)) & 0x10) != 0)
    {
      num = 1;
    }
    else
    {
      num = 0;
    }

    return num != 0;
  }

  internal static unsafe int GetDaoFieldSize(CDaoField* @this)
  {
    return bpt(GetFieldPointer((NativeBlockE*)@this));
  }

  internal static unsafe NativeBlockE* InitFieldRef(NativeBlockE* @this)
  {
    *(long*)@this = 0L;
    return @this;
  }

  internal static unsafe NativeBlockE* AssignFieldRef(NativeBlockE* e, NativeBlockE* cp)
  {
    NativeBlockE* result = bgj(e, *(long*)cp);
    return result;
  }

  internal static unsafe void ReleaseDaoIndexRef(CDaoIndex* @this)
  {
    ReleaseIndexRef((NativeBlockF*)@this);
  }

  internal static unsafe cn* CreateIndexFieldsFromVariant(cn* @this, _variant_t* varSrc)
  {
    *(long*)@this = 0L;
    // Zeroes the holder, then builds it from the variant through bqe; the same single negative
    // code is tolerated as in the create methods.
    int num = bqe(@this, varSrc);
    if (num < 0 && num != -2147467262)
    {
      _com_issue_error(num);
    }

    return @this;
  }

  internal static unsafe void ReleaseDaoParameterRef(CDaoParameter* @this)
  {
    ReleaseParameterRef((NativeBlockI*)@this);
  }

  internal static unsafe NativeBlockI* InitParameterRef(NativeBlockI* @this)
  {
    *(long*)@this = 0L;
    return @this;
  }

  internal static unsafe NativeBlockI* AssignParameterRef(NativeBlockI* @this, NativeBlockI* cp)
  {
    NativeBlockI* result = bqn(@this, *(long*)cp);
    return result;
  }

  internal static unsafe DAO.Parameter* GetParameterPointer(NativeBlockI* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(DAO.Parameter**)@this;
  }

  internal static unsafe void ReleaseParameterRef(NativeBlockI* @this)
  {
    bqr(@this);
  }

  internal static unsafe short GetDaoPropertyType(CDaoProperty* @this)
  {
    return bra(GetPropertyPointer((NativeBlockD*)@this));
  }

  internal static unsafe NativeBlockD* AssignPropertyNull(NativeBlockD* @this, int @null)
  {
    if (@null != 0)
    {
      _com_issue_error(-2147467261);
    }

    return bqz(@this, 0L);
  }

  internal static unsafe NativeBlockH* InitQueryDefRef(NativeBlockH* @this)
  {
    *(long*)@this = 0L;
    return @this;
  }

  internal static unsafe NativeBlockH* AssignQueryDefRef(NativeBlockH* e, NativeBlockH* cp)
  {
    NativeBlockH* result = brq(e, *(long*)cp);
    return result;
  }

  internal static unsafe NativeBlockH* AssignQueryDefNull(NativeBlockH* @this, int @null)
  {
    if (@null != 0)
    {
      _com_issue_error(-2147467261);
    }

    return brq(@this, 0L);
  }

  internal static unsafe DAO._QueryDef* GetQueryDefPointer(NativeBlockH* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(DAO._QueryDef**)@this;
  }

  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe NativeBlockI* CopyParameterRef(NativeBlockI* e, NativeBlockI* cp)
  {
    *(long*)e = *(long*)cp;
    bqo(e);
    return e;
  }

  internal static unsafe db* InitParametersNull(db* @this, int @null)
  {
    *(long*)@this = 0L;
    if (@null != 0)
    {
      _com_issue_error(-2147467261);
    }

    return @this;
  }

  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe db* CopyParametersRef(db* e, db* cp)
  {
    *(long*)e = *(long*)cp;
    brt(e);
    return e;
  }

  internal static unsafe db* AssignParametersRef(db* e, db* cp)
  {
    db* result = brr(e, *(long*)cp);
    return result;
  }

  internal static unsafe db* AssignParametersNull(db* @this, int @null)
  {
    if (@null != 0)
    {
      _com_issue_error(-2147467261);
    }

    return brr(@this, 0L);
  }

  internal static unsafe DAO.Parameters* GetParametersPointer(db* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(DAO.Parameters**)@this;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsParametersNull(db* @this, int @null)
  {
    if (@null != 0)
    {
      _com_issue_error(-2147467261);
    }

    int num;
    if (*(long*)@this == 0)
    {
      num = 1;
    }
    else
    {
      num = 0;
    }

    return num != 0;
  }

  internal static unsafe NativeBlockI* AttachParameterRef(NativeBlockI* @this, DAO.Parameter* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(DAO.Parameter**)@this = pInterface;
    if (fAddRef)
    {
      bqo(@this);
    }

    return @this;
  }

  internal static unsafe db* AttachParametersRef(db* @this, DAO.Parameters* pInterface, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
  {
    *(DAO.Parameters**)@this = pInterface;
    if (fAddRef)
    {
      brt(@this);
    }

    return @this;
  }

  internal static unsafe void ReleaseParametersRef(db* @this)
  {
    bsa(@this);
  }

  /// <summary>
  /// Each recordset wrapper fetches the interface through GetRecordsetPointer, which raises on an
  /// empty holder before any call is made, and forwards to one helper.
  /// </summary>
  internal static unsafe void MoveRecordsetFirst(CDaoRecordset* @this)
  {
    bvb(GetRecordsetPointer((NativeBlockG*)@this));
  }

  internal static unsafe void MoveRecordsetLast(CDaoRecordset* @this)
  {
    bva(GetRecordsetPointer((NativeBlockG*)@this));
  }

  internal static unsafe void MoveRecordsetNext(CDaoRecordset* @this)
  {
    buz(GetRecordsetPointer((NativeBlockG*)@this));
  }

  internal static unsafe void MoveRecordsetPrevious(CDaoRecordset* @this)
  {
    // Passes the fixed arguments 1 and 0 to buy.
    buy(GetRecordsetPointer((NativeBlockG*)@this), 1, 0);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsRecordsetBof(CDaoRecordset* @this)
  {
    int num;
    // Any nonzero result from bux counts as true; IsRecordsetEof and IsRecordsetUpdatable use the
    // same rule.
    if (bux(GetRecordsetPointer((NativeBlockG*)@this)) != 0)
    {
      num = 1;
    }
    else
    {
      num = 0;
    }

    return num != 0;
  }

  internal static unsafe void AddNewRecord(CDaoRecordset* @this)
  {
    but(GetRecordsetPointer((NativeBlockG*)@this));
  }

  internal static unsafe void EditRecord(CDaoRecordset* @this)
  {
    bus(GetRecordsetPointer((NativeBlockG*)@this));
  }

  internal static unsafe void DeleteRecord(CDaoRecordset* @this)
  {
    bur(GetRecordsetPointer((NativeBlockG*)@this));
  }

  internal static unsafe void CancelRecordUpdate(CDaoRecordset* @this)
  {
    // Passes a fixed 0 as the second argument to buq.
    buq(GetRecordsetPointer((NativeBlockG*)@this), 0);
  }

  internal static unsafe int GetRecordsetRowCount(CDaoRecordset* @this)
  {
    return bup(GetRecordsetPointer((NativeBlockG*)@this));
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsRecordsetEof(CDaoRecordset* @this)
  {
    int num;
    if (buo(GetRecordsetPointer((NativeBlockG*)@this)) != 0)
    {
      num = 1;
    }
    else
    {
      num = 0;
    }

    return num != 0;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsRecordsetUpdatable(CDaoRecordset* @this)
  {
    int num;
    if (bun(GetRecordsetPointer((NativeBlockG*)@this)) != 0)
    {
      num = 1;
    }
    else
    {
      num = 0;
    }

    return num != 0;
  }

  internal static unsafe int GetRecordsetAbsolutePosition(CDaoRecordset* @this)
  {
    return buh(GetRecordsetPointer((NativeBlockG*)@this));
  }

  internal static unsafe void SetRecordsetAbsolutePosition(CDaoRecordset* @this, int position)
  {
    bug(GetRecordsetPointer((NativeBlockG*)@this), position);
  }

  /// <summary>
  /// True only when bud returns exactly -1; any other nonzero value counts as false, unlike the
  /// other boolean getters here.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsRecordsetDeleted(CDaoRecordset* @this)
  {
    int num;
    if (bud(GetRecordsetPointer((NativeBlockG*)@this)) == -1)
    {
      num = 1;
    }
    else
    {
      num = 0;
    }

    return num != 0;
  }

  /// <summary>
  /// Maps true to -1 and false to 0 before calling buc, matching the -1 that IsRecordsetDeleted
  /// tests for.
  /// </summary>
  internal static unsafe void SetRecordsetDeleted(CDaoRecordset* @this, [MarshalAs(UnmanagedType.U1)] bool @value)
  {
    short num;
    if (value)
    {
      num = -1;
    }
    else
    {
      num = 0;
    }

    buc(GetRecordsetPointer((NativeBlockG*)@this), num);
  }

  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe NativeBlockF* CopyIndexHolder(NativeBlockF* e, NativeBlockF* cp)
  {
    *(long*)e = *(long*)cp;
    bif(e);
    return e;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsIndexHolderNotNull(NativeBlockF* @this, int @null)
  {
    int num;
    if (!IsIndexNull(@this, @null))
    {
      num = 1;
    }
    else
    {
      num = 0;
    }

    return num != 0;
  }

  internal static unsafe ci* InitFieldsNull(ci* e, int @null)
  {
    *(long*)e = 0L;
    if (@null != 0)
    {
      _com_issue_error(-2147467261);
    }

    return e;
  }

  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe ci* CopyFieldsRef(ci* e, ci* cp)
  {
    *(long*)e = *(long*)cp;
    bhi(e);
    return e;
  }

  internal static unsafe ci* AssignFieldsNull(ci* @this, int @null)
  {
    if (@null != 0)
    {
      _com_issue_error(-2147467261);
    }

    return bfs(@this, 0L);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsFieldsNull(ci* @this, int @null)
  {
    if (@null != 0)
    {
      _com_issue_error(-2147467261);
    }

    int num;
    if (*(long*)@this == 0)
    {
      num = 1;
    }
    else
    {
      num = 0;
    }

    return num != 0;
  }

  internal static unsafe NativeBlockG* InitRecordsetRef(NativeBlockG* @this)
  {
    *(long*)@this = 0L;
    return @this;
  }

  internal static unsafe NativeBlockG* AssignRecordsetRef(NativeBlockG* e, NativeBlockG* cp)
  {
    NativeBlockG* result = btw(e, *(long*)cp);
    return result;
  }

  internal static unsafe NativeBlockG* AssignRecordsetNull(NativeBlockG* @this, int @null)
  {
    if (@null != 0)
    {
      _com_issue_error(-2147467261);
    }

    return btw(@this, 0L);
  }

  internal static unsafe DAO.Recordset* GetRecordsetValue(NativeBlockG* @this)
  {
    return *(DAO.Recordset**)@this;
  }

  internal static unsafe DAO.Recordset* GetRecordsetPointer(NativeBlockG* @this)
  {
    if (*(long*)@this == 0)
    {
      _com_issue_error(-2147467261);
    }

    return *(DAO.Recordset**)@this;
  }

  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe cm* CopyIndexesRef(cm* @this, cm* cp)
  {
    *(long*)@this = *(long*)cp;
    bhg(@this);
    return @this;
  }

  internal static unsafe cm* AssignIndexesNull(cm* @this, int @null)
  {
    if (@null != 0)
    {
      _com_issue_error(-2147467261);
    }

    return bfv(@this, 0L);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsIndexesNull(cm* @this, int @null)
  {
    if (@null != 0)
    {
      _com_issue_error(-2147467261);
    }

    int num;
    if (*(long*)@this == 0)
    {
      num = 1;
    }
    else
    {
      num = 0;
    }

    return num != 0;
  }

  internal static unsafe ATL.au* InitSafeArrayRef(ATL.au* e)
  {
    *(long*)e = 0L;
    return e;
  }

  internal static unsafe void DestroySafeArrayRef(ATL.au* e)
  {
    // The HRESULT from DestroySafeArray is dropped; on failure the slot keeps its pointer.
    int hr = DestroySafeArray(e);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsIndexNull(NativeBlockF* @this, int @null)
  {
    if (@null != 0)
    {
      _com_issue_error(-2147467261);
    }

    int num;
    if (*(long*)@this == 0)
    {
      num = 1;
    }
    else
    {
      num = 0;
    }

    return num != 0;
  }

  internal static unsafe ushort GetSafeArrayVarType(ATL.au* @this)
  {
    // Returns the constant 12 without reading the array.
    ushort result = 12;
    return result;
  }

  /// <summary>
  /// An empty slot returns 0 with no calls. Otherwise the array is unlocked first, since
  /// SafeArrayDestroy fails on a locked array, then destroyed; the slot is zeroed only when both
  /// succeed, and the first failing HRESULT is returned. Example: a failing unlock returns its code
  /// and leaves array and slot as they were.
  /// </summary>
  internal static unsafe int DestroySafeArray(ATL.au* @this)
  {
    int result = 0;
    if (*(long*)@this != 0)
    {
      result = UnlockSafeArray(@this);
      if (result >= 0)
      {
        result = SafeArrayDestroy(*(tagSAFEARRAY**)@this);
        if (result >= 0)
        {
          *(long*)@this = 0L;
        }
      }
    }

    return result;
  }

  internal static unsafe int LockSafeArray(ATL.au* @this)
  {
    // Lock and unlock pass the stored array to oleaut32 and return the HRESULT without raising.
    int num = SafeArrayLock(*(tagSAFEARRAY**)@this);
    return num;
  }

  internal static unsafe int UnlockSafeArray(ATL.au* @this)
  {
    int num = SafeArrayUnlock(*(tagSAFEARRAY**)@this);
    return num;
  }

  internal static unsafe void ReleaseDaoRelationRef(CDaoRelation* @this)
  {
    ReleaseRelationRef((NativeBlockC*)@this);
  }

  internal static unsafe int GetDaoRelationAttributes(CDaoRelation* @this)
  {
    // GetRelationPointer raises on an empty holder before bvr or bms is called.
    return bvr(GetRelationPointer((NativeBlockC*)@this));
  }

  internal static unsafe void SetDaoRelationAttributes(CDaoRelation* @this, int @value)
  {
    bms(GetRelationPointer((NativeBlockC*)@this), @value);
  }

  internal static unsafe NativeBlockC* InitRelationRef(NativeBlockC* @this)
  {
    *(long*)@this = 0L;
    return @this;
  }

  internal static unsafe NativeBlockC* AssignRelationRef(NativeBlockC* e, NativeBlockC* cp)
  {
    NativeBlockC* result = bvq(e, *(long*)cp);
    return result;
  }

  internal static unsafe int DeleteComCriticalSection(ATL.CComCriticalSection* @this)
  {
    // Deletes the critical section at the start of the object; the result is always 0.
    DeleteCriticalSection((_RTL_CRITICAL_SECTION*)@this);
    return 0;
  }

  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe AtlValueBlock* CopyAtlDc(AtlValueBlock* e, AtlValueBlock* lp)
  {
    // lp's raw stored value is passed to bye, with e reinterpreted as the target holder.
    bye((ATL.du*)e, *(long*)lp);
    return e;
  }

  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe ATL.dd* CopyAtlDd(ATL.dd* e, ATL.dd* lp)
  {
    // lp's stored interface pointer goes through AttachAtlDeUnknown, which forwards to byk.
    AttachAtlDeUnknown((ATL.de*)e, *(IUnknown**)lp);
    return e;
  }

  internal static unsafe void ReleaseAtlDe(ATL.de* @this)
  {
    byh((ATL.dw*)@this);
  }

  /// <summary>
  /// Fills e with an independent copy of src made by DetachComBstr; src keeps its own string. If
  /// src held a string but the copy came back null, SysAllocStringByteLen could not allocate, and
  /// beh is called with a fixed error code.
  /// </summary>
  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe ATL.CComBSTR* CopyComBstr(ATL.CComBSTR* e, ATL.CComBSTR* src)
  {
    *(char**)e = DetachComBstr(src);
    if (!IsComBstrNull(src) && IsComBstrNull(e))
    {
      beh(-2147024882);
    }

    return e;
  }

  /// <summary>
  /// A null src returns null; otherwise SysAllocStringByteLen makes a new string of the same byte
  /// length and copies the bytes, leaving the source untouched.
  /// </summary>
  internal static unsafe char* DetachComBstr(ATL.CComBSTR* @this)
  {
    char* result;
    if (IsComBstrNull(@this))
    {
      result = null;
    }
    else if (*(long*)@this != 0)
    {
      result = SysAllocStringByteLen((sbyte*)*(char**)@this, SysStringByteLen(*(char**)@this));
    }
    else
    {
      result = SysAllocStringByteLen(null, 0u);
    }

    return result;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool IsComBstrNull(ATL.CComBSTR* @this)
  {
    int num;
    // True when the first slot is zero.
    if (*(long*)@this == 0)
    {
      num = 1;
    }
    else
    {
      num = 0;
    }

    return num != 0;
  }

  internal static unsafe void FreeComBstr(ATL.CComBSTR* @this)
  {
    // Frees the string in the first slot; the slot is not zeroed afterwards.
    SysFreeString(*(char**)@this);
  }

  /// <summary>
  /// The destination's type tag is set to 0 first, so bxq sees an empty variant rather than
  /// leftover bytes.
  /// </summary>
  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe ATL.CComVariant* CopyComVariant(ATL.CComVariant* e, ATL.CComVariant* varSrc)
  {
    *(short*)e = 0;
    bxq(e, (tagVARIANT*)varSrc);
    return e;
  }

  internal static unsafe int CopyComVariantRaw(ATL.CComVariant* e, tagVARIANT* pSrc)
  {
    // Returns the VariantCopy HRESULT to the caller instead of raising.
    int num = VariantCopy((tagVARIANT*)e, pSrc);
    return num;
  }

  /// <summary>
  /// Moves ownership: e is zeroed, then h's value is taken and h's slot zeroed by DetachHandle.
  /// Example: h holding a handle ends with e holding it and h holding 0.
  /// </summary>
  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe ATL.CHandle* CopyHandle(ATL.CHandle* e, ATL.CHandle* h)
  {
    *(long*)e = 0L;
    SetHandleRaw(e, DetachHandle(h));
    return e;
  }

  internal static unsafe void SetHandleRaw(ATL.CHandle* @this, void* h)
  {
    *(void**)@this = h;
  }

  internal static unsafe void* DetachHandle(ATL.CHandle* @this)
  {
    void* result;
    // The old value is read before the slot is zeroed, so the caller receives the only remaining
    // copy.
    void* ptr = *(void**)@this;
    *(long*)@this = 0L;
    result = ptr;
    return result;
  }

  internal static unsafe ATL.CAtlReleaseManagedClassFactories* GetReleaseFactoriesRef(ATL.CAtlReleaseManagedClassFactories* @this)
  {
    return @this;
  }

  internal static unsafe void ReleaseDispIdString(ATL.CComTypeInfoHolder.stringdispid* @this)
  {
    // The string sits at the start of the structure, so it is freed as a CComBSTR.
    FreeComBstr((ATL.CComBSTR*)@this);
  }

  internal static unsafe ATL.de* AttachAtlDeUnknown(ATL.de* e, IUnknown* lp)
  {
    byk((ATL.dw*)e, lp);
    return e;
  }

  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe ATL.dl* CopyAtlDl(ATL.dl* e, ATL.dl* lp)
  {
    // lp's raw stored value is passed to byl, with e reinterpreted as the target holder.
    byl((ATL.er*)e, *(long*)lp);
    return e;
  }
}

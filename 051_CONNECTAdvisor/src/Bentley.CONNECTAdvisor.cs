/*
 * Declares, in one internal class, the static state and the native entry points that the advisor's
 * managed code calls into. These cover C runtime startup and exit helpers, C++ exception and
 * std::string and std::exception support, narrow and wide string routines, COM BSTR and VARIANT
 * helpers, Win32 calls, mdl-prefixed host functions for output, configuration variables, resources
 * and XML DOM access, and the CAApi advisor functions. No method has a managed body: each one is
 * extern, so every call leaves managed code. The fields are pinned so that native code can keep
 * their addresses. The only declared source of a CAApi pointer is the out parameter of
 * CAApiFactory_CreateApi, and every CAApi_* function takes such a pointer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using ATL;
using b;
using Bentley;
using Bentley.CONNECTAdvisor;
using std;

/// <summary>
/// The class holds no instance state, because every field and method is static. Its fields
/// therefore act as globals shared by all code in the same application domain. Each field starts at
/// its default value (zero, false or null) until some code assigns it.
/// </summary>
internal class Module1
{
	/// <summary>
	/// FixedAddressValueType keeps this static at one address for its whole lifetime, so a pointer
	/// that native code takes to it stays valid. Without the attribute that pointer could go stale.
	/// The same attribute, and the same reason, apply to every field below.
	/// </summary>
	[FixedAddressValueType]
	internal static int _unknownCounterA;

	/// <summary>
	/// This is one of four Progress.State statics (A to D). They share a type but are separate
	/// storage, so writing one never changes another.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State _progressStateA;

	/// <summary>
	/// A bool has only two states, so its default false cannot be told apart from a false that was
	/// stored on purpose.
	/// </summary>
	[FixedAddressValueType]
	internal static bool _unknownFlagA;

	[FixedAddressValueType]
	internal static Progress.State _progressStateB;

	/// <summary>
	/// As an Int32, this counter wraps from int.MaxValue to int.MinValue when incremented in
	/// unchecked code.
	/// </summary>
	[FixedAddressValueType]
	internal static int _unknownCounterB;

	[FixedAddressValueType]
	internal static Progress.State _progressStateC;

	[FixedAddressValueType]
	internal static Progress.State _progressStateD;

	/// <summary>
	/// Because the type is uint, a decrement from 0 in unchecked code wraps to uint.MaxValue
	/// (4294967295) instead of going negative.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	/// <summary>
	/// This field and the next are pointers into a table of parameterless void function pointers.
	/// They form a begin/end pair that brackets a range of entries. Both start as null until
	/// assigned.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// This is the end half of the pair begun by __onexitbegin_app_domain. The range it closes only
	/// makes sense when both pointers point into the same table.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// The pointer is untyped, so any code that reads through it must know the pointee type from
	/// context. It starts as null.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void* _unknownPointerA;

	[FixedAddressValueType]
	internal static int _unknownCounterC;

	/// <summary>
	/// This method and the others that carry only MethodImplOptions.Unmanaged and PreserveSig have
	/// no DllImport. Nothing here states a library, entry point or calling convention for them.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _getFiberPtrId();

	/// <summary>
	/// Most declarations below repeat this attribute set. SetLastError makes the runtime capture
	/// the Win32 last-error value after the call, so Marshal.GetLastWin32Error can read it. Cdecl
	/// means the caller pops the arguments. SuppressUnmanagedCodeSecurity skips the runtime's
	/// permission stack walk on each call.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void _amsg_exit(int p0);

	/// <summary>
	/// In the MSVC runtime this seeds the stack-protection cookie. It takes nothing and returns
	/// nothing, so this call cannot report any failure back.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void __security_init_cookie();

	/// <summary>
	/// This is the Win32 Sleep, hence StdCall. p0 is in milliseconds. A value of 0 gives up the
	/// rest of the time slice, and 0xFFFFFFFF (INFINITE) never returns.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void Sleep(uint p0);

	/// <summary>
	/// Two ReportError overloads exist. The compiler picks between them by argument count, and the
	/// string argument is marshaled to a native character string for the call.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ReportError(string p0, Exception p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ReportError(string p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void NativeCleanup();

	/// <summary>
	/// Both parameters are Exception. Swapping the arguments at a call site still compiles, so only
	/// the position tells the native side which exception is which.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void HandleNestedException(Exception p0, Exception p1);

	/// <summary>
	/// The EventHandler is marshaled to a native function pointer. The caller must keep the
	/// delegate reachable for as long as native code may call it; otherwise the garbage collector
	/// can reclaim it and the stored pointer becomes invalid.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void RegisterExitHandler(EventHandler p0);

	/// <summary>
	/// In the C runtime, _cexit runs the registered exit handlers and flushes streams without
	/// ending the process, so execution continues after it returns.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void _cexit();

	/// <summary>
	/// _encode_pointer and _decode_pointer are inverses: decoding an encoded pointer gives back the
	/// original value.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _encode_pointer(void* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _decode_pointer(void* p0);

	/// <summary>
	/// In the C runtime, encoding null does not give null. To test an encoded slot for "empty",
	/// compare it with _encoded_null(), not with a plain null pointer.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _encoded_null();

	/// <summary>
	/// With ThisCall, the first argument is the object's this pointer (held in ECX on x86). p0 must
	/// therefore be the facet the call acts on, not an ordinary argument.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe locale.facet* FacetRelease(locale.facet* p0);

	/// <summary>
	/// This is a ThisCall with p0 as the target storage and p1 as the source. A second overload of
	/// the same name, further down, takes an sbyte* C string instead of another storage.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe StdStringStorage* StdStringAssign(StdStringStorage* p0, StdStringStorage* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void StdStringDestroy(StdStringStorage* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte* StdStringCStr(StdStringStorage* p0);

	/// <summary>
	/// The @ prefix lets the C# keyword new serve as a method name. The size is a uint, so a
	/// request above 4294967295 bytes cannot be expressed here.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* @new(uint p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void delete(void* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void DeleteArray(void* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void NativeIntCallA(int p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void NativeIntCallB(int p0);

	/// <summary>
	/// ExceptionConstruct has three overloads: this one copies from another exception, a later one
	/// takes an sbyte** message, and the last takes only the target. Overload resolution picks
	/// among them by parameter types.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe exception* ExceptionConstruct(exception* p0, exception* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void ExceptionDestroy(exception* p0);

	/// <summary>
	/// In standard C, abort does not return. Code placed after a call to it is not reached.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void abort();

	/// <summary>
	/// In standard C++, terminate calls the installed terminate handler, which by default calls
	/// abort, so control does not come back here.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void terminate();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe CAtlReleaseManagedClassFactories* ClassFactoriesConstruct(
		CAtlReleaseManagedClassFactories* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void ClassFactoriesDestroy(CAtlReleaseManagedClassFactories* p0);

	/// <summary>
	/// These pointer parameters are passed through unchanged, with no marshaling. Managed buffers
	/// must stay pinned (for example with fixed) for the whole call. The A and B variants take
	/// explicit uint sizes after each buffer; this variant takes none.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void WideStringCopy(char* p0, char* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe char* WideStringCopyA(char* p0, uint p1, char* p2, uint p3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe char* WideStringCopyB(char* p0, uint p1, char* p2, uint p3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe ii* CopyItem(ii* p0, ii* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* memutil_malloc(uint p0, int p1);

	/// <summary>
	/// This begins the C++ exception helpers used by native catch handling.
	/// __CxxRegisterExceptionObject and __CxxUnregisterExceptionObject, declared below, both take
	/// the same kind of void* object pointer.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int __CxxQueryExceptionSize();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxDetectRethrow(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void memutil_free(void* p0);

	/// <summary>
	/// This is the Win32 call. It frees the resources of a critical section that no thread owns.
	/// The section must not be entered again unless it is first reinitialized.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

	/// <summary>
	/// In the C runtime, getenv returns a pointer to the variable's value, or null when the
	/// variable is not set. The string belongs to the runtime and is not freed by the caller.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte* getenv(sbyte* p0);

	/// <summary>
	/// p1 is the full destination size including the terminator. For example, an 8-byte buffer
	/// holding "abc" (3 chars) can take at most 4 more chars, since 3 + 4 + 1 = 8. The return value
	/// is 0 on success and a nonzero errno otherwise.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int strcat_s(sbyte* p0, uint p1, sbyte* p2);

	/// <summary>
	/// This returns a BSTR's length in bytes, not counting the terminator. A 5-character BSTR gives
	/// 10, and a null BSTR gives 0.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint SysStringByteLen(char* p0);

	/// <summary>
	/// The result is an int, not a bool, so callers test it against zero rather than against 1.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int mdlSystem_isGraphicsInitialized();

	/// <summary>
	/// This raises a native C++ exception from the object p0, described by the throw information
	/// p1. It does not return normally.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* mdlInput_setMonitorFunction(int p0, void* p1);

	/// <summary>
	/// The mdlDesc* this returns is the same type that mdlSystem_isStub takes. A lookup result can
	/// therefore be passed straight to that check, and its result should be tested for null first.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe mdlDesc* mdlSystem_findMdlOrStubDesc(sbyte* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* mdlSystem_setFunction(int p0, void* p1);

	/// <summary>
	/// The result is negative, zero or positive. Only 0 means the strings are equal, so the result
	/// must not be read as a bool.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int strcmp(sbyte* p0, sbyte* p1);

	/// <summary>
	/// p1 is the destination size including the terminator, so copying "hello" needs at least 6.
	/// The call returns 0 on success and a nonzero errno when the copy would not fit.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int strcpy_s(sbyte* p0, uint p1, sbyte* p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	/// <summary>
	/// This output call, like mdlOutput_error, takes a narrow sbyte* string. Wide text must first
	/// be converted, for example with WideCharToMultiByte or MSWCharToChar.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void mdlOutput_message(sbyte* p0);

	/// <summary>
	/// This copies at most p2 bytes and adds no terminator when the source is p2 bytes or longer.
	/// With p2 = 4 and the source "abcdef", the destination receives abcd with no terminator.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte* strncpy(sbyte* p0, sbyte* p1, uint p2);

	/// <summary>
	/// The result counts UTF-16 code units before the terminator, so a surrogate pair counts as 2.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint wcslen(char* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void mdlParse_reconstructFullKeyin(sbyte* p0, sbyte* p1, uint p2, sbyte* p3);

	/// <summary>
	/// This returns a module handle, or null on failure. Because SetLastError is true,
	/// Marshal.GetLastWin32Error gives the reason right after a null result.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe HINSTANCE__* LoadLibraryW(char* p0);

	/// <summary>
	/// p0 is the code page, p2 and p3 are the wide input and its length, and p4 and p5 are the
	/// output buffer and its size. With p5 = 0 the call only returns the needed byte count. With p3
	/// = -1 the input is read up to its terminator and the count includes it, so "abc" yields 4. A
	/// return of 0 means failure.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int WideCharToMultiByte(
		uint p0, 
		uint p1, 
		char* p2, 
		int p3, 
		sbyte* p4, 
		int p5, 
		sbyte* p6, 
		int* p7);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int mdlHelp_getTopicForCommandNumber(sbyte* p0, uint p1, sbyte* p2, sbyte* p3);

	/// <summary>
	/// This allocates a BSTR and copies p1 bytes from p0 into it, adding a terminator. It returns
	/// null when the allocation fails.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe char* SysAllocStringByteLen(sbyte* p0, uint p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void mdlOutput_error(sbyte* p0);

	/// <summary>
	/// p0 is the destination and p1 the source. The destination is cleared before the copy. The
	/// result is an HRESULT, where 0 (S_OK) means success.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int VariantCopy(tagVARIANT* p0, tagVARIANT* p1);

	/// <summary>
	/// This writes a freshly allocated copy of the variable named by p2 through p0, and writes its
	/// size through p1. That buffer is released with free, which is declared below, and the return
	/// value is 0 on success.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int _dupenv_s(sbyte** p0, uint* p1, sbyte* p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint strlen(sbyte* p0);

	/// <summary>
	/// Both GUID-list calls return void. Their output goes only into the caller's char* buffer p1,
	/// whose capacity is given as the uint p2.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void CAApi_GetInvalidGuidsList(CAApi* p0, char* p1, uint p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void CAApi_GetValidGuidsList(CAApi* p0, char* p1, uint p2);

	/// <summary>
	/// The CAApiFactory_* setters take no CAApi pointer. They act on factory-level state rather
	/// than on one API instance.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void CAApiFactory_SetProductId(int p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int CAApi_BeginInitialize(CAApi* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int CAApi_ShowIfNeeded(CAApi* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void CAApiFactory_SetConnectedProjectGuid(char* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void CAApiFactory_SetProductVersion(char* p0);

	/// <summary>
	/// p0 is a CAApi** through which the callee can store an instance pointer in caller memory. The
	/// int result is the only status reported.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int CAApiFactory_CreateApi(CAApi** p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void CAApiFactory_SetProductName(char* p0);

	/// <summary>
	/// MarshalAs U1 reads the native return as a single byte, where 0 is false and anything else is
	/// true. Default bool marshaling would read a 4-byte BOOL instead.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool CAApi_IsAdvisorDialogOpen(CAApi* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void CAApiFactory_SetApiSettingValue(char* p0, char* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int CAApi_SaveUserSettings(CAApi* p0);

	/// <summary>
	/// This takes the instance plus two wide strings. Like the other CAApi_* calls, it reports
	/// through an int result rather than by throwing.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int CAApi_DisplayLiveRecommendations(CAApi* p0, char* p1, char* p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void CAApiFactory_SetProductDocumentationDirectory(char* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void CAApiFactory_SetProductGenerationName(char* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void free(void* p0);

	/// <summary>
	/// This compares exactly p2 bytes and returns 0 only when all of them match. Bytes after a
	/// terminator are still compared.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int memcmp(void* p0, void* p1, uint p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* AllocateArray(uint p0);

	/// <summary>
	/// CharToMSWChar and MSWCharToChar mirror each other: the first writes wide chars from narrow
	/// input, and the second writes narrow chars from wide input. Each takes the destination first,
	/// then the source, then a uint count.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe char* CharToMSWChar(char* p0, sbyte* p1, uint p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int mdlSystem_isStub(mdlDesc* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void NativeVoidCallA();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void NativeVoidCallB();

	/// <summary>
	/// This is a ThisCall on the exception p0. The message pointer it returns points into native
	/// memory, not into a managed string.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte* ExceptionWhat(exception* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int WideStringCompareN(char* p0, char* p1, uint p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint WideStringLength(char* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe char* WideStringCopySafe(char* p0, uint p1, char* p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void StringCopy(sbyte* p0, sbyte* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe uint StringLength(sbyte* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte* StringCopyA(sbyte* p0, uint p1, sbyte* p2, uint p3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte* StringCopyB(sbyte* p0, uint p1, sbyte* p2, uint p3);

	/// <summary>
	/// This overload assigns from a narrow C string rather than from another StdStringStorage.
	/// Passing a pointer of the other type selects the overload at compile time.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe StdStringStorage* StdStringAssign(StdStringStorage* p0, sbyte* p1);

	/// <summary>
	/// The sbyte* parameter has the same type that mdlSystem_extExpandCfgVar returns.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void mdlSystem_freeCfgVarBuffer(sbyte* p0);

	/// <summary>
	/// This is the extended form of mdlXMLDomElement_getAttribute, taking one more int argument at
	/// the end. Both take a void* output buffer, an int* size and the element node.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int mdlXMLDomElement_getAttributeExt(void* p0, int* p1, CXmlNode* p2, char* p3, int p4, int p5);

	/// <summary>
	/// p1 is the destination size and p3 the maximum number of chars to copy. The return value is 0
	/// on success and a nonzero errno otherwise.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int strncpy_s(sbyte* p0, uint p1, sbyte* p2, uint p3);

	/// <summary>
	/// The XML calls form a chain by their types. mdlXMLDom_createFromText produces a CXmlDom;
	/// getRootElement turns it into a CXmlNode; getChildNodes gives a CXmlNodeList; and
	/// getNextChild yields the next CXmlNode from that list. Each of these three types has its own
	/// _free declaration.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int mdlXMLDom_getRootElement(CXmlNode** p0, CXmlDom* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int mdlStringWide_matchRE(char* p0, char* p1, char** p2, char** p3);

	/// <summary>
	/// This is declared on ushort, not char, so a C# char must be cast both ways. Characters with
	/// no uppercase mapping come back unchanged.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ushort towupper(ushort p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int wcscmp(char* p0, char* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int wcsncmp(char* p0, char* p1, uint p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte* mdlSystem_extExpandCfgVar(sbyte* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte* MSWCharToChar(sbyte* p0, char* p1, uint p2);

	/// <summary>
	/// The uint handle taken here is the same type that mdlResource_openFile writes through its
	/// uint* first parameter.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void mdlResource_closeFile(uint p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int mdlXMLDomNodeList_getNextChild(CXmlNode** p0, CXmlNodeList* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* mdlResource_load(uint p0, uint p1, uint p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int mdlXMLDom_createFromText(CXmlDom** p0, int p1, char* p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int mdlXMLDomNode_getName(char* p0, int* p1, CXmlNode* p2);

	/// <summary>
	/// In the C runtime, this invokes the invalid-parameter handler without any details about the
	/// call site.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void _invalid_parameter_noinfo();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int mdlXMLDomElement_getAttribute(void* p0, int* p1, CXmlNode* p2, char* p3, int p4);

	/// <summary>
	/// The opened handle comes back through p0, and the int result is the status. The handle is
	/// valid for use only when that status reports success.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int mdlResource_openFile(uint* p0, sbyte* p1, uint p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int mdlXMLDom_free(CXmlDom* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int mdlXMLDomNode_getChildNodes(CXmlNodeList** p0, CXmlNode* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int mdlXMLDomNodeList_free(CXmlNodeList* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void _mstnAssert(char* p0, char* p1, uint p2);

	/// <summary>
	/// Md5Compute takes an MD5* as its first argument, which is the same type this call receives
	/// and returns.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe MD5* Md5Construct(MD5* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe oe* Md5Compute(MD5* p0, oe* p1, oe* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe WString* WStringCopy(WString* p0, WString* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int mdlXMLDomNode_free(CXmlNode* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe exception* ExceptionConstruct(exception* p0, sbyte** p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe exception* ExceptionConstruct(exception* p0);

	/// <summary>
	/// This works like wcscmp but ignores case, so "ABC" and "abc" compare as 0.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int _wcsicmp(char* p0, char* p1);

	/// <summary>
	/// The source and destination may overlap. p1 is the destination size and p3 the byte count.
	/// The call fails, with a nonzero return, when p3 is greater than p1.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int memmove_s(void* p0, uint p1, void* p2, uint p3);

	/// <summary>
	/// This takes the instance and one wide string. CAApi_ShowIfNeeded, declared above, takes the
	/// instance alone.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int CAApi_Show(CAApi* p0, char* p1);
}

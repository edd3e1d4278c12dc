/*
 * Gathers the native entry points the publisher core calls, plus the small managed bodies that run
 * beside them: host admin factories and teardowns, progress meter counters, importer overrides,
 * string and handle helpers, XML loading, and the module's load, unload and exit-list plumbing.
 * Native objects are reached as raw pointers and read through 4-byte slots at fixed offsets, so
 * every stored pointer is handled as a 32-bit value. Managed objects such as a ProgressReporter or
 * a load error message are tied to native memory by a GCHandle kept in the first word. That handle
 * is created with a null target, given a target later and freed last. The load path in aai raises
 * a reference count that aae and aaf lower, and aad runs only when that count reaches zero. Exit
 * functions live in an encoded, growable array that _initatexit_app_domain must create before
 * _atexit_helper appends to it under the lock that aay and aaz take and release.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using b;
using Bentley;
using Bentley.Bstdcxx;
using Bentley.Connect.Wrapper.Native;
using Bentley.Map.Mobile.DgnDbPublisher.Core;
using BentleyG0505;
using BentleyG0505.BeSQLite;
using BentleyG0505.DgnPlatform;
using BentleyG0505.DgnPlatform.ForeignFormat;
using BentleyG0505.DgnPlatform.ForeignFormat.DgnV8;
using std;

[assembly: AssemblyTitle("Bentley.Map.Mobile.DgnDbPublisher.Core")]
[assembly: AssemblyProduct("Bentley.Map.Mobile.DgnDbPublisher.Core")]
[assembly: AssemblyVersion("5.5.2.1")]
internal partial class Module1
{
	/// <summary>
	/// Start of the app-domain exit function array, held only in encoded form:
	/// _initatexit_app_domain and _atexit_helper write it through EncodePointer, and _atexit_helper
	/// reads it back through DecodePointer before use.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// Encoded pointer one slot past the last registered exit function; when it equals the begin
	/// pointer the list is empty, which is how _initatexit_app_domain leaves it.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Capacity of the exit array counted in 4-byte entries, not bytes; it starts at 32 for the
	/// 128-byte block and is raised by _atexit_helper whenever that function enlarges the block.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	/// <summary>
	/// Once-only latch for aae: the first call that swaps it from 0 to 1 runs the unload work, and
	/// later calls see 1 and return; zo puts it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int qy;

	/// <summary>
	/// Progress state that zt resets to Progress.State.None.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State rb;

	/// <summary>
	/// Flag that zp resets to false.
	/// </summary>
	[FixedAddressValueType]
	internal static bool rd;

	/// <summary>
	/// Progress state that zr resets to Progress.State.None.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State rg;

	/// <summary>
	/// Gate for aae: while it is 0 the unload handler returns at once without touching the
	/// reference count; zn sets it to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int ri;

	/// <summary>
	/// Progress state that zq resets to Progress.State.None.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State rl;

	/// <summary>
	/// Progress state that zs resets to Progress.State.None.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State ro;

	/// <summary>
	/// Raw GCHandle value for the lock object; aao turns it back into a handle only when it is
	/// non-null, and aap clears it before passing a new value on to aaq.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void* sd;

	/// <summary>
	/// Nesting count for the exit-list lock: aau sets it to 0 when no lock object exists yet and
	/// then adds one, and aav removes one and calls aas when it drops to zero.
	/// </summary>
	[FixedAddressValueType]
	internal static int se;

	/// <summary>
	/// Win32 call that reverses EncodePointer; _atexit_helper needs it to get usable begin and end
	/// pointers of the exit array.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* DecodePointer(void* Ptr);

	/// <summary>
	/// Win32 call that scrambles a pointer so it can be stored; every write of the exit list
	/// pointers goes through it, and reads must be paired with DecodePointer.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	public unsafe static extern void* EncodePointer(void* Ptr);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern locale.id* abe(locale.id* p0, uint p1);

	/// <summary>
	/// Teardown entry that each host admin helper (ss, sw, sx, sz, te) calls with its own object
	/// viewed as a host object.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void abf(BentleyG0505.DgnPlatform.DgnHost.IHostObject* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern BentleyG0505.DgnPlatform.DgnHost.IHostObject* abg(BentleyG0505.DgnPlatform.DgnHost.IHostObject* p0);

	/// <summary>
	/// Paired with abi: sm takes its 12-byte block from here and hands the same pointer and size to
	/// abi if construction throws.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* abh(uint p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void abi(void* p0, uint p1);

	/// <summary>
	/// Paired with abk: so takes its 8-byte block from here and returns it to abk with size 8 if
	/// construction throws.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* abj(uint p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void abk(void* p0, uint p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* abl(uint p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void abm(void* p0, uint p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* abn(uint p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void abo(void* p0, uint p1);

	/// <summary>
	/// Called by sm only when the block from abh is non-null; its return value becomes the
	/// known-locations admin handed back.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern WindowsKnownLocationsAdmin* abp(WindowsKnownLocationsAdmin* p0);

	/// <summary>
	/// Called by so with the new block and with the string stored 116 bytes into the PublisherHost.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern PublisherFontAdmin* abq(PublisherFontAdmin* p0, WString* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void abr(au* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void abs(av* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void abt(aw* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void abu(ax* p0);

	/// <summary>
	/// Operator new counterpart of the delete entry below; yn, ys and yt release node memory
	/// through delete.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void* @new(uint p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern IViewManager* abv(IViewManager* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void delete(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void abw(void* p0);

	/// <summary>
	/// C++ runtime exception support entry points, used together with __CxxRegisterExceptionObject,
	/// __CxxUnregisterExceptionObject, __CxxExceptionFilter and _CxxThrowException.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxQueryExceptionSize();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __CxxDetectRethrow(void* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern BentleyStatus abx(BentleyG0505.BeSQLite.L10N.SqlangFiles* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern Utf8String* aby(Utf8String* p0, sbyte* p1, int p2, bool* p3);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	internal unsafe static extern uint abz(ElementRef* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern uint aca(ElementRef* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void acb(BentleyG0505.DgnPlatform.DgnViewLib.Host* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void acc(DgnPlatformLib.Host* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DgnPlatformLib.Host* acd();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void __CxxUnregisterExceptionObject(void* p0, int p1);

	/// <summary>
	/// Allocator pair that takes and releases a block together with its byte size; the size given
	/// to free must match the size used to obtain it.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void bentleyAllocator_free(void* p0, uint p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* bentleyAllocator_malloc(uint p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	/// <summary>
	/// Win32 call that writes a module's full path into the buffer and returns the count of
	/// characters written, capped by the buffer length given as the third argument.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	internal unsafe static extern uint GetModuleFileNameW(HINSTANCE__* p0, char* p1, uint p2);

	/// <summary>
	/// Shared buffer behind every empty string made by ty, ut and vd; those helpers store the
	/// address 12 bytes into it as the string's data word.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* bentleyAllocator_getNullRefBuffer();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void* bentleyAllocator_new(uint p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern int __CxxRegisterExceptionObject(void* p0, void* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern PublisherHost* ace(PublisherHost* p0, WString* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void acf(BeFileName* p0, char* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	internal unsafe static extern BeFileName* acg(BeFileName* p0, char* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ud(BeFileName* p0, sbyte* p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern WString* ach(WString* p0, char* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool aci(char* p0);

	/// <summary>
	/// Standard overlapping-safe copy of p2 bytes from p1 to p0, returning p0.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void* memmove(void* p0, void* p1, uint p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void acj(sbyte* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void ack(sbyte* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern exception* acl(exception* p0, exception* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern exception* acl(exception* p0, sbyte** p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void acm(exception* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void acn();

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern sbyte* aco(int p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern sbyte* acp(int p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void bentleyAllocator_delete(void* p0, uint p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	internal unsafe static extern void acq(DgnProgressMeter* p0, sbyte* p1);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern BentleyStatus acr(Utf8String* p0, char* p1, uint p2);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	internal unsafe static extern WString* ty(WString* p0, sbyte* p1, BentleyCharEncoding p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern sbyte* acs(Utf8PrintfString* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void act(Utf8PrintfString* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern BeLuid* acu(BeLuid* p0, ulong p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern Statement* acv(Statement* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void acw(Statement* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ElementId* acx(ElementId* p0, long p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void acy(DgnModels.Row* p0, DgnModelType p1);

	/// <summary>
	/// Read by wo to learn a model row's type before deciding whether to change it with acy.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DgnModelType acz(DgnModels.Row* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern DgnSearchableText.Record* ada(DgnSearchableText.Record* p0, Utf8String* p1, BeLuid p2, Utf8String* p3);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void adb(DgnSearchableText.Record* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void adc(DgnFile* p0, long p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ElementHandle* ade(ElementHandle* p0, ElementId p1, DgnFile* p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern MSElement* adf(ElementHandle* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool adg(ElementHandle* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern int adh(ElementHandle* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ChildEditElemIter* adi(ChildEditElemIter* p0, ChildEditElemIter* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern uint adj(ai* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern long adk(aq* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void adl(de* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void adm(cz* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal unsafe static extern void adn(df* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ado(cx* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern TextBlock* adp(cx* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool adq(cx* p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern DbResult adr(Statement* p0, Db* p1, sbyte* p2);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DbResult ads(Statement* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	internal unsafe static extern long adt(Statement* p0, int p1);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern DbResult adu(DgnSearchableText* p0, DgnSearchableText.Record* p1);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern ChildEditElemIter* adv(ChildEditElemIter* p0, EditElementHandle* p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void adw(ChildEditElemIter* p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern ChildEditElemIter* adx(ChildEditElemIter* p0, ChildEditElemIter* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	internal unsafe static extern TransformInfo* ady(TransformInfo* p0, Transform* p1);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern Handler* adz(ElementHandle* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ITextQuery* aea(ElementHandle* p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern ElementId* aeb(ElementHandle* p0, ElementId* p1);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[return: MarshalAs(UnmanagedType.U1)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern bool aec(ICellQuery* p0, ElementHandle* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int aed(Handler* p0, EditElementHandle* p1, TransformInfo* p2);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aee(Handler* p0, EditElementHandle* p1, double p2);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool aef(ITextQuery* p0, ElementHandle* p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern WString* aeg(TextBlock* p0, WString* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern DgnModel* aeh(DgnModels* p0, DgnModelId p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern cx* aei(cx* p0, ElementHandle* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[return: MarshalAs(UnmanagedType.U1)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern bool aej(DgnModel* p0);

	/// <summary>
	/// Called by wn on the importer's progress meter after aet; wn discards the returned abort
	/// value.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DgnProgressMeter.Abort aek(DgnProgressMeter* p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern DgnFile* ael(DgnProject* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DgnModels* aem(DgnProject* p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern DgnSearchableText* aen(DgnProject* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern BentleyStatus aeo(EditElementHandle* p0);

	/// <summary>
	/// Base behaviour that wm forwards to unchanged, passing both flags through.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern ForeignFile* aep(DgnProjectImporter* p0, char* p1, [MarshalAs(UnmanagedType.U1)] bool p2, [MarshalAs(UnmanagedType.U1)] bool p3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void aeq(DgnProjectImporter* p0, IssueReportSeverity p1, IssueReportCategory.Number p2, char* p3, sbyte* p4);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void aer(DgnProjectImporter* p0);

	/// <summary>
	/// Base element import step that wp always runs, after the optional wt call.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	internal unsafe static extern void aes(DgnV8ProjectImporter* p0, EditElementHandle* p1, ForeignModel* p2);

	/// <summary>
	/// Base finishing step that wn runs before it touches the progress meter.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void aet(DgnV8ProjectImporter* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	internal unsafe static extern DgnV8ProjectImporter* aeu(DgnV8ProjectImporter* p0, DgnProject* p1, DgnImportParams* p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern void* __RTDynamicCast(void* p0, int p1, void* p2, void* p3, int p4);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal static extern Transform aew(double p0, double p1, double p2);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern Db* aex(Db* p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void aey(Db* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	internal unsafe static extern DbResult aez(Db* p0, sbyte* p1, Db.OpenParams* p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool afa(Db* p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void afb(Db* p0);

	/// <summary>
	/// First of three calls yd makes on the project database, ahead of afo and afb.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	internal unsafe static extern void afd(Db* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DbResult afe(Db* p0, Bentley.DateTime* p1);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern DbResult aff(Db* p0, Bentley.DateTime* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern Db.OpenParams* yb(Db.OpenParams* p0, Db.OpenMode p1, StartDefaultTransaction p2, BusyRetry* p3);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	internal unsafe static extern DbResult afg(DbFile* p0, PropertySpec* p1, sbyte* p2, void* p3, uint p4, ulong p5, ulong p6);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	internal unsafe static extern void afh(BeGuid* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void afi(ElementHandle* p0, ElementRef* p1, DgnModel* p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal unsafe static extern DgnFileStatus afj(BeFileName* p0, BeFileName* p1, CreatePackageParams* p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern DgnPlatformLib.Host* afk();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void afl(DgnProgressMeter* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	internal unsafe static extern void afm(DgnProgressMeter* p0, uint p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern cy* afn(cy* p0, DgnFileStatus* p1, BeFileName* p2, CreateProjectParams* p3);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DgnFileStatus afo(DgnFile* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void afp(MSElementDescr* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern void afq(DgnProjectImporter* p0, char* p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	internal unsafe static extern DgnProgressMeter.Abort afr(DgnProjectImporter* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern Bentley.DateTime* aft(Bentley.DateTime* p0, Bentley.DateTime.Kind p1, short p2, byte p3, byte p4, byte p5, byte p6, byte p7, uint p8);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern Bentley.DateTime* aft(Bentley.DateTime* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern bool afu(Bentley.DateTime* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern Bentley.DateTime.CompareResult afv(Bentley.DateTime* p0, Bentley.DateTime* p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	internal unsafe static extern ConnectClientWrapper* afw(ConnectClientWrapper* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	internal unsafe static extern void afx(ConnectClientWrapper* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	internal unsafe static extern int afy(ConnectClientWrapper* p0, ah* p1, ah* p2, ah* p3, _GUID p4, [MarshalAs(UnmanagedType.U1)] bool p5);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int afz(ConnectClientWrapper* p0, bool* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* _getFiberPtrId();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _amsg_exit(int p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern void __security_init_cookie();

	/// <summary>
	/// Win32 sleep for the given number of milliseconds.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void Sleep(uint p0);

	/// <summary>
	/// C runtime exit processing; aac calls it only when rw is set and then marks native startup as
	/// uninitialized.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern void _cexit();

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal static extern void terminate();

	/// <summary>
	/// Returns null for every PublisherViewManager; self is never read.
	/// </summary>
	internal unsafe static BentleyG0505.DgnPlatform.DgnDisplayCoreTypes.QvSystemContext* sh(PublisherViewManager* self)
	{
		return null;
	}

	/// <summary>
	/// Returns true for every PublisherViewManager, whatever its state.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool si(PublisherViewManager* self)
	{
		return true;
	}

	/// <summary>
	/// Returns null for every PublisherViewManager; self is never read.
	/// </summary>
	internal unsafe static IndexedViewSet* sj(PublisherViewManager* self)
	{
		return null;
	}

	/// <summary>
	/// Returns the constant 200 for every PublisherViewManager.
	/// </summary>
	internal unsafe static int sk(PublisherViewManager* self)
	{
		return 200;
	}

	/// <summary>
	/// Builds the known-locations admin with a new-then-construct pattern: a block comes from abh,
	/// and if it is non-null abp constructs it in place. A null block skips abp and returns null.
	/// The flag is set only once construction has finished, so the exception filter gives the block
	/// back through abi with the same size, 12, only when abp throws. Any exception thrown after
	/// that point leaves the block alone.
	/// </summary>
	internal unsafe static DgnPlatformLib.Host.IKnownLocationsAdmin* sm(PublisherHost* self)
	{
		WindowsKnownLocationsAdmin* ptr = (WindowsKnownLocationsAdmin*)abh(12u);
		bool flag = false;
		try
		{
			WindowsKnownLocationsAdmin* ptr2;
			if (ptr == null)
			{
				ptr2 = null;
				flag = true;
			}
			else
			{
				ptr2 = abp(ptr);
				flag = true;
			}
			// Returned as the base admin interface pointer, so callers see the admin through
			// DgnPlatformLib.Host.IKnownLocationsAdmin.
			return (DgnPlatformLib.Host.IKnownLocationsAdmin*)ptr2;
		}
		catch when (!flag)
		{
			abi(ptr, 12u);
			throw;
		}
	}

	/// <summary>
	/// Builds the font admin the same way sm builds its admin, but with an 8-byte block from abj,
	/// returned to abk if abq throws. abq is passed the string that lives 116 bytes into self, so
	/// the host must have that string filled in before this runs.
	/// </summary>
	internal unsafe static DgnPlatformLib.Host.FontAdmin* so(PublisherHost* self)
	{
		PublisherFontAdmin* ptr = (PublisherFontAdmin*)abj(8u);
		bool flag = false;
		try
		{
			PublisherFontAdmin* ptr2;
			if (ptr == null)
			{
				ptr2 = null;
				flag = true;
			}
			else
			{
				ptr2 = abq(ptr, (WString*)((nint)self + 116));
				flag = true;
			}
			// A null block from abj comes back as a null FontAdmin pointer without abq being
			// called.
			return (DgnPlatformLib.Host.FontAdmin*)ptr2;
		}
		catch when (!flag)
		{
			abk(ptr, 8u);
			throw;
		}
	}

	/// <summary>
	/// Teardown for PSolidKernelAdmin; it hands the object, viewed as a host object, to abf.
	/// </summary>
	internal unsafe static void ss(PSolidKernelAdmin* self)
	{
		abf((BentleyG0505.DgnPlatform.DgnHost.IHostObject*)self);
	}

	/// <summary>
	/// Teardown for GeoCoordinationAdmin through the same abf call.
	/// </summary>
	internal unsafe static void sw(DgnPlatformLib.Host.GeoCoordinationAdmin* self)
	{
		abf((BentleyG0505.DgnPlatform.DgnHost.IHostObject*)self);
	}

	/// <summary>
	/// Teardown for PublisherPSolidKernelAdmin through the same abf call.
	/// </summary>
	internal unsafe static void sx(PublisherPSolidKernelAdmin* self)
	{
		abf((BentleyG0505.DgnPlatform.DgnHost.IHostObject*)self);
	}

	/// <summary>
	/// Teardown for SolidsKernelAdmin through the same abf call.
	/// </summary>
	internal unsafe static void sz(DgnPlatformLib.Host.SolidsKernelAdmin* self)
	{
		abf((BentleyG0505.DgnPlatform.DgnHost.IHostObject*)self);
	}

	/// <summary>
	/// Teardown for PublisherViewManager; it hands the object, viewed as the base IViewManager, to
	/// su.
	/// </summary>
	internal unsafe static void ta(PublisherViewManager* self)
	{
		su((IViewManager*)self);
	}

	/// <summary>
	/// Passes the address 4 bytes past self to abr, so the part tidied up starts after the first
	/// word.
	/// </summary>
	internal unsafe static void tb(ak* self)
	{
		abr((au*)((nint)self + 4));
	}

	/// <summary>
	/// Passes the address 4 bytes past self to abs.
	/// </summary>
	internal unsafe static void tc(al* self)
	{
		abs((av*)((nint)self + 4));
	}

	/// <summary>
	/// Passes the address 4 bytes past self to abt.
	/// </summary>
	internal unsafe static void td(am* self)
	{
		abt((aw*)((nint)self + 4));
	}

	/// <summary>
	/// Teardown for PublisherGeoCoordAdmin through the same abf call as the other admins.
	/// </summary>
	internal unsafe static void te(PublisherGeoCoordAdmin* self)
	{
		abf((BentleyG0505.DgnPlatform.DgnHost.IHostObject*)self);
	}

	/// <summary>
	/// Placement form of delete: it releases nothing, since placement storage belongs to whoever
	/// supplied it.
	/// </summary>
	internal unsafe static void delete(void* pointer, void* placement)
	{
	}

	/// <summary>
	/// Teardown for logic_error; it hands the object, viewed as its exception base, to acm.
	/// </summary>
	internal unsafe static void tq(logic_error* self)
	{
		acm((exception*)self);
	}

	/// <summary>
	/// Makes an empty wide string without allocating: the data word is set 12 bytes into the shared
	/// null-ref buffer. That is the same value ut and vd store, so every default string points at
	/// one shared spot.
	/// </summary>
	internal unsafe static WString* ty(WString* self)
	{
		bc__rw.bc* ptr = (bc__rw.bc*)bentleyAllocator_getNullRefBuffer();
		*(int*)self = (int)((nint)ptr + 12);
		return self;
	}

	/// <summary>
	/// Teardown for a wide string; it passes the string to vj with 0.
	/// </summary>
	internal unsafe static void tz(WString* self)
	{
		vj((ai*)self, 0);
	}

	/// <summary>
	/// Teardown for a UTF-8 string; it passes the string to vg with 0.
	/// </summary>
	internal unsafe static void ub(Utf8String* self)
	{
		vg((aj*)self, 0);
	}

	/// <summary>
	/// Assignment: copies other into self through vd and returns self, so assignments can be
	/// chained.
	/// </summary>
	[SpecialName]
	internal unsafe static Utf8String* ua(Utf8String* self, Utf8String* other)
	{
		vd((aj*)self, (aj*)other);
		return self;
	}

	/// <summary>
	/// BeFileName is torn down exactly like a WString, through vj with 0, so its first field must
	/// share the wide string layout.
	/// </summary>
	internal unsafe static void ue(BeFileName* self)
	{
		vj((ai*)self, 0);
	}

	/// <summary>
	/// Wide string assignment through ut; returns self for chaining.
	/// </summary>
	[SpecialName]
	internal unsafe static WString* ty(WString* self, WString* other)
	{
		ut((ai*)self, (ai*)other);
		return self;
	}

	/// <summary>
	/// Wide string combine step through vh; returns self for chaining.
	/// </summary>
	internal unsafe static WString* uf(WString* self, WString* other)
	{
		vh((ai*)self, (ai*)other);
		return self;
	}

	/// <summary>
	/// Returns self unchanged; the _Ignore object has nothing to set up.
	/// </summary>
	internal unsafe static _Ignore* ug(_Ignore* self)
	{
		return self;
	}

	/// <summary>
	/// Teardown: calls uy with true and 0.
	/// </summary>
	internal unsafe static void up(ah* self)
	{
		uy(self, true, 0u);
	}

	/// <summary>
	/// Teardown: passes self to vg with 0, the same as ub does for a Utf8String.
	/// </summary>
	internal unsafe static void uq(aj* self)
	{
		vg(self, 0);
	}

	/// <summary>
	/// Returns the first word as a narrow character pointer; for a string made by vd this is the
	/// shared empty buffer address.
	/// </summary>
	internal unsafe static sbyte* us(aj* self)
	{
		return (sbyte*)(*(int*)self);
	}

	/// <summary>
	/// Same empty-string setup as ty; the allocator argument is never read.
	/// </summary>
	internal unsafe static ai* ut(ai* self, ap* __alloc)
	{
		*(int*)self = (int)((nint)bentleyAllocator_getNullRefBuffer() + 12);
		return self;
	}

	/// <summary>
	/// Returns the first word as a wide character pointer.
	/// </summary>
	internal unsafe static char* uv(ai* self)
	{
		return (char*)(*(int*)self);
	}

	/// <summary>
	/// Reads the stored element reference from the first word and passes it to aca only when it is
	/// non-zero, so an empty holder is skipped.
	/// </summary>
	internal unsafe static void uw(at* self)
	{
		uint num = (uint)(*(int*)self);
		if (num != 0)
		{
			aca((ElementRef*)num);
		}
	}

	/// <summary>
	/// Copy-construct: clears the two words at 16 and 20 and calls uy with false, so self holds
	/// nothing of its own. Only then does it call uz with _Right, 0 and uint.MaxValue; uz must not
	/// run before this reset.
	/// </summary>
	[SpecialName]
	internal unsafe static ah* ux(ah* self, ah* _Right)
	{
		*(int*)((nint)self + 16) = 0;
		*(int*)((nint)self + 20) = 0;
		uy(self, false, 0u);
		uz(self, _Right, 0u, uint.MaxValue);
		return self;
	}

	/// <summary>
	/// Finishes one step. The step count at offset 8, the one xd adds to, drops by one but never
	/// below zero: 3 becomes 2, and 0 stays 0. The task count at offset 12 is then cleared outright
	/// whatever its value, so leftover tasks of the step are dropped. stepName is not used.
	/// </summary>
	internal unsafe static void vm(DgnProgressMeter* self, sbyte* stepName)
	{
		uint num = (uint)(*(int*)((nint)self + 8));
		if (num > 0)
		{
			*(int*)((nint)self + 8) = (int)(num - 1);
		}
		*(int*)((nint)self + 12) = 0;
	}

	/// <summary>
	/// Finishes one task: the task count at offset 12 drops by one and stays at 0 if already 0;
	/// taskName is not used.
	/// </summary>
	internal unsafe static void vn(DgnProgressMeter* self, sbyte* taskName)
	{
		uint num = (uint)(*(int*)((nint)self + 12));
		if (num > 0)
		{
			*(int*)((nint)self + 12) = (int)(num - 1);
		}
	}

	/// <summary>
	/// Progress poll for the importer meter. The abort word at offset 4 is switched to 1 only while
	/// it is still 0 and the ProgressReporter held 16 bytes in reports a cancellation request. Once
	/// set it stays set, and the reporter is not asked again.
	/// </summary>
	internal unsafe static DgnProgressMeter.Abort vo(ImportDgnProgressMeter* self)
	{
		if (0 == *(int*)((nint)self + 4) && vu((da*)((nint)self + 16)).IsCancellationRequested)
		{
			*(int*)((nint)self + 4) = 1;
		}
		// Runs on every poll, even after an abort, so the display keeps updating.
		vu((da*)((nint)self + 16)).ShowProgress();
		return (DgnProgressMeter.Abort)(*(int*)((nint)self + 4));
	}

	/// <summary>
	/// Returns the ProgressReporter whose handle sits 16 bytes into the meter, via vt.
	/// </summary>
	internal unsafe static ProgressReporter vs(ImportDgnProgressMeter* self)
	{
		return vt((da*)((nint)self + 16));
	}

	/// <summary>
	/// Narrow-string counterpart of ut: same shared empty buffer, with the allocator argument not
	/// read.
	/// </summary>
	internal unsafe static aj* vd(aj* self, ao* __alloc)
	{
		*(int*)self = (int)((nint)bentleyAllocator_getNullRefBuffer() + 12);
		return self;
	}

	/// <summary>
	/// Turns the handle stored in the first word back into its ProgressReporter. A null target
	/// yields null, a target of another type throws InvalidCastException, and a zero word fails
	/// when converted to a GCHandle, so yj must have run first.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static ProgressReporter vt(da* self)
	{
		IntPtr intPtr = new IntPtr(*(int*)self);
		GCHandle val = (GCHandle)intPtr;
		return (ProgressReporter)val.Target;
	}

	/// <summary>
	/// Same conversion as vt; vo uses this one for the cancellation check and ShowProgress.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static ProgressReporter vu(da* self)
	{
		IntPtr intPtr = new IntPtr(*(int*)self);
		GCHandle val = (GCHandle)intPtr;
		return (ProgressReporter)val.Target;
	}

	/// <summary>
	/// Accepts the configuration DOM and does nothing with it.
	/// </summary>
	internal unsafe static void vx(DgnProjectImporter* self, BeXmlDom* configDom)
	{
	}

	/// <summary>
	/// Does nothing whether or not isProgramExit is set.
	/// </summary>
	internal unsafe static void vy(DgnProjectImporter* self, [MarshalAs(UnmanagedType.U1)] bool isProgramExit)
	{
	}

	/// <summary>
	/// Returns false for every model name.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool vz(DgnProjectImporter* self, sbyte* modelName)
	{
		return false;
	}

	/// <summary>
	/// Records the file pointer in the word 136 bytes into the importer; the caller keeps
	/// ownership.
	/// </summary>
	internal unsafe static void wa(DgnProjectImporter* self, ForeignFile* file)
	{
		*(int*)((nint)self + 136) = (int)file;
	}

	/// <summary>
	/// Does nothing with the file.
	/// </summary>
	internal unsafe static void wb(DgnProjectImporter* self, ForeignFile* file)
	{
	}

	/// <summary>
	/// Does nothing with the model.
	/// </summary>
	internal unsafe static void wc(DgnProjectImporter* self, ForeignModel* model)
	{
	}

	/// <summary>
	/// Returns the zero value of DgnLinkProcessResult for every link, without reading it.
	/// </summary>
	internal unsafe static DgnProjectImporter.DgnLinkProcessResult wd(DgnProjectImporter* self, BentleyG0505.DgnPlatform.DgnLinkTable.DgnLinkEntry* link)
	{
		return (DgnProjectImporter.DgnLinkProcessResult)0;
	}

	/// <summary>
	/// Answers from the byte 272 bytes into the importer, any non-zero value meaning true; the
	/// model is never consulted, so every model gets the same answer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool wf(PublishDgnV8ProjectImporter* self, ForeignModel* model)
	{
		return *(byte*)((nint)self + 272) != 0;
	}

	/// <summary>
	/// Teardown: passes self to adl.
	/// </summary>
	internal unsafe static void wj(dd* self)
	{
		adl((de*)self);
	}

	/// <summary>
	/// Forwards unchanged to the base DgnProjectImporter behaviour in aep.
	/// </summary>
	internal unsafe static ForeignFile* wm(PublishDgnV8ProjectImporter* self, char* foreignFileName, [MarshalAs(UnmanagedType.U1)] bool isMissing, [MarshalAs(UnmanagedType.U1)] bool isLibrary)
	{
		return aep((DgnProjectImporter*)self, foreignFileName, isMissing, isLibrary);
	}

	/// <summary>
	/// Runs the base finishing step first, then polls the progress meter at offset 160 if one is
	/// set. A null meter is skipped, and the abort result is discarded.
	/// </summary>
	internal unsafe static void wn(PublishDgnV8ProjectImporter* self)
	{
		aet((DgnV8ProjectImporter*)self);
		uint num = (uint)(*(int*)((nint)self + 160));
		if (num != 0)
		{
			aek((DgnProgressMeter*)num);
		}
	}

	/// <summary>
	/// A model row whose type is 3 is rewritten to type 0 before import; rows of every other type
	/// pass through untouched.
	/// </summary>
	internal unsafe static void wo(PublishDgnV8ProjectImporter* self, ForeignFile* foreignFile, DgnModels.Row* from)
	{
		if (acz(from) == (DgnModelType)3)
		{
			acy(from, (DgnModelType)0);
		}
	}

	/// <summary>
	/// When the byte at offset 280 is non-zero, wt sees the element first. The base import in aes
	/// runs for every element either way, and always after wt.
	/// </summary>
	internal unsafe static void wp(PublishDgnV8ProjectImporter* self, EditElementHandle* element, ForeignModel* model)
	{
		if (*(byte*)((nint)self + 280) != 0)
		{
			wt(self, element, model);
		}
		aes((DgnV8ProjectImporter*)self, element, model);
	}

	/// <summary>
	/// A null input goes to ur rather than yf, so yf never receives a null pointer; both paths
	/// return self.
	/// </summary>
	internal unsafe static Utf8String* wv(Utf8String* self, sbyte* @in)
	{
		if (!(0 != (nint)@in))
		{
			ur((aj*)self);
			return self;
		}
		yf((aj*)self, @in);
		return self;
	}

	/// <summary>
	/// Releases the element descriptor at offset 8. afp runs only when the ownership byte at 17 is
	/// set, and that byte is then cleared. The pointer itself is zeroed even when not owned, so an
	/// unowned descriptor is just detached, and a second call finds 0 and does nothing.
	/// </summary>
	internal unsafe static void wz(ElementHandle* self)
	{
		uint num = (uint)(*(int*)((nint)self + 8));
		if (num != 0)
		{
			if (*(sbyte*)((nint)self + 17) != 0)
			{
				afp((MSElementDescr*)num);
				*(sbyte*)((nint)self + 17) = 0;
			}
			*(int*)((nint)self + 8) = 0;
		}
	}

	/// <summary>
	/// Adds to the step count at offset 8 as unsigned arithmetic, which wraps past uint.MaxValue
	/// rather than throwing, since the code is unchecked.
	/// </summary>
	internal unsafe static void xd(DgnProgressMeter* self, uint numSteps)
	{
		*(int*)((nint)self + 8) = (int)((uint)(*(int*)((nint)self + 8)) + numSteps);
	}

	/// <summary>
	/// Adds to the task count at offset 12, with the same unchecked wrap-around as xd.
	/// </summary>
	internal unsafe static void xe(DgnProgressMeter* self, uint numTasksToAdd)
	{
		*(int*)((nint)self + 12) = (int)((uint)(*(int*)((nint)self + 12)) + numTasksToAdd);
	}

	/// <summary>
	/// Reads the same abort word at offset 4 that vo sets, with no cancellation check and no
	/// progress display.
	/// </summary>
	internal unsafe static DgnProgressMeter.Abort xf(DgnProgressMeter* self)
	{
		return (DgnProgressMeter.Abort)(*(int*)((nint)self + 4));
	}

	/// <summary>
	/// Does nothing.
	/// </summary>
	internal unsafe static void xg(DgnProgressMeter* self)
	{
	}

	/// <summary>
	/// Tears down the UTF-8 string 20 bytes into s through vg.
	/// </summary>
	internal unsafe static void xp(dm* s)
	{
		aj* ptr = (aj*)((nint)s + 20);
		vg(ptr, 0);
	}

	/// <summary>
	/// Same teardown as xp for the string 20 bytes into s.
	/// </summary>
	internal unsafe static void xq(dn* s)
	{
		aj* ptr = (aj*)((nint)s + 20);
		vg(ptr, 0);
	}

	/// <summary>
	/// Deserializes an XML file into an object of the given type. A missing file returns null. Any
	/// exception, such as unreadable XML or a type XmlSerializer cannot handle, also yields null,
	/// so callers cannot tell failure from absence. self is not used.
	/// </summary>
	internal unsafe static object xv(PublishExecutor* self, string path, Type type)
	{
		TextReader textReader = null;
		object result;
		try
		{
			if (File.Exists(path))
			{
				XmlSerializer val = new XmlSerializer(type);
				// The file is read as UTF-8, and the finally block closes the reader on every
				// path, including the early return inside the try.
				textReader = new StreamReader(path, Encoding.UTF8);
				return val.Deserialize(textReader);
			}
			return null;
		}
		catch (Exception)
		{
			result = null;
		}
		finally
		{
			if (textReader != null)
			{
				textReader.Close();
			}
		}
		return result;
	}

	/// <summary>
	/// Finishing sequence for a publish run. The progress meter at offset 8 gets message number 13
	/// through afs. The object at offset 4, used both as a Db and as a DgnProject, then goes
	/// through afd, afo on its DgnFile, and finally afb. The order keeps afb after the file step.
	/// </summary>
	internal unsafe static void yd(PublishExecutor* self)
	{
		afs(*(DgnProgressMeter**)((nint)self + 8), (ImporterMessage.Number)13);
		afd(*(Db**)((nint)self + 4));
		afo(ael(*(DgnProject**)((nint)self + 4)));
		afb(*(Db**)((nint)self + 4));
	}

	internal unsafe static string ye(PublishExecutor* self)
	{
		string text = Assembly.GetExecutingAssembly().GetName().Version.ToString();
		if (text.IndexOf(".") == 1)
		{
			text = string.Format("0{0}", (object)text);
		}
		return text;
	}

	/// <summary>
	/// Passes the first word to yo only when it is non-zero.
	/// </summary>
	internal unsafe static void yh(cy* self)
	{
		uint num = (uint)(*(int*)self);
		if (num != 0)
		{
			yo(num);
		}
	}

	/// <summary>
	/// Creates the GCHandle with no target and stores it in the first word; yl later sets the
	/// ProgressReporter, and yk must be the last call on it.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal unsafe static da* yj(da* self)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(int*)self = (int)intPtr;
		return self;
	}

	/// <summary>
	/// Frees the handle and zeroes the word, so any later vt or vu call on this slot fails instead
	/// of reaching a freed handle.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void yk(da* self)
	{
		IntPtr intPtr = new IntPtr(*(int*)self);
		GCHandle val = (GCHandle)intPtr;
		val.Free();
		*(int*)self = 0;
	}

	/// <summary>
	/// Points the existing handle at reporter; the handle must already exist from yj, and reporter
	/// may be replaced by calling this again.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static da* yl(da* self, ProgressReporter reporter)
	{
		IntPtr intPtr = new IntPtr(*(int*)self);
		GCHandle val = (GCHandle)intPtr;
		val.Target = reporter;
		return self;
	}

	/// <summary>
	/// Deletes the node pointed to by the first word.
	/// </summary>
	internal unsafe static void yn(dr* self)
	{
		delete((void*)(*(int*)self));
	}

	/// <summary>
	/// Copies the first word of self into result and returns result.
	/// </summary>
	internal unsafe static ds* yp(dp* self, ds* result)
	{
		*(int*)result = *(int*)self;
		return result;
	}

	/// <summary>
	/// Clears both words before calling yu, so yu sees a zeroed object; the first word is then
	/// replaced by what yu returns.
	/// </summary>
	internal unsafe static dr* yq(dr* self, dt* _Al)
	{
		*(int*)self = 0;
		*(int*)((nint)self + 4) = 0;
		*(int*)self = yu((du*)self, 0, 0);
		return self;
	}

	/// <summary>
	/// Deletes the node without tearing down any payload, unlike yt.
	/// </summary>
	internal unsafe static void ys(du* self, dv* _Pnode)
	{
		delete((void*)_Pnode);
	}

	/// <summary>
	/// The node's string sits 28 bytes in (8 plus 20) and is torn down through vg before the node
	/// memory is deleted; reversing the order would read freed memory.
	/// </summary>
	internal unsafe static void yt(dr* self, dv* _Pnode)
	{
		aj* ptr = (aj*)((nint)_Pnode + 8 + 20);
		vg(ptr, 0);
		delete((void*)_Pnode);
	}

	/// <summary>
	/// Builds from a null-terminated wide string. After the same reset as the other ux, it counts
	/// characters up to the terminator. For "abc" end moves three places and count is 3.
	/// </summary>
	internal unsafe static ah* ux(ah* self, char* _Ptr)
	{
		*(int*)((nint)self + 16) = 0;
		*(int*)((nint)self + 20) = 0;
		uy(self, false, 0u);
		uint count = 0u;
		// An empty input is checked first because the do-while would otherwise step past the
		// terminator before testing; with a leading 0 the count stays 0.
		if (*(ushort*)_Ptr != 0)
		{
			char* end = _Ptr;
			do
			{
				end++;
			}
			while (*end != '\0');
			count = (uint)(end - _Ptr);
		}
		uz(self, _Ptr, count);
		return self;
	}

	/// <summary>
	/// Reports true when the stored DllMain reason is uint.MaxValue or any value other than 0 and
	/// 1; only 0 and 1 give false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool za()
	{
		if (__native_dllmain_reason == uint.MaxValue)
		{
			return true;
		}
		if (__native_dllmain_reason != 1 && __native_dllmain_reason != 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Always throws, carrying both the exception that stopped the load and the one raised while
	/// cleaning up after it.
	/// </summary>
	internal static void zb(Exception innerException, Exception nestedException)
	{
		throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	/// <summary>
	/// Always throws ModuleLoadException with the message alone.
	/// </summary>
	internal static void zc(string errorMessage)
	{
		throw new ModuleLoadException(errorMessage);
	}

	/// <summary>
	/// Always throws ModuleLoadException with the message and the cause.
	/// </summary>
	internal static void zc(string errorMessage, Exception innerException)
	{
		throw new ModuleLoadException(errorMessage, innerException);
	}

	/// <summary>
	/// Adds the handler to the module uninitializer, which is how aae gets called on unload.
	/// </summary>
	internal static void zd(EventHandler handler)
	{
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// Rebuilds a Guid from the native layout: a 4-byte first field at offset 0, 2-byte fields at 4
	/// and 6, then 8 single bytes at 8 through 15. Fields are read as native little-endian values,
	/// so the Guid prints the same as the native one.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static Guid ze(_GUID* guid)
	{
		Guid result = new Guid((uint)(*(int*)guid), *(ushort*)((nint)guid + 4), *(ushort*)((nint)guid + 6), *(byte*)((nint)guid + 8), *(byte*)((nint)guid + 9), *(byte*)((nint)guid + 10), *(byte*)((nint)guid + 11), *(byte*)((nint)guid + 12), *(byte*)((nint)guid + 13), *(byte*)((nint)guid + 14), *(byte*)((nint)guid + 15));
		return result;
	}

	/// <summary>
	/// Ignores the cookie, keeps a boxed int alive and always returns 0.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static int zh(void* cookie)
	{
		GC.KeepAlive((object)int.MaxValue);
		return 0;
	}

	/// <summary>
	/// True when zi holds and rq is clear, or when zj holds, rs is clear and native startup is
	/// still uninitialized; false otherwise.
	/// </summary>
	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool zk()
	{
		if (!(zi() && !rq) && !(zj() && !rs && __native_startup_state == __enative_startup_state.__uninitialized))
		{
			return false;
		}
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool zl()
	{
		// Returns the rr flag unchanged.
		return rr;
	}

	internal static void zn()
	{
		ri = 0;
	}

	internal static void zo()
	{
		qy = 0;
	}

	internal static void zp()
	{
		rd = false;
	}

	internal static void zq()
	{
		rl = Progress.State.None;
	}

	internal static void zr()
	{
		rg = Progress.State.None;
	}

	internal static void zs()
	{
		ro = Progress.State.None;
	}

	internal static void zt()
	{
		rb = Progress.State.None;
	}

	/// <summary>
	/// Stores the failure message before calling zm, so that if zm throws, aai reports this more
	/// specific text through aam instead of the generic one.
	/// </summary>
	[SecurityCritical]
	internal unsafe static void zv(LanguageSupport* s)
	{
		aal((dw*)s, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		zm();
	}

	/// <summary>
	/// Same pattern as zv: the message is set before aae is registered as the unload handler, so a
	/// failure in registration is reported with this text.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void zz(LanguageSupport* s)
	{
		aal((dw*)s, "The C++ module failed to load during registration for the unload events.\n");
		zd(aae);
	}

	/// <summary>
	/// Runs the app-domain exit callbacks.
	/// </summary>
	[SecurityCritical]
	internal static void aab()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Runs the exit callbacks and clears rq and rs. Only when rw is set does it also call _cexit,
	/// put native startup back to uninitialized and clear rw. The cookie is ignored, and 0 is
	/// always returned.
	/// </summary>
	[SecurityCritical]
	internal unsafe static int aac(void* cookie)
	{
		_exit_callback();
		rq = false;
		if (rw)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.__uninitialized;
			rw = false;
		}
		rs = false;
		return 0;
	}

	/// <summary>
	/// Unload handler. It returns at once while ri is 0, and otherwise only the first caller to
	/// swap qy from 0 to 1 goes on, so the work runs once. The reference count is lowered before
	/// aab runs, but aad runs only if this call brought the count to exactly zero. For example, 2
	/// loads then 1 unload leaves 1, and aad is skipped.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[PrePrepareMethod]
	internal static void aae(object source, EventArgs arguments)
	{
		if (ri == 0 || Interlocked.Exchange(ref qy, 1) != 0)
		{
			return;
		}
		bool num = Interlocked.Decrement(ref rt) == 0;
		aab();
		if (num)
		{
			aad();
		}
	}

	/// <summary>
	/// Undoes the count raised by aai after a failed load, with the same decrement, aab and
	/// aad-at-zero steps as aae. Any exception raised while doing so is wrapped with the original
	/// cause through zb; a non-Exception throw is passed on as a null nested exception.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void aaf(LanguageSupport* s, Exception innerException)
	{
		try
		{
			bool num = Interlocked.Decrement(ref rt) == 0;
			aab();
			if (num)
			{
				aad();
			}
		}
		catch (Exception nestedException)
		{
			zb(innerException, nestedException);
		}
		catch
		{
			zb(innerException, null);
		}
	}

	/// <summary>
	/// Creates the message handle in the first word; must come before any aal or aam call on the
	/// object.
	/// </summary>
	[SecurityCritical]
	internal unsafe static LanguageSupport* aag(LanguageSupport* self)
	{
		aaj((dw*)self);
		return self;
	}

	/// <summary>
	/// Frees the message handle; aam cannot be used afterwards.
	/// </summary>
	[SecurityCritical]
	internal unsafe static void aah(LanguageSupport* self)
	{
		aak((dw*)self);
	}

	/// <summary>
	/// Load sequence for the module. The generic failure message is set first and may be replaced
	/// by later steps such as zv or zz before aaa finishes.
	/// </summary>
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal unsafe static void aai(LanguageSupport* self)
	{
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			aal((dw*)self, "The C++ module failed to load.\n");
			// The increment of rt and the flag sit in a finally block of a constrained region, so
			// a thread abort cannot separate them; the catch blocks rely on the flag to know
			// whether aaf must undo the increment.
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref rt);
				flag = true;
			}
			aaa(self);
		}
		catch (Exception innerException)
		{
			// Runs only if rt was raised. A failure before that point skips the undo, and either
			// way zc throws with whichever message was last stored.
			if (flag)
			{
				aaf(self, innerException);
			}
			zc(aam((dw*)self), innerException);
		}
		catch
		{
			// Same handling for throws that are not Exception objects, passed on with a null
			// cause.
			if (flag)
			{
				aaf(self, null);
			}
			zc(aam((dw*)self), null);
		}
	}

	/// <summary>
	/// Allocates a handle with no target and keeps it in the first word, where aal and aam find it.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static dw* aaj(dw* self)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(int*)self = (int)intPtr;
		return self;
	}

	/// <summary>
	/// Frees the handle and zeroes the word so a second free is not attempted through the same
	/// slot.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void aak(dw* self)
	{
		IntPtr intPtr = new IntPtr(*(int*)self);
		GCHandle val = (GCHandle)intPtr;
		val.Free();
		*(int*)self = 0;
	}

	/// <summary>
	/// Replaces the stored message; the handle from aaj must exist.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static dw* aal(dw* self, string message)
	{
		IntPtr intPtr = new IntPtr(*(int*)self);
		GCHandle val = (GCHandle)intPtr;
		val.Target = message;
		return self;
	}

	/// <summary>
	/// Returns the stored message, null if none was ever set.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static string aam(dw* self)
	{
		IntPtr intPtr = new IntPtr(*(int*)self);
		GCHandle val = (GCHandle)intPtr;
		return (string)val.Target;
	}

	/// <summary>
	/// Rebuilds the handle boxed as a ValueType when sd is set, and returns null when it is not.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static ValueType aao()
	{
		if (sd != null)
		{
			IntPtr intPtr = new IntPtr(sd);
			return (ValueType)(object)GCHandle.FromIntPtr(intPtr);
		}
		return null;
	}

	/// <summary>
	/// Clears sd before passing the new value on to aaq.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void aap(object value)
	{
		sd = null;
		aaq(value);
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool aat()
	{
		// True when aar returns a lock object.
		return aar() != null;
	}

	/// <summary>
	/// Creates a lock object through aap only when none exists, resetting se to 0 in that case,
	/// then adds one to the count. The first call therefore leaves se at 1.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void aau()
	{
		if (!aat())
		{
			aap(new object());
			se = 0;
		}
		se++;
	}

	/// <summary>
	/// Calls aas once the count returns to zero; calls must be balanced with aau, or aas runs early
	/// or never.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void aav()
	{
		se--;
		if (se == 0)
		{
			aas();
		}
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void aaw()
	{
		// Enters the monitor on the lock object from aar; aax must be called on the same thread to
		// leave it.
		Monitor.Enter(aar());
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void aax()
	{
		Monitor.Exit(aar());
	}

	/// <summary>
	/// Takes the lock only when a lock object exists and returns whether it did, so callers release
	/// with aaz only after a true result.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool aay()
	{
		bool result = false;
		if (aat())
		{
			aaw();
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Mirror of aay: leaves the monitor only when a lock object exists.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool aaz()
	{
		bool result = false;
		if (aat())
		{
			aax();
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Makes sure the lock object exists and counts one more user, then reports whether it is
	/// present; abb is the matching release.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool aba()
	{
		aau();
		return aat();
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void abb()
	{
		aav();
	}

	/// <summary>
	/// Appends func to the exit array whose encoded begin and end pointers and capacity are passed
	/// by address. It returns 0 on success. It returns -1 when func is null, when no lock object
	/// exists, or when memory runs out.
	/// </summary>
	[SecurityCritical]
	internal unsafe static int _atexit_helper(delegate*<void> func, uint* __pexit_list_size, delegate*<void>** __ponexitend_e, delegate*<void>** __ponexitbegin_e)
	{
		if (func == null)
		{
			return -1;
		}
		delegate*<void> added = null;
		if (aay())
		{
			try
			{
				delegate*<void>* begin = (delegate*<void>*)DecodePointer((void*)(*__ponexitbegin_e));
				delegate*<void>* end = (delegate*<void>*)DecodePointer((void*)(*__ponexitend_e));
				// Byte distance between the decoded pointers; each entry is 4 bytes, so 12 bytes
				// means 3 registered functions.
				int usedBytes = (int)((nint)end - (nint)begin);
				// Grows when the entries in use reach the capacity: with capacity 32, 31 entries
				// pass (31 < 31 is false) and the 32nd slot is written. The next call sees 32
				// entries and grows first.
				if (*__pexit_list_size - 1u < (uint)usedBytes >> 2)
				{
					try
					{
						uint currentBytes = *__pexit_list_size * 4;
						// The block grows by its current size, but by no more than 2048 bytes: 128
						// bytes becomes 256, while 4096 bytes becomes 6144.
						uint growBytes = (currentBytes < 2048u) ? currentBytes : 2048u;
						IntPtr grown = Marshal.ReAllocHGlobal(new IntPtr((void*)begin), new IntPtr((int)(currentBytes + growBytes)));
						end = (delegate*<void>*)((nint)grown.ToPointer() + usedBytes);
						begin = (delegate*<void>*)grown.ToPointer();
						// Capacity rises by the same amount in entries, capped at 512, which is
						// 2048 bytes divided by 4: 32 becomes 64, and 1024 becomes 1536.
						uint currentSize = *__pexit_list_size;
						*__pexit_list_size = currentSize + ((currentSize > 512u) ? 512u : currentSize);
					}
					catch (OutOfMemoryException)
					{
						// If the larger reallocation runs out of memory, retry with room for only
						// a few more entries (the current bytes plus 8) and raise the capacity by
						// 2.
						IntPtr grown = Marshal.ReAllocHGlobal(new IntPtr((void*)begin), new IntPtr((int)(*__pexit_list_size * 4 + 8)));
						// The end pointer is moved to the new block by keeping its byte offset
						// from the old begin.
						end = (delegate*<void>*)((nint)grown.ToPointer() - (nint)begin + (nint)end);
						begin = (delegate*<void>*)grown.ToPointer();
						*__pexit_list_size += 2;
					}
				}
				*end = func;
				end++;
				// Recorded only after the entry is written, so an OutOfMemoryException before this
				// point leaves it null and the call returns -1.
				added = func;
				*__ponexitbegin_e = (delegate*<void>*)EncodePointer((void*)begin);
				*__ponexitend_e = (delegate*<void>*)EncodePointer((void*)end);
			}
			catch (OutOfMemoryException)
			{
			}
			finally
			{
				// Leaves the monitor taken by aay on every path, including an out-of-memory
				// failure.
				aaz();
			}
			if (added != null)
			{
				return 0;
			}
		}
		return -1;
	}

	/// <summary>
	/// Sets up the exit list held in sb, sc and sa: a 128-byte block holds 32 four-byte entries,
	/// and begin and end start equal, so the list is empty. Returns 1 only when aba finds a lock
	/// object, and 0 otherwise.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		int result = 0;
		if (aba())
		{
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			sb = (delegate*<void>*)EncodePointer((void*)intPtr);
			sc = sb;
			sa = 32u;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Same setup for the app-domain exit list, but it returns 1 even when aba fails, in which case
	/// the list pointers are left unset.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		if (aba())
		{
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer((void*)intPtr);
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		return 1;
	}

	/// <summary>
	/// Returns the handle of the module that defines ThisModule, the module whose tokens abd
	/// resolves.
	/// </summary>
	[DebuggerStepThrough]
	internal static ModuleHandle abc()
	{
		Type typeFromHandle = typeof(ThisModule);
		Module module = typeFromHandle.Module;
		ModuleHandle moduleHandle = module.ModuleHandle;
		return moduleHandle;
	}

	/// <summary>
	/// Treats the pointer value as a metadata method token of this module, resolves it and returns
	/// the method's native entry point. A token from another module does not resolve here.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> abd(delegate*<void*> methodToken)
	{
		ModuleHandle moduleHandle = abc();
		RuntimeMethodHandle val = moduleHandle.ResolveMethodHandle((int)(void*)methodToken);
		IntPtr functionPointer = val.GetFunctionPointer();
		return (delegate*<void*>)(void*)functionPointer;
	}
}

/*
 * Holds the static licensing entry points that callers reach with raw pointers and plain integers,
 * together with the plumbing that loads and unloads the module in an app domain. LoadCLR,
 * StartLicenseService and StopLicenseService share the flags cr and cs and the error text pointer
 * cu, which GetLastErrorMessage hands back. After a stop or a failed start, cr is set and LoadCLR
 * no longer builds a model. Licensing models and loader messages sit behind GCHandles whose
 * integer value is kept in the first four bytes of an x or ap structure, so the Init, Set, Get and
 * Free helpers must run in that order. Initialize counts each load in dz, and DomainUnload or
 * Cleanup undoes that count, while a reference-counted lock object and encoded 128-byte buffers
 * back the at-exit lists.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using Syrofen.Licensing;
using b;

internal partial class Module1
{
    /// <summary>
    /// FixedAddressValueType keeps each of these statics at one unchanging address. DomainUnload
    /// sets uninitialized with Interlocked.Exchange, so its teardown runs at most once until
    /// ResetUninitialized clears it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int uninitialized;

    [FixedAddressValueType]
    internal static b.Progress.State vtablesState;

    [FixedAddressValueType]
    internal static bool isDefaultDomain;

    [FixedAddressValueType]
    internal static b.Progress.State nativeState;

    /// <summary>
    /// DomainUnload only does work while this is nonzero. ResetInitialized puts it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int initialized;

    [FixedAddressValueType]
    internal static b.Progress.State perProcessState;

    [FixedAddressValueType]
    internal static b.Progress.State perAppDomainState;

    /// <summary>
    /// Capacity of the app-domain exit list in entries. _initatexit_app_domain sets it to 32 for a
    /// 128-byte buffer, which is four bytes per entry.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    /// <summary>
    /// Begin and end of the app-domain exit list, both stored as values returned by
    /// _encode_pointer. Begin equal to end means the list is empty.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// Raw GCHandle value read by GetLockHandle. Null means GetLockHandle returns null.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* lockHandle;

    /// <summary>
    /// Counts AddLockReference calls against RemoveLockReference and ReleaseLock calls. When it
    /// drops to zero, gu is called.
    /// </summary>
    [FixedAddressValueType]
    internal static int lockRefCount;

    [DllImport("kernel32.dll", EntryPoint = "FatalAppExitW", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void FatalAppExitW(uint p0, char* p1);

    [DllImport("user32.dll", EntryPoint = "MessageBoxW", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int MessageBoxW(HWND__* p0, char* p1, char* p2, uint p3);

    [DllImport("kernel32.dll", EntryPoint = "LocalFree", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* LocalFree(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _com_issue_error(int p0);

    [DllImport("msvcrt.dll", EntryPoint = "??3@YAXPAX@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* p0);

    [DllImport("oleaut32.dll", EntryPoint = "VariantInit", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void VariantInit(tagVARIANT* p0);

    [DllImport("oleaut32.dll", EntryPoint = "VariantCopy", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int VariantCopy(tagVARIANT* p0, tagVARIANT* p1);

    [DllImport("kernel32.dll", EntryPoint = "InterlockedIncrement", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern int InterlockedIncrement(int* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _getFiberPtrId();

    [DllImport("msvcrt.dll", EntryPoint = "_amsg_exit", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _amsg_exit(int p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void __security_init_cookie();

    [DllImport("kernel32.dll", EntryPoint = "Sleep", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint p0);

    [DllImport("msvcrt.dll", EntryPoint = "hh", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadException(string p0, Exception p1);

    [DllImport("msvcrt.dll", EntryPoint = "hh", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadException(string p0);

    [DllImport("msvcrt.dll", EntryPoint = "hi", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ReportModuleLoadFailure();

    [DllImport("msvcrt.dll", EntryPoint = "hj", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ThrowNestedModuleLoadException(Exception p0, Exception p1);

    [DllImport("msvcrt.dll", EntryPoint = "hk", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void RegisterModuleUninitializer(EventHandler p0);

    [DllImport("msvcrt.dll", EntryPoint = "_cexit", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _cexit();

    [DllImport("msvcrt.dll", EntryPoint = "_encode_pointer", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encode_pointer(void* p0);

    [DllImport("msvcrt.dll", EntryPoint = "_decode_pointer", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _decode_pointer(void* p0);

    [DllImport("msvcrt.dll", EntryPoint = "_encoded_null", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encoded_null();

    [DllImport("msvcrt.dll", EntryPoint = "terminate", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void terminate();

    [DllImport("msvcrt.dll", EntryPoint = "__FrameUnwindFilter", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);
        
    /// <summary>
    /// Builds a model only while cr is false. Once StopLicenseService or a failed
    /// StartLicenseService has set cr, this returns false and CreateLicensingModel is not called.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool LoadCLR(char* appName)
    {
        bool result;
        if (!cr)
        {
            CreateLicensingModel(appName);
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool StartLicenseService()
    {
        // cu is cleared at entry, so GetLastErrorMessage reports only the outcome of this call.
        Exception ex = null;
        cu = null;
        bool result;
        try
        {
            if (!cs)
            {
                cs = true;
            }

            result = true;
        }
        catch (Exception ex2)
        {
            // On failure, cr is set so that later LoadCLR calls return false, and the exception
            // text is copied into unmanaged memory with Marshal.StringToHGlobalUni. The pointer is
            // kept in cu for native callers to read through GetLastErrorMessage.
            ex = ex2;
            cr = true;
            IntPtr hglobal = Marshal.StringToHGlobalUni(ex.Message);
            cu = (char*)hglobal.ToPointer();
            result = false;
        }
        return result;
    }

    /// <summary>
    /// When cs is set, stopping clears cs and sets cr. From then on StartLicenseService can set cs
    /// again, but LoadCLR keeps returning false because cr stays true.
    /// </summary>
    internal unsafe static void StopLicenseService()
    {
        Exception ex = null;
        cu = null;
        try
        {
            if (cs)
            {
                cr = true;
                cs = false;
            }
        }
        catch (Exception ex2)
        {
            // As in StartLicenseService, the exception text is copied to unmanaged memory and kept
            // in cu. Unlike there, cr is left as it was.
            ex = ex2;
            IntPtr hglobal = Marshal.StringToHGlobalUni(ex.Message);
            cu = (char*)hglobal.ToPointer();
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool UpdateRegistryInformation(char* registrationNumberValue, char* productIDValue, char* appName, char* appVersion)
    {
        bool flag = false;
        return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsActivated(int pwd)
    {
        bool flag = false;
        return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsActivatedBasic(int pwd, int windowHandle, char* appPrefix, char* appName, char* appVersion)
    {
        bool flag = false;
        return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsRegistered(int pwd)
    {
        bool flag = false;
        return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsRegistrationValid(int pwd)
    {
        bool flag = false;
        return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShowRegistrationDialog(int pwd, int windowHandle)
    {
        bool flag = false;
        return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShowActivationDialog(int pwd, int windowHandle)
    {
        bool flag = false;
        return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsActivatedForSession(int pwd, int windowHandle)
    {
        bool flag = false;
        return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShowDeactivationDialog(int pwd, int windowHandle)
    {
        bool flag = false;
        return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool UpdateNetworkLicense(int pwd)
    {
        bool flag = false;
        return flag;
    }

    internal unsafe static void set_RegisteredUser(int pwd, char* user)
    {
    }

    internal unsafe static void set_RegisteredCompany(int pwd, char* company)
    {
    }

    internal unsafe static void set_RegisteredCity(int pwd, char* city)
    {
    }

    internal unsafe static void set_RegisteredState(int pwd, char* state)
    {
    }

    internal unsafe static void set_ProductID(int pwd, char* productID)
    {
    }

    internal unsafe static void set_RegistrationNumber(int pwd, char* registrationNumber)
    {
    }

    internal static int get_ModelSizeLimit(int pwd)
    {
        int s = 0;
        return s;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool get_HasExpiration(int pwd)
    {
        bool flag = true;
        return flag;
    }

    internal static int get_DaysUntillExpirationDate(int pwd)
    {
        int s = -1;
        return s;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool get_IsLicenseExpired(int pwd)
    {
        bool flag = true;
        return flag;
    }

    internal static int get_NumberOfLicenses(int pwd)
    {
        int s = 0;
        return s;
    }

    internal static int get_LastError(int pwd)
    {
        int s = 0;
        return s;
    }

    internal unsafe static void set_AppName(int pwd, char* appName)
    {
    }

    internal unsafe static void set_AppPrefix(int pwd, char* appPrefix)
    {
    }

    internal unsafe static void set_AppVersion(int pwd, char* appVersion)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool get_UseRegistration(int pwd)
    {
        bool flag = true;
        return flag;
    }

    internal static void set_UseRegistration(int pwd, [MarshalAs(UnmanagedType.U1)] bool useRegistration)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool get_IsNetworkLicense(int pwd)
    {
        bool flag = false;
        return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool get_ThiessenPolygonEnabled(int pwd)
    {
        bool flag = false;
        return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool get_ArcGISEnabled(int pwd)
    {
        bool flag = false;
        return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool get_TerrainExtractorEnabled(int pwd)
    {
        bool flag = false;
        return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool get_ModelForgeEnabled(int pwd)
    {
        bool flag = false;
        return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool get_LoadBuilderEnabled(int pwd)
    {
        bool flag = false;
        return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool get_SkeletonizationEnabled(int pwd)
    {
        bool flag = false;
        return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool get_EnergyCostEnabled(int pwd)
    {
        bool flag = false;
        return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool get_GACalibrationEnabled(int pwd)
    {
        bool flag = false;
        return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool get_AutoCADEnabled(int pwd)
    {
        bool flag = false;
        return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool get_FireFlowEnabled(int pwd)
    {
        bool flag = false;
        return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool get_GISDBConnectionEnabled(int pwd)
    {
        bool flag = false;
        return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool get_WaterQualityEnabled(int pwd)
    {
        bool flag = false;
        return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool get_DarwinDesignerEnabled(int pwd)
    {
        bool flag = false;
        return flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool get_WaterSafeEnabled(int pwd)
    {
        bool flag = false;
        return flag;
    }

    /// <summary>
    /// Returns the unmanaged UTF-16 text stored by the last failing StartLicenseService or
    /// StopLicenseService call. It is null if that last call succeeded.
    /// </summary>
    internal unsafe static char* GetLastErrorMessage()
    {
        char* result = cu;
        return result;
    }

    /// <summary>
    /// Allocates a GCHandle with no target and writes its value into the first four bytes of the x
    /// structure. SetModelHandle and GetModelHandle rebuild the handle from those bytes, so this
    /// must run first.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static x* InitModelHandle(x* s)
    {
        IntPtr value = (IntPtr)GCHandle.Alloc(null);
        *(int*)s = value.ToInt32();
        return s;
    }

    [DebuggerStepThrough]
    internal unsafe static void FreeModelHandle(x* s)
    {
        IntPtr value = new IntPtr(*(int*)s);
        GCHandle gchandle = (GCHandle)value;
        gchandle.Free();
        *(int*)s = 0;
    }

    [DebuggerStepThrough]
    internal unsafe static x* SetModelHandle(x* s, ILicensingModel t)
    {
        x* result;
        IntPtr value = new IntPtr(*(int*)s);
        GCHandle gchandle = (GCHandle)value;
        gchandle.Target = t;
        result = s;
        return result;
    }

    /// <summary>
    /// Returns the model last stored by SetModelHandle, or null if only InitModelHandle has run,
    /// because the handle starts with a null target.
    /// </summary>
    internal unsafe static ILicensingModel GetModelHandle(x* s)
    {
        ILicensingModel result;
        IntPtr value = new IntPtr(*(int*)s);
        GCHandle gchandle = (GCHandle)value;
        result = (ILicensingModel)gchandle.Target;
        return result;
    }

    /// <summary>
    /// Forwards to MessageBoxW unchanged and returns the button code it reports.
    /// </summary>
    internal unsafe static int MessageBox(HWND__* hWnd, char* lpText, char* lpCaption, uint uType)
    {
        int result = Module1.MessageBoxW(hWnd, lpText, lpCaption, uType);
        return result;
    }

    /// <summary>
    /// A negative HRESULT means failure. For example, 0x80004005 read as an int is negative and
    /// goes to _com_issue_error, while S_OK (0) and S_FALSE (1) pass through.
    /// </summary>
    internal static void CheckHResult(int hr)
    {
        if (hr < 0)
        {
            Module1._com_issue_error(hr);
        }
    }

    /// <summary>
    /// Copies the four-byte pointer to the shared Data_t block from s into t, then increments its
    /// reference count. Both _bstr_t values then share one string, and a null pointer is copied
    /// without a count change.
    /// </summary>
    [SpecialName]
    internal unsafe static _bstr_t* CopyBstr(_bstr_t* t, _bstr_t* s)
    {
        *(int*)t = *(int*)s;
        Module1.AddRefBstr(t);
        return t;
    }

    internal unsafe static void AddRefBstr(_bstr_t* s)
    {
        if (*(int*)s != 0)
        {
            Module1.AddRefData((_bstr_t.Data_t*)(*(int*)s));
        }
    }

    /// <summary>
    /// The reference count is the 32-bit field eight bytes into Data_t. It is raised atomically and
    /// then read back, so a count of 1 is returned as 2 if no other thread touches it in between.
    /// </summary>
    internal unsafe static uint AddRefData(_bstr_t.Data_t* s)
    {
        Module1.InterlockedIncrement((int*)((byte*)s + 8L));
        uint result = (uint)(*(int*)((byte*)s + 8L));
        return result;
    }

    /// <summary>
    /// VariantInit marks the destination empty first, because VariantCopy clears its destination
    /// before copying and would otherwise act on whatever bytes s held. A failing copy HRESULT is
    /// raised through CheckHResult.
    /// </summary>
    [SpecialName]
    internal unsafe static _variant_t* CopyVariant(_variant_t* s, _variant_t* varSrc)
    {
        Module1.VariantInit((tagVARIANT*)s);
        Module1.CheckHResult(Module1.VariantCopy((tagVARIANT*)s, (tagVARIANT*)varSrc));
        return s;
    }

    /// <summary>
    /// __native_dllmain_reason holds uint.MaxValue when no DllMain call is in progress. Any other
    /// value, such as 1 for process attach or 0 for process detach, counts as being inside DllMain.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInDllMain()
    {
        int num = (Module1.__native_dllmain_reason == uint.MaxValue) ? 0 : 1;
        return num != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInProcessAttach()
    {
        return Module1.__native_dllmain_reason == 1U;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInProcessDetach()
    {
        return Module1.__native_dllmain_reason == 0U;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInVcclrit()
    {
        int num = (Module1.__native_vcclrit_reason == uint.MaxValue) ? 0 : 1;
        return num != 0;
    }

    /// <summary>
    /// Traced cases: outside DllMain gives true. Inside the vcclrit path gives true. Otherwise the
    /// result is true only for reasons other than process attach (1) and process detach (0), so
    /// thread attach (2) gives true and process attach gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSafeForManagedCode()
    {
        int num = (Module1.__native_dllmain_reason == uint.MaxValue) ? 0 : 1;
        bool result;
        if (num == 0)
        {
            result = true;
        }
        else
        {
            int num2 = (Module1.__native_vcclrit_reason == uint.MaxValue) ? 0 : 1;
            if (num2 != 0)
            {
                result = true;
            }
            else
            {
                result = Module1.__native_dllmain_reason != 1U && Module1.__native_dllmain_reason != 0U;
            }
        }
        return result;
    }

    /// <summary>
    /// Boxes int.MaxValue and passes it to GC.KeepAlive, then returns 0 to the caller.
    /// </summary>
    internal unsafe static int KeepAliveCallback(void* cookie)
    {
        GC.KeepAlive(2147483647);
        return 0;
    }

    /// <summary>
    /// Reading the expression through: the result is true when fl() holds and dw is false, or when
    /// fm() holds, dy is false and __native_startup_state is still __uninitialized. In every other
    /// case it is false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsInitialization()
    {
        int num = ((!Module1.fl() || Module1.dw) && (!Module1.fm() || Module1.dy || Module1.__native_startup_state != __enative_startup_state.__uninitialized)) ? 0 : 1;
        return num != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsUninitialization()
    {
        return Module1.dx;
    }

    internal static void ResetInitialized()
    {
        Module1.initialized = 0;
    }

    internal static void ResetUninitialized()
    {
        Module1.uninitialized = 0;
    }

    internal static void ResetIsDefaultDomain()
    {
        Module1.isDefaultDomain = false;
    }

    internal static void ResetPerProcessState()
    {
        Module1.perProcessState = Progress.State.NotStarted;
    }

    internal static void ResetNativeState()
    {
        Module1.nativeState = Progress.State.NotStarted;
    }

    internal static void ResetPerAppDomainState()
    {
        Module1.perAppDomainState = Progress.State.NotStarted;
    }

    internal static void ResetVtablesState()
    {
        Module1.vtablesState = Progress.State.NotStarted;
    }

    /// <summary>
    /// The message is stored before fp runs, so a failure inside it is reported by Initialize's
    /// catch through GetMessage with this stage named.
    /// </summary>
    internal unsafe static void InitializeDefaultAppDomain(LanguageSupport* s)
    {
        Module1.SetMessage((ap*)s, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        Module1.fp();
    }

    /// <summary>
    /// DomainUnload is registered as the unload handler. The stored message names this registration
    /// if it throws.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static void InitializeUninitializer(LanguageSupport* s)
    {
        Module1.SetMessage((ap*)s, "The C++ module failed to load during registration for the unload events.\n");
        Module1.RegisterModuleUninitializer(new EventHandler(Module1.DomainUnload));
    }

    internal static void UninitializeAppDomain()
    {
        Module1._app_exit_callback();
    }

    /// <summary>
    /// Runs the exit callback before clearing dw. Only when eh is set does it call _cexit and
    /// return __native_startup_state to __uninitialized, which is one of the conditions
    /// NeedsInitialization checks. It then clears dy and returns 0.
    /// </summary>
    internal unsafe static int UninitializeDefaultDomain(void* cookie)
    {
        Module1._exit_callback();
        Module1.dw = false;
        if (Module1.eh)
        {
            Module1._cexit();
            Module1.__native_startup_state = __enative_startup_state.__uninitialized;
            Module1.eh = false;
        }
        Module1.dy = false;
        return 0;
    }

    /// <summary>
    /// The Exchange on uninitialized makes repeated unload events do the work once. Only the caller
    /// that brings dz down to zero calls gg, after the app-domain exit callbacks have run.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [PrePrepareMethod]
    internal static void DomainUnload(object source, EventArgs arguments)
    {
        if (Module1.initialized != 0 && Interlocked.Exchange(ref Module1.uninitialized, 1) == 0)
        {
            bool flag = Interlocked.Decrement(ref Module1.dz) == 0;
            Module1._app_exit_callback();
            if (flag)
            {
                Module1.gg();
            }
        }
    }

    /// <summary>
    /// Undoes the increment made by Initialize, in the same order as DomainUnload. Any exception
    /// raised while undoing is reported as a nested module-load exception that keeps the original
    /// failure as innerException.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    internal unsafe static void Cleanup(LanguageSupport* s, Exception innerException)
    {
        try
        {
            bool flag = Interlocked.Decrement(ref Module1.dz) == 0;
            Module1.UninitializeAppDomain();
            if (flag)
            {
                Module1.gg();
            }
        }
        catch (Exception exceptionObject)
        {
            Module1.ThrowNestedModuleLoadException(innerException, exceptionObject);
        }
        catch
        {
            Module1.ThrowNestedModuleLoadException(innerException, null);
        }
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    internal unsafe static void Initialize(LanguageSupport* s)
    {
        bool flag = false;
        // The increment sits in the finally block of a constrained region, so a thread abort
        // cannot land between raising dz and setting flag. That pairing lets the catch blocks call
        // Cleanup only when dz was actually raised.
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            Module1.SetMessage((ap*)s, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref Module1.dz);
                flag = true;
            }
            // A failure from here on is caught below and rethrown with whichever message was last
            // stored in s, such as a stage text set by InitializeDefaultAppDomain.
            Module1.gd(s);
        }
        catch (Exception exceptionObject)
        {
            if (flag)
            {
                Module1.Cleanup(s, exceptionObject);
            }
            Module1.ThrowModuleLoadException(Module1.GetMessage((ap*)s), exceptionObject);
        }
        catch
        {
            if (flag)
            {
                Module1.Cleanup(s, null);
            }
            Module1.ThrowModuleLoadException(Module1.GetMessage((ap*)s), null);
        }
    }

    /// <summary>
    /// The LanguageSupport structure begins with the same four-byte handle slot as ap. Constructing
    /// it allocates the message handle that SetMessage and GetMessage depend on, and
    /// DestructLanguageSupport frees it.
    /// </summary>
    internal unsafe static LanguageSupport* ConstructLanguageSupport(LanguageSupport* s)
    {
        Module1.InitMessageHandle((ap*)s);
        return s;
    }

    internal unsafe static void DestructLanguageSupport(LanguageSupport* s)
    {
        Module1.FreeMessageHandle((ap*)s);
    }

    /// <summary>
    /// Works like InitModelHandle: a handle with a null target, whose integer value is stored in
    /// the first four bytes of s.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static ap* InitMessageHandle(ap* s)
    {
        IntPtr value = (IntPtr)GCHandle.Alloc(null);
        *(int*)s = value.ToInt32();
        return s;
    }

    [DebuggerStepThrough]
    internal unsafe static void FreeMessageHandle(ap* s)
    {
        IntPtr value = new IntPtr(*(int*)s);
        GCHandle gchandle = (GCHandle)value;
        gchandle.Free();
        *(int*)s = 0;
    }

    /// <summary>
    /// Retargets the existing handle to the new string, so each call replaces the text that a later
    /// GetMessage returns.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static ap* SetMessage(ap* s, string t)
    {
        IntPtr value = new IntPtr(*(int*)s);
        GCHandle gchandle = (GCHandle)value;
        gchandle.Target = t;
        return s;
    }

    internal unsafe static string GetMessage(ap* s)
    {
        IntPtr value = new IntPtr(*(int*)s);
        GCHandle gchandle = (GCHandle)value;
        return (string)gchandle.Target;
    }

    /// <summary>
    /// Rebuilds a GCHandle from the raw lockHandle value and returns it boxed. When no raw value is
    /// set, it returns null.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static ValueType GetLockHandle()
    {
	if (Module1.lockHandle != null)
	{
		IntPtr value = new IntPtr(Module1.lockHandle);
		return (ValueType)GCHandle.FromIntPtr(value);
	}
        return null;
    }

    [DebuggerStepThrough]
    internal unsafe static void SetLockObject(object value)
    {
        Module1.lockHandle = null;
        Module1.gs(value);
    }

    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLockInitialized()
    {
        int num = (Module1.gt() == null) ? 0 : 1;
        return num != 0;
    }

    /// <summary>
    /// The first reference, made while gt() has nothing, creates a fresh object, passes it to gs
    /// and restarts the count at 0. The increment below then makes it 1, and later calls only add
    /// 1.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static void AddLockReference()
    {
        if (!Module1.IsLockInitialized())
        {
            object value = new object();
            Module1.lockHandle = null;
            Module1.gs(value);
            Module1.lockRefCount = 0;
        }
        Module1.lockRefCount++;
    }

    /// <summary>
    /// Balances AddLockReference. When the count reaches 0, gu is called, and the next
    /// AddLockReference creates a new object once IsLockInitialized reports false.
    /// </summary>
    [DebuggerStepThrough]
    internal static void RemoveLockReference()
    {
        Module1.lockRefCount--;
        if (Module1.lockRefCount == 0)
        {
            Module1.gu();
        }
    }

    /// <summary>
    /// Monitor.Enter throws ArgumentNullException on null, so this needs the lock object to exist,
    /// for example after InitializeLock. TryEnterLock checks that first instead.
    /// </summary>
    [DebuggerStepThrough]
    internal static void EnterLock()
    {
        Monitor.Enter(Module1.gt());
    }

    [DebuggerStepThrough]
    internal static void ExitLock()
    {
        Monitor.Exit(Module1.gt());
    }

    /// <summary>
    /// Enters only if the lock object exists and reports whether it did. A false result means no
    /// Monitor was taken and TryExitLock should not be paired with it.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        bool flag = false;
        if (Module1.IsLockInitialized())
        {
            Monitor.Enter(Module1.gt());
            flag = true;
        }
        return flag;
    }

    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        bool flag = false;
        if (Module1.IsLockInitialized())
        {
            Monitor.Exit(Module1.gt());
            flag = true;
        }
        return flag;
    }

    /// <summary>
    /// Adds a reference, creating the object if needed, and then confirms through gt() that an
    /// object is in place.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InitializeLock()
    {
        Module1.AddLockReference();
        return Module1.IsLockInitialized();
    }

    /// <summary>
    /// Same steps as RemoveLockReference. It is the counterpart to InitializeLock.
    /// </summary>
    [DebuggerStepThrough]
    internal static void ReleaseLock()
    {
        Module1.lockRefCount--;
        if (Module1.lockRefCount == 0)
        {
            Module1.gu();
        }
    }

    /// <summary>
    /// After the lock is set up, a 128-byte buffer is allocated and stored encoded in both em and
    /// en, so the list starts empty. el is set to 32 entries of four bytes. The result is 1 on
    /// success and 0 when InitializeLock reports no lock.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_m()
    {
        bool flag = true;
        int result = 0;
        if (Module1.InitializeLock() == flag)
        {
            IntPtr intptr = Marshal.AllocHGlobal(128);
            Module1.em = (delegate*<void>*)Module1._encode_pointer(intptr.ToPointer());
            Module1.en = Module1.em;
            Module1.el = 32U;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Same setup as _initatexit_m for the app-domain list, but it returns 1 even when
    /// InitializeLock fails and the list fields are left unchanged.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_app_domain()
    {
        bool flag = true;
        if (Module1.InitializeLock() == flag)
        {
            IntPtr intptr = Marshal.AllocHGlobal(128);
            Module1.__onexitbegin_app_domain = (delegate*<void>*)Module1._encode_pointer(intptr.ToPointer());
            Module1.__onexitend_app_domain = Module1.__onexitbegin_app_domain;
            Module1.__exit_list_size_app_domain = 32U;
        }
        return 1;
    }

    /// <summary>
    /// Uses the module that defines b.ThisModule, which is the module ResolveFunctionPointer
    /// resolves tokens against.
    /// </summary>
    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof(b.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// The incoming pointer value is not called. It is cast to an int and treated as a method
    /// metadata token in this module, and the native entry address of the resolved method is
    /// returned as a function pointer.
    /// </summary>
    [DebuggerStepThrough]
    internal unsafe static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
    {
        ModuleHandle moduleHandle = Module1.GetThisModuleHandle();
        RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
        IntPtr functionPointer = methodHandle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }
}

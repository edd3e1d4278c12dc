// Stand-in for the parts of the C++ runtime that the mixed-mode Syrofen.Licensing linked in (outside
// code): the native types that Module1 points at, and the start-up and shut-down state of the module
// (its per-domain initialisation, exit lists and lock). The managed build has no native
// initialisers, so only the steps that Module1 itself names are run.
using System;
using System.Runtime.InteropServices;
using Syrofen.Licensing;

namespace b
{
    internal class Progress
    {
        internal enum State
        {
            NotStarted = 0,
            Started = 1,
            Finished = 2
        }
    }

    /// <summary>
    /// Names the module that this assembly is.
    /// </summary>
    internal static class ThisModule
    {
    }
}

internal enum __enative_startup_state
{
    __uninitialized = 0,
    __initializing = 1,
    __initialized = 2
}

/// <summary>A native window handle.</summary>
internal struct HWND__
{
    internal int unused;
}

internal struct tagVARIANT
{
    internal ushort vt;
    internal ushort wReserved1;
    internal ushort wReserved2;
    internal ushort wReserved3;
    internal long llVal;
}

internal struct _variant_t
{
    internal tagVARIANT variant;
}

internal struct _EXCEPTION_POINTERS
{
    internal IntPtr ExceptionRecord;
    internal IntPtr ContextRecord;
}

/// <summary>
/// A reference-counted BSTR: the 32-bit address of its data block.
/// </summary>
internal struct _bstr_t
{
    internal int m_Data;

    /// <summary>
    /// The data block in its 32-bit layout: the wide and narrow strings, then the count at offset 8.
    /// </summary>
    internal struct Data_t
    {
        internal int m_wstr;
        internal int m_str;
        internal int m_RefCount;
    }
}

/// <summary>
/// A gcroot to the message string of a module load: the 32-bit value of its GCHandle.
/// </summary>
internal struct ap
{
    internal int handle;
}

/// <summary>
/// A gcroot to the licensing model: the 32-bit value of its GCHandle.
/// </summary>
internal struct x
{
    internal int handle;
}

/// <summary>
/// The state of one module load; it holds the message of the step that is running.
/// </summary>
internal struct LanguageSupport
{
    internal ap message;
}

internal partial class Module1
{
    // Whether the default domain, and the native part of the module, have been initialised.
    internal static bool dw;
    internal static bool dy;
    // Whether the module has been initialised and so must be uninitialised.
    internal static bool dx;
    // Whether the native runtime was started here, so that _cexit must run on shut-down.
    internal static bool eh;
    // The number of app domains that have the module loaded.
    internal static int dz;

    // The reasons of a DllMain or vcclrit call in progress; uint.MaxValue when none is.
    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static uint __native_vcclrit_reason = uint.MaxValue;
    internal static __enative_startup_state __native_startup_state;

    // The process exit list: encoded begin and end, and its capacity.
    internal static unsafe delegate*<void>* em;
    internal static unsafe delegate*<void>* en;
    internal static uint el;

    private static object s_lockObject;

    /// <summary>
    /// Whether the module has initialisers to run in the default domain; the managed build has
    /// none.
    /// </summary>
    internal static bool fl()
    {
        return false;
    }

    /// <summary>
    /// Whether the module has native initialisers; the managed build has none.
    /// </summary>
    internal static bool fm()
    {
        return false;
    }

    /// <summary>
    /// Initialises the default domain.
    /// </summary>
    internal static void fp()
    {
        Module1.dw = true;
    }

    /// <summary>
    /// The steps of a module load in one app domain.
    /// </summary>
    internal unsafe static void gd(LanguageSupport* s)
    {
        Module1.isDefaultDomain = AppDomain.CurrentDomain.IsDefaultAppDomain();
        if (Module1.isDefaultDomain)
        {
            Module1.InitializeDefaultAppDomain(s);
        }
        Module1.perAppDomainState = b.Progress.State.Started;
        Module1.InitializeUninitializer(s);
        Module1.perAppDomainState = b.Progress.State.Finished;
        Module1.initialized = 1;
        Module1.dx = true;
    }

    /// <summary>
    /// Shuts the process part down when the last domain leaves.
    /// </summary>
    internal unsafe static void gg()
    {
        Module1.UninitializeDefaultDomain(null);
    }

    internal static void gs(object value)
    {
        s_lockObject = value;
    }

    internal static object gt()
    {
        return s_lockObject;
    }

    internal static void gu()
    {
        s_lockObject = null;
    }

    /// <summary>
    /// Runs the app domain's exit list, last entry first, and frees it.
    /// </summary>
    internal unsafe static void _app_exit_callback()
    {
        if (Module1.__exit_list_size_app_domain != 0)
        {
            RunExitList((delegate*<void>*)Module1._decode_pointer(Module1.__onexitbegin_app_domain), (delegate*<void>*)Module1._decode_pointer(Module1.__onexitend_app_domain));
            Module1.__onexitbegin_app_domain = null;
            Module1.__onexitend_app_domain = null;
            Module1.__exit_list_size_app_domain = 0;
        }
    }

    /// <summary>
    /// Runs the process exit list, last entry first, and frees it.
    /// </summary>
    internal unsafe static void _exit_callback()
    {
        if (Module1.el != 0)
        {
            RunExitList((delegate*<void>*)Module1._decode_pointer(Module1.em), (delegate*<void>*)Module1._decode_pointer(Module1.en));
            Module1.em = null;
            Module1.en = null;
            Module1.el = 0;
        }
    }

    private unsafe static void RunExitList(delegate*<void>* begin, delegate*<void>* end)
    {
        while (--end >= begin)
        {
            if (*end != null)
            {
                (*end)();
            }
        }
        Marshal.FreeHGlobal(new IntPtr(begin));
    }
}

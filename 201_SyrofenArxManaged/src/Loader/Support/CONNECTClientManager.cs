/*
 * COM interop declarations for a native component that reports CONNECT sign-in details: name,
 * email, status and the current project. The interface is declared as IUnknown-based, so its
 * methods must stay in the server's vtable order. The class has no managed bodies; creating it
 * with new activates the registered COM class, and every call goes through to the native code.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Syrofen.Arx.Managed.Loader.Application;

namespace Syrofen.Arx.Managed.Loader.Support
{
    [ComImport]
    [Guid("4B88A0D7-E296-4D69-8DC7-ADEA8FD96CC0")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISyrofenCONNECTClientManager
    {
        /// <summary>
        /// The returned BSTR is marshalled to a .NET string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCONNECTName();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCONNECTEmail();

        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetCONNECTStatus();

        /// <summary>
        /// The bool is the call's result, and the project name comes back through the out BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetCONNECTProject([MarshalAs(UnmanagedType.BStr)] out string projectName);
    }

    [ComImport]
    [Guid("73817808-B681-4944-AA22-0D84AE402952")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class SyrofenCONNECTClientManagerClass : ISyrofenCONNECTClientManager, SyrofenCONNECTClientManager
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetCONNECTName();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetCONNECTEmail();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool GetCONNECTStatus();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool GetCONNECTProject([MarshalAs(UnmanagedType.BStr)] out string projectName);
    }
}

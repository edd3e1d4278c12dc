/*
 * COM interop declarations that let the managed loader read whether change logging is enabled for
 * the project. TrackChangesButton creates the class with new and reads this flag through the
 * interface to set its check box.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Syrofen.Arx.Managed.Loader.Application;

namespace Syrofen.Arx.Managed.Loader.Support
{
    [ComImport]
    [Guid("B3ED80F0-CA6F-42CF-9E10-4882F12A97CB")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISyrofenDomainProjectOptionsManager
    {
        /// <summary>
        /// The only slot in this IUnknown vtable; its position must match the native server.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetChangeLoggingEnabled();
    }

    [ComImport]
    [Guid("30BB38B4-74C4-4672-8961-40FF324EE777")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class SyrofenDomainProjectOptionsManagerClass : ISyrofenDomainProjectOptionsManager, SyrofenDomainProjectOptionsManager
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool GetChangeLoggingEnabled();
    }
}

/*
 * Keeps a managed string and, on request, an ANSI copy of it in unmanaged memory for passing to
 * native calls, then frees that copy when disposed. A null string is remembered as null and
 * produces a null pointer with no allocation. The native buffer is created on first use and reused
 * by later calls until CleanupUp frees it.
 */
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using Bentley.Geometry;

namespace Bentley.Interop
{
    internal partial class ScopedString : IDisposable
    {
        /// <summary>
        /// True when built from null. In that case no native buffer is allocated and CleanupUp
        /// skips freeing.
        /// </summary>
        bool isNull;
        string managedString;
        /// <summary>
        /// Address of the cached ANSI buffer stored as an Int64; 0 while none has been allocated.
        /// </summary>
        Int64 nativeAnsiString;
        unsafe char* nativeUCS2String;

        /// <summary>
        /// Copies only the text and the null flag, not the native buffers. Each instance therefore
        /// allocates and frees its own, and the source's buffers are not freed twice.
        /// </summary>
        public unsafe ScopedString(ScopedString scopedString)
        {
            nativeAnsiString = 0;
            nativeUCS2String = null;

            isNull = scopedString.isNull;
            managedString = scopedString.managedString;
        }

        public unsafe ScopedString(string managedString)
        {
            nativeAnsiString = 0;
            nativeUCS2String = null;

            if (null == managedString)
                {
                this.isNull = true;
                }
            else
                {
                this.isNull = false;
                this.managedString = managedString;
                }
        }
        private ScopedString()
        {

        }
        private unsafe void CleanupUp()
        {
            if (!isNull)
                {
                // Each buffer is reset to its empty marker after freeing, so a second Dispose
                // frees nothing.
                if (0 != nativeAnsiString)
                    {
                    Marshal.FreeHGlobal((System.IntPtr)nativeAnsiString);
                    nativeAnsiString = 0;
                    }
                if (null != nativeUCS2String)
                    {
                    Marshal.FreeHGlobal((System.IntPtr)nativeUCS2String);
                    nativeUCS2String = null;
                    }
                }
        }
        public UInt32 GetLength ()
        {
            if (isNull)
                {
                return 0;
                }
            // Counts UTF-16 code units of the managed text, for example 3 for "abc".
            return (UInt32)managedString.Length;
        }

        public System.IntPtr AnsiAsIntPtr()
        {
            if (isNull)
                {
                return (System.IntPtr) 0;
                }
            
            // Allocates with Marshal.StringToHGlobalAnsi only on the first call. Later calls
            // return the same buffer until CleanupUp frees it.
            if (0 == nativeAnsiString)
                {
                System.IntPtr strPtr  = Marshal.StringToHGlobalAnsi (managedString);
                nativeAnsiString = (Int64) strPtr;
                }
            return (System.IntPtr)nativeAnsiString;
        }
      
        public unsafe sbyte * Ansi()
        {
            if (isNull)
                {
                return (sbyte*)0;
                }
            System.IntPtr strPtr = AnsiAsIntPtr();
            return (sbyte*)strPtr.ToPointer();
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
                {
                CleanupUp();
                }
        }
        public void Dispose()
        {
            Dispose (true);
            GC.SuppressFinalize (this);
        }    
 }
}

using System.Runtime.InteropServices;
using Bentley.Exceptions;
using Bentley.EngineeringContent.Storage;

namespace Bentley.EngineeringContent.Storage.Oracle
    {
    /// <summary>
    /// Declares the Win32 Sleep export with StdCall; the parameter is a delay in milliseconds.
    /// </summary>
    internal unsafe static class PInvokeMethods
        {
        [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall
            , SetLastError = true, BestFitMapping = false
            , ThrowOnUnmappableChar = true)]
        public extern static void Sleep
            (
            uint _Milliseconds
            );
        }
    }

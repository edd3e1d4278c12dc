using System;
using System.Runtime.InteropServices;

namespace Syrofen.Calculations.Pressure.ResultsReader
{
    /********************************************************************//**
     * public class PressureResultsReader : IPressureResultsReader
     *
     * description: This class wraps the unmanaged class EpaResultsFile
     *
     * @sa EpaResultsFile
     ***********************************************************************/
    public unsafe partial class PressureResultsReader : IPressureResultsReader, IHeaderSection, IOptions, INodeAttributesEx, ILinkTopologyAttributes, INodeResults, ILinkResults, IPumpResults, IEnergyResults, ISummaryWaterQualityResults, IFireFlowResults, IFireFlowAttributes, IFireFlowResultsEx, IRanges, INodeRanges, ILinkRanges, ISystemFlowResults, ISystemInformation, IBasicTimeStepInformation, IAdditionalTimeStepConvergenceInformation, IBasicFireFlowInformation, IStatusMessages, ISystemErrors, IFileErrors, IInputErrors, IDisposable
    {
        /******************************************************************
         * public PressureResultsReader()
         *
         * description: default constructor
         ******************************************************************/
        public PressureResultsReader() {m_pDataSource = null;}

        /******************************************************************
         * Helper methods related to argument marshaling
         ******************************************************************/
        // marshal a managed String as null terminated wide string
        // on heap; the caller must free the memory using
        // Marshal.FreeHGlobal semantics
        private char* StringToConstWcharPtr(String str)
        {
            IntPtr chars_ptr;
            chars_ptr = Marshal.StringToHGlobalUni(str);
            return (char*)chars_ptr.ToPointer();
        }

        // marshal a managed String as null terminated ANSI string
        // on heap; the caller must free the memory using
        // Marshal.FreeHGlobal semantics
        // (not much use for this)
        private sbyte* StringToConstCharPtr(String str)
        {
            IntPtr chars_ptr;
            chars_ptr = Marshal.StringToHGlobalAnsi(str);
            return (sbyte*)chars_ptr.ToPointer();
        }

        // marshal a managed String as null terminated ANSI string
        // on heap; the caller must free the memory using
        // FreeCharPtr on the result
        private sbyte* StringToCharPtr(String str)
        {
            IntPtr chars_ptr;
            chars_ptr = Marshal.StringToHGlobalAnsi(str);
            return (sbyte*)chars_ptr.ToPointer();
        }

        // free the wide string created by StringToConstWcharPtr
        private void FreeConstWcharPtr(char* cstr)
        {
            IntPtr ptr;
            ptr = (IntPtr)((void *)cstr);
            Marshal.FreeHGlobal(ptr);
        }

        // free the string created by StringToConstCharPtr
        private void FreeConstCharPtr(sbyte* cstr)
        {
            IntPtr ptr;
            ptr = (IntPtr)((void *)cstr);
            Marshal.FreeHGlobal(ptr);
        }

        // free a string created by using StringToCharPtr
        private void FreeCharPtr(sbyte* cstr)
        {
            IntPtr ptr;
            ptr = (IntPtr)((void *)cstr);
            Marshal.FreeHGlobal(ptr);
        }

        // create a managed String out of an unmanaged character pointer
        private String ConvertCharPtrToString(sbyte* cstr)
        {
            IntPtr ptr;
            ptr = (IntPtr)((void *)cstr);
            String str = Marshal.PtrToStringAnsi(ptr);
            free(cstr);
            return str;
        }

        /// <summary>
        /// Suppresses finalization first, then runs the cleanup once directly, so it does not run
        /// again on the finalizer thread.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Close();
        }

        /// <summary>
        /// Must match the C runtime that allocated the native strings. A heap from a different
        /// runtime cannot free them correctly.
        /// </summary>
        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void free(void* ptr);

        /******************************************************************
         * private EpaResultsFile* m_pDataSource;
         *
         * description: pointer to the wrapped unmanaged C++ class
         ******************************************************************/
        private EpaResultsFile* m_pDataSource;
    }
}

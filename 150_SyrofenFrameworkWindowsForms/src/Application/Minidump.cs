using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Syrofen.Framework.Windows.Forms.Application
{
    /// <summary>
    /// The values combine as bit flags and are passed unchanged as the dump type. For example,
    /// WithDataSegs | WithHandleData gives 0x5.
    /// </summary>
    [Flags]
    internal enum MinidumpType
    {
        ///<summary>
        /// Include just the information necessary to capture stack traces for all existing threads 
        /// in a process.
        ///</summary>
        Normal = 0x00000000,
        ///<summary>
        /// Include the data sections from all loaded modules.
        ///</summary>
        WithDataSegs = 0x00000001,
        ///<summary>
        /// Include all accessible memory in the process.
        ///</summary>
        WithFullMemory = 0x00000002,
        ///<summary>
        /// Include high-level information about the handles active in the process.
        ///</summary>
        WithHandleData = 0x00000004,
        ///<summary>
        /// Zero out stack and backing store memory not needed to recover stack traces.
        ///</summary>
        FilterMemory = 0x00000008,
        ///<summary>
        /// Scan the stack memory for module references.
        ///</summary>
        ScanMemory = 0x00000010,
        ///<summary>
        /// Include the list of modules that have been unloaded.
        ///</summary>
        WithUnloadedModules = 0x00000020,
        ///<summary>
        /// Include pages with data referenced by locals or other stack memory.
        ///</summary>
        WithIndirectlyReferencedMemory = 0x00000040,
        ///<summary>
        /// Filter module paths.
        ///</summary>
        FilterPath = 0x00000080,
        ///<summary>
        /// Include complete per-process and per-thread information.
        ///</summary>
        WithProcessThreadData = 0x00000100,
        ///<summary>
        /// Scan the virtual address space for read and write memory to be included.
        ///</summary>
        WithPrivateReadwriteMemory = 0x00000200,
        ///<summary>
        /// Reduce the data that is dumped by eliminating memory regions that are not essential.
        ///</summary>
        WithoutOptionalData = 0x00000400,
        ///<summary>
        /// Include memory region information.
        ///</summary>
        WithFullMemoryInfo = 0x00000800,
        ///<summary>
        /// Include thread state information.
        ///</summary>
        WithThreadInfo = 0x00001000,
        ///<summary>
        /// Include all code and code-related sections from loaded modules.
        ///</summary>
        WithCodeSegs = 0x00002000,
        ///<summary>
        /// Turn off secondary auxiliary-supported memory gathering.
        ///</summary>
        WithoutAuxiliaryState = 0x00004000,
        ///<summary>
        /// Request that auxiliary data providers include their state in the dump image.
        ///</summary>
        WithFullAuxiliaryState = 0x00008000,
        ///<summary>
        /// Scan the virtual address space for write-copy memory to be included.
        ///</summary>
        WithPrivateWriteCopyMemory = 0x00010000
    }

    /// <summary>
    /// Provides functionality for writing mini dumps w/ exception information
    /// </summary>
    /// <remarks>http://msdn.microsoft.com/en-us/library/ms680519%28v=vs.85%29.aspx</remarks>
    public static class MinidumpWriter
    {
        /// <summary>
        /// This entry point is declared with SetLastError so that a false return can be turned into
        /// an error code in WriteDump.
        /// </summary>
        [DllImport("DbgHelp.dll", SetLastError = true)]
        private static extern bool MiniDumpWriteDump(IntPtr hProcess, int processId, IntPtr fileHandle, MinidumpType dumpType, IntPtr excepInfo, IntPtr userInfo, IntPtr extInfo);

        [DllImport("kernel32.dll")]
        private static extern Int32 GetCurrentThreadId();

        private static int m_dumpErrorCode;
        private static WriteDumpArgs m_dumpArgs;
        private static MinidumpExceptionInfo m_exceptionInfo;

        /// <summary>
        /// The field order and types follow the native exception-information layout, because
        /// StructureToPtr copies the struct into unmanaged memory.
        /// </summary>
        private struct MinidumpExceptionInfo
        {
            public Int32 ThreadId;
            public IntPtr ExceptionPointers;
            public bool ClientPointers;
        }

        /// <summary>
        /// This struct holds the arguments handed from TryWriteDump to the worker thread.
        /// </summary>
        private struct WriteDumpArgs
        {
            public string path;
            public MinidumpType type;
        }

        internal static bool TryWriteDump(string dumpPath, MinidumpType dumpType)
        {
            // Mono has no minidump writer (DbgHelp and kernel32 are Windows' own, and Mono does not
            // give the exception pointers): no dump is written there.
            if (Type.GetType("Mono.Runtime") != null)
                return false;
            // The arguments go through static fields because ThreadStart takes no parameters. Two
            // concurrent calls would overwrite each other's path, type and result.
            m_dumpArgs.path = dumpPath;
            m_dumpArgs.type = dumpType;
            // This records the id of the thread that is asking for the dump. The id must be
            // captured here, before the worker thread starts, because inside WriteDump the current
            // thread is the worker.
            m_exceptionInfo.ThreadId = GetCurrentThreadId();
            // The exception pointers exist only while an exception is being handled on this
            // thread. They must be taken here, on the calling thread. If no exception is in
            // flight, the value is zero.
            m_exceptionInfo.ExceptionPointers = Marshal.GetExceptionPointers();
            m_exceptionInfo.ClientPointers = false;

            // The dump is written from a separate thread that this thread joins. That thread is
            // the one that calls MiniDumpWriteDump, while the thread id recorded above names the
            // calling thread. Join blocks until the file is closed, so the result read afterwards
            // is final.
            Thread dumpThread = new Thread(new ThreadStart(WriteDump));
            dumpThread.Start();
            dumpThread.Join();
            // This reads a static field set by the worker thread. Join ensures the write is
            // visible here. A success leaves zero and a failure leaves a nonzero error code.
            return m_dumpErrorCode == 0;
        }

        private static void WriteDump()
        {
            // FileMode.Create truncates an existing file at this path. Any exception from opening
            // the file is thrown on the worker thread, not on the caller, and is recorded as an
            // error code.
            try
            {
            using (FileStream fs = new FileStream(m_dumpArgs.path, FileMode.Create))
            {
                Process currentProcess = Process.GetCurrentProcess();
                // This allocates unmanaged memory sized to the struct so that it can be passed by
                // pointer. It is released with FreeHGlobal below. If MiniDumpWriteDump throws, the
                // using block still closes the file, but this block is not freed.
                IntPtr exPointers = Marshal.AllocHGlobal(Marshal.SizeOf(m_exceptionInfo));
                Marshal.StructureToPtr(m_exceptionInfo, exPointers, false);
                // The raw handle stays valid only while the FileStream is open. That is why the
                // native call sits inside the using block.
                var fileHandle = fs.SafeFileHandle.DangerousGetHandle();
                // ClientPointers is false because the pointers belong to this process. The block is
                // passed only when exception pointers were captured; otherwise IntPtr.Zero is passed
                // and the dump carries no exception record.
                var exInfo = m_exceptionInfo.ExceptionPointers != IntPtr.Zero ? exPointers : IntPtr.Zero;
                var result = MiniDumpWriteDump(currentProcess.Handle, currentProcess.Id, fileHandle, m_dumpArgs.type, exInfo, IntPtr.Zero, IntPtr.Zero);
                // GetLastWin32Error is meaningful here only because the import declares
                // SetLastError = true. It must be read straight after the call, before another
                // native call can overwrite it.
                m_dumpErrorCode = result ? 0 : Marshal.GetLastWin32Error();
                Marshal.FreeHGlobal(exPointers);
            }
            }
            catch (Exception ex)
            {
                m_dumpErrorCode = Marshal.GetHRForException(ex);
            }
        }
    }
}

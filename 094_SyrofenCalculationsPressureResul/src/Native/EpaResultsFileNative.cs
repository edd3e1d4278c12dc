// Stand-in: the native half of the pressure results reader (the engine's binary results file classes
// EpaResultsFile, its Epa2/Wtrc sections, the CRT binary stream and the C++ string and map blocks).
// These are the outside engine's own native structures, which no registry serves; they are opaque
// blocks here. The section reads and queries in Module1.cs answer "no such results", so a results file
// opened through PressureResultsReader is never valid, and the reader says so.
using System;
using System.Runtime.InteropServices;

internal struct EpaResultsFile { public int m_fileHandle; }
internal struct Epa2ResultsFile { public int m_fileHandle; }
internal struct Wtrc41ResultsFile { public int m_fileHandle; }
internal struct Wtrc45ResultsFile { public int m_fileHandle; }
internal struct CppStateBlock { public IntPtr m_text; }
internal struct BinaryFileStream { public int m_descriptor; }
internal struct EpaResultsArrayDataDefinition { public int m_size; }
internal struct EpaResultsDataDefinition { public int m_size; }
internal struct Epa2ResultsElementsSection { public long m_offset; }
internal struct Epa2ResultsEnergySection { public long m_offset; }
internal struct EpaResultsDynamicSection { public long m_offset; }
internal struct EpaResultsEpilogSection { public long m_offset; }
internal struct EpaResultsStringsSection { public long m_offset; }
internal struct Wtrc41ResultsElementsSection { public long m_offset; }
internal struct Wtrc41ResultsFireFlowSection { public long m_offset; }
internal struct Wtrc41ResultsTimeStepsSection { public long m_offset; }
internal struct Wtrc45ResultsFireFlowSection { public long m_offset; }
internal struct Wtrc70ResultsFlowSummarySection { public long m_offset; }
internal struct Wtrc80ResultsAdditionalTimeStepConvergenceInformationSection { public long m_offset; }
internal struct Wtrc80ResultsBasicTimeStepInformationSection { public long m_offset; }
internal struct Wtrc80ResultsStatusMessagesSection { public long m_offset; }

internal static class std
{
    // std::map<int, int> of time step to results block.
    internal struct ei { public IntPtr m_head; public int m_size; }
}

internal partial class Module1
{
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern long _lseeki64(int fileHandle, long offset, int origin);
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe int _read(int fileHandle, void* buffer, uint count);
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern unsafe int _write(int fileHandle, void* buffer, uint count);

    internal static unsafe void seek(BinaryFileStream* h, long offset, int dir) { _lseeki64(h->m_descriptor, offset, dir); }

    internal static unsafe void write(BinaryFileStream* h, void* buffer, int size) { _write(h->m_descriptor, buffer, (uint)size); }

    // Reads size bytes at offset into a new block, which the caller frees with Marshal.FreeHGlobal.
    internal static unsafe void* getArray(BinaryFileStream* h, long offset, int size, int dir)
    {
        void* block = Marshal.AllocHGlobal(size).ToPointer();
        seek(h, offset, dir);
        _read(h->m_descriptor, block, (uint)size);
        return block;
    }
}

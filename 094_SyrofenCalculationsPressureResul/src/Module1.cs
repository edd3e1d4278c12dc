/*
 * Gives Module1 its native file I/O helpers and a large set of results-file accessors that answer
 * with fixed values. Two C runtime entry points come from msvcr80d.dll: CloseBinaryFile uses
 * _close to release the descriptor stored in the first int of a BinaryFileStream, and each
 * accessor that receives an ID block passes it to DestroyString before returning. The four typed
 * Get*Pointer helpers all call getArray with a byte count worked out from the element count, and
 * WriteBinaryFileBlock calls seek and then write. The EpaResultsFile, Epa2ResultsFile,
 * Wtrc41ResultsFile and Wtrc45ResultsFile accessors never read their handle and return constants
 * such as false, true, 0, 1, -1 or null. The section read methods leave both the section struct
 * and the stream untouched.
 */
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Cdecl matches the C runtime export, so the caller clears the argument from the stack.
    /// SetLastError tells the marshaler to keep the thread's last error after the call, where
    /// Marshal.GetLastWin32Error can read it. SuppressUnmanagedCodeSecurity skips the per-call
    /// stack walk for the unmanaged-code permission on runtimes that perform one.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("msvcr80d.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern int _close(int fileHandle);

    /// <summary>
    /// Same import settings as _close, taking a raw CppStateBlock pointer. Every accessor below
    /// that takes a node, link, pump or tank ID passes it here before returning. After such a call
    /// the block should be treated as consumed, and the caller should not use it or release it
    /// again.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("msvcr80d.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void DestroyString(CppStateBlock* value);

    /// <summary>
    /// Reads the first four bytes of the BinaryFileStream as the C runtime descriptor and closes
    /// it. The pointer must be non-null and must point at a block whose first int is that
    /// descriptor.
    /// </summary>
    internal static unsafe int CloseBinaryFile(BinaryFileStream* h) {
        // The result of _close is not looked at, so a failed close does not change what this
        // method returns. Any error code is left for Marshal.GetLastWin32Error because of
        // SetLastError.
        _close(*(int*)h);
        *(int*)h = 0;
        // Returns 0 on every path, including when _close reported an error.
        return 0;
    }

    /// <summary>
    /// For sbyte the element count and the byte count are equal, so size goes straight to getArray
    /// as a byte count. For example, size 16 asks getArray for 16 bytes. offset and dir are passed
    /// through as given.
    /// </summary>
    internal unsafe static sbyte* GetBinaryFileSbytePointer(BinaryFileStream* h, long offset, int size, int dir) {
        // The pointer that getArray returns is only reinterpreted as sbyte*. Nothing is copied or
        // checked here, so a null result from getArray comes back unchanged.
        return (sbyte*)getArray(h, offset, size, dir);
    }

    /// <summary>
    /// Writes size bytes from pBufffer at byteOffset. The position is set with seek first, and dir
    /// is handed to seek exactly as received.
    /// </summary>
    internal unsafe static void WriteBinaryFileBlock(BinaryFileStream* h, long byteOffset, sbyte* pBufffer, int size, int dir) {
        // This has to run before write, because write takes no offset of its own. If the order
        // were swapped, the block would land wherever the stream was last left.
        seek(h, byteOffset, dir);
        // Writes exactly size bytes starting at pBufffer. The buffer must hold at least that many
        // readable bytes.
        write(h, pBufffer, size);
    }

    /// <summary>
    /// Like the sbyte variant, the element count is passed as the byte count, since a C# bool takes
    /// one byte in unsafe code. For example, 8 flags means 8 bytes.
    /// </summary>
    internal unsafe static bool* GetBinaryFileBoolPointer(BinaryFileStream* h, long offset, int size, int dir) {
        return (bool*)getArray(h, offset, size, dir);
    }

    /// <summary>
    /// Turns an element count into a byte count at four bytes per int before calling getArray. For
    /// example, size 10 asks getArray for 40 bytes starting at offset.
    /// </summary>
    internal static unsafe int* GetBinaryFileIntPointer(BinaryFileStream* h, long offset, int size, int dir) {
        // The 4L operand makes the multiplication run in 64-bit arithmetic, so the product itself
        // cannot wrap. The cast back to int keeps the exact byte count only while size stays at or
        // below int.MaxValue / 4, which is 536870911 elements.
        return (int*)getArray(h, offset, (int)(size * 4L), dir);
    }

    /// <summary>
    /// Mirrors the int helper, because float is also four bytes wide. For example, size 25 requests
    /// 100 bytes.
    /// </summary>
    internal unsafe static float* GetBinaryFileFloatPointer(BinaryFileStream* h, long offset, int size, int dir) {
        // The long multiplication and the narrowing cast follow the same rule as the int helper.
        return (float*)getArray(h, offset, (int)(size * 4L), dir);
    }

    /// <summary>
    /// This group of EpaResultsFile queries never dereferences h, so the answer does not depend on
    /// the handle's contents and is the same even for null. The U1 attribute makes the bool a
    /// one-byte value wherever this signature is marshaled.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool EpaResultsFile__isResultsFile(EpaResultsFile* h) { return false; }
    /// <summary>
    /// Returns false regardless of h. Epa2ResultsFile, Wtrc41ResultsFile and Wtrc45ResultsFile
    /// return true for the same query.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool EpaResultsFile__isTransient(EpaResultsFile* h) { return false; }
    /// <summary>
    /// Returns false regardless of h, in contrast to the extended queries on Epa2ResultsFile,
    /// Wtrc41ResultsFile and Wtrc45ResultsFile, which return true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool EpaResultsFile__isExtended(EpaResultsFile* h) { return false; }
    /// <summary>
    /// Returns 1, so a value multiplied by this factor comes out unchanged. For example, 3.5 times
    /// the factor is still 3.5.
    /// </summary>
    internal unsafe static float EpaResultsFile__getUnitConversionFactor(EpaResultsFile* h) { return 1F; }
    /// <summary>
    /// Both offset queries return 0, which is the very start of the file. A caller that seeks to
    /// either offset therefore lands on byte zero.
    /// </summary>
    internal unsafe static long EpaResultsFile__getDynamicSectionOffset(EpaResultsFile* h) { return 0L; }
    internal unsafe static long EpaResultsFile__getIdEntriesOffset(EpaResultsFile* h) { return 0L; }
    /// <summary>
    /// All four counts return 0, so a caller looping from zero up to any of them runs no
    /// iterations.
    /// </summary>
    internal unsafe static int EpaResultsFile__getTimes(EpaResultsFile* h) { return 0; }
    internal unsafe static int EpaResultsFile__getIterations(EpaResultsFile* h) { return 0; }
    internal unsafe static int EpaResultsFile__getMaxTimes(EpaResultsFile* h) { return 0; }
    internal unsafe static int EpaResultsFile__getMaxIterations(EpaResultsFile* h) { return 0; }
    /// <summary>
    /// Returns false regardless of h.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool EpaResultsFile__hasSimulationBeenInitialized(EpaResultsFile* h) { return false; }
    /// <summary>
    /// Releases nodeID through DestroyString and then returns 0. The time argument is not read, so
    /// any value, including a negative one, gives the same result.
    /// </summary>
    internal unsafe static float EpaResultsFile__getNodeX(EpaResultsFile* h, CppStateBlock* nodeID, int time) { DestroyString(nodeID); return 0F; }
    /// <summary>
    /// Returns null for every time value. A caller must check for null before indexing into the
    /// result.
    /// </summary>
    internal unsafe static float* EpaResultsFile__getAllNodesX(EpaResultsFile* h, int time) { return null; }
    /// <summary>
    /// This overload takes an ID instead of a time. It still releases the ID, so both overloads
    /// leave the caller without a live ID block after the call.
    /// </summary>
    internal unsafe static float* EpaResultsFile__getAllNodesX(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return null; }
    /// <summary>
    /// Releases the ID first, then returns status 0 whatever time is given.
    /// </summary>
    internal unsafe static int EpaResultsFile__getNodeStatus(EpaResultsFile* h, CppStateBlock* nodeID, int time) { DestroyString(nodeID); return 0; }
    /// <summary>
    /// Returns null, so there is no array whose length a caller could rely on.
    /// </summary>
    internal unsafe static int* EpaResultsFile__getAllNodesStatus(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int* EpaResultsFile__getAllNodesStatus(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return null; }
    /// <summary>
    /// Link counterpart of the node status query. It releases linkID and returns 0.
    /// </summary>
    internal unsafe static int EpaResultsFile__getLinkStatus(EpaResultsFile* h, CppStateBlock* linkID, int time) { DestroyString(linkID); return 0; }
    internal unsafe static int* EpaResultsFile__getAllLinksStatus(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int* EpaResultsFile__getAllLinksStatus(EpaResultsFile* h, CppStateBlock* linkID) { DestroyString(linkID); return null; }
    /// <summary>
    /// Releases pumpID and returns 0F without reading time.
    /// </summary>
    internal unsafe static float EpaResultsFile__getLinkSetting(EpaResultsFile* h, CppStateBlock* pumpID, int time) { DestroyString(pumpID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllLinksSetting(EpaResultsFile* h, int time) { return null; }
    internal unsafe static float* EpaResultsFile__getAllLinksSetting(EpaResultsFile* h, CppStateBlock* pumpID) { DestroyString(pumpID); return null; }
    /// <summary>
    /// This overload takes a time as well as the ID. A two-argument overload further down takes
    /// only the ID, and both release the ID and return 0F.
    /// </summary>
    internal unsafe static float EpaResultsFile__getPumpEnergy(EpaResultsFile* h, CppStateBlock* pumpID, int time) { DestroyString(pumpID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllPumpsEnergy(EpaResultsFile* h, int time) { return null; }
    internal unsafe static float* EpaResultsFile__getAllPumpsEnergy(EpaResultsFile* h, CppStateBlock* pumpID) { DestroyString(pumpID); return null; }
    /// <summary>
    /// Returns a null std.ei pointer, so a caller must test it before dereferencing.
    /// </summary>
    internal unsafe static std.ei* EpaResultsFile__getTimesToStep(EpaResultsFile* h) { return null; }
    /// <summary>
    /// Returns 0, which agrees with the event-times and event-values arrays below being null.
    /// </summary>
    internal unsafe static int EpaResultsFile__getNumberOfApplicationEvents(EpaResultsFile* h) { return 0; }
    /// <summary>
    /// Releases nodeID before returning 0F, the same pattern as every other per-ID accessor.
    /// </summary>
    internal unsafe static float EpaResultsFile__getApplicationEventTimeSeconds(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0F; }
    internal unsafe static float* EpaResultsFile__getApplicationEventTimes(EpaResultsFile* h) { return null; }
    /// <summary>
    /// Releases nodeID and returns 0F.
    /// </summary>
    internal unsafe static float EpaResultsFile__getApplicationEventValue(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0F; }
    internal unsafe static float* EpaResultsFile__getApplicationEventValues(EpaResultsFile* h) { return null; }

    /// <summary>
    /// Returns a null text pointer after releasing nodeID. Reading it as a C string without a null
    /// check would dereference address zero.
    /// </summary>
    internal unsafe static sbyte* EpaResultsFile__getNodeText1(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return null; }
    /// <summary>
    /// Returns null in the same way as the other TimesToStep accessors.
    /// </summary>
    internal unsafe static std.ei* EpaResultsFile__getNodeTimesToStep1(EpaResultsFile* h) { return null; }
    /// <summary>
    /// Numbered per-node accessors share one shape: the single-ID form releases the ID and returns
    /// 0 or 0F. The matching getAllNodesValues form takes no ID and returns null.
    /// </summary>
    internal unsafe static float EpaResultsFile__getNodeValue1(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllNodesValues1(EpaResultsFile* h) { return null; }
    internal unsafe static sbyte* EpaResultsFile__getNodeText2(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return null; }
    internal unsafe static std.ei* EpaResultsFile__getNodeTimesToStep2(EpaResultsFile* h) { return null; }
    internal unsafe static float EpaResultsFile__getNodeValue2(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllNodesValues2(EpaResultsFile* h) { return null; }
    /// <summary>
    /// The int-returning variants follow the same rule as the float ones, returning 0 after
    /// DestroyString.
    /// </summary>
    internal unsafe static int EpaResultsFile__getNodeValue3(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0; }
    internal unsafe static int* EpaResultsFile__getAllNodesValues3(EpaResultsFile* h) { return null; }
    internal unsafe static int EpaResultsFile__getNodeValue4(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0; }
    internal unsafe static int* EpaResultsFile__getAllNodesValues4(EpaResultsFile* h) { return null; }
    internal unsafe static int EpaResultsFile__getNodeValue5(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0; }
    internal unsafe static int* EpaResultsFile__getAllNodesValues5(EpaResultsFile* h) { return null; }
    internal unsafe static float EpaResultsFile__getNodeValue6(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllNodesValues6(EpaResultsFile* h) { return null; }
    internal unsafe static float EpaResultsFile__getNodeValue7(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllNodesValues7(EpaResultsFile* h) { return null; }
    internal unsafe static float EpaResultsFile__getNodeValue8(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllNodesValues8(EpaResultsFile* h) { return null; }
    /// <summary>
    /// Value9 has no matching getAllNodesValues9 here. It only releases the ID and returns 0F.
    /// </summary>
    internal unsafe static float EpaResultsFile__getNodeValue9(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0F; }
    /// <summary>
    /// Text3 and Text4, like Text1 and Text2, release the ID and return a null sbyte pointer.
    /// </summary>
    internal unsafe static sbyte* EpaResultsFile__getNodeText3(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return null; }
    internal unsafe static float EpaResultsFile__getNodeValue10(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0F; }
    internal unsafe static sbyte* EpaResultsFile__getNodeText4(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return null; }
    /// <summary>
    /// Value11 also has no array form and returns 0F after releasing nodeID.
    /// </summary>
    internal unsafe static float EpaResultsFile__getNodeValue11(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0F; }

    /// <summary>
    /// All twenty-four simulation parameter getters ignore h and return 0F. Using any of them as a
    /// divisor therefore gives infinity or NaN under IEEE float rules.
    /// </summary>
    internal unsafe static float EpaResultsFile__getSimulationParameter1(EpaResultsFile* h) { return 0F; }
    internal unsafe static float EpaResultsFile__getSimulationParameter2(EpaResultsFile* h) { return 0F; }
    internal unsafe static float EpaResultsFile__getSimulationParameter3(EpaResultsFile* h) { return 0F; }
    internal unsafe static float EpaResultsFile__getSimulationParameter4(EpaResultsFile* h) { return 0F; }
    internal unsafe static float EpaResultsFile__getSimulationParameter5(EpaResultsFile* h) { return 0F; }
    internal unsafe static float EpaResultsFile__getSimulationParameter6(EpaResultsFile* h) { return 0F; }
    internal unsafe static float EpaResultsFile__getSimulationParameter7(EpaResultsFile* h) { return 0F; }
    internal unsafe static float EpaResultsFile__getSimulationParameter8(EpaResultsFile* h) { return 0F; }
    internal unsafe static float EpaResultsFile__getSimulationParameter9(EpaResultsFile* h) { return 0F; }
    internal unsafe static float EpaResultsFile__getSimulationParameter10(EpaResultsFile* h) { return 0F; }
    internal unsafe static float EpaResultsFile__getSimulationParameter11(EpaResultsFile* h) { return 0F; }
    internal unsafe static float EpaResultsFile__getSimulationParameter12(EpaResultsFile* h) { return 0F; }
    internal unsafe static float EpaResultsFile__getSimulationParameter13(EpaResultsFile* h) { return 0F; }
    internal unsafe static float EpaResultsFile__getSimulationParameter14(EpaResultsFile* h) { return 0F; }
    internal unsafe static float EpaResultsFile__getSimulationParameter15(EpaResultsFile* h) { return 0F; }
    internal unsafe static float EpaResultsFile__getSimulationParameter16(EpaResultsFile* h) { return 0F; }
    internal unsafe static float EpaResultsFile__getSimulationParameter17(EpaResultsFile* h) { return 0F; }
    internal unsafe static float EpaResultsFile__getSimulationParameter18(EpaResultsFile* h) { return 0F; }
    internal unsafe static float EpaResultsFile__getSimulationParameter19(EpaResultsFile* h) { return 0F; }
    internal unsafe static float EpaResultsFile__getSimulationParameter20(EpaResultsFile* h) { return 0F; }
    internal unsafe static float EpaResultsFile__getSimulationParameter21(EpaResultsFile* h) { return 0F; }
    internal unsafe static float EpaResultsFile__getSimulationParameter22(EpaResultsFile* h) { return 0F; }
    internal unsafe static float EpaResultsFile__getSimulationParameter23(EpaResultsFile* h) { return 0F; }
    internal unsafe static float EpaResultsFile__getSimulationParameter24(EpaResultsFile* h) { return 0F; }

    /// <summary>
    /// Values 12 to 31 continue the numbered per-node pattern. Single lookups release nodeID and
    /// return 0 or 0F, and the array forms return null.
    /// </summary>
    internal unsafe static float EpaResultsFile__getNodeValue12(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllNodesValues12(EpaResultsFile* h) { return null; }
    internal unsafe static float EpaResultsFile__getNodeValue13(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllNodesValues13(EpaResultsFile* h) { return null; }
    /// <summary>
    /// The int-typed members of this run, such as 14 and 15, return 0 rather than 0F. Their array
    /// forms are int* and null.
    /// </summary>
    internal unsafe static int EpaResultsFile__getNodeValue14(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0; }
    internal unsafe static int* EpaResultsFile__getAllNodesValues14(EpaResultsFile* h) { return null; }
    internal unsafe static int EpaResultsFile__getNodeValue15(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0; }
    internal unsafe static int* EpaResultsFile__getAllNodesValues15(EpaResultsFile* h) { return null; }
    internal unsafe static float EpaResultsFile__getNodeValue16(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllNodesValues16(EpaResultsFile* h) { return null; }
    internal unsafe static float EpaResultsFile__getNodeValue17(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllNodesValues17(EpaResultsFile* h) { return null; }
    internal unsafe static int EpaResultsFile__getNodeValue18(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0; }
    internal unsafe static int* EpaResultsFile__getAllNodesValues18(EpaResultsFile* h) { return null; }
    internal unsafe static int EpaResultsFile__getNodeValue19(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0; }
    internal unsafe static int* EpaResultsFile__getAllNodesValues19(EpaResultsFile* h) { return null; }
    internal unsafe static float EpaResultsFile__getNodeValue20(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllNodesValues20(EpaResultsFile* h) { return null; }
    internal unsafe static float EpaResultsFile__getNodeValue21(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllNodesValues21(EpaResultsFile* h) { return null; }
    internal unsafe static int EpaResultsFile__getNodeValue22(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0; }
    internal unsafe static int* EpaResultsFile__getAllNodesValues22(EpaResultsFile* h) { return null; }
    internal unsafe static int EpaResultsFile__getNodeValue23(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0; }
    internal unsafe static int* EpaResultsFile__getAllNodesValues23(EpaResultsFile* h) { return null; }
    internal unsafe static float EpaResultsFile__getNodeValue24(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllNodesValues24(EpaResultsFile* h) { return null; }
    internal unsafe static float EpaResultsFile__getNodeValue25(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllNodesValues25(EpaResultsFile* h) { return null; }
    internal unsafe static int EpaResultsFile__getNodeValue26(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0; }
    internal unsafe static int* EpaResultsFile__getAllNodesValues26(EpaResultsFile* h) { return null; }
    internal unsafe static int EpaResultsFile__getNodeValue27(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0; }
    internal unsafe static int* EpaResultsFile__getAllNodesValues27(EpaResultsFile* h) { return null; }
    internal unsafe static float EpaResultsFile__getNodeValue28(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllNodesValues28(EpaResultsFile* h) { return null; }
    internal unsafe static float EpaResultsFile__getNodeValue29(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllNodesValues29(EpaResultsFile* h) { return null; }
    internal unsafe static int EpaResultsFile__getNodeValue30(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0; }
    internal unsafe static int* EpaResultsFile__getAllNodesValues30(EpaResultsFile* h) { return null; }
    internal unsafe static int EpaResultsFile__getNodeValue31(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0; }
    internal unsafe static int* EpaResultsFile__getAllNodesValues31(EpaResultsFile* h) { return null; }

    /// <summary>
    /// Per-link accessors work like the per-node ones. Each single lookup releases linkID and
    /// returns 0 or 0F, and each getAllLinksValues returns null.
    /// </summary>
    internal unsafe static float EpaResultsFile__getLinkValue1(EpaResultsFile* h, CppStateBlock* linkID) { DestroyString(linkID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllLinksValues1(EpaResultsFile* h) { return null; }
    internal unsafe static float EpaResultsFile__getLinkValue2(EpaResultsFile* h, CppStateBlock* linkID) { DestroyString(linkID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllLinksValues2(EpaResultsFile* h) { return null; }
    /// <summary>
    /// The int-returning link values, such as 3 and 4, return 0 after DestroyString.
    /// </summary>
    internal unsafe static int EpaResultsFile__getLinkValue3(EpaResultsFile* h, CppStateBlock* linkID) { DestroyString(linkID); return 0; }
    internal unsafe static int* EpaResultsFile__getAllLinksValues3(EpaResultsFile* h) { return null; }
    internal unsafe static int EpaResultsFile__getLinkValue4(EpaResultsFile* h, CppStateBlock* linkID) { DestroyString(linkID); return 0; }
    internal unsafe static int* EpaResultsFile__getAllLinksValues4(EpaResultsFile* h) { return null; }
    internal unsafe static float EpaResultsFile__getLinkValue5(EpaResultsFile* h, CppStateBlock* linkID) { DestroyString(linkID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllLinksValues5(EpaResultsFile* h) { return null; }
    internal unsafe static float EpaResultsFile__getLinkValue6(EpaResultsFile* h, CppStateBlock* linkID) { DestroyString(linkID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllLinksValues6(EpaResultsFile* h) { return null; }
    internal unsafe static int EpaResultsFile__getLinkValue7(EpaResultsFile* h, CppStateBlock* linkID) { DestroyString(linkID); return 0; }
    internal unsafe static int* EpaResultsFile__getAllLinksValues7(EpaResultsFile* h) { return null; }
    internal unsafe static int EpaResultsFile__getLinkValue8(EpaResultsFile* h, CppStateBlock* linkID) { DestroyString(linkID); return 0; }
    internal unsafe static int* EpaResultsFile__getAllLinksValues8(EpaResultsFile* h) { return null; }
    internal unsafe static float EpaResultsFile__getLinkValue9(EpaResultsFile* h, CppStateBlock* linkID) { DestroyString(linkID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllLinksValues9(EpaResultsFile* h) { return null; }
    internal unsafe static float EpaResultsFile__getLinkValue10(EpaResultsFile* h, CppStateBlock* linkID) { DestroyString(linkID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllLinksValues10(EpaResultsFile* h) { return null; }
    internal unsafe static int EpaResultsFile__getLinkValue11(EpaResultsFile* h, CppStateBlock* linkID) { DestroyString(linkID); return 0; }
    internal unsafe static int* EpaResultsFile__getAllLinksValues11(EpaResultsFile* h) { return null; }
    internal unsafe static int EpaResultsFile__getLinkValue12(EpaResultsFile* h, CppStateBlock* linkID) { DestroyString(linkID); return 0; }
    internal unsafe static int* EpaResultsFile__getAllLinksValues12(EpaResultsFile* h) { return null; }
    internal unsafe static float EpaResultsFile__getLinkValue13(EpaResultsFile* h, CppStateBlock* linkID) { DestroyString(linkID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllLinksValues13(EpaResultsFile* h) { return null; }
    internal unsafe static float EpaResultsFile__getLinkValue14(EpaResultsFile* h, CppStateBlock* linkID) { DestroyString(linkID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllLinksValues14(EpaResultsFile* h) { return null; }
    internal unsafe static int EpaResultsFile__getLinkValue15(EpaResultsFile* h, CppStateBlock* linkID) { DestroyString(linkID); return 0; }
    internal unsafe static int* EpaResultsFile__getAllLinksValues15(EpaResultsFile* h) { return null; }
    internal unsafe static int EpaResultsFile__getLinkValue16(EpaResultsFile* h, CppStateBlock* linkID) { DestroyString(linkID); return 0; }
    internal unsafe static int* EpaResultsFile__getAllLinksValues16(EpaResultsFile* h) { return null; }
    internal unsafe static float EpaResultsFile__getLinkValue17(EpaResultsFile* h, CppStateBlock* linkID) { DestroyString(linkID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllLinksValues17(EpaResultsFile* h) { return null; }
    internal unsafe static float EpaResultsFile__getLinkValue18(EpaResultsFile* h, CppStateBlock* linkID) { DestroyString(linkID); return 0F; }
    internal unsafe static float* EpaResultsFile__getAllLinksValues18(EpaResultsFile* h) { return null; }
    internal unsafe static int EpaResultsFile__getLinkValue19(EpaResultsFile* h, CppStateBlock* linkID) { DestroyString(linkID); return 0; }
    internal unsafe static int* EpaResultsFile__getAllLinksValues19(EpaResultsFile* h) { return null; }
    internal unsafe static int EpaResultsFile__getLinkValue20(EpaResultsFile* h, CppStateBlock* linkID) { DestroyString(linkID); return 0; }
    internal unsafe static int* EpaResultsFile__getAllLinksValues20(EpaResultsFile* h) { return null; }

    /// <summary>
    /// All three results arrays are null, so they have no length and no elements.
    /// </summary>
    internal unsafe static float* EpaResultsFile__getResultsArray1(EpaResultsFile* h) { return null; }
    internal unsafe static float* EpaResultsFile__getResultsArray2(EpaResultsFile* h) { return null; }
    internal unsafe static float* EpaResultsFile__getResultsArray3(EpaResultsFile* h) { return null; }
    /// <summary>
    /// Returns 0, so the index-based step queries below have no valid index to use.
    /// </summary>
    internal unsafe static int EpaResultsFile__getTimeStepCount(EpaResultsFile* h) { return 0; }
    /// <summary>
    /// The time argument is not checked against any range. It returns 0 for every input, including
    /// negative ones.
    /// </summary>
    internal unsafe static int EpaResultsFile__getTimeStepValue1(EpaResultsFile* h, int time) { return 0; }
    /// <summary>
    /// Returns null.
    /// </summary>
    internal unsafe static int* EpaResultsFile__getTimeStepValues1(EpaResultsFile* h) { return null; }
    internal unsafe static int EpaResultsFile__getTimeStepValue2(EpaResultsFile* h, int time) { return 0; }
    internal unsafe static int* EpaResultsFile__getTimeStepValues2(EpaResultsFile* h) { return null; }
    internal unsafe static float EpaResultsFile__getTimeStepValue3(EpaResultsFile* h, int time) { return 0F; }
    internal unsafe static float* EpaResultsFile__getTimeStepValues3(EpaResultsFile* h) { return null; }
    /// <summary>
    /// Returns false, which agrees with the iteration value getter returning 0F and the iteration
    /// array being null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool EpaResultsFile__hasIterationResults(EpaResultsFile* h) { return false; }
    /// <summary>
    /// Neither time nor iteration is read, and the result is 0F for any pair.
    /// </summary>
    internal unsafe static float EpaResultsFile__getIterationValue(EpaResultsFile* h, int time, int iteration) { return 0F; }
    internal unsafe static float* EpaResultsFile__getIterationValues(EpaResultsFile* h, int time) { return null; }
    /// <summary>
    /// The first four numbered counts all return 0 regardless of h.
    /// </summary>
    internal unsafe static int EpaResultsFile__getCount1(EpaResultsFile* h) { return 0; }
    internal unsafe static int EpaResultsFile__getCount2(EpaResultsFile* h) { return 0; }
    internal unsafe static int EpaResultsFile__getCount3(EpaResultsFile* h) { return 0; }
    internal unsafe static int EpaResultsFile__getCount4(EpaResultsFile* h) { return 0; }
    /// <summary>
    /// Returns false, which matches every step getter below returning 0, 0F or null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool EpaResultsFile__hasStepResults(EpaResultsFile* h) { return false; }

    /// <summary>
    /// StepValue getters take only a time and return 0.
    /// </summary>
    internal unsafe static int EpaResultsFile__getStepValue1(EpaResultsFile* h, int time) { return 0; }
    /// <summary>
    /// StepItem getters take a time and a status. They read neither and return 0, or 0F for items 3
    /// and 21.
    /// </summary>
    internal unsafe static int EpaResultsFile__getStepItem1(EpaResultsFile* h, int time, int status) { return 0; }
    /// <summary>
    /// The plural StepItems forms return a null pointer for every time.
    /// </summary>
    internal unsafe static int* EpaResultsFile__getStepItems1(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int EpaResultsFile__getStepItem2(EpaResultsFile* h, int time, int status) { return 0; }
    internal unsafe static int* EpaResultsFile__getStepItems2(EpaResultsFile* h, int time) { return null; }
    /// <summary>
    /// Float-typed item, so it returns 0F, and its StepItems3 partner is a null float pointer.
    /// </summary>
    internal unsafe static float EpaResultsFile__getStepItem3(EpaResultsFile* h, int time, int status) { return 0F; }
    internal unsafe static float* EpaResultsFile__getStepItems3(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int EpaResultsFile__getStepValue2(EpaResultsFile* h, int time) { return 0; }
    internal unsafe static int EpaResultsFile__getStepItem4(EpaResultsFile* h, int time, int status) { return 0; }
    internal unsafe static int* EpaResultsFile__getStepItems4(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int EpaResultsFile__getStepItem5(EpaResultsFile* h, int time, int status) { return 0; }
    internal unsafe static int* EpaResultsFile__getStepItems5(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int EpaResultsFile__getStepValue3(EpaResultsFile* h, int time) { return 0; }
    internal unsafe static int EpaResultsFile__getStepItem6(EpaResultsFile* h, int time, int status) { return 0; }
    internal unsafe static int* EpaResultsFile__getStepItems6(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int EpaResultsFile__getStepItem7(EpaResultsFile* h, int time, int status) { return 0; }
    internal unsafe static int* EpaResultsFile__getStepItems7(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int EpaResultsFile__getStepItem8(EpaResultsFile* h, int time, int status) { return 0; }
    internal unsafe static int* EpaResultsFile__getStepItems8(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int EpaResultsFile__getStepValue4(EpaResultsFile* h, int time) { return 0; }
    internal unsafe static int EpaResultsFile__getStepItem9(EpaResultsFile* h, int time, int status) { return 0; }
    internal unsafe static int* EpaResultsFile__getStepItems9(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int EpaResultsFile__getStepItem10(EpaResultsFile* h, int time, int status) { return 0; }
    internal unsafe static int* EpaResultsFile__getStepItems10(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int EpaResultsFile__getStepItem11(EpaResultsFile* h, int time, int status) { return 0; }
    internal unsafe static int* EpaResultsFile__getStepItems11(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int EpaResultsFile__getStepItem12(EpaResultsFile* h, int time, int status) { return 0; }
    internal unsafe static int* EpaResultsFile__getStepItems12(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int EpaResultsFile__getStepValue5(EpaResultsFile* h, int time) { return 0; }
    internal unsafe static int EpaResultsFile__getStepItem13(EpaResultsFile* h, int time, int status) { return 0; }
    internal unsafe static int* EpaResultsFile__getStepItems13(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int EpaResultsFile__getStepItem14(EpaResultsFile* h, int time, int status) { return 0; }
    internal unsafe static int* EpaResultsFile__getStepItems14(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int EpaResultsFile__getStepItem15(EpaResultsFile* h, int time, int status) { return 0; }
    internal unsafe static int* EpaResultsFile__getStepItems15(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int EpaResultsFile__getStepItem16(EpaResultsFile* h, int time, int status) { return 0; }
    internal unsafe static int* EpaResultsFile__getStepItems16(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int EpaResultsFile__getStepValue6(EpaResultsFile* h, int time) { return 0; }
    internal unsafe static int EpaResultsFile__getStepItem17(EpaResultsFile* h, int time, int status) { return 0; }
    internal unsafe static int* EpaResultsFile__getStepItems17(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int EpaResultsFile__getStepItem18(EpaResultsFile* h, int time, int status) { return 0; }
    internal unsafe static int* EpaResultsFile__getStepItems18(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int EpaResultsFile__getStepValue7(EpaResultsFile* h, int time) { return 0; }
    internal unsafe static int EpaResultsFile__getStepItem19(EpaResultsFile* h, int time, int status) { return 0; }
    internal unsafe static int* EpaResultsFile__getStepItems19(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int EpaResultsFile__getStepItem20(EpaResultsFile* h, int time, int status) { return 0; }
    internal unsafe static int* EpaResultsFile__getStepItems20(EpaResultsFile* h, int time) { return null; }
    /// <summary>
    /// Item 21 is float-typed like item 3, so it returns 0F with a null float array partner.
    /// </summary>
    internal unsafe static float EpaResultsFile__getStepItem21(EpaResultsFile* h, int time, int status) { return 0F; }
    internal unsafe static float* EpaResultsFile__getStepItems21(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int EpaResultsFile__getStepValue8(EpaResultsFile* h, int time) { return 0; }
    internal unsafe static int EpaResultsFile__getStepItem22(EpaResultsFile* h, int time, int status) { return 0; }
    internal unsafe static int* EpaResultsFile__getStepItems22(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int EpaResultsFile__getStepItem23(EpaResultsFile* h, int time, int status) { return 0; }
    internal unsafe static int* EpaResultsFile__getStepItems23(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int EpaResultsFile__getStepItem24(EpaResultsFile* h, int time, int status) { return 0; }
    internal unsafe static int* EpaResultsFile__getStepItems24(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int EpaResultsFile__getStepItem25(EpaResultsFile* h, int time, int status) { return 0; }
    internal unsafe static int* EpaResultsFile__getStepItems25(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int EpaResultsFile__getStepValue9(EpaResultsFile* h, int time) { return 0; }
    internal unsafe static int EpaResultsFile__getStepItem26(EpaResultsFile* h, int time, int status) { return 0; }
    internal unsafe static int* EpaResultsFile__getStepItems26(EpaResultsFile* h, int time) { return null; }
    internal unsafe static int EpaResultsFile__getStepItem27(EpaResultsFile* h, int time, int status) { return 0; }
    internal unsafe static int* EpaResultsFile__getStepItems27(EpaResultsFile* h, int time) { return null; }
    /// <summary>
    /// Returns a null message pointer for every time and status pair, so a caller must check it
    /// before reading text.
    /// </summary>
    internal unsafe static sbyte* EpaResultsFile__getStepItemMessage(EpaResultsFile* h, int time, int status) { return null; }
    /// <summary>
    /// Returns null for every time.
    /// </summary>
    internal unsafe static sbyte* EpaResultsFile__getStepMessage(EpaResultsFile* h, int time) { return null; }

    /// <summary>
    /// The three entry counts return 0, so a zero-based index loop over any of them does nothing.
    /// </summary>
    internal unsafe static int EpaResultsFile__getEntryCount1(EpaResultsFile* h) { return 0; }
    /// <summary>
    /// index is not range-checked against the count of 0. Any value returns 0.
    /// </summary>
    internal unsafe static int EpaResultsFile__getEntry1(EpaResultsFile* h, int index) { return 0; }
    /// <summary>
    /// Returns null.
    /// </summary>
    internal unsafe static int* EpaResultsFile__getEntries1(EpaResultsFile* h) { return null; }
    internal unsafe static int EpaResultsFile__getEntryCount2(EpaResultsFile* h) { return 0; }
    internal unsafe static int EpaResultsFile__getEntry2(EpaResultsFile* h, int index) { return 0; }
    internal unsafe static int* EpaResultsFile__getEntries2(EpaResultsFile* h) { return null; }
    internal unsafe static int EpaResultsFile__getEntryCount3(EpaResultsFile* h) { return 0; }
    internal unsafe static int EpaResultsFile__getEntry3(EpaResultsFile* h, int index) { return 0; }
    internal unsafe static int* EpaResultsFile__getEntries3(EpaResultsFile* h) { return null; }
    /// <summary>
    /// Returns a null text pointer for any index.
    /// </summary>
    internal unsafe static sbyte* EpaResultsFile__getEntryText(EpaResultsFile* h, int index) { return null; }
    /// <summary>
    /// Returns null.
    /// </summary>
    internal unsafe static sbyte* EpaResultsFile__getEntryTexts(EpaResultsFile* h) { return null; }

    /// <summary>
    /// Unlike the EpaResultsFile version, this returns true regardless of h.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool Epa2ResultsFile__isTransient(Epa2ResultsFile* h) { return true; }
    /// <summary>
    /// Returns true regardless of h.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool Epa2ResultsFile__isExtended(Epa2ResultsFile* h) { return true; }

    /// <summary>
    /// Reads the first four bytes of the definition as its size, so h must be non-null and point at
    /// a block at least four bytes long.
    /// </summary>
    internal unsafe static int EpaResultsArrayDataDefinition__getSize(EpaResultsArrayDataDefinition* h) { return *(int*)h; }
    /// <summary>
    /// Empty body: neither the section nor the stream is touched, and offset is not used.
    /// </summary>
    internal unsafe static void Epa2ResultsElementsSection__read(Epa2ResultsElementsSection* h, long offset, BinaryFileStream* pbfs) { }
    /// <summary>
    /// Takes the size from the first int of the definition in the same way as the array definition
    /// above, with the same rule that h must be non-null.
    /// </summary>
    internal unsafe static int EpaResultsDataDefinition__getSize(EpaResultsDataDefinition* h) { return *(int*)h; }
    /// <summary>
    /// Empty body, so reading the energy section leaves both the struct and the stream position as
    /// they were.
    /// </summary>
    internal unsafe static void Epa2ResultsEnergySection__read(Epa2ResultsEnergySection* h, long offset, BinaryFileStream* pbfs) { }
    /// <summary>
    /// Empty body, so nothing is read at the given offset.
    /// </summary>
    internal unsafe static void EpaResultsDynamicSection__read(EpaResultsDynamicSection* h, long offset, BinaryFileStream* pbfs) { }
    /// <summary>
    /// Empty body. sectionOffset and pbfs are not used.
    /// </summary>
    internal unsafe static void EpaResultsEpilogSection__read(EpaResultsEpilogSection* h, long sectionOffset, BinaryFileStream* pbfs) { }

    /// <summary>
    /// Both numbered feature flags return false without reading h.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool EpaResultsFile__hasFeature1(EpaResultsFile* h) { return false; }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool EpaResultsFile__hasFeature2(EpaResultsFile* h) { return false; }
    /// <summary>
    /// Counts 5 to 12 all return 0.
    /// </summary>
    internal unsafe static int EpaResultsFile__getCount5(EpaResultsFile* h) { return 0; }
    internal unsafe static int EpaResultsFile__getCount6(EpaResultsFile* h) { return 0; }
    internal unsafe static int EpaResultsFile__getCount7(EpaResultsFile* h) { return 0; }
    internal unsafe static int EpaResultsFile__getCount8(EpaResultsFile* h) { return 0; }
    internal unsafe static int EpaResultsFile__getCount9(EpaResultsFile* h) { return 0; }
    internal unsafe static int EpaResultsFile__getCount10(EpaResultsFile* h) { return 0; }
    internal unsafe static int EpaResultsFile__getCount11(EpaResultsFile* h) { return 0; }
    internal unsafe static int EpaResultsFile__getCount12(EpaResultsFile* h) { return 0; }
    /// <summary>
    /// TimesToStep2 to TimesToStep4 return null, like the first accessor of that name.
    /// </summary>
    internal unsafe static std.ei* EpaResultsFile__getTimesToStep2(EpaResultsFile* h) { return null; }
    internal unsafe static std.ei* EpaResultsFile__getTimesToStep3(EpaResultsFile* h) { return null; }
    internal unsafe static std.ei* EpaResultsFile__getTimesToStep4(EpaResultsFile* h) { return null; }
    /// <summary>
    /// Both link text accessors release linkID and return a null sbyte pointer.
    /// </summary>
    internal unsafe static sbyte* EpaResultsFile__getLinkText1(EpaResultsFile* h, CppStateBlock* linkID) { DestroyString(linkID); return null; }
    internal unsafe static sbyte* EpaResultsFile__getLinkText2(EpaResultsFile* h, CppStateBlock* linkID) { DestroyString(linkID); return null; }
    /// <summary>
    /// Releases linkID and returns 0.
    /// </summary>
    internal unsafe static int EpaResultsFile__getLinkValue21(EpaResultsFile* h, CppStateBlock* linkID) { DestroyString(linkID); return 0; }
    /// <summary>
    /// Releases tankID, the same ID ownership rule under a tank name, and returns 0F.
    /// </summary>
    internal unsafe static float EpaResultsFile__getTankValue(EpaResultsFile* h, CppStateBlock* tankID) { DestroyString(tankID); return 0F; }
    /// <summary>
    /// Demand, head and quality lookups each release nodeID and return 0F.
    /// </summary>
    internal unsafe static float EpaResultsFile__getNodeDemand(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0F; }
    internal unsafe static float EpaResultsFile__getNodeHead(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0F; }
    internal unsafe static float EpaResultsFile__getQuality(EpaResultsFile* h, CppStateBlock* nodeID) { DestroyString(nodeID); return 0F; }
    /// <summary>
    /// The all-nodes demand and head arrays are null.
    /// </summary>
    internal unsafe static float* EpaResultsFile__getAllNodesDemand(EpaResultsFile* h) { return null; }
    internal unsafe static float* EpaResultsFile__getAllNodesHead(EpaResultsFile* h) { return null; }
    /// <summary>
    /// Both ID arrays are null int pointers, so they hold no element count.
    /// </summary>
    internal unsafe static int* EpaResultsFile__getAllNodesID(EpaResultsFile* h) { return null; }
    internal unsafe static int* EpaResultsFile__getAllLinksID(EpaResultsFile* h) { return null; }
    /// <summary>
    /// Returns a null std.ei pointer.
    /// </summary>
    internal unsafe static std.ei* EpaResultsFile__getAllTankIndices(EpaResultsFile* h) { return null; }
    /// <summary>
    /// This one-argument overload sits beside the time-taking getPumpEnergy above. It releases
    /// pPumpID and returns 0F.
    /// </summary>
    internal unsafe static float EpaResultsFile__getPumpEnergy(EpaResultsFile* h, CppStateBlock* pPumpID) { DestroyString(pPumpID); return 0F; }
    /// <summary>
    /// The pump summary getters on this and the following lines each release pPumpID and return 0F.
    /// </summary>
    internal unsafe static float EpaResultsFile__getAvgEfficiency(EpaResultsFile* h, CppStateBlock* pPumpID) { DestroyString(pPumpID); return 0F; }
    internal unsafe static float EpaResultsFile__getCostPerVolume(EpaResultsFile* h, CppStateBlock* pPumpID) { DestroyString(pPumpID); return 0F; }
    internal unsafe static float EpaResultsFile__getPeakKw(EpaResultsFile* h, CppStateBlock* pPumpID) { DestroyString(pPumpID); return 0F; }
    internal unsafe static float EpaResultsFile__getKwHour(EpaResultsFile* h, CppStateBlock* pPumpID) { DestroyString(pPumpID); return 0F; }
    internal unsafe static float EpaResultsFile__getPumpValue(EpaResultsFile* h, CppStateBlock* pPumpID) { DestroyString(pPumpID); return 0F; }
    /// <summary>
    /// Takes no ID, so nothing is released, and it returns 0F.
    /// </summary>
    internal unsafe static float EpaResultsFile__getEnergySummaryValue(EpaResultsFile* h) { return 0F; }
    /// <summary>
    /// Results arrays 4 to 9 are null like arrays 1 to 3.
    /// </summary>
    internal unsafe static float* EpaResultsFile__getResultsArray4(EpaResultsFile* h) { return null; }
    internal unsafe static float* EpaResultsFile__getResultsArray5(EpaResultsFile* h) { return null; }
    internal unsafe static float* EpaResultsFile__getResultsArray6(EpaResultsFile* h) { return null; }
    internal unsafe static float* EpaResultsFile__getResultsArray7(EpaResultsFile* h) { return null; }
    internal unsafe static float* EpaResultsFile__getResultsArray8(EpaResultsFile* h) { return null; }
    internal unsafe static float* EpaResultsFile__getResultsArray9(EpaResultsFile* h) { return null; }

    /// <summary>
    /// Empty body: the strings section stays as the caller left it.
    /// </summary>
    internal unsafe static void EpaResultsStringsSection__read(EpaResultsStringsSection* h, long offset, BinaryFileStream* pbfs) { }
    /// <summary>
    /// Empty body, so neither the section nor the stream is touched.
    /// </summary>
    internal unsafe static void Wtrc41ResultsElementsSection__read(Wtrc41ResultsElementsSection* h, long offset, BinaryFileStream* pbfs) { }
    /// <summary>
    /// Returns true regardless of h, where EpaResultsFile returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool Wtrc41ResultsFile__isResultsFile(Wtrc41ResultsFile* h) { return true; }
    /// <summary>
    /// Returns true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool Wtrc41ResultsFile__isTransient(Wtrc41ResultsFile* h) { return true; }
    /// <summary>
    /// Returns true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool Wtrc41ResultsFile__isExtended(Wtrc41ResultsFile* h) { return true; }
    /// <summary>
    /// Returns -1 regardless of h. A caller that uses it as a zero-based array index must check for
    /// a negative value first.
    /// </summary>
    internal unsafe static int Wtrc41ResultsFile__getIndex(Wtrc41ResultsFile* h) { return -1; }
    /// <summary>
    /// Empty body. offset and pbfs are not used.
    /// </summary>
    internal unsafe static void Wtrc41ResultsFireFlowSection__read(Wtrc41ResultsFireFlowSection* h, long offset, BinaryFileStream* pbfs) { }
    /// <summary>
    /// Empty body. sectionOffset is not used.
    /// </summary>
    internal unsafe static void Wtrc41ResultsTimeStepsSection__read(Wtrc41ResultsTimeStepsSection* h, long sectionOffset, BinaryFileStream* pbfs) { }
    /// <summary>
    /// Returns true regardless of h.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool Wtrc45ResultsFile__isTransient(Wtrc45ResultsFile* h) { return true; }
    /// <summary>
    /// Returns true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool Wtrc45ResultsFile__isExtended(Wtrc45ResultsFile* h) { return true; }
    /// <summary>
    /// Empty body, the same as the Wtrc41 fire-flow read.
    /// </summary>
    internal unsafe static void Wtrc45ResultsFireFlowSection__read(Wtrc45ResultsFireFlowSection* h, long offset, BinaryFileStream* pbfs) { }
    /// <summary>
    /// Empty body.
    /// </summary>
    internal unsafe static void Wtrc70ResultsFlowSummarySection__read(Wtrc70ResultsFlowSummarySection* h, long offset, BinaryFileStream* pbfs) { }
    /// <summary>
    /// Empty body, so the stream position is left as it was.
    /// </summary>
    internal unsafe static void Wtrc80ResultsAdditionalTimeStepConvergenceInformationSection__read(Wtrc80ResultsAdditionalTimeStepConvergenceInformationSection* h, long offset, BinaryFileStream* pbfs) { }
    /// <summary>
    /// Empty body.
    /// </summary>
    internal unsafe static void Wtrc80ResultsBasicTimeStepInformationSection__read(Wtrc80ResultsBasicTimeStepInformationSection* h, long offset, BinaryFileStream* pbfs) { }
    /// <summary>
    /// Empty body. Like every section read method here, it takes a section pointer, an offset and a
    /// stream but uses none of them.
    /// </summary>
    internal unsafe static void Wtrc80ResultsStatusMessagesSection__read(Wtrc80ResultsStatusMessagesSection* h, long offset, BinaryFileStream* pbfs) { }
}

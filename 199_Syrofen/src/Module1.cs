/*
 * Bridges native COM and ATL objects, read as raw memory at fixed byte offsets, to managed
 * application objects and the current domain project. Managed handlers and managers stay alive
 * through GCHandle slots embedded in the native structures. An Alloc helper fills a slot, Set
 * retargets it, Get reads it and Free releases it, and they must run in that order. Most
 * project-facing methods fetch the ApplicationManager from such a slot and work inside try/catch;
 * on an exception they show the message as a warning and return EFail or SFalse. The remaining
 * helpers handle reference counts, critical sections, registry writes, growable string maps,
 * inline-or-heap buffers and a tree keyed by project handle pointers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Syrofen.ComInterfaces;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Melrevik.Application;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.StormSewerProduct.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using ApplicationManager = Syrofen.Melrevik.AutoCAD.ApplicationManager;
using FrameworkUIEventsBase = Syrofen.Melrevik.AutoCAD.FrameworkUIEventsBase;

internal unsafe partial class Module1
{
    /// <summary>
    /// HRESULT values handed back to COM callers. 0 is success. SFalse (1) marks a handled failure
    /// or a negative answer. The 0x8... codes are the standard failure codes their names carry.
    /// </summary>
    private const int SFalse = 1;
    private const int EFail = unchecked((int)0x80004005);
    private const int ENotImpl = unchecked((int)0x80004001);
    private const int EOutOfMemory = unchecked((int)0x8007000E);
    private const int EInvalidArg = unchecked((int)0x80070057);
    private const int EArithmeticOverflow = unchecked((int)0x80070216);

    /// <summary>
    /// Element type ids whose topology and physical fields RemapElementReferences rewrites.
    /// CommandElementTypeId is the key under which ExecuteCommandByElements2 files the id list for
    /// its special commands.
    /// </summary>
    private const int PumpElementTypeId = 68;
    private const int VariableSpeedPumpBatteryElementTypeId = 72;
    private const int CommandElementTypeId = (int)DomainElementType.DomainObjects;
    /// <summary>
    /// Cast to StandardNumericFormatters in GetDrawingOptions; the lowercased enum name becomes the
    /// key into the project's numeric presentation manager.
    /// </summary>
    private const int ScaleFormatter = 7;

    /// <summary>
    /// Follows the COM VARIANT_BOOL convention: true is -1 (all bits set) and false is 0. The
    /// setters below treat only -1 as true, so a caller passing 1 turns the option off.
    /// </summary>
    private static short ToVariantBool(bool value)
    {
        return value ? (short)-1 : (short)0;
    }

    /// <summary>
    /// Plain, non-atomic increment of a 32-bit count stored at a byte offset inside a native
    /// object. It returns the new value, so a count of 1 becomes 2 and 2 is returned.
    /// </summary>
    private static uint IncrementCounter(void* target, int offset)
    {
        int* counter = (int*)((byte*)target + offset);
        *counter = *counter + 1;
        return (uint)*counter;
    }

    /// <summary>
    /// Stores a new normal GCHandle as an IntPtr in the pointer-sized slot, which keeps target
    /// reachable from native memory until FreeHandle runs. The Alloc*Handle wrappers pass null here
    /// and supply the real target later through SetHandleTarget.
    /// </summary>
    private static void AllocHandle(void* slot, object target)
    {
        *(IntPtr*)slot = GCHandle.ToIntPtr(GCHandle.Alloc(target));
    }

    /// <summary>
    /// Frees the handle held in the slot and zeroes the slot. On a slot that was never allocated or
    /// was already freed, the slot holds zero and GCHandle.FromIntPtr throws.
    /// </summary>
    private static void FreeHandle(void* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)slot);
        handle.Free();
        *(IntPtr*)slot = IntPtr.Zero;
    }

    /// <summary>
    /// Retargets the existing handle in place instead of allocating a new one, so the slot must
    /// already hold a handle from AllocHandle.
    /// </summary>
    private static void SetHandleTarget(void* slot, object target)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)slot);
        handle.Target = target;
    }

    /// <summary>
    /// Reads the handle's current target and casts it to T. An empty handle yields null for
    /// reference types; a target of another type throws InvalidCastException.
    /// </summary>
    private static T GetHandleTarget<T>(void* slot)
    {
        return (T)GCHandle.FromIntPtr(*(IntPtr*)slot).Target;
    }

    /// <summary>
    /// Maps a CRT error number returned by the *_s functions to an HRESULT passed to awq. 0 and 80
    /// (truncation) return quietly. 12 becomes EOutOfMemory, 22 and 34 become EInvalidArg, and any
    /// other value becomes EFail.
    /// </summary>
    private static void ThrowOnCrtError(int error)
    {
        switch (error)
        {
            case 0:
            case 80:
                return;
            case 12:
                awq(EOutOfMemory);
                break;
            case 22:
            case 34:
                awq(EInvalidArg);
                break;
            default:
                awq(EFail);
                break;
        }
    }

    /// <summary>
    /// Each SetFeatureFlagNNN passes its own fixed number, bRegister and a zero to axk together
    /// with the module-level rf; only the number differs between them.
    /// </summary>
    internal static int SetFeatureFlag102(int bRegister)
    {
        return axk(rf, 102u, bRegister, 0);
    }

    internal static int SetFeatureFlag112(int bRegister)
    {
        return axk(rf, 112u, bRegister, 0);
    }

    /// <summary>
    /// Returns the signed-in account name as a new BSTR in *name, which the caller owns and frees
    /// with SysFreeString. Any exception, for example a null model along the chain, is shown as a
    /// warning. It then returns SFalse rather than a failure code and leaves *name unset.
    /// </summary>
    internal static int GetConnectUsername(CCONNECTClientManager* e, char** name)
    {
        try
        {
            IntPtr bstr = Marshal.StringToBSTR(((SyrofenParentFormModel)GetApplicationManager(pgComComponent).ProductParentFormModel).CONNECTClientControlModel.Username);
            *name = (char*)bstr.ToPointer();
        }
        catch (Exception ex)
        {
            GetApplicationManager(pgComComponent).ShowWarning(ex.Message);
            return SFalse;
        }
        return 0;
    }

    /// <summary>
    /// Same contract as GetConnectUsername, but for the account e-mail.
    /// </summary>
    internal static int GetConnectEmail(CCONNECTClientManager* e, char** email)
    {
        try
        {
            IntPtr bstr = Marshal.StringToBSTR(((SyrofenParentFormModel)GetApplicationManager(pgComComponent).ProductParentFormModel).CONNECTClientControlModel.Email);
            *email = (char*)bstr.ToPointer();
        }
        catch (Exception ex)
        {
            GetApplicationManager(pgComComponent).ShowWarning(ex.Message);
            return SFalse;
        }
        return 0;
    }

    /// <summary>
    /// Counts as signed in only when the status equals the enum's default value; every other status
    /// reports VARIANT false (0).
    /// </summary>
    internal static int GetConnectSignedIn(CCONNECTClientManager* e, short* isSignedIn)
    {
        try
        {
            CONNECTClientStatus status = ((SyrofenParentFormModel)GetApplicationManager(pgComComponent).ProductParentFormModel).CONNECTClientControlModel.CONNECTClientStatus;
            *isSignedIn = ToVariantBool(status == default(CONNECTClientStatus));
        }
        catch (Exception ex)
        {
            GetApplicationManager(pgComComponent).ShowWarning(ex.Message);
            return SFalse;
        }
        return 0;
    }

    /// <summary>
    /// Returns no description string; the other Get*Description methods return null in the same
    /// way.
    /// </summary>
    internal static sbyte* GetObjectDescription()
    {
        return null;
    }

    /// <summary>
    /// Branches on whether pv is null, handing riid and ppv to aqt with a null first argument or to
    /// aqu with pv. Every other Create*Instance method uses the same two-way split with its own
    /// pair of helpers.
    /// </summary>
    internal static int QueryInterfaceForObject(void* pv, _GUID* riid, void** ppv)
    {
        return pv == null ? aqt(null, riid, ppv) : aqu(pv, riid, ppv);
    }

    internal static sbyte* GetObjectDescription2()
    {
        return null;
    }

    internal static int CreateObjectInstance2(void* pv, _GUID* riid, void** ppv)
    {
        return pv == null ? aqv(null, riid, ppv) : aqw(pv, riid, ppv);
    }

    /// <summary>
    /// Initializes the critical section embedded at offset 4 with a spin count of zero. It then
    /// sets the byte 24 bytes into the section (offset 28 of the object) as the flag
    /// DeleteAutoCriticalSection checks. A failure that maps to a negative HRESULT returns early
    /// with the flag clear. If GetLastError reported 0, hr stays 0 and the flag is set anyway.
    /// </summary>
    internal static int InitCriticalSectionForAtl(ATL.aj* e)
    {
        byte* section = (byte*)e + 4;
        int hr = 0;
        if (InitializeCriticalSectionAndSpinCount((_RTL_CRITICAL_SECTION*)section, 0u) == 0)
        {
            hr = GetLastErrorHResult();
            if (hr < 0)
            {
                return hr;
            }
        }
        section[24] = 1;
        return hr;
    }

    /// <summary>
    /// The AddRef variants differ only in where each native object keeps its counter: offset 36
    /// here, and offset 4, 8 or 28 in the others.
    /// </summary>
    internal static uint AddRefAtlObject(ATL.al* e)
    {
        return IncrementCounter(e, 36);
    }

    internal static uint AddRefAtlModule(ATL.am* e)
    {
        return IncrementCounter(e, 4);
    }

    internal static uint AddRefAo(ATL.ao* e)
    {
        return IncrementCounter(e, 8);
    }

    internal static uint AddRefAp(ATL.ap* e)
    {
        return IncrementCounter(e, 4);
    }

    internal static void ReleaseComponentObject(ATL.an* e)
    {
        bij((CSyrofenComponent*)e);
    }

    /// <summary>
    /// Clears the flag before deleting, so a second call sees 0 and does not delete the section
    /// twice. A section whose initialization returned early is never deleted.
    /// </summary>
    internal static void DeleteAutoCriticalSection(ATL.aj* e)
    {
        byte* section = (byte*)e + 4;
        if (section[24] != 0)
        {
            section[24] = 0;
            DeleteCriticalSection((_RTL_CRITICAL_SECTION*)section);
        }
    }

    internal static ATL._ATL_CATMAP_ENTRY* GetCategoryMap()
    {
        return null;
    }

    /// <summary>
    /// Compares the GUID as four 32-bit words against the fixed constants shown and returns 1 only
    /// on an exact match, otherwise 0.
    /// </summary>
    internal static int IsNullGuid(_GUID* rguid1)
    {
        int* guid = (int*)rguid1;
        return guid[0] == 0 && guid[1] == 0 && guid[2] == 192 && guid[3] == 1174405120 ? 1 : 0;
    }

    /// <summary>
    /// Compares all 16 bytes as four ints; the result matches the byte loop in IsEqualGUID.
    /// </summary>
    internal static int InlineIsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        int* left = (int*)rguid1;
        int* right = (int*)rguid2;
        return left[0] == right[0] && left[1] == right[1] && left[2] == right[2] && left[3] == right[3] ? 1 : 0;
    }

    /// <summary>
    /// The registrar object's IUnknown methods are stubs. QueryInterface reports ENotImpl, AddRef
    /// returns 1 and Release returns 0 without touching any count, so the object's lifetime does
    /// not depend on them.
    /// </summary>
    internal static int RegObjectQueryInterface(ATL.CRegObject* e, _GUID* riid, void** ppv)
    {
        return ENotImpl;
    }

    internal static uint RegObjectAddRef(ATL.CRegObject* e)
    {
        return 1u;
    }

    internal static uint RegObjectRelease(ATL.CRegObject* e)
    {
        return 0u;
    }

    /// <summary>
    /// The string map keeps a key-pointer array at offset 0, a value-pointer array at offset 4 and
    /// the entry count at offset 8. Only the arrays are freed, not the strings they point to. The
    /// count is then reset so the map reads as empty.
    /// </summary>
    internal static void FreeStringMap(ATL.ck* e)
    {
        void** keys = (void**)e;
        if (*keys != null)
        {
            free(*keys);
            *keys = null;
        }
        void** values = (void**)((byte*)e + 4);
        if (*values != null)
        {
            free(*values);
            *values = null;
        }
        *(int*)((byte*)e + 8) = 0;
    }

    /// <summary>
    /// The registrar's replacement table lives at offset 4 of the object, and that address is what
    /// auu receives.
    /// </summary>
    internal static int ClearRegObjectReplacements(ATL.CRegObject* e)
    {
        return auu((ATL.CExpansionVector*)((byte*)e + 4));
    }

    /// <summary>
    /// maxSize counts wide characters and the shift doubles it to bytes. The copy size is
    /// length*2+2, so the terminator is included. For "ab" with maxSize 3, six bytes go into a
    /// six-byte destination and the result is true. With maxSize 2, memcpy_s rejects the copy and
    /// the result is false.
    /// </summary>
    internal static bool CopyWideStringSafe(char* dest, uint maxSize, char* src)
    {
        int length = lstrlenW(src);
        return memcpy_s(dest, maxSize << 1, src, (uint)(length * 2 + 2)) == 0;
    }

    /// <summary>
    /// Hands the owned pointer to buc and nulls the field afterwards, so the object no longer
    /// refers to the released block. FreeCqBuffer does the same for its type.
    /// </summary>
    internal static void FreeBuffer(ATL.cp* e)
    {
        void** buffer = (void**)e;
        buc(*buffer);
        *buffer = null;
    }

    internal static void FreeCqBuffer(ATL.cq* e)
    {
        void** buffer = (void**)e;
        buc(*buffer);
        *buffer = null;
    }

    /// <summary>
    /// Empty hooks: nothing is destroyed when SetStringMapEntry abandons a store.
    /// </summary>
    internal static void DestroyMapKey(void* element, sbyte** key)
    {
    }

    internal static void DestroyMapValue(void* element, char** value)
    {
    }

    /// <summary>
    /// Writes the key and value pointers into slot nIndex of the two arrays, which must already
    /// have room; AddStringMapEntry arranges that. The keyStored and valueStored flags call the
    /// destroy hooks only if an assignment is interrupted, and those hooks are empty.
    /// </summary>
    internal static void SetStringMapEntry(ATL.ck* e, int nIndex, sbyte** key, char** val)
    {
        sbyte** keys = *(sbyte***)e;
        sbyte** keySlot = keys + nIndex;
        bool keyStored = false;
        try
        {
            if (keySlot != null)
            {
                *keySlot = *key;
            }
            keyStored = true;
        }
        finally
        {
            if (!keyStored)
            {
                DestroyMapKey(keySlot, keys + nIndex);
            }
        }

        char** values = *(char***)((byte*)e + 4);
        char** valueSlot = values + nIndex;
        bool valueStored = false;
        try
        {
            if (valueSlot != null)
            {
                *valueSlot = *val;
            }
            valueStored = true;
        }
        finally
        {
            if (!valueStored)
            {
                DestroyMapValue(valueSlot, values + nIndex);
            }
        }
    }

    /// <summary>
    /// Grows both arrays by one 4-byte pointer with _recalloc, stores the pair at the old count,
    /// then bumps the count. A map of 2 entries is reallocated to 3 slots and index 2 is written.
    /// Returns 1 on success and 0 if either allocation fails. If only the value array fails, the
    /// enlarged key array is already saved but the count is unchanged, so the map keeps its old
    /// size.
    /// </summary>
    internal static int AddStringMapEntry(ATL.ck* e, sbyte** key, char** val)
    {
        int* count = (int*)((byte*)e + 8);
        sbyte** keys = (sbyte**)_recalloc(*(void**)e, (uint)(*count + 1), 4u);
        if (keys == null)
        {
            return 0;
        }
        *(sbyte***)e = keys;
        char** values = (char**)_recalloc(*(void**)((byte*)e + 4), (uint)(*count + 1), 4u);
        if (values == null)
        {
            return 0;
        }
        *(char***)((byte*)e + 4) = values;
        SetStringMapEntry(e, *count, key, val);
        *count = *count + 1;
        return 1;
    }

    internal static void FreeStringBuffer(ATL.cr* e)
    {
        free(*(void**)e);
    }

    /// <summary>
    /// The pointer at offset 0 targets either the inline storage starting at offset 4 or a heap
    /// block. Only the heap case is freed, matching the choice AllocateStringElements made.
    /// </summary>
    internal static void ReleaseStringBuffer(ATL.cr* e)
    {
        if (*(byte**)e != (byte*)e + 4)
        {
            FreeStringBuffer(e);
        }
    }

    /// <summary>
    /// Turns GetLastError into an HRESULT through HResultFromWin32; for example, error 5 becomes
    /// 0x80070005.
    /// </summary>
    internal static int GetLastErrorHResult()
    {
        return HResultFromWin32(GetLastError());
    }

    /// <summary>
    /// Heap path for large requests. If malloc fails, awq receives EOutOfMemory and the pointer
    /// field is then set to the null result.
    /// </summary>
    internal static void AllocateStringBuffer(ATL.cr* e, uint nBytes)
    {
        sbyte* buffer = (sbyte*)malloc(nBytes);
        if (buffer == null)
        {
            awq(EOutOfMemory);
        }
        *(sbyte**)e = buffer;
    }

    /// <summary>
    /// Requests above 1024 elements go to the heap. Requests up to 1024 reuse the inline storage at
    /// offset 4 with no allocation. So 1025 calls malloc(1025), while 1024 returns the inline
    /// address, which ReleaseStringBuffer later recognizes and does not free.
    /// </summary>
    internal static sbyte* AllocateStringElements(ATL.cr* e, uint nElements)
    {
        if (nElements > 1024u)
        {
            AllocateStringBuffer(e, nElements);
        }
        else
        {
            *(byte**)e = (byte*)e + 4;
        }
        return *(sbyte**)e;
    }

    /// <summary>
    /// Parse-buffer layout: current length at offset 0, capacity at 4 and the CoTaskMem block at 8.
    /// Capacities below 100 are raised to 1000, so 50 gives a 1000-byte buffer while 100 stays 100.
    /// The first byte is zeroed to start an empty string. A failed allocation leaves a null pointer
    /// with the capacity still recorded.
    /// </summary>
    internal static ATL.CRegParser.CParseBuffer* InitParseBuffer(ATL.CRegParser.CParseBuffer* e, int nInitial)
    {
        if (nInitial < 100)
        {
            nInitial = 1000;
        }
        *(int*)e = 0;
        *(int*)((byte*)e + 4) = nInitial;
        void* buffer = CoTaskMemAlloc((uint)nInitial);
        *(void**)((byte*)e + 8) = buffer;
        if (buffer != null)
        {
            *(sbyte*)buffer = 0;
        }
        return e;
    }

    /// <summary>
    /// Releases the block with CoTaskMemFree, matching CoTaskMemAlloc in InitParseBuffer and
    /// CoTaskMemRealloc in ReallocChecked.
    /// </summary>
    internal static void FreeParseBuffer(ATL.CRegParser.CParseBuffer* e)
    {
        CoTaskMemFree(*(void**)((byte*)e + 8));
    }

    /// <summary>
    /// Multibyte-aware substring search that returns the first occurrence of _P in _S, or null.
    /// </summary>
    internal static sbyte* _tcsstr(sbyte* _S, sbyte* _P)
    {
        return (sbyte*)_mbsstr((byte*)_S, (byte*)_P);
    }

    /// <summary>
    /// Multiplies in 64 bits so the overflow test is exact. For example, 70000 elements of 70000
    /// bytes is 4,900,000,000, which is above uint.MaxValue, so null is returned and no
    /// reallocation is attempted.
    /// </summary>
    internal static void* ReallocChecked(void* pvMemory, uint nCount, uint nSize)
    {
        ulong size = (ulong)nCount * nSize;
        if (size > uint.MaxValue)
        {
            return null;
        }
        return CoTaskMemRealloc(pvMemory, (uint)size);
    }

    /// <summary>
    /// Copy helper that routes any memcpy_s error through ThrowOnCrtError instead of returning it.
    /// </summary>
    internal static void CheckedMemCopy(void* _S1, uint _S1max, void* _S2, uint _N)
    {
        ThrowOnCrtError(memcpy_s(_S1, _S1max, _S2, _N));
    }

    /// <summary>
    /// Appends exactly one character, which may span several bytes in a multibyte code page.
    /// CharNextA measures its width and avs performs the append.
    /// </summary>
    internal static int AppendParseChar(ATL.CRegParser.CParseBuffer* e, sbyte* pch)
    {
        int length = (int)(CharNextA(pch) - pch);
        return avs(e, pch, length);
    }

    /// <summary>
    /// Steps with CharNextA so that a trailing byte of a double-byte character is never taken for
    /// ch. Returns the first match, or null when lpsz is null or ch does not occur; searching for 0
    /// also gives null because the loop stops at the terminator.
    /// </summary>
    internal static sbyte* FindCharInString(sbyte* lpsz, sbyte ch)
    {
        if (lpsz == null)
        {
            return null;
        }
        while (*lpsz != 0)
        {
            if (*lpsz == ch)
            {
                return lpsz;
            }
            lpsz = CharNextA(lpsz);
        }
        return null;
    }

    /// <summary>
    /// Writes one string value with its terminator counted, so "abc" stores 4 bytes. A null string
    /// returns Win32 code 13 without calling the registry. Results are Win32 codes, not HRESULTs.
    /// </summary>
    internal static int SetRegistryStringValue(ATL.CRegKey* e, sbyte* pszValueName, sbyte* pszValue, uint dwType)
    {
        if (pszValue == null)
        {
            return 13;
        }
        return RegSetValueExA(*(HKEY__**)e, pszValueName, 0u, dwType, (byte*)pszValue, (uint)(lstrlenA(pszValue) + 1));
    }

    internal static void FreeCvBuffer(ATL.cv* e)
    {
        free(*(void**)e);
    }

    /// <summary>
    /// Uses the same inline-or-heap rule as ReleaseStringBuffer, for the buffer type whose inline
    /// storage also starts at offset 4.
    /// </summary>
    internal static void ReleaseCvBuffer(ATL.cv* e)
    {
        if (*(byte**)e != (byte*)e + 4)
        {
            FreeCvBuffer(e);
        }
    }

    internal static void AllocateCvBuffer(ATL.cv* e, uint nBytes)
    {
        sbyte* buffer = (sbyte*)malloc(nBytes);
        if (buffer == null)
        {
            awq(EOutOfMemory);
        }
        *(sbyte**)e = buffer;
    }

    /// <summary>
    /// Same scheme as AllocateStringElements, but the inline storage is used for up to 256
    /// elements; 257 or more go to malloc.
    /// </summary>
    internal static sbyte* AllocateCvElements(ATL.cv* e, uint nElements)
    {
        if (nElements > 256u)
        {
            AllocateCvBuffer(e, nElements);
        }
        else
        {
            *(byte**)e = (byte*)e + 4;
        }
        return *(sbyte**)e;
    }

    /// <summary>
    /// Sums the lengths of consecutive NUL-terminated strings until it meets an empty one, counting
    /// that final terminator. For "a\0bc\0\0" the lengths are 2, 3 and 1, so 6 bytes are written as
    /// value type 7, the registry multi-string type. The input must end with an empty string, or
    /// the scan runs past the data.
    /// </summary>
    internal static int SetRegistryMultiString(ATL.CRegKey* e, sbyte* pszValueName, sbyte* pszValue)
    {
        if (pszValue == null)
        {
            return 13;
        }
        uint total = 0u;
        uint length;
        sbyte* current = pszValue;
        do
        {
            length = (uint)(lstrlenA(current) + 1);
            current += length;
            total += length;
        }
        while (length != 1u);
        return RegSetValueExA(*(HKEY__**)e, pszValueName, 0u, 7u, (byte*)pszValue, total);
    }

    /// <summary>
    /// Multiplies in 64 bits and rejects any result outside the int range. 65536*65536 = 4294967296
    /// returns EArithmeticOverflow and leaves *piResult unchanged, while 46340*46340 = 2147395600
    /// fits.
    /// </summary>
    internal static int MultiplyIntChecked(int* piResult, int iLeft, int iRight)
    {
        long product = (long)iLeft * iRight;
        if (product < int.MinValue || product > int.MaxValue)
        {
            return EArithmeticOverflow;
        }
        *piResult = (int)product;
        return 0;
    }

    /// <summary>
    /// Checks headroom before adding. With tLeft 4294967290, a tRight of 5 fits (result 4294967295)
    /// but 6 overflows and leaves *ptResult unchanged.
    /// </summary>
    internal static int AddUIntChecked(uint* ptResult, uint tLeft, uint tRight)
    {
        if (uint.MaxValue - tLeft < tRight)
        {
            return EArithmeticOverflow;
        }
        *ptResult = tLeft + tRight;
        return 0;
    }

    /// <summary>
    /// Allocates the request plus an 8-byte header and links the header onto the singly linked list
    /// whose head is stored at offset 0 of e. It returns the address just past the header, and the
    /// list lets every block be found again later. A request within 8 of uint.MaxValue sends
    /// EArithmeticOverflow to awq and leaves size at 0. A failed malloc returns null and leaves the
    /// list as it was.
    /// </summary>
    internal static void* AllocSafeBuffer(ATL._ATL_SAFE_ALLOCA_IMPL.cw* e, uint nRequestedSize)
    {
        uint size = 0u;
        if (uint.MaxValue - nRequestedSize >= 8u)
        {
            size = nRequestedSize + 8u;
        }
        else
        {
            awq(EArithmeticOverflow);
        }
        void** node = (void**)malloc(size);
        if (node == null)
        {
            return null;
        }
        *node = *(void**)e;
        *(void**)e = node;
        return (byte*)node + 8;
    }

    internal static void FreeCxBuffer(ATL.cx* e)
    {
        free(*(void**)e);
    }

    /// <summary>
    /// Frees only when the pointer has moved off the inline storage at offset 4, matching
    /// AllocateCxElements.
    /// </summary>
    internal static void ReleaseCxBuffer(ATL.cx* e)
    {
        if (*(byte**)e != (byte*)e + 4)
        {
            FreeCxBuffer(e);
        }
    }

    internal static void AllocateCxBuffer(ATL.cx* e, uint nBytes)
    {
        byte* buffer = (byte*)malloc(nBytes);
        if (buffer == null)
        {
            awq(EOutOfMemory);
        }
        *(byte**)e = buffer;
    }

    /// <summary>
    /// Byte buffer with the same 256-element threshold as AllocateCvElements; larger requests are
    /// heap-allocated through AllocateCxBuffer.
    /// </summary>
    internal static byte* AllocateCxElements(ATL.cx* e, uint nElements)
    {
        if (nElements > 256u)
        {
            AllocateCxBuffer(e, nElements);
        }
        else
        {
            *(byte**)e = (byte*)e + 4;
        }
        return *(byte**)e;
    }

    /// <summary>
    /// Converts one ASCII hex digit: '7' gives 7, and 'B' or 'b' gives 11. Every other character
    /// gives 0, so invalid input looks the same as '0'.
    /// </summary>
    internal static byte HexDigitToByte(sbyte ch)
    {
        if (ch >= '0' && ch <= '9')
        {
            return (byte)(ch - '0');
        }
        if (ch >= 'A' && ch <= 'F')
        {
            return (byte)(ch - 'A' + 10);
        }
        if (ch >= 'a' && ch <= 'f')
        {
            return (byte)(ch - 'a' + 10);
        }
        return 0;
    }

    /// <summary>
    /// Returns 0 after a full copy and 80 when _mbsnbcpy_s truncated, so the caller can detect
    /// truncation. Any other error goes through ThrowOnCrtError, after which 0 is returned.
    /// </summary>
    internal static int CheckedMbsCopy(sbyte* _Dest, uint _SizeInChars, sbyte* _Source, uint _Count)
    {
        int error = _mbsnbcpy_s((byte*)_Dest, _SizeInChars, (byte*)_Source, _Count);
        if (error == 0 || error == 80)
        {
            return error;
        }
        ThrowOnCrtError(error);
        return 0;
    }

    /// <summary>
    /// Closes the key if one is open, nulls the handle and clears the field at offset 4. Returns
    /// RegCloseKey's result, or 0 when nothing was open. ReleaseRegistryKey does the same but
    /// discards the result.
    /// </summary>
    internal static int CloseRegistryKey(ATL.CRegKey* e)
    {
        int result = 0;
        HKEY__** key = (HKEY__**)e;
        if (*key != null)
        {
            result = RegCloseKey(*key);
            *key = null;
        }
        *(int*)((byte*)e + 4) = 0;
        return result;
    }

    internal static void ReleaseRegistryKey(ATL.CRegKey* e)
    {
        HKEY__** key = (HKEY__**)e;
        if (*key != null)
        {
            RegCloseKey(*key);
            *key = null;
        }
        *(int*)((byte*)e + 4) = 0;
    }

    /// <summary>
    /// When a transaction pointer is stored at offset 8, deletion goes through axa with it;
    /// otherwise plain RegDeleteKeyA is used. In both cases the subkey is relative to the handle at
    /// offset 0.
    /// </summary>
    internal static int DeleteRegistrySubKey(ATL.CRegKey* e, sbyte* lpszSubKey)
    {
        void* transaction = *(void**)((byte*)e + 8);
        if (transaction != null)
        {
            return axa(transaction, *(HKEY__**)e, lpszSubKey);
        }
        return RegDeleteKeyA(*(HKEY__**)e, lpszSubKey);
    }

    /// <summary>
    /// Zero and values already negative as ints pass through unchanged. A positive Win32 code keeps
    /// its low 16 bits under the 0x80070000 prefix, so 2 becomes 0x80070002 and 0x12345 becomes
    /// 0x80072345.
    /// </summary>
    internal static int HResultFromWin32(uint nError)
    {
        if ((int)nError <= 0)
        {
            return (int)nError;
        }
        return (int)(nError & 65535u | 2147942400u);
    }

    internal static int SetFeatureFlag113(int bRegister)
    {
        return axk(rf, 113u, bRegister, 0);
    }

    internal static sbyte* GetObjectDescription3()
    {
        return null;
    }

    internal static int CreateObjectInstance3(void* pv, _GUID* riid, void** ppv)
    {
        return pv == null ? axq(null, riid, ppv) : axr(pv, riid, ppv);
    }

    internal static uint AddRefDg(ATL.dg* e)
    {
        return IncrementCounter(e, 8);
    }

    internal static uint AddRefDh(ATL.dh* e)
    {
        return IncrementCounter(e, 4);
    }

    internal static int SetFeatureFlag103(int bRegister)
    {
        return axk(rf, 103u, bRegister, 0);
    }

    /// <summary>
    /// Clears the byte at offset 16, then fills the GCHandle slot at offset 20 with a new handler
    /// and wires it up in order. The component comes first, the native back-reference at offset 12
    /// next, and event hookup last. The slot must already hold a handle from AllocSinglePickHandle,
    /// because SetSinglePickTarget only retargets it.
    /// </summary>
    internal static int InitSinglePick(CSinglePick* e)
    {
        *((byte*)e + 16) = 0;
        dr* handle = (dr*)((byte*)e + 20);
        SetSinglePickTarget(handle, new SinglePickHandler());
        GetSinglePickTarget(handle).SetValueByComponent(pgComComponent);
        GetSinglePickTarget(handle).SetReferenceByComponent((AcadInterop.CSinglePickBase*)((byte*)e + 12));
        GetSinglePickTarget(handle).InitializeEvents();
        return 0;
    }

    /// <summary>
    /// Treats e itself as the handle slot and frees it.
    /// </summary>
    internal static void ReleaseSinglePickHandle(AcadInterop.CSinglePickBase* e)
    {
        FreeSinglePickHandle((dr*)e);
    }

    internal static int SetFeatureFlag104(int bRegister)
    {
        return axk(rf, 104u, bRegister, 0);
    }

    /// <summary>
    /// Same sequence as InitSinglePick, with the handle slot at offset 28 and the back-reference at
    /// offset 12.
    /// </summary>
    internal static int InitMultiplePick(CMultiplePick* e)
    {
        *((byte*)e + 16) = 0;
        ds* handle = (ds*)((byte*)e + 28);
        SetMultiPickTarget(handle, new MultiPickHandler());
        GetMultiPickTarget(handle).SetValueByComponent(pgComComponent);
        GetMultiPickTarget(handle).SetReferenceByComponent((AcadInterop.CMultiPickBase*)((byte*)e + 12));
        GetMultiPickTarget(handle).InitializeEvents();
        return 0;
    }

    internal static void ReleaseMultiPickHandle(AcadInterop.CMultiPickBase* e)
    {
        FreeMultiPickHandle((ds*)e);
    }

    /// <summary>
    /// Stores the flag at offset 8 without touching any handler, unlike SetMultipleSelectExEnabled.
    /// </summary>
    internal static void SetMultiSelectExFlag(AcadInterop.CMultiSelectExBase* e, bool bVal)
    {
        *(bool*)((byte*)e + 8) = bVal;
    }

    internal static int SetFeatureFlag106(int bRegister)
    {
        return axk(rf, 106u, bRegister, 0);
    }

    /// <summary>
    /// Stores the flag at offset 8. Only when it becomes true and the slot at offset 4 holds a live
    /// handler are that handler's events detached. Setting it to false does not reattach them.
    /// </summary>
    internal static void SetMultipleSelectExEnabled(CMultipleSelectEx* e, bool bVal)
    {
        *(bool*)((byte*)e + 8) = bVal;
        if (bVal)
        {
            dt* handle = (dt*)((byte*)e + 4);
            if (GetMultiSelectExTarget(handle) != null)
            {
                GetMultiSelectExHandler(handle).UnInitializeEvents();
            }
        }
    }

    internal static int SetFeatureFlag109(int bRegister)
    {
        return axk(rf, 109u, bRegister, 0);
    }

    /// <summary>
    /// Like InitSinglePick, except the back-reference given to the handler is the address of the
    /// handle slot itself at offset 12.
    /// </summary>
    internal static int InitMouseMove(CMouseMove* e)
    {
        *((byte*)e + 16) = 0;
        du* handle = (du*)((byte*)e + 12);
        SetMouseMoveTarget(handle, new MouseMoveHandler());
        GetMouseMoveTarget(handle).SetValueByComponent(pgComComponent);
        GetMouseMoveTarget(handle).SetReferenceByComponent((AcadInterop.CMouseMoveBase*)handle);
        GetMouseMoveTarget(handle).InitializeEvents();
        return 0;
    }

    /// <summary>
    /// Each handler type has Alloc, Free, Set and Get wrappers over the shared GCHandle helpers.
    /// Alloc creates an empty handle, Set retargets it, Get reads and casts it, and Free releases
    /// it and zeroes the slot.
    /// </summary>
    internal static dr* AllocSinglePickHandle(dr* e)
    {
        AllocHandle(e, null);
        return e;
    }

    internal static void FreeSinglePickHandle(dr* e)
    {
        FreeHandle(e);
    }

    internal static dr* SetSinglePickTarget(dr* e, SinglePickHandler t)
    {
        SetHandleTarget(e, t);
        return e;
    }

    internal static SinglePickHandler GetSinglePickTarget(dr* e)
    {
        return GetHandleTarget<SinglePickHandler>(e);
    }

    internal static sbyte* GetSinglePickDescription()
    {
        return null;
    }

    internal static int CreateSinglePickInstance(void* pv, _GUID* riid, void** ppv)
    {
        return pv == null ? bac(null, riid, ppv) : bad(pv, riid, ppv);
    }

    internal static ds* AllocMultiPickHandle(ds* e)
    {
        AllocHandle(e, null);
        return e;
    }

    internal static void FreeMultiPickHandle(ds* e)
    {
        FreeHandle(e);
    }

    internal static ds* SetMultiPickTarget(ds* e, MultiPickHandler t)
    {
        SetHandleTarget(e, t);
        return e;
    }

    internal static MultiPickHandler GetMultiPickTarget(ds* e)
    {
        return GetHandleTarget<MultiPickHandler>(e);
    }

    internal static sbyte* GetMultiPickDescription()
    {
        return null;
    }

    internal static int CreateMultiPickInstance(void* pv, _GUID* riid, void** ppv)
    {
        return pv == null ? bae(null, riid, ppv) : baf(pv, riid, ppv);
    }

    internal static dt* AllocMultiSelectExHandle(dt* e)
    {
        AllocHandle(e, null);
        return e;
    }

    internal static void FreeMultiSelectExHandle(dt* e)
    {
        FreeHandle(e);
    }

    internal static dt* SetMultiSelectExTarget(dt* e, MultiSelectExHandler t)
    {
        SetHandleTarget(e, t);
        return e;
    }

    internal static MultiSelectExHandler GetMultiSelectExTarget(dt* e)
    {
        return GetHandleTarget<MultiSelectExHandler>(e);
    }

    /// <summary>
    /// Returns the same target as GetMultiSelectExTarget; the selection methods below read the
    /// handler through this name.
    /// </summary>
    internal static MultiSelectExHandler GetMultiSelectExHandler(dt* e)
    {
        return GetHandleTarget<MultiSelectExHandler>(e);
    }

    internal static sbyte* GetMultiSelectExDescription()
    {
        return null;
    }

    internal static int CreateMultiSelectExInstance(void* pv, _GUID* riid, void** ppv)
    {
        return pv == null ? bag(null, riid, ppv) : bah(pv, riid, ppv);
    }

    internal static du* AllocMouseMoveHandle(du* e)
    {
        AllocHandle(e, null);
        return e;
    }

    internal static void FreeMouseMoveHandle(du* e)
    {
        FreeHandle(e);
    }

    internal static du* SetMouseMoveTarget(du* e, MouseMoveHandler t)
    {
        SetHandleTarget(e, t);
        return e;
    }

    internal static MouseMoveHandler GetMouseMoveTarget(du* e)
    {
        return GetHandleTarget<MouseMoveHandler>(e);
    }

    internal static sbyte* GetMouseMoveDescription()
    {
        return null;
    }

    internal static int CreateMouseMoveInstance(void* pv, _GUID* riid, void** ppv)
    {
        return pv == null ? bai(null, riid, ppv) : baj(pv, riid, ppv);
    }

    /// <summary>
    /// Unlike the other Set* wrappers, this allocates a new handle around t instead of retargeting.
    /// Each call must therefore be paired with FreeProjectHandle before the slot is filled again.
    /// </summary>
    internal static NativeHandle* SetProjectHandle(NativeHandle* e, IProject t)
    {
        AllocHandle(e, t);
        return e;
    }

    internal static void FreeProjectHandle(NativeHandle* e)
    {
        FreeHandle(e);
    }

    internal static uint AddRefDv(ATL.dv* e)
    {
        return IncrementCounter(e, 8);
    }

    /// <summary>
    /// The pick object lies 8 bytes into its wrapper, and initialization is forwarded to that
    /// address; the multiple-pick and mouse-move wrappers do the same.
    /// </summary>
    internal static int InitSinglePickObject(ATL.dw* e)
    {
        return InitSinglePick((CSinglePick*)((byte*)e + 8));
    }

    internal static uint AddRefDw(ATL.dw* e)
    {
        return IncrementCounter(e, 4);
    }

    internal static uint AddRefDy(ATL.dy* e)
    {
        return IncrementCounter(e, 8);
    }

    internal static int InitMultiplePickObject(ATL.dz* e)
    {
        return InitMultiplePick((CMultiplePick*)((byte*)e + 8));
    }

    internal static uint AddRefDz(ATL.dz* e)
    {
        return IncrementCounter(e, 4);
    }

    internal static uint AddRefEb(ATL.eb* e)
    {
        return IncrementCounter(e, 28);
    }

    internal static uint AddRefEc(ATL.ec* e)
    {
        return IncrementCounter(e, 4);
    }

    internal static uint AddRefEe(ATL.ee* e)
    {
        return IncrementCounter(e, 8);
    }

    internal static int InitMouseMoveObject(ATL.ef* e)
    {
        return InitMouseMove((CMouseMove*)((byte*)e + 8));
    }

    internal static uint AddRefEf(ATL.ef* e)
    {
        return IncrementCounter(e, 4);
    }

    /// <summary>
    /// Frees the handler slot 12 bytes into the object; the Release*ObjectHandle variants use the
    /// same offset on their wrapper types.
    /// </summary>
    internal static void ReleaseMultiSelectExHandle(CMultipleSelectEx* e)
    {
        FreeMultiSelectExHandle((dt*)((byte*)e + 12));
    }

    internal static void ReleaseMultiSelectExObjectHandle(ATL.ed* e)
    {
        FreeMultiSelectExHandle((dt*)((byte*)e + 12));
    }

    internal static void ReleaseMouseMoveHandle(CMouseMove* e)
    {
        FreeMouseMoveHandle((du*)((byte*)e + 12));
    }

    internal static void ReleaseMouseMoveObjectHandle(ATL.eg* e)
    {
        FreeMouseMoveHandle((du*)((byte*)e + 12));
    }

    internal static int SetFeatureFlag111(int bRegister)
    {
        return axk(rf, 111u, bRegister, 0);
    }

    /// <summary>
    /// Reads one coordinate of the rectangular bound kept on the application manager whose handle
    /// sits at offset 8. The four getters differ only in the property they read.
    /// </summary>
    internal static int GetUpperRight(CRectangularBoundArgs* e, double* UpperRight)
    {
        *UpperRight = GetApplicationManagerTarget((fa*)((byte*)e + 8)).RectangularBoundArgs.UpperRight;
        return 0;
    }

    internal static int GetUpperTop(CRectangularBoundArgs* e, double* UpperTop)
    {
        *UpperTop = GetApplicationManagerTarget((fa*)((byte*)e + 8)).RectangularBoundArgs.UpperTop;
        return 0;
    }

    internal static int GetLowerLeft(CRectangularBoundArgs* e, double* LowerLeft)
    {
        *LowerLeft = GetApplicationManagerTarget((fa*)((byte*)e + 8)).RectangularBoundArgs.LowerLeft;
        return 0;
    }

    internal static int GetLowerBottom(CRectangularBoundArgs* e, double* LowerBottom)
    {
        *LowerBottom = GetApplicationManagerTarget((fa*)((byte*)e + 8)).RectangularBoundArgs.LowerBottom;
        return 0;
    }

    /// <summary>
    /// Writes all four screen-view limits onto the manager's RectangularBoundArgs, reading the
    /// handle again before each assignment.
    /// </summary>
    internal static int SetScreenView(CRectangularBoundArgs* e, double MinX, double MinY, double MaxX, double MaxY)
    {
        fa* handle = (fa*)((byte*)e + 8);
        GetApplicationManagerTarget(handle).RectangularBoundArgs.ScreenViewMinX = MinX;
        GetApplicationManagerTarget(handle).RectangularBoundArgs.ScreenViewMinY = MinY;
        GetApplicationManagerTarget(handle).RectangularBoundArgs.ScreenViewMaxX = MaxX;
        GetApplicationManagerTarget(handle).RectangularBoundArgs.ScreenViewMaxY = MaxY;
        return 0;
    }

    /// <summary>
    /// Like the other Alloc wrappers, creates an empty handle; SetApplicationManagerTarget must run
    /// before any of the getters above can read a manager.
    /// </summary>
    internal static fa* AllocApplicationManagerHandle(fa* e)
    {
        AllocHandle(e, null);
        return e;
    }

    internal static void FreeApplicationManagerHandle(fa* e)
    {
        FreeHandle(e);
    }

    internal static fa* SetApplicationManagerTarget(fa* e, ApplicationManager t)
    {
        SetHandleTarget(e, t);
        return e;
    }

    internal static ApplicationManager GetApplicationManagerTarget(fa* e)
    {
        return GetHandleTarget<ApplicationManager>(e);
    }

    internal static sbyte* GetRectangularBoundDescription()
    {
        return null;
    }

    internal static int CreateRectangularBoundInstance(void* pv, _GUID* riid, void** ppv)
    {
        return pv == null ? bes(null, riid, ppv) : bet(pv, riid, ppv);
    }

    internal static uint AddRefFb(ATL.fb* e)
    {
        return IncrementCounter(e, 8);
    }

    internal static uint AddRefFc(ATL.fc* e)
    {
        return IncrementCounter(e, 4);
    }

    internal static void ReleaseRectangularBoundHandle(CRectangularBoundArgs* e)
    {
        FreeApplicationManagerHandle((fa*)((byte*)e + 12));
    }

    internal static void ReleaseRectangularBoundObjectHandle(ATL.fd* e)
    {
        FreeApplicationManagerHandle((fa*)((byte*)e + 12));
    }

    internal static int SetFeatureFlag107(int bRegister)
    {
        return axk(rf, 107u, bRegister, 0);
    }

    /// <summary>
    /// Same setup as InitMouseMove: the handle slot at offset 12 also serves as the back-reference
    /// given to the handler.
    /// </summary>
    internal static int InitMultipleSelect(CMultipleSelect* e)
    {
        *((byte*)e + 16) = 0;
        fe* handle = (fe*)((byte*)e + 12);
        SetMultiSelectTarget(handle, new MultiSelectHandler());
        GetMultiSelectTarget(handle).SetValueByComponent(pgComComponent);
        GetMultiSelectTarget(handle).SetReferenceByComponent((AcadInterop.CMultiSelectBase*)handle);
        GetMultiSelectTarget(handle).InitializeEvents();
        return 0;
    }

    internal static fe* AllocMultiSelectHandle(fe* e)
    {
        AllocHandle(e, null);
        return e;
    }

    internal static void FreeMultiSelectHandle(fe* e)
    {
        FreeHandle(e);
    }

    internal static fe* SetMultiSelectTarget(fe* e, MultiSelectHandler t)
    {
        SetHandleTarget(e, t);
        return e;
    }

    internal static MultiSelectHandler GetMultiSelectTarget(fe* e)
    {
        return GetHandleTarget<MultiSelectHandler>(e);
    }

    internal static sbyte* GetMultiSelectDescription()
    {
        return null;
    }

    internal static int CreateMultiSelectInstance(void* pv, _GUID* riid, void** ppv)
    {
        return pv == null ? bfz(null, riid, ppv) : bga(pv, riid, ppv);
    }

    internal static uint AddRefFf(ATL.ff* e)
    {
        return IncrementCounter(e, 8);
    }

    internal static int InitMultipleSelectObject(ATL.fg* e)
    {
        return InitMultipleSelect((CMultipleSelect*)((byte*)e + 8));
    }

    internal static uint AddRefFg(ATL.fg* e)
    {
        return IncrementCounter(e, 4);
    }

    internal static void ReleaseMultiSelectHandle(CMultipleSelect* e)
    {
        FreeMultiSelectHandle((fe*)((byte*)e + 12));
    }

    internal static void ReleaseMultiSelectObjectHandle(ATL.fh* e)
    {
        FreeMultiSelectHandle((fe*)((byte*)e + 12));
    }

    internal static void TerminateComModule(CSyrofenComInterfacesModule* e)
    {
        bhf((ATL.fo*)e);
    }

    internal static void TerminateModuleBase(ATL.fp* e)
    {
        bie((ATL.CAtlModule*)e);
    }

    /// <summary>
    /// The module lock count lives at offset 8. Increments and decrements are interlocked and
    /// return the new count, while GetModuleLockCount reads it without synchronization.
    /// </summary>
    internal static int DecrementModuleLock(ATL.CAtlModule* e)
    {
        return InterlockedDecrement((int*)((byte*)e + 8));
    }

    internal static int IncrementModuleLock(ATL.CAtlModule* e)
    {
        return InterlockedIncrement((int*)((byte*)e + 8));
    }

    /// <summary>
    /// Compares all 16 GUID bytes in order and returns 0 at the first difference, or 1 when they
    /// all match.
    /// </summary>
    internal static int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        byte* left = (byte*)rguid1;
        byte* right = (byte*)rguid2;
        for (int i = 0; i < 16; i++)
        {
            if (left[i] != right[i])
            {
                return 0;
            }
        }
        return 1;
    }

    /// <summary>
    /// Appends with strcat_s and routes any error through ThrowOnCrtError.
    /// </summary>
    internal static void CheckedStrCat(sbyte* _Dst, uint _SizeInChars, sbyte* _Src)
    {
        ThrowOnCrtError(strcat_s(_Dst, _SizeInChars, _Src));
    }

    /// <summary>
    /// Tracks the last '.' seen since the last backslash, so a dot inside a directory name is
    /// forgotten once a later backslash appears. For "a\b.c.d" the result points at ".d". For
    /// "dir.x\file" no dot follows the last backslash, so a pointer to the terminating NUL comes
    /// back, which is an empty extension.
    /// </summary>
    internal static sbyte* FindExtensionStart(sbyte* psz)
    {
        if (psz == null)
        {
            return null;
        }
        sbyte* extension = null;
        while (*psz != 0)
        {
            if (*psz == '.')
            {
                extension = psz;
            }
            else if (*psz == '\\')
            {
                extension = null;
            }
            psz = CharNextA(psz);
        }
        return extension != null ? extension : psz;
    }

    /// <summary>
    /// Copies with strcpy_s and routes any error through ThrowOnCrtError.
    /// </summary>
    internal static void CheckedStrCopy(sbyte* _S1, uint _S1max, sbyte* _S2)
    {
        ThrowOnCrtError(strcpy_s(_S1, _S1max, _S2));
    }

    internal static void FreeComBstr(ATL.CComBSTR* e)
    {
        SysFreeString(*(char**)e);
    }

    /// <summary>
    /// Returns the number of characters up to and including the last '\', '/' or ':', stepping with
    /// CharNextW. For "C:\dir\file.txt" that is 7. A name with no separator gives 0, as does a null
    /// pointer.
    /// </summary>
    internal static uint GetPathRootLength(char* lpszPathName)
    {
        if (lpszPathName == null)
        {
            return 0u;
        }
        char* rootEnd = lpszPathName;
        char* current = lpszPathName;
        while (*current != '\0')
        {
            char* next = CharNextW(current);
            if (*current == '\\' || *current == '/' || *current == ':')
            {
                rootEnd = next;
            }
            current = next;
        }
        return (uint)(rootEnd - lpszPathName);
    }

    /// <summary>
    /// Leaves the critical section only when the flag at offset 4 is set, then clears the flag, so
    /// a repeated call after release does nothing.
    /// </summary>
    internal static void ReleaseCriticalSectionLock(ATL.fx* e)
    {
        byte* locked = (byte*)e + 4;
        if (*locked != 0)
        {
            LeaveCriticalSection(*(_RTL_CRITICAL_SECTION**)e);
            *locked = 0;
        }
    }

    internal static void TerminateAtlModule(ATL.CAtlModule* e)
    {
        bie(e);
    }

    internal static int GetModuleLockCount(ATL.CAtlModule* e)
    {
        return *(int*)((byte*)e + 8);
    }

    internal static void DestroyProjectMap(std.ge* e)
    {
        blp((std.gi*)e);
    }

    /// <summary>
    /// Stores the component in the static pgComComponent, which the Connect getters and the pick
    /// and move initializers read. Those calls depend on this having run first.
    /// </summary>
    internal static int SetComComponent(CSyrofenComponent* e)
    {
        pgComComponent = e;
        return 0;
    }

    /// <summary>
    /// Reads the byte at offset 88 as a flag; any non-zero value counts as registered.
    /// </summary>
    internal static bool IsComponentRegistered(CSyrofenComponent* e)
    {
        return *((byte*)e + 88) != 0;
    }

    /// <summary>
    /// Component layout: application manager handle at offset 40, feature manager handle at 48,
    /// undoable-action events pointer at 80, framework UI events pointer at 84. The methods below
    /// read the manager handle at other offsets, from 8 to 40, each relative to the pointer they
    /// receive.
    /// </summary>
    internal static ApplicationManager GetApplicationManager(CSyrofenComponent* e)
    {
        return GetComponentApplicationManager((fa*)((byte*)e + 40));
    }

    internal static SyrofenComFeatureManager GetFeatureManager(CSyrofenComponent* e)
    {
        return GetFeatureManagerTarget((gg*)((byte*)e + 48));
    }

    internal static AcadInterop.ISyrofenUndoableActionEvents* GetUndoableActionEvents(CSyrofenComponent* e)
    {
        return *(AcadInterop.ISyrofenUndoableActionEvents**)((byte*)e + 80);
    }

    internal static AcadInterop.ISyrofenFrameworkUIEvents* GetFrameworkUIEvents(CSyrofenComponent* e)
    {
        return *(AcadInterop.ISyrofenFrameworkUIEvents**)((byte*)e + 84);
    }

    /// <summary>
    /// Reads the slot at offset 40 as the framework UI events handle and ends its project channel
    /// only when a handler is present. Failures are shown through the manager handle at offset 36
    /// and reported as EFail.
    /// </summary>
    internal static int EndProjectEventChannel(CSyrofenComponent* e)
    {
        try
        {
            gf* eventsHandle = (gf*)((byte*)e + 40);
            if (GetFrameworkUIEventsTarget(eventsHandle) != null)
            {
                GetFrameworkUIEventsHandler(eventsHandle).EndProjectEventChannel();
            }
        }
        catch (Exception ex)
        {
            GetApplicationManagerTarget((fa*)((byte*)e + 36)).ShowWarning(ex.Message);
            return EFail;
        }
        return 0;
    }

    /// <summary>
    /// Copies one element through the element manager for its type and returns the new id in
    /// *outId. Any exception, including a current project that is not an IDomainProject, becomes a
    /// warning plus EFail with *outId left unset.
    /// </summary>
    internal static int CopyDomainElement(CSyrofenComponent* e, int emelentTypeId, int inId, int* outId)
    {
        fa* managerHandle = (fa*)((byte*)e + 28);
        try
        {
            IDomainProject project = (IDomainProject)((GraphicalParentFormModelBase)GetApplicationManagerTarget(managerHandle).ProductParentFormModel).CurrentGraphicalProject;
            *outId = ((IModelingElementManager)project.DomainDataSet.DomainElementManager(emelentTypeId)).Copy(inId);
        }
        catch (Exception ex)
        {
            GetApplicationManagerTarget(managerHandle).ShowWarning(ex.Message);
            return EFail;
        }
        return 0;
    }

    /// <summary>
    /// items is a packed sequence of groups: element type id, id count, then that many ids. size
    /// counts ids, not ints. For size 3 and items {5,2,10,11,7,1,20}, the loop builds type 5 with
    /// ids 10 and 11, then type 7 with id 20, and stops once 3 ids are consumed. All groups are
    /// removed in a single call.
    /// </summary>
    internal static int RemoveSelectedElements(CSyrofenComponent* e, int size, int* items)
    {
        fa* managerHandle = (fa*)((byte*)e + 28);
        try
        {
            SelectionSetItemCollection selection = new SelectionSetItemCollection();
            int processed = 0;
            int* cursor = items;
            while (processed < size)
            {
                HmIDCollection ids = new HmIDCollection();
                int elementTypeId = *cursor++;
                int count = *cursor++;
                for (int i = 0; i < count; i++)
                {
                    ids.Add(*cursor++);
                }
                // Only ids advance the counter, so a group with count 0 consumes two ints without
                // moving toward size.
                processed = count + processed;
                selection.Add(new SelectionSetItem(elementTypeId, ids));
            }
            IDomainManager domainManager = ((GraphicalParentFormModelBase)GetApplicationManagerTarget(managerHandle).ProductParentFormModel).LayoutController.DomainManager;
            domainManager.RemoveElements(selection, null, domainManager.CurrentProject);
        }
        catch (Exception ex)
        {
            GetApplicationManagerTarget(managerHandle).ShowWarning(ex.Message);
            return EFail;
        }
        return 0;
    }

    /// <summary>
    /// points holds size triples (x, y, z) and z is skipped, so size 2 reads six doubles and builds
    /// two planar points.
    /// </summary>
    internal static int UpdateLinkGeometry(CSyrofenComponent* e, int elementTypeID, int id, int size, double* points)
    {
        fa* managerHandle = (fa*)((byte*)e + 28);
        try
        {
            IDomainManager domainManager = ((GraphicalParentFormModelBase)GetApplicationManagerTarget(managerHandle).ProductParentFormModel).LayoutController.DomainManager;
            GeometryPoint[] geometry = new GeometryPoint[size];
            double* cursor = points;
            for (int i = 0; i < size; i++)
            {
                double x = *cursor++;
                double y = *cursor++;
                cursor++;
                geometry[i] = new GeometryPoint(x, y);
            }
            domainManager.UpdateLinkFeatureGeometry(elementTypeID, id, geometry, domainManager.CurrentProject);
        }
        catch (Exception ex)
        {
            GetApplicationManagerTarget(managerHandle).ShowWarning(ex.Message);
            return EFail;
        }
        return 0;
    }

    /// <summary>
    /// Unlike the link variant, points are packed as pairs (x, y), so size 3 reads six doubles.
    /// They form the single ring handed to MarshallCreatePolygon.
    /// </summary>
    internal static int UpdatePolygonGeometry(CSyrofenComponent* e, int elementTypeID, int id, int size, double* points)
    {
        fa* managerHandle = (fa*)((byte*)e + 28);
        try
        {
            IDomainManager domainManager = ((GraphicalParentFormModelBase)GetApplicationManagerTarget(managerHandle).ProductParentFormModel).LayoutController.DomainManager;
            // Fewer than two points return EFail with no warning and no geometry change.
            if (size < 2)
            {
                return EFail;
            }
            GeometryPoint[] geometry = new GeometryPoint[size];
            for (int i = 0; i < size; i++)
            {
                double* point = points + i * 2;
                geometry[i] = new GeometryPoint(point[0], point[1]);
            }
            ArrayList rings = new ArrayList();
            rings.Add(geometry);
            MarshallCreatePolygon.UpdatePolygonFeatureGeometry(elementTypeID, id, rings, domainManager, domainManager.CurrentProject);
        }
        catch (Exception ex)
        {
            GetApplicationManagerTarget(managerHandle).ShowWarning(ex.Message);
            return EFail;
        }
        return 0;
    }

    /// <summary>
    /// Writes the start and stop node ids for element id through the two topology fields. If a
    /// field lookup fails, the as cast yields null and the resulting exception becomes a warning
    /// plus EFail. The start value is written first, so a failure on the stop field leaves the
    /// start already changed.
    /// </summary>
    internal static int SetTopologyNodes(CSyrofenComponent* e, int elementTypeID, int id, int startNodeId, int stopNodeId)
    {
        fa* managerHandle = (fa*)((byte*)e + 28);
        try
        {
            IDomainElementManager elementManager = ((IDomainProject)((GraphicalParentFormModelBase)GetApplicationManagerTarget(managerHandle).ProductParentFormModel).CurrentGraphicalProject).DomainDataSet.DomainElementManager(elementTypeID);
            IEditField startField = elementManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology") as IEditField;
            IEditField stopField = elementManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology") as IEditField;
            startField.SetValue(id, startNodeId);
            stopField.SetValue(id, stopNodeId);
        }
        catch (Exception ex)
        {
            GetApplicationManagerTarget(managerHandle).ShowWarning(ex.Message);
            return EFail;
        }
        return 0;
    }

    /// <summary>
    /// Builds, for each target id's element type, a map from source id to target id, then runs bkw
    /// over five pump-related fields in a fixed order. For example, pairs 3→40 and 4→41 whose
    /// targets share a type end up in one inner map {3:40, 4:41}. A source id repeated within one
    /// type makes Dictionary.Add throw, producing a warning and EFail before any field is
    /// processed.
    /// </summary>
    internal static int RemapElementReferences(CSyrofenComponent* e, int size, int* sourceIds, int* targetIds)
    {
        fa* managerHandle = (fa*)((byte*)e + 28);
        try
        {
            IDomainDataSet dataSet = ((IDomainProject)((GraphicalParentFormModelBase)GetApplicationManagerTarget(managerHandle).ProductParentFormModel).CurrentGraphicalProject).DomainDataSet;
            IDictionary<DomainElementType, IDictionary<int, int>> idsByType = new Dictionary<DomainElementType, IDictionary<int, int>>();
            for (int i = 0; i < size; i++)
            {
                DomainElementType elementType = (DomainElementType)dataSet.DomainElementTypeID(targetIds[i]);
                IDictionary<int, int> idMap;
                if (!idsByType.ContainsKey(elementType))
                {
                    idMap = new Dictionary<int, int>();
                    idsByType.Add(elementType, idMap);
                }
                else
                {
                    idMap = idsByType[elementType];
                }
                idMap.Add(sourceIds[i], targetIds[i]);
            }

            // bkw receives the enclosing component, located 12 bytes before e.
            CSyrofenComponent* component = (CSyrofenComponent*)((byte*)e - 12);
            IEditField field = dataSet.DomainElementManager(PumpElementTypeId).DomainElementField("HMITopologyDownstreamLinkID", "HMIDataSetTopology") as IEditField;
            bkw(component, idsByType, (DomainElementType)PumpElementTypeId, field);
            field = dataSet.DomainElementManager(VariableSpeedPumpBatteryElementTypeId).DomainElementField("HMITopologyDownstreamLinkID", "HMIDataSetTopology") as IEditField;
            bkw(component, idsByType, (DomainElementType)VariableSpeedPumpBatteryElementTypeId, field);
            field = dataSet.DomainElementManager(PumpElementTypeId).DomainElementField("Physical_PumpStation", "Physical") as IEditField;
            bkw(component, idsByType, (DomainElementType)PumpElementTypeId, field);
            field = dataSet.DomainElementManager(VariableSpeedPumpBatteryElementTypeId).DomainElementField("Physical_PumpStation", "Physical") as IEditField;
            bkw(component, idsByType, (DomainElementType)VariableSpeedPumpBatteryElementTypeId, field);
            field = dataSet.DomainElementManager(VariableSpeedPumpBatteryElementTypeId).DomainElementField("Physical_VspbControlNode", "Physical") as IEditField;
            bkw(component, idsByType, (DomainElementType)VariableSpeedPumpBatteryElementTypeId, field);
        }
        catch (Exception ex)
        {
            GetApplicationManagerTarget(managerHandle).ShowWarning(ex.Message);
            return EFail;
        }
        return 0;
    }

    /// <summary>
    /// Returns S_OK without running any command or writing *retval.
    /// </summary>
    internal static int ExecuteProjectCommand(CSyrofenComponent* e, int aCmd, char* prjGuid, char* asPath, int* retval)
    {
        return 0;
    }

    /// <summary>
    /// Sets *pIndex to -1 before the dialog opens. *prjPath receives a new BSTR only when the
    /// dialog returns true, and *prjGuid is never written.
    /// </summary>
    internal static int OpenProjectFromDialog(CSyrofenComponent* e, char** prjPath, char** prjGuid, int* pIndex)
    {
        fa* managerHandle = (fa*)((byte*)e + 32);
        string path = null;
        try
        {
            *pIndex = -1;
            if (GetApplicationManagerTarget(managerHandle).OpenProjectDialog(out path))
            {
                IntPtr bstr = Marshal.StringToBSTR(path);
                *prjPath = (char*)bstr.ToPointer();
            }
        }
        catch (Exception ex)
        {
            GetApplicationManagerTarget(managerHandle).ShowWarning(ex.Message);
            return EFail;
        }
        return 0;
    }

    /// <summary>
    /// Fills the out parameters from the manager's drawing options and the current project.
    /// *pVersion is the project's total open count. The unit check uses the numeric formatter named
    /// after StandardNumericFormatters value 7.
    /// </summary>
    internal static int GetDrawingOptions(CSyrofenComponent* e, int* pVersion, short* pIsSI, short* pIsScaled, double* pHorizontalScale, double* pSymbolMultiplier, double* pTextMultiplier, short* pAlignToPipes, short* pDisplayInactive, int* inactiveColor, short* papplyColorCodingToText)
    {
        fa* managerHandle = (fa*)((byte*)e + 36);
        try
        {
            DrawingOptions options = GetApplicationManagerTarget(managerHandle).DrawingOptions;
            IGraphicalProject project = ((SyrofenParentFormModel)GetApplicationManagerTarget(managerHandle).ProductParentFormModel).CurrentProject as IGraphicalProject;
            *pVersion = (int)project.DatabaseTotalNumberOfOpens;
            NumericPresentationManager presentationManager = (project as IProject).NumericPresentationManager;
            string formatterKey = ((StandardNumericFormatters)ScaleFormatter).ToString().ToLower();
            NumericFormatter formatter = presentationManager[formatterKey];
            *pHorizontalScale = options.Scale;
            *pSymbolMultiplier = options.SymbolSizeMultiplier;
            *pTextMultiplier = options.TextHeightMultiplier;
            // A feet display unit reports non-SI (0) and keeps the scale. Any other unit reports
            // -1 and divides the scale by 3.280839895, the number of feet in a metre, so 100
            // becomes about 30.48. The test compares references with Unit.Feet.
            if (ReferenceEquals(formatter.DisplayUnit, Unit.Feet))
            {
                *pIsSI = 0;
            }
            else
            {
                *pIsSI = -1;
                *pHorizontalScale = *pHorizontalScale / 3.280839895;
            }
            *pAlignToPipes = ToVariantBool(options.AlignTextWithPipes);
            *papplyColorCodingToText = ToVariantBool(options.ApplyColorCodingToText);
            *pDisplayInactive = ToVariantBool(GetApplicationManagerTarget(managerHandle).DisplayInactiveTopology);
            *inactiveColor = GetApplicationManagerTarget(managerHandle).InactiveTopologyColor;
        }
        catch (Exception ex)
        {
            GetApplicationManagerTarget(managerHandle).ShowWarning(ex.Message);
            return EFail;
        }
        return 0;
    }

    /// <summary>
    /// A project that is not an IMappingProject returns EFail with no warning and leaves the
    /// outputs untouched. Otherwise color and symbol size come from the active symbology
    /// definition.
    /// </summary>
    internal static int GetElementSymbology(CSyrofenComponent* e, int elementTypeId, int* pColor, double* pScaleFactor)
    {
        fa* managerHandle = (fa*)((byte*)e + 36);
        try
        {
            IMappingProject project = ((SyrofenParentFormModel)GetApplicationManagerTarget(managerHandle).ProductParentFormModel).CurrentProject as IMappingProject;
            if (project == null)
            {
                return EFail;
            }
            var symbology = project.ElementSymbologyManagerCollection;
            *pColor = symbology.GetDefaultColor(elementTypeId, symbology.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID);
            *pScaleFactor = symbology.GetSymbolSizeMultiplier(elementTypeId, symbology.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID);
        }
        catch (Exception ex)
        {
            GetApplicationManagerTarget(managerHandle).ShowWarning(ex.Message);
            return EFail;
        }
        return 0;
    }

    /// <summary>
    /// Adds the link width and flow-arrow switch to what GetElementSymbology returns, reading the
    /// active definition id again for each lookup.
    /// </summary>
    internal static int GetElementSymbologyFlow(CSyrofenComponent* e, int elemementTypeId, int* pColor, double* pScaleFactor, double* pLineWidth, short* pShowFlow)
    {
        fa* managerHandle = (fa*)((byte*)e + 36);
        try
        {
            IMappingProject project = ((SyrofenParentFormModel)GetApplicationManagerTarget(managerHandle).ProductParentFormModel).CurrentProject as IMappingProject;
            if (project == null)
            {
                return EFail;
            }
            var symbology = project.ElementSymbologyManagerCollection;
            *pColor = symbology.GetDefaultColor(elemementTypeId, symbology.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID);
            *pScaleFactor = symbology.GetSymbolSizeMultiplier(elemementTypeId, symbology.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID);
            *pLineWidth = symbology.GetLinkWidthMultiplier(elemementTypeId, symbology.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID);
            *pShowFlow = ToVariantBool(symbology.GetFlowArrowOnOffStatus(elemementTypeId, symbology.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID));
        }
        catch (Exception ex)
        {
            GetApplicationManagerTarget(managerHandle).ShowWarning(ex.Message);
            return EFail;
        }
        return 0;
    }

    /// <summary>
    /// Maps an id through the manager's FeatureIdFromGEMS and writes it to *pFeatureId; an
    /// exception leaves the output unset.
    /// </summary>
    internal static int GetFeatureIdFromGems(CSyrofenComponent* e, int gemsID, int* pFeatureId)
    {
        fa* managerHandle = (fa*)((byte*)e + 36);
        try
        {
            *pFeatureId = GetApplicationManagerTarget(managerHandle).FeatureIdFromGEMS(gemsID);
        }
        catch (Exception ex)
        {
            GetApplicationManagerTarget(managerHandle).ShowWarning(ex.Message);
            return EFail;
        }
        return 0;
    }

    internal static int ActivateUserControlProxy2(CSyrofenComponent* e, int proxyIndex)
    {
        fa* managerHandle = (fa*)((byte*)e + 36);
        try
        {
            GetApplicationManagerTarget(managerHandle).ActivateUserControlProxy(proxyIndex);
        }
        catch (Exception ex)
        {
            GetApplicationManagerTarget(managerHandle).ShowWarning(ex.Message);
            return EFail;
        }
        return 0;
    }

    /// <summary>
    /// A false result from the manager maps to SFalse and an exception to EFail, so callers can
    /// tell a declined command from a failure.
    /// </summary>
    internal static int ExecuteCommandByElement2(CSyrofenComponent* e, int commandID, int elementTypeID, int elementID)
    {
        fa* managerHandle = (fa*)((byte*)e + 24);
        try
        {
            if (!GetApplicationManagerTarget(managerHandle).ExecuteCommandByElement((long)commandID, elementTypeID, elementID))
            {
                return SFalse;
            }
        }
        catch (Exception ex)
        {
            GetApplicationManagerTarget(managerHandle).ShowWarning(ex.Message);
            return EFail;
        }
        return 0;
    }

    internal static int ExecuteCommandByElements2(CSyrofenComponent* e, int commandID, int count, int* ids, int* types)
    {
        fa* managerHandle = (fa*)((byte*)e + 24);
        try
        {
            // These four command ids take a single collection of ids filed under DomainElementType.DomainObjects;
            // the types array is ignored for them.
            switch (commandID)
            {
                case 4003:
                case 5016:
                case 5021:
                case 6159:
                    // With count 0 the command still runs, with an empty table.
                    Hashtable idsByType = new Hashtable(1);
                    if (count > 0)
                    {
                        HmIDCollection elementIds = new HmIDCollection(count);
                        for (int i = 0; i < count; i++)
                        {
                            elementIds.Add(ids[i]);
                        }
                        idsByType.Add((DomainElementType)CommandElementTypeId, elementIds);
                    }
                    GetApplicationManagerTarget(managerHandle).ExecuteCommandByElements((long)commandID, idsByType);
                    break;
                default:
                    // Maps each id to its own type. A repeated id makes Hashtable.Add throw,
                    // producing a warning and EFail before the command runs.
                    Hashtable elementTypes = new Hashtable(count);
                    for (int i = 0; i < count; i++)
                    {
                        elementTypes.Add(ids[i], types[i]);
                    }
                    GetApplicationManagerTarget(managerHandle).ExecuteCommandByElements((long)commandID, elementTypes);
                    break;
            }
        }
        catch (Exception ex)
        {
            GetApplicationManagerTarget(managerHandle).ShowWarning(ex.Message);
            return EFail;
        }
        return 0;
    }

    internal static int NotifyElementSelected(CSyrofenComponent* e, int elementType, int elementID)
    {
        fa* managerHandle = (fa*)((byte*)e + 20);
        try
        {
            GetApplicationManagerTarget(managerHandle).ElementSelected(elementType, elementID);
        }
        catch (Exception ex)
        {
            GetApplicationManagerTarget(managerHandle).ShowWarning(ex.Message);
            return EFail;
        }
        return 0;
    }

    /// <summary>
    /// Reports the manager's ComputeHydrology as -1 or 0; GetAutoRefresh follows the same pattern.
    /// </summary>
    internal static int GetComputeHydrology(CSyrofenComponent* e, short* pVal)
    {
        fa* managerHandle = (fa*)((byte*)e + 20);
        try
        {
            *pVal = ToVariantBool(GetApplicationManagerTarget(managerHandle).ComputeHydrology);
        }
        catch (Exception ex)
        {
            GetApplicationManagerTarget(managerHandle).ShowWarning(ex.Message);
            return EFail;
        }
        return 0;
    }

    /// <summary>
    /// Only -1 counts as true; 1 or any other non-zero value turns the option off. SetAutoRefresh
    /// behaves the same way.
    /// </summary>
    internal static int SetComputeHydrology(CSyrofenComponent* e, short newVal)
    {
        fa* managerHandle = (fa*)((byte*)e + 20);
        try
        {
            GetApplicationManagerTarget(managerHandle).ComputeHydrology = newVal == -1;
        }
        catch (Exception ex)
        {
            GetApplicationManagerTarget(managerHandle).ShowWarning(ex.Message);
            return EFail;
        }
        return 0;
    }

    internal static int GetAutoRefresh(CSyrofenComponent* e, short* pVal)
    {
        fa* managerHandle = (fa*)((byte*)e + 20);
        try
        {
            *pVal = ToVariantBool(GetApplicationManagerTarget(managerHandle).AutoRefresh);
        }
        catch (Exception ex)
        {
            GetApplicationManagerTarget(managerHandle).ShowWarning(ex.Message);
            return EFail;
        }
        return 0;
    }

    internal static int SetAutoRefresh(CSyrofenComponent* e, short newVal)
    {
        fa* managerHandle = (fa*)((byte*)e + 20);
        try
        {
            GetApplicationManagerTarget(managerHandle).AutoRefresh = newVal == -1;
        }
        catch (Exception ex)
        {
            GetApplicationManagerTarget(managerHandle).ShowWarning(ex.Message);
            return EFail;
        }
        return 0;
    }

    /// <summary>
    /// Converts the incoming BSTR, looks the text up through the manager and returns a new BSTR
    /// that the caller must free.
    /// </summary>
    internal static int GetTextFromBstr(CSyrofenComponent* e, char* inputString, char** pOutputString)
    {
        fa* managerHandle = (fa*)((byte*)e + 16);
        try
        {
            string input = Marshal.PtrToStringBSTR(new IntPtr(inputString));
            IntPtr output = Marshal.StringToBSTR(GetApplicationManagerTarget(managerHandle).GetText(input));
            *pOutputString = (char*)output.ToPointer();
        }
        catch (Exception ex)
        {
            GetApplicationManagerTarget(managerHandle).ShowWarning(ex.Message);
            return EFail;
        }
        return 0;
    }

    /// <summary>
    /// Reads sizeArgs BSTR pointers from inputArgsBSTR, so the array must hold at least that many
    /// entries.
    /// </summary>
    internal static int GetTextWithArgs(CSyrofenComponent* e, char* inputBSTR, int sizeArgs, char** inputArgsBSTR, char** pOutputBSTR)
    {
        fa* managerHandle = (fa*)((byte*)e + 16);
        try
        {
            string input = Marshal.PtrToStringBSTR(new IntPtr(inputBSTR));
            string[] arguments = new string[sizeArgs];
            for (int i = 0; i < sizeArgs; i++)
            {
                arguments[i] = Marshal.PtrToStringBSTR(new IntPtr(inputArgsBSTR[i]));
            }
            IntPtr output = Marshal.StringToBSTR(GetApplicationManagerTarget(managerHandle).GetText(input, arguments));
            *pOutputBSTR = (char*)output.ToPointer();
        }
        catch (Exception ex)
        {
            GetApplicationManagerTarget(managerHandle).ShowWarning(ex.Message);
            return EFail;
        }
        return 0;
    }

    /// <summary>
    /// When the project is not an IMappingProject, -1 (true) is written before EFail is returned,
    /// so callers must check the HRESULT before trusting the flag.
    /// </summary>
    internal static int GetAnnotationEnabled(CSyrofenComponent* e, int iAnnotationId, short* IsAnnotationEnabled)
    {
        fa* managerHandle = (fa*)((byte*)e + 36);
        try
        {
            IMappingProject project = ((SyrofenParentFormModel)GetApplicationManagerTarget(managerHandle).ProductParentFormModel).CurrentProject as IMappingProject;
            if (project == null)
            {
                *IsAnnotationEnabled = -1;
                return EFail;
            }
            *IsAnnotationEnabled = ToVariantBool(project.ElementSymbologyManagerCollection.IsAnnotationEnabled(iAnnotationId));
        }
        catch (Exception ex)
        {
            GetApplicationManagerTarget(managerHandle).ShowWarning(ex.Message);
            return EFail;
        }
        return 0;
    }

    /// <summary>
    /// Marks the component as country-specific, keeps the five passed pointers in static fields,
    /// then loads the assembly from the path into the handle at offset 60. The flag and fields are
    /// set before the load, so they stay set if LoadFrom throws.
    /// </summary>
    internal static int SetCountryAssemblyInfo(CSyrofenComponent* e, char* assemblyName, char* appModel, char* parentForm, char* uiModel, char* appDescription)
    {
        try
        {
            m_isForCountry = true;
            m_CountryAssemblyName = assemblyName;
            m_CountryAppModel = appModel;
            m_CountryParentForm = parentForm;
            m_CountryUIModel = uiModel;
            m_CountryAppDescription = appDescription;
            SetAssemblyTarget((gk*)((byte*)e + 60), Assembly.LoadFrom(new string(assemblyName)));
        }
        catch (Exception ex)
        {
            GetApplicationManagerTarget((fa*)((byte*)e + 8)).ShowWarning(ex.Message);
            return EFail;
        }
        return 0;
    }

    /// <summary>
    /// Post-increments the counter at offset 72: a stored 5 is returned and becomes 6, so
    /// successive calls hand out increasing cookies.
    /// </summary>
    internal static int NextCookie(CSyrofenComponent* e)
    {
        int* cookie = (int*)((byte*)e + 72);
        int current = *cookie;
        *cookie = current + 1;
        return current;
    }

    /// <summary>
    /// Performs the same read as GetApplicationManagerTarget; GetApplicationManager calls it with
    /// the slot at offset 40.
    /// </summary>
    internal static ApplicationManager GetComponentApplicationManager(fa* e)
    {
        return GetHandleTarget<ApplicationManager>(e);
    }

    internal static void FreeFrameworkUIEventsHandle(gf* e)
    {
        FreeHandle(e);
    }

    internal static gf* SetFrameworkUIEventsTarget(gf* e, FrameworkUIEventsBase t)
    {
        SetHandleTarget(e, t);
        return e;
    }

    internal static FrameworkUIEventsBase GetFrameworkUIEventsTarget(gf* e)
    {
        return GetHandleTarget<FrameworkUIEventsBase>(e);
    }

    internal static FrameworkUIEventsBase GetFrameworkUIEventsHandler(gf* e)
    {
        return GetHandleTarget<FrameworkUIEventsBase>(e);
    }

    internal static void FreeFeatureManagerHandle(gg* e)
    {
        FreeHandle(e);
    }

    internal static gg* SetFeatureManagerTarget(gg* e, SyrofenComFeatureManager t)
    {
        SetHandleTarget(e, t);
        return e;
    }

    internal static SyrofenComFeatureManager GetFeatureManagerTarget(gg* e)
    {
        return GetHandleTarget<SyrofenComFeatureManager>(e);
    }

    internal static SyrofenComFeatureManager GetFeatureManagerHandler(gg* e)
    {
        return GetHandleTarget<SyrofenComFeatureManager>(e);
    }

    internal static void FreeBatchFeatureManagerHandle(gh* e)
    {
        FreeHandle(e);
    }

    internal static gh* SetBatchFeatureManagerTarget(gh* e, SyrofenComBatchFeatureManager t)
    {
        SetHandleTarget(e, t);
        return e;
    }

    internal static SyrofenComBatchFeatureManager GetBatchFeatureManagerTarget(gh* e)
    {
        return GetHandleTarget<SyrofenComBatchFeatureManager>(e);
    }

    internal static SyrofenComBatchFeatureManager GetBatchFeatureManagerHandler(gh* e)
    {
        return GetHandleTarget<SyrofenComBatchFeatureManager>(e);
    }

    /// <summary>
    /// The tree's head node pointer is at offset 4 and is copied into the iterator t.
    /// </summary>
    internal static std.gj* GetTreeHead(std.gi* e, std.gj* t)
    {
        *(void**)t = *(void**)((byte*)e + 4);
        return t;
    }

    internal static void FreeAssemblyHandle(gk* e)
    {
        FreeHandle(e);
    }

    internal static gk* SetAssemblyTarget(gk* e, Assembly t)
    {
        SetHandleTarget(e, t);
        return e;
    }

    internal static Assembly GetAssemblyTarget(gk* e)
    {
        return GetHandleTarget<Assembly>(e);
    }

    internal static Assembly GetCountryAssembly(gk* e)
    {
        return GetHandleTarget<Assembly>(e);
    }

    internal static IProject GetProjectTarget(NativeHandle* e)
    {
        return GetHandleTarget<IProject>(e);
    }

    internal static IProject GetProject(NativeHandle* e)
    {
        return GetHandleTarget<IProject>(e);
    }

    /// <summary>
    /// The stored pair starts 12 bytes into a node, just after the left, parent and right links.
    /// </summary>
    internal static std.gl* GetNodeValue(std.gj* e)
    {
        return (std.gl*)(*(byte**)e + 12);
    }

    /// <summary>
    /// Iterators are equal exactly when they hold the same node pointer.
    /// </summary>
    internal static bool IteratorNotEqual(std.gb* e, std.gb* _Right)
    {
        return *(void**)e != *(void**)_Right;
    }

    internal static void FreeApplicationModelHandle(gm* e)
    {
        FreeHandle(e);
    }

    internal static gm* SetApplicationModelTarget(gm* e, StormSewerProductApplicationModel t)
    {
        SetHandleTarget(e, t);
        return e;
    }

    internal static StormSewerProductApplicationModel GetApplicationModelTarget(gm* e)
    {
        return GetHandleTarget<StormSewerProductApplicationModel>(e);
    }

    internal static StormSewerProductApplicationModel GetApplicationModel(gm* e)
    {
        return GetHandleTarget<StormSewerProductApplicationModel>(e);
    }

    internal static void FreeParentFormModelHandle(gn* e)
    {
        FreeHandle(e);
    }

    internal static gn* SetParentFormModelTarget(gn* e, StormSewerProductParentFormModel t)
    {
        SetHandleTarget(e, t);
        return e;
    }

    internal static StormSewerProductParentFormModel GetParentFormModelTarget(gn* e)
    {
        return GetHandleTarget<StormSewerProductParentFormModel>(e);
    }

    internal static StormSewerProductParentFormModel GetParentFormModel(gn* e)
    {
        return GetHandleTarget<StormSewerProductParentFormModel>(e);
    }

    internal static void FreeApplicationDescriptionHandle(go* e)
    {
        FreeHandle(e);
    }

    internal static IApplicationDescription GetApplicationDescription(go* e)
    {
        return GetHandleTarget<IApplicationDescription>(e);
    }

    internal static gp* AllocParentFormUIModelHandle(gp* e, MelrevikParentFormUIModel t)
    {
        AllocHandle(e, t);
        return e;
    }

    internal static void FreeParentFormUIModelHandle(gp* e)
    {
        FreeHandle(e);
    }

    internal static gp* SetParentFormUIModelTarget(gp* e, MelrevikParentFormUIModel t)
    {
        SetHandleTarget(e, t);
        return e;
    }

    internal static MelrevikParentFormUIModel GetParentFormUIModelTarget(gp* e)
    {
        return GetHandleTarget<MelrevikParentFormUIModel>(e);
    }

    internal static MelrevikParentFormUIModel GetParentFormUIModel(gp* e)
    {
        return GetHandleTarget<MelrevikParentFormUIModel>(e);
    }

    internal static gq* AllocFrameworkUIEventsComHandle(gq* e, AcadInterop.SyrofenFrameworkUIEvents t)
    {
        AllocHandle(e, t);
        return e;
    }

    internal static void FreeFrameworkUIEventsComHandle(gq* e)
    {
        FreeHandle(e);
    }

    internal static AcadInterop.SyrofenFrameworkUIEvents GetFrameworkUIEventsComTarget(gq* e)
    {
        return GetHandleTarget<AcadInterop.SyrofenFrameworkUIEvents>(e);
    }

    internal static AcadInterop.SyrofenFrameworkUIEvents GetFrameworkUIEventsCom(gq* e)
    {
        return GetHandleTarget<AcadInterop.SyrofenFrameworkUIEvents>(e);
    }

    internal static gr* AllocNoOpFeatureManagerHandle(gr* e, IdahoAcadNoOpFeatureManager t)
    {
        AllocHandle(e, t);
        return e;
    }

    internal static void FreeNoOpFeatureManagerHandle(gr* e)
    {
        FreeHandle(e);
    }

    internal static IdahoAcadNoOpFeatureManager GetNoOpFeatureManager(gr* e)
    {
        return GetHandleTarget<IdahoAcadNoOpFeatureManager>(e);
    }

    internal static gs* AllocNoOpBatchFeatureManagerHandle(gs* e, IdahoAcadNoOpBatchFeatureManager t)
    {
        AllocHandle(e, t);
        return e;
    }

    internal static void FreeNoOpBatchFeatureManagerHandle(gs* e)
    {
        FreeHandle(e);
    }

    internal static IdahoAcadNoOpBatchFeatureManager GetNoOpBatchFeatureManager(gs* e)
    {
        return GetHandleTarget<IdahoAcadNoOpBatchFeatureManager>(e);
    }

    internal static gt* AllocUndoableActionEventsHandle(gt* e, AcadInterop.SyrofenUndoableActionEvents t)
    {
        AllocHandle(e, t);
        return e;
    }

    internal static void FreeUndoableActionEventsHandle(gt* e)
    {
        FreeHandle(e);
    }

    internal static AcadInterop.SyrofenUndoableActionEvents GetUndoableActionEventsTarget(gt* e)
    {
        return GetHandleTarget<AcadInterop.SyrofenUndoableActionEvents>(e);
    }

    internal static AcadInterop.SyrofenUndoableActionEvents GetUndoableActionEventsHandler(gt* e)
    {
        return GetHandleTarget<AcadInterop.SyrofenUndoableActionEvents>(e);
    }

    internal static gu* AllocLicensedFeatureSetHandle(gu* e, ILicensedFeatureSet t)
    {
        AllocHandle(e, t);
        return e;
    }

    internal static void FreeLicensedFeatureSetHandle(gu* e)
    {
        FreeHandle(e);
    }

    internal static ILicensedFeatureSet GetLicensedFeatureSet(gu* e)
    {
        return GetHandleTarget<ILicensedFeatureSet>(e);
    }

    /// <summary>
    /// Head-node fields: offset 4 holds the root and offset 8 the rightmost node.
    /// </summary>
    internal static std.gw._Node** GetTreeRightmost(std.gi* e)
    {
        return (std.gw._Node**)(*(byte**)((byte*)e + 4) + 8);
    }

    internal static std.gw._Node** GetTreeRoot(std.gi* e)
    {
        return (std.gw._Node**)(*(byte**)((byte*)e + 4) + 4);
    }

    /// <summary>
    /// Deletes the head node stored at offset 4; the other nodes must already have been erased.
    /// </summary>
    internal static void FreeTreeHead(std.gx* e)
    {
        delete(*(void**)((byte*)e + 4));
    }

    /// <summary>
    /// Node layout: left at 0, parent at 4, right at 8, key at 12, color byte at 20 and nil flag
    /// byte at 21.
    /// </summary>
    internal static sbyte* NodeColor(std.gw._Node* _Pnode)
    {
        return (sbyte*)((byte*)_Pnode + 20);
    }

    internal static sbyte* NodeIsNil(std.gw._Node* _Pnode)
    {
        return (sbyte*)((byte*)_Pnode + 21);
    }

    internal static NativeHandle** NodeKey(std.gw._Node* _Pnode)
    {
        return (NativeHandle**)((byte*)_Pnode + 12);
    }

    internal static std.gw._Node** NodeLeft(std.gw._Node* _Pnode)
    {
        return (std.gw._Node**)_Pnode;
    }

    internal static std.gw._Node** NodeParent(std.gw._Node* _Pnode)
    {
        return (std.gw._Node**)((byte*)_Pnode + 4);
    }

    internal static std.gw._Node** NodeRight(std.gw._Node* _Pnode)
    {
        return (std.gw._Node**)((byte*)_Pnode + 8);
    }

    /// <summary>
    /// Orders keys by pointer address, not by the objects the handles refer to.
    /// </summary>
    internal static bool KeyLess(std.gd* e, NativeHandle** _Left, NativeHandle** _Right)
    {
        return *_Left < *_Right;
    }

    internal static void DeallocateNode(std.gy* e, std.gw._Node* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    internal static std.gb* IncrementIterator(std.gb* e)
    {
        boc((std.gz*)e);
        return e;
    }

    internal static bool IteratorEqual(std.gb* e, std.gb* _Right)
    {
        return *(void**)e == *(void**)_Right;
    }

    internal static std.gw._Node* IteratorNode(std.gz* e)
    {
        return *(std.gw._Node**)e;
    }

    /// <summary>
    /// Recurses into each right subtree and loops down the left links, deleting each node after
    /// reading its left child. It stops at a node whose nil flag at offset 21 is set, so the nil
    /// sentinel itself is not deleted.
    /// </summary>
    internal static void EraseSubtree(std.gi* e, std.gw._Node* _Rootnode)
    {
        std.gw._Node* node = _Rootnode;
        while (*((sbyte*)node + 21) == 0)
        {
            EraseSubtree(e, *(std.gw._Node**)((byte*)node + 8));
            node = *(std.gw._Node**)node;
            delete(_Rootnode);
            _Rootnode = node;
        }
    }

    internal static void SwapChar(sbyte* _Left, sbyte* _Right)
    {
        sbyte value = *_Left;
        *_Left = *_Right;
        *_Right = value;
    }

    internal static NativeHandle** KeyOf(std.gl* _Val)
    {
        return (NativeHandle**)_Val;
    }

    internal static std.gb* DecrementIterator(std.gb* e)
    {
        bol((std.gz*)e);
        return e;
    }

    /// <summary>
    /// Copies the two 32-bit halves of the pair when _Pdest is not null. The finally block calls
    /// the empty PlacementDelete only if the copy was interrupted.
    /// </summary>
    internal static void ConstructPair(NativeCopyable* _Alval, std.gl* _Pdest, std.gl* _Src)
    {
        bool constructed = false;
        try
        {
            if (_Pdest != null)
            {
                ((int*)_Pdest)[0] = ((int*)_Src)[0];
                ((int*)_Pdest)[1] = ((int*)_Src)[1];
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                PlacementDelete(_Pdest, _Pdest);
            }
        }
    }

    internal static void PlacementDelete(void* e, void* t)
    {
    }

    /// <summary>
    /// Forwards the cursor position to the handler in the slot at offset 8.
    /// </summary>
    internal static int SetMouseLocation(CMouseMove* e, double X, double Y)
    {
        GetMouseMoveTarget((du*)((byte*)e + 8)).SetLocation(X, Y);
        return 0;
    }

    /// <summary>
    /// Reports whether the handler considers the move finished, as -1 or 0.
    /// </summary>
    internal static int GetMouseMoveEnded(CMouseMove* e, short* mouseMoveEnded)
    {
        *mouseMoveEnded = ToVariantBool(GetMouseMoveTarget((du*)((byte*)e + 8)).MouseMoveEnded());
        return 0;
    }

    /// <summary>
    /// Calls the handler's getter and discards the result. The value returned is the mode cached at
    /// offset 16, which SetPickInteractionMode writes before forwarding to the handler.
    /// </summary>
    internal static int GetPickInteractionMode(CMultiplePick* e, int* pMode)
    {
        GetMultiPickTarget((ds*)((byte*)e + 24)).getInteractionMode();
        *pMode = *(int*)((byte*)e + 16);
        return 0;
    }

    internal static int SetPickInteractionMode(CMultiplePick* e, int mode)
    {
        *(int*)((byte*)e + 16) = mode;
        GetMultiPickTarget((ds*)((byte*)e + 24)).putInteractionMode(mode);
        return 0;
    }

    /// <summary>
    /// Uses the same cache-then-forward rule as the interaction mode, with the selection mode
    /// cached at offset 20.
    /// </summary>
    internal static int GetPickSelectionMode(CMultiplePick* e, int* pMode)
    {
        GetMultiPickTarget((ds*)((byte*)e + 24)).getSelectionMode();
        *pMode = *(int*)((byte*)e + 20);
        return 0;
    }

    internal static int SetPickSelectionMode(CMultiplePick* e, int mode)
    {
        *(int*)((byte*)e + 20) = mode;
        GetMultiPickTarget((ds*)((byte*)e + 24)).putSelectionMode(mode);
        return 0;
    }

    /// <summary>
    /// bos converts the handler's id collection into the VARIANT, and its HRESULT is returned
    /// unchanged.
    /// </summary>
    internal static int GetPickCurrentSelection(CMultiplePick* e, tagVARIANT* idsCurrent)
    {
        return bos(GetMultiPickTarget((ds*)((byte*)e + 24)).CurrentSelection(), idsCurrent);
    }

    internal static int AddPickElement(CMultiplePick* e, int id, tagVARIANT* idsAdded)
    {
        return bos(GetMultiPickTarget((ds*)((byte*)e + 24)).AddElement(id), idsAdded);
    }

    internal static int RemovePickElement(CMultiplePick* e, int id, tagVARIANT* idsRemoved)
    {
        return bos(GetMultiPickTarget((ds*)((byte*)e + 24)).RemoveElement(id), idsRemoved);
    }

    /// <summary>
    /// The byte at offset 12 marks the selection as finished. Only the first end or cancel reaches
    /// the handler; later calls, including a cancel after an end, only keep the flag set.
    /// </summary>
    internal static int EndPickSelection(CMultiplePick* e)
    {
        byte* ended = (byte*)e + 12;
        if (*ended == 0)
        {
            *ended = 1;
            GetMultiPickTarget((ds*)((byte*)e + 24)).EndSelection();
        }
        *ended = 1;
        return 0;
    }

    internal static int CancelPickSelection(CMultiplePick* e)
    {
        byte* ended = (byte*)e + 12;
        if (*ended == 0)
        {
            *ended = 1;
            GetMultiPickTarget((ds*)((byte*)e + 24)).CancelSelection();
        }
        *ended = 1;
        return 0;
    }

    /// <summary>
    /// Clears the handler's selection without touching the finished flag, so selection can
    /// continue.
    /// </summary>
    internal static int ClearPickSelection(CMultiplePick* e)
    {
        GetMultiPickTarget((ds*)((byte*)e + 24)).ClearSelection();
        return 0;
    }

    internal static int GetSelectInteractionMode(CMultipleSelect* e, int* pMode)
    {
        GetMultiSelectTarget((fe*)((byte*)e + 8)).getInteractionMode();
        *pMode = *(int*)((byte*)e + 16);
        return 0;
    }

    internal static int SetSelectInteractionMode(CMultipleSelect* e, int mode)
    {
        *(int*)((byte*)e + 16) = mode;
        GetMultiSelectTarget((fe*)((byte*)e + 8)).putInteractionMode(mode);
        return 0;
    }

    internal static int GetSelectSelectionMode(CMultipleSelect* e, int* pMode)
    {
        GetMultiSelectTarget((fe*)((byte*)e + 8)).getSelectionMode();
        *pMode = *(int*)((byte*)e + 20);
        return 0;
    }

    internal static int SetSelectSelectionMode(CMultipleSelect* e, int mode)
    {
        *(int*)((byte*)e + 20) = mode;
        GetMultiSelectTarget((fe*)((byte*)e + 8)).putSelectionMode(mode);
        return 0;
    }

    /// <summary>
    /// Returns S_OK without filling the VARIANT. The add and remove counterparts here and on the
    /// extended selector do the same.
    /// </summary>
    internal static int GetSelectCurrentSelection(CMultipleSelect* e, tagVARIANT* idsCurrent)
    {
        return 0;
    }

    internal static int AddSelectElement(CMultipleSelect* e, int id, tagVARIANT* idsAdded)
    {
        return 0;
    }

    internal static int RemoveSelectElement(CMultipleSelect* e, int id, tagVARIANT* idsRemoved)
    {
        return 0;
    }

    /// <summary>
    /// Same once-only rule as EndPickSelection, except the flag is set after the handler call
    /// rather than before it.
    /// </summary>
    internal static int EndSelectSelection(CMultipleSelect* e)
    {
        if (*((byte*)e + 12) == 0)
        {
            GetMultiSelectTarget((fe*)((byte*)e + 8)).EndSelection();
        }
        *((byte*)e + 12) = 1;
        return 0;
    }

    internal static int CancelSelectSelection(CMultipleSelect* e)
    {
        if (*((byte*)e + 12) == 0)
        {
            GetMultiSelectTarget((fe*)((byte*)e + 8)).CancelSelection();
        }
        *((byte*)e + 12) = 1;
        return 0;
    }

    /// <summary>
    /// Sets the byte at offset 13 before the handler clears its selection.
    /// </summary>
    internal static int ClearSelectSelection(CMultipleSelect* e)
    {
        *((byte*)e + 13) = 1;
        GetMultiSelectTarget((fe*)((byte*)e + 8)).ClearSelection();
        return 0;
    }

    /// <summary>
    /// Same cache-then-forward pattern as the multiple-pick mode accessors, with the handler at
    /// offset 8 and the modes cached at offsets 16 and 20.
    /// </summary>
    internal static int GetSelectExInteractionMode(CMultipleSelectEx* e, int* pMode)
    {
        GetMultiSelectExHandler((dt*)((byte*)e + 8)).getInteractionMode();
        *pMode = *(int*)((byte*)e + 16);
        return 0;
    }

    internal static int SetSelectExInteractionMode(CMultipleSelectEx* e, int mode)
    {
        *(int*)((byte*)e + 16) = mode;
        GetMultiSelectExHandler((dt*)((byte*)e + 8)).putInteractionMode(mode);
        return 0;
    }

    internal static int GetSelectExSelectionMode(CMultipleSelectEx* e, int* pMode)
    {
        GetMultiSelectExHandler((dt*)((byte*)e + 8)).getSelectionMode();
        *pMode = *(int*)((byte*)e + 20);
        return 0;
    }

    internal static int SetSelectExSelectionMode(CMultipleSelectEx* e, int mode)
    {
        *(int*)((byte*)e + 20) = mode;
        GetMultiSelectExHandler((dt*)((byte*)e + 8)).putSelectionMode(mode);
        return 0;
    }

    internal static int GetSelectExCurrentSelection(CMultipleSelectEx* e, tagVARIANT* idsCurrent)
    {
        return 0;
    }

    internal static int AddSelectExElementIds(CMultipleSelectEx* e, int id, tagVARIANT* idsAdded)
    {
        return 0;
    }

    internal static int RemoveSelectExElementIds(CMultipleSelectEx* e, int id, tagVARIANT* idsRemoved)
    {
        return 0;
    }

    /// <summary>
    /// Marks the selection as cleared at offset 13; AddSelectExElement resets this byte to 0.
    /// </summary>
    internal static int ClearSelectExSelection(CMultipleSelectEx* e)
    {
        *((byte*)e + 13) = 1;
        GetMultiSelectExHandler((dt*)((byte*)e + 8)).ClearSelection();
        return 0;
    }

    internal static int AddSelectExElement(CMultipleSelectEx* e, int elementTypeId, int id)
    {
        *((byte*)e + 13) = 0;
        GetMultiSelectExHandler((dt*)((byte*)e + 8)).AddElement(elementTypeId, id);
        return 0;
    }

    internal static int RemoveSelectExElement(CMultipleSelectEx* e, int elementTypeId, int id)
    {
        GetMultiSelectExHandler((dt*)((byte*)e + 8)).RemoveElement(elementTypeId, id);
        return 0;
    }

    /// <summary>
    /// When the handler has no ids for the type, the 32-bit field at offset 8 of the VARIANT is
    /// zeroed and S_OK is returned with the type tag untouched. Otherwise bos fills the VARIANT.
    /// The two methods that follow use the same rule for elements to turn off and on.
    /// </summary>
    internal static int GetSelectExCurrentSelectionByType(CMultipleSelectEx* e, int elementTypeId, tagVARIANT* idsArray)
    {
        HmIDCollection ids = GetMultiSelectExHandler((dt*)((byte*)e + 8)).CurrentSelectionEx(elementTypeId);
        if (ids == null)
        {
            *(int*)((byte*)idsArray + 8) = 0;
            return 0;
        }
        return bos(ids, idsArray);
    }

    internal static int GetElementsToTurnOff(CMultipleSelectEx* e, int elementTypeId, tagVARIANT* idsArray)
    {
        HmIDCollection ids = GetMultiSelectExHandler((dt*)((byte*)e + 8)).CurrentElementsToTurnOff(elementTypeId);
        if (ids == null)
        {
            *(int*)((byte*)idsArray + 8) = 0;
            return 0;
        }
        return bos(ids, idsArray);
    }

    internal static int GetElementsToTurnOn(CMultipleSelectEx* e, int elementTypeId, tagVARIANT* idsArray)
    {
        HmIDCollection ids = GetMultiSelectExHandler((dt*)((byte*)e + 8)).CurrentElementsToTurnOn(elementTypeId);
        if (ids == null)
        {
            *(int*)((byte*)idsArray + 8) = 0;
            return 0;
        }
        return bos(ids, idsArray);
    }

    /// <summary>
    /// Reports the byte at offset 12 as a VARIANT_BOOL, so any non-zero value becomes -1.
    /// </summary>
    internal static int GetSinglePickEnded(CSinglePick* e, short* retVal)
    {
        *retVal = ToVariantBool(*((byte*)e + 12) != 0);
        return 0;
    }

    /// <summary>
    /// Returns the handler's verdict for the element and offsets as -1 or 0 in *retVal; the HRESULT
    /// is S_OK in both cases.
    /// </summary>
    internal static int SelectSingleElement(CSinglePick* e, int elementID, double offsetX, double offsetY, short* retVal)
    {
        *retVal = ToVariantBool(GetSinglePickTarget((dr*)((byte*)e + 16)).SelectElement(elementID, offsetX, offsetY));
        return 0;
    }

    internal static int CancelSinglePick(CSinglePick* e)
    {
        GetSinglePickTarget((dr*)((byte*)e + 16)).CancelSelection();
        return 0;
    }
}

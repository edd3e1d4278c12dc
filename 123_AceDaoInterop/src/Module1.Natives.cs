/*
 * Keeps the module's start-up state in fixed-address statics and declares the native routines
 * whose bodies live in the unmanaged part of the image. It also writes out reference counting for
 * the 8-byte interface holders. Every typed AddRef, Release and assign entry point casts its
 * holder pointer and passes it to one of three private helpers. Those helpers read or write the
 * holder's 8 bytes as an interface pointer and pass it to DAO.ComObjects. The wrapper destructors
 * hand their own pointer, recast as a holder type, to a release routine, and the last group
 * forwards single property reads, writes and cursor moves to the engine's interface structs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security;

/// <summary>
/// The native statics and functions of the module that its other files call.
/// The C++ runtime start-up and exit code, the BSTR and ATL helpers and the COM class creation run
/// only in a native host and stay native declarations here. The smart-pointer operations (AddRef
/// on copy, Release, assignment) and the calls into the engine's interfaces are written out: they
/// reach the engine stand-in (stubs/DAO) through the interface pointers that the holders keep.
/// </summary>
internal partial class Module1
{
  /// <summary>
  /// FixedAddressValueType keeps the static at one address for the life of the app domain, so
  /// native code can hold a pointer to it across garbage collections; the field starts at
  /// uint.MaxValue rather than zero.
  /// </summary>
  [FixedAddressValueType]
  internal static uint __native_dllmain_reason = uint.MaxValue;

  /// <summary>
  /// Same fixed-address arrangement and uint.MaxValue starting value as the field above, kept as a
  /// separate value.
  /// </summary>
  [FixedAddressValueType]
  internal static uint __native_vcclrit_reason = uint.MaxValue;

  /// <summary>
  /// Statics start zeroed, so this begins as __uninitialized, the enum's first member, with
  /// __initializing and __initialized following in that order.
  /// </summary>
  [FixedAddressValueType]
  internal static __enative_startup_state __native_startup_state;

  [FixedAddressValueType]
  internal static bool ly;

  [FixedAddressValueType]
  internal static bool ma;

  [FixedAddressValueType]
  internal static bool mb;

  [FixedAddressValueType]
  internal static bool mk;

  [FixedAddressValueType]
  internal static int mc;

  [FixedAddressValueType]
  internal static ulong nx;

  [FixedAddressValueType]
  internal static unsafe delegate*<void>* ny;

  [FixedAddressValueType]
  internal static unsafe delegate*<void>* nz;

  /// <summary>
  /// MethodImplOptions.Unmanaged on an extern with no DllImport means the body is native code in
  /// this same image; PreserveSig passes the signature through unchanged, and
  /// SuppressUnmanagedCodeSecurity skips the per-call security stack walk of the .NET Framework.
  /// </summary>
  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void _app_exit_callback();

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void _exit_callback();

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe bool ayt();

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe bool ayu();

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void ayx();

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void azl(b.LanguageSupport* p0);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void azo();

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void bab(object p0);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe object bac();

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void bad();

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void bdk(long p0);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void bdr(_bstr_t.Data_t* p0);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void bdu(long p0);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void beh(int p0);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int bop(long p0, long p1);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void bxq(ATL.CComVariant* p0, tagVARIANT* p1);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void bye(ATL.du* p0, long p1);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void byh(ATL.dw* p0);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void byk(ATL.dw* p0, IUnknown* p1);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe void byl(ATL.er* p0, long p1);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int bbf(ar* p0, _GUID* p1, IUnknown* p2, uint p3);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int bbh(ax* p0, _GUID* p1, IUnknown* p2, uint p3);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int bfx(bz* p0, _GUID* p1, IUnknown* p2, uint p3);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int bbp(ax* p0, IUnknown* p1);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int bgo(cn* p0, IDispatch* p1);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int bfr(NativeBlockE* p0, _variant_t* p1);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe int bqe(cn* p0, _variant_t* p1);

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe _GUID* bbm();

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe _GUID* bbn();

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe _GUID* bgc();

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe _GUID* bgl();

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe _GUID* bhc();

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe _GUID* bhd();

  [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
  internal static extern unsafe _GUID* bhf();

  /// <summary>
  /// AddRef on the interface that a holder keeps (a smart pointer copied or attached with AddRef).
  /// </summary>
  private static unsafe void AddRefHeld(void* holder)
  {
    // The holder's first 8 bytes are read as the interface pointer; this works for every holder
    // type because each is declared with Size = 8 and a single long, so the caller's typed pointer
    // only needs a cast to void*.
    DAO.ComObjects.AddRef(*(void**)holder);
  }

  /// <summary>
  /// Release of the interface that a holder keeps; the holder itself is left as it is.
  /// </summary>
  private static unsafe void ReleaseHeld(void* holder)
  {
    // The stored pointer is not cleared after the Release, so the holder must not be released
    // again, or used as live, until it is overwritten, for example through AssignHeld.
    DAO.ComObjects.Release(*(void**)holder);
  }

  /// <summary>
  /// Assignment of an interface pointer to a holder: the new one is AddRef'd, the old one released.
  /// </summary>
  private static unsafe T* AssignHeld<T>(T* holder, long pointer) where T : unmanaged
  {
    // The old pointer is read before anything is written so it can still be released after the
    // holder takes the new one.
    void* old = *(void**)holder;
    // Assigning the pointer already held changes nothing: there is no write, no AddRef and no
    // Release, so the reference count stays where it was.
    if (old != (void*)pointer)
    {
      *(long*)holder = pointer;
      // AddRef comes before Release because the new object may be reachable only through the old
      // one, and releasing the old first could free it before it is counted. Example: the holder
      // has P and Q is assigned, so the holder becomes Q, Q gains one reference and P loses one.
      DAO.ComObjects.AddRef((void*)pointer);
      DAO.ComObjects.Release(old);
    }

    // Returning the holder lets a caller reuse the result the way an assignment expression yields
    // its left side; T keeps the pointer's original holder type.
    return holder;
  }

  /// <summary>
  /// Each of the following AddRef entry points only hands its typed holder to AddRefHeld, so all of
  /// them share its behaviour; a new holder type needs only another one-line entry point of this
  /// form.
  /// </summary>
  internal static unsafe void bbr(ak* @this) => AddRefHeld(@this);

  internal static unsafe void bby(ap* @this) => AddRefHeld(@this);

  internal static unsafe void bcd(an* @this) => AddRefHeld(@this);

  internal static unsafe void bci(ao* @this) => AddRefHeld(@this);

  internal static unsafe void bcn(am* @this) => AddRefHeld(@this);

  internal static unsafe void bcs(aq* @this) => AddRefHeld(@this);

  internal static unsafe void bcx(al* @this) => AddRefHeld(@this);

  internal static unsafe void bfz(bz* @this) => AddRefHeld(@this);

  internal static unsafe void bhg(cm* @this) => AddRefHeld(@this);

  internal static unsafe void bhh(ck* @this) => AddRefHeld(@this);

  internal static unsafe void bhi(ci* @this) => AddRefHeld(@this);

  internal static unsafe void bhj(NativeBlockA* @this) => AddRefHeld(@this);

  internal static unsafe void bhn(NativeBlockD* @this) => AddRefHeld(@this);

  internal static unsafe void bht(NativeBlockC* @this) => AddRefHeld(@this);

  internal static unsafe void bhz(NativeBlockB* @this) => AddRefHeld(@this);

  internal static unsafe void bif(NativeBlockF* @this) => AddRefHeld(@this);

  internal static unsafe void bin(NativeBlockE* @this) => AddRefHeld(@this);

  internal static unsafe void biv(cf* @this) => AddRefHeld(@this);

  internal static unsafe void bje(ca* @this) => AddRefHeld(@this);

  internal static unsafe void bmy(cl* @this) => AddRefHeld(@this);

  internal static unsafe void bnc(cz* @this) => AddRefHeld(@this);

  internal static unsafe void bni(NativeBlockH* @this) => AddRefHeld(@this);

  internal static unsafe void bnn(NativeBlockG* @this) => AddRefHeld(@this);

  internal static unsafe void bny(cj* @this) => AddRefHeld(@this);

  internal static unsafe void bof(cy* @this) => AddRefHeld(@this);

  internal static unsafe void bos(cx* @this) => AddRefHeld(@this);

  internal static unsafe void bqo(NativeBlockI* @this) => AddRefHeld(@this);

  internal static unsafe void brt(db* @this) => AddRefHeld(@this);

  /// <summary>
  /// The release entry points mirror the AddRef ones, each forwarding to ReleaseHeld, so the same
  /// rule holds: the holder keeps its pointer afterwards and must not be released twice for one
  /// reference.
  /// </summary>
  internal static unsafe void bbi(ax* @this) => ReleaseHeld(@this);

  internal static unsafe void bca(ap* @this) => ReleaseHeld(@this);

  internal static unsafe void bcf(an* @this) => ReleaseHeld(@this);

  internal static unsafe void bck(ao* @this) => ReleaseHeld(@this);

  internal static unsafe void bcp(am* @this) => ReleaseHeld(@this);

  internal static unsafe void bcu(aq* @this) => ReleaseHeld(@this);

  internal static unsafe void bcz(al* @this) => ReleaseHeld(@this);

  internal static unsafe void bde(ar* @this) => ReleaseHeld(@this);

  internal static unsafe void bdg(ak* @this) => ReleaseHeld(@this);

  internal static unsafe void bfy(bz* @this) => ReleaseHeld(@this);

  internal static unsafe void bga(cn* @this) => ReleaseHeld(@this);

  internal static unsafe void bho(NativeBlockD* @this) => ReleaseHeld(@this);

  internal static unsafe void bhr(cj* @this) => ReleaseHeld(@this);

  internal static unsafe void bhu(NativeBlockC* @this) => ReleaseHeld(@this);

  internal static unsafe void bhx(cl* @this) => ReleaseHeld(@this);

  internal static unsafe void bia(NativeBlockB* @this) => ReleaseHeld(@this);

  internal static unsafe void bid(NativeBlockA* @this) => ReleaseHeld(@this);

  internal static unsafe void bih(NativeBlockF* @this) => ReleaseHeld(@this);

  internal static unsafe void bil(cm* @this) => ReleaseHeld(@this);

  internal static unsafe void bio(NativeBlockE* @this) => ReleaseHeld(@this);

  internal static unsafe void bis(ci* @this) => ReleaseHeld(@this);

  internal static unsafe void bix(cf* @this) => ReleaseHeld(@this);

  internal static unsafe void bjc(ck* @this) => ReleaseHeld(@this);

  internal static unsafe void bjf(ca* @this) => ReleaseHeld(@this);

  internal static unsafe void bne(cz* @this) => ReleaseHeld(@this);

  internal static unsafe void bnj(NativeBlockH* @this) => ReleaseHeld(@this);

  internal static unsafe void bno(NativeBlockG* @this) => ReleaseHeld(@this);

  internal static unsafe void bou(cx* @this) => ReleaseHeld(@this);

  internal static unsafe void bow(cy* @this) => ReleaseHeld(@this);

  internal static unsafe void bqr(NativeBlockI* @this) => ReleaseHeld(@this);

  internal static unsafe void bsa(db* @this) => ReleaseHeld(@this);

  /// <summary>
  /// Assignment entry points forward to AssignHeld with T inferred from the holder type, so each
  /// returns the same typed pointer it was given; the long argument becomes the holder's new
  /// content.
  /// </summary>
  internal static unsafe ax* bbg(ax* @this, long pointer) => AssignHeld(@this, pointer);

  internal static unsafe ci* bfs(ci* @this, long pointer) => AssignHeld(@this, pointer);

  internal static unsafe ca* bft(ca* @this, long pointer) => AssignHeld(@this, pointer);

  internal static unsafe ck* bfu(ck* @this, long pointer) => AssignHeld(@this, pointer);

  internal static unsafe cm* bfv(cm* @this, long pointer) => AssignHeld(@this, pointer);

  internal static unsafe bz* bfw(bz* @this, long pointer) => AssignHeld(@this, pointer);

  internal static unsafe NativeBlockE* bgj(NativeBlockE* @this, long pointer) => AssignHeld(@this, pointer);

  internal static unsafe NativeBlockB* bgq(NativeBlockB* @this, long pointer) => AssignHeld(@this, pointer);

  internal static unsafe NativeBlockF* bma(NativeBlockF* @this, long pointer) => AssignHeld(@this, pointer);

  internal static unsafe cx* bmb(cx* @this, long pointer) => AssignHeld(@this, pointer);

  internal static unsafe cy* bmc(cy* @this, long pointer) => AssignHeld(@this, pointer);

  internal static unsafe NativeBlockI* bqn(NativeBlockI* @this, long pointer) => AssignHeld(@this, pointer);

  internal static unsafe NativeBlockD* bqz(NativeBlockD* @this, long pointer) => AssignHeld(@this, pointer);

  internal static unsafe NativeBlockH* brq(NativeBlockH* @this, long pointer) => AssignHeld(@this, pointer);

  internal static unsafe db* brr(db* @this, long pointer) => AssignHeld(@this, pointer);

  internal static unsafe NativeBlockG* btw(NativeBlockG* @this, long pointer) => AssignHeld(@this, pointer);

  internal static unsafe NativeBlockC* bvq(NativeBlockC* @this, long pointer) => AssignHeld(@this, pointer);

  // the wrappers' destructors release the interface that they hold
  internal static unsafe void bqu(CDaoProperty* @this) => ReleasePropertyDaoRef((NativeBlockD*)@this);

  /// <summary>
  /// As with bqu, the cast reinterprets the wrapper pointer as the holder type with no offset
  /// added, so the holder is taken to start at the wrapper's first byte.
  /// </summary>
  internal static unsafe void brc(CDaoQueryDef* @this) => ReleaseQueryDefRef((NativeBlockH*)@this);

  internal static unsafe void bsd(CDaoRecordset* @this) => ReleaseRecordsetRef((NativeBlockG*)@this);

  // calls into the engine's interfaces
  internal static unsafe int bpg(DAO.Error* error) => error->Number;

  internal static unsafe int bpt(DAO._Field* field) => field->Size;

  internal static unsafe int bpu(DAO._Field* field) => field->Attributes;

  internal static unsafe short bpw(DAO._Field* field) => field->Type;

  internal static unsafe short bra(DAO.Property* property) => property->Type;

  /// <summary>
  /// bvr and bms are the read and write halves of the relation's Attributes; the write goes through
  /// SetAttributes rather than a property setter.
  /// </summary>
  internal static unsafe int bvr(DAO._Relation* relation) => relation->Attributes;

  internal static unsafe void bms(DAO._Relation* relation, int attributes) => relation->SetAttributes(attributes);

  /// <summary>
  /// MoveFirst, MoveLast and MoveNext are passed through unchanged, so whatever the engine does at
  /// BOF or EOF is what the caller sees.
  /// </summary>
  internal static unsafe void bvb(DAO.Recordset* recordset) => recordset->MoveFirst();

  internal static unsafe void bva(DAO.Recordset* recordset) => recordset->MoveLast();

  internal static unsafe void buz(DAO.Recordset* recordset) => recordset->MoveNext();

  /// <summary>
  /// Moves backward by negating rows: rows = 3 calls Move(-3), three records toward the start,
  /// while a negative rows moves forward.
  /// </summary>
  internal static unsafe void buy(DAO.Recordset* recordset, int rows, int start) => recordset->Move(-rows);

  /// <summary>
  /// BOF and EOF come back as int and are passed on without being turned into bool.
  /// </summary>
  internal static unsafe int bux(DAO.Recordset* recordset) => recordset->BOF;

  internal static unsafe int buo(DAO.Recordset* recordset) => recordset->EOF;

  internal static unsafe int bun(DAO.Recordset* recordset) => recordset->Updatable;

  internal static unsafe int bup(DAO.Recordset* recordset) => recordset->RecordCount;

  internal static unsafe int buh(DAO.Recordset* recordset) => recordset->AbsolutePosition;

  /// <summary>
  /// bug writes AbsolutePosition, the counterpart of buh's read.
  /// </summary>
  internal static unsafe void bug(DAO.Recordset* recordset, int position) => recordset->AbsolutePosition = position;

  internal static unsafe void but(DAO.Recordset* recordset) => recordset->AddNew();

  internal static unsafe void bus(DAO.Recordset* recordset) => recordset->Edit();

  internal static unsafe void bur(DAO.Recordset* recordset) => recordset->Delete();

  /// <summary>
  /// The update type is handed to CancelUpdate as given.
  /// </summary>
  internal static unsafe void buq(DAO.Recordset* recordset, int type) => recordset->CancelUpdate(type);

  internal static unsafe short bud(DAO.Recordset* recordset) => recordset->LockEdits;

  /// <summary>
  /// LockEdits is read and written as a short in both directions, so no widening or narrowing
  /// happens here.
  /// </summary>
  internal static unsafe void buc(DAO.Recordset* recordset, short value) => recordset->LockEdits = value;
}

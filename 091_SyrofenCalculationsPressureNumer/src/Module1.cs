/*
 * Supplies the pointer-level plumbing for the native containers and object holders in this
 * program. It covers iterator setup and reset, key comparison and hashing for three parallel
 * hashed-list families (key, map and set), element allocation, copy and release, and typed reads
 * of pointers stored in holder blocks. Most methods cast their argument to a base layout, forward
 * to another helper, and return the same pointer so calls can chain. Memory is obtained through
 * block allocators and returned through the native delete export. Either initializer fills the
 * shared heapHandle from AcquireHeap. Each wrapper that forwards from an outer holder to its base
 * block calls a Validate method first.
 */
using System.Security;
using System.Runtime.InteropServices;

#pragma warning disable 0825, 1591

internal partial class Module1 {
/// <summary>
/// Declared as an unmanaged extern with no managed body; its pointer result is stored in heapHandle
/// by both InitializeAllocator and InitializeAllocatorHandle.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
[System.Security.SuppressUnmanagedCodeSecurity]
public static unsafe extern void* AcquireHeap();

/// <summary>
/// Native release entry point used by every Free method in this file with the raw block pointer;
/// the two-argument delete further down is a separate managed overload with an empty body.
/// </summary>
[System.Runtime.InteropServices.DllImport("msvcr80.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
[System.Security.SuppressUnmanagedCodeSecurity]
public static extern unsafe void delete(void* p0);

/// <summary>
/// Initializes the mutable int iterator through its const base layout from the element pointer and
/// owning vector, then returns the same storage so the caller can use it in one expression.
/// </summary>
internal static unsafe NativeStd.IntIterator* ConstructAt(NativeStd.IntIterator* a, int* _Ptr, NativeStd._Container_base_aux* _Pvector)
{
  ConstructIntConstIterator((NativeStd.IntConstIterator*)a, _Ptr, _Pvector);
  return a;
}

/// <summary>
/// Greater-or-equal test built by negating IntIteratorLess, so two iterators at the same position
/// give true.
/// </summary>
internal static unsafe bool NotLessThan(NativeStd.IntConstIterator* a, NativeStd.IntConstIterator* _Right)
{
  return !IntIteratorLess(a, _Right);
}

/// <summary>
/// Reset descends from slot to slot base to iterator base and ends in ClearIteratorPointer, which
/// zeroes the leading eight bytes; after this IsIteratorValid reports false for the slot.
/// </summary>
internal static unsafe NativeStd.IntIteratorSlot* ClearIterator(NativeStd.IntIteratorSlot* a)
{
  ResetIteratorState((NativeStd.IntIteratorSlotBase*)a);
  return a;
}

internal static unsafe NativeStd.IntIteratorSlotBase* ResetIteratorState(NativeStd.IntIteratorSlotBase* a)
{
  ClearIteratorPointer((NativeStd._Iterator_base_aux*)a);
  return a;
}

/// <summary>
/// FindBucketStart writes its result into the caller-supplied iterator p, and p itself is returned,
/// so the caller owns the iterator storage and nothing is allocated here.
/// </summary>
internal static unsafe NativeStd.KeyList.Iterator* PlaceHeadNode(stdext.KeyHashTable* a, NativeStd.KeyList.Iterator* p, uint* _Keyval)
{
  FindBucketStart(a, p, _Keyval);
  NativeStd.KeyList.Iterator* t = p;
  return t;
}

/// <summary>
/// Reaches the entry through GetListNodeBase, which reads through the iterator as its const form;
/// both layers pass the entry pointer back unchanged.
/// </summary>
internal static unsafe NativeStd.KeyEntry* GetListNode(NativeStd.KeyList.Iterator* a)
{
  NativeStd.KeyEntry* p = GetListNodeBase(a);
  return p;
}

internal static unsafe NativeStd.KeyEntry* GetListNodeBase(NativeStd.KeyList.Iterator* a)
{
  NativeStd.KeyEntry* p = DereferenceConst((NativeStd.KeyList.ConstIterator*)a);
  return p;
}

/// <summary>
/// Reuses the traits object as a KeyLess comparator by pointer cast, so key order for this hash
/// table is the unsigned comparison in IsKeyLessThan.
/// </summary>
internal static unsafe bool KeyPrecedes(stdext.KeyHashTraits* a, uint* _Keyval1, uint* _Keyval2)
{
  bool p = IsKeyLessThan((NativeStd.KeyLess*)a, _Keyval1, _Keyval2);
  return p;
}

/// <summary>
/// The entry address is reinterpreted as a uint pointer with no offset, so the key read by the
/// uint-key helpers such as HashKey and IsKeyLessThan is the entry's first four bytes.
/// </summary>
internal static unsafe uint* AsKeyPointer(NativeStd.KeyEntry* _Val)
{
  uint* a = (uint*)_Val;
  return a;
}

/// <summary>
/// Uses the one-argument InitializeConstIterator overload, unlike InsertNode below, which passes a
/// node and list to the three-argument form.
/// </summary>
internal static unsafe NativeStd.KeyList.Iterator* ClearList(NativeStd.KeyList.Iterator* a)
{
  InitializeConstIterator((NativeStd.KeyList.ConstIterator*)a);
  return a;
}

internal static unsafe NativeStd.KeyList.Iterator* InsertNode(NativeStd.KeyList.Iterator* a, NativeStd.KeyListStorage._Node* _Pnode, NativeStd.KeyList* _Plist)
{
  InitializeConstIterator((NativeStd.KeyList.ConstIterator*)a, _Pnode, _Plist);
  return a;
}

internal static unsafe NativeStd.KeyList.Iterator* ResetList(NativeStd.KeyList.Iterator* a)
{
  ResetListBase((NativeStd.KeyList.ConstIterator*)a);
  NativeStd.KeyList.Iterator* p = a;
  return p;
}

/// <summary>
/// Negates IsAtNode, so it is true while the bucket position and the list iterator refer to
/// different node addresses.
/// </summary>
internal static unsafe bool IsNotAtEnd(stdext.KeyHashTable._List_position* a, NativeStd.KeyList.ConstIterator* _Right)
{
  return !IsAtNode(a, _Right);
}

/// <summary>
/// Both keys are read as int but compared as uint, so negative bit patterns sort above every
/// positive key: for keys -1 and 5, -1 becomes 4294967295, which is not below 5, so the result is
/// false.
/// </summary>
internal static unsafe bool IsKeyLessThan(NativeStd.KeyLess* a, uint* _Left, uint* _Right)
{
  int t;
  if ((uint)*(int*)_Left < (uint)*(int*)_Right) {
    t = 1;
  }
  else {
    t = 0;
  }

  bool p = t != 0;
  return p;
}

internal static unsafe NativeStd.KeyList.Iterator* ResetListHead(NativeStd.KeyList.Iterator* a)
{
  ResetListHeadBase((NativeStd.KeyList.ConstIterator*)a);
  NativeStd.KeyList.Iterator* p = a;
  return p;
}

internal static unsafe bool NotEqualIterators(NativeStd.KeyList.ConstIterator* a, NativeStd.KeyList.ConstIterator* _Right)
{
  return !ConstIteratorEquals(a, _Right);
}

/// <summary>
/// No node is created or linked here: the node held by the bucket position is fetched through its
/// const base layout, p is bound to that node within _List, and p is returned.
/// </summary>
internal static unsafe NativeStd.KeyList.Iterator* InsertBefore(stdext.KeyHashTable._List_position* a, NativeStd.KeyList.Iterator* p, NativeStd.KeyList* _List)
{
  InsertNode(p, GetPositionNode((NativeStd.KeyList.ConstIteratorBase*)a), _List);
  NativeStd.KeyList.Iterator* t = p;
  return t;
}

/// <summary>
/// Identity test on node addresses: the node taken from the position is compared with the node held
/// by _Right, so the result depends only on the addresses and not on the keys stored in the nodes.
/// </summary>
internal static unsafe bool IsAtNode(stdext.KeyHashTable._List_position* a, NativeStd.KeyList.ConstIterator* _Right)
{
  int t;
  if (GetPositionNode((NativeStd.KeyList.ConstIteratorBase*)a) == GetConstIteratorNode(_Right)) {
    t = 1;
  }
  else {
    t = 0;
  }

  bool p = t != 0;
  return p;
}

/// <summary>
/// Same two-step reset as ClearIterator, applied to the SlotIndia layout; the net effect is that
/// the leading eight bytes become zero.
/// </summary>
internal static unsafe NativeStd.SlotIndia* ResetAtIterator(NativeStd.SlotIndia* a)
{
  ResetAuIterator((NativeStd.SlotIndiaBase*)a);
  return a;
}

internal static unsafe NativeStd.SlotIndiaBase* ResetAuIterator(NativeStd.SlotIndiaBase* a)
{
  ClearIteratorPointer((NativeStd._Iterator_base_aux*)a);
  return a;
}

/// <summary>
/// Reinterprets a node address as the address of its first pointer-sized field, which the link
/// helpers such as ConstructLink can then write a node pointer into.
/// </summary>
internal static unsafe NativeStd.KeyListStorage._Node** NodeAsLink(NativeStd.KeyListStorage._Node* _Pnode)
{
  NativeStd.KeyListStorage._Node** a = (NativeStd.KeyListStorage._Node**)_Pnode;
  return a;
}

/// <summary>
/// Returns node memory through the native delete export. It pairs with AllocateNodes, which obtains
/// the block from AllocateNodeBlock.
/// </summary>
internal static unsafe void FreeNode(NativeStd.ListNodeAllocator* a, NativeStd.KeyListStorage._Node* _Ptr, ulong __unnamed001)
{
  delete((void*)_Ptr);
}

/// <summary>
/// Forwards to ReleaseNode, whose body is empty, so destroying a node changes no memory; only
/// FreeNode releases the block.
/// </summary>
internal static unsafe void DestroyNode(NativeStd.ListNodeAllocator* a, NativeStd.KeyListStorage._Node* _Ptr)
{
  ReleaseNode(_Ptr);
}

/// <summary>
/// Passes the count and the prototype position to FillPositions, which fills the vector; this
/// wrapper adds no checks of its own.
/// </summary>
internal static unsafe void FillNodes(NativeStd.PositionVector* a, ulong _Count, stdext.KeyHashTable._List_position* _Val)
{
  FillPositions(a, _Count, _Val);
}

/// <summary>
/// The constant is positive, so the comparison selects it, and every call returns
/// 1152921504606846975 whatever record is passed.
/// </summary>
internal static unsafe ulong MaxSize(NativeStd.NativeRecordD* a)
{
  ulong p = 1152921504606846975ul;
  ulong x;
  if (0ul < p) {
    x = p;
  }
  else {
    x = 1ul;
  }

  ulong t = x;
  return t;
}

/// <summary>
/// Unchecked counterpart of InsertNode: it binds the iterator to the node and list through
/// InitializeIteratorBase rather than through the const-iterator initializer.
/// </summary>
internal static unsafe NativeStd.KeyList.UncheckedIterator* InsertNodeAt(NativeStd.KeyList.UncheckedIterator* a, NativeStd.KeyListStorage._Node* _Pnode, NativeStd.KeyList* _Plist)
{
  InitializeIteratorBase((NativeStd.KeyList.ConstIteratorBase*)a, _Pnode, _Plist);
  return a;
}

/// <summary>
/// The entry at _Val is copied onto the slot at _Ptr by CopyEntry; the record passed first does not
/// affect the copy.
/// </summary>
internal static unsafe void AssignValue(NativeStd.NativeRecordE* a, NativeStd.KeyEntry* _Ptr, NativeStd.KeyEntry* _Val)
{
  CopyEntry(_Ptr, _Val);
}

/// <summary>
/// Requests _Count nodes from AllocateNodeBlock with a zero second argument; a block from here is
/// given back through FreeNode.
/// </summary>
internal static unsafe NativeStd.KeyListStorage._Node* AllocateNodes(NativeStd.ListNodeAllocator* a, ulong _Count)
{
  NativeStd.KeyListStorage._Node* p = AllocateNodeBlock(_Count, 0L);
  return p;
}

/// <summary>
/// The node pointer is placed at _Ptr by AllocateLinkCopy, which writes into the storage the caller
/// already owns rather than allocating new memory.
/// </summary>
internal static unsafe void ConstructLink(NativeStd.ListLinkAllocator* a, NativeStd.KeyListStorage._Node** _Ptr, NativeStd.KeyListStorage._Node** _Val)
{
  AllocateLinkCopy(_Ptr, _Val);
}

/// <summary>
/// ReleaseLink has an empty body, so destroying a link leaves the stored pointer bytes as they
/// were.
/// </summary>
internal static unsafe void DestroyLink(NativeStd.ListLinkAllocator* a, NativeStd.KeyListStorage._Node** _Ptr)
{
  ReleaseLink(_Ptr);
}

/// <summary>
/// _Where is a struct passed by value, so this wrapper works on a copy, and the caller's own
/// iterator variable is not reassigned by it.
/// </summary>
internal static unsafe void InsertRange(NativeStd.PositionVector* a, NativeStd.PositionConstIterator _Where, ulong _Count, stdext.KeyHashTable._List_position* _Val)
{
  InsertPositions(a, _Where, _Count, _Val);
}

/// <summary>
/// Same positive-constant selection as MaxSize, giving 1152921504606846975 on every call.
/// </summary>
internal static unsafe ulong MaxSizeOf(NativeStd.NativeRecordE* a)
{
  ulong p = 1152921504606846975ul;
  ulong x;
  if (0ul < p) {
    x = p;
  }
  else {
    x = 1ul;
  }

  ulong t = x;
  return t;
}

/// <summary>
/// Builds a position-vector iterator in place through its const iterator layout from the element
/// pointer and owning container, then returns the same storage.
/// </summary>
internal static unsafe NativeStd.PositionIterator* InitializeRange(NativeStd.PositionIterator* a, stdext.KeyHashTable._List_position* _Ptr, NativeStd._Container_base_aux* _Pvector)
{
  InitializePositionIterator((NativeStd.PositionConstIterator*)a, _Ptr, _Pvector);
  return a;
}

internal static unsafe bool IsNotSame(NativeStd.PositionConstIterator* a, NativeStd.PositionConstIterator* _Right)
{
  return !PositionIteratorEquals(a, _Right);
}

/// <summary>
/// Pairs with AllocatePositions: the block from AllocatePositionBlock comes back here and goes to
/// the native delete export.
/// </summary>
internal static unsafe void FreePosition(NativeStd.NativeRecordD* a, stdext.KeyHashTable._List_position* _Ptr, ulong __unnamed001)
{
  delete((void*)_Ptr);
}

internal static unsafe stdext.KeyHashTable._List_position* AllocatePositions(NativeStd.NativeRecordD* a, ulong _Count)
{
  stdext.KeyHashTable._List_position* p = AllocatePositionBlock(_Count, 0L);
  return p;
}

/// <summary>
/// Reset chain for the position iterator slot, again ending in ClearIteratorPointer zeroing the
/// leading pointer.
/// </summary>
internal static unsafe NativeStd.PositionIteratorSlot* ResetBlIterator(NativeStd.PositionIteratorSlot* a)
{
  ResetBmIterator((NativeStd.PositionIteratorSlotBase*)a);
  return a;
}

internal static unsafe NativeStd.PositionIteratorSlotBase* ResetBmIterator(NativeStd.PositionIteratorSlotBase* a)
{
  ClearIteratorPointer((NativeStd._Iterator_base_aux*)a);
  return a;
}

/// <summary>
/// Stores the heap pointer from AcquireHeap in the shared heapHandle field.
/// InitializeAllocatorHandle makes the identical assignment, so after either call, or both,
/// heapHandle holds the latest result.
/// </summary>
internal static unsafe void InitializeAllocator()
{
  heapHandle = AcquireHeap();
}

/// <summary>
/// Forwards to the two-argument DereferenceIterator. The tag local is an empty marker used only to
/// reach that overload, which never reads it.
/// </summary>
internal static unsafe int* DereferenceIntIterator(int** _It)
{
  int* a;
  NativeStd._Unchanged_checked_iterator_base_type_tag p;
  a = DereferenceIterator(_It, p);
  return a;
}

/// <summary>
/// Returns the caller's tag pointer unchanged; neither iterator argument is read.
/// </summary>
internal static unsafe NativeStd.random_access_iterator_tag* PassRandomAccessTag(NativeStd.random_access_iterator_tag* a, int** p, int** t)
{
  NativeStd.random_access_iterator_tag* x = a;
  return x;
}

internal static unsafe NativeStd._Scalar_ptr_iterator_tag GetScalarIteratorTag(int** a, int** p)
{
  NativeStd._Scalar_ptr_iterator_tag t, x;
  t = x;
  return t;
}

/// <summary>
/// Empty body: destroying a range of ints does nothing, so releasing int storage is left to
/// FreeInts.
/// </summary>
internal static unsafe void ReleaseRange(int* _First, int* _Last, NativeStd.NativeRecordC* _Al, NativeStd._Scalar_ptr_iterator_tag __unnamed003)
{
}

/// <summary>
/// The key is read as int, widened through uint and XORed with 3735928559, so the upper 32 bits of
/// the hash are always zero. Key 0 hashes to 3735928559 and key 1 to 3735928558. XOR with a fixed
/// value is one-to-one, so distinct keys always give distinct hashes.
/// </summary>
internal static unsafe ulong HashKey(uint* _Keyval)
{
  ulong a = (uint)*(int*)_Keyval ^ 3735928559ul;
  return a;
}

/// <summary>
/// Returns true for every pair of records, so any two records of this type compare equal.
/// </summary>
internal static unsafe bool AlwaysEquals(NativeStd.NativeRecordE* a, NativeStd.NativeRecordE* p)
{
  bool t = true;
  return t;
}

internal static unsafe void ReleaseNode(NativeStd.KeyListStorage._Node* _Ptr)
{
}

/// <summary>
/// PlacementAllocate hands back _Ptr itself, ignoring the size, so no memory is allocated here.
/// When _Ptr is not null, the eight bytes at _Val, one node pointer, are copied into it; when _Ptr
/// is null, nothing is written.
/// </summary>
internal static unsafe void AllocateLinkCopy(NativeStd.KeyListStorage._Node** _Ptr, NativeStd.KeyListStorage._Node** _Val)
{
  NativeStd.KeyListStorage._Node** a, p;
  void* t = (void*)_Ptr;
  a = (NativeStd.KeyListStorage._Node**)PlacementAllocate(8ul, t);
  if (a != null) {
    *(long*)a = *(long*)_Val;
    p = a;
  }
  else {
    p = null;
  }
}

internal static unsafe void ReleaseLink(NativeStd.KeyListStorage._Node** _Ptr)
{
}

/// <summary>
/// The map is treated as its underlying hash table layout and passed to ResetHashTable.
/// </summary>
internal static unsafe void ResetAjList(stdext.KeyHashMap* a)
{
  ResetHashTable((stdext.KeyHashTable*)a);
}

/// <summary>
/// Forwards to ReleaseContainerBase, whose body is empty, so this call changes nothing in the
/// container.
/// </summary>
internal static unsafe void ResetAoContainer(stdext.KeyHashBase* a)
{
  ReleaseContainerBase((NativeStd._Container_base_aux*)a);
}

internal static unsafe stdext.KeyHashTraits* AsAnPointer(stdext.KeyHashTraits* a)
{
  return a;
}

internal static unsafe NativeStd.NativeRecordE* AsAzPointer(NativeStd.NativeRecordE* a)
{
  return a;
}

/// <summary>
/// List slot cleanup descends by pointer casts from list slot base to key list storage to the
/// WideSlotJuliett layout, ending in ResetWideSlot.
/// </summary>
internal static unsafe void ResetBnIterator(NativeStd.ListSlot* a)
{
  ResetBpIterator((NativeStd.ListSlotBase*)a);
}

/// <summary>
/// Vector slot cleanup is a single cast to the slot base before calling ResetVectorSlotBase.
/// </summary>
internal static unsafe void ResetBoIterator(NativeStd.VectorSlot* a)
{
  ResetVectorSlotBase((NativeStd.VectorSlotBase*)a);
}

internal static unsafe void ResetBpIterator(NativeStd.ListSlotBase* a)
{
  ResetAqContainer((NativeStd.KeyListStorage*)a);
}

internal static unsafe void ResetAqContainer(NativeStd.KeyListStorage* a)
{
  ResetWideSlot((NativeStd.WideSlotJuliett*)a);
}

/// <summary>
/// Pairs with AllocateAuxCont: aux blocks from AllocateAuxBlock are returned here through the
/// native delete export.
/// </summary>
internal static unsafe void FreeAuxContainer(NativeStd.AuxContainerAllocator* a, NativeStd._Aux_cont* _Ptr, ulong __unnamed001)
{
  delete((void*)_Ptr);
}

/// <summary>
/// Assignment for this record copies nothing; it returns the target unchanged and never reads the
/// source.
/// </summary>
[System.Runtime.CompilerServices.SpecialName]
internal static unsafe NativeStd.NativeRecordE* CopyAssign(NativeStd.NativeRecordE* a, NativeStd.NativeRecordE* p)
{
  return a;
}

/// <summary>
/// Same pattern as CopyAssign: the target is returned untouched and no field of the source is read.
/// </summary>
[System.Runtime.CompilerServices.SpecialName]
internal static unsafe NativeStd.NativeRecordD* AssignAllocator(NativeStd.NativeRecordD* a, NativeStd.NativeRecordD* p)
{
  return a;
}

internal static unsafe NativeStd._Aux_cont* AllocateAuxCont(NativeStd.AuxContainerAllocator* a, ulong _Count)
{
  NativeStd._Aux_cont* p = AllocateAuxBlock(_Count, 0L);
  return p;
}

/// <summary>
/// Plain pointer read that returns the int pointer stored at _It, with no range or ownership check,
/// whatever tag is passed.
/// </summary>
internal static unsafe int* DereferenceIterator(int** _It, NativeStd._Unchanged_checked_iterator_base_type_tag __unnamed001)
{
  int* a = *_It;
  return a;
}

internal static unsafe NativeStd.bidirectional_iterator_tag* PassBidirectionalTag(NativeStd.bidirectional_iterator_tag* a, NativeStd.KeyList.ConstIterator* p)
{
  NativeStd.bidirectional_iterator_tag* t = a;
  return t;
}

/// <summary>
/// Position counterpart of DereferenceIntIterator, reaching the two-argument overload through an
/// empty tag local.
/// </summary>
internal static unsafe stdext.KeyHashTable._List_position* DereferencePositionIterator(stdext.KeyHashTable._List_position** _It)
{
  stdext.KeyHashTable._List_position* a;
  NativeStd._Unchanged_checked_iterator_base_type_tag p;
  a = DereferencePositionIterator(_It, p);
  return a;
}

internal static unsafe NativeStd.random_access_iterator_tag* PassRandomTagForPositions(NativeStd.random_access_iterator_tag* a, stdext.KeyHashTable._List_position** p, stdext.KeyHashTable._List_position** t)
{
  NativeStd.random_access_iterator_tag* x = a;
  return x;
}

internal static unsafe NativeStd._Nonscalar_ptr_iterator_tag GetNonscalarIteratorTag(stdext.KeyHashTable._List_position** a, stdext.KeyHashTable._List_position** p)
{
  NativeStd._Nonscalar_ptr_iterator_tag t, x;
  t = x;
  return t;
}

internal static unsafe NativeStd._Undefined_move_tag GetUndefinedMoveTag(stdext.KeyHashTable._List_position** a)
{
  NativeStd._Undefined_move_tag p, t;
  p = t;
  return p;
}

/// <summary>
/// Converting one allocator record to another only returns the target pointer; nothing is taken
/// from the source record. The other Pass methods below follow the same rule.
/// </summary>
internal static unsafe NativeStd.NativeRecordD* PassAllocator(NativeStd.NativeRecordD* a, NativeStd.NativeRecordE* p)
{
  return a;
}

internal static unsafe NativeStd.ListLinkAllocator* PassBfAllocator(NativeStd.ListLinkAllocator* a, NativeStd.NativeRecordE* p)
{
  return a;
}

internal static unsafe NativeStd.AuxContainerAllocator* PassBsAllocator(NativeStd.AuxContainerAllocator* a, NativeStd.NativeRecordD* p)
{
  return a;
}

internal static unsafe NativeStd.ListNodeAllocator* PassAvAllocator(NativeStd.ListNodeAllocator* a, NativeStd.NativeRecordE* p)
{
  return a;
}

internal static unsafe NativeStd.AuxContainerAllocator* PassBsAllocatorAz(NativeStd.AuxContainerAllocator* a, NativeStd.NativeRecordE* p)
{
  return a;
}

/// <summary>
/// Copy construction of a position at _Ptr is done entirely by CopyPosition.
/// </summary>
internal static unsafe void ConstructPosition(NativeStd.NativeRecordD* a, stdext.KeyHashTable._List_position* _Ptr, stdext.KeyHashTable._List_position* _Val)
{
  CopyPosition(_Ptr, _Val);
}

/// <summary>
/// ReleasePosition has an empty body, so destroying a position leaves its memory unchanged until
/// FreePosition releases it.
/// </summary>
internal static unsafe void DestroyPosition(NativeStd.NativeRecordD* a, stdext.KeyHashTable._List_position* _Ptr)
{
  ReleasePosition(_Ptr);
}

internal static unsafe stdext.KeyHashTable._List_position* DereferencePositionIterator(stdext.KeyHashTable._List_position** _It, NativeStd._Unchanged_checked_iterator_base_type_tag __unnamed001)
{
  stdext.KeyHashTable._List_position* a = *_It;
  return a;
}

/// <summary>
/// Both tag arguments are dropped; the range and destination go to MovePositions, and its result
/// pointer is returned.
/// </summary>
internal static unsafe stdext.KeyHashTable._List_position* MoveRangeChecked(stdext.KeyHashTable._List_position* _First, stdext.KeyHashTable._List_position* _Last, stdext.KeyHashTable._List_position* _Dest, NativeStd.NativeRecordD* _Al, NativeStd._Undefined_move_tag __unnamed004, NativeStd._Range_checked_iterator_tag __unnamed005)
{
  stdext.KeyHashTable._List_position* a = MovePositions(_First, _Last, _Dest, _Al);
  return a;
}

internal static unsafe void ReleasePosition(stdext.KeyHashTable._List_position* _Ptr)
{
}

/// <summary>
/// Writes the owning container pointer into the first eight bytes of the aux block. GetContainerOf
/// reads that same field, so a set followed by a get returns _Pcont.
/// </summary>
internal static unsafe NativeStd._Aux_cont* SetContainerOwner(NativeStd._Aux_cont* a, NativeStd._Container_base_aux* _Pcont)
{
  *(NativeStd._Container_base_aux**)a = _Pcont;
  return a;
}

/// <summary>
/// Managed two-argument overload with an empty body, separate from the native one-argument delete;
/// calling it releases nothing.
/// </summary>
internal static unsafe void delete(void* a, void* p)
{
}

internal static unsafe NativeStd._Container_base_aux* AsContainerBase(NativeStd._Container_base_aux* a)
{
  return a;
}

internal static unsafe void ReleaseContainerBase(NativeStd._Container_base_aux* a)
{
}

/// <summary>
/// Returns _Where unchanged and ignores the size, so the caller must supply storage it already
/// owns. A null _Where gives null, which AllocateLinkCopy checks before writing.
/// </summary>
internal static unsafe void* PlacementAllocate(ulong __unnamed000, void* _Where)
{
  void* a = _Where;
  return a;
}

internal static unsafe NativeStd._Container_base_aux* GetContainerOf(NativeStd._Aux_cont* a)
{
  NativeStd._Container_base_aux* p = *(NativeStd._Container_base_aux**)a;
  return p;
}

/// <summary>
/// Zeroes the eight-byte pointer at the start of the iterator base. IsIteratorValid treats this as
/// the invalid state, and SetIteratorContainer fills the same field.
/// </summary>
internal static unsafe NativeStd._Iterator_base_aux* ClearIteratorPointer(NativeStd._Iterator_base_aux* a)
{
  *(long*)a = 0L;
  return a;
}

/// <summary>
/// Compares only the leading eight-byte field of both iterators, so two cleared iterators compare
/// equal, and so do two that hold the same pointer there.
/// </summary>
internal static unsafe bool IsSameIterator(NativeStd._Iterator_base_aux* a, NativeStd._Iterator_base_aux* _Other)
{
  int t;
  if (*(long*)a == *(long*)_Other) {
    t = 1;
  }
  else {
    t = 0;
  }

  bool p = t != 0;
  return p;
}

/// <summary>
/// True exactly when the leading pointer is non-zero, for example after SetIteratorContainer copies
/// in a non-zero value; false after ClearIteratorPointer.
/// </summary>
internal static unsafe bool IsIteratorValid(NativeStd._Iterator_base_aux* a)
{
  int t;
  if (*(long*)a != 0L) {
    t = 1;
  }
  else {
    t = 0;
  }

  bool p = t != 0;
  return p;
}

/// <summary>
/// Copies the eight bytes stored at the start of the container base, not the container's own
/// address, so the iterator holds whatever pointer the container keeps in that field.
/// </summary>
internal static unsafe void SetIteratorContainer(NativeStd._Iterator_base_aux* a, NativeStd._Container_base_aux* _Pcont)
{
  *(long*)a = *(long*)_Pcont;
}

[System.Runtime.CompilerServices.SpecialName]
internal static unsafe NativeStd._Container_base_aux* AssignContainerBase(NativeStd._Container_base_aux* a, NativeStd._Container_base_aux* p)
{
  return a;
}

/// <summary>
/// Validates the outer block first, then resets its Intlist holder base by pointer cast.
/// ReleaseNetworkState follows the same validate-then-forward order.
/// </summary>
internal static unsafe NativeBlock48C* ResetNetworkState(NativeBlock48C* a)
{
  ValidateNetworkState(a);
  ResetIntlistHolder((NativeBlock16C*)a);
  NativeBlock48C* p = a;
  return p;
}

/// <summary>
/// Like the other single-pointer holder getters that follow, this reads the pointer kept in the
/// holder's first eight bytes and returns it without any Validate call.
/// </summary>
internal static unsafe Scurve* GetCurveFromHolder(NativeBlock16K* a)
{
  Scurve* p = *(Scurve**)a;
  return p;
}

internal static unsafe Snode* GetNodeFromHolder(NativeBlock16N* a)
{
  Snode* p = *(Snode**)a;
  return p;
}

internal static unsafe Slink* GetLinkFromHolder(NativeBlock16M* a)
{
  Slink* p = *(Slink**)a;
  return p;
}

internal static unsafe Stank* GetTankFromHolder(TankHolder* a)
{
  Stank* p = *(Stank**)a;
  return p;
}

internal static unsafe Scontrol* GetControlFromHolder(NativeBlock16J* a)
{
  Scontrol* p = *(Scontrol**)a;
  return p;
}

internal static unsafe Intlist* GetIntlistFromHolder(NativeBlock16C* a)
{
  Intlist* p = *(Intlist**)a;
  return p;
}

internal static unsafe Tmplist* GetTmplistFromHolder(TmplistHolder* a)
{
  Tmplist* p = *(Tmplist**)a;
  return p;
}

/// <summary>
/// Pairs with AllocateInts: int blocks from AllocateIntBlock go back through the native delete
/// export.
/// </summary>
internal static unsafe void FreeInts(NativeStd.NativeRecordC* a, int* _Ptr, ulong __unnamed001)
{
  delete((void*)_Ptr);
}

internal static unsafe int* AllocateInts(NativeStd.NativeRecordC* a, ulong _Count)
{
  int* p = AllocateIntBlock(_Count, 0L);
  return p;
}

/// <summary>
/// Moves the iterator by _Off elements through AdvanceIntIterator on its const layout, then returns
/// the same iterator storage.
/// </summary>
internal static unsafe NativeStd.IntIterator* OffsetNode(NativeStd.IntIterator* a, long _Off)
{
  AdvanceIntIterator((NativeStd.IntConstIterator*)a, _Off);
  NativeStd.IntIterator* p = a;
  return p;
}

/// <summary>
/// Positive constant again, so every call returns 4611686018427387903 whatever record is passed.
/// </summary>
internal static unsafe ulong MaxIntCount(NativeStd.NativeRecordC* a)
{
  ulong p = 4611686018427387903ul;
  ulong x;
  if (0ul < p) {
    x = p;
  }
  else {
    x = 1ul;
  }

  ulong t = x;
  return t;
}

/// <summary>
/// Same assignment as InitializeAllocator, replacing any earlier heapHandle value.
/// </summary>
internal static unsafe void InitializeAllocatorHandle()
{
  heapHandle = AcquireHeap();
}

/// <summary>
/// Both tag arguments and the record are dropped; only the start, count and value pointer reach
/// FillInts.
/// </summary>
internal static unsafe void FillIntRange(int* _First, ulong _Count, int* _Val, NativeStd.NativeRecordC* __unnamed003, NativeStd._Scalar_ptr_iterator_tag __unnamed004, NativeStd._Range_checked_iterator_tag __unnamed005)
{
  FillInts(_First, _Count, _Val);
}

internal static unsafe NativeStd._Undefined_move_tag GetUndefinedIntTag(int** a)
{
  NativeStd._Undefined_move_tag p, t;
  p = t;
  return p;
}

internal static unsafe int* MoveIntsChecked(int* _First, int* _Last, int* _Dest, NativeStd.NativeRecordC* _Al, NativeStd._Undefined_move_tag __unnamed004, NativeStd._Range_checked_iterator_tag __unnamed005)
{
  int* a = MoveInts(_First, _Last, _Dest, _Al);
  return a;
}

internal static unsafe NativeStd.random_access_iterator_tag* PassRandomTagForInts(NativeStd.random_access_iterator_tag* a, int** p)
{
  NativeStd.random_access_iterator_tag* t = a;
  return t;
}

internal static unsafe float* GetFloatPointer(FloatHolder* a)
{
  float* p = *(float**)a;
  return p;
}

internal static unsafe int* GetIntPointer(IntHolder* a)
{
  int* p = *(int**)a;
  return p;
}

/// <summary>
/// Validation runs before the demand base is reset, the same order used by the other demand
/// wrappers below.
/// </summary>
internal static unsafe NativeBlock48E* ResetDemandHolder(NativeBlock48E* a)
{
  ValidateDemandHolder(a);
  ResetDemandBase((NativeBlock16L*)a);
  NativeBlock48E* p = a;
  return p;
}

/// <summary>
/// Ownership query: after validation, DemandBaseContains on the base block decides whether rhs
/// belongs to the holder.
/// </summary>
internal static unsafe bool ContainsDemand(NativeBlock48E* a, Sdemand* rhs)
{
  ValidateDemandHolder(a);
  bool p = DemandBaseContains((NativeBlock16L*)a, rhs);
  return p;
}

internal static unsafe Sdemand* GetDemandFromHolder(NativeBlock48E* a)
{
  ValidateDemandHolder(a);
  Sdemand* p = GetDemandFromBase((NativeBlock16L*)a);
  return p;
}

/// <summary>
/// The byte size goes to AllocateDemandBase unchanged after validation. AllocateRule, by contrast,
/// passes an element count and a size separately.
/// </summary>
internal static unsafe Sdemand* AllocateDemand(NativeBlock48E* a, ulong sizeInBytes)
{
  ValidateDemandHolder(a);
  Sdemand* p = AllocateDemandBase((NativeBlock16L*)a, sizeInBytes);
  return p;
}

internal static unsafe Svspump* GetSvspumpFromHolder(SvspumpHolder* a)
{
  Svspump* p = *(Svspump**)a;
  return p;
}

internal static unsafe void ReleaseNetworkState(NativeBlock48C* a)
{
  ValidateNetworkState(a);
  ReleaseIntlistHolder((NativeBlock16C*)a);
}

/// <summary>
/// Tmplist wrappers validate the owner with ValidateTmplistOwner, then cast it to TmplistHolder
/// before forwarding.
/// </summary>
internal static unsafe bool ContainsTmplist(NativeBlock48F* a, Tmplist* rhs)
{
  ValidateTmplistOwner(a);
  bool p = TmplistBaseContains((TmplistHolder*)a, rhs);
  return p;
}

internal static unsafe Tmplist* GetTmplistFromOwner(NativeBlock48F* a)
{
  ValidateTmplistOwner(a);
  Tmplist* p = GetTmplistFromBase((TmplistHolder*)a);
  return p;
}

internal static unsafe Tmplist* AllocateTmplist(NativeBlock48F* a, ulong sizeInBytes)
{
  ValidateTmplistOwner(a);
  Tmplist* p = AllocateTmplistBase((TmplistHolder*)a, sizeInBytes);
  return p;
}

internal static unsafe Spattern* GetPatternFromHolder(PatternHolder* a)
{
  Spattern* p = *(Spattern**)a;
  return p;
}

internal static unsafe Spump* GetPumpFromHolder(PumpHolder* a)
{
  Spump* p = *(Spump**)a;
  return p;
}

internal static unsafe Svalve* GetValveFromHolder(ValveHolder* a)
{
  Svalve* p = *(Svalve**)a;
  return p;
}

internal static unsafe pumpStation* GetPumpStationFromHolder(PumpStationHolder* a)
{
  pumpStation* p = *(pumpStation**)a;
  return p;
}

internal static unsafe bool ContainsRule(NativeBlock48H* a, aRule* rhs)
{
  ValidateRuleHolder(a);
  bool p = RuleBaseContains((RuleBase*)a, rhs);
  return p;
}

/// <summary>
/// Count and size are forwarded separately to AllocateRuleBase after ValidateRuleHolder has run.
/// </summary>
internal static unsafe aRule* AllocateRule(NativeBlock48H* a, ulong num, ulong size)
{
  ValidateRuleHolder(a);
  aRule* p = AllocateRuleBase((RuleBase*)a, num, size);
  return p;
}

/// <summary>
/// Premise wrappers validate the record first and then operate on it through its NativeBlock16E
/// layout.
/// </summary>
internal static unsafe bool ContainsPremise(NativeRecordA* a, Premise* rhs)
{
  ValidatePremiseHolder(a);
  bool p = PremiseBaseContains((NativeBlock16E*)a, rhs);
  return p;
}

internal static unsafe Premise* GetPremiseFromHolder(NativeRecordA* a)
{
  ValidatePremiseHolder(a);
  Premise* p = GetPremiseFromBase((NativeBlock16E*)a);
  return p;
}

/// <summary>
/// Validation comes before ReleasePremiseBase, so the holder is checked while its base is still
/// intact.
/// </summary>
internal static unsafe void ReleasePremiseHolder(NativeRecordA* a)
{
  ValidatePremiseHolder(a);
  ReleasePremiseBase((NativeBlock16E*)a);
}

/// <summary>
/// Floatlist wrappers follow the same validate-then-forward order through the NativeBlock16B
/// layout.
/// </summary>
internal static unsafe bool ContainsFloatlist(NativeBlock48A* a, Floatlist* rhs)
{
  ValidateFloatlistHolder(a);
  bool p = FloatlistBaseContains((NativeBlock16B*)a, rhs);
  return p;
}

internal static unsafe Floatlist* GetFloatlistFromHolder(NativeBlock48A* a)
{
  ValidateFloatlistHolder(a);
  Floatlist* p = GetFloatlistFromBase((NativeBlock16B*)a);
  return p;
}

/// <summary>
/// GetDemandFromBase and GetDemandValue read the same leading pointer, so they return identical
/// results for the same block.
/// </summary>
internal static unsafe Sdemand* GetDemandFromBase(NativeBlock16L* a)
{
  Sdemand* p = *(Sdemand**)a;
  return p;
}

internal static unsafe Sdemand* GetDemandValue(NativeBlock16L* a)
{
  Sdemand* p = *(Sdemand**)a;
  return p;
}

internal static unsafe Tmplist* GetTmplistFromBase(TmplistHolder* a)
{
  Tmplist* p = *(Tmplist**)a;
  return p;
}

internal static unsafe aRule* GetRuleFromBase(RuleBase* a)
{
  aRule* p = *(aRule**)a;
  return p;
}

internal static unsafe Premise* GetPremiseFromBase(NativeBlock16E* a)
{
  Premise* p = *(Premise**)a;
  return p;
}

/// <summary>
/// Reads the same field as GetPremiseFromBase, giving the same pointer.
/// </summary>
internal static unsafe Premise* GetPremiseValue(NativeBlock16E* a)
{
  Premise* p = *(Premise**)a;
  return p;
}

internal static unsafe Floatlist* GetFloatlistFromBase(NativeBlock16B* a)
{
  Floatlist* p = *(Floatlist**)a;
  return p;
}

/// <summary>
/// Reads the same field as GetFloatlistFromBase, giving the same pointer.
/// </summary>
internal static unsafe Floatlist* GetFloatlistValue(NativeBlock16B* a)
{
  Floatlist* p = *(Floatlist**)a;
  return p;
}

/// <summary>
/// Map counterpart of PlaceHeadNode: FindMapBucket fills p for _Keyval, and p itself is returned.
/// </summary>
internal static unsafe NativeStd.MapKeyList.Iterator* PlaceMapHead(stdext.MapHashTable* a, NativeStd.MapKeyList.Iterator* p, uint* _Keyval)
{
  FindMapBucket(a, p, _Keyval);
  NativeStd.MapKeyList.Iterator* t = p;
  return t;
}

/// <summary>
/// Set counterpart of PlaceHeadNode, filling p through FindSetBucket.
/// </summary>
internal static unsafe NativeStd.SetKeyList.Iterator* PlaceSetHead(stdext.SetHashTable* a, NativeStd.SetKeyList.Iterator* p, uint* _Keyval)
{
  FindSetBucket(a, p, _Keyval);
  NativeStd.SetKeyList.Iterator* t = p;
  return t;
}

internal static unsafe NativeStd.MapEntry* GetHeadNodeOfMap(NativeStd.MapKeyList.Iterator* a)
{
  NativeStd.MapEntry* p = ResolveMapNode(a);
  return p;
}

internal static unsafe NativeStd.SetEntry* GetHeadNodeOfSet(NativeStd.SetKeyList.Iterator* a)
{
  NativeStd.SetEntry* p = ResolveSetNode(a);
  return p;
}

internal static unsafe NativeStd.MapEntry* ResolveMapNode(NativeStd.MapKeyList.Iterator* a)
{
  NativeStd.MapEntry* p = DereferenceMapConst((NativeStd.MapKeyList.ConstIterator*)a);
  return p;
}

internal static unsafe NativeStd.SetEntry* ResolveSetNode(NativeStd.SetKeyList.Iterator* a)
{
  NativeStd.SetEntry* p = DereferenceSetConst((NativeStd.SetKeyList.ConstIterator*)a);
  return p;
}

/// <summary>
/// Map entries, like set entries below, are read with their uint key at offset zero, using the same
/// cast as AsKeyPointer.
/// </summary>
internal static unsafe uint* AsMapKeyPointer(NativeStd.MapEntry* _Val)
{
  uint* a = (uint*)_Val;
  return a;
}

internal static unsafe uint* AsSetKeyPointer(NativeStd.SetEntry* _Val)
{
  uint* a = (uint*)_Val;
  return a;
}

internal static unsafe NativeStd.MapKeyList.Iterator* ClearMapNode(NativeStd.MapKeyList.Iterator* a)
{
  InitializeMapConstIterator((NativeStd.MapKeyList.ConstIterator*)a);
  return a;
}

internal static unsafe NativeStd.MapKeyList.Iterator* InsertMapNode(NativeStd.MapKeyList.Iterator* a, NativeStd.MapListStorage._Node* _Pnode, NativeStd.MapKeyList* _Plist)
{
  InitializeMapConstIterator((NativeStd.MapKeyList.ConstIterator*)a, _Pnode, _Plist);
  return a;
}

internal static unsafe NativeStd.MapKeyList.Iterator* ResetMapNode(NativeStd.MapKeyList.Iterator* a)
{
  ResetMapListBase((NativeStd.MapKeyList.ConstIterator*)a);
  NativeStd.MapKeyList.Iterator* p = a;
  return p;
}

internal static unsafe NativeStd.SetKeyList.Iterator* ClearSetNode(NativeStd.SetKeyList.Iterator* a)
{
  InitializeSetConstIterator((NativeStd.SetKeyList.ConstIterator*)a);
  return a;
}

internal static unsafe NativeStd.SetKeyList.Iterator* InsertSetNode(NativeStd.SetKeyList.Iterator* a, NativeStd.SetListStorage._Node* _Pnode, NativeStd.SetKeyList* _Plist)
{
  InitializeSetConstIterator((NativeStd.SetKeyList.ConstIterator*)a, _Pnode, _Plist);
  return a;
}

internal static unsafe NativeStd.SetKeyList.Iterator* ResetSetNode(NativeStd.SetKeyList.Iterator* a)
{
  ResetSetListBase((NativeStd.SetKeyList.ConstIterator*)a);
  NativeStd.SetKeyList.Iterator* p = a;
  return p;
}

internal static unsafe bool IsNotMapPosition(stdext.MapHashTable._List_position* a, NativeStd.MapKeyList.ConstIterator* _Right)
{
  return !IsMapPosition(a, _Right);
}

internal static unsafe bool IsNotSetPosition(stdext.SetHashTable._List_position* a, NativeStd.SetKeyList.ConstIterator* _Right)
{
  return !IsSetPosition(a, _Right);
}

internal static unsafe NativeStd.MapKeyList.Iterator* ResetMapHead(NativeStd.MapKeyList.Iterator* a)
{
  ResetMapHeadBase((NativeStd.MapKeyList.ConstIterator*)a);
  NativeStd.MapKeyList.Iterator* p = a;
  return p;
}

internal static unsafe bool IsNotMapKey(NativeStd.MapKeyList.ConstIterator* a, NativeStd.MapKeyList.ConstIterator* _Right)
{
  return !MapConstIteratorEquals(a, _Right);
}

internal static unsafe NativeStd.SetKeyList.Iterator* ResetSetHead(NativeStd.SetKeyList.Iterator* a)
{
  ResetSetHeadBase((NativeStd.SetKeyList.ConstIterator*)a);
  NativeStd.SetKeyList.Iterator* p = a;
  return p;
}

internal static unsafe bool IsNotSetKey(NativeStd.SetKeyList.ConstIterator* a, NativeStd.SetKeyList.ConstIterator* _Right)
{
  return !SetConstIteratorEquals(a, _Right);
}

/// <summary>
/// Like InsertBefore, this only binds p to the node held by the map bucket position within _List;
/// nothing is linked.
/// </summary>
internal static unsafe NativeStd.MapKeyList.Iterator* InsertMapAt(stdext.MapHashTable._List_position* a, NativeStd.MapKeyList.Iterator* p, NativeStd.MapKeyList* _List)
{
  InsertMapNode(p, GetMapPositionNode((NativeStd.MapKeyList.ConstIteratorBase*)a), _List);
  NativeStd.MapKeyList.Iterator* t = p;
  return t;
}

/// <summary>
/// Node addresses are compared as long values, which gives the same outcome as the pointer
/// comparison in IsAtNode.
/// </summary>
internal static unsafe bool IsMapPosition(stdext.MapHashTable._List_position* a, NativeStd.MapKeyList.ConstIterator* _Right)
{
  int t;
  if ((long)GetMapPositionNode((NativeStd.MapKeyList.ConstIteratorBase*)a) == (long)GetMapConstIteratorNode(_Right)) {
    t = 1;
  }
  else {
    t = 0;
  }

  bool p = t != 0;
  return p;
}

internal static unsafe NativeStd.SetKeyList.Iterator* InsertSetAt(stdext.SetHashTable._List_position* a, NativeStd.SetKeyList.Iterator* p, NativeStd.SetKeyList* _List)
{
  InsertSetNode(p, GetSetPositionNode((NativeStd.SetKeyList.ConstIteratorBase*)a), _List);
  NativeStd.SetKeyList.Iterator* t = p;
  return t;
}

/// <summary>
/// Set counterpart of IsMapPosition, comparing node addresses as long values.
/// </summary>
internal static unsafe bool IsSetPosition(stdext.SetHashTable._List_position* a, NativeStd.SetKeyList.ConstIterator* _Right)
{
  int t;
  if ((long)GetSetPositionNode((NativeStd.SetKeyList.ConstIteratorBase*)a) == (long)GetSetConstIteratorNode(_Right)) {
    t = 1;
  }
  else {
    t = 0;
  }

  bool p = t != 0;
  return p;
}

/// <summary>
/// Each of these slot resets ends in ClearIteratorPointer after one cast to the matching base
/// layout.
/// </summary>
internal static unsafe NativeStd.SlotGolf* ResetNbIterator(NativeStd.SlotGolf* a)
{
  ResetNdIterator((NativeStd.SlotGolfBase*)a);
  return a;
}

internal static unsafe NativeStd.SlotPapa* ResetNcIterator(NativeStd.SlotPapa* a)
{
  ResetNeIterator((NativeStd.SlotPapaBase*)a);
  return a;
}

internal static unsafe NativeStd.SlotGolfBase* ResetNdIterator(NativeStd.SlotGolfBase* a)
{
  ClearIteratorPointer((NativeStd._Iterator_base_aux*)a);
  return a;
}

internal static unsafe NativeStd.SlotPapaBase* ResetNeIterator(NativeStd.SlotPapaBase* a)
{
  ClearIteratorPointer((NativeStd._Iterator_base_aux*)a);
  return a;
}

internal static unsafe NativeStd.MapListStorage._Node** NodeAsLinkMap(NativeStd.MapListStorage._Node* _Pnode)
{
  NativeStd.MapListStorage._Node** a = (NativeStd.MapListStorage._Node**)_Pnode;
  return a;
}

/// <summary>
/// Map nodes from AllocateMapNodeBlock are returned here through the native delete export.
/// </summary>
internal static unsafe void FreeMapNodes(NativeStd.MapNodeAllocator* a, NativeStd.MapListStorage._Node* _Ptr, ulong __unnamed001)
{
  delete((void*)_Ptr);
}

internal static unsafe void ReleaseMapNode(NativeStd.MapNodeAllocator* a, NativeStd.MapListStorage._Node* _Ptr)
{
  ReleaseMapNodeStorage(_Ptr);
}

internal static unsafe void FillMapNodes(NativeStd.MapPositionVector* a, ulong _Count, stdext.MapHashTable._List_position* _Val)
{
  FillMapPositions(a, _Count, _Val);
}

/// <summary>
/// Positive constant, so every call returns 1152921504606846975.
/// </summary>
internal static unsafe ulong MaxMapSize(NativeStd.NativeListCopier* a)
{
  ulong p = 1152921504606846975ul;
  ulong x;
  if (0ul < p) {
    x = p;
  }
  else {
    x = 1ul;
  }

  ulong t = x;
  return t;
}

internal static unsafe NativeStd.SetListStorage._Node** NodeAsLinkSet(NativeStd.SetListStorage._Node* _Pnode)
{
  NativeStd.SetListStorage._Node** a = (NativeStd.SetListStorage._Node**)_Pnode;
  return a;
}

/// <summary>
/// Set nodes from AllocateSetNodeBlock are returned here through the native delete export.
/// </summary>
internal static unsafe void FreeSetNodes(NativeStd.SetNodeAllocator* a, NativeStd.SetListStorage._Node* _Ptr, ulong __unnamed001)
{
  delete((void*)_Ptr);
}

internal static unsafe void ReleaseSetNode(NativeStd.SetNodeAllocator* a, NativeStd.SetListStorage._Node* _Ptr)
{
  ReleaseSetNodeStorage(_Ptr);
}

internal static unsafe void FillSetNodes(NativeStd.SetPositionVector* a, ulong _Count, stdext.SetHashTable._List_position* _Val)
{
  FillSetPositions(a, _Count, _Val);
}

/// <summary>
/// Same constant selection as MaxMapSize, returning 1152921504606846975.
/// </summary>
internal static unsafe ulong MaxSetSize(NativeStd.NativeMapCopier* a)
{
  ulong p = 1152921504606846975ul;
  ulong x;
  if (0ul < p) {
    x = p;
  }
  else {
    x = 1ul;
  }

  ulong t = x;
  return t;
}

internal static unsafe NativeStd.MapKeyList.UncheckedIterator* InitializeMapIterator(NativeStd.MapKeyList.UncheckedIterator* a, NativeStd.MapListStorage._Node* _Pnode, NativeStd.MapKeyList* _Plist)
{
  InitializeMapIteratorBase((NativeStd.MapKeyList.ConstIteratorBase*)a, _Pnode, _Plist);
  return a;
}

internal static unsafe NativeStd.SetKeyList.UncheckedIterator* InitializeSetIterator(NativeStd.SetKeyList.UncheckedIterator* a, NativeStd.SetListStorage._Node* _Pnode, NativeStd.SetKeyList* _Plist)
{
  InitializeSetIteratorBase((NativeStd.SetKeyList.ConstIteratorBase*)a, _Pnode, _Plist);
  return a;
}

/// <summary>
/// The map entry at _Val is copied onto _Ptr by CopyMapEntry; the record passed first does not
/// affect the copy.
/// </summary>
internal static unsafe void AssignMapValue(NativeStd.NativeSetCopier* a, NativeStd.MapEntry* _Ptr, NativeStd.MapEntry* _Val)
{
  CopyMapEntry(_Ptr, _Val);
}

internal static unsafe NativeStd.MapListStorage._Node* AllocateMapNodes(NativeStd.MapNodeAllocator* a, ulong _Count)
{
  NativeStd.MapListStorage._Node* p = AllocateMapNodeBlock(_Count, 0L);
  return p;
}

/// <summary>
/// Map counterpart of ConstructLink, forwarding the target and source link pointers to
/// AllocateMapLinkCopy.
/// </summary>
internal static unsafe void ConstructMapLink(NativeStd.MapLinkAllocator* a, NativeStd.MapListStorage._Node** _Ptr, NativeStd.MapListStorage._Node** _Val)
{
  AllocateMapLinkCopy(_Ptr, _Val);
}

internal static unsafe void DestroyMapLink(NativeStd.MapLinkAllocator* a, NativeStd.MapListStorage._Node** _Ptr)
{
  ReleaseMapLink(_Ptr);
}

internal static unsafe void InsertMapRange(NativeStd.MapPositionVector* a, NativeStd.MapPositionConstIterator _Where, ulong _Count, stdext.MapHashTable._List_position* _Val)
{
  InsertMapPositions(a, _Where, _Count, _Val);
}

internal static unsafe void AssignSetValue(NativeStd.NativeQueueCopier* a, NativeStd.SetEntry* _Ptr, NativeStd.SetEntry* _Val)
{
  CopySetEntry(_Ptr, _Val);
}

internal static unsafe NativeStd.SetListStorage._Node* AllocateSetNodes(NativeStd.SetNodeAllocator* a, ulong _Count)
{
  NativeStd.SetListStorage._Node* p = AllocateSetNodeBlock(_Count, 0L);
  return p;
}

/// <summary>
/// Set counterpart of ConstructLink, forwarding to AllocateSetLinkCopy.
/// </summary>
internal static unsafe void ConstructSetLink(NativeStd.SetLinkAllocator* a, NativeStd.SetListStorage._Node** _Ptr, NativeStd.SetListStorage._Node** _Val)
{
  AllocateSetLinkCopy(_Ptr, _Val);
}

internal static unsafe void DestroySetLink(NativeStd.SetLinkAllocator* a, NativeStd.SetListStorage._Node** _Ptr)
{
  ReleaseSetLink(_Ptr);
}

internal static unsafe void InsertSetRange(NativeStd.SetPositionVector* a, NativeStd.SetPositionConstIterator _Where, ulong _Count, stdext.SetHashTable._List_position* _Val)
{
  InsertSetPositions(a, _Where, _Count, _Val);
}

/// <summary>
/// Positive constant again, so every call returns 1152921504606846975.
/// </summary>
internal static unsafe ulong MaxMapCount(NativeStd.NativeSetCopier* a)
{
  ulong p = 1152921504606846975ul;
  ulong x;
  if (0ul < p) {
    x = p;
  }
  else {
    x = 1ul;
  }

  ulong t = x;
  return t;
}

}
#pragma warning restore 0825, 1591

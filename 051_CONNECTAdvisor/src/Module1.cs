/*
 * Support routines for a module that mixes native and managed code: they track module startup and
 * shutdown state, run exit callbacks when the process or an application domain ends, guard
 * one-time setup with a reference-counted lock object, and wrap raw native structures (strings,
 * COM values, handles, XML handles, GUIDs, locale facet lists) so managed code can work on them
 * through pointers. Load failures are reported through a GCHandle kept in the first pointer field
 * of a native object; the initialization steps store their message there, and the failure path
 * reads it back to build the exception. The domain-unload handler and the load-failure rollback
 * both decrement a shared DomainRefCount, and whichever call takes it to zero releases the domain
 * resources. Most helpers read or write fields at fixed byte offsets, so those offsets must match
 * the native layout.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Threading;
using CrtImplementationDetails;

internal unsafe partial class Module1
{
	/// <summary>
	/// uint.MaxValue marks that no DllMain reason has been recorded; any other value, including 0,
	/// counts as present.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasDllMainReason()
	{
		uint nativeDllmainReason = __native_dllmain_reason;
		uint uIntPtr = uint.MaxValue;
		if (nativeDllmainReason != uIntPtr)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only the exact value 1 gives true; the uint.MaxValue sentinel and every other value give
	/// false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsDllProcessAttach()
	{
		return (__native_dllmain_reason == 1) ? true : false;
	}

	/// <summary>
	/// Only 0 gives true; because the unset sentinel is uint.MaxValue rather than 0, a zero here is
	/// a recorded reason.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsDllProcessDetach()
	{
		return (__native_dllmain_reason == 0) ? true : false;
	}

	/// <summary>
	/// Same uint.MaxValue sentinel test as HasDllMainReason, applied to the separate vcclrit reason
	/// field.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasVcclrItReason()
	{
		uint nativeVcclritReason = __native_vcclrit_reason;
		uint uIntPtr = uint.MaxValue;
		if (nativeVcclritReason != uIntPtr)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns false only when a DllMain reason is recorded, no vcclrit reason is recorded, and
	/// that reason is 1 or 0. Example: reason 1 with vcclrit at uint.MaxValue gives false; reason 2
	/// gives true; no reason at all gives true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNativeStateIdle()
	{
		if (!HasDllMainReason())
		{
			return true;
		}
		if (HasVcclrItReason())
		{
			return true;
		}
		return (!IsDllProcessAttach() && !IsDllProcessDetach()) ? true : false;
	}

	/// <summary>
	/// Matches the exit-callback shape but changes no state and reports success with 0.
	/// </summary>
	internal static int ExitCallbackNoop(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ShouldRunExitCleanup()
	{
		// && binds tighter than ||, so this reads as (native init present and per-process not
		// active) or (domain init present, per-domain not active and native startup
		// uninitialized); the startup-state test applies only to the second half.
		if (HasNativeInit() && !PerProcessActive || HasDomainInit() && !PerDomainActive && __native_startup_state == __enative_startup_state.__uninitialized)
		{
			return true;
		}
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsStartupComplete()
	{
		return StartupComplete;
	}

	/// <summary>
	/// A zero count makes OnDomainUnload skip its work entirely.
	/// </summary>
	internal static void ClearPendingExitCount()
	{
		PendingExitCount = 0;
	}

	/// <summary>
	/// Reopens the one-shot gate in OnDomainUnload, which only proceeds when it swaps ExitGuard
	/// from 0 to 1.
	/// </summary>
	internal static void ResetExitGuard()
	{
		ExitGuard = 0;
	}

	internal static void ClearAppDomainFlag()
	{
		AppDomainFlag = false;
	}

	/// <summary>
	/// Each of these progress resets returns one field to Progress.State.None and leaves the others
	/// alone.
	/// </summary>
	internal static void ResetSyncProgress()
	{
		SyncProgress = Progress.State.None;
	}

	internal static void ResetLoadProgress()
	{
		LoadProgress = Progress.State.None;
	}

	internal static void ResetInitProgress()
	{
		InitProgress = Progress.State.None;
	}

	internal static void ResetRegisterProgress()
	{
		RegisterProgress = Progress.State.None;
	}

	internal static void ReportInitFailure(LanguageSupport* _this)
	{
		// The message is stored first so that, if initialization throws, the failure path reads
		// this text back from the same handle.
		SetGcHandleTarget((NativeHandle*)_this, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		ResetDomainInit();
	}

	[DebuggerStepThrough]
	internal static void ReportRegistrationFailure(LanguageSupport* _this)
	{
		// Replaces the stored message before registering, so a failure during registration reports
		// this stage rather than an earlier one.
		SetGcHandleTarget((NativeHandle*)_this, "The C++ module failed to load during registration for the unload events.\n");
		RegisterDomainUnload(new EventHandler(OnDomainUnload));
	}

	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Order matters: the exit callback runs first, then the per-process flag is cleared; C runtime
	/// teardown via _cexit happens only if native startup was recorded, and the startup state is
	/// then reset to uninitialized. Returns 0 on every path.
	/// </summary>
	internal static int RunProcessExit(void* cookie)
	{
		_exit_callback();
		PerProcessActive = false;
		if (NativeStarted)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.__uninitialized;
			NativeStarted = false;
		}
		PerDomainActive = false;
		return 0;
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	internal static void OnDomainUnload(object source, EventArgs arguments)
	{
		// Interlocked.Exchange lets only the caller that finds ExitGuard at 0 proceed, so repeated
		// unload notifications run the exit callback once until ResetExitGuard; nothing runs while
		// PendingExitCount is 0.
		if (PendingExitCount != 0 && Interlocked.Exchange(ref ExitGuard, 1) == 0)
		{
			// The decrement result is taken before the callback so the release decision reflects
			// this caller's own decrement. Example: count 2 → this caller leaves 1 and skips the
			// release; the caller that reaches 0 frees the domain resources.
			bool flag = Interlocked.Decrement(ref DomainRefCount) == 0;
			_app_exit_callback();
			if (flag)
			{
				ReleaseDomainResources();
			}
		}
	}

	/// <summary>
	/// Undoes the reference taken in RunGuardedCppInit: decrements DomainRefCount, runs the app
	/// exit callback, and releases domain resources if the count reached 0. An exception raised
	/// during this rollback is rethrown through ThrowNestedLoadException together with
	/// innerException, the original failure; the bare catch covers non-Exception throws and passes
	/// null.
	/// </summary>
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static void ReleaseExitReference(LanguageSupport* _this, Exception innerException)
	{
		try
		{
			bool num = Interlocked.Decrement(ref DomainRefCount) == 0;
			RunAppExitCallback();
			if (num)
			{
				ReleaseDomainResources();
			}
		}
		catch (Exception ex)
		{
			ThrowNestedLoadException(innerException, ex);
		}
		catch
		{
			ThrowNestedLoadException(innerException, null);
		}
	}

	/// <summary>
	/// The increment of DomainRefCount and the flag that records it sit in the finally of an empty
	/// try inside a constrained region, so they happen together or not at all; the catch blocks use
	/// that flag to undo the increment only when it happened, then throw a module load exception
	/// carrying the message currently in the handle.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal static void RunGuardedCppInit(LanguageSupport* _this)
	{
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetGcHandleTarget((NativeHandle*)_this, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref DomainRefCount);
				flag = true;
			}
			// Any exception from here on finds flag true, so the rollback decrements
			// DomainRefCount.
			RegisterExitHandlers(_this);
		}
		catch (Exception ex)
		{
			if (flag)
			{
				ReleaseExitReference(_this, ex);
			}
			// The message is read at failure time, so it is whatever text the last
			// SetGcHandleTarget call stored.
			ThrowModuleLoadException(GetGcHandleTarget((NativeHandle*)_this), ex);
		}
		catch
		{
			if (flag)
			{
				ReleaseExitReference(_this, null);
			}
			ThrowModuleLoadException(GetGcHandleTarget((NativeHandle*)_this), null);
		}
	}

	/// <summary>
	/// Must run before any SetGcHandleTarget, GetGcHandleTarget or FreeGcHandle on the same object,
	/// since those read the handle from its first pointer field.
	/// </summary>
	internal static LanguageSupport* AllocateHandleSlot(LanguageSupport* _this)
	{
		AllocGcHandle((NativeHandle*)_this);
		return _this;
	}

	internal static void FreeHandleSlot(LanguageSupport* _this)
	{
		FreeGcHandle((NativeHandle*)_this);
	}

	[DebuggerStepThrough]
	internal static NativeHandle* AllocGcHandle(NativeHandle* _this)
	{
		// Allocates a normal handle with no target, which SetGcHandleTarget fills later; its
		// IntPtr form is written into the first pointer-sized field of the native object.
		IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
		*(void**)_this = handle.ToPointer();
		return _this;
	}

	[DebuggerStepThrough]
	internal static void FreeGcHandle(NativeHandle* _this)
	{
		// The handle is freed and the field then nulled, so the object no longer refers to the
		// freed handle.
		GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)_this));
		gCHandle.Free();
		*(void**)_this = null;
	}

	[DebuggerStepThrough]
	internal static NativeHandle* SetGcHandleTarget(NativeHandle* _this, string text)
	{
		// Replaces the handle's target; the previous string is no longer held through this handle.
		GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)_this));
		gCHandle.Target = text;
		return _this;
	}

	internal static string GetGcHandleTarget(NativeHandle* _this)
	{
		GCHandle gCHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)_this));
		// The cast expects a string or null, which holds while only SetGcHandleTarget writes the
		// target.
		return (string)gCHandle.Target;
	}

	[DebuggerStepThrough]
	internal static ValueType GetTagObject()
	{
		// LockSlot holds a GCHandle as a raw pointer; a null slot yields null, otherwise the
		// handle is returned boxed as a ValueType.
		void* contextSlot = LockSlot;
		if (contextSlot != null)
		{
			IntPtr value = new IntPtr(contextSlot);
			return GCHandle.FromIntPtr(value);
		}
		return null;
	}

	[DebuggerStepThrough]
	internal static void SetTagObject(object value)
	{
		LockSlot = null;
		StoreLockObject(value);
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasLockObject()
	{
		return (GetLockObject() != null) ? true : false;
	}

	[DebuggerStepThrough]
	internal static void EnterLockScope()
	{
		// Creates the lock object lazily on first entry and restarts the count at 0, so the
		// increment below leaves it at 1. Example: two entries give 2; two ExitLockScope calls
		// bring it to 0 and clear the object.
		if (!HasLockObject())
		{
			object value = new object();
			LockSlot = null;
			StoreLockObject(value);
			LockRefCount = 0;
		}
		int contextSlotRefCount = LockRefCount;
		LockRefCount = contextSlotRefCount + 1;
	}

	[DebuggerStepThrough]
	internal static void ExitLockScope()
	{
		int contextSlotRefCount = LockRefCount;
		LockRefCount = contextSlotRefCount - 1;
		// At 0 the lock object is cleared, so a later EnterLockScope creates a new one; each call
		// must pair with an earlier EnterLockScope.
		if (LockRefCount == 0)
		{
			ClearLockObject();
		}
	}

	[DebuggerStepThrough]
	internal static void AcquireLock()
	{
		// Requires the lock object to exist, that is, inside an entered scope; Monitor.Enter
		// throws on a null object.
		Monitor.Enter(GetLockObject());
	}

	[DebuggerStepThrough]
	internal static void ReleaseLock()
	{
		Monitor.Exit(GetLockObject());
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryAcquireLockIfPresent()
	{
		// Returns true only when Monitor.Enter was called, so callers know whether a matching
		// ReleaseLockIfPresent is needed.
		bool result = false;
		if (HasLockObject())
		{
			Monitor.Enter(GetLockObject());
			result = true;
		}
		return result;
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ReleaseLockIfPresent()
	{
		bool result = false;
		if (HasLockObject())
		{
			Monitor.Exit(GetLockObject());
			result = true;
		}
		return result;
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool EnterAndCheckLock()
	{
		// Enters a scope first, which creates the lock object if missing, then reports whether it
		// is present; the scope count stays raised whatever the result.
		EnterLockScope();
		return HasLockObject();
	}

	[DebuggerStepThrough]
	internal static void LeaveLockScope()
	{
		int contextSlotRefCount = LockRefCount;
		LockRefCount = contextSlotRefCount - 1;
		if (LockRefCount == 0)
		{
			ClearLockObject();
		}
	}

	[DebuggerStepThrough]
	internal static int _initatexit_m()
	{
		int result = 0;
		bool inited = true;
		// Comparing with inited (true) takes the branch when the lock object is present after
		// entering the scope.
		if (EnterAndCheckLock() == inited)
		{
			// Reserves 128 bytes for 32 entries, 4 bytes each; the pointer is kept in encoded form
			// via _encode_pointer, and begin equal to end marks an empty list.
			ExitListBegin = (delegate*<void>*)_encode_pointer(Marshal.AllocHGlobal(128).ToPointer());
			ExitListEnd = ExitListBegin;
			ExitListSize = 32u;
			// 1 is returned only when the list was set up; otherwise the result stays 0.
			result = 1;
		}
		return result;
	}

	[DebuggerStepThrough]
	internal static int _initatexit_app_domain()
	{
		bool inited = true;
		// Same setup as _initatexit_m for the per-application-domain exit list, but 1 is returned
		// whether or not the branch ran.
		if (EnterAndCheckLock() == inited)
		{
			__onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(Marshal.AllocHGlobal(128).ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		return 1;
	}

	/// <summary>
	/// Assignment that copies nothing and returns the target unchanged.
	/// </summary>
	[SpecialName]
	internal static std._Container_base_aux* AssignContainerBase(std._Container_base_aux* _this, std._Container_base_aux* other)
	{
		return _this;
	}

	internal static sbyte* GetLogicErrorMessage(std.logic_error* _this)
	{
		// The message string sits at byte offset 12 inside the exception object;
		// GetRuntimeErrorMessage uses the same offset.
		sbyte* result = GetStdStringChars((std.StdStringStorage*)((nint)_this + 12));
		return result;
	}

	internal static sbyte* GetRuntimeErrorMessage(std.runtime_error* _this)
	{
		sbyte* result = GetStdStringChars((std.StdStringStorage*)((nint)_this + 12));
		return result;
	}

	internal static void _AtModuleExit_m(delegate*<void> pf)
	{
		// A nonzero result from registration ends the process through abort instead of returning
		// an error.
		if (_atexit_m_appdomain(pf) != 0)
		{
			abort();
		}
	}

	/// <summary>
	/// Node layout is a next pointer at offset 0 and the facet pointer at offset 4, 8 bytes in all,
	/// matching the 8-byte allocation in RegisterFacet.
	/// </summary>
	internal static std._Fac_node* InitFacetNode(std._Fac_node* _this, std._Fac_node* _Nextarg, std.locale.facet* _Facptrarg)
	{
		*(std._Fac_node**)_this = _Nextarg;
		*(std.locale.facet**)((nint)_this + 4) = _Facptrarg;
		return _this;
	}

	/// <summary>
	/// Frees every registered facet node under facet lock 0. The lock is entered in the finally of
	/// an empty try so entering and setting flag cannot be separated, and the outer finally leaves
	/// the lock only if it was entered.
	/// </summary>
	internal static void _Fac_tidy_m()
	{
		std._Fac_node* ptr;
		int num = 0;
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				EnterFacetLock(num);
				flag = true;
			}
			while (FacetListHead != null)
			{
				// The head is unlinked before it is destroyed, so the list head never points at a
				// freed node; flag 1 makes DestroyFacetNode free the memory too.
				ptr = FacetListHead;
				FacetListHead = *(std._Fac_node**)FacetListHead;
				DestroyFacetNode(ptr, 1u);
			}
		}
		finally
		{
			if (flag)
			{
				LeaveFacetLock(num);
			}
		}
	}

	/// <summary>
	/// Runs the destructor, then frees the memory only when bit 0 of flags is set; flags 0 destroys
	/// in place. Example: flags 3 frees, flags 2 does not.
	/// </summary>
	internal static void* DestroyFacetNode(std._Fac_node* _this, uint flags)
	{
		DestructFacetNode(_this);
		if ((flags & 1) != 0)
		{
			delete(_this);
		}
		return _this;
	}

	internal static void RegisterFacet(std.locale.facet* _Facptr)
	{
		// Exit cleanup is scheduled only when the list is empty, so it is registered once for a
		// run of registrations rather than once per facet.
		if (FacetListHead == null)
		{
			_AtModuleExit_m(&_Fac_tidy_m);
		}
		std._Fac_node* ptr = (std._Fac_node*)@new(8u);
		bool flag = false;
		std._Fac_node* num2;
		try
		{
			// New nodes are pushed at the head, so the list holds facets in reverse order of
			// registration.
			if (ptr != null)
			{
				*(std._Fac_node**)ptr = FacetListHead;
				*(std.locale.facet**)((nint)ptr + 4) = _Facptr;
				num2 = ptr;
			}
			else
			{
				num2 = null;
			}
			flag = true;
		}
		finally
		{
			// flag stays false only if the try was left by an exception, in which case the node is
			// deleted instead of linked.
			if (!flag)
			{
				delete(ptr);
			}
		}
		FacetListHead = num2;
	}

	[SpecialName]
	internal static std.CopyableNativeValue* AssignFacetBase(std.CopyableNativeValue* _this, std.CopyableNativeValue* other)
	{
		return _this;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		// ThisModule is a type in this module, so its Module gives this module's handle.
		return typeof(ThisModule).Module.ModuleHandle;
	}

	[DebuggerStepThrough]
	internal static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		// The incoming pointer value is used as a metadata token of this module, resolved to a
		// method handle, and replaced by that method's native entry point.
		IntPtr functionPointer = GetThisModuleHandle().ResolveMethodHandle((int)(void*)methodToken).GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}

	internal static void ClearCommand(FeatureTrackingCache.Command* _this)
	{
		// The command's string lives at byte offset 4.
		ClearWStringValue((Bentley.WString*)((nint)_this + 4));
	}

	internal static int IsEqualGUID(_GUID* guid1, _GUID* guid2)
	{
		// Compares all 16 bytes; returns 1 for identical GUIDs and 0 otherwise, as an int rather
		// than a bool.
		return (memcmp(guid1, guid2, 16u) == 0) ? 1 : 0;
	}

	internal static int AreGuidsEqual(_GUID* guidOne, _GUID* guidOther)
	{
		return IsEqualGUID(guidOne, guidOther);
	}

	internal static int AreGuidsNotEqual(_GUID* guidOne, _GUID* guidOther)
	{
		// Inverts AreGuidsEqual: 0 becomes 1 and any nonzero value becomes 0.
		return (AreGuidsEqual(guidOne, guidOther) == 0) ? 1 : 0;
	}

	internal static std._Aux_cont* SetAuxContainer(std._Aux_cont* _this, std._Container_base_aux* _Pcont)
	{
		*(std._Container_base_aux**)_this = _Pcont;
		return _this;
	}

	internal static std._Container_base_aux* GetAuxContainer(std._Aux_cont* _this)
	{
		std._Container_base_aux* result = *(std._Container_base_aux**)_this;
		return result;
	}

	internal static std._Container_base_aux* GetContainerBase(std._Container_base_aux* _this)
	{
		return _this;
	}

	internal static void ResetContainerBase(std._Container_base_aux* _this)
	{
	}

	internal static std._Iterator_base_aux* InitIteratorBase(std._Iterator_base_aux* _this)
	{
		*(int*)_this = 0;
		return _this;
	}

	/// <summary>
	/// Copies the container's first int into the iterator, so a container whose first int is
	/// nonzero yields a valid iterator.
	/// </summary>
	internal static void CopyIteratorBase(std._Iterator_base_aux* _this, std._Container_base_aux* _Pcont)
	{
		*(int*)_this = *(int*)_Pcont;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IteratorBasesEqual(std._Iterator_base_aux* _this, std._Iterator_base_aux* _Other)
	{
		// Equality looks only at that first int.
		return (*(int*)_this == *(int*)_Other) ? true : false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IteratorBaseIsValid(std._Iterator_base_aux* _this)
	{
		return (*(int*)_this != 0) ? true : false;
	}

	internal static std._Iterator_base_secure* InitSecureIterator(std._Iterator_base_secure* _this)
	{
		*(int*)_this = 0;
		return _this;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool SecureIteratorIsValid(std._Iterator_base_secure* _this)
	{
		return (*(int*)_this != 0) ? true : false;
	}

	/// <summary>
	/// Placement form: nothing is allocated and size is ignored; the object is built at _Where, and
	/// the matching delete below does nothing.
	/// </summary>
	internal static void* PlacementNew(uint size, void* _Where)
	{
		return _Where;
	}

	internal static void PlacementDelete(void* pointer, void* _Where)
	{
	}

	internal static Bentley.MSFileNameA* SetFileName(Bentley.MSFileNameA* _this, char* name)
	{
		// Converts the wide name into the struct's own buffer at offset 0, limited to 256 bytes;
		// GetFileNameChars returns that same address.
		MSWCharToChar((sbyte*)_this, name, 256u);
		return _this;
	}

	internal static sbyte* GetFileNameChars(Bentley.MSFileNameA* _this)
	{
		return (sbyte*)_this;
	}

	internal static void ReleaseXmlDom(CXmlDom** doc)
	{
		// The DOM is freed and the caller's pointer then nulled, so the variable no longer refers
		// to the freed DOM; the node and node-list versions below follow the same order.
		mdlXMLDom_free(*doc);
		*doc = null;
	}

	internal static Bentley.Ustn.XMLDomRefSmartP* ResetXmlDomRef(Bentley.Ustn.XMLDomRefSmartP* _this)
	{
		ResetXmlDomHandle((Bentley.Ustn.XmlDomHandle*)_this);
		return _this;
	}

	internal static void ReleaseXmlNode(CXmlNode** node)
	{
		mdlXMLDomNode_free(*node);
		*node = null;
	}

	internal static Bentley.Ustn.XMLNodeRefSmartP* ResetXmlNodeRef(Bentley.Ustn.XMLNodeRefSmartP* _this)
	{
		ResetXmlNodeHandle((Bentley.Ustn.XmlNodeHandle*)_this);
		return _this;
	}

	/// <summary>
	/// Only the raw node pointer is stored.
	/// </summary>
	internal static Bentley.Ustn.XMLNodeRefSmartP* SetXmlNodeRef(Bentley.Ustn.XMLNodeRefSmartP* _this, CXmlNode* from)
	{
		SetXmlNodeHandle((Bentley.Ustn.XmlNodeHandle*)_this, from);
		return _this;
	}

	internal static void ReleaseXmlNodeList(CXmlNodeList** nodeList)
	{
		mdlXMLDomNodeList_free(*nodeList);
		*nodeList = null;
	}

	internal static Bentley.Ustn.XMLNodeListRefSmartP* ResetXmlNodeListRef(Bentley.Ustn.XMLNodeListRefSmartP* _this)
	{
		ResetXmlNodeListHandle((Bentley.Ustn.XmlNodeListHandle*)_this);
		return _this;
	}

	/// <summary>
	/// The HRESULT is kept as the exception's first int.
	/// </summary>
	internal static ATL.CAtlException* SetAtlHResult(ATL.CAtlException* _this, int hr)
	{
		*(int*)_this = hr;
		return _this;
	}

	[SpecialName]
	internal static ATL.AtlEnumEntry* AssignAtlEntry(ATL.AtlEnumEntry* _this, ATL.AtlEnumEntry* lp)
	{
		AssignAtlState((ATL.AtlEnumState*)_this, *(IUnknown**)lp);
		return _this;
	}

	[SpecialName]
	internal static ATL.AtlEnumBase* AssignAtlEntries(ATL.AtlEnumBase* _this, ATL.AtlEnumBase* lp)
	{
		AssignAtlEntryFrom((ATL.AtlEnumSelector*)_this, *(IUnknown**)lp);
		return _this;
	}

	internal static void ResetAtlEntry(ATL.AtlEnumSelector* _this)
	{
		ResetAtlStorage((ATL.AtlEnumStorage*)_this);
	}

	[SpecialName]
	internal static ATL.CComBSTR* AssignComBstr(ATL.CComBSTR* _this, ATL.CComBSTR* src)
	{
		*(char**)_this = AllocBstrChars(src);
		// A failed copy of a non-empty source is raised through AtlThrow with a fixed code;
		// copying an empty source leaves the target null without error.
		if (!IsBstrEmpty(src) && IsBstrEmpty(_this))
		{
			AtlThrow(-2147024882);
		}
		return _this;
	}

	internal static char* AllocBstrChars(ATL.CComBSTR* _this)
	{
		char* result;
		if (IsBstrEmpty(_this))
		{
			result = null;
		}
		else if (*(char**)_this != null)
		{
			// Copies by byte length rather than up to the first null character, so embedded nulls
			// are kept.
			result = SysAllocStringByteLen((sbyte*)(*(char**)_this), SysStringByteLen(*(char**)_this));
		}
		else
		{
			result = SysAllocStringByteLen(null, 0u);
		}
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsBstrEmpty(ATL.CComBSTR* _this)
	{
		return (*(char**)_this == null) ? true : false;
	}

	/// <summary>
	/// The type field is zeroed before copying so VariantCopy finds an empty destination with
	/// nothing of the previous contents to clear.
	/// </summary>
	[SpecialName]
	internal static ATL.CComVariant* AssignComVariant(ATL.CComVariant* _this, ATL.CComVariant* varSrc)
	{
		*(short*)_this = 0;
		SetVariantCopy(_this, (tagVARIANT*)varSrc);
		return _this;
	}

	internal static int CopyVariant(ATL.CComVariant* _this, tagVARIANT* pSrc)
	{
		int result = VariantCopy((tagVARIANT*)_this, pSrc);
		return result;
	}

	internal static void SetVariantCopy(ATL.CComVariant* _this, tagVARIANT* pSrc)
	{
		int num = CopyVariant(_this, pSrc);
		// A negative HRESULT is a failure; the destination is then given type 10 with the code
		// stored at offset 8 before AtlThrow raises it.
		if (num < 0)
		{
			*(short*)_this = 10;
			*(int*)((nint)_this + 8) = num;
			AtlThrow(num);
		}
	}

	/// <summary>
	/// Moves ownership: the destination is cleared, the source is emptied by ReleaseHandleValue,
	/// and its old value goes into the destination. Example: h holds X, p holds Y → p holds X and h
	/// holds null; Y is not closed here.
	/// </summary>
	[SpecialName]
	internal static ATL.CHandle* AssignHandle(ATL.CHandle* p, ATL.CHandle* h)
	{
		*(void**)p = null;
		SetHandleValue(p, ReleaseHandleValue(h));
		return p;
	}

	internal static void SetHandleValue(ATL.CHandle* _this, void* h)
	{
		*(void**)_this = h;
	}

	/// <summary>
	/// Returns the held value and leaves the object holding null, so the caller now owns the value.
	/// </summary>
	internal static void* ReleaseHandleValue(ATL.CHandle* _this)
	{
		void* result;
		void* ptr = *(void**)_this;
		*(void**)_this = null;
		result = ptr;
		return result;
	}

	/// <summary>
	/// Copies the int at offset 4, then moves the key handle. Tracing the calls: DetachRegKeyHandle
	/// zeroes that field in key and AttachRegKeyHandle zeroes it in _this, so both end with 0 there
	/// whatever was copied.
	/// </summary>
	[SpecialName]
	internal static ATL.CRegKey* AssignRegKey(ATL.CRegKey* _this, ATL.CRegKey* key)
	{
		*(HKEY__**)_this = null;
		*(int*)((nint)_this + 4) = *(int*)((nint)key + 4);
		AttachRegKeyHandle(_this, DetachRegKeyHandle(key));
		return _this;
	}

	internal static HKEY__* DetachRegKeyHandle(ATL.CRegKey* _this)
	{
		HKEY__* result;
		HKEY__* m_hKey = *(HKEY__**)_this;
		*(HKEY__**)_this = null;
		*(int*)((nint)_this + 4) = 0;
		result = m_hKey;
		return result;
	}

	internal static void AttachRegKeyHandle(ATL.CRegKey* _this, HKEY__* hKey)
	{
		*(HKEY__**)_this = hKey;
		*(int*)((nint)_this + 4) = 0;
	}

	internal static char* GetWStringChars(Bentley.WString* _this)
	{
		return GetStdStringData((std.StdWString*)_this);
	}

	internal static Bentley.WString* ClearWString(Bentley.WString* _this)
	{
		InitStdString((std.StdWString*)_this);
		return _this;
	}

	internal static Bentley.WString* AssignWStringFromGg(Bentley.WString* _this, std.StdWString* @in)
	{
		AssignStdString((std.StdWString*)_this, @in);
		return _this;
	}

	internal static Bentley.WString* AssignWStringFromChars(Bentley.WString* _this, char* @in)
	{
		AssignStdStringChars((std.StdWString*)_this, @in);
		return _this;
	}

	internal static uint GetWStringByteSize(Bentley.WString* _this)
	{
		// Size counts the terminator at 2 bytes per character: length 5 gives (5 + 1) * 2 = 12.
		uint result = (GetStdStringLength((std.StdWString*)_this) + 1u) * 2u;
		return result;
	}

	internal static int CompareWStringsNoCase(Bentley.WString* _this, Bentley.WString* other)
	{
		// _wcsicmp ignores case; 0 means equal and the sign gives the order.
		int result = _wcsicmp(GetStdStringBuffer((std.StdWString*)_this), GetStdStringBuffer((std.StdWString*)other));
		return result;
	}

	internal static sbyte* CopyWStringToChars(Bentley.WString* _this, sbyte* @out, int maxOutBytes)
	{
		// maxOutBytes of 0 sizes the conversion to the whole string via GetWStringByteSize; any
		// other value is used as given.
		uint bufferCount = ((maxOutBytes == 0) ? GetWStringByteSize(_this) : ((uint)maxOutBytes));
		sbyte* result = MSWCharToChar(@out, GetStdStringData((std.StdWString*)_this), bufferCount);
		return result;
	}

	internal static char* GetWStringRaw(Bentley.WString* _this)
	{
		char* result = GetStdStringBuffer((std.StdWString*)_this);
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNullOrEmptyChars(char* str)
	{
		// A null pointer and a string that starts with the terminator both count as empty.
		return (str == null || *str == '\0') ? true : false;
	}

	internal static void ClearWStringValue(Bentley.WString* _this)
	{
		ClearStdString((std.StdWString*)_this);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AreCommandsEqual(FeatureTrackingCache.Command* _this, FeatureTrackingCache.Command* from)
	{
		// A command matches when the int at offset 0 is equal, the string at offset 4 matches
		// ignoring case, and the GUID at offset 32 is byte-identical; && stops at the first
		// mismatch.
		return (*(int*)_this == *(int*)from && 0 == CompareWStringsNoCase((Bentley.WString*)((nint)_this + 4), (Bentley.WString*)((nint)from + 4)) && AreGuidsEqual((_GUID*)((nint)_this + 32), (_GUID*)((nint)from + 32)) != 0) ? true : false;
	}

	internal static void ResetStdGhHandle(std.StdGhHandle* _this)
	{
		ClearStdGhStorage((std.StdGhStorage*)_this);
	}

	internal static void ResetStdGiHandle(std.StdGiHandle* _this)
	{
		ClearStdGiStorage((std.StdGiStorage*)_this);
	}

	internal static void ResetStdGjHandle(std.StdGjHandle* _this)
	{
		ClearStdGjStorage((std.StdGjStorage*)_this);
	}

	/// <summary>
	/// Reads the cache pointer from the manager's first field; GetTrackingCacheValue does the same.
	/// </summary>
	internal static FeatureTrackingCache* GetTrackingCache(FeatureTrackingManager* _this)
	{
		FeatureTrackingCache* result = *(FeatureTrackingCache**)_this;
		return result;
	}

	internal static FeatureTrackingCache* GetTrackingCacheValue(FeatureTrackingManager* _this)
	{
		FeatureTrackingCache* result = *(FeatureTrackingCache**)_this;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsGuidLessThan(_GUID* left, _GUID* right)
	{
		// Orders GUIDs by raw bytes, with the first differing byte deciding.
		return (memcmp(left, right, 16u) < 0) ? true : false;
	}

	internal static void ReleaseXmlDomRef(Bentley.Ustn.XMLDomRefSmartP* _this)
	{
		ReleaseXmlDomHandle((Bentley.Ustn.XmlDomHandle*)_this);
	}

	internal static void ReleaseXmlNodeRef(Bentley.Ustn.XMLNodeRefSmartP* _this)
	{
		ReleaseXmlNodeHandle((Bentley.Ustn.XmlNodeHandle*)_this);
	}

	internal static FeatureTrackingCache.UsageAspectEntry* ResetUsageAspectEntry(FeatureTrackingCache.UsageAspectEntry* _this)
	{
		InitUsageAspectList((std.UsageAspectList*)((nint)_this + 24));
		return _this;
	}

	internal static void ReleaseUsageAspectEntry(FeatureTrackingCache.UsageAspectEntry* _this)
	{
		DestroyUsageAspectList((std.UsageAspectList*)((nint)_this + 24));
	}

	internal static void ReleaseXmlNodeListRef(Bentley.Ustn.XMLNodeListRefSmartP* _this)
	{
		ReleaseXmlNodeListHandle((Bentley.Ustn.XmlNodeListHandle*)_this);
	}

	internal static void ClearStdObString(std.StdObString* _this)
	{
		ClearWStringValue((Bentley.WString*)_this);
	}

	internal static void ClearStdJdString(std.StdJdString* _this)
	{
		ClearWStringValue((Bentley.WString*)_this);
	}

	/// <summary>
	/// Passes flag 1 so DestroyTrackingCache both destructs and deletes.
	/// </summary>
	internal static void ReleaseTrackingCache(FeatureTrackingCache* _this)
	{
		DisposeTrackingCache(_this);
		if (_this != null)
		{
			DestroyTrackingCache(_this, 1u);
		}
	}

	/// <summary>
	/// Same flag convention as DestroyFacetNode: bit 0 set means delete after destructing;
	/// DestroyCommandList follows it too.
	/// </summary>
	internal static void* DestroyTrackingCache(FeatureTrackingCache* _this, uint flags)
	{
		DestructTrackingCache(_this);
		if ((flags & 1) != 0)
		{
			delete(_this);
		}
		return _this;
	}

	internal static void* DestroyCommandList(FeatureTrackingCache.CommandList* _this, uint flags)
	{
		DestructCommandList(_this);
		if ((flags & 1) != 0)
		{
			delete(_this);
		}
		return _this;
	}

	internal static void ReleaseBentleyOc(Bentley.BentleyOc* _this)
	{
		DestroyBentleyOcBase((std.BentleyOcBase*)_this);
	}

	internal static Bentley.WString* AssignWStringCopy(Bentley.WString* _this, Bentley.WString* other)
	{
		AppendStringCopy((std.StdWString*)_this, (std.StdWString*)other);
		return _this;
	}

	[SpecialName]
	internal static Bentley.WString* AssignWString(Bentley.WString* _this, Bentley.WString* other)
	{
		AssignStdString((std.StdWString*)_this, (std.StdWString*)other);
		return _this;
	}

	internal static Bentley.BentleyOc* ResetBentleyOc(Bentley.BentleyOc* _this)
	{
		InitBentleyOcBase((std.BentleyOcBase*)_this);
		return _this;
	}

	/// <summary>
	/// Linear scan of the list at offset 24 of entry; each element is read as a pointer to a string
	/// and compared ignoring case. Returns the first matching index, or -1 when nothing matches,
	/// including for an empty list.
	/// </summary>
	internal static int FindUsageAspectIndex(FeatureTrackingCache* _this, Bentley.WString* taskID, FeatureTrackingCache.UsageAspectEntry* entry)
	{
		for (uint index = 0u; index < GetUsageAspectCount((std.UsageAspectList*)((nint)entry + 24)); index++)
		{
			if (0 == CompareWStringsNoCase(*(Bentley.WString**)GetUsageAspectAt((std.UsageAspectList*)((nint)entry + 24), index), taskID))
			{
				return (int)index;
			}
		}
		return -1;
	}

	internal static void ReleaseTrackingManager(FeatureTrackingManager* _this)
	{
		// The pointer is nulled after release, so a second call finds null and skips the release.
		if (*(FeatureTrackingCache**)_this != null)
		{
			ReleaseTrackingCache(*(FeatureTrackingCache**)_this);
		}
		*(FeatureTrackingCache**)_this = null;
	}

	/// <summary>
	/// Only clears the pointer field; the DOM it pointed to is not freed here.
	/// </summary>
	internal static Bentley.Ustn.XmlDomHandle* ResetXmlDomHandle(Bentley.Ustn.XmlDomHandle* _this)
	{
		*(CXmlDom**)_this = null;
		return _this;
	}

	internal static void ReleaseXmlDomHandle(Bentley.Ustn.XmlDomHandle* _this)
	{
		FreeXmlDomHandle(_this);
	}

	/// <summary>
	/// Returns the address of the pointer field so a callee can write a DOM pointer into it.
	/// </summary>
	internal static CXmlDom** GetXmlDomHandleSlot(Bentley.Ustn.XmlDomHandle* _this)
	{
		return (CXmlDom**)_this;
	}

	internal static CXmlDom* GetXmlDomHandle(Bentley.Ustn.XmlDomHandle* _this)
	{
		CXmlDom* result = *(CXmlDom**)_this;
		return result;
	}

	internal static Bentley.Ustn.XmlNodeHandle* ResetXmlNodeHandle(Bentley.Ustn.XmlNodeHandle* _this)
	{
		*(CXmlNode**)_this = null;
		return _this;
	}

	internal static Bentley.Ustn.XmlNodeHandle* SetXmlNodeHandle(Bentley.Ustn.XmlNodeHandle* _this, CXmlNode* from)
	{
		*(CXmlNode**)_this = from;
		return _this;
	}

	internal static void ReleaseXmlNodeHandle(Bentley.Ustn.XmlNodeHandle* _this)
	{
		FreeXmlNodeHandle(_this);
	}

	internal static CXmlNode** GetXmlNodeHandleSlot(Bentley.Ustn.XmlNodeHandle* _this)
	{
		return (CXmlNode**)_this;
	}

	internal static CXmlNode* GetXmlNodeHandle(Bentley.Ustn.XmlNodeHandle* _this)
	{
		CXmlNode* result = *(CXmlNode**)_this;
		return result;
	}

	internal static Bentley.Ustn.XmlNodeListHandle* ResetXmlNodeListHandle(Bentley.Ustn.XmlNodeListHandle* _this)
	{
		*(CXmlNodeList**)_this = null;
		return _this;
	}

	internal static void ReleaseXmlNodeListHandle(Bentley.Ustn.XmlNodeListHandle* _this)
	{
		FreeXmlNodeListHandle(_this);
	}

	internal static CXmlNodeList** GetXmlNodeListHandleSlot(Bentley.Ustn.XmlNodeListHandle* _this)
	{
		return (CXmlNodeList**)_this;
	}

	internal static CXmlNodeList* GetXmlNodeListHandle(Bentley.Ustn.XmlNodeListHandle* _this)
	{
		CXmlNodeList* result = *(CXmlNodeList**)_this;
		return result;
	}

	internal static ATL.AtlEnumSelector* AssignAtlEntryFrom(ATL.AtlEnumSelector* _this, IUnknown* lp)
	{
		AssignAtlStorage((ATL.AtlEnumStorage*)_this, lp);
		return _this;
	}

	[SpecialName]
	internal static std.StdWString* AssignStdString(std.StdWString* _this, std.StdWString* _Right)
	{
		// Order: the allocator is copied, the current contents tidied with false, then the whole
		// of _Right (from 0, count StringNpos) is assigned.
		CopyStringAllocator((std.StdStringBase*)_this, (std.StdStringBase*)_Right);
		TidyStdString(_this, false, 0u);
		AssignStringRange(_this, _Right, 0u, StringNpos);
		return _this;
	}

	internal static void ClearStdString(std.StdWString* _this)
	{
		// Passes true where AssignStdString passes false.
		TidyStdString(_this, true, 0u);
	}

	internal static std.StdWString* AppendStringCopy(std.StdWString* _this, std.StdWString* _Right)
	{
		std.StdWString* result = AppendString(_this, _Right);
		return result;
	}

	internal static std.StdWString* AppendString(std.StdWString* _this, std.StdWString* _Right)
	{
		// Calls AssignStringRange from position 0 with StringNpos, covering all of _Right;
		// AppendStringCopy and AssignWStringCopy reach it through here.
		std.StdWString* result = AssignStringRange(_this, _Right, 0u, StringNpos);
		return result;
	}

	internal static std.StdWString* AppendChars(std.StdWString* _this, char* _Right)
	{
		// The length passed on comes from GetCharsLength on the same pointer.
		std.StdWString* result = AssignCharsRange(_this, _Right, GetCharsLength(_Right));
		return result;
	}
}

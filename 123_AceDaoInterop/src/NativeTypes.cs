/*
 * Gives native records a name and a byte size on the managed side, so code can pass pointers to
 * them without touching their contents. Each struct declares one private long, and its
 * StructLayout Size sets how many bytes it takes in sizeof, arrays and pointer arithmetic.
 * NativeCppClass marks it as a native C++ type. The 8-byte holders are what Module1's AddRefHeld,
 * ReleaseHeld and AssignHeld read as one interface pointer, and the enums give the start-up and
 * progress states their order.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

/// <summary>
/// Opaque 8-byte native holders: a GCHandle slot (j) and the smart pointers that hold one ADO, ADOX
/// or DAO interface (ak to ax for the ADO and ADOX objects, bz to db for the DAO ones), reached only
/// through pointers.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct j
{
	/// <summary>
	/// Nothing reads storage by name; it only gives the struct a field, while Size = 8 fixes the
	/// width at one 64-bit pointer.
	/// </summary>
	private long storage;
}

/// <summary>
/// The holders from ak on repeat j's layout exactly, one 8-byte slot each, which is why a single
/// set of helpers in Module1 can treat all of them alike.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct ak
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct al
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct am
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct an
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct ao
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct ap
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct aq
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct ar
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct ax
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct bz
{
	/// <summary>
	/// bz through db follow the same 8-byte pattern; changing any of their sizes would break the
	/// helpers that read the slot as a pointer.
	/// </summary>
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct ca
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct cf
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct ci
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct cj
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct ck
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct cl
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct cm
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct cn
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct cx
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct cy
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct cz
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct db
{
	private long storage;
}

/// <summary>
/// Opaque native VARIANT and SAFEARRAY, GUID, interface and runtime records, reached only through pointers.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct tagVARIANT
{
	/// <summary>
	/// Only the first 8 of the 24 bytes are declared; Size keeps the whole record at 24 so copies
	/// and pointer steps cover all of it.
	/// </summary>
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct tagSAFEARRAY
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct _GUID
{
	/// <summary>
	/// A GUID is 16 bytes, so Size = 16 covers it even though only 8 are declared.
	/// </summary>
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct IUnknown
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct IDispatch
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct _EXCEPTION_POINTERS
{
	private long storage;
}

/// <summary>
/// A Size that is not a multiple of 8, such as 28 here, still sets the struct's size; the long only
/// fixes the first field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct _s__ThrowInfo
{
	private long storage;
}

/// <summary>
/// Shares its 40-byte size with ATL.CComCriticalSection below.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct _RTL_CRITICAL_SECTION
{
	private long storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct AtlValueBlock
{
	private long storage;
}

/// <summary>
/// The zero value __uninitialized is what Module1.__native_startup_state holds until something sets
/// it; the members take the values 0, 1 and 2 in declaration order.
/// </summary>
internal enum __enative_startup_state
{
	__uninitialized,
	__initializing,
	__initialized
}

namespace b
{
	/// <summary>
	/// Opaque native runtime records of the C++ module loader.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	internal struct LanguageSupport
	{
		private long storage;
	}

	internal class ThisModule
	{
	}

	internal static class Progress
	{
		/// <summary>
		/// NotStarted is the zero value, so a field of this type that is never set reads as
		/// NotStarted.
		/// </summary>
		internal enum State
		{
			NotStarted,
			Started,
			Finished
		}
	}
}

namespace ATL
{
	/// <summary>
	/// Opaque native ATL object, reached only through pointers.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	internal struct CAtlException
	{
		private long storage;
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	internal struct CAtlReleaseManagedClassFactories
	{
		private long storage;
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	internal struct CComBSTR
	{
		private long storage;
	}

	[StructLayout(LayoutKind.Sequential, Size = 40)]
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	internal struct CComCriticalSection
	{
		private long storage;
	}

	/// <summary>
	/// 24 bytes, the same as tagVARIANT, so Module1.bxq's two arguments point to records of equal
	/// size.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	internal struct CComVariant
	{
		private long storage;
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	internal struct CHandle
	{
		private long storage;
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	internal struct au
	{
		private long storage;
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	internal struct dd
	{
		private long storage;
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	internal struct de
	{
		private long storage;
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	internal struct dl
	{
		private long storage;
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	internal struct du
	{
		private long storage;
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	internal struct dw
	{
		private long storage;
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	internal struct er
	{
		private long storage;
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	internal struct CComTypeInfoHolder
	{
		private long storage;

		/// <summary>
		/// Nested inside CComTypeInfoHolder but sized on its own at 16 bytes; a nested type adds
		/// nothing to the 8-byte size of the outer struct.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Size = 16)]
		[NativeCppClass]
		[MiscellaneousBits(64)]
		[DebugInfoInPDB]
		internal struct stringdispid
		{
			private long storage;
		}
	}
}

/*
 * Declares native entry points into SpatialReferenceSystems.dll that take and return std.d
 * pointers, raw memory pointers and a char pointer, then two managed types. One is an error
 * type-name provider carrying a numbered ComponentType enum; the other is a projection-method
 * class with only a constructor. Pointers pass through the native calls unchanged, so callers must
 * supply valid std.d addresses and manage their lifetime themselves.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

[assembly: AssemblyTitle("Bentley.Ogc.SpatialReferenceSystems")]
[assembly: AssemblyVersion("2.0.0.0")]
internal class NativeMethods
{
	/// <summary>
	/// ExactSpelling makes the runtime bind to this entry point name only, without trying suffixed
	/// variants. SetLastError saves the native error code after each call so
	/// Marshal.GetLastWin32Error can read it.
	/// </summary>
	[DllImport("SpatialReferenceSystems.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "??0?$str_rep@F@Bentley@@QEAA@PEB_J@Z", ExactSpelling = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.d* CreateStringRep(std.d* p0);

	[DllImport("SpatialReferenceSystems.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "??4?$str_rep@F@Bentley@@QEAAAEAV012@PEB_J@Z", ExactSpelling = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.d* AssignStringRep(std.d* p0, std.d* p1);

	/// <summary>
	/// The returned char pointer is not marshaled into a string. A C# char is two bytes, so the
	/// caller decides how far to read and how to interpret the data.
	/// </summary>
	[DllImport("SpatialReferenceSystems.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "?GetPointer@?$str_rep@F@Bentley@@QEBAPEBD_J@Z", ExactSpelling = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe char* GetStringPointer(std.d* p0);

	/// <summary>
	/// Memory returned here should be released through Delete from the same library, not through a
	/// managed or other native allocator.
	/// </summary>
	[DllImport("SpatialReferenceSystems.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "??2@YAPEAX_K@Z", ExactSpelling = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* Allocate(ulong p0);

	[DllImport("SpatialReferenceSystems.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "??3@YAXPEAX@Z", ExactSpelling = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void Delete(void* p0);

	/// <summary>
	/// Marshaling the result as U1 reads a single byte, where any nonzero value is true; the
	/// default bool marshaling would read four bytes.
	/// </summary>
	[DllImport("SpatialReferenceSystems.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "??9@YA_NAEBV?$str_rep@F@Bentley@@0@Z", ExactSpelling = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool NotEqual(std.d* p0, std.d* p1);

	[DllImport("SpatialReferenceSystems.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.None, EntryPoint = "??8@YA_NAEBV?$str_rep@F@Bentley@@0@Z", ExactSpelling = true, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool Equal(std.d* p0, std.d* p1);
}
namespace Bentley.Ogc.SpatialReferenceSystems
{
	public partial class OgcErrorSRSTypeNameProvider : IOgcErrorTypeNameProvider
	{
		/// <summary>
		/// The body is empty, so calling this checks nothing.
		/// </summary>
		protected void ValidateInvariants()
		{
		}

		public OgcErrorSRSTypeNameProvider()
		{
		}

		/// <summary>
		/// Values are explicit and run without gaps from Data at 1000 up to OTHER_SRS_COMPONENT at
		/// 1034. For example, (ComponentType)1018 is CoordinateReferenceSystem, while a cast of 999
		/// gives an unnamed value.
		/// </summary>
		public enum ComponentType : int
		{
			OTHER_SRS_COMPONENT = 1034,
			Property = 1033,
			Dictionary = 1032,
			Datum = 1031,
			LocalDatum = 1030,
			SpatialReferenceGroup = 1029,
			SpatialReference = 1028,
			SelectTransformation = 1027,
			Meridian = 1026,
			LocalCoordinateReferenceSystem = 1025,
			Identifier = 1024,
			Domain = 1023,
			CoordinateSystemAxis = 1022,
			CoordinateSystemKind = 1021,
			Ellipsoid = 1020,
			CoordinateTransformation = 1019,
			CoordinateReferenceSystem = 1018,
			ConcatenatedTransformation = 1017,
			ParameterType = 1016,
			HorizontalDatumTransformationParameterType = 1015,
			HorizontalDatumTransformationParameter = 1014,
			HorizontalDatumTransformationMethod = 1013,
			HorizontalDatumTransformation = 1012,
			HorizontalDatum = 1011,
			AngleUnit = 1010,
			LinearUnit = 1009,
			Unit = 1008,
			CartographicProjectionParameterType = 1007,
			CartographicProjectionParameter = 1006,
			CartographicProjectionMethod = 1005,
			Transformation = 1004,
			CartographicProjection = 1003,
			GeographicCoordinateReferenceSystem = 1002,
			ProjectedCoordinateReferenceSystem = 1001,
			Data = 1000,
		}
	}
	/// <summary>
	/// Holds no fields, so each instance carries no state.
	/// </summary>
	public class OgcCartographicProjectionMethod
	{
		public OgcCartographicProjectionMethod()
		{
		}
	}
}

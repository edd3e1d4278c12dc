/*
 * Declares the contract for a projected coordinate reference system. It is composed of a
 * geographic coordinate reference system, a cartographic projection and a unit. It also carries
 * two domains of validity, one cartesian and one geographic. Each component is a property plus a
 * Get/Set pair whose setter returns a one-byte marshaled bool. CompleteWith fills from another
 * projected system using the trimmed overload pattern of the sibling interfaces. IsEquivalentTo
 * adds a variant with two datum-transformation flags placed before the ArrayList.
 */
namespace Bentley.Ogc.SpatialReferenceSystems
{
	using System.Runtime.InteropServices;
	using System.Collections;

	public interface IOgcProjectedCoordinateReferenceSystem : IOgcCoordinateReferenceSystem
	{
		/// <summary>
		/// The local system has one cartesian domain; this interface keeps a cartesian and a
		/// geographic domain as two separate members, each with its own setter.
		/// </summary>
		IOgcCartesianDomain CartesianDomainOfValidity
		{
			get;
			set;
		}

		IOgcCartesianDomain GetCartesianDomainOfValidity();

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool SetCartesianDomainOfValidity(IOgcCartesianDomain domainOfValidity);

		IOgcGeographicDomain GeographicDomainOfValidity
		{
			get;
			set;
		}

		IOgcGeographicDomain GetGeographicDomainOfValidity();

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool SetGeographicDomainOfValidity(IOgcGeographicDomain domainOfValidity);

		/// <summary>
		/// The geographic part is a full IOgcGeographicCoordinateReferenceSystem, not just a datum.
		/// Setting it replaces a whole system object.
		/// </summary>
		IOgcGeographicCoordinateReferenceSystem GeographicCoordinateReferenceSystem
		{
			get;
			set;
		}

		IOgcGeographicCoordinateReferenceSystem GetGeographicCoordinateReferenceSystem();

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool SetGeographicCoordinateReferenceSystem(IOgcGeographicCoordinateReferenceSystem pi_rpGeographicCoordSys);

		IOgcCartographicProjection Projection
		{
			get;
			set;
		}

		IOgcCartographicProjection GetProjection();

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool SetProjection(IOgcCartographicProjection pi_rpProjection);

		/// <summary>
		/// This Unit is a member of the projected system itself, held separately from the
		/// projection and the geographic system.
		/// </summary>
		IOgcUnit Unit
		{
			get;
			set;
		}

		IOgcUnit GetUnit();

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool SetUnit(IOgcUnit unit);

		/// <summary>
		/// The overloads drop arguments from the end: first the ArrayList, then the deep-complete
		/// flag, then the copy-optionals flag.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool CompleteWith(IOgcProjectedCoordinateReferenceSystem pi_rpProjectedCoordSys, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool pi_CopyOptionals, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool pi_DeepComplete, ArrayList pio_pErrors);

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool CompleteWith(IOgcProjectedCoordinateReferenceSystem pi_rpProjectedCoordSys, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool pi_CopyOptionals, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool pi_DeepComplete);

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool CompleteWith(IOgcProjectedCoordinateReferenceSystem pi_rpProjectedCoordSys, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool pi_CopyOptionals);

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool CompleteWith(IOgcProjectedCoordinateReferenceSystem pi_rpProjectedCoordSys);

		/// <summary>
		/// Only this overload exposes checkDatumTransformations and looseDatumTransfoChecking. The
		/// two shorter overloads take no such flags, so the interface does not say what they check.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool IsEquivalentTo(IOgcProjectedCoordinateReferenceSystem pi_rpProjectedCoordSys, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool checkDatumTransformations, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool looseDatumTransfoChecking, ArrayList pio_pErrors);

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool IsEquivalentTo(IOgcProjectedCoordinateReferenceSystem pi_rpProjectedCoordSys, ArrayList pio_pErrors);

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool IsEquivalentTo(IOgcProjectedCoordinateReferenceSystem pi_rpProjectedCoordSys);
	}
}

/*
 * Declares the contract for a local coordinate reference system. Its parts are a cartesian domain
 * of validity, a local datum, a unit, and X and Y offsets. Each part is exposed twice: as a
 * read/write property and as a Get/Set method pair, where the setter returns a bool. CompleteWith
 * and IsEquivalentTo each take another local system of the same interface. Their overloads drop
 * trailing arguments one at a time.
 */
namespace Bentley.Ogc.SpatialReferenceSystems
{
	using System.Runtime.InteropServices;
	using System.Collections;

	public interface IOgcLocalCoordinateReferenceSystem : IOgcCoordinateReferenceSystem
	{
		/// <summary>
		/// Nothing in the interface ties a property to its Get/Set pair. A caller that mixes both
		/// forms relies on the implementation backing them with the same value.
		/// </summary>
		IOgcCartesianDomain DomainOfValidity
		{
			get;
			set;
		}

		IOgcCartesianDomain GetDomainOfValidity();

		/// <summary>
		/// U1 makes the bool result cross an unmanaged boundary as a single byte rather than the
		/// default four-byte Win32 BOOL.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool SetDomainOfValidity(IOgcCartesianDomain domainOfValidity);

		IOgcLocalDatum LocalDatum
		{
			get;
			set;
		}

		IOgcLocalDatum GetLocalDatum();

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool SetLocalDatum(IOgcLocalDatum pi_rpDatum);

		IOgcUnit Unit
		{
			get;
			set;
		}

		IOgcUnit GetUnit();

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool SetUnit(IOgcUnit unit);

		double XOffset
		{
			get;
			set;
		}

		double GetXOffset();

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool SetXOffset(double XOffset);

		double YOffset
		{
			get;
			set;
		}

		double GetYOffset();

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool SetYOffset(double YOffset);

		/// <summary>
		/// The four CompleteWith overloads shorten the argument list from the end. The first drops
		/// the ArrayList, the next also drops the deep-complete flag, and the last also drops the
		/// copy-optionals flag. Each bool argument is also marshaled as one byte.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool CompleteWith(IOgcLocalCoordinateReferenceSystem pi_rpLocalCoordSys, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool pi_CopyOptionals, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool pi_DeepComplete, ArrayList pio_pErrors);

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool CompleteWith(IOgcLocalCoordinateReferenceSystem pi_rpLocalCoordSys, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool pi_CopyOptionals, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool pi_DeepComplete);

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool CompleteWith(IOgcLocalCoordinateReferenceSystem pi_rpLocalCoordSys, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool pi_CopyOptionals);

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool CompleteWith(IOgcLocalCoordinateReferenceSystem pi_rpLocalCoordSys);

		/// <summary>
		/// IsEquivalentTo follows the same pattern, with one overload that takes an ArrayList and
		/// one without it.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool IsEquivalentTo(IOgcLocalCoordinateReferenceSystem pi_rpLocalCoordSys, ArrayList pio_pErrors);

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool IsEquivalentTo(IOgcLocalCoordinateReferenceSystem pi_rpLocalCoordSys);

	}
}

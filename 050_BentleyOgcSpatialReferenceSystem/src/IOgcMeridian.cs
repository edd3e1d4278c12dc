/*
 * Declares the contract for a meridian as a described object that carries a longitude and a
 * separate unit for that longitude. Both are exposed as a property plus a Get/Set pair. The
 * longitude also has IsLongitudeSet, alongside the plain double getter. CompleteWith and
 * IsEquivalentTo take another meridian, with the same trimmed overload pattern as the sibling
 * interfaces.
 */
namespace Bentley.Ogc.SpatialReferenceSystems
{
	using System.Runtime.InteropServices;
	using System.Collections;

	public interface IOgcMeridian : IOgcDescribedObject
	{
		/// <summary>
		/// The double alone states no unit. LongitudeUnit is the separate member paired with it, so
		/// the two are read together.
		/// </summary>
		double Longitude
		{
			get;
			set;
		}

		double GetLongitude();

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool SetLongitude(double pi_Longitude);

		/// <summary>
		/// A double has no null state, so this separate query is the interface's way to report
		/// whether a longitude is set.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool IsLongitudeSet();

		IOgcUnit LongitudeUnit
		{
			get;
			set;
		}

		IOgcUnit GetLongitudeUnit();

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool SetLongitudeUnit(IOgcUnit pi_rpUnit);

		/// <summary>
		/// The overloads drop arguments from the end: first the ArrayList, then the deep-complete
		/// flag, then the copy-optionals flag. Both flags and the result are marshaled as one byte.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool CompleteWith(IOgcMeridian pi_rpPrimeMeridian, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool pi_CopyOptionals, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool pi_DeepComplete, ArrayList pio_pErrors);

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool CompleteWith(IOgcMeridian pi_rpPrimeMeridian, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool pi_CopyOptionals, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool pi_DeepComplete);

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool CompleteWith(IOgcMeridian pi_rpPrimeMeridian, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool pi_CopyOptionals);

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool CompleteWith(IOgcMeridian pi_rpPrimeMeridian);

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool IsEquivalentTo(IOgcMeridian pi_rpPrimeMeridian, ArrayList pio_pErrors);

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool IsEquivalentTo(IOgcMeridian pi_rpPrimeMeridian);
	}
}

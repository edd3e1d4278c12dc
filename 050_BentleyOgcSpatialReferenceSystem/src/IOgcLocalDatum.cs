/*
 * Declares the contract for a local datum, extending the general datum interface. It adds an
 * integer datum type, exposed as a property and as a Get/Set pair, plus CompleteWith and
 * IsEquivalentTo that take another local datum. Every bool result and bool flag here is marshaled
 * as a single byte, as in the sibling interfaces.
 */
namespace Bentley.Ogc.SpatialReferenceSystems
{
	using System.Runtime.InteropServices;
	using System.Collections;

	public interface IOgcLocalDatum : IOgcDatum
	{
		/// <summary>
		/// The type is a plain int. The interface defines no range or named values for it.
		/// </summary>
		int DatumType
		{
			get;
			set;
		}

		int GetDatumType();

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool SetDatumType(int datumType);

		/// <summary>
		/// The overloads drop arguments from the end: first the ArrayList, then the deep-complete
		/// flag, then the copy-optionals flag.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool CompleteWith(IOgcLocalDatum pi_rpDatum, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool pi_CopyOptionals, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool pi_DeepComplete, ArrayList pio_pErrors);

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool CompleteWith(IOgcLocalDatum pi_rpDatum, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool pi_CopyOptionals, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool pi_DeepComplete);

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool CompleteWith(IOgcLocalDatum pi_rpDatum, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool pi_CopyOptionals);

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool CompleteWith(IOgcLocalDatum pi_rpDatum);

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool IsEquivalentTo(IOgcLocalDatum pi_rpDatum, ArrayList pio_pErrors);

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool IsEquivalentTo(IOgcLocalDatum pi_rpDatum);
	}
}

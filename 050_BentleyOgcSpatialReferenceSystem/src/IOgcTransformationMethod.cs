/*
 * Declares a described transformation method that carries a reversible flag, a formula string and
 * an example string. Each is exposed as a property plus a Get/Set pair whose setter returns a
 * one-byte marshaled bool.
 */
namespace Bentley.Ogc.SpatialReferenceSystems
{
	using System.Runtime.InteropServices;

	public interface IOgcTransformationMethod : IOgcDescribedObject
	{
		/// <summary>
		/// The get and set accessors carry their own U1 attributes, so the bool crosses as one byte
		/// in both directions.
		/// </summary>
		bool Reversible
		{
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			get;
			[param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
			set;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool IsReversible();

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool SetReversible([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool pi_Reversible);

		/// <summary>
		/// This query is separate from IsReversible: one reads the flag, the other reports whether
		/// it is set, which a plain bool cannot hold.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool IsReversibleSet();

		string Formula
		{
			get;
			set;
		}

		string GetFormula();

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool SetFormula(string pi_Formula);

		string Example
		{
			get;
			set;
		}

		string GetExample();

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool SetExample(string pi_Example);
	}
}

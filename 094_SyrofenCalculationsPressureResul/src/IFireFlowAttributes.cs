/*
 * Lists fire flow IDs and checks whether a given ID is present. That bool is marshalled as one
 * byte.
 */
using System.Runtime.InteropServices;

namespace Syrofen.Calculations.Pressure.ResultsReader
{
	public interface IFireFlowAttributes
	{
		string[] FireFlowIDs { get; }

		[return: MarshalAs(UnmanagedType.U1)]
		bool FireFlowIDExists(string fireFlowId);
	}
}

/*
 * Opens and closes a results file by name and reports whether it is valid.
 */
using System.Runtime.InteropServices;

namespace Syrofen.Calculations.Pressure.ResultsReader
{
	public interface IPressureResultsReader
	{
		bool IsValid { [return: MarshalAs(UnmanagedType.U1)] get; }

		void Open(string fileName);
		void Close();
	}
}

// Stand-in for the COM importer of version 7 files (HFMW7Import / HFMW7ImportClass): the native
// converter is not part of this program, so Import refuses with NotSupportedException.
using System;

namespace Syrofen.FlowMaster.Import.FMW7
{
	public interface HFMW7Import
	{
		/// <summary>
		/// Converts the version 7 file into the given database; gives 0 for SI units, else US
		/// customary units.
		/// </summary>
		int Import(string fmw7FileName, string mdbFileName);
	}

	public class HFMW7ImportClass : HFMW7Import
	{
		public int Import(string fmw7FileName, string mdbFileName)
		{
			throw new NotSupportedException("The importer of version 7 files is not available: " + fmw7FileName);
		}
	}
}

// Stand-in for CodeBase's Code4 (outside library, the dBASE engine's settings object): the flags that
// 194 sets before it opens or creates a table, and initUndo, which closes the tables still open.
using System.Collections.Generic;

namespace CodeBase
{
	public class Code4
	{
		/// <summary>1: a file may be opened once only (not enforced here).</summary>
		public short singleOpen;
		/// <summary>1: errors come back as return codes only (they always do here).</summary>
		public short errOff;
		/// <summary>1: create refuses to replace an existing file; 0: create replaces it.</summary>
		public short safety = 1;
		/// <summary>1: tables are opened for this process alone.</summary>
		public short accessMode;
		/// <summary>1: tables are opened read-only.</summary>
		public short readOnly;

		internal readonly List<Data4> OpenTables = new List<Data4>();

		public Code4(int initialize)
		{
		}

		/// <summary>
		/// Closes every table opened through this engine (writing out the changed ones).
		/// </summary>
		public int initUndo()
		{
			int result = Data4.Success;
			foreach (Data4 table in OpenTables.ToArray())
			{
				int closed = table.close();
				if (closed != Data4.Success)
					result = closed;
			}
			return result;
		}
	}
}

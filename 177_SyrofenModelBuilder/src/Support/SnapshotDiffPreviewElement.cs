/*
 * Describes one table in a snapshot comparison: its file name, its diff state and, once loaded,
 * its DataTable. The second constructor copies the name and state from an existing element and
 * attaches a table.
 */
using System.IO;
using System.Data;
using Syrofen.Support.Support;

namespace Syrofen.ModelBuilder.Support
{
	public class SnapshotDiffPreviewElement 
	{
		public SnapshotDiffPreviewElement(string filename, SnapshotLibrary.SnapshotDiffState diffState) 
		{
			Filename = filename;
			DiffState = diffState;
		}

		public SnapshotDiffPreviewElement(DataTable dataTable, SnapshotDiffPreviewElement element) 
		{
			// A null table is replaced by an empty one, so this constructor never leaves Table
			// null; the first constructor leaves it unset.
			if(dataTable == null)
			{
				// Deleted Tables don't have a table use a placeholder object.
				dataTable = new DataTable();
			}
			Table = dataTable;
			DiffState = element.DiffState;
			Filename = element.Filename;
		}

		#region Properties

		public string TableName 
		{
			// The name drops folder and extension, so "Pipes.shp" gives "Pipes". The setter
			// ignores its value.
			get { return System.IO.Path.GetFileNameWithoutExtension(Filename); }
			set { }
		}
		public string Filename {get; set; }

		public SnapshotLibrary.SnapshotDiffState DiffState { get; set; }

		public DataTable Table {get; private set;}

		#endregion
	}
}

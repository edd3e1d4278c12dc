using System.Data;
using System.Data.Common;
using System.Globalization;

namespace Syrofen.Support.Library
{
	#region DataLibrary Class

	/// <summary>
	/// Summary description for DataLibrary.
	/// </summary>
	public class DataLibrary
	{
		#region Constructors
		private DataLibrary()
		{}
		#endregion

		#region Data Table Methods
		/// <summary>
		/// Returns a new DataTable created from the passed in DataAdapter.
		/// </summary>
		/// <param name="adbdataadapter">DataAdapter used to create a DataTable.</param>
		/// <param name="asTable">Name for the new DataTable.</param>
		/// <returns>
		/// A new DataTable created from the passed in DataAdapter.
		/// </returns>
		public static DataTable NewDataTableFrom( DbDataAdapter adbdataadapter, string asTable )
		{
			DataTable retval = new DataTable( asTable );
            retval.Locale = CultureInfo.InvariantCulture;
            adbdataadapter.Fill( retval );
			return retval;
		}

		/// <summary>
		/// Returns a new DataTable with duplicated data from the passed in DataTable.
		/// </summary>
		/// <param name="adataTable">The DataTable to duplicate.</param>
		/// <returns>A new DataTable that is a duplicate of the passed in DataTable.</returns>
		public static DataTable DuplicateDataTable(DataTable adataTable)
		{
			DataTable retval = new DataTable( adataTable.TableName );
            retval.Locale = CultureInfo.InvariantCulture;
            foreach(DataColumn dc in adataTable.Columns)
			{
				retval.Columns.Add( dc.ColumnName, dc.DataType, dc.Expression );
			}

			foreach(DataRow dr in adataTable.Rows)
			{
				object[] objectArray = dr.ItemArray;
				retval.Rows.Add( objectArray );
			}

			retval.AcceptChanges();

			return retval;
		}
		#endregion

		#region Data Loading
		/// <summary>
		/// Puts the passed in data table into batch loading mode.  
		/// </summary>
		/// <param name="table">The data table to put into batch loading mode.</param>
		public static void BeginBatchMode(DataTable atable)
		{
			atable.BeginLoadData();
		}

		/// <summary>
		/// Ends batch loading mode in the passed in data table.  
		/// </summary>
		/// <param name="table">The data table to end batch loading mode.</param>
		public static void EndBatchMode(DataTable atable)
		{
			atable.EndLoadData();
		}

		/// <summary>
		/// Adds a row to the passed in data table.  The data table should already be engaged in batch editing mode.
		/// </summary>
		/// <param name="table">The data table to add the data row to.</param>
		/// <param name="userData">An array of objects to put in the row's columns.</param>
		public static void BatchAddRow(DataTable atable, object[] avalues)
		{
			atable.Rows.Add(avalues);
		}

		/// <summary>
		/// Adds a row to the passed in data table.  The data table should already be engaged in batch editing mode.
		/// </summary>
		/// <param name="table">The data table to add the data row to.</param>
		/// <param name="row">The data row to add.</param>
		public static void BatchAddRow(DataTable atable, DataRow adr)
		{
			atable.Rows.Add(adr);
		}

		#endregion
	}

	#endregion
}

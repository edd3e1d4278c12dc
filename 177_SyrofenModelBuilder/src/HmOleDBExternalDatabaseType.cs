using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

using Syrofen.ModelBuilder.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;

namespace Syrofen.ModelBuilder
{
	/// <summary>
	/// A database file read through OLE DB: the type's connection string (the provider and its extended
	/// properties) with the file as its data source. Each table and view is a table link.
	/// </summary>
	public class HmOleDBExternalDatabaseType : HmExternalDatabaseType, IFileBasedExternalDatabaseType
	{
		/// <summary>
		/// Set when the 64-bit ACE OLE DB provider could not be found; the wizard then offers no help.
		/// </summary>
		public static bool Ace64Error;

		public HmOleDBExternalDatabaseType(HmEnumExternalDatabaseTypes aenumid, string alabel, string aextension, string aconnectionString) :
			base(aenumid, alabel, aextension, aconnectionString)
		{
		}

		public override string DatabaseNameFor(IExternalDatabaseLink aexdblink)
		{
			return System.IO.Path.GetFileName(aexdblink.FriendlyExternalDataSourcePath());
		}

		public override bool TestConnection(IExternalDatabaseLink aexdblink)
		{
			try
			{
				using (OleDbConnection connection = new OleDbConnection(ConnectionStringFor(aexdblink)))
				{
					connection.Open();
					return true;
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		public override ArrayList GetTableLinks(IExternalDatabaseLink aexdblink)
		{
			ArrayList tableLinks = new ArrayList();
			// As the dBase type: with no data source chosen yet (a new connection), there are no tables.
			if (string.IsNullOrEmpty(aexdblink.ExternalDataSource))
				return tableLinks;
			using (OleDbConnection connection = new OleDbConnection(ConnectionStringFor(aexdblink)))
			{
				connection.Open();
				DataTable tables = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, null });
				foreach (DataRow row in tables.Rows)
				{
					string tableType = row["TABLE_TYPE"].ToString();
					if (tableType != "TABLE" && tableType != "VIEW")
						continue;

					HmExternalTableLink tableLink = new HmExternalTableLink(row["TABLE_NAME"].ToString());
					tableLink.ExternalFieldLinks = GetFieldLinks(connection, tableLink.Label);
					tableLink.TableLinkType = HmEnumExternalTableLinkTypes.Table;
					tableLinks.Add(tableLink);
				}
			}
			return tableLinks;
		}

		public override DataTable GetDataTable(IExternalTableLink atablelink, IExternalDatabaseLink aexdblink, bool getAllColumns)
		{
			if (IsTableCached(atablelink))
				return m_CachedTable;

			DataTable table = new DataTable(atablelink.Label);
			using (OleDbDataAdapter adapter = new OleDbDataAdapter("SELECT * FROM [" + atablelink.Label + "]", ConnectionStringFor(aexdblink)))
			{
				adapter.Fill(table);
			}
			return table;
		}

		protected override ArrayList GetFieldLinks(IExternalDatabaseLink aexdblink, string atablename)
		{
			using (OleDbConnection connection = new OleDbConnection(ConnectionStringFor(aexdblink)))
			{
				connection.Open();
				return GetFieldLinks(connection, atablename);
			}
		}

		private static ArrayList GetFieldLinks(OleDbConnection connection, string atablename)
		{
			DataTable columns = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, atablename, null });
			ArrayList fieldLinks = new ArrayList(columns.Rows.Count);
			foreach (DataRow row in columns.Rows)
			{
				HmExternalFieldLink fieldLink = new HmExternalFieldLink();
				fieldLink.Field = row["COLUMN_NAME"].ToString();
				fieldLinks.Add(fieldLink);
			}
			return fieldLinks;
		}

		protected override bool BrowseForDatabase(IExternalDatabaseLink aexdblink, bool hasPolygonElementTypes)
		{
			using (OpenFileWrapper wrapper = new OpenFileWrapper())
			{
				wrapper.CheckFileExists = true;
				wrapper.DefaultExt = FileExtension;
				wrapper.Filter = FileDialogFilter();
				if (wrapper.ShowPrompt(null, false) != DialogResult.OK)
					return false;

				aexdblink.FileProxyObject = wrapper.FileProxies[0];
				ProjectWiseLibrary.InitializeExternalDataSourceWithLocalPath(aexdblink);
				return true;
			}
		}
	}

	/// <summary>
	/// A folder of files read through OLE DB, one table a file (dBASE, HTML export): the folder is the
	/// data source and the files chosen are listed in the link's dataset name.
	/// </summary>
	public class HmOleDBMultifileExternalDatabaseType : HmOleDBExternalDatabaseType, IMultiFileExternalDatabaseType
	{
		public HmOleDBMultifileExternalDatabaseType(HmEnumExternalDatabaseTypes aenumid, string alabel, string aextension, string aconnectionString) :
			base(aenumid, alabel, aextension, aconnectionString)
		{
		}

		public override ArrayList GetTableLinks(IExternalDatabaseLink aexdblink)
		{
			ArrayList tableLinks = new ArrayList();
			ArrayList all = base.GetTableLinks(aexdblink);
			string[] fileNames = HmStringLibrary.FromDelimitedString(aexdblink.ArcGisDatasetName, ',');
			foreach (HmExternalTableLink tableLink in all)
			{
				foreach (string fileName in fileNames)
				{
					if (string.Equals(GetTableNameFromFilename(fileName), tableLink.Label, StringComparison.CurrentCultureIgnoreCase))
						tableLinks.Add(tableLink);
				}
			}
			return tableLinks;
		}

		public void RemoveTableLink(IExternalDatabaseLink exdblink, string tableLink)
		{
			ProjectWiseLibrary.RemoveMultiFileTableLink(exdblink, tableLink, this);
		}

		public string GetTableNameFromFilename(string filename)
		{
			return System.IO.Path.GetFileNameWithoutExtension(filename);
		}
	}

	/// <summary>
	/// Any OLE DB source, described by a data link (.udl) file or a full connection string kept as the
	/// link's data source.
	/// </summary>
	public class HmOleDBUniversalDataLinkExternalDatabaseType : HmOleDBExternalDatabaseType
	{
		public HmOleDBUniversalDataLinkExternalDatabaseType(HmEnumExternalDatabaseTypes aenumid, string alabel, string aextension, string aconnectionString) :
			base(aenumid, alabel, aextension, aconnectionString)
		{
		}

		public override string ConnectionStringFor(IExternalDatabaseLink aexdblink)
		{
			string source = aexdblink.ExternalDataSource;
			return source.EndsWith(".udl", StringComparison.OrdinalIgnoreCase) ? "File Name=" + source : source;
		}
	}
}

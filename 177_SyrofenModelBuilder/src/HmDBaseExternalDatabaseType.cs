/*
 * Exposes dBase files as an external database type in which each table is a separate file in one
 * shared directory. BrowseForDatabase lets the user pick files, AddFiles merges them into the
 * link's file proxy array, and GetTableLinks then opens a DBFExternalDataSource per listed table,
 * caches it by label and builds field links from its columns. GetDataTable, WriteDataTable and
 * GetFieldLinks read that cache by table label, so GetTableLinks must have opened a table before
 * it can be read or written. Dispose releases every cached source.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.ProjectWiseFacade;
using Syrofen.Shapefile;
using System.Collections.Generic;
using Syrofen.ModelBuilder.Support;

namespace Syrofen.ModelBuilder
{
	public class HmDBaseExternalDatabaseType : HmExternalDatabaseType, IFileBasedExternalDatabaseType, IMultiFileExternalDatabaseType
	{
        /// <summary>
        /// Keyed by table label, which is the file name without extension. It is filled only by
        /// GetTableLinks, and the indexer throws KeyNotFoundException for a label that has not been
        /// opened there.
        /// </summary>
        private IDictionary<string, DBFExternalDataSource> m_NameToDBFObject = new Dictionary<string, DBFExternalDataSource>();

		public HmDBaseExternalDatabaseType(HmEnumExternalDatabaseTypes aenumid, string alabel, string aextension) : base(aenumid, alabel, aextension, null)
		{
		}

        public override void Dispose()
        {
            // Each cached data source is disposed before the base type is, skipping entries that
            // hold null.
            foreach (KeyValuePair<string, DBFExternalDataSource> pair in m_NameToDBFObject)
            {
                DBFExternalDataSource source = pair.Value;
                if (source != null)
                    source.Dispose();
            }
            base.Dispose();
        }

		#region IExternalDatabaseType Members

		public override string DatabaseNameFor(IExternalDatabaseLink aexdblink)
		{
			// Only the last path segment is kept, so a path ending in "\Network" gives the name
			// "Network".
			return System.IO.Path.GetFileName(aexdblink.FriendlyExternalDataSourcePath());
		}

		public override bool TestConnection(IExternalDatabaseLink aexdblink)
		{
			// The && short-circuits, so the referenced-file check runs only when a data source
			// path is set.
			return !string.IsNullOrEmpty(aexdblink.ExternalDataSource) && ProjectWiseLibrary.ReferencedFilesExist(aexdblink);
		}

		public override DataTable GetDataTable(IExternalTableLink atablelink, IExternalDatabaseLink aexdblink, bool getAllColumns)
        {
            if (IsTableCached(atablelink))
            {
                return m_CachedTable;
            }

            // Reached only when the base cache does not hold this table. An empty table is
            // returned when the stored entry is null.
            DBFExternalDataSource source = m_NameToDBFObject[atablelink.Label];
            return (source != null) ? source.GetDataTable(atablelink.Label) : new DataTable();
		}

		public override ArrayList GetTableLinks(IExternalDatabaseLink exdblink)
		{
			ArrayList tableLinks = new ArrayList();

			// ExternalDataSource holds the directory, and the table file names come from
			// ArcGisDatasetName.
			if (exdblink.ExternalDataSource.Length <= 0)
				// no file name to get data from!
				return tableLinks;

			// ArcGisDatasetName holds comma-separated file names. Extensions are stripped, so
			// "pipes.dbf" gives the label "pipes", and the file is opened at the directory
			// combined with that label.
			string[] tableLinkNames = HmStringLibrary.FromDelimitedString(exdblink.ArcGisDatasetName,',');
			foreach (string tableLinkName in tableLinkNames)
			{
				HmExternalTableLink theTableLink = new HmExternalTableLink(System.IO.Path.GetFileNameWithoutExtension(tableLinkName));
                string tableLabel = System.IO.Path.GetFileNameWithoutExtension(tableLinkName);

                DBFExternalDataSource dbfObject = new DBFExternalDataSource();
                // A table whose file fails to open is left out of the result. On success the
                // source is cached first, because GetFieldLinks looks it up by the same label.
                if (dbfObject.OpenDataFile(System.IO.Path.Combine(exdblink.ExternalDataSource, tableLabel)))
                {
                    m_NameToDBFObject[tableLabel] = dbfObject;

                    ArrayList fieldLinks = GetFieldLinks(exdblink, tableLabel);
                    // GetFieldLinks in this class returns an empty list rather than null, so every
                    // opened table is added.
                    if (fieldLinks != null)
                    {
                        theTableLink.ExternalFieldLinks = fieldLinks;
                        theTableLink.TableLinkType = HmEnumExternalTableLinkTypes.Table;
                        tableLinks.Add(theTableLink);
                    }
                }
			}

			return tableLinks;
		}

		#endregion

		#region IDatabaseTypeIsWritable Members

		public override bool IsTypeWritable
		{
			get { return true; }
		}

		public override bool IsTableWritable(string tableName, IExternalDatabaseLink exdblink)
		{
			// Writability is decided per file, through the proxy array kept on the link.
			return ProjectWiseLibrary.IsMultiFileProxyWritable(tableName, (IFileProxy[])exdblink.FileProxyObject, this);
		}

		public override void WriteDataTable(IExternalTableLink tableLink, IExternalDatabaseLink aexdblink, DataTable newTable, IStatusResultTracker statusManager, IProgressIndicator progress)
		{
            DBFExternalDataSource dbfObject = m_NameToDBFObject[tableLink.Label];
            // Only the columns that the table link maps onto the file's field names are passed for
            // writing, together with the key field.
            dbfObject.WriteDataTable(tableLink.KeyField, GetMappedFields(tableLink, dbfObject), newTable);
		}

		#endregion

		#region IMultiFileExternalDatabaseType Members

		public void RemoveTableLink(IExternalDatabaseLink exdblink, string tableLink)
		{
			ProjectWiseLibrary.RemoveMultiFileTableLink(exdblink, tableLink, this);
		}

		public string GetTableNameFromFilename(string filename)
		{
			return System.IO.Path.GetFileName(filename);
		}

		#endregion

		#region IExternalDatabases Members

		/// <summary>
		/// Launches the dBase file selection dialog box and fills the External Database
		/// Link with it's data base name.
		/// </summary>
		/// <param name="aexdblink"></param>
		/// <param name="hasPolygonElementTypes"></param>
		/// <returns>True if a file was selected.</returns>
		protected override bool BrowseForDatabase(IExternalDatabaseLink aexdblink, bool hasPolygonElementTypes)
		{
			OpenFileWrapper wrapper = new OpenFileWrapper();
			wrapper.CheckFileExists = true;
			wrapper.DefaultExt = FileExtension;
			wrapper.Filter = FileDialogFilter();
			wrapper.Multiselect = true;

			// The return value reflects only the dialog result, so it is true on OK even when
			// AddFiles declines the selection.
			bool bLoaded = wrapper.ShowPrompt(null, false) == DialogResult.OK;
			if (bLoaded && AddFiles(wrapper.FileProxies, aexdblink))
			{
				// The data source directory and the dataset names are refreshed from the local
				// paths of the merged proxies.
				ProjectWiseLibrary.InitializeExternalDataSourceWithLocalPath(aexdblink);
				ProjectWiseLibrary.InitializeArcGisDatasetWithLocalFileNames(aexdblink);
			}

			wrapper.Dispose();

			return bLoaded;
		}

		protected bool AddFiles(IFileProxy[] selectedFileProxies, IExternalDatabaseLink exdblink)
		{
            // The link gets an empty proxy array if it has none, so the cast and the Length check
            // below always work on an array.
            if (exdblink.FileProxyObject == null)
            {
                exdblink.FileProxyObject = new IFileProxy[0];
            }

            // The directory is taken from the first selected file only.
            string newFileDirectory = System.IO.Path.GetDirectoryName(selectedFileProxies[0].LocalFileName);
            // If the link already holds files from another directory (compared
            // case-insensitively), the user is asked. Any answer but Yes aborts, and Yes discards
            // the old proxies, so all files stay in one directory.
            if ((((IFileProxy[])exdblink.FileProxyObject).Length != 0) && (!exdblink.ExternalDataSource.Equals(newFileDirectory, StringComparison.CurrentCultureIgnoreCase)))
            {
                DialogResult result = MessageBox.Show(TextManager.Current["MBDbasefileChangedPath", new string[0]], TextManager.Current["MBName", new string[0]], MessageBoxButtons.YesNoCancel);
                if (result != DialogResult.Yes)
                {
                    return false;
                }

                exdblink.FileProxyObject = new IFileProxy[0];
            }

            IFileProxy[] oldFileProxies = (IFileProxy[])exdblink.FileProxyObject;

            // Base names deduplicate the selection. With pipes.dbf already linked, selecting
            // pipes.dbf and valves.dbf adds only valves.dbf. The old proxies must have unique base
            // names, or Add throws ArgumentException.
            Dictionary<string, object> seenFiles = new Dictionary<string, object>();
            foreach (IFileProxy oldProxy in oldFileProxies)
            {
                string basename = System.IO.Path.GetFileNameWithoutExtension(oldProxy.LocalFileName);
                seenFiles.Add(basename, null);
            }
            ArrayList allFileProxies = ProjectWiseLibrary.ToArrayList(oldFileProxies);
            foreach (IFileProxy newProxy in selectedFileProxies)
            {
                string newFileName = newProxy.LocalFileName;
                string basename = System.IO.Path.GetFileNameWithoutExtension(newFileName);

                if (!seenFiles.ContainsKey(basename))
                {
                    seenFiles.Add(basename, null);
                    allFileProxies.Add(newProxy);
                }
            }
            IFileProxy[] allProxies = (IFileProxy[])allFileProxies.ToArray(typeof(IFileProxy));
            exdblink.FileProxyObject = allProxies;

            return true;
		}

		protected override ArrayList GetFieldLinks(IExternalDatabaseLink exdblink, string atablename)
        {
            DBFExternalDataSource dbfDataSource = m_NameToDBFObject[atablename];
            return GetFieldLinks(dbfDataSource);
		}

        private ArrayList GetFieldLinks(DBFExternalDataSource dbfDataSource)
        {
            string[] fieldNames = dbfDataSource.GetFieldNames();

            int fieldCount = fieldNames.Length;
            // A file with no fields yields an empty list, not null.
            if (fieldCount <= 0)
            {
                return new ArrayList();
            }

            ArrayList fieldLinks = new ArrayList(fieldCount);
            for (int i = 0; i < fieldCount; i++)
            {
                HmExternalFieldLink fieldLink = new HmExternalFieldLink();
                fieldLink.Field = fieldNames[i];
                fieldLinks.Add(fieldLink);
            }

            return fieldLinks;
        }

        private string[] GetMappedFields(IExternalTableLink tableLink, DBFExternalDataSource dbfDataSource)
        {
            // The matching of columns is done by the table link against the field names read from
            // the file.
            return tableLink.GetMappedFields(dbfDataSource.GetFieldNames());
        }

        #endregion
    }
}

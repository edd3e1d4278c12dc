/*
 * Models a spatial data source made of a directory holding one file per table, kept on the link as
 * an IFileProxy array. Browsing lets the user pick several files. If the link already holds files
 * from another folder, it asks for confirmation, then releases the old proxies and layers.
 * AddFiles removes duplicates by base file name and filters the selection with the derived
 * IsSpatialFileValid, so the link ends up with the valid new proxies. InitializeMapLayers later
 * turns the link's comma-separated dataset names back into full paths and hands each one to the
 * derived InitializeMapLayer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.ModelBuilder.Support;
using Syrofen.Support.User;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Units;

namespace Syrofen.ModelBuilder
{
	public abstract class HmSpatialMultiFileDatabaseType : HmSpatialExternalDatabaseType, IMultiFileExternalDatabaseType
	{
		/// <summary>
		/// Layers are swapped out when the user switches folders and swapped back if every newly
		/// chosen file is rejected; ReleaseLayers and ReviveLayers do nothing here unless a derived
		/// type overrides them.
		/// </summary>
		protected ArrayList m_LayerCollection = new ArrayList();

		public HmSpatialMultiFileDatabaseType(HmEnumExternalDatabaseTypes aenumid, string alabel, string aextension, string aconnectionString)
			: base(aenumid, alabel, aextension, aconnectionString) { }

		public override string DatabaseNameFor(IExternalDatabaseLink aexdblink)
		{
			return Path.GetFileName(aexdblink.FriendlyExternalDataSourcePath());
		}

		public override bool TestConnection(IExternalDatabaseLink aexdblink)
		{
			// A connection only counts as valid when the data source is non-empty and names an
			// existing directory, not a file.
			return (!string.IsNullOrEmpty(aexdblink.ExternalDataSource) && Directory.Exists(aexdblink.ExternalDataSource));
		}

		public override bool IsTableWritable(string tableName, IExternalDatabaseLink exdblink)
		{
			return ProjectWiseLibrary.IsMultiFileProxyWritable(tableName, (IFileProxy[])exdblink.FileProxyObject, this);
		}

		public virtual void RemoveTableLink(IExternalDatabaseLink exdblink, string tableLink)
		{
			ProjectWiseLibrary.RemoveMultiFileTableLink(exdblink, tableLink, this);
		}

		/// <summary>
		/// Returns true whenever the dialog is confirmed, even if some or all selected files were
		/// rejected; false on dialog cancel or when the user declines the folder change.
		/// </summary>
		protected override bool BrowseForDatabase(IExternalDatabaseLink aexdblink, bool hasPolygonElementTypes)
		{
			OpenFileWrapper fileWrapper = new OpenFileWrapper();
			bool retval = false;

			fileWrapper.AddExtension = true;
			fileWrapper.CheckFileExists = true;
			fileWrapper.CheckPathExists = true;
			fileWrapper.DereferenceLinks = true;
			fileWrapper.Filter = TextManager.Current["MBDataSourceFileNameShapefile"] + FileDialogFilterExtensionString(FileExtension);
			fileWrapper.Multiselect = true;
			fileWrapper.RestoreDirectory = true;

			retval = fileWrapper.ShowPrompt(null, false) == System.Windows.Forms.DialogResult.OK;
			if (retval)
			{
				bool filesReleased = false;
				Object oldProxies = null;
				ArrayList oldLayers = null;
				// The new data source directory is taken from the first selected file.
				string newDataSource = Path.GetDirectoryName(fileWrapper.FileProxies[0].LocalFileName);
				// The prompt only appears when the link already holds file proxies and the new
				// folder differs from the current one, compared case-insensitively.
				if (aexdblink.FileProxyObject is IFileProxy[] && ((IFileProxy[])aexdblink.FileProxyObject).Length > 0 && !aexdblink.ExternalDataSource.Equals(newDataSource, StringComparison.CurrentCultureIgnoreCase))
				{
					// We only want to prompt if we're not in the middle of administratively
					// changing the database link (i.e. if we just changed the connection string
					// and are performing path fix-up).
					if (!aexdblink.IsDoingDatasourceFixUp && System.Windows.Forms.MessageBox.Show(TextManager.Current["MBShapefileChangedPath"], TextManager.Current["MBName"], System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Exclamation) != System.Windows.Forms.DialogResult.Yes)
					{
						// Answering No or Cancel leaves the link's proxies and layers untouched.
						return false;
					}

					// Then we want to release any other shape files that might have been selected so that our table count starts at zero.
					oldProxies = aexdblink.FileProxyObject;
					// The old proxies and layers are kept in locals so they can be put back if
					// nothing new is accepted.
					aexdblink.FileProxyObject = new IFileProxy[] { };
					oldLayers = this.m_LayerCollection;
					this.ReleaseLayers(oldLayers);
					m_LayerCollection = new ArrayList();
					filesReleased = true;
				}

				// Call AddFiles and report any files that weren't added because of invalid types.
				string[] invalidFiles = AddFiles(fileWrapper.FileProxies, aexdblink, hasPolygonElementTypes);
				// For example, choosing three files where one has the wrong type gives a warning
				// listing that one file name, each name on its own line.
				if (invalidFiles.Length > 0)
				{
					StringBuilder sb = new StringBuilder();
					foreach (string filename in invalidFiles)
					{
						sb.Append("\n");
						sb.Append(filename);
					}
					MessageBoxLibrary.ShowWarning(TextManager.Current["MBInvalidShapefileTypeMessageBoxMessage", sb.ToString()], TextManager.Current["MBName"]);
					// If we released our shape layers and none of the selected files could be added,
					// then revive them so the user sees no change.
					if (filesReleased && invalidFiles.Length == fileWrapper.FileProxies.Length)
					{
						// Restores only when every selected file was invalid; a partial success
						// keeps the new, smaller set.
						aexdblink.FileProxyObject = oldProxies;
						m_LayerCollection = oldLayers;
						ReviveLayers(oldLayers);
					}
				}

				// These run even when no file was added, so the link's data source path and
				// dataset names always reflect the proxies now on it.
				ProjectWiseLibrary.InitializeExternalDataSourceWithLocalPath(aexdblink);
				ProjectWiseLibrary.InitializeArcGisDatasetWithLocalFileNames(aexdblink);
			}

			return retval;
		}

		/// <summary>
		/// Duplicates are judged by file name without extension using the dictionary's default
		/// case-sensitive comparison. A selected file whose base name is already on the link is
		/// skipped silently, and is not reported as invalid. Returns the rejected names with
		/// extensions.
		/// </summary>
		protected string[] AddFiles(IFileProxy[] selectedFileProxies, IExternalDatabaseLink exdblink, bool hasPolygonsElementTypes)
		{
			if (exdblink.FileProxyObject == null)
			{
				// A null proxy object is treated as an empty list.
				exdblink.FileProxyObject = new IFileProxy[] { };
			}
			ArrayList invalidFiles = new ArrayList();
			IFileProxy[] currentFileProxies = (IFileProxy[]) exdblink.FileProxyObject;
			ArrayList proxyCollection = ProjectWiseLibrary.ToArrayList(currentFileProxies);
			
			Dictionary<string, object> uniqueFiles = new Dictionary<string, object>();
			foreach (IFileProxy proxy in currentFileProxies)
			{
				string filename = Path.GetFileNameWithoutExtension(proxy.LocalFileName);
				uniqueFiles.Add(filename, null);
			}
			foreach (IFileProxy newProxy in selectedFileProxies)
			{
				string localFilename = newProxy.LocalFileName;
				string filename = Path.GetFileNameWithoutExtension(localFilename);
				if (!uniqueFiles.ContainsKey(filename))
				{
					// The name is recorded before validation, so a second selected file with the
					// same base name is skipped even if the first was rejected.
					uniqueFiles.Add(filename, null);
					bool isValidShapefile = IsSpatialFileValid(localFilename, hasPolygonsElementTypes);
					if (isValidShapefile)
					{
						proxyCollection.Add(newProxy);
					}
					else
					{
						invalidFiles.Add(Path.GetFileName(localFilename));
					}
				}
			}
			// Existing proxies stay first, followed by the accepted new ones in selection order.
			currentFileProxies = (IFileProxy[])proxyCollection.ToArray(typeof(IFileProxy));
			exdblink.FileProxyObject = currentFileProxies;
			return (string[])invalidFiles.ToArray(typeof(string));
		}

		protected abstract bool IsSpatialFileValid(string filename, bool supportsPolygonTypes);

		public string GetTableNameFromFilename(string filename)
		{
			// Matches the key AddFiles uses for duplicates, so a table name is its file's base
			// name.
			return Path.GetFileNameWithoutExtension(filename);
		}

		protected abstract bool InitializeMapLayer(string filename);

		protected virtual void ReleaseLayers(ArrayList layers)
		{ }

		protected virtual void ReviveLayers(ArrayList layers)
		{ }

		protected string GetLabelForFeature(string prefix, string FID)
		{
			return TextManager.Current["MBAutoGeneratedLabelField", prefix, FID];
		}

		protected bool InitializeMapLayers(IExternalDatabaseLink aexdblink)
		{
			// Returns false only for an empty data source; otherwise true, whatever each
			// InitializeMapLayer call returns.
			if (aexdblink.ExternalDataSource.Length == 0)
			{
				return false;
			}

			string[] names = HmStringLibrary.FromDelimitedString(aexdblink.ArcGisDatasetName, ',');
			foreach (string filename in names)
			{
				// Each dataset name is joined onto the data source directory, e.g. source data\gis
				// with names a.shp,b.shp gives data\gis\a.shp and data\gis\b.shp.
				string fullname = Path.Combine(aexdblink.ExternalDataSource, filename);
				InitializeMapLayer(fullname);
			}

			return true;
		}
	}
}

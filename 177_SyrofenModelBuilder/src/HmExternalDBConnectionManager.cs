using System;
using System.Collections;
using System.Data.OleDb;
using System.IO;
using System.Reflection;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.ModelBuilder.Support;
using Syrofen.ModelBuilder;

namespace Syrofen.ModelBuilder
{
	public class HmExternalDBConnectionManager : IStorageElement, INamable
	{
        public static string HelpFilePath;
        IDomainProject m_project;
		ArrayList m_connections = new ArrayList();
		bool m_isStandAloneObserving;	// if the created instants is used in observing widget
		ISyrofenArcGisHelper m_ArcGisHelper;

        /// <summary>
        /// Do not use this constructor. It is here to maintain backwards compatibility.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="isStandAloneObserving"></param>
        /// <param name="arcGisHelper"></param>
        public HmExternalDBConnectionManager(IDomainProject project, bool isStandAloneObserving, ISyrofenArcGisHelper arcGisHelper)
            : this(project == null ? null : project.DomainDataSet, project == null ? null : project.ProjectManager.ApplicationModel.Description.LocalUserSettingsDirectory, project == null ? null : project.FullPath, isStandAloneObserving, arcGisHelper, new SnapshotDiffPreviewOptionsElement())
        {
            this.m_project = project;
        }

        public HmExternalDBConnectionManager(IDomainDataSet dataSet, string localUserSettingsDirectory, string modelFullPath
            , bool isStandAloneObserving, ISyrofenArcGisHelper arcGisHelper, SnapshotDiffPreviewOptionsElement snapshotOptions)
        {
            m_localUserSettingsDirectory = localUserSettingsDirectory;
            m_dataSet = dataSet;
            m_modelFullPath = modelFullPath;
            m_isStandAloneObserving = isStandAloneObserving;
            m_ArcGisHelper = arcGisHelper;

            this.SnapshotOptions = snapshotOptions;
        }

        public SnapshotDiffPreviewOptionsElement SnapshotOptions { get; private set; }

		#region Static Interface
        private IDomainDataSet m_dataSet;
        private string m_localUserSettingsDirectory;
		private string m_modelFullPath;

		public static string GetDefaultFilename(string containerApplicationSettingsDirectory)
		{
			return Path.Combine(containerApplicationSettingsDirectory, "ModelBuilder.xml");
		}

		public static IExternalDatabaseLink CloneOf(IDomainProject project, IExternalDatabaseLink connectionToClone, ISyrofenArcGisHelper arcGisHelper, SnapshotDiffPreviewOptionsElement snapshotOptions)
		{
			return CloneOf(project == null ? null : project.DomainDataSet, project == null ? null : project.ProjectManager.ApplicationModel.Description.LocalUserSettingsDirectory, project == null ? null : project.FullPath, connectionToClone, arcGisHelper, snapshotOptions);
		}

		/// <summary>
		/// All three context values may be null; they are only passed on to the temporary manager
		/// and serializers.
		/// </summary>
		public static IExternalDatabaseLink CloneOf(IDomainDataSet dataSet, string localUserSettingsDirectory, string modelFullPath, IExternalDatabaseLink connectionToClone, ISyrofenArcGisHelper arcGisHelper, SnapshotDiffPreviewOptionsElement snapshotOptions)
		{
			// Create a temporary database connection manager
			HmExternalDBConnectionManager tempDBManager = new HmExternalDBConnectionManager(dataSet, localUserSettingsDirectory, modelFullPath, false, arcGisHelper, snapshotOptions);

			// Add the connection to the temp externaldbconnectionmanager so we can clone it 
			tempDBManager.Connections.Add(connectionToClone);

			// Get a temporary filename to use for cloning the database link
			string tempFilename = Path.GetTempFileName();

			// Save the temporary connection manager
			HmExternalDatabaseSerializer serializer = new HmExternalDatabaseSerializer(tempDBManager
				, dataSet, localUserSettingsDirectory, modelFullPath, false, arcGisHelper, snapshotOptions);
			// The clone is produced by a full write/read round trip through a temporary file, so
			// it shares no object references with the source link and goes through the same
			// version handling as a saved file.
			serializer.SerializeManager(tempFilename);

			// Create new serializer
			serializer = new HmExternalDatabaseSerializer(null
				, dataSet, localUserSettingsDirectory, modelFullPath, false, arcGisHelper, snapshotOptions);

			// Load in the connection from the temporary file
			serializer.DeserializeManager(tempFilename);
			
			// File the reference to the clone
			IExternalDatabaseLink clonedDatabaseLink = (IExternalDatabaseLink)serializer.ExternalDBConnectionManager.Connections[0];

			// Delete the temporary file
			File.Delete(tempFilename);

			// Return the clone
			return clonedDatabaseLink;
		}

		#endregion

		#region Class Interface

		/// <summary>
		/// Method that tells whether the 
		/// dbConnections collection contains the
		/// connection with specified index.
		/// </summary>
		/// <param name="connectionIndex"></param>
		public bool ConnectionExists(int connectionIndex)
		{
			bool connectionExists = false;

			if(this.Connections != null)
			{
				// Negative indexes count as absent, and an index equal to Count is out of range.
				connectionExists = (this.Connections.Count > connectionIndex && 
                    connectionIndex>=0); 
			}

			return connectionExists;
		}

		/// <summary>
		/// Method that tells whether the Connections
		/// collection contains the connection with 
		/// the specified name
		/// </summary>
		/// <param name="connectionName">
		/// The name of the connection to be searched for
		/// </param>
		/// <returns>
		/// A Boolean indicating whether the connection was found
		/// </returns>
		public bool ConnectionExists(string connectionName)
		{
			int connectionIndex;
			return ConnectionExists(connectionName, out connectionIndex);
		}


		/// <summary>
		/// Method that tells whether the Connections
		/// collection contains the connection with 
		/// the specified name.
		/// </summary>
		/// <param name="connectionName">
		/// The name of the connection to be searched 
		/// for as type string.
		/// </param>
		/// <param name="connectionIndex">
		/// The index of the connection as type 
		/// Integer
		/// </param>
		/// <returns>
		/// A Boolean indicating whether the 	connectionName appears
		/// in the DBLinks collection
		/// </returns>
		/// <remarks>
		/// connectionIndex is set to -1 if the 
		/// connectionName is not found in theDBLinks 
		/// collection
		/// </remarks>
		public bool ConnectionExists(string connectionName, out int connectionIndex)
		{
			int i=0;
			bool connectionExists = false;
			connectionIndex = -1;

			if(this.Connections != null)
			{
				foreach(IExternalDatabaseLink externalDbLink in Connections)
				{
					// The comparison is case-sensitive and culture-aware, and only the first match
					// is returned.
					if(string.Compare(externalDbLink.Label, connectionName, false, System.Globalization.CultureInfo.CurrentCulture)==0)
					{
						connectionExists = true;
						connectionIndex = i;
						break;
					}
					i += 1;
				}
			}

			return connectionExists;
		}


		/// <summary>
		/// Method to get a connection from the dbLinks
		/// collection for the specified connectionName
		/// </summary>
		/// <param name="connectionName">
		/// The name of the connection to be searched 
		/// for as type string.
		/// </param>
		/// <returns></returns>
		public IExternalDatabaseLink GetConnection(string connectionName)
		{
			IExternalDatabaseLink externalDBLink=null;
			int connectionIndex=-1;

			if(this.ConnectionExists(connectionName, out connectionIndex))
			{
				externalDBLink = (IExternalDatabaseLink)this.Connections[connectionIndex];
			}
			
			return externalDBLink;
		}

		/// <summary>
		/// Method to save this to file.
		/// </summary>
		/// <remarks>
		/// This persists all of the external database links to the default filename.
		/// </remarks>
		public void SaveToFile()
		{
			SaveToFile(null);
		}

		/// <summary>
		/// Method to save this to file.
		/// </summary>
		/// <param name="connectionFilename">
		/// The name of the file to save the connections.
		/// </param>
		public virtual void SaveToFile(string connectionFilename)
		{
			// The backup is taken before the settings file is overwritten, so the versioned copy
			// holds the file as it was before this version first saved it.
			MakePermanantBackup();

			//create the serializer object for the external db links
			HmExternalDatabaseSerializer serializer = NewHmExternalDatabaseSerializer(this, m_dataSet
				, m_localUserSettingsDirectory, m_modelFullPath, m_isStandAloneObserving, m_ArcGisHelper);
			// A null filename means the default ModelBuilder.xml in the local user settings
			// directory.
			serializer.SerializeManager(connectionFilename == null ? GetDefaultFilename(m_localUserSettingsDirectory) : connectionFilename);
		}

        public static HmExternalDBConnectionManager OpenFromFile(IDomainProject domainProject, bool isStandAloneObserving, ISyrofenArcGisHelper arcGisHelper, SnapshotDiffPreviewOptionsElement snapshotOptions)
        {
            return OpenFromFile(domainProject == null ? null : domainProject.DomainDataSet, domainProject == null ? null : domainProject.ProjectManager.ApplicationModel.Description.LocalUserSettingsDirectory, domainProject == null ? null : domainProject.FullPath, isStandAloneObserving, arcGisHelper, snapshotOptions);
        }

		public static HmExternalDBConnectionManager OpenFromFile(IDomainDataSet dataSet, string localUserSettingsDirectory, string modelFullPath, bool isStandAloneObserving, ISyrofenArcGisHelper arcGisHelper, SnapshotDiffPreviewOptionsElement snapshotOptions)
		{
			//create the serializer object for the external db links
			HmExternalDatabaseSerializer serializer = new HmExternalDatabaseSerializer(null
				, dataSet, localUserSettingsDirectory, modelFullPath, isStandAloneObserving, arcGisHelper, snapshotOptions);

			//deserialize from default ModelBuilder XML file in the Model Builder directory
            serializer.DeserializeManager(GetDefaultFilename(localUserSettingsDirectory));

			return serializer.ExternalDBConnectionManager;
		}

        public static HmExternalDBConnectionManager OpenFromFile(IDomainProject domainProject, bool isStandAloneObserving, ISyrofenArcGisHelper arcGisHelper, string fileName, SnapshotDiffPreviewOptionsElement snapshotOptions)
        {
            return OpenFromFile(domainProject == null ? null : domainProject.DomainDataSet, domainProject == null ? null : domainProject.ProjectManager.ApplicationModel.Description.LocalUserSettingsDirectory, domainProject == null ? null : domainProject.FullPath, isStandAloneObserving, arcGisHelper, fileName, snapshotOptions);
        }
		public static HmExternalDBConnectionManager OpenFromFile(IDomainDataSet dataSet, string localUserSettingsDirectory, string modelFullPath, bool isStandAloneObserving, ISyrofenArcGisHelper arcGisHelper, string filename, SnapshotDiffPreviewOptionsElement snapshotOptions)
		{
			//create the serializer object for the external db links
			HmExternalDatabaseSerializer serializer = new HmExternalDatabaseSerializer(null
				, dataSet, localUserSettingsDirectory, modelFullPath, isStandAloneObserving, arcGisHelper, snapshotOptions);

			//deserialize from the given XML file
			serializer.DeserializeManager(filename);

			return serializer.ExternalDBConnectionManager;
		}

		public int AddNewConnection(IExternalDatabaseLink newConnectionLink)
		{
			return this.Connections.Add(newConnectionLink);
		}

		/// <summary>
		/// Rewrites field links whose field was renamed in a schema change; fields with any other
		/// update type keep their current properties.
		/// </summary>
		public void UpdatePersistedFieldInformation(IDataSourceSchemaUpdateResults schemaUpdateResults)
		{
			for (int i = 0; i < this.Connections.Count; i++)
			{
				HmExternalDatabaseLink databaseLink = (HmExternalDatabaseLink)this.Connections[i];

				for (int j = 0; j < databaseLink.ExternalTableLinks.Count; j++)
				{
					HmExternalTableLink tableLink = (HmExternalTableLink)databaseLink.ExternalTableLinks[j];

					for (int k = 0; k < tableLink.ExternalFieldLinks.Count; k++)
					{
						HmExternalFieldLink fieldLink = (HmExternalFieldLink)tableLink.ExternalFieldLinks[k];

						// Only domain and support managers are handled; table links of any other
						// manager type are left unchanged.
						if (tableLink.ManagerType == ManagerType.DomainManager)
						{
							IUpdatedFieldInformation updatedFieldInfo = schemaUpdateResults.GetUpdatedDomainFieldInformation(tableLink.ElementType, fieldLink.FieldNameProperties.Name);
							if (updatedFieldInfo.FieldUpdateType == FieldUpdateTypeEnum.Change)
							{
								// The properties are rebuilt with the same concrete type; the
								// label and data type are kept, and only the name, plus the source
								// for domain fields, comes from the update results.
								if (fieldLink.FieldNameProperties is ModelingElementFieldNameProperties)
								{
									fieldLink.FieldNameProperties = 
										new ModelingElementFieldNameProperties(updatedFieldInfo.NewFieldName, 
										fieldLink.FieldNameProperties.Label, fieldLink.FieldNameProperties.FieldDataType);
								}
								else
								{
									fieldLink.FieldNameProperties = 
										new DomainElementFieldNameProperties(updatedFieldInfo.NewFieldName, 
										fieldLink.FieldNameProperties.Label, updatedFieldInfo.NewSource, fieldLink.FieldNameProperties.FieldDataType);
								}
							}
						}
						else if (tableLink.ManagerType == ManagerType.SupportManager)
						{
							IUpdatedFieldInformation updatedFieldInfo = schemaUpdateResults.GetUpdatedSupportFieldInformation(tableLink.ElementType, fieldLink.FieldNameProperties.Name);
							if (updatedFieldInfo.FieldUpdateType == FieldUpdateTypeEnum.Change)
							{
								fieldLink.FieldNameProperties = 
									new SupportFieldNameProperties(updatedFieldInfo.NewFieldName, 
									fieldLink.FieldNameProperties.Label, fieldLink.FieldNameProperties.FieldDataType);
							}
						}
					}
				}
			}
		}

		#region Hm Serialization support
		/// <summary>
		/// Copies ModelBuilder.xml to a versioned name only if that copy does not exist yet, so
		/// there is at most one backup per assembly version and later saves never replace it.
		/// </summary>
		void MakePermanantBackup()
		{
			string localUserSettings = m_localUserSettingsDirectory;
			string fileName = GetVersionedFilename(localUserSettings);
            string defaultFilename = HmExternalDBConnectionManager.GetDefaultFilename(localUserSettings);
			try
			{
				if (!File.Exists(fileName))
				{
					File.Copy(defaultFilename, fileName);
				}
			}
			catch (Exception ex)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(HmExternalDBConnectionManager), "MakePermanantBackup", ex.Message);
			}
		}

		static string GetVersionedFilename(string containerApplicationSettingsDirectory)
		{
			var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
			var filenameWithVersion = "ModelBuilder" + version + ".xml";

			return Path.Combine(containerApplicationSettingsDirectory, filenameWithVersion);
		}

		#endregion
		#endregion

        protected virtual HmExternalDatabaseSerializer NewHmExternalDatabaseSerializer(HmExternalDBConnectionManager dbConnectionManager, IDomainDataSet dataSet, string localUserSettingsDirectory, string modelFullPath
            , bool isStandAloneObserving, ISyrofenArcGisHelper arcGisHelper)
        {
            // A null SnapshotOptions is replaced by default options so the serializer always gets
            // an instance.
            return new HmExternalDatabaseSerializer(dbConnectionManager, dataSet, localUserSettingsDirectory, modelFullPath, isStandAloneObserving, arcGisHelper
                    , this.SnapshotOptions != null ? this.SnapshotOptions : new SnapshotDiffPreviewOptionsElement());
        }

        protected virtual HmExternalDatabaseSerializer NewHmExternalDatabaseSerializer(HmExternalDBConnectionManager dbConnectionManager, IDomainProject m_project, bool isStandAloneObserving, ISyrofenArcGisHelper arcGisHelper)
        {
            return new HmExternalDatabaseSerializer(dbConnectionManager, m_project, isStandAloneObserving, arcGisHelper
                    , this.SnapshotOptions != null ? this.SnapshotOptions : new SnapshotDiffPreviewOptionsElement());
        }

		#region Public interface

		public ArrayList Connections 
		{
			get 
			{
				return m_connections;
			}
			set 
			{
				m_connections = value;
			}
		}
		#endregion

		#region IStorageElement

		public int Id
		{
			get
			{
                return 1; 
			}
		}

		public void PostRead()
		{
		}

		/// <summary>
		/// This value is stored as the version and passed to Read as aiVersion, where older files
		/// are handled by version checks on the version number.
		/// </summary>
		public int Version
		{
			get
			{
				return 13; 
			}
		}

		public bool LazyRead
		{
			get
			{
				return false;
			}
		}

		public void Write(IStorageWriteStream astream)
		{
			IStorageXmlWriteStream xstream = (IStorageXmlWriteStream)astream;

			//write the count of data items
			xstream.WriteStartElement("ExternalDBConnectionManager");
			// Read uses this count to know how many link elements follow, so it must match the
			// number of links written below.
			xstream.WriteAttribute("CountOfConnections", this.m_connections.Count);

			//Write all the database link elements
			for (int i=0; i < m_connections.Count; i++)
			{
				((IExternalDatabaseLink)this.m_connections[i]).Write(astream);
			}
			xstream.WriteEndElement();
		}
		
		/// <summary>
		/// Determines whether the database type of the link is still supported.
		/// </summary>
		/// <param name="dbLink">The database link.</param>
		/// <returns></returns>
		private bool ConnectionStillSupported(IExternalDatabaseLink dbLink)
		{
            // Links of these older Excel, FoxPro, Lotus and Paradox types are not kept when a file
            // is read.
            if (dbLink.ExternalDatabaseType.ID == HmEnumExternalDatabaseTypes.Excel30 ||
                dbLink.ExternalDatabaseType.ID == HmEnumExternalDatabaseTypes.Excel40 ||
                dbLink.ExternalDatabaseType.ID == HmEnumExternalDatabaseTypes.FoxPro20 ||
                dbLink.ExternalDatabaseType.ID == HmEnumExternalDatabaseTypes.FoxPro25 ||
                dbLink.ExternalDatabaseType.ID == HmEnumExternalDatabaseTypes.FoxPro26 ||
                dbLink.ExternalDatabaseType.ID == HmEnumExternalDatabaseTypes.FoxPro30 ||
                dbLink.ExternalDatabaseType.ID == HmEnumExternalDatabaseTypes.FoxProDBC ||
                dbLink.ExternalDatabaseType.ID == HmEnumExternalDatabaseTypes.LotusWJ2 ||
                dbLink.ExternalDatabaseType.ID == HmEnumExternalDatabaseTypes.LotusWJ3 ||
                dbLink.ExternalDatabaseType.ID == HmEnumExternalDatabaseTypes.LotusWK1 ||
                dbLink.ExternalDatabaseType.ID == HmEnumExternalDatabaseTypes.LotusWK3 ||
                dbLink.ExternalDatabaseType.ID == HmEnumExternalDatabaseTypes.LotusWK4 ||
                dbLink.ExternalDatabaseType.ID == HmEnumExternalDatabaseTypes.Paradox3x ||
                dbLink.ExternalDatabaseType.ID == HmEnumExternalDatabaseTypes.Paradox4x ||
                dbLink.ExternalDatabaseType.ID == HmEnumExternalDatabaseTypes.Paradox5x ||
                dbLink.ExternalDatabaseType.ID == HmEnumExternalDatabaseTypes.Paradox7x)
            {
                return false;
            }
			
            return true;
		}

        protected virtual HmExternalDatabaseLink NewHmExternalDatabaseLink(IDomainDataSet dataSet, string modelFullPath, bool m_isStandAloneObserving, ISyrofenArcGisHelper m_ArcGisHelper)
        {
            return new HmExternalDatabaseLink(dataSet, modelFullPath, m_isStandAloneObserving, m_ArcGisHelper);
        }

        protected virtual HmExternalDatabaseLink NewHmExternalDatabaseLink(IDomainProject m_project, bool m_isStandAloneObserving, ISyrofenArcGisHelper m_ArcGisHelper)
        {
            return new HmExternalDatabaseLink(m_project, m_isStandAloneObserving, m_ArcGisHelper);
        }

		public void Read(IStorageReadStream astream, int aiVersion)
		{
			IStorageXmlReadStream xstream = (IStorageXmlReadStream)astream;
			xstream.NextContentNode();

			//read the count of data items
			int numberOfConnections = xstream.ReadIntAttribute("CountOfConnections");

			for (int i=0; i < numberOfConnections; i++)
			{
				//connection objects
                HmExternalDatabaseLink databaseLink = this.NewHmExternalDatabaseLink(m_dataSet, m_modelFullPath, m_isStandAloneObserving, m_ArcGisHelper); ;

				//read item count and add
				databaseLink.Read(astream, aiVersion);

				if (ConnectionStillSupported(databaseLink))
				{
					m_connections.Add(databaseLink);
				}

				// The stream is advanced once per link even when the link is discarded, so the
				// following link is still read from the right node.
				xstream.NextContentNode();
			}
		}

		#endregion

		#region INamable Members

		public string Name
		{
			get
			{
				return "ExternalDBConnectionManager";
			}
		}

		#endregion
	}
}

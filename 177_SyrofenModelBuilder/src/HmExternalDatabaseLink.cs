/*
 * Keeps the settings of one connection between the model's domain data set and an external data
 * source: the source path or file proxies, user and service names, ArcGIS names, spatial and sync
 * options, and a cached list of table links sorted by description. Most data work is handed to the
 * chosen IExternalDatabaseType, and the link passes itself in so the type can read these settings.
 * Table links load lazily from that type, and the cache is dropped whenever the data source or the
 * type changes or a link is removed. FixUpTableLinks reconciles a loaded list with what the source
 * offers now. Write and Read persist everything as one XML element in a fixed order, with Read
 * gating attributes by file version, and Clone copies the settings into a fresh link.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.ModelBuilder.Domain;
using Syrofen.ModelBuilder.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Mixed;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using IDocumentSpecification=Syrofen.Support.Support.IDocumentSpecification;
using Syrofen.Framework;

namespace Syrofen.ModelBuilder
{
	/// <summary>
	/// Much of its state is derived lazily and reset by setters, so the order in which properties
	/// are assigned matters when filling one in, as the constructor and Clone show.
	/// </summary>
	public class HmExternalDatabaseLink : IExternalDatabaseLink, IManagedElement, ICloneable
	{
		private string m_externalDataSource;
		/// <summary>
		/// Holds a single IFileProxy, an IFileProxy array for multi-file sources, or null;
		/// TestConnection, Write and the path helpers branch on which of these it is.
		/// </summary>
		private object m_fileProxyObject;
		/// <summary>
		/// Not persisted; Read sets it from the model path and Clone copies it.
		/// </summary>
		private string m_GEMSMDBFilename = "";
		private HmGeodatabaseExternalDatabaseConnectionProperties m_arcGisConnectionProperties;

		private string m_label = "";
		private string m_password;

		/// <summary>
		/// ExternalDataSource's setter checks this: ForgeNewModel always rederives the label.
		/// </summary>
		private HmEnumForgeOperation m_forgeOperation;
		private HmExternalDatabaseSpatialOptions m_spatialOptions;
		private HmSyncOptions m_syncOptions;
		private HmSyncJournal m_syncJournal;

		private string m_arcGisWorkspaceFactoryProgID = "";
		private string m_arcGisFeatureDatasetName = "";
		private string m_arcGisDatasetName = "";

		/// <summary>
		/// The type used for reading and for loading table links; while SyncDirection is SyncOut,
		/// the ExternalDatabaseType getter returns the sync-out cache instead.
		/// </summary>
		private IExternalDatabaseType m_externalDatabaseType;
		/// <summary>
		/// Filled lazily and cleared whenever a new type is assigned.
		/// </summary>
		private IExternalDatabaseType m_externalDatabaseTypeForSyncOut;
		private SyncDirection m_SyncDirection;
		private string m_userName = "";
		private string m_serviceName = "";
		/// <summary>
		/// Starts true for new links, but Read sets it false for files older than version 7.
		/// </summary>
		private bool m_retrieveOnlyUserTables = true;
		/// <summary>
		/// Null means not yet loaded; in that state Write stores a count of zero.
		/// </summary>
		private ArrayList m_tableLinks;

		private bool m_shouldCreateSelectionSetWithAdded = true;
		private bool m_shouldCreateSelectionSetWithModified = true;
		private IDomainDataSet m_domainDataSet;
		/// <summary>
		/// Read copies it into GEMSDatabaseFilename because that filename is not stored in the
		/// file.
		/// </summary>
		private string m_modelFullPath;
		/// <summary>
		/// Only carried over to clones.
		/// </summary>
		private bool m_isStandAloneObserving;
		private bool m_shouldLimitSynchronizationMessages = false;
		private ISyrofenArcGisHelper m_ArcGisHelper;

		/// <summary>
		/// Chains with a null data set and path, so the link has no domain data unless one is
		/// supplied some other way.
		/// </summary>
		public HmExternalDatabaseLink(bool isStandAloneObserving = true, ISyrofenArcGisHelper arcGisHelper = null) : this(null, null, isStandAloneObserving, arcGisHelper)
		{
		}

		/// <summary>
		/// Dereferences project, so a null project throws before any field is set.
		/// </summary>
		public HmExternalDatabaseLink(IDomainProject project, bool isStandAloneObserving, ISyrofenArcGisHelper arcGisHelper)
			: this(project.DomainDataSet, project.FullPath, isStandAloneObserving, arcGisHelper)
		{
		}

		public HmExternalDatabaseLink(IDomainDataSet domainDataSet, string modelFullPath, bool isStandAloneObserving, ISyrofenArcGisHelper arcGisHelper)
		{
			// Assigning through the property runs its setter, which clears ExternalDataSource and,
			// because Label is still empty, sets Label from the first available type's
			// DatabaseNameFor. This runs before the option and data set fields below are assigned,
			// so that call sees them unset.
			ExternalDatabaseType = (IExternalDatabaseType)HmExternalDatabaseType.AvailableExternalDatabaseTypes(arcGisHelper)[0];
			m_spatialOptions = new HmExternalDatabaseSpatialOptions(domainDataSet);
			m_syncOptions = new HmSyncOptions();
			m_domainDataSet = domainDataSet;
			m_modelFullPath = modelFullPath;
			m_isStandAloneObserving = isStandAloneObserving;
			m_ArcGisHelper = arcGisHelper;
		}

		public string GEMSDatabaseFilename
		{
			get { return m_GEMSMDBFilename; }
			set { m_GEMSMDBFilename = value; }
		}

		public HmEnumForgeOperation ForgeOperation
		{
			get { return m_forgeOperation; }
			set { m_forgeOperation = value; }
		}

		public string Label
		{
			get { return m_label; }
			set { m_label = value; }
		}

		public HmExternalDatabaseSpatialOptions SpatialOptions
		{
			get { return m_spatialOptions; }
		}

		public HmSyncOptions SyncOptions
		{
			get { return m_syncOptions; }
		}

		/// <summary>
		/// Journal for recorded element and subelement SyncIns and SyncOuts
		/// </summary>
		public HmSyncJournal SyncJournal
		{
			get
			{
				// The journal is created on first access, so after ResetSyncJournal the next
				// reader gets a new empty journal rather than null.
				if (m_syncJournal == null)
				{
					m_syncJournal = new HmSyncJournal();
				}
				return m_syncJournal;
			}
		}

		public void ResetSyncJournal()
		{
			m_syncJournal = null;
		}

		public bool ShouldCreateSelectionSetWithAdded
		{
			get { return m_shouldCreateSelectionSetWithAdded; }
			set { m_shouldCreateSelectionSetWithAdded = value; }
		}

		public bool ShouldCreateSelectionSetWithModified
		{
			get { return m_shouldCreateSelectionSetWithModified; }
			set { m_shouldCreateSelectionSetWithModified = value; }
		}

		public bool ShouldLimitSynchronizationMessages
		{
			get { return m_shouldLimitSynchronizationMessages; }
			set { m_shouldLimitSynchronizationMessages = value; }
		}

		#region IExternalDatabaseLink Members

		public IDataSynchronizer GetSynchronizer(SyncDirection syncDirection)
		{
			// The direction is stored before asking for the synchronizer so that
			// ExternalDatabaseType resolves to the sync-out type for SyncOut. It stays set
			// afterwards, so later reads of ExternalDatabaseType on this link keep that choice.
			SyncDirection = syncDirection;
			return ExternalDatabaseType.GetSynchronizer(this, syncDirection);
		}

		public string ArcGisWorkspaceFactoryProgID
		{
			get { return m_arcGisWorkspaceFactoryProgID; }
			set { m_arcGisWorkspaceFactoryProgID = value; }
		}

		public string ArcGisFeatureDatasetName
		{
			get { return m_arcGisFeatureDatasetName; }
			set { m_arcGisFeatureDatasetName = value; }
		}

		public string ArcGisDatasetName
		{
			get { return m_arcGisDatasetName; }
			set { m_arcGisDatasetName = value; }
		}

		public HmGeodatabaseExternalDatabaseConnectionProperties ArcGisConnectionProperties
		{
			get { return m_arcGisConnectionProperties; }
			set { m_arcGisConnectionProperties = value; }
		}

		public string UserName
		{
			get { return m_userName; }
			set { m_userName = value; }
		}

		public string Password
		{
			get { return m_password; }
			set { m_password = value; }
		}

		public string ServiceName
		{
			get { return m_serviceName; }
			set { m_serviceName = value; }
		}

		public bool RetrieveOnlyUserTables
		{
			get { return m_retrieveOnlyUserTables; }
			set { m_retrieveOnlyUserTables = value; }
		}

		public IExternalDatabaseType ExternalDatabaseType
		{
			get
			{
				// The sync-out type comes from GetExternalDatabaseTypeForWriting, which returns
				// the stored type, so both branches give the same object.
				if (m_SyncDirection == SyncDirection.SyncOut)
				{
					return ExternalDatabaseTypeForSyncOut;
				}

				return m_externalDatabaseType;
			}

			set
			{
				// The field is assigned first, so that when the direction is not SyncOut the
				// ExternalDataSource setter, which may rederive Label, asks the new type. The
				// source, proxy and sync-out cache are then cleared.
				m_externalDatabaseType = value;
				ExternalDataSource = "";
				FileProxyObject = null;
				m_externalDatabaseTypeForSyncOut = null;
			}
		}



		public IExternalDatabaseType ExternalDatabaseTypeForSyncOut
		{
			get
			{
				if (m_externalDatabaseTypeForSyncOut == null)
				{
					m_externalDatabaseTypeForSyncOut = GetExternalDatabaseTypeForWriting();
				}

				return m_externalDatabaseTypeForSyncOut;
			}
		}

		public SyncDirection SyncDirection
		{
			get { return m_SyncDirection; }
			set { m_SyncDirection = value; }
		}

		public ArrayList ExternalTableLinks
		{
			get
			{
				if (m_tableLinks == null)
				{
					// Loads from the stored type field directly, regardless of SyncDirection, and
					// caches the sorted result until the data source, the type or a removal resets
					// it.
					ArrayList TableLinks = m_externalDatabaseType.GetTableLinks(this);
					m_tableLinks = SortTableLinksByLabel(TableLinks);
				}
				return m_tableLinks;
			}
			set { m_tableLinks = value; }
		}

		public ArrayList ExternalTableLinksSelected
		{
			get
			{
				// Builds a new list on every access and rescans all links, so changing the
				// returned list does not touch the cache.
				ArrayList tableLinks = new ArrayList();
				foreach (IExternalTableLink tableLink in ExternalTableLinks)
				{
					if (tableLink.IsSelected)
					{
						tableLinks.Add(tableLink);
					}
				}
				return tableLinks;
			}
		}

		public string Name
		{
			// Used as the XML element name in Write.
			get { return "ExternalDatabaseLink"; }
		}

		public bool IsDoingDatasourceFixUp { get; set; }

		public DataView GetDataView(IExternalTableLink atablelink)
		{
			// The row filter is the link's where clause only when UseWhereClause is set; no sort
			// is applied and only current rows are shown.
			DataTable datatable = m_externalDatabaseType.GetDataTable(atablelink, this, true);
			DataView dataview = new DataView(datatable, atablelink.UseWhereClause ? atablelink.WhereClause : "", "",
				DataViewRowState.CurrentRows);
			return dataview;
		}

		/// <summary>
		/// Fix Up linkfield attributes
		/// </summary>
		public void FixUpFieldLinkAttributes(IDomainDataSet domainDataSet)
		{
			// Goes through ExternalTableLinks, so calling this before the links are loaded loads
			// them from the type first; each link gets the key field from the sync options.
			foreach (IExternalTableLink link in ExternalTableLinks)
			{
				link.FixUpFieldLinkAttributes(domainDataSet, m_syncOptions.InternalKeyField);
			}
		}

		/// <summary>
		/// The three geometry lookups call the stored type field, not the direction-aware
		/// ExternalDatabaseType property.
		/// </summary>
		public GeometryPointDictionary GetNodeGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor)
		{
			return m_externalDatabaseType.GetNodeGeometryMap(atablelink, databaseAccessor, this);
		}

		public IDictionary GetPolygonGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor)
		{
			return m_externalDatabaseType.GetPolygonGeometryMap(atablelink, databaseAccessor, this);
		}

		public GeometryPolylineDictionary GetPipeGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor)
		{
			return m_externalDatabaseType.GetPipeGeometryMap(atablelink, databaseAccessor, this);
		}

		/// <summary>
		/// Fix Up our TableLink field mapping definitions to match the actual Table/Layer.
		/// We match based on the source table key of each table link.
		/// </summary>
		/// <param name="statusManager"></param>
		/// <param name="connectionOperation"></param>
		/// <returns>The outcome of the fix ups.</returns>
		public FixupResult FixUpTableLinks(IStatusManager statusManager, ConnectionOperation connectionOperation)
		{
			FixupResult fixUpResult = FixupResult.OK;

			// A link whose table links were never loaded has nothing to reconcile, so it reports
			// OK without contacting the source.
			if (m_tableLinks == null)
			{
				return fixUpResult;
			}

			ArrayList fixedUpTableLinks = new ArrayList();
			Hashtable fixupTableLinkHash = new Hashtable();

			ArrayList tableLinks;
			// Fetches a fresh list from the source without touching the cache; a false return
			// leaves every existing link unchanged and yields Cancelled.
			bool gotLinks = ExternalDatabaseType.GetTableLinks(this, out tableLinks);

			if (!gotLinks)
			{
				return FixupResult.Cancelled;
			}

			// This sets a library-wide flag, so field-name comparisons elsewhere follow this
			// source's rule until something changes the flag again.
			SupportLibrary.TreatFieldsAsCaseInsensitive = ExternalDatabaseType.ShouldCompareFieldnamesInsensitively;

			foreach (IExternalTableLink tablelink in tableLinks)
			{
				// Keyed by source table key; if two fresh links share a key, the later one
				// replaces the earlier.
				fixupTableLinkHash[ExternalDatabaseType.SourceTableKeyFor(tablelink)] = tablelink;
			}

			ArrayList unknownTableLinks = new ArrayList();
			// fixUpResult is overwritten as links are visited, so the returned value reflects the
			// last problem set; only the unmatched-table branch refuses to replace
			// DomainManagerMissing.
			foreach (IExternalTableLink tablelink in ExternalTableLinks)
			{
				IExternalTableLink fixupTableLink = fixupTableLinkHash[ExternalDatabaseType.SourceTableKeyFor(tablelink)] as
					IExternalTableLink;

				if (fixupTableLink != null)
				{
					// A table that now has no field links is kept but deselected, and the result
					// is left as it was.
					if (fixupTableLink.ExternalFieldLinks == null)
					{
						tablelink.IsSelected = false;
					}
					else if (tablelink.FixUpFieldLinks(fixupTableLink.ExternalFieldLinks, DomainDataSet, statusManager, fixupTableLink.Label))
					{
						bool isValidTable = true;
						// The field links were fixed up, but the link is still deselected if its
						// element type has no manager in the data set or its collection field
						// cannot be resolved.
						IModelingElementManager elementManager = tablelink.GetElementManager(DomainDataSet);

						if (elementManager == null)
						{
							// The element type is reset to None even for unselected links, but
							// only a selected link reports an error; the message names the table
							// only during Synchronize.
							tablelink.ElementType = (int)HmEnumExternalElementType.None;

							if (tablelink.IsSelected)
							{
								string errorMessage;
								if (connectionOperation == ConnectionOperation.Synchronize)
								{
									errorMessage = TextManager.Current["mb.MBDomainManagerMissingOnSync", tablelink.Label];
								}
								else
								{
									errorMessage = TextManager.Current["mb.MBDomainManagerMissing"];
								}

								statusManager.AddErrorMessage(-1, errorMessage);
								isValidTable = false;
								fixUpResult = FixupResult.DomainManagerMissing;
							}
						}
						else if (tablelink.TableDataType == TableDataType.CollectionField)
						{
							// Resolves the collection field from the element manager using the
							// stored field properties; null means the model no longer has that
							// field.
							tablelink.ElementTypeDefinition.CollectionField =
								HmModelBuilderDomainLibrary.GetField(elementManager, tablelink.ElementTypeDefinition.CollectionFieldProperties) as
								ICollectionField;

							if (tablelink.ElementTypeDefinition.CollectionField == null)
							{
								string message = TextManager.Current["mb.SyncFailedUnknownCollectionField", tablelink.Label];
								statusManager.AddWarningMessage(-1, message);
								isValidTable = false;
							}
						}

						if (!isValidTable)
						{
							tablelink.IsSelected = false;
							fixUpResult = FixupResult.DomainManagerMissing;
						}
					}
					else
					{
						// The field links could not be matched, so the table stays in the list,
						// deselected, and the result becomes TableLinksRemoved.
						tablelink.IsSelected = false;
						fixUpResult = FixupResult.TableLinksRemoved;
					}
					// Only matched links are carried over; unmatched ones drop out of the cache
					// here.
					fixedUpTableLinks.Add(tablelink);
				}
				else
				{
					// Once DomainManagerMissing has been set, missing tables neither change the
					// result nor get recorded, so the warning lists only tables found missing
					// before that point.
					if (fixUpResult != FixupResult.DomainManagerMissing)
					{
						fixUpResult = FixupResult.TableLinksRemoved;
						unknownTableLinks.Add(tablelink.Label);
					}
				}
			}

			Hashtable fixupHash = new Hashtable();
			// Still the old cached list, because m_tableLinks is only replaced after this loop.
			foreach (IExternalTableLink tableLink in ExternalTableLinks)
			{
				fixupHash[ExternalDatabaseType.SourceTableKeyFor(tableLink)] = tableLink;
			}

			foreach (IExternalTableLink availableTableLink in tableLinks)
			{
				if (!fixupHash.ContainsKey(ExternalDatabaseType.SourceTableKeyFor(availableTableLink)))
				{
					// Newly found tables are added unselected, except on Reimport, where they keep
					// the selection the type gave them. Example: with old links A and B and a
					// source now offering B and C, A drops out with a warning, B is fixed up and C
					// is added.
					if (connectionOperation != ConnectionOperation.Reimport)
					{
						availableTableLink.IsSelected = false;
					}
					fixedUpTableLinks.Add(availableTableLink);
				}
			}

			// Resort the links by their link name
			m_tableLinks = SortTableLinksByLabel(fixedUpTableLinks);
			// The warning joins the labels with the localized delimiter; it is skipped when
			// TableLinksRemoved came only from deselected links and no table was missing.
			if ((fixUpResult == FixupResult.TableLinksRemoved) && (unknownTableLinks.Count > 0))
			{
				string linkNames = HmStringLibrary.ToDelimitedString(unknownTableLinks, TextManager.Current["mb.FileListDelimiter"]);
				statusManager.AddWarningMessage(-1, TextManager.Current["mb.MBTablesMissing", linkNames]);
			}

			return fixUpResult;
		}

		/// <summary>
		/// Pull in prior tablelinks settings from an old collection 
		/// </summary>
		/// <param name="aoldtablelinks">The old field links.</param>
		/// <exception cref="InvalidCastException"> If aold Table links does not contain IExternalTableLink objects</exception>
		public void InitializeTableLinkMappingsFrom(ArrayList aoldtablelinks)
		{
			Hashtable oldtablelinkhash = new Hashtable();

			// Keyed by label; of several old links with the same label, only the last is found in
			// the next loop.
			foreach (IExternalTableLink oldtablelink in aoldtablelinks)
			{
				oldtablelinkhash[oldtablelink.Label] = oldtablelink;
			}

			List<string> inittablelinks = new List<string>();
			foreach (IExternalTableLink tablelink in ExternalTableLinks)
			{
				IExternalTableLink oldtablelink = (IExternalTableLink)oldtablelinkhash[tablelink.Label];
				if (oldtablelink != null)
				{
					// When the new link accepts the old one, its selection, where clause and
					// mappings are copied, and the old link is removed from the caller's list, so
					// the list passed in shrinks.
					if (tablelink.CanInitializeMappingsFrom(oldtablelink))
					{
						inittablelinks.Add(tablelink.Label);
						tablelink.IsSelected = oldtablelink.IsSelected;
						tablelink.UseWhereClause = oldtablelink.UseWhereClause;
						tablelink.WhereClause = oldtablelink.WhereClause;
						tablelink.InitializeMappingsFrom(oldtablelink);

						aoldtablelinks.Remove(oldtablelink);
					}
				}
			}

			// The remaining old links are those not consumed above; any that shares a label with
			// an initialized link, such as an earlier duplicate of that label, is initialized from
			// itself and appended to the cached list.
			foreach (IExternalTableLink tablelink in aoldtablelinks)
			{
				if (inittablelinks.Contains(tablelink.Label))
				{
					if (tablelink.CanInitializeMappingsFrom(tablelink))
					{
						tablelink.InitializeMappingsFrom(tablelink);
						ExternalTableLinks.Add(tablelink);
					}
				}
			}
		}

		public bool TestConnection()
		{
			// An empty proxy array means no files are chosen, so the source is not contacted; a
			// null or single proxy goes on to the type's own test.
			if ((FileProxyObject is Array) && ((Array)FileProxyObject).Length == 0)
			{
				return false;
			}

			return ExternalDatabaseType.TestConnection(this);
		}

		public bool IsConnectionSupportedInStandalone()
		{
			// The test uses is, so subclasses of these two types are rejected as well.
			if (ExternalDatabaseType is HmGeonetworkExternalDatabaseType ||
			    ExternalDatabaseType is HmGeodatabaseExternalDatabaseType)
			{
				return false;
			}
			return true;
		}

		public IExternalTableLink GetTableLink(string externalTableName)
		{
			// Linear search by exact, case-sensitive label, loading the links first if needed; the
			// first match wins and null means none.
			for (int i = 0; i < ExternalTableLinks.Count; i++)
			{
				if (((IExternalTableLink)ExternalTableLinks[i]).Label == externalTableName)
				{
					return (IExternalTableLink)ExternalTableLinks[i];
				}
			}
			return null;
		}

		public void RemoveTableLink(string tableLinkName, bool hasDupeReference)
		{
			// Multi-file types are asked to remove the link unless hasDupeReference is set; the
			// cache is cleared in every case, so the next read reloads from the type.
			if (ExternalDatabaseType is IMultiFileExternalDatabaseType && !hasDupeReference)
			{
				((IMultiFileExternalDatabaseType)ExternalDatabaseType).RemoveTableLink(this, tableLinkName);
			}
			m_tableLinks = null;
		}

		/// <summary>
		/// Filename for single file types, directory for multifile types.
		/// </summary>
		public string ExternalDataSource
		{
			get { return m_externalDataSource; }
			set
			{
				m_externalDataSource = value;

				// The label is rederived only when it is empty or when forging a new model, so a
				// label the user set survives a change of source otherwise.
				if (Label.Length == 0 || m_forgeOperation == HmEnumForgeOperation.ForgeNewModel)
				{
					Label = ExternalDatabaseType.DatabaseNameFor(this);
				}

				// The dataset names and cached table links belong to the previous source and are
				// reset; assigning a new ExternalDatabaseType also lands here with an empty
				// source.
				ArcGisFeatureDatasetName = "";
				ArcGisDatasetName = "";

				m_tableLinks = null;
			}
		}

		public void UpdateExternalDataSourceFromFileProxyObject()
		{
			// Writes the field directly and bypasses the setter, so the label, ArcGIS names and
			// cached table links are kept; only the empty-array case goes through the setter and
			// resets them. A null or other proxy leaves the source unchanged.
			if (FileProxyObject is IFileProxy)
			{
				m_externalDataSource = ((IFileProxy)FileProxyObject).LocalFileName;
			}
			else if (FileProxyObject is IFileProxy[])
			{
				IFileProxy[] fileProxies = (IFileProxy[])FileProxyObject;
				if (fileProxies.Length != 0)
				{
					// A multi-file source is a directory, taken from the first proxy's local file:
					// proxies for dir\a.shp and dir\b.shp give dir.
					m_externalDataSource = Path.GetDirectoryName(fileProxies[0].LocalFileName);
				}
				else
				{
					ExternalDataSource = "";
				}
			}
		}

		public object FileProxyObject
		{
			get { return m_fileProxyObject; }
			set { m_fileProxyObject = value; }
		}

		public bool DoesSpatialConnectivityApply()
		{
			// True when any selected table is a link table type; this check and the next scan only
			// selected links and load the cache if needed.
			foreach (IExternalTableLink tablelink in ExternalTableLinksSelected)
			{
				if (tablelink.IsLinkTableType())
				{
					return true;
				}
			}
			return false;
		}

		public bool DoesSpatialMissingNodeCreationApply()
		{
			foreach (IExternalTableLink tablelink in ExternalTableLinksSelected)
			{
				// Plain table types count here too, so this is true in more cases than
				// DoesSpatialConnectivityApply.
				if (tablelink.IsLinkTableType() || tablelink.IsTableType())
				{
					return true;
				}
			}
			return false;
		}

		public ArrayList GetGroupedExternalTableLinksSelected()
		{
			ArrayList tableLinks = ExternalTableLinksSelected;
			// Groups the selected links by ElementType while keeping each group in sorted order;
			// selected types 2, 1, 2 put both type-2 links next to each other.
			IDictionary newTableLinksByElementType = new Hashtable(tableLinks.Count);

			for (int i = 0; i < tableLinks.Count; i++)
			{
				int elementType = ((IExternalTableLink)tableLinks[i]).ElementType;
				if (!newTableLinksByElementType.Contains(elementType))
				{
					newTableLinksByElementType[elementType] = new ArrayList();
				}
				((ArrayList)newTableLinksByElementType[elementType]).Add(tableLinks[i]);
			}

			ArrayList reorderedTableLinks = new ArrayList(tableLinks.Count);
			// Hashtable enumeration order is not defined, so the order of the groups is not
			// guaranteed; only the members of each group stay together and in order.
			foreach (DictionaryEntry entry in newTableLinksByElementType)
			{
				reorderedTableLinks.AddRange((ArrayList)entry.Value);
			}

			return reorderedTableLinks;
		}

		public void ChangeSingleFileSelectionToMultiFileSelection()
		{
			// Splits a stored file path into its directory, kept as the source, and its file name,
			// kept as the ArcGIS dataset name: data\net.mdb gives data and net.mdb. The field is
			// written directly so the setter neither rederives the label nor clears the names.
			string savedExternalDataSource = ExternalDataSource;
			try
			{
				// Throws ArgumentException if savedExternalDataSource is not a valid path.
				m_externalDataSource = Path.GetDirectoryName(savedExternalDataSource);
			}
			catch
			{
				// If the path cannot be parsed, both values are cleared and the file name step is
				// skipped.
				m_externalDataSource = "";
				ArcGisDatasetName = "";
				return;
			}
			ArcGisDatasetName = Path.GetFileName(savedExternalDataSource);
		}

		protected virtual IExternalDatabaseType NewExternalDatabaseTypeByName(string name)
		{
			// Maps the class name that Write stored back to a fresh instance, whose own Read fills
			// its state afterwards. Both shapefile names create the newer shapefile type, and an
			// unknown name throws InvalidOperationException, which aborts Read. Being virtual, a
			// subclass can handle further names.
			switch (name)
			{
				case "DgnDbExternalDatabaseType":
					return new DgnDbExternalDatabaseType();
				case "HmOleDBExternalDatabaseType":
					return new HmOleDBExternalDatabaseType(HmEnumExternalDatabaseTypes.ArcGISGeometricNetwork, null, null, null);
				case "HmOleDBMultifileExternalDatabaseType":
					return new HmOleDBMultifileExternalDatabaseType(HmEnumExternalDatabaseTypes.ArcGISGeometricNetwork, null, null,
																						null);
				case "HmOleDBUniversalDataLinkExternalDatabaseType":
					return new HmOleDBUniversalDataLinkExternalDatabaseType(HmEnumExternalDatabaseTypes.ArcGISGeometricNetwork, null, null,
																									null);
				case "HmGeodatabaseExternalDatabaseType":
					return new HmGeodatabaseExternalDatabaseType(HmEnumExternalDatabaseTypes.ArcGISGeometricNetwork, m_ArcGisHelper, null, null, null);
				case "HmGeonetworkExternalDatabaseType":
					return new HmGeonetworkExternalDatabaseType(HmEnumExternalDatabaseTypes.ArcGISGeometricNetwork, m_ArcGisHelper, null, null, null);
				case "HmShapeFileExternalDatabaseType":
				case "HmShapefileExternalDatabaseType2":
					return new HmShapefileExternalDatabaseType2(HmEnumExternalDatabaseTypes.ArcGISGeometricNetwork, null, null);
				case "HmAutoCADExternalDatabaseType":
					return new HmAutoCADExternalDatabaseType(HmEnumExternalDatabaseTypes.ArcGISGeometricNetwork, null, null, null);
				case "HmDBaseExternalDatabaseType":
					return new HmDBaseExternalDatabaseType(HmEnumExternalDatabaseTypes.ArcGISGeometricNetwork, null, null);
				case "HmDAOExternalDatabaseType":
					return new HmDAOExternalDatabaseType(HmEnumExternalDatabaseTypes.ArcGISGeometricNetwork, null, null, null);
				case "HmOracleExternalDatabaseType":
					return new HmOracleExternalDatabaseType(HmEnumExternalDatabaseTypes.ArcGISGeometricNetwork, null, null, null);
				case "HmBentleyMapECExternalDatabaseType":
					return new HmBentleyMapECExternalDatabaseType(null, HmEnumExternalDatabaseTypes.ArcGISGeometricNetwork, null,
																						null, null);
				default:
					throw new InvalidOperationException("Unable to create External Database Type for: " + name);
			}
		}

		protected virtual IExternalTableLink NewExternalTableLinkByName(string name)
		{
			// Picks the table-link class for the stored type name; Read creates one per stored
			// link before the type itself is rebuilt, and both switches are keyed by the same
			// stored name.
			switch (name)
			{
				case "DgnDbExternalDatabaseType":
					return new DgnDbExternalTableLink(null);
				case "HmOleDBExternalDatabaseType":
				case "HmOleDBMultifileExternalDatabaseType":
				case "HmOleDBUniversalDataLinkExternalDatabaseType":
				case "HmDBaseExternalDatabaseType":
				case "HmDAOExternalDatabaseType":
					return new HmExternalTableLink(null);
				case "HmAutoCADExternalDatabaseType":
					return new HmAutoCADExternalTableLink(null);
				case "HmGeodatabaseExternalDatabaseType":
				case "HmGeonetworkExternalDatabaseType":
				case "HmShapeFileExternalDatabaseType":
				case "HmShapefileExternalDatabaseType2":
					return new HmGeodatabaseExternalTableLink(null);
				case "HmOracleExternalDatabaseType":
					return new HmECExternalTableLink(null, true);
				case "HmBentleyMapECExternalDatabaseType":
					return new HmECExternalTableLink(null);
				default:
					throw new InvalidOperationException("Unable to create External Table Link for: " + name);
			}
		}

		private IExternalDatabaseType GetExternalDatabaseTypeForWriting()
		{
			// Returns the stored type itself, so sync-out uses the same object as sync-in.
			return m_externalDatabaseType;
		}

		private ArrayList SortTableLinksByLabel(ArrayList tableLinks)
		{
			// Casts to an array first; an element that is not an IExternalTableLink throws
			// InvalidCastException.
			IExternalTableLink[] tableLinksTemp = (IExternalTableLink[])tableLinks.ToArray(typeof(IExternalTableLink));

			// Copy sort values into a string array
			String[] tableLinkDescriptions = new String[tableLinksTemp.Length];
			for (int i = 0; i < tableLinkDescriptions.Length; i++)
			{
				tableLinkDescriptions[i] = tableLinksTemp[i].Description;
			}

			// Sorts by Description, not Label, with the default string comparer, moving the links
			// in step with their keys: descriptions Pipes and Junctions put the Junctions link
			// first. Array.Sort is not stable, so links with equal descriptions may swap.
			Array.Sort(tableLinkDescriptions, tableLinksTemp);
			return new ArrayList(tableLinksTemp);
		}

		protected ISyrofenArcGisHelper ArcGISHelper
		{
			get { return m_ArcGisHelper; }
		}

		private IDomainDataSet DomainDataSet
		{
			get { return m_domainDataSet; }
		}

		#endregion

		#region IManagedElement Members

		public void Write(IStorageWriteStream astream)
		{
			// Casts to the XML stream, so other stream types throw. Attributes come first, then
			// connection properties, table links and the type, in the same order Read consumes
			// them.
			IStorageXmlWriteStream writer = (IStorageXmlWriteStream)astream;
			writer.WriteStartElement(Name);
			writer.WriteAttribute("ForgeOperation", (int)m_forgeOperation);
			writer.WriteAttribute("Label", m_label);
			writer.WriteAttribute("ExternalDataSource", m_externalDataSource);
			// An empty string stands for no proxy; Read turns an empty value back into null.
			string fileProxyObjectSpec = "";
			if (FileProxyObject != null)
			{
				fileProxyObjectSpec = GetDocumentSpecification(FileProxyObject).Serialize();
			}
			writer.WriteAttribute("FileProxyObject", fileProxyObjectSpec);
			writer.WriteAttribute("ArcGisWorkspaceFactoryProgID", m_arcGisWorkspaceFactoryProgID);
			writer.WriteAttribute("ArcGisFeatureDatasetName", m_arcGisFeatureDatasetName);
			writer.WriteAttribute("ArcGisDatasetName", m_arcGisDatasetName);
			// Only the class name is stored, and Read rebuilds the instance through
			// NewExternalDatabaseTypeByName, so a type that switch does not know cannot be read
			// back.
			writer.WriteAttribute("ExternalDatabaseTypeName", m_externalDatabaseType.GetType().Name);
			writer.WriteAttribute("ShouldCreateSelectionSetWithAdded", m_shouldCreateSelectionSetWithAdded);
			writer.WriteAttribute("ShouldCreateSelectionSetWithModified", m_shouldCreateSelectionSetWithModified);

			writer.WriteAttribute("ShouldLimitSynchronizationMessages", m_shouldLimitSynchronizationMessages);

			writer.WriteAttribute("ExternalDatabaseUserName", m_userName);
			writer.WriteAttribute("ExternalDatabaseServiceName", m_serviceName);
			writer.WriteAttribute("RetrieveOnlyUserTables", m_retrieveOnlyUserTables);

			writer.WriteAttribute("SpatialOptionCoordinateUnit", m_spatialOptions.CoordinateUnit.ToSerializedString());
			writer.WriteAttribute("SpatialOptionShouldCreateMissingTopologyNode", m_spatialOptions.ShouldCreateMissingTopologyNode);
			writer.WriteAttribute("SpatialOptionShouldEstablishConnectivitySpatially",
														m_spatialOptions.ShouldEstablishConnectivitySpatially);
			writer.WriteAttribute("SpatialOptionSpatialConnectivityTolerance", m_spatialOptions.SpatialConnectivityTolerance);
			writer.WriteAttribute("SpatialOptionHasSpatialReference", m_spatialOptions.HasSpatialReference);
			writer.WriteAttribute("SpatialOptionSpatialReference", m_spatialOptions.SpatialReference);

			writer.WriteAttribute("SyncOptionAddElements", m_syncOptions.AddElements);
			writer.WriteAttribute("SyncOptionAddElementsPrompt", m_syncOptions.PromptBeforeAddingElements);
			writer.WriteAttribute("SyncOptionDeleteElements", m_syncOptions.DeleteElements);
			writer.WriteAttribute("SyncOptionDeleteElementsPrompt", m_syncOptions.PromptBeforeDeletingElements);
			writer.WriteAttribute("SyncOptionCreateReferenceElements", m_syncOptions.CreateReferenceElementsAutomatically);
			writer.WriteAttribute("SyncOptionCreateReferenceElementsPrompt", m_syncOptions.PromptBeforeAddingComponents);
			writer.WriteAttribute("SyncOptionUpdateElements", m_syncOptions.UpdateElements);
			writer.WriteAttribute("SyncOptionUpdateElementsPrompt", m_syncOptions.PromptBeforeUpdatingElements);
			writer.WriteAttribute("SyncOptionCascadeUpdatesOnOneToManyMappings", m_syncOptions.CascadeUpdatesOnOneToManyMappings);
			writer.WriteAttribute("SyncOptionCascadeUpdatesPrompt", m_syncOptions.PromptBeforeCascadingUpdates);
			writer.WriteAttribute("SyncOptionRecreateDeletedGISIDs", m_syncOptions.RecreateDeletedGISIDs);
			writer.WriteAttribute("SyncOptionRemoveMappedGISIDElementsOnly", m_syncOptions.RemoveMappedGISIDElementsOnly);
			writer.WriteAttribute("SyncOptionTargetScenario", m_syncOptions.TargetScenarioOnSyncIn.ToString());
			writer.WriteAttribute("SyncOptionInternalKeyField", m_syncOptions.InternalKeyField);

			writer.WriteAttribute("SyncOptionSnapshotsEnabled", m_syncOptions.SnapshotsEnabled);
			writer.WriteAttribute("SyncOptionUseSnapshotToDetectChanges", m_syncOptions.UseSnapshotToDetectChanges);
			writer.WriteAttribute("SyncOptionUseLatestSnapshot", m_syncOptions.UseLatestSnapshot);
			writer.WriteAttribute("SyncOptionUserSpecifiedSnapshot", m_syncOptions.UserSpecifiedSnapshot);
			writer.WriteAttribute("SyncOptionUseCustomSnapshotBasePath", m_syncOptions.UseCustomSnapshotBasePath);
			writer.WriteAttribute("SyncOptionUserDefinedSnapshotBasePath", m_syncOptions.UserDefinedSnapshotBasePath);
			writer.WriteAttribute("SyncOptionUseSnapshotSubdirectory", m_syncOptions.UseSnapshotSubdirectory);
			// A null subdirectory is written as an empty string.
			writer.WriteAttribute("SyncOptionSnapshotSubdirectory",
														m_syncOptions.SnapshotSubdirectoryBare == null ? "" : m_syncOptions.SnapshotSubdirectoryBare);
			writer.WriteAttribute("SyncOptionSpatialJoin", m_syncOptions.SpatialJoin);
			writer.WriteAttribute("SyncOptionSpatialJoinTolerance", m_syncOptions.SpatialJoinTolerance);

			// Uses the field, not ExternalTableLinks, so an unloaded cache writes zero links
			// instead of contacting the source.
			int iNumTableLinks = m_tableLinks != null ? m_tableLinks.Count : 0;
			writer.WriteAttribute("ExternalTableLinks", iNumTableLinks);

			if (m_arcGisConnectionProperties != null)
			{
				// Read always hands the stream to a new properties object and discards it when its
				// Count is zero or less.
				m_arcGisConnectionProperties.Write(writer);
			}
			else
			{
				writer.WriteAttribute("ConnectionPropertyCount", 0);
			}

			for (int i = 0; i < iNumTableLinks; i++)
			{
				((IExternalTableLink)m_tableLinks[i]).Write(astream);

			}

			// The type writes its own state inside this element, after the table links.
			m_externalDatabaseType.Write(astream);

			writer.WriteEndElement();
		}

		public object GetFileProxyObject(IDocumentSpecification documentSpecification)
		{
			// A multi-file specification becomes an IFileProxy array with one proxy per
			// sub-specification, in order; any other specification becomes a single proxy.
			if (documentSpecification is IMultifileDocumentSpecification)
			{
				IMultifileDocumentSpecification multifileSpec = (IMultifileDocumentSpecification)documentSpecification;
				IFileProxy[] fileProxies = new IFileProxy[multifileSpec.DocumentSpecifications.Count];

				for (int i = 0; i < multifileSpec.DocumentSpecifications.Count; i++)
				{
					IDocumentSpecification docSpec = multifileSpec.DocumentSpecifications[i];
					fileProxies[i] = FileProxyFactory.CreateAndDeserialize(docSpec.Serialize(), true, false);
				}

				return fileProxies;
			}

			return FileProxyFactory.CreateAndDeserialize(documentSpecification.Serialize(), true, false);
		}

		public IDocumentSpecification GetDocumentSpecification(object fileProxyObject)
		{
			// An array gives a multi-file specification whose kind comes from the first proxy, or
			// Local when the array is empty; each proxy is then converted in order.
			if (fileProxyObject is IFileProxy[])
			{
				IFileProxy[] fileProxies = (IFileProxy[])fileProxyObject;
				SyrofenDocumentSpecificationType docSpecType;
				if (fileProxies.Length != 0)
				{
					docSpecType = SyrofenDocumentSpecificationFactory.DetermineDeserializedType(
						fileProxies[0].Serialize());
				}
				else
				{
					docSpecType = SyrofenDocumentSpecificationType.Local;
				}

				SyrofenMultifileDocumentSpecification multifileSpec = new SyrofenMultifileDocumentSpecification(docSpecType);

				for (int i = 0; i < fileProxies.Length; i++)
				{
					IDocumentSpecification docSpec = SyrofenDocumentSpecificationFactory.CreateAndDeserialize(fileProxies[i].Serialize());
					multifileSpec.DocumentSpecifications.Add(docSpec);
				}

				return multifileSpec;
			}

			// Anything other than an array must be an IFileProxy or the cast throws; Write only
			// calls this with a non-null proxy.
			IFileProxy fileProxy = (IFileProxy)fileProxyObject;
			return SyrofenDocumentSpecificationFactory.CreateAndDeserialize(fileProxy.Serialize());
		}

		public string FriendlyExternalDataSourcePath()
		{
			// Prefers the proxy's own text over the stored source; for a proxy array the directory
			// of the first proxy is shown, and an empty array gives an empty string.
			if (FileProxyObject is IFileProxy)
			{
				return ((IFileProxy)FileProxyObject).ToString();
			}

			if (FileProxyObject is IFileProxy[])
			{
				IFileProxy[] fileProxies = FileProxyObject as IFileProxy[];
				if (fileProxies.Length == 0)
				{
					return "";
				}

				string dbPath = ((IFileProxy[])FileProxyObject)[0].ToString();
				return Path.GetDirectoryName(dbPath);
			}

			return ExternalDataSource;
		}

		public void Read(IStorageReadStream astream, int aiVersion)
		{
			// Attributes are read only after moving to the element's content node.
			IStorageXmlReadStream reader = (IStorageXmlReadStream)astream;
			reader.NextContentNode();
			// Not stored in the file; taken from the model path supplied at construction.
			m_GEMSMDBFilename = m_modelFullPath;
			m_forgeOperation = (HmEnumForgeOperation)reader.ReadIntAttribute("ForgeOperation");
			m_label = reader.ReadStringAttribute("Label");
			m_externalDataSource = reader.ReadStringAttribute("ExternalDataSource");

			// Older files hold a single file path; when no dataset name is held in memory, it is
			// converted with ChangeSingleFileSelectionToMultiFileSelection.
			if (aiVersion < 8)
			{
				if (ArcGisDatasetName == null || ArcGisDatasetName.Length == 0)
				{
					ChangeSingleFileSelectionToMultiFileSelection();
				}
			}

			if (aiVersion > 7)
			{
				// An empty string means no proxy, matching what Write stores.
				string fileProxyObjectSpec = reader.ReadStringAttribute("FileProxyObject");
				if (fileProxyObjectSpec.Length > 0)
				{
					IDocumentSpecification documentSpecification = SyrofenDocumentSpecificationFactory.CreateAndDeserialize(fileProxyObjectSpec);
					FileProxyObject = GetFileProxyObject(documentSpecification);
				}
				else
				{
					FileProxyObject = null;
				}
			}

			m_arcGisWorkspaceFactoryProgID = reader.ReadStringAttribute("ArcGisWorkspaceFactoryProgID");
			m_arcGisFeatureDatasetName = reader.ReadStringAttribute("ArcGisFeatureDatasetName");
			m_arcGisDatasetName = reader.ReadStringAttribute("ArcGisDatasetName");
			string externalDatabaseTypeName = reader.ReadStringAttribute("ExternalDatabaseTypeName");

			if (aiVersion >= 6)
			{
				try
				{
					// Read failures here are traced and leave both flags at their default of true.
					m_shouldCreateSelectionSetWithAdded = reader.ReadBooleanAttribute("ShouldCreateSelectionSetWithAdded");
					m_shouldCreateSelectionSetWithModified = reader.ReadBooleanAttribute("ShouldCreateSelectionSetWithModified");
				}
				catch (Exception e)
				{
					TraceLibrary.WriteLine(HmTraceLevel.Release, this, "Read", e);
				}

				m_userName = reader.ReadStringAttribute("ExternalDatabaseUserName");
				m_serviceName = reader.ReadStringAttribute("ExternalDatabaseServiceName");
			}

			if (aiVersion >= 9)
			{
				// Defaults to false when the attribute is absent.
				m_shouldLimitSynchronizationMessages = reader.ReadBooleanAttribute("ShouldLimitSynchronizationMessages", false);
			}

			if (aiVersion >= 7)
			{
				// Files before version 7 read as false, overriding the true default of a new link.
				m_retrieveOnlyUserTables = reader.ReadBooleanAttribute("RetrieveOnlyUserTables");
			}
			else
			{
				m_retrieveOnlyUserTables = false;
			}

			// Spatial Data
			m_spatialOptions.CoordinateUnit = Unit.FromSerializedString(reader.ReadStringAttribute("SpatialOptionCoordinateUnit"));
			m_spatialOptions.ShouldCreateMissingTopologyNode = reader.ReadBooleanAttribute("SpatialOptionShouldCreateMissingTopologyNode");
			m_spatialOptions.ShouldEstablishConnectivitySpatially =
				reader.ReadBooleanAttribute("SpatialOptionShouldEstablishConnectivitySpatially");
			// Spatial options are read for every version; the spatial reference only from version
			// 10 on.
			m_spatialOptions.SpatialConnectivityTolerance = reader.ReadDoubleAttribute("SpatialOptionSpatialConnectivityTolerance");
			if (aiVersion >= 10)
			{
				m_spatialOptions.HasSpatialReference = reader.ReadBooleanAttribute("SpatialOptionHasSpatialReference");
				m_spatialOptions.SpatialReference = reader.ReadStringAttribute("SpatialOptionSpatialReference");
			}

			// Sync Options
			if (aiVersion >= 3)
			{
				m_syncOptions.AddElements = reader.ReadBooleanAttribute("SyncOptionAddElements");
				m_syncOptions.PromptBeforeAddingElements = reader.ReadBooleanAttribute("SyncOptionAddElementsPrompt");
				m_syncOptions.DeleteElements = reader.ReadBooleanAttribute("SyncOptionDeleteElements");
				m_syncOptions.PromptBeforeDeletingElements = reader.ReadBooleanAttribute("SyncOptionDeleteElementsPrompt");
				m_syncOptions.CreateReferenceElementsAutomatically = reader.ReadBooleanAttribute("SyncOptionCreateReferenceElements");

				if (aiVersion >= 6)
				{
					// One try covers the whole group: if any attribute fails, such as a target
					// scenario name that Enum.Parse does not know, the rest of the group is
					// skipped, earlier values stay and the error is traced.
					try
					{
						m_syncOptions.PromptBeforeAddingComponents = reader.ReadBooleanAttribute("SyncOptionCreateReferenceElementsPrompt");
						m_syncOptions.UpdateElements = reader.ReadBooleanAttribute("SyncOptionUpdateElements");
						m_syncOptions.PromptBeforeUpdatingElements = reader.ReadBooleanAttribute("SyncOptionUpdateElementsPrompt");
						m_syncOptions.CascadeUpdatesOnOneToManyMappings = reader.ReadBooleanAttribute("SyncOptionCascadeUpdatesOnOneToManyMappings");
						m_syncOptions.PromptBeforeCascadingUpdates = reader.ReadBooleanAttribute("SyncOptionCascadeUpdatesPrompt");
						m_syncOptions.RecreateDeletedGISIDs = reader.ReadBooleanAttribute("SyncOptionRecreateDeletedGISIDs");
						m_syncOptions.RemoveMappedGISIDElementsOnly = reader.ReadBooleanAttribute("SyncOptionRemoveMappedGISIDElementsOnly");
						m_syncOptions.TargetScenarioOnSyncIn =
							(TargetScenarioOnSyncIn)
								Enum.Parse(typeof(TargetScenarioOnSyncIn), reader.ReadStringAttribute("SyncOptionTargetScenario"));
						m_syncOptions.InternalKeyField = reader.ReadStringAttribute("SyncOptionInternalKeyField");
					}
					catch (Exception e)
					{
						TraceLibrary.WriteLine(HmTraceLevel.Release, this, "Read", e);
					}
				}

				if (aiVersion >= 12)
				{
					// Defaults are false and 100 when the attributes are missing.
					m_syncOptions.SpatialJoin = reader.ReadBooleanAttribute("SyncOptionSpatialJoin", false);
					m_syncOptions.SpatialJoinTolerance = reader.ReadDoubleAttribute("SyncOptionSpatialJoinTolerance", 100);
				}

				// Version 12 was internal-only and stored its snapshot settings differently.
				if (aiVersion == 12)
				{
					ReadInternalOnlyVersion12(reader);
				}

				// From version 13 on, the snapshot options are stored under the same names Write
				// uses.
				if (aiVersion >= 13)
				{
					m_syncOptions.SnapshotsEnabled = reader.ReadBooleanAttribute("SyncOptionSnapshotsEnabled");
					m_syncOptions.UseSnapshotToDetectChanges = reader.ReadBooleanAttribute("SyncOptionUseSnapshotToDetectChanges");
					m_syncOptions.UseLatestSnapshot = reader.ReadBooleanAttribute("SyncOptionUseLatestSnapshot");
					m_syncOptions.UserSpecifiedSnapshot = reader.ReadStringAttribute("SyncOptionUserSpecifiedSnapshot");
					m_syncOptions.UseCustomSnapshotBasePath = reader.ReadBooleanAttribute("SyncOptionUseCustomSnapshotBasePath");
					m_syncOptions.UserDefinedSnapshotBasePath = reader.ReadStringAttribute("SyncOptionUserDefinedSnapshotBasePath");
					m_syncOptions.UseSnapshotSubdirectory = reader.ReadBooleanAttribute("SyncOptionUseSnapshotSubdirectory");
					m_syncOptions.SnapshotSubdirectory = reader.ReadStringAttribute("SyncOptionSnapshotSubdirectory");
				}
			}

			// Read at this point, before the connection properties and table links, to follow the
			// order Write used.
			int numTableLinks = reader.ReadIntAttribute("ExternalTableLinks");

			m_arcGisConnectionProperties = new HmGeodatabaseExternalDatabaseConnectionProperties();
			m_arcGisConnectionProperties.Read(reader, aiVersion);
			// Connection properties are kept only when at least one was read.
			if (m_arcGisConnectionProperties.Count <= 0)
			{
				m_arcGisConnectionProperties = null;
			}
			// Cleared first, so a file without table links leaves the list to be loaded lazily
			// from the type.
			m_tableLinks = null;
			if (numTableLinks > 0)
			{
				m_tableLinks = new ArrayList();
				for (int i = 0; i < numTableLinks; i++)
				{
					// Each link is created from the stored type name and reads its own element;
					// after the last one the reader moves past the links.
					m_tableLinks.Add(NewExternalTableLinkByName(externalDatabaseTypeName));
					((IExternalTableLink)m_tableLinks[i]).Read(astream, aiVersion);
				}
				reader.NextContentNode();
			}
			// The type is rebuilt after the table links because that is where Write placed it in
			// the stream.
			m_externalDatabaseType = NewExternalDatabaseTypeByName(externalDatabaseTypeName);
			m_externalDatabaseType.Read(astream, aiVersion);

			// Files before version 8 stored no proxy, so file-based types get a local proxy built
			// from this link.
			if (aiVersion < 8)
			{
				if (m_externalDatabaseType is IFileBasedExternalDatabaseType)
				{
					ProjectWiseLibrary.InitializeLocalFileProxyObject(this, (IFileBasedExternalDatabaseType)m_externalDatabaseType);
				}
			}
		}

		private void ReadInternalOnlyVersion12(IStorageXmlReadStream aisxws)
		{
			// Version 12 used other attribute names; defaults apply when one is missing.
			m_syncOptions.SnapshotsEnabled = aisxws.ReadBooleanAttribute("SyncOptionCreateSnapshot", false);

			m_syncOptions.UserSpecifiedSnapshot = aisxws.ReadStringAttribute("SyncOptionSelectedSnapshot", "");

			m_syncOptions.UserDefinedSnapshotBasePath = aisxws.ReadStringAttribute("SyncOptionSnapshotPath", "");

			m_syncOptions.SnapshotSubdirectory = aisxws.ReadStringAttribute("SyncOptionSnapshotDir", "%(ConnectionName)");
			m_syncOptions.UseLatestSnapshot = aisxws.ReadBooleanAttribute("SyncOptionUseLatestSnapshot", true);
			bool useExistingSnapshot = aisxws.ReadBooleanAttribute("SyncOptionUseExistingSnapshot", false);
			m_syncOptions.UseCustomSnapshotBasePath = aisxws.ReadBooleanAttribute("SyncOptionUseCustomSnapshotPath", true);
			m_syncOptions.UseSnapshotSubdirectory = aisxws.ReadBooleanAttribute("SyncOptionUseCustomSnapshotDir", true);
			// Change detection is on when either the latest or an existing snapshot was chosen.
			// UseLatestSnapshot falls back to true when neither was chosen, or when an existing
			// one was chosen with a null base path. Latest false and existing false give detection
			// off and latest true; latest false, existing true and path snap keep latest false
			// with detection on.
			m_syncOptions.UseSnapshotToDetectChanges = m_syncOptions.UseLatestSnapshot || useExistingSnapshot;
			if (!m_syncOptions.UseLatestSnapshot)
			{
				if (useExistingSnapshot)
				{
					if (m_syncOptions.UserDefinedSnapshotBasePath == null)
					{
						m_syncOptions.UseLatestSnapshot = true;
					}
				}
				else
				{
					m_syncOptions.UseLatestSnapshot = true;
				}
			}
		}

		#endregion

		#region ICloneable Members

		public object Clone()
		{
			// Created through the virtual factory, so a subclass can return its own type from
			// Clone.
			HmExternalDatabaseLink newExternalDatabaseLink = NewExternalDatabaseLink(DomainDataSet, m_modelFullPath, m_isStandAloneObserving, m_ArcGisHelper);
			newExternalDatabaseLink.GEMSDatabaseFilename = m_GEMSMDBFilename;
			// ForgeOperation is copied before ExternalDataSource, so the setter below relabels the
			// clone when forging a new model; Label is assigned last and overrides any derived
			// label.
			newExternalDatabaseLink.ForgeOperation = m_forgeOperation;

			// The type is cloned, and assigning it clears the clone's source and proxy, which are
			// set again just after.
			newExternalDatabaseLink.ExternalDatabaseType = (IExternalDatabaseType)m_externalDatabaseType.Clone();
			newExternalDatabaseLink.ExternalDataSource = m_externalDataSource;
			newExternalDatabaseLink.ArcGisDatasetName = m_arcGisDatasetName;
			newExternalDatabaseLink.ArcGisFeatureDatasetName = m_arcGisFeatureDatasetName;
			newExternalDatabaseLink.ArcGisWorkspaceFactoryProgID = m_arcGisWorkspaceFactoryProgID;
			newExternalDatabaseLink.ArcGisConnectionProperties = m_arcGisConnectionProperties != null ? (HmGeodatabaseExternalDatabaseConnectionProperties)m_arcGisConnectionProperties.Clone() : null;
			// The proxy object is shared by reference, not copied.
			newExternalDatabaseLink.FileProxyObject = m_fileProxyObject;

			newExternalDatabaseLink.UserName = m_userName;
			newExternalDatabaseLink.ServiceName = m_serviceName;
			newExternalDatabaseLink.Password = m_password;
			newExternalDatabaseLink.RetrieveOnlyUserTables = m_retrieveOnlyUserTables;

			newExternalDatabaseLink.SpatialOptions.CoordinateUnit = m_spatialOptions.CoordinateUnit;
			newExternalDatabaseLink.SpatialOptions.ShouldCreateMissingTopologyNode = m_spatialOptions.ShouldCreateMissingTopologyNode;
			newExternalDatabaseLink.SpatialOptions.ShouldEstablishConnectivitySpatially = m_spatialOptions.ShouldEstablishConnectivitySpatially;
			newExternalDatabaseLink.SpatialOptions.SpatialConnectivityTolerance = m_spatialOptions.SpatialConnectivityTolerance;
			newExternalDatabaseLink.SpatialOptions.HasSpatialReference= m_spatialOptions.HasSpatialReference;
			newExternalDatabaseLink.SpatialOptions.SpatialReference= m_spatialOptions.SpatialReference;

			// Copied through Copy because SyncOptions has no setter.
			newExternalDatabaseLink.SyncOptions.Copy(m_syncOptions);

			// A new list holding the same link objects, so both links share table-link instances.
			// It is set after ExternalDataSource because that setter clears the cache, and reading
			// ExternalTableLinks here loads this link's own cache if needed.
			ArrayList tableLinks = new ArrayList(ExternalTableLinks);
			newExternalDatabaseLink.ExternalTableLinks = tableLinks;
			newExternalDatabaseLink.Label = m_label;
			newExternalDatabaseLink.ShouldCreateSelectionSetWithAdded = m_shouldCreateSelectionSetWithAdded;
			newExternalDatabaseLink.ShouldCreateSelectionSetWithModified = m_shouldCreateSelectionSetWithModified;

			newExternalDatabaseLink.ShouldLimitSynchronizationMessages = m_shouldLimitSynchronizationMessages;

			// SyncDirection, the journal and IsDoingDatasourceFixUp are not copied, so the clone
			// starts with their defaults.
			return newExternalDatabaseLink;
		}

		protected virtual HmExternalDatabaseLink NewExternalDatabaseLink(IDomainDataSet DomainDataSet, string m_modelFullPath, bool p, ISyrofenArcGisHelper m_ArcGisHelper)
		{
			// Passes the values through unchanged to the main constructor.
			return new HmExternalDatabaseLink(DomainDataSet, m_modelFullPath, p, m_ArcGisHelper);
		}

		#endregion
	}
}

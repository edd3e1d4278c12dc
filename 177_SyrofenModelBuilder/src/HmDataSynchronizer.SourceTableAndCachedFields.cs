/*
 * Pulls records from an external table link into a domain data set during sync-in. It also writes
 * reference-node links, opens source tables and reads their geometry through a caller-supplied
 * reader, and creates referenced elements with default geometry. It decides when to switch to bulk
 * insert and turns raw source values into field data types. Geometry, topology and is-active
 * fields are cached per element type, keyed by the last type id requested (m_CachedFieldsNodeType,
 * m_CachedFieldsPolygonType, m_CachedFieldsPipeType). Resetting those ids forces the next lookup
 * to rebuild the cache. Record reads depend on InitializeTableRecords having positioned the
 * accessor first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Support.Units;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.ModelBuilder.Domain;
using Syrofen.ModelBuilder.Support;

namespace Syrofen.ModelBuilder
{
	public partial class HmDataSynchronizer : HmDataSynchronizerBase, IDataSynchronizer
	{
		#region Sync In Reference Node Topology

		/// <summary>
		/// For each selected reference-node table whose referenced-node field is mapped, reads
		/// every record and finds the node by its source key. It looks up the referenced link by
		/// key in m_pipemap and writes that link's id into the node's
		/// HMITopologyReferenceNodeLinkID field. Returns true when any node that was not added in
		/// this sync changed. If the progress indicator reports an abort, it returns at once with
		/// the result so far.
		/// </summary>
		private bool SynchronizeReferenceNodeTopology()
		{
			bool pipesModified = false;
			
			foreach (IExternalTableLink tableLink in ExternalDatabaseLink.ExternalTableLinksSelected)
			{
				if (ProgressIndicator.IsAborted)
				{
					return pipesModified;
				}

				// Tables whose referenced-node field maps to nothing are passed over entirely, so
				// no reference field is touched for them.
				if (HmModelBuilderDomainLibrary.IsReferenceNode(tableLink.DomainElementTypeID, DataSet) && tableLink.IsSelected && 
					!HmExternalDatabaseLibrary.IsNoneField(tableLink.ElementTypeDefinition.ReferencedNodeField))
				{
					IEditField referencedPipeField = (IEditField)DataSet.DomainElementManager(tableLink.ElementType).DomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");
				
					IDatabaseRecordAccessor db = ExternalDatabaseLink.ExternalDatabaseType;

					InitializeTableRecords(db, tableLink, true);
					while (ExternalDatabaseLink.ExternalDatabaseType.MoveNext())
					{
						// Pumps the Windows message queue on each record so the UI stays
						// responsive during a long table scan.
						System.Windows.Forms.Application.DoEvents();

						object obj = db.GetFieldValue(tableLink.KeyField);
						string sourceKey = obj.ToString();

						ModelingElementCollection elements = GetNodes(tableLink.DomainElementTypeID, sourceKey);
						if (elements != null && elements.Count > 0)
						{
							// When several nodes share the same source key, only the first one in
							// the collection is updated.
							IDomainElement node = (IDomainElement)elements[0];

							// A null selection-set dictionary means no filtering. Otherwise nodes
							// outside the set are reported as skipped and left unchanged.
							if (m_selectionSetIdsDict != null && !m_selectionSetIdsDict.Contains(node.Id))
							{
								AddStatusResult(SyncResult.SyncSkippedDueToSelectionSet, tableLink, node.Id, SyncElementOperation.SyncOperationNone, sourceKey);
								continue;								
							}

							obj = db.GetFieldValue(tableLink.ElementTypeDefinition.ReferencedNodeField);
							string referenceKey = obj.ToString();
							ModelingElementCollection referencedElements = m_pipemap[referenceKey];
							// The reference must resolve to exactly one link. Zero matches and
							// ambiguous matches both fall through to the "unable to find" result.
							if (referencedElements != null && referencedElements.Count == 1)
							{
								IDomainElement referencedPipe = (IDomainElement)referencedElements[0];
								try 
								{
									bool modified = false;
									// SyncFieldInBasic sets modified only when the stored value
									// actually changed, so rewriting an identical link id is not
									// counted.
									SyncFieldInBasic(referencedPipeField, node.Id, referencedPipe.Id, out modified);
									// Nodes created in this sync are left out of the modified list
									// and do not set pipesModified. Each id is added to
									// DomainElementsModified at most once.
									if (modified && !DomainElementsAdded.Contains(node.Id))
									{
										if (!DomainElementsModified.Contains(node.Id))
										{
											DomainElementsModified.Add(node.Id);
										}
										pipesModified = true;
									}
								}
								catch (Exception)
								{
									// A failed write is reported for this node only, and the loop
									// continues with the next record.
									AddStatusResult(SyncResult.SyncUnableToUpdateReferenceForReferenceNode, tableLink, node.Id, SyncElementOperation.SyncOperationNone, sourceKey, referenceKey);
								}
							}
							else
							{
								AddStatusResult(SyncResult.SyncUnableToFindReferencedElement, tableLink, node.Id, SyncElementOperation.SyncOperationNone, sourceKey, referenceKey);
							}
						}
					}

					// Caches are cleaned after each reference-node table, before the next table is
					// opened.
					CleanCaches(true);
				}
			}

			return pipesModified;
		}

		#endregion

		#region Initialize Source Table

		/// <summary>
		/// Prepares the accessor to read the table's records in the sync-in direction. The
		/// domain-side initialization runs only when the caller asks for it.
		/// </summary>
		private void InitializeTableRecords(IDatabaseRecordAccessor dataAccessor, IExternalTableLink tableLink, bool initializeDomainData)
		{
			dataAccessor.InitializeTableRecords(tableLink, ExternalDatabaseLink, SyncDirection.SyncIn);

			if (initializeDomainData)
			{
				// This call is needed to initialize collection links defined with expressions. 
				InitializeDomainTableRecords(tableLink, ExternalDatabaseLink);
			}
		}

		/// <summary>
		/// The source key is read from the current record's key field only for non-OK results, so
		/// the accessor must still sit on the record being reported. OK results carry a null key.
		/// </summary>
		protected void AddStatusResultForElement(SyncResult result, IExternalTableLink tableLink, int elementID, SyncElementOperation operation, params String[] additionalText)
		{
			String sourceKey = null;
			if (result != SyncResult.SyncOK)
			{
				sourceKey = ExternalDatabaseLink.ExternalDatabaseType.GetFieldValue(tableLink.KeyField).ToString();
			}
			AddStatusResult(result, tableLink, elementID, operation, sourceKey, additionalText);			
		}

		/// <summary>
		/// An empty dictionary yields one result with element id 0. Otherwise one result is added
		/// per id whose flag is true, and ids flagged false are skipped. The source key is read
		/// once and shared by all results.
		/// </summary>
		protected void AddStatusResultForElement(SyncResult result, IExternalTableLink tableLink, IDictionary<int, bool> elementIDs, SyncElementOperation operation, params String[] additionalText)
		{
			String sourceKey = null;
			if (result != SyncResult.SyncOK)
			{
				sourceKey = ExternalDatabaseLink.ExternalDatabaseType.GetFieldValue(tableLink.KeyField).ToString();
			}

			if (elementIDs.Count == 0)
			{
				AddStatusResult(result, tableLink, 0, operation, sourceKey, additionalText);				
				return;
			}

			IEnumerator<KeyValuePair<int, bool>> ids = elementIDs.GetEnumerator();
			
			while (ids.MoveNext())
			{
				if (ids.Current.Value)
				{
					AddStatusResult(result, tableLink, ids.Current.Key, operation, sourceKey, additionalText);				
				}
			}
		}

		/// <summary>
		/// Callback that reads geometry from an opened source table into a caller-chosen map type.
		/// </summary>
		protected delegate T ReadGeometryData<T>(IExternalTableLink tableLink, IExternalDatabaseType databaseType);

		/// <summary>
		/// Opens the table through ReadSourceData, then runs geometryReader over it. It resets the
		/// record pointer so the next pass over the table starts from the first record. On any
		/// failure ageomap stays default(T) and the method returns false.
		/// </summary>
		protected bool ReadSourceDataAndGeometry<T>(IExternalTableLink tableLink, out T ageomap, bool initializeDomainData, ReadGeometryData<T> geometryReader)
		{
			bool readSuccessful = false;
			ageomap = default(T);

			try
			{
				if (this.ReadSourceData(tableLink, initializeDomainData))
				{
					IExternalDatabaseType db = ExternalDatabaseLink.ExternalDatabaseType;
					// If the reader throws, the exception is caught below and reported as an
					// open-table failure carrying the table label.
					ageomap = geometryReader(tableLink, db);
					db.ResetRecordPointer();
				
					readSuccessful = true;
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine(e.Message);
				// The status result is added inside a one-step progress task.
				ProgressIndicator.BeginTask(1);
				AddSimpleStatusResult(SyncResult.SyncOpenTableFail, -1, tableLink.Label);
				ProgressIndicator.EndTask();
			}

			return readSuccessful;
		}

		/// <summary>
		/// Initializes the table records and catches any failure itself. The failure is traced and
		/// reported as SyncOpenTableFail with the table label and the exception message, and the
		/// method returns false instead of throwing.
		/// </summary>
		private bool ReadSourceData(IExternalTableLink tableLink, bool initializeDomainData)
		{
			bool readSuccessful = false;
			try
			{
				IExternalDatabaseType db = this.ExternalDatabaseLink.ExternalDatabaseType;
				this.InitializeTableRecords(db, tableLink, initializeDomainData);
				readSuccessful = true;
			}
			catch (Exception e)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "ReadSourceData", e);
				ProgressIndicator.BeginTask(1);
				AddSimpleStatusResult(SyncResult.SyncOpenTableFail, -1, tableLink.Label, e.Message);
				ProgressIndicator.EndTask();
			}

			return readSuccessful;
		}


		#endregion


		#region User interface properties


		/// <summary>
		/// Looked up once from the field manager on first access and reused for the life of this
		/// instance.
		/// </summary>
		protected IField GISIDCountField
		{
			get
			{
				if (m_CachedGISIDCountField == null)
				{
					m_CachedGISIDCountField = DataSet.FieldManager.ModelingElementField(
						"HMIModelingElementGISIDsCount", ModelingElementType.All, (int)ManagerType.DomainManager);
				}
				return m_CachedGISIDCountField;
			}
		}

		/// <summary>
		/// Each cached-field getter first refreshes the cache for the requested type, so the
		/// returned field always belongs to that type.
		/// </summary>
		private IGeometryPointField GetCachedGeometryNodeField(int domainElementTypeID)
		{
			this.UpdateCachedIFieldsForNodeType(domainElementTypeID);
			return this.m_CachedGeometryNodeField;
		}

		private IGeometryPolygonField GetCachedGeometryPolygonField(int domainElementTypeID)
		{
			this.UpdateCachedIFieldsForPolygonType(domainElementTypeID);
			return this.m_CachedGeometryPolygonField;
		}

		/// <summary>
		/// Types with no entry in the map count as not mapped.
		/// </summary>
		private Boolean GetIsActiveFieldMapped(int domainElementTypeID)
		{
			return (this.m_isActiveFieldMappedMap.ContainsKey(domainElementTypeID)) && (this.m_isActiveFieldMappedMap[domainElementTypeID]);
		}

		/// <summary>
		/// Returns null when the type has no is-active field, which the refresh below arranges for
		/// type 70.
		/// </summary>
		private IEditField GetCachedIsActiveNodeField(int domainElementTypeID)
		{
			this.UpdateCachedIFieldsForNodeType(domainElementTypeID);

			if (this.m_CachedNodeIsActiveField != null)
			{
				return (IEditField)this.m_CachedNodeIsActiveField;
			}
			return null;
		}

		private IEditField GetCachedIsActivePolygonField(int domainElementTypeID)
		{
			this.UpdateCachedIFieldsForPolygonType(domainElementTypeID);

			if (this.m_CachedPolygonIsActiveField != null)
			{
				return (IEditField)this.m_CachedPolygonIsActiveField;
			}
			return null;
		}

		/// <summary>
		/// Rebuilds the node cache only when the type differs from the last cached type, so calls
		/// that alternate between types fetch the fields again each time. The geometry field's
		/// working unit is set to the spatial options' coordinate unit, so points are read and
		/// written in source coordinates.
		/// </summary>
		private void UpdateCachedIFieldsForNodeType(int domainElementTypeID)
		{
			if (domainElementTypeID != this.m_CachedFieldsNodeType)
			{
				IDomainElementManager domainElementManager = this.DataSet.DomainElementManager(domainElementTypeID);
				this.m_CachedGeometryNodeField = (IGeometryPointField)domainElementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
				this.m_CachedGeometryNodeField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(this.ExternalDatabaseLink.SpatialOptions.CoordinateUnit);
				// While a model-wide bounding box update is pending, the field stops updating the
				// bounding box per element.
				if (this.ModelBoundingBoxUpdateNeeded)
				{
					((IGeometryField)this.m_CachedGeometryNodeField).ShouldUpdateBoundingBox = false;
				}

				if (domainElementTypeID != 70)
				{
					// The is-active field is fetched for the active scenario's HMIActiveTopology
					// alternative, so the cached field follows the scenario that was active when
					// the cache was built.
					IScenario activeScenario = (IScenario)domainElementManager.DomainDataSet.ScenarioManager.Element(
						domainElementManager.DomainDataSet.ScenarioManager.ActiveScenarioID);
					int alternativeID = activeScenario.AlternativeID("HMIActiveTopology");
					this.m_CachedNodeIsActiveField = domainElementManager.DomainDataSet.FieldManager.AlternativeField(
						"HMIActiveTopologyIsActive", "HMIActiveTopology", domainElementManager.DomainElementType().Name, alternativeID);
				}
				else
				{
					this.m_CachedNodeIsActiveField = null;
				}

				this.m_CachedFieldsNodeType = domainElementTypeID;
			}
		}

		/// <summary>
		/// Same caching scheme as for nodes, but every polygon type gets an is-active field.
		/// </summary>
		private void UpdateCachedIFieldsForPolygonType(int domainElementTypeID)
		{
			if (domainElementTypeID != this.m_CachedFieldsPolygonType)
			{
				IDomainElementManager domainElementManager = this.DataSet.DomainElementManager(domainElementTypeID);
				this.m_CachedGeometryPolygonField = (IGeometryPolygonField)domainElementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
				this.m_CachedGeometryPolygonField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(this.ExternalDatabaseLink.SpatialOptions.CoordinateUnit);
				if (this.ModelBoundingBoxUpdateNeeded)
				{
					((IGeometryField)this.m_CachedGeometryPolygonField).ShouldUpdateBoundingBox = false;
				}

				IScenario activeScenario = (IScenario)domainElementManager.DomainDataSet.ScenarioManager.Element(
					domainElementManager.DomainDataSet.ScenarioManager.ActiveScenarioID);
				int alternativeID = activeScenario.AlternativeID("HMIActiveTopology");
				this.m_CachedPolygonIsActiveField = domainElementManager.DomainDataSet.FieldManager.AlternativeField(
					"HMIActiveTopologyIsActive", "HMIActiveTopology", domainElementManager.DomainElementType().Name, alternativeID);

				this.m_CachedFieldsPolygonType = domainElementTypeID;
			}
		}

		protected IGeometryPolylineField GetCachedGeometryPipeField(int linkTypeID)
		{
			this.UpdateCachedIFieldsForLinkType(linkTypeID);
			return this.m_CachedGeometryPipeField;
		}

		private IField GetCachedStartNodeIDField(int linkTypeID)
		{
			this.UpdateCachedIFieldsForLinkType(linkTypeID);
			return this.m_CachedPipeStartIDField;
		}

		private IField GetCachedStopNodeIDField(int linkTypeID)
		{
			this.UpdateCachedIFieldsForLinkType(linkTypeID);
			return this.m_CachedPipeStopIDField;
		}

		private IField GetCachedIsActivePipeField(int linkTypeID)
		{
			this.UpdateCachedIFieldsForLinkType(linkTypeID);
			return this.m_CachedPipeIsActiveField;
		}

		/// <summary>
		/// Caches the link geometry field, the start and stop node id topology fields and the
		/// is-active field, all for one link type at a time.
		/// </summary>
		private void UpdateCachedIFieldsForLinkType(int linkTypeID)
		{
			if (linkTypeID != this.m_CachedFieldsPipeType)
			{
				IDomainElementManager domainElementManager = this.DataSet.DomainElementManager(linkTypeID);
				this.m_CachedGeometryPipeField = (IGeometryPolylineField)domainElementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
				this.m_CachedGeometryPipeField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(this.ExternalDatabaseLink.SpatialOptions.CoordinateUnit);
				if (this.ModelBoundingBoxUpdateNeeded)
				{
					((IGeometryField)this.m_CachedGeometryPipeField).ShouldUpdateBoundingBox = false;
				}

				IScenario activeScenario = (IScenario)domainElementManager.DomainDataSet.ScenarioManager.Element(
					domainElementManager.DomainDataSet.ScenarioManager.ActiveScenarioID);
				int alternativeID = activeScenario.AlternativeID("HMIActiveTopology");
				this.m_CachedPipeStartIDField = domainElementManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
				this.m_CachedPipeStopIDField = domainElementManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
				this.m_CachedPipeIsActiveField = domainElementManager.DomainDataSet.FieldManager.AlternativeField(
					"HMIActiveTopologyIsActive", "HMIActiveTopology", domainElementManager.DomainElementType().Name, alternativeID);
				this.m_CachedFieldsPipeType = linkTypeID;
			}
		}
		#endregion

		#region Element Creation/Deletion

		/// <summary>
		/// Creates a parent element labelled alabel for a collection table. Domain tables are
		/// handled only for node types, and other domain types return null. Support-manager tables
		/// always get an element. A new domain node is placed at (0,0), set active when an
		/// is-active field exists, and registered in the node map so later key lookups find it.
		/// </summary>
		private IModelingElement AddCollectionParentElement(IExternalTableLink tablelink, string alabel)
		{
			IElementType domainType;

			Boolean isDomainElement = (tablelink.ManagerType == ManagerType.DomainManager);
			
			if (isDomainElement) 
			{
				if (!HmModelBuilderDomainLibrary.IsNodeDomainType(this.DataSet, tablelink.ElementType))
				{
					return null;
				}

				domainType = this.DataSet.DomainDataSetType().DomainElementType(tablelink.ElementType);
			}
			else
			{
				domainType = this.DataSet.DomainDataSetType().SupportElementType(tablelink.ElementType);
			}

			int newElementID = this.AddReferenceType(domainType, alabel);
			IModelingElement elem = tablelink.GetElementManager(this.DataSet).Element(newElementID);

			if (isDomainElement)
			{
				this.GetCachedGeometryNodeField(tablelink.ElementType).SetPoint(newElementID, new GeometryPoint(0, 0));

				IEditField isActiveField = this.GetCachedIsActiveNodeField(tablelink.ElementType);

				if (isActiveField != null)
				{
					this.SyncFieldInBasic(isActiveField, newElementID, true);
				}

				this.AddNodeToMap((IDomainElement)elem, tablelink.ElementType);
			}

			return elem;
		}

		private int LookupElementIdForLabel(IElementType referencedElementType, String label)
		{
			// The shared lookup returns an object, which is cast to int here.
			return (int)this.LookupElementIdOrLabel(referencedElementType, label, IndirectLookupType.LookupIDForLabel);
		}

		private int LookupEnumerationIDForLabel(IEnumeratedField @field, String label)
		{
			return (int)this.LookupEnumerationIDOrLabel(@field, label, IndirectLookupType.LookupIDForLabel);
		}

		#endregion

		#region UI Prompts

		/// <summary>
		/// Each prompt is taken from the text manager by resource key, filled with the element
		/// type's display name and the element label.
		/// </summary>
		protected string GetUpdateElementPrompt(string elementLabel, IExternalTableLink tableLink)
		{
			return TextManager.Current["mb.UpdateElementToModelPrompt", HmModelBuilderDomainLibrary.GetElementTypeName(DataSet, tableLink.GetElementTypeEnumerationValue()), elementLabel];
		}

		protected string GetAddElementPrompt(string elementLabel, IExternalTableLink tableLink)
		{
			return TextManager.Current["mb.AddElementToModelPrompt", HmModelBuilderDomainLibrary.GetElementTypeName(DataSet, tableLink.GetElementTypeEnumerationValue()), elementLabel];
		}

		protected string GetAddElementPrompt(string elementLabel, IElementType elementType)
		{
			return TextManager.Current["mb.AddElementToModelPrompt", HmModelBuilderDomainLibrary.GetElementTypeName(DataSet, elementType), elementLabel];
		}


		protected string GetDeleteElementPrompt(string elementLabel, IExternalTableLink tableLink)
		{
			return TextManager.Current["mb.DeleteElementFromModelPrompt", HmModelBuilderDomainLibrary.GetElementTypeName(DataSet, tableLink.GetElementTypeEnumerationValue()), elementLabel];
		}

		#endregion

		#region SourceTable Lookup/Buffering Routines

		
		/// <summary>
		/// Enters bulk insert mode once per sync, when it is allowed and either the data source is
		/// a direct SQL Server connection or the batch has more than 50 records. Then it checks
		/// whether the batch is large enough to switch to a single model-wide bounding box update.
		/// </summary>
		protected ModelBuilderSyncAction UseBulkLoadTechniquesIfNeeded(int recordCount)
		{
			ModelBuilderSyncAction action = ModelBuilderSyncAction.Continue;
			
			const int bulkInsertCutOff = 50;

			if (!this.BulkInsertModeEntered)
			{
				if (this.m_BulkInsertAllowed)
				{
					if ((ConnectionType)((IDataSourceConnection)this.DataSet.DomainDataSetManager.DataSource).GetConnectionProperty(ConnectionProperty.ConnectionType) == ConnectionType.SqlServerDirect || recordCount > bulkInsertCutOff)
					{
						try
						{
							IDomainDataSetBulkOperations dsBulksOps = (IDomainDataSetBulkOperations)this.DataSet;
							dsBulksOps.EnterBulkOperationState(BulkOperationType.Insert);
							this.BulkInsertModeEntered = true;
						}
						catch (Exception err)
						{
							TraceLibrary.WriteLine(HmTraceLevel.Release, this, "UseBulkLoadTechniquesIfNeeded", err);
							// Once entering bulk mode has failed, no further attempt is made. If
							// the user does not answer OK to the prompt, the sync aborts.
							this.m_BulkInsertAllowed = false;
							MessageHandlerResult result = MessageHandler.ShowQuestion(TextManager.Current["mb.UnableToEnterBulkInsertModePrompt"], TextManager.Current["MBName"], false);
							if (result != MessageHandlerResult.OK)
							{
								action = ModelBuilderSyncAction.Abort;
							}
						}
					}
				}
			}

			if (!this.ModelBoundingBoxUpdateNeeded)
			{
				int totalDomainElementCount = this.GetTotalModelElementCount();
				// Example: with 1000 elements in the maps, 101 records exceed 100 and set the
				// flag, while 100 records do not.
				if (recordCount > totalDomainElementCount * 0.1)
				{
					this.ModelBoundingBoxUpdateNeeded = true;
					// Zeroing the cached type ids makes the next node and link lookups rebuild
					// their fields, so ShouldUpdateBoundingBox is switched off on them. This holds
					// unless a requested type id is itself 0.
					this.m_CachedFieldsNodeType = 0;
					this.m_CachedFieldsPipeType = 0;
				}
			}

			return action;
		}

		/// <summary>
		/// Sums the counts of the node, standalone node, link and polygon maps.
		/// </summary>
		private int GetTotalModelElementCount()
		{
			return this.m_nodemap.Count + this.m_standaloneNodeMap.Count +
				this.m_pipemap.Count + this.m_polygonmap.Count;
		}

		#endregion

		/// <summary>
		/// A field counts as mapped only when it is neither the none field nor the auto field.
		/// </summary>
		private bool IsFieldMapped(String fieldName)
		{
			return !(HmExternalDatabaseLibrary.IsNoneField(fieldName) || HmExternalDatabaseLibrary.IsAutoField(fieldName));
		}

		/// <summary>
		/// Immutable holder pairing a key with a flag for whether it is the first end and a
		/// distance.
		/// </summary>
		private class EndPoint
		{
			public EndPoint(object key, bool isFirst, double distance)
			{
				this.Key = key;
				this.IsFirst = isFirst;
				this.Distance = distance;
			}

			public double Distance { get; private set; }
			public bool IsFirst { get; private set; }
			public object Key { get; private set; }
		}

        #region Default Geometry

        /// <summary>
        /// Passes the center and a point directly above it (offset by 135.354 in Y) to
        /// MathLibrary.BuildPolygon with a count of 5, and wraps the resulting points in an
        /// ArrayList.
        /// </summary>
        private ArrayList BuildDefaultPolygonGeometry(GeometryPoint centerPoint)
        {
            GeometryPoint secondaryPoint = new GeometryPoint(centerPoint.X, centerPoint.Y + 135.354);
            GeometryPoint[] geometryPointList = MathLibrary.BuildPolygon(centerPoint, secondaryPoint, 5);
            return new ArrayList(geometryPointList);
        }
		#endregion

		#region External Table Source validation

		/// <summary>
		/// The topology start and stop node fields may not reference link types. Every other field
		/// may.
		/// </summary>
		private bool CanReferenceLinkDomainTypes(IField field)
		{
			if (field.Id == this.TopologyStartNodeFieldID || field.Id == this.TopologyStopNodeFieldID)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Uses the same rule for polygon types: only the start and stop node fields are refused.
		/// </summary>
		private bool CanReferencePolygonDomainTypes(IField field)
		{
			if (field.Id == this.TopologyStartNodeFieldID ||
				field.Id == this.TopologyStopNodeFieldID)
			{
				return false;
			}

			return true;
		}
		#endregion 


		#region Selection Set Utilities

		/// <summary>
		/// The selection-set progress task is added only for sync-in.
		/// </summary>
		private void AddSelectionSetTasks(SyncDirection syncDirection)
		{
			if (syncDirection == SyncDirection.SyncIn)
			{
				ProgressIndicator.AddTask(TextManager.Current["MBSelectionSetsSectionLabel"]);	    								
			}
		}
		#endregion

		#region Reference Element Routines


		/// <summary>
		/// Creates an element of the referenced type labelled label. Link types are created through
		/// CreateLink with -1 for both end nodes and added to m_pipemap. Other domain types and
		/// support types are added through their manager. Domain elements are also flagged in
		/// ShouldUpdateRecordAnswersMap and counted in m_ReferencedDomainElementsCreated.
		/// </summary>
		private int AddReferenceType(IElementType referencedElementType, String label)
		{
			IModelingElementManager manager = this.GetReferencedTypeManager(referencedElementType);
			int elementId = -1;
			
			if (manager is IDomainElementManager)
			{
				int elementTypeId = referencedElementType.Id;
				if (HmModelBuilderDomainLibrary.IsLinkDomainType(manager.DomainDataSet, elementTypeId))
				{
					IDomainElement element = this.CreateLink(label, -1, -1, (DomainElementType)elementTypeId);
					this.m_pipemap.AddElement(element, GetInternalKeyField(elementTypeId));
					elementId = element.Id;
				}
				else
				{
					elementId = manager.Add();
				}
				ShouldUpdateRecordAnswersMap[elementId] = true;
			}
			else
			{
				elementId = manager.Add();
			}

			IEditField labelField = (IEditField)manager.ModelingElementField("Label");
			labelField.SetValue(elementId, label);

			// The label cache is updated only when a cache already exists for this type.
			// Hashtable.Add throws if the label is already present.
			if (this.CachedReferenceLabels.Contains(referencedElementType.Id))
			{
				Hashtable typeCache = (Hashtable)this.CachedReferenceLabels[referencedElementType.Id];
				typeCache.Add(label, elementId);
			}

			if (manager is IDomainElementManager)
			{
				int domainElementType  = ((IDomainElementManager) manager).DomainElementType().Id;
                if (HmModelBuilderDomainLibrary.IsPolygonDomainType(manager.DomainDataSet, ((IDomainElementManager) manager).DomainElementType().Id))
                {
                    // A polygon element gets a single ring built around GeometryPoint.Empty. It is
                    // passed as a one-element array of point arrays, matching the multi-ring shape
                    // the polygon field takes.
                    var grid = BuildDefaultPolygonGeometry(GeometryPoint.Empty);
                    var inputPoints = new GeometryPoint[1][];
                    inputPoints[0] = (GeometryPoint[])grid.ToArray(typeof(GeometryPoint));
                    var editField = (IEditField)this.GetCachedGeometryPolygonField(domainElementType);
                    editField.SetValue(elementId, inputPoints);
                }
				m_ReferencedDomainElementsCreated++;
			}

			this.AddSimpleStatusResult(SyncResult.SyncReferencedElementCreated, elementId, HmModelBuilderDomainLibrary.GetElementTypeName(this.DataSet, referencedElementType));
			return elementId;
		}

		

		#endregion

		#region Field Conversion

		/// <summary>
		/// Returns val unchanged when it already has the CLR type for the field data type, and
		/// converts it otherwise. Through Convert, a null Real becomes 0.0 and a null Integer
		/// becomes 0, while a null EnumerationType2 or text value stays null. DBNull and Unknown
		/// pass through, and any other type throws IndexOutOfRangeException.
		/// </summary>
		private static object GetFieldDataTypeMarshalledValue(FieldDataType type, object val)
		{
			switch (type)
			{
				case FieldDataType.Real:
					if (val is double)
					{
						return val;
					}
					else
					{
						return Convert.ToDouble(val);
					}

				case FieldDataType.Integer:
				case FieldDataType.Enumerated:
					if (val is int)
					{
						return val;
					}
					else
					{
						return Convert.ToInt32(val);
					}
				case FieldDataType.EnumerationType2:
					if (val is int)
					{
						return val;
					}
					else if (val == null)
					{
						return null;
					}

					return Convert.ToInt32(val);

				case FieldDataType.Boolean:

					if (val is bool)
					{
						return val;
					}
					else
					{
						try
						{
							// using Convert.ToBoolean( object) does not play nice with trailing 
							// text and decimals (floats will fail)
							return Convert.ToBoolean(val);
						}
						catch (FormatException err)
						{
							// Numeric strings are first parsed as int, then as double truncated to
							// int, and then converted. Under the current culture, "1" gives true,
							// "0.0" gives 0 and so false, and "2.7" gives 2 and so true.
							// Non-numeric strings and non-string values rethrow the original
							// error.
							if (val is String)
							{
								// handle str / int by trying to convert to int then trying the boolean


								int nval;
								if (Int32.TryParse((string)val, out nval))
								{
									val = nval;
								}
								else
								{
									double dval;
									if (Double.TryParse((string)val, out dval))
									{
										val = (int)dval;
									}
									else
									{
										throw err;
									}
								}

								return Convert.ToBoolean(val);
							}
							else
							{
								throw err;
							}
						}
					}

				case FieldDataType.DateTime:
					if (val is DateTime)
					{
						return val;
					}
					else
					{
						return Convert.ToDateTime(val);
					}

				case FieldDataType.Text:
				case FieldDataType.RichString:
					if (val is string)
					{
						return val;
					}
					else if (val != null)
					{
						return val.ToString();
					}
					return null;

				case FieldDataType.DBNull:
				case FieldDataType.Unknown:
					return val;
				default:
					throw new IndexOutOfRangeException();
			}
		}

		#endregion
	}
}

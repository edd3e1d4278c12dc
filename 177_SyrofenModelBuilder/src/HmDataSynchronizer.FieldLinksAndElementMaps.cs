namespace Syrofen.ModelBuilder
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Syrofen.Domain;
	using Syrofen.Domain.DataObjects;
	using Syrofen.Domain.ModelingObjects;
	using Syrofen.Framework;
	using Syrofen.Framework.Application;
	using Syrofen.Support.Library;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;
	using Syrofen.Support.User;
	using Syrofen.ModelBuilder.Domain;
	using Syrofen.ModelBuilder.Support;
	using System.Globalization;
    using System.Linq;

	public partial class HmDataSynchronizer : HmDataSynchronizerBase, IDataSynchronizer
	{
		#region Protected Properties

		/// <summary>
		/// Caches the user's yes/no answer per element ID. The update prompt is then shown at most
		/// once per element, even when several of its fields differ.
		/// </summary>
		protected IDictionary<int, bool> ShouldUpdateRecordAnswersMap
		{
			get
			{
				if (m_shouldUpdateRecordAnswersMap == null)
				{
					m_shouldUpdateRecordAnswersMap = new Dictionary<int, bool>();
				}

				return m_shouldUpdateRecordAnswersMap;
			}
		}

		/// <summary>
		/// Lazily creates and returns the map of deleted GIS IDs to element IDs.
		/// </summary>
		protected IDictionary DeletedGISIDMap
		{
			get
			{
				// Loaded once per synchronizer instance. Deletions made after the first access are
				// not seen.
				if (m_deletedGISIDMap == null)
					m_deletedGISIDMap = ((IDomainDataSetGISIDLinks)DataSet).GetDeletedGISIDToElementIDsMap();

				return m_deletedGISIDMap;
			}
		}

		protected bool ReferencedDomainElementsCreated
		{
			// A counter. Any positive count means at least one referenced element was created.
			get { return m_ReferencedDomainElementsCreated > 0; }
		}


		protected HmIDCollection DomainElementsAdded
		{
			get
			{
				if (m_domainElementsAdded == null)
				{
					m_domainElementsAdded = new HmIDCollection();
				}

				return m_domainElementsAdded;
			}
		}

		protected HmIDCollection DomainElementsModified
		{
			get
			{
				if (m_domainElementsModified == null)
				{
					m_domainElementsModified = new HmIDCollection();
				}

				return m_domainElementsModified;
			}
		}


		protected int TopologyStartNodeFieldID
		{
			get
			{
				// A negative value marks the cached field ID as not yet looked up. This relies on
				// the backing field starting below zero.
				if (m_TopologyStartNodeFieldID < 0)
				{
					try
					{
						// Looked up on the Pipe manager first. If that throws, the OleElementPipe
						// manager is tried, and an exception there goes to the caller.
						m_TopologyStartNodeFieldID = DataSet.DomainElementManager((int)DomainElementType.IdahoPipeElementManager).DomainElementField(@"HMITopologyStartNodeID", @"HMIDataSetTopology").Id;
					}
					catch (Exception)
					{
						// this might be an oleelement pipe
						m_TopologyStartNodeFieldID = DataSet.DomainElementManager((int)DomainElementType.OleElementPipe).DomainElementField(@"HMITopologyStartNodeID", @"HMIDataSetTopology").Id;
					}
				}
				return m_TopologyStartNodeFieldID;
			}
		}

		protected int TopologyStopNodeFieldID
		{
			get
			{
				if (m_TopologyStopNodeFieldID < 0)
				{
					try
					{
						// Same lookup order as the start-node field: Pipe first, then
						// OleElementPipe.
						m_TopologyStopNodeFieldID = DataSet.DomainElementManager((int)DomainElementType.IdahoPipeElementManager).DomainElementField(@"HMITopologyStopNodeID", @"HMIDataSetTopology").Id;
					}
					catch (Exception)
					{
						// this might be an oleelement pipe
						m_TopologyStopNodeFieldID = DataSet.DomainElementManager((int)DomainElementType.OleElementPipe).DomainElementField(@"HMITopologyStopNodeID", @"HMIDataSetTopology").Id;
					}
				}
				return m_TopologyStopNodeFieldID;
			}
		}

		protected bool ModelBoundingBoxUpdateNeeded
		{
			get { return m_ModelBoundingBoxUpdateNeeded; }
			set { m_ModelBoundingBoxUpdateNeeded = value; }
		}

		protected bool BulkInsertModeEntered
		{
			get { return m_BulkInsertModeEntered; }
			set { m_BulkInsertModeEntered = value; }
		}


		#endregion

		#region Protected and Private Properties

		protected string LocalUserSettingsDirectory
		{
			get;
			private set;
		}

		protected string ModelPath
		{
			get;
			private set;
		}

		protected ElementLabelGeneratorManager ElementLabelGeneratorManager
		{
			get;
			private set;
		}

		#endregion
		/// <summary>
		/// Only selected links of Network data type get a key-field entry. Also resets the map of
		/// new element keys, so call this before each sync run.
		/// </summary>
		protected void BuildInternalKeyFieldMap()
		{
			foreach (IExternalTableLink externalTableLink in ExternalDatabaseLink.ExternalTableLinks)
			{
				if (externalTableLink.IsSelected && externalTableLink.TableDataType == TableDataType.DomainElement)
				{
					// this usually symplifies the code, but we'll still check on the type of data we get each time we need it.
					m_internalKeyFieldMap[externalTableLink.ElementType] = externalTableLink.InternalKeyField;
				}
			}


			m_newElementKeyMap = new Dictionary<HmEnumExternalTableLinkTypes, IDictionary<string, object>>();
		}

		private IField GetInternalKeyField(int domainElementTypeID)
		{
			// A missing or non-IField entry yields null.
			var areturn = m_internalKeyFieldMap[domainElementTypeID] as IField;

			// When syncing on GIS IDs, types with no selected table link still need a key field.
			// It is built on demand and cached for later calls.
			if (areturn == null && ExternalDatabaseLink.SyncOptions.InternalKeyField != null && ExternalDatabaseLink.SyncOptions.InternalKeyField == "HMIModelingElementGISIDs")
			{
				// externaltablelinks will not have this elementtype in their list.  build it manually here.
				areturn = DataSet.DomainElementManager(domainElementTypeID).ModelingElementField("HMIModelingElementGISIDs");
				m_internalKeyFieldMap[domainElementTypeID] = areturn;
			}

			return areturn;
		}

		/// <summary>
		/// the IsActive field of some HmModelingElements have been mapped to an attribute.  store off this mapping status now to speed things up later.
		/// only the link types that represent modeling objects are significant
		/// </summary>
		protected void BuildIsActiveFieldMappedMap()
		{
			// The mapping is needed only when values go into a new child scenario; in every other
			// mode the map stays empty.
			if (ExternalDatabaseLink.SyncOptions.TargetScenarioOnSyncIn != TargetScenarioOnSyncIn.NewChildScenario)
				return;

			foreach (IExternalTableLink externalTableLink in ExternalDatabaseLink.ExternalTableLinks)
			{
				if (externalTableLink.IsSelected && externalTableLink.TableDataType == TableDataType.DomainElement)
				{
					bool isMapped = false;
					foreach (HmExternalFieldLink fieldLink in externalTableLink.ExternalFieldLinks)
					{
						if (fieldLink.Attribute != null && fieldLink.Attribute.Name == "HMIActiveTopologyIsActive")
						{
							isMapped = true;
							break;
						}
					}
					m_isActiveFieldMappedMap[externalTableLink.ElementType] = isMapped;
				}
			}
		}

		#region Element Maps

		/// <summary>
		/// Handles domain element node  or base supporting element lookup, including
		/// network elements.
		/// </summary>
		/// <param name="aelementType"></param>
		/// <param name="alabel"></param>
		/// <returns></returns>
		private ModelingElementCollection GetNodes(DomainElementType aelementType, string alabel)
		{
			// Nodes at the ends of pipes are checked first. Standalone nodes are used only when no
			// endpoint node matches the label.
			ModelingElementCollection returnvalue = m_nodemap[aelementType, alabel];
			if (returnvalue == null)
			{
				// if it's not a node of a pipe, we need to see if it's a standalone node- if we're syncing nodes in.
				returnvalue = m_standaloneNodeMap[aelementType, alabel];
			}
			return returnvalue;
		}


		/// <summary>
		/// This is used to account for pipes, nodes, and polygons as well as supporting element type
		/// lookup.
		/// </summary>
		/// <param name="aelementType"></param>
		/// <param name="alabel"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		private ModelingElementCollection GetElements(int aelementType, string alabel, ElementTypeToHandle type)
		{
			if (type == ElementTypeToHandle.Pipe)
			{
				return GetPipes((DomainElementType)aelementType, alabel);
			}

			if (type == ElementTypeToHandle.Polygon)
			{
				return GetPolygons((DomainElementType)aelementType, alabel);
			}

			if (type == ElementTypeToHandle.Node)
			{
				return GetNodes((DomainElementType)aelementType, alabel);
			}
			else
			{
				// Supporting types come back as a single-item collection. The item can be whatever
				// GetSupportElement returns for an unknown label.
				var SupportingElementCollection = new ModelingElementCollection(1);

				SupportingElementCollection.Add(GetSupportElement(aelementType, alabel));

				return SupportingElementCollection;
			}

		}

		#endregion Element Maps

		/// <summary>
		/// Ensures that writes to an alternative field go into one child scenario. Each alternative
		/// type gets one child alternative, cloned from the active one. Both are created the first
		/// time they are needed and reused for the rest of the run.
		/// </summary>
		private void EnsureChildAlternative(IAlternativeField afield)
		{
			string childSCenarioLabel;
			if (m_targetChildScenario == null)
			{
				m_targetChildScenario = (IScenario)DataSet.ScenarioManager.Element(DataSet.ScenarioManager.Add());
				// The child is parented to the scenario active at creation time, so the changes
				// layer on top of it.
				m_targetChildScenario.ParentID = DataSet.ScenarioManager.ActiveScenarioID;
				m_targetChildScenario.Notes = m_targetChildScenario.Label = childSCenarioLabel = Syrofen.Support.Support.TextManager.Current["mb.info.ChildScenarioLabel", DateTime.Now.ToString()];
			}

			if (m_AlternativeTypesTochildAlternativeIDsMap == null)
			{
				// No reassignments yet, create the map.
				m_AlternativeTypesTochildAlternativeIDsMap = new Dictionary<int, int>();
			}

			if (!m_AlternativeTypesTochildAlternativeIDsMap.ContainsKey(afield.AlternativeType.Id))
			{
				// need to create a new alternative of this affected type

				// get the currently active alternative, and clone IT in the target alternative type.
				IScenario currentScenario = (IScenario)DataSet.ScenarioManager.Element(DataSet.ScenarioManager.ActiveScenarioID);

				// The clone source is the alternative that the active scenario uses for this type.
				int currentlyActiveAlternative = currentScenario.AlternativeID(afield.AlternativeType.Id);

				IAlternativeManager am = (DataSet.AlternativeManager(afield.AlternativeType.Id));

				var newAlternativeID = am.Add(currentlyActiveAlternative);

				am.Element(newAlternativeID).Notes = am.Element(newAlternativeID).Label = childSCenarioLabel = Syrofen.Support.Support.TextManager.Current["mb.info.ChildAlternativeLabel", DateTime.Now.ToString()];

				m_targetChildScenario.AlternativeID(afield.AlternativeType.Id, newAlternativeID);
				
				m_AlternativeTypesTochildAlternativeIDsMap[afield.AlternativeType.Id] = newAlternativeID;
			}

			// Redirects the field's writes to the child alternative. This must happen before
			// SetValue.
			afield.ActiveAlternativeID = m_AlternativeTypesTochildAlternativeIDsMap[afield.AlternativeType.Id];
		}

		private void SyncFieldInBasic(IEditField afield, int elementID, object newValue)
		{
			bool wasElementModified1;
			SyncFieldInBasic(afield, elementID, null, null, newValue, out wasElementModified1);
		}

		private void SyncFieldInBasic(IEditField afield, int elementID, object newValue, out bool wasElementModified)
		{
			SyncFieldInBasic(afield, elementID, null, null, newValue, out wasElementModified);
		}

		/// <summary>
		/// Writes newValue only when it differs from the current value under the type's comparer,
		/// so an unchanged value never creates a child alternative or prompts the user. Binary data
		/// cannot be compared here and is always written and reported as modified.
		/// </summary>
		protected void SyncFieldInBasic(IEditField afield, int elementID, string alabel, IExternalTableLink atablelink, object newValue, out bool wasElementModified)
		{
			wasElementModified = false;
			if (afield.FieldDataType != FieldDataType.LongBinary)
			{
				// Converted to the field's type before comparing, so equal values of different CLR
				// types do not register as changes.
				newValue = GetFieldDataTypeMarshalledValue(afield.FieldDataType, newValue);

				var existingValue = afield.GetValue(elementID);

				System.Collections.IComparer comparer =
					ComparerBuilder.GetComparer(afield.FieldDataType);
				if (comparer.Compare(existingValue, newValue) != 0)
				{
					if (afield is IAlternativeField &&
						ExternalDatabaseLink.SyncOptions.TargetScenarioOnSyncIn ==
						TargetScenarioOnSyncIn.NewChildScenario)
					{
						// The child alternative must exist before the prompt and the write, so the
						// value never lands in the parent alternative.
						EnsureChildAlternative((IAlternativeField) afield);
					}

					// The prompt appears only when a label and table link are given. Callers
					// without them update with no confirmation.
					if (alabel != null && atablelink != null)
					{
						if (!ShouldUpdateRecordAnswersMap.ContainsKey(elementID))
						{
							ShouldUpdateRecordAnswersMap[elementID] = ShouldUpdateRecord(GetUpdateElementPrompt(alabel, atablelink));
						}

						// A "no" answer skips this field and every later field of the same
						// element, and wasElementModified stays false.
						if (ShouldUpdateRecordAnswersMap[elementID] == false)
						{
							return;
						}
					}

					afield.SetValue(elementID, newValue);
					wasElementModified = true;
				}
			}
			else
			{
				if (afield is IAlternativeField && 
					ExternalDatabaseLink.SyncOptions.TargetScenarioOnSyncIn == TargetScenarioOnSyncIn.NewChildScenario)
				{
					EnsureChildAlternative((IAlternativeField)afield);
				}

				// Let field set its own value
				// We can do more error checking here
				afield.SetValue(elementID, newValue);
				// We need to figure out whether there was a change here,
				// force a reselection for now.
				wasElementModified = true;
			}
		}

		protected void SyncFieldLinksIn(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, string alabel, int elementID, out bool wasElementModified)
		{
			// Here the element ID doubles as the row target, and there is no collection manager.
			SyncFieldLinksIn(atablelink, databaseAccessor, alabel, elementID, null, elementID, out wasElementModified);
		}

		protected void SyncFieldLinksIn(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, int elementIDOrCollectionIndex, ICollectionFieldListManager collectionManager, int elementId)
		{
			bool dummy;
			SyncFieldLinksIn(atablelink, databaseAccessor, null, elementIDOrCollectionIndex, collectionManager, elementId, out dummy);
		}

		/// <summary>
		/// elementIDOrCollectionIndex is the row to write, either the element or a collection row.
		/// elementId is always the owning element and is used only to look up its label for status
		/// messages.
		/// </summary>
		private void SyncFieldLinksIn(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, string alabel, int elementIDOrCollectionIndex, ICollectionFieldListManager collectionManager, int elementId, out bool wasElementModified)
		{
			wasElementModified = false;
            bool fieldModified;

			if (atablelink.ElementTypeDefinition.TableDataType == TableDataType.DomainElement)
			{
				// in the case of the network element table data type, we need to check to see if we
				// have a feature type field that is storing the user defined feature code
				var domainElementManager = DataSet.DomainElementManager((int)atablelink.DomainElementTypeID);

				if (((IDomainElementTypeEx)domainElementManager.DomainElementType()).FieldTypeExists(HmEnumFeatureFieldID.FeatureDefinition.ToString(), true))
				{
					// sync in the default feature definition before attribute field links, so that
					// network element feature definitions can always be overridden by attribute field
					// link synchronizations.
					var afield = (IEditField)domainElementManager.DomainElementField(HmEnumFeatureFieldID.FeatureDefinition.ToString());

					// Runs before the field links, so a mapped feature-definition column overrides
					// the default. Reversing the order would let the default overwrite imported
					// values.
					SyncFieldInBasic(afield, elementIDOrCollectionIndex, atablelink.ElementTypeDefinition.DefaultFeatureDefinition);
				}
			}


            IDictionary<string, bool> anArrayOfModifiedFields = null;
            var rowStatus = GetSnapshotDiffStateFromRow(databaseAccessor);
            // when syncing snapshotdiff records, we get the list of fields that have been modified
            // from the field __hmstatus.  The first character is the row state, followed by a '1' or '0'
            // for each field that indicates whether it was modified.
            if (m_SyncingSnapshotDiff && rowStatus == "MODIFIED") {
                string snapshotDiffRowFieldChanges = GetSnapshotDiffRowChanges(databaseAccessor);
                if (!String.IsNullOrEmpty(snapshotDiffRowFieldChanges)) {
                    // The change string holds a row-state character, then one '0' or '1' per
                    // compared field. Example: "M101" over fields A, B, C marks A and C as
                    // modified.
                    anArrayOfModifiedFields = DictionaryLibrary.NewDictionary<string, bool>(snapshotDiffRowFieldChanges.Length);

                    IList<string> sourceTableFields = m_SnapshotCompareFields[atablelink.Label];
                    // the source table fields list may still hold the key column, which has no
                    // modification flag of its own.  Remove it so that the counts line up.
                    if (sourceTableFields.Count == snapshotDiffRowFieldChanges.Length) {
                        if (String.Equals(atablelink.KeyField,HmExternalDatabaseLibrary.LabelField, StringComparison.InvariantCultureIgnoreCase)) {
                            // This edits the cached list in place. Later rows find it already
                            // shortened and skip the removal.
                            sourceTableFields.Remove(HmExternalDatabaseLibrary.LabelField);
                        } else {
                            sourceTableFields.Remove(atablelink.KeyField);
                        }
                    }
                    // On any other mismatch no flags are recorded, and every field of the row is
                    // skipped below.
                    if (sourceTableFields.Count == snapshotDiffRowFieldChanges.Length-1) {
                        for (int i = 0; i < sourceTableFields.Count; i++) {
                            anArrayOfModifiedFields[sourceTableFields[i]] = snapshotDiffRowFieldChanges[i+1].Equals('1');  // the 0th character is for tracking existing rows, not field changes.
                        }
                    }
                }
            }


			foreach (HmExternalFieldLink fieldLink in atablelink.ExternalFieldLinks)
			{
				// in snapshot diff mode, fields of rows that were not added are synced only when they are marked as modified.
                if (m_SyncingSnapshotDiff && rowStatus != "ADDED") {
                    // Fields with no flag or a '0' flag are skipped. Added rows take every field.
                    if (anArrayOfModifiedFields == null || !anArrayOfModifiedFields.TryGetValue(fieldLink.Field, out fieldModified) || fieldModified == false) {
                        continue;
                    }
                }

				if (!m_SyncingSnapshotDiff && HmExternalDatabaseLibrary.IsZField(fieldLink.Field))
				{
					// we don't use the Z field from an Office table unless it's in SnapshotDiff mode
					continue;
				}

				// Attribute ID 0 means the column is not mapped to an attribute.
				if (fieldLink.AttributeID == 0)
					continue;

				var fieldValue = databaseAccessor.GetFieldValue(fieldLink.Field);

				if (fieldLink.Attribute is IEditField)
				{
					var aField = (IEditField)GetIFieldForFieldLink(fieldLink, collectionManager);

					bool elementWasModified;

					try
					{
						if (aField is IUnitizedField) 
						{
							// Unitized fields cannot hold null. An empty value is stored as 0.0.
							if (fieldValue is DBNull ||
								(fieldValue is string && String.IsNullOrEmpty((string) fieldValue)))
							{
								fieldValue = 0.0;
							}

							// Unitless storage fields keep their working unit. Every other field
							// reads the value in the unit declared on the field link.
							if (((IUnitizedField)aField).StorageUnitIndex != UnitConversionManager.Current.UnitIndexFor(Unit.UnitlessUnit))
							{
								((IUnitizedField)aField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(fieldLink.Unit);
							}

							// The invariant culture makes a string value such as "1.5" parse the
							// same way in every locale.
							SyncFieldInBasic(aField, elementIDOrCollectionIndex, alabel, atablelink, Convert.ToDouble(fieldValue, CultureInfo.InvariantCulture), out elementWasModified);
							wasElementModified |= elementWasModified;
						}
						else if (aField.FieldDataType == FieldDataType.Referenced)
						{
							var syncResult = SyncReferenceFieldIn(fieldValue, aField, elementIDOrCollectionIndex, fieldLink.UseValueDirectly, out elementWasModified);
							wasElementModified |= elementWasModified;

							if (syncResult == SyncResult.SyncReferenceFieldValueNotFound ||
								syncResult == SyncResult.SyncUnableToCreateReferencedElementMultipleTypesValid)
							{
								var elementTypeName = ElementLabelField.GetValue(elementId).ToString();


								AddStatusResult(syncResult, atablelink, elementIDOrCollectionIndex, SyncElementOperation.SyncOperationNone, fieldLink.Attribute.Label, elementTypeName, fieldValue.ToString());
							}
							else
							{
								AddStatusResult(syncResult, atablelink, elementIDOrCollectionIndex, SyncElementOperation.SyncOperationNone, fieldLink.Attribute.Label, fieldValue.ToString());
							}
						}
						else if (aField.FieldDataType == FieldDataType.Enumerated)
						{
							// A null enumeration value is skipped, and the existing value is kept.
							if (!(fieldValue is DBNull))
							{
								var syncResult = SyncEnumeratedFieldIn(fieldValue, aField, elementIDOrCollectionIndex, alabel, atablelink, fieldLink.UseValueDirectly, out elementWasModified);
								wasElementModified |= elementWasModified;

								AddStatusResultForElement(syncResult, atablelink, elementIDOrCollectionIndex, SyncElementOperation.SyncOperationNone, fieldLink.Attribute.Label, fieldValue.ToString());
							}
						}
						else // not a unitized/reference/enumeration type, sync in as normal
						{
							// Null strings become empty. Other types get a null value, which
							// SyncFieldInBasic turns into the field's own value.
							if (fieldValue is DBNull)
							{
								if (aField.FieldDataType == FieldDataType.Text)
								{
									fieldValue = String.Empty;
								}
								else
								{
									fieldValue = null;
								}
							}

							SyncFieldInBasic(aField, elementIDOrCollectionIndex, alabel, atablelink, fieldValue, out elementWasModified);
							wasElementModified |= elementWasModified;
						}
					}
					catch (Exception ex)
					{
						string valueString = "<null>";
						if (fieldValue != null)
						{
							valueString = fieldValue.ToString();
						}


						string elementName = Convert.ToString(databaseAccessor.GetFieldValue(atablelink.KeyField), CultureInfo.InvariantCulture);

						AddSimpleStatusResult(SyncResult.SyncFieldWriteError, elementIDOrCollectionIndex, elementName, fieldLink.Attribute.Label, ex.Message, valueString);
					}
				}
			}
		}

		#region Referenced/Enumerated Lookups

		#region Lookup Referenced Elements

		/// <summary>
		/// Syncs the reference field in.
		/// </summary>
		/// <param name="referenceIdentifier">The reference identifier.</param>
		/// <param name="anattrib">An attribute.</param>
		/// <param name="elementID">The element ID.</param>
		/// <param name="useValueDirectly">if set to <c>true</c> [use value directly].</param>
		/// <param name="wasElementModified">if set to <c>true</c> [was element modified].</param>
		/// <returns></returns>
		private SyncResult SyncReferenceFieldIn(object referenceIdentifier, IEditField anattrib, int elementID, bool useValueDirectly, out bool wasElementModified)
		{
			SyncResult returnValue = SyncResult.SyncOK;

			int newID = 0;
			// -1 marks a value that was given but not found, which is different from 0, meaning no
			// reference.
			int unresolvableID = -1;

			wasElementModified = false;

			var domainField = (IDomainField)anattrib;
			var referencedType = GetReferencedElementType(domainField);

			if (!useValueDirectly)
			{
				// lookup value
				string identifierString = referenceIdentifier.ToString();


				if (referencedType != null)
				{

					// An empty label leaves newID at 0 and clears the reference.
					if (identifierString.Length > 0)
					{
						newID = LookupElementIdForLabel(referencedType, identifierString);
					}
				}
				else
				{
					// need to handle potential model object label clashes between the three types here.
					// need to look up the label in all three accumulated lists.
					var nodeelements = GetNodes(identifierString);

					var matchingElement = nodeelements == null || nodeelements.Count == 0 ? null : (IDomainElement)nodeelements[0];

					if (matchingElement == null && CanReferenceLinkDomainTypes(anattrib))
					{
						var pipeelements = m_pipemap[identifierString];

						matchingElement = pipeelements == null || pipeelements.Count == 0 ? null : (IDomainElement) pipeelements[0];
					}

					if (matchingElement == null && CanReferencePolygonDomainTypes(anattrib))
					{
						var polygonelements = m_polygonmap[identifierString];

						matchingElement = polygonelements == null || polygonelements.Count == 0 ? null : (IDomainElement) polygonelements[0];
					}

					if (matchingElement != null)
					{
						newID = matchingElement.Id;
					}
					else
					{
						newID = unresolvableID;
					}
				}
			}
			else
			{
				// references are by element id (note there may be different column types)

				try
				{
					// test to see if this ID is in any way valid
					if (referenceIdentifier is int)
					{
						newID = (int) referenceIdentifier;
					}
					else
					{
						newID = Convert.ToInt32(referenceIdentifier, CultureInfo.InvariantCulture);
					}

					// check to make sure the element exists, and let's determine what type it is
					if (newID != 0)
					{
						if (referencedType != null)
						{
							var referencedTypeManager = GetReferencedTypeManager(referencedType);
							if (!referencedTypeManager.Exists(newID))
							{
								newID = unresolvableID;

							}
						}
						else
						{
							// to support polymorphic references (any object), we need to explicitly get the type of this element.
							if (!DataSet.Exists(newID))
							{
								newID = unresolvableID;
							}
						}
					}
				}
				catch (Exception)
				{
					// happens when the column name they selected as the element id is not an int.
					newID = unresolvableID;
				}
			}

			// now, if they've specified a valid element name, but we still didn't find an object for it
			// we need to create it, when they've specified to do that.
			if (newID < 0)
			{
				// Auto-creation applies only to label lookups. A missing numeric ID is never
				// created.
				if (!useValueDirectly && ExternalDatabaseLink.SyncOptions.CreateReferenceElementsAutomatically)
				{
					// A blank label yields statistics only, and the field stays unchanged.
					if (StringLibrary.IsBlank(referenceIdentifier.ToString()))
					{
						return SyncResult.SyncCreateFailStatisticsOnly;
					}

					if (!ShouldCreateReferenceRecord(GetAddElementPrompt(referenceIdentifier.ToString(), referencedType)))
					{
						return SyncResult.SyncCreateFailStatisticsOnly;
					}

					// Don't try to add that type if it's a domain element type and isn't concrete....
					if (referencedType != null && (!(referencedType is IDomainElementType) || IsDomainTypeConcrete(referencedType.Id)))
					{
						newID = AddReferenceType(referencedType, referenceIdentifier.ToString());
					}
					else
					{
						// The attribute is set to use automatically creation of it's reference object from an external data set,
						// but the referenced type is not known or not concrete.
						var refType = domainField.FieldType.GetReferenceElementType();
						if (refType != null && !IsDomainTypeConcrete(refType.Id))
						{
							returnValue = SyncResult.SyncUnableToCreateReferencedElementMultipleTypesValid;
						}
						else
						{
							returnValue = SyncResult.SyncReferenceFieldValueNotFound;
						}
					}
				}
				else
				{
					// set our status result here
					returnValue = SyncResult.SyncReferenceFieldValueNotFound;
				}
			}
			
			if (newID > 0)
			{
				SyncFieldInBasic(anattrib, elementID, newID, out wasElementModified);
			}
			else if (0 == newID)
			{
				SyncFieldInBasic(anattrib, elementID, null, out wasElementModified);
			}

			return returnValue;
		}

		/// <summary>
		/// Syncs the enumerated field in.
		/// </summary>
		/// <param name="enumeratedIdentifier">The enumerated identifier.</param>
		/// <param name="anattrib">An attribute.</param>
		/// <param name="elementID">The element ID.</param>
		/// <param name="alabel">A label.</param>
		/// <param name="atablelink">A tablelink.</param>
		/// <param name="useValueDirectly">if set to <c>true</c> [use value directly].</param>
		/// <param name="wasElementModified">if set to <c>true</c> [was element modified].</param>
		/// <returns></returns>
		private SyncResult SyncEnumeratedFieldIn(object enumeratedIdentifier, IEditField anattrib, int elementID, string alabel, IExternalTableLink atablelink, bool useValueDirectly, out bool wasElementModified)
		{
			SyncResult result = SyncResult.SyncOK;
			// -1 means not found. An empty string, a failed lookup or a failed conversion keeps it
			// at -1, and the field stays unchanged.
			int newID = -1;


			wasElementModified = false;

			if (!useValueDirectly)
			{
				// lookup value
				string identifierString = enumeratedIdentifier.ToString();

				if (identifierString.Length > 0)
				{
					var domainEnumeratedField = (IEnumeratedField) anattrib;
					newID = LookupEnumerationIDForLabel(domainEnumeratedField, identifierString);
				}
			}
			else
			{
				// references are by element id (note there may be different column types])
				if (enumeratedIdentifier is int)
				{
					newID = (int) enumeratedIdentifier;
				}
				else
				{
					try
					{
						newID = Convert.ToInt32(enumeratedIdentifier, CultureInfo.InvariantCulture);
					}
					catch (Exception)
					{
						// happens when the column name they selected as the element id is not an int.
					}
				}
			}

			// Any other value, including 0 or an ID not defined for the field, is passed on
			// unchecked.
			if (newID != -1)
			{
				SyncFieldInBasic(anattrib, elementID, alabel, atablelink, newID, out wasElementModified);
			}
			else
			{
				result = SyncResult.SyncEnumerationFieldValueNotFound;
			}

			return result;
		}

		#endregion Lookup Referenced/Enumerated Lookups

		#endregion Referenced/Enumerated Lookups

		/// <summary>
		/// Sorts every element of one type into the node, standalone-node, pipe or polygon map,
		/// keyed by the internal key field. A type with no elements is skipped.
		/// </summary>
		private void BuildElementMap(int domainElementTypeID)
		{
			ModelingElementCollection allelements = DataSet.DomainElementManager(domainElementTypeID).Elements();

			if (allelements.Count == 0)
				return;

			var convertedRef = (DomainElementType)domainElementTypeID;

			DomainElementShapeType ashapetype = DataSet.DomainDataSetType().DomainElementType(domainElementTypeID).DomainElementShapeType();

			switch (ashapetype)
			{
				case DomainElementShapeType.Point:
				case DomainElementShapeType.DirectedNode:
				case DomainElementShapeType.Undefined:
					{
						// The first element decides endpoint eligibility for the whole type.
						if (HmModelBuilderDomainLibrary.IsValidEndpointNodeType((IDomainElement)allelements[0], domainElementTypeID))
						{
							m_nodemap.PreSizeForDomainType(convertedRef, allelements.Count);
							m_nodemap.AddElements(allelements, GetInternalKeyField(domainElementTypeID));
						}
						else
						{
							m_standaloneNodeMap.PreSizeForDomainType(convertedRef, allelements.Count);
							m_standaloneNodeMap.AddElements(allelements, GetInternalKeyField(domainElementTypeID));
						}
					}
					break;
				case DomainElementShapeType.Polyline:
					m_pipemap.PreSizeForDomainType(convertedRef, allelements.Count);
					m_pipemap.AddElements(allelements, GetInternalKeyField(domainElementTypeID));

					// and, we need to update the start and stop nodes for these pipes now.  we need to make 
					// sure we're not showing partial starts and stops that we're not sure about.  this solves the
					// problem where if we delete a start/end node from a drawing and relink, it would remember the 
					// old start/end nodes off the partial start and stops information.
					var startnode = GetCachedStartNodeIDField((int)convertedRef).GetValues();
					var stopnode = GetCachedStopNodeIDField((int)convertedRef).GetValues();

					for (int i = 0; i < allelements.Count; i++)
					{
						var pipeid = allelements[i].Id;

						// Every pipe must have both end nodes. A single unassigned end aborts
						// building the maps.
						if (startnode[pipeid] is int && stopnode[pipeid] is int)
						{
							UpdateStartAndStopNodeMapsForPipe((int)convertedRef, pipeid, (int)startnode[pipeid],(int)stopnode[pipeid]);
						}
						else
						{
							throw (new ApplicationException(TextManager.Current["mb.PipesHaveUnassignedEndNodes"]));
						}
					}
					break;
				case DomainElementShapeType.Polygon:
					m_polygonmap.PreSizeForDomainType(convertedRef, allelements.Count);
					m_polygonmap.AddElements(allelements, GetInternalKeyField(domainElementTypeID));
					break;
			}
		}

		protected void BuildElementMaps()
		{
			var domainElementTypes = DataSet.DomainDataSetType().DomainElementTypes(false);
			foreach (IDomainElementType type in domainElementTypes)
			{
				BuildElementMap(type.Id);
			}
		}

        #region sync pipe end vertices
        // Support for pipes sourced from external databases whose geometry is redrawn
        // after a node on one of their ends has been synced into a new location.

        private List<List<GeometryPoint>> GetSplitGeometriesFromNewLineGeometry(GeometryPoint[] newLineGeometry, List<KeyValuePair<int, GeometryPoint>> nodePositions, Dictionary<int, int> nodeIdToSegmentDict) {
            // Splits the redrawn line into one polyline per consecutive pair of repositioned
            // nodes. Each piece starts at node i, takes the interior vertices of the new geometry
            // up to the segment recorded for node i+1, and ends at node i+1's position. Example:
            // three nodes where the middle one lies on segment 3 give a first piece of node0,
            // vertex1, vertex2, node1.
            var polylines = new List<List<GeometryPoint>>();
            // Index of the last vertex of newLineGeometry already copied. Vertex 0 is never
            // copied, because the first node's position stands in for it.
            int newVerticesAccountedFor = 0;
            // N node positions yield N-1 polylines. Zero or one node yields an empty list.
            for (int i = 0; i < nodePositions.Count() - 1; i++) {
                polylines.Add(new List<GeometryPoint>());
                polylines[i].Add(nodePositions[i].Value);
                // Requires an entry for every node except the first. SetNodePosition fills it, so
                // node positions must be set before splitting.
                int segmentOfStopNode = nodeIdToSegmentDict[nodePositions[i + 1].Key];
                while (newVerticesAccountedFor < segmentOfStopNode-1) {
                    polylines[i].Add(newLineGeometry[++newVerticesAccountedFor]);
                }
                polylines[i].Add(nodePositions[i + 1].Value);
                // Steps past the vertex that the stop node replaces, so the next piece does not
                // repeat it.
                newVerticesAccountedFor++;
            }
            return polylines;
        }

        /// <summary>
        /// Walks from astartid towards astopid through pipes that share this GIS ID, recording each
        /// node's running distance from the start. Returns the total length walked, which is less
        /// than the full run if the chain ends early.
        /// </summary>
        private double TraverseLinksForDistancesOfNewNodes(IExternalTableLink externalTableLink, string gisId, int astartid, int astopid, List<int> listOfLinks, Dictionary<int, double> distances) {
            IDomainDataSetSearch geospatialModel = (IDomainDataSetSearch)this.DataSet;
            HmIDCollection links = ((IDomainDataSetGISIDLinks)this.DataSet).GetElementIDsForGISID(gisId);
            IGeometryPolylineField pipeGeometryField = GetCachedGeometryPipeField(externalTableLink.ElementType);
            IHmIDToObjectDictionary startNodesDictionary = (IHmIDToObjectDictionary)GetCachedStartNodeIDField(externalTableLink.ElementType).GetValues();
            IHmIDToObjectDictionary stopNodesDictionary = (IHmIDToObjectDictionary)GetCachedStopNodeIDField(externalTableLink.ElementType).GetValues();

            double distanceToNode = 0.0;

            int nextLinkId = astartid;
            // The start node sits at distance zero, so a later ratio for it gives position 0.
            distances[nextLinkId] = distanceToNode;

            while(nextLinkId != astopid) {
                HmIDCollection pipesAttachedtoThisNode = geospatialModel.GetOutcomingLinkIDsFromNode(nextLinkId);
                int linkIdToTraverse = -1;
                // only pipes from our drawing set.
                foreach (int id in pipesAttachedtoThisNode) {
                    if (links.Contains(id)) {
                        linkIdToTraverse = id;
                    }
                }
                // No outgoing pipe from this set means the chain has ended, and the loop stops
                // before reaching astopid.
                if (linkIdToTraverse == -1) {
                    break; // we've reached the basestation node, and have computed distances for all the pipes we want.
                }
                listOfLinks.Add(linkIdToTraverse);
                GeometryPoint[] pipeGeo = pipeGeometryField.GetPoints(linkIdToTraverse);
                // On the first hop the start vertex is replaced by the cached earlier start point,
                // so distances are measured on the pipe's previous shape and not on a node that
                // has already moved.
                if (nextLinkId == astartid && m_prevPipeGeoStart.ContainsKey(linkIdToTraverse)) {
                        pipeGeo[0]=m_prevPipeGeoStart[linkIdToTraverse];
                }

                var otherEnd = stopNodesDictionary[linkIdToTraverse];
                // The same substitution for the last vertex of the pipe that ends at astopid.
                if ((int)otherEnd == astopid && m_prevPipeGeoStop.ContainsKey(linkIdToTraverse)) {
                    pipeGeo[pipeGeo.Length - 1] = m_prevPipeGeoStop[linkIdToTraverse];
                }
                // compute distance using geometry from this link
                double lengthOfNewSegment = MathLibrary.CalculatePolylineLength(pipeGeo);
                
                distanceToNode += lengthOfNewSegment;

                // Keyed by the pipe's stop node, so every node passed along the way gets its
                // cumulative distance.
                distances[(int)otherEnd] = distanceToNode;
                
                nextLinkId = (int)otherEnd;
            }

            return distanceToNode;
        }

        /// <summary>
        /// Places a node along the new geometry at the same fraction of total length it had along
        /// the old chain. Example: distance 30 of cumulativeLength 120 on a new line of length 200
        /// puts it 50 into the new line. cumulativeLength must be non-zero.
        /// </summary>
        private GeometryPoint SetNodePosition(KeyValuePair<int, double> node, double cumulativeLength, double lengthOfNewSegment, GeometryPoint[] newLineGeometry, Dictionary<int, int> nodeIdToSegmentDict) {
            int typeOfSystemNode = DataSet.DomainElementTypeID(node.Key);
            IGeometryPointField nodeLocationField = GetCachedGeometryNodeField(typeOfSystemNode);
            // Keeps relative spacing rather than absolute distance, because the redrawn line can
            // be longer or shorter.
            double myDistanceFromStartInUnitsScaled = (node.Value / cumulativeLength) * lengthOfNewSegment;
            int i = 0;
            // i receives the index of the segment that holds the candidate point.
            GeometryPoint candidatePosition = MathLibrary.GetPointAtDistanceIntoPolyline(newLineGeometry, myDistanceFromStartInUnitsScaled, out i);
            // SNAP ENDPOINTS that are near a vertex within the spatial tolerance.

            if (i < newLineGeometry.Count() - 1 && GeometryLibrary.GetDistance(candidatePosition.X, candidatePosition.Y, newLineGeometry[i + 1].X, newLineGeometry[i + 1].Y) < this.ExternalDatabaseLink.SpatialOptions.ToleranceInFeet) {
                i++;
            }



            // Read later by GetSplitGeometriesFromNewLineGeometry to decide where each split piece
            // ends.
            nodeIdToSegmentDict[node.Key] = i;

            nodeLocationField.SetPoint(node.Key, candidatePosition);
            
            // mark the moved node as modified
            DomainElementsModified.Add(node.Key);
            return candidatePosition;
        }
        #endregion
    }
}

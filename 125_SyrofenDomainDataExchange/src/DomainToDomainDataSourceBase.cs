/*
 * Serves another data set's contents to an import as its data source. The importer asks it for
 * scenario, alternative, calculation-option, support-element and domain-element IDs and for field
 * values, and each answer is read from the wrapped source data set. The data set comes either from
 * the constructor or from Open, which opens a file through the connection that NewDataSource
 * supplies. Close releases both. Alternative ID lists are cached per type name and matched source
 * element IDs build up during an exchange, and OnBeforeExecute resets both before each run. It
 * also moves link ends onto node points in the importer's data set and builds mapping XML for
 * non-standard alternative types.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange
{
	public abstract class DomainToDomainDataSourceBase : ImporterDataSourceBase, IExplicitTriggerHandler
	{
		/// <summary>
		/// Connection opened and stored by Open and closed by Close; it stays null when the data
		/// set was passed to the constructor.
		/// </summary>
		private IDataSourceConnection m_dataSource;
		/// <summary>
		/// Source data set that every read goes through; it is null after Close, so no read may
		/// follow Close.
		/// </summary>
		private IDomainDataSet m_domainDataSet;
		private IHmIDToObjectDictionary m_parentAlternativeDic;
		/// <summary>
		/// Caches keyed by alternative type name, filled on first request by AlternativeIDs and
		/// BaseAlternativeIDs and emptied by OnBeforeExecute.
		/// </summary>
		private IDictionary m_alternativeIDsCache;
		private IDictionary m_baseAlternativeIDsCache;
		/// <summary>
		/// Source element IDs marked as matched; only the keys are used, and the stored value is
		/// always this object.
		/// </summary>
		private IHmIDToObjectDictionary m_sourceElementIDsMatched;
		private ConnectionType m_connectionType;
		private IField m_currentField;
		private ICrossElementFieldListManager m_currentCrossMgr;
		private FieldCollection m_currentCrossMgrFields;
		private string m_currentCrossMgrCollectionFieldName;
		private int m_currentCrossMgrIndex;
		private IField m_currentCrossMgrIDField;
		private int m_currentCrossMgrAlternativeID;
		private IHmIDToObjectDictionary m_IdToFieldsDic;
		private string fieldTypeNameCached;

		/// <summary>
		/// Reads from the given data set (a source that opens a file sets it in Open).
		/// </summary>
		public DomainToDomainDataSourceBase(IDomainDataSet domainDataSet)
			: this()
		{
			m_domainDataSet = domainDataSet;
		}

		/// <summary>
		/// Leaves the data set unset, so Open must run before any read; the connection type starts
		/// as Sqlite.
		/// </summary>
		public DomainToDomainDataSourceBase()
		{
			m_alternativeIDsCache = new Hashtable();
			m_baseAlternativeIDsCache = new Hashtable();
			m_sourceElementIDsMatched = new HmIDToObjectHashtable();
			m_connectionType = ConnectionType.Sqlite;
		}

		/// <summary>
		/// Passed to the connection inside Open, so a change only takes effect if made before Open.
		/// </summary>
		public ConnectionType DomainConnectionType
		{
			get { return m_connectionType; }
			set { m_connectionType = value; }
		}

		/// <summary>
		/// Looks up the alternative type by name in the source data set type, then asks the given
		/// scenario which alternative of that type's ID it uses.
		/// </summary>
		public override int GetAlternativeID(int sourceScenarioID, string alternativeType)
		{
			IDomainDataSetType domainDataSetType = m_domainDataSet.DomainDataSetType();
			IScenario scenario = (IScenario)m_domainDataSet.ScenarioManager.Element(sourceScenarioID);
			IAlternativeType altType = domainDataSetType.AlternativeType(alternativeType);

			return scenario.AlternativeID(altType.Id);
		}

		/// <summary>
		/// Returns 0 instead of asking the scenario when the source data set type has no numerical
		/// engine of that name.
		/// </summary>
		public override int GetCalculationOptionsID(int sourceScenarioID, string engineTypeName)
		{
			IScenario scenario = (IScenario) m_domainDataSet.ScenarioManager.Element(sourceScenarioID);

			if (m_domainDataSet.DomainDataSetType().NumericalEngineTypeExists(engineTypeName)) {
				return scenario.CalculationOptionsID(engineTypeName);
			} else {
				return 0;
			}
		}

		public override bool SupportsAlternativeType(string alternativeType)
		{
			return m_domainDataSet.DomainDataSetType().AlternativeTypeExists(alternativeType);
		}

		/// <summary>
		/// The data set reference is dropped even when it came from the constructor, and the
		/// connection is closed only if Open created one.
		/// </summary>
		public override void  Close()
		{
			m_domainDataSet = null;

			if (m_dataSource != null) {
				m_dataSource.Close();
				m_dataSource = null;
			}
		}

		/// <summary>
		/// The alternative type is found from the base ID, so the caller needs only the ID to reach
		/// the right alternative manager.
		/// </summary>
		public override HmIDCollection GetAlternativeChildrenIDs(int baseID)
		{
			int altTypeID = m_domainDataSet.AlternativeTypeID(baseID);
			IAlternativeManager altMgr = m_domainDataSet.AlternativeManager(altTypeID);
			ModelingElementCollection elements = altMgr.ChildrenOfElement(baseID);
			return ModelingElementToHmIDCollection(elements);
		}


		public override HmIDCollection GetScenarioChildrenIDs(int baseID)
		{
			IScenarioManager scenarioMgr = m_domainDataSet.ScenarioManager;
			ModelingElementCollection elements = scenarioMgr.ChildrenOfElement(baseID);
			return ModelingElementToHmIDCollection(elements);
		}

		/// <summary>
		/// The first call for a type name asks the manager for its base elements and stores their
		/// IDs. Later calls return the same collection object, so a caller that modifies it also
		/// changes the cache.
		/// </summary>
		public override HmIDCollection BaseAlternativeIDs(string alternativeType)
		{
			HmIDCollection cache = (HmIDCollection)m_baseAlternativeIDsCache[alternativeType];

			if (cache == null) {
				IAlternativeManager altMgr = m_domainDataSet.AlternativeManager(alternativeType);
				ModelingElementCollection elements = altMgr.BaseElements();
				cache = ModelingElementToHmIDCollection(elements);
				m_baseAlternativeIDsCache[alternativeType] = cache;
			}

			return cache;
		}

		/// <summary>
		/// Every alternative of the type, cached by type name like the base alternatives.
		/// </summary>
		public override HmIDCollection AlternativeIDs(string alternativeType)
		{
			// Same lazy scheme as BaseAlternativeIDs, but it stores the collection the manager
			// returned directly.
			HmIDCollection cache = (HmIDCollection)m_alternativeIDsCache[alternativeType];

			if (cache == null) {
				cache = m_domainDataSet.AlternativeManager(alternativeType).ElementIDs();
				m_alternativeIDsCache[alternativeType] = cache;
			}

			return cache;
		}

		/// <summary>
		/// True when the alternative holds its own record for the element rather than inheriting
		/// it from its parent.
		/// </summary>
		public override bool IsAlternativeValueLocal(int sourceElementID, int sourceAlternativeID, IDictionary fieldAttributes)
		{
			IDomainElementField field = (IDomainElementField)SourceAlternativeField(sourceElementID, sourceAlternativeID, fieldAttributes);
			return field.AlternativeRecord().IsLocal(sourceElementID);
		}

		public override object GetAlternativeFieldValueFor(int sourceElementID, int sourceAlternativeID, IDictionary fieldAttributes)
		{
			return SourceAlternativeField(sourceElementID, sourceAlternativeID, fieldAttributes).GetValue(sourceElementID);
		}

		public override HmIDCollection DomainElementIDs(DomainElementType domainElementType)
		{
			// The enum value is cast straight to an int type ID, so DomainElementType values must
			// equal the data set's element type IDs.
			IDomainElementManager domMgr = m_domainDataSet.DomainElementManager((int) domainElementType);
			return domMgr.ElementIDs();
		}

		public override HmIDCollection BaseScenarioIDs()
		{
			ModelingElementCollection elements = m_domainDataSet.ScenarioManager.BaseElements();
			return ModelingElementToHmIDCollection(elements);
		}

		public override HmIDCollection ModelingElementIDs(ModelingElementType type, int subTypeID)
		{
			switch(type)
			{
				case ModelingElementType.Scenario:
					return m_domainDataSet.ScenarioManager.ElementIDs();
				// DomainElement and EngineeringLibrary leave the switch and reach the
				// NotSupportedException, as does any type without a case.
				case ModelingElementType.DomainElement:
					break;
				case ModelingElementType.EngineeringLibrary:
					break;
				// Here subTypeID is a numerical engine type ID. The loop stops at the engine with
				// that ID, and that engine's options manager is then found by name.
				case ModelingElementType.CalculationOptions:
				{
					NumericalEngineTypeCollection engineTypes = m_domainDataSet.DomainDataSetType().NumericalEngineTypes();
					int i = 0;
					for (; i < engineTypes.Count; i++) {
						INumericalEngineType engine = engineTypes[i];
						if (engine.Id == subTypeID) {
							break;
						}
					}
					// i equals Count only when the loop ended without a match; an unknown engine
					// ID then gives an empty collection instead of an error.
					if (i < engineTypes.Count) {
						return m_domainDataSet.ScenarioManager.CalculationOptionsManager(engineTypes[i].Name).ElementIDs();
					} else {
						return new HmIDCollection();
					}
				}
				case ModelingElementType.SelectionSet:
					return m_domainDataSet.SelectionSetManager.ElementIDs();
				case ModelingElementType.EmbeddedStickyObject:
					return m_domainDataSet.EmbeddedStickyObjectManager.ElementIDs();
				case ModelingElementType.Profile:
					return m_domainDataSet.ProfileManager.ElementIDs();
			}
			// Should never get here - support for this managed type is not done or we have a programming error
			throw new NotSupportedException();
		}

		public override HmIDCollection SupportElementIDs(IDictionary managerAttributes)
		{
			// The manager attributes must carry the support element type name under "type".
			string supportElementType = (string) managerAttributes["type"];
			ISupportElementManager supMgr = m_domainDataSet.SupportElementManager(supportElementType);

			return supMgr.ElementIDs();
		}

		public override object GetSupportElementFieldValueFor(int sourceElementID, IDictionary fieldAttributes)
		{
			string name = (string) fieldAttributes["name"];
			// The support element type is found from the element ID, so the attributes need only
			// the field name.
			int supportElementTypeID = m_domainDataSet.SupportElementTypeID(sourceElementID);
			IField fld = m_domainDataSet.FieldManager.SupportElementField(name, supportElementTypeID);

			return fld.GetValue(sourceElementID);
		}

		/// <summary>
		/// The field is looked up by name, modeling type and a sub-type ID. The sub-type ID is the
		/// domain element type for domain elements, the matching engine type ID for calculation
		/// options, and 0 for everything else; if no engine name matches, it also stays 0.
		/// </summary>
		public override object GetModelingElementFieldValueFor(int sourceElementID, IDictionary fieldAttributes)
		{
			string name = (string) fieldAttributes["name"];
			ModelingElementType elementType = m_domainDataSet.ModelingElementType(sourceElementID);
			int elementTypeID = 0;

			switch (elementType) {
				case ModelingElementType.DomainElement:
				{
					elementTypeID = m_domainDataSet.DomainElementTypeID(sourceElementID);
					break;
				}

				case ModelingElementType.CalculationOptions:
				{
					String engType = m_domainDataSet.NumericalEngineTypeName(sourceElementID);
					NumericalEngineTypeCollection engineTypes = m_domainDataSet.DomainDataSetType().NumericalEngineTypes();
					for (int i = 0; i < engineTypes.Count; i++) {
						if (engineTypes[i].Name.Equals(engType)) {
							elementTypeID = engineTypes[i].Id;
							break;
						}
					}

					break;
				}

				default:
				{
					elementTypeID = 0;
					break;
				}
			}

			IField fld = m_domainDataSet.FieldManager.ModelingElementField(name, elementType, elementTypeID);
			return fld.GetValue(sourceElementID);
		}

		/// <summary>
		/// Asks the system alternative record of the alternative's type whether this alternative
		/// holds its own record. fieldAttributes is not read, so the answer covers the whole record
		/// rather than one field.
		/// </summary>
		public override bool IsSystemRecordValueLocal(int sourceAlternativeID, IDictionary fieldAttributes)
		{
			int alternativeTypeID = m_domainDataSet.AlternativeTypeID(sourceAlternativeID);
			ISystemAlternativeRecord sar = m_domainDataSet.AlternativeManager(alternativeTypeID).SystemAlternativeRecord();

			return sar.IsLocal(sourceAlternativeID);
		}

		public override object GetSystemRecordFieldValueFor(int sourceAlternativeID, IDictionary fieldAttributes)
		{
			// System record fields are treated as fields from an actual alternative

			string name = (string) fieldAttributes["name"];
			int alternativeTypeID = m_domainDataSet.AlternativeTypeID(sourceAlternativeID);
			IField fld = m_domainDataSet.FieldManager.SystemRecordField(name, alternativeTypeID);

			return fld.GetValue(sourceAlternativeID);
		}

		/// <summary>
		/// Opens the file with the connection type set beforehand, then reads only the first domain
		/// data set the connection offers. The type check runs after the connection is stored, so a
		/// thrown error still leaves a connection for Close to release.
		/// </summary>
		public override void Open(string fileName)
		{
			IDataSourceConnection src = (IDataSourceConnection)NewDataSource();
			m_dataSource = src;
			IDataSource dataSrc = null;

			m_dataSource.SetConnectionProperty(ConnectionProperty.ConnectionType, m_connectionType);
			m_dataSource.SetConnectionProperty(ConnectionProperty.FileName, fileName);
			m_dataSource.Open();
			dataSrc = (IDataSource)m_dataSource;

			m_domainDataSet = dataSrc.DomainDataSetManager.DomainDataSets(1)[0];

			ModelingObjects.GenericDataSource genericSrc = m_dataSource as ModelingObjects.GenericDataSource;

			// The check applies only to a GenericDataSource that names an expected type; any other
			// connection accepts whatever type the file holds.
			if (genericSrc != null && genericSrc.ExpectedDomainDataSetTypeName != null && !genericSrc.ExpectedDomainDataSetTypeName.Equals(m_domainDataSet.DomainDataSetType().Name))
				throw new ApplicationException (TextManager.Current["hdd.error.UnexpectedDataSetType"]);
		}

		public override int ActiveScenarioID
		{
			get { return m_domainDataSet.ScenarioManager.ActiveScenarioID; }
		}

		/// <summary>
		/// Runs after the importer adds an element. For the "supportelementmanager" manager type,
		/// it copies the source element's engineering library and reference GUIDs onto the new
		/// target element, found by context.ElementID in the importer's data set. Targets that are
		/// not ISupportElement2, and any other manager type, are left unchanged.
		/// </summary>
		public virtual void OnElementAdded(string managerType, string managerSubType, IDictionary managerAttributes, DataTransformationContext context)
		{
			if (managerType != null && managerType.Equals("supportelementmanager")) {
				if (managerSubType != null) {
					ISupportElementManager supMgr = m_domainDataSet.SupportElementManager(managerSubType);
					ISupportElement srcElement = (ISupportElement) supMgr.Element(context.OldElementID);

					supMgr = m_importer.DomainDataSet.SupportElementManager(managerSubType);
					ISupportElement2 importedElement = supMgr.Element(context.ElementID) as ISupportElement2;

					if (importedElement != null) {
						importedElement.SetEngineeringReference(
							srcElement.EngineeringLibraryGuid, srcElement.EngineeringReferenceGuid);
					}
				}
			}
		}

		/// <summary>
		/// Empty hook that subclasses may override.
		/// </summary>
		public virtual void OnScenarioAlternativeReferenceChanged(int sourceScenarioID, IScenario scenario, IAlternativeType altType)
		{
		}

		/// <summary>
		/// Each exchange starts with empty caches and no matched elements.
		/// </summary>
		public virtual void OnBeforeExecute()
		{
			m_alternativeIDsCache.Clear();
			m_baseAlternativeIDsCache.Clear();
			m_sourceElementIDsMatched = new HmIDToObjectHashtable();
		}

		/// <summary>
		/// Custom action: after the links are in, moves each end of every imported link onto the
		/// point of the imported node at that end.
		/// </summary>
		public void VerifyGeometricalConnectivity()
		{
			// Both alternatives come from the target's active scenario, so only that scenario's
			// topology and geometry are read and changed.
			IDomainDataSet target = m_importer.DomainDataSet;
			IDomainDataSetType targetType = target.DomainDataSetType();
			int geometryAlternativeID = ((IScenario)target.ScenarioManager.Element(target.ScenarioManager.ActiveScenarioID)).AlternativeID("HmiDataSetGeometry");
			int topologyAlternativeID = ((IScenario)target.ScenarioManager.Element(target.ScenarioManager.ActiveScenarioID)).AlternativeID("HMIDataSetTopology");

			// Only polyline element types that support the topology alternative type are treated
			// as links.
			foreach (IDomainElementType linkType in targetType.DomainElementTypes()) {
				if (linkType.DomainElementShapeType() != DomainElementShapeType.Polyline || !linkType.SupportsAlternativeType(targetType.AlternativeType("HMIDataSetTopology").Id, true)) {
					continue;
				}
				IField startField = target.FieldManager.AlternativeField("HMITopologyStartNodeID", "HMIDataSetTopology", linkType.Name, topologyAlternativeID);
				IField stopField = target.FieldManager.AlternativeField("HMITopologyStopNodeID", "HMIDataSetTopology", linkType.Name, topologyAlternativeID);
				HmIDCollection linkIDs = target.DomainElementManager(linkType.Id).ElementIDs();
				for (int i = 0; i < linkIDs.Count; i++) {
					// Each link is wrapped in a one-item collection because
					// VerifyGeometricalConnectivityBasic works on a list of links.
					HmIDCollection linkID = new HmIDCollection(1);
					linkID.Add(linkIDs[i]);
					VerifyLinkEnd(startField.GetValue(linkIDs[i]), linkID, geometryAlternativeID, true);
					VerifyLinkEnd(stopField.GetValue(linkIDs[i]), linkID, geometryAlternativeID, false);
				}
			}
		}

		/// <summary>
		/// A link end with no node (null, DBNull or 0) is skipped. Otherwise the node's type is
		/// found to reach its geometry field, and the node's point is passed on.
		/// </summary>
		private void VerifyLinkEnd(object nodeID, HmIDCollection linkID, int geometryAlternativeID, bool isStartPoint)
		{
			if (nodeID == null || nodeID == DBNull.Value || (int)nodeID == 0) {
				return;
			}
			IDomainDataSet target = m_importer.DomainDataSet;
			string nodeTypeName = target.DomainDataSetType().DomainElementType(target.DomainElementTypeID((int)nodeID)).Name;
			IGeometryPointField nodeGeometry = (IGeometryPointField)target.FieldManager.AlternativeField("HMIGeometry", "HmiDataSetGeometry", nodeTypeName, geometryAlternativeID);
			VerifyGeometricalConnectivityBasic(nodeGeometry.GetPoint((int)nodeID), linkID, geometryAlternativeID, isStartPoint);
		}

		/// <summary>
		/// For each alternative type that is not standard, emits one alternativeelementmanager
		/// entry, plus one domainelementmanager entry for each domain element type that supports
		/// it, all with every field included. For example, one custom type supported by two element
		/// types gives three entries inside importermapdriver. With no such types, it returns an
		/// empty string.
		/// </summary>
		public string ProcessUserDefinedAlternativeTypes()
		{
			AlternativeTypeCollection altTypes = m_domainDataSet.DomainDataSetType().AlternativeTypes();
			// Slot 0 holds the alternative type name and slot 1 the domain element type name. The
			// alternative entry format reads only slot 0, so a value left in slot 1 from a
			// previous type is ignored there.
			string[] replaces = new string[2];
			StringBuilder xmlBuf = new StringBuilder("<importermapdriver>");
			int count = 0;

			for(int altIndex = 0; altIndex < altTypes.Count; altIndex++) {
				IAlternativeType altType = altTypes[altIndex];

				if (!altType.IsStandardType) {
					++count;
					replaces[0] = altType.Name;
					xmlBuf.Append(
						String.Format(CultureInfo.InvariantCulture, "<alternativeelementmanager type=\"{0}\"><modelingelementfields includeallfields=\"true\"/></alternativeelementmanager>", replaces));
					HmIDCollection supportedDomainElementTypeIDs = altType.SupportedDomainElementTypeIDs();

					for(int domainIndex = 0; domainIndex < supportedDomainElementTypeIDs.Count; domainIndex++) {
						replaces[1] = m_domainDataSet.DomainDataSetType().DomainElementType(supportedDomainElementTypeIDs[domainIndex]).Name;
						xmlBuf.Append(
							String.Format(CultureInfo.InvariantCulture, "<domainelementmanager type=\"{1}\"><alternativefields type=\"{0}\" includeallfields=\"true\"/></domainelementmanager>", replaces));
					}
				}
			}
			xmlBuf.Append("</importermapdriver>");
	    
			if (count == 0)
				return string.Empty;
			else
				return xmlBuf.ToString();
		}

		/// <summary>
		/// Adding the same ID twice overwrites one entry instead of adding a duplicate.
		/// </summary>
		public void AddSourceElementIDMatched(int sourceElementID)
		{
			m_sourceElementIDsMatched[sourceElementID] = this;
		}

		public bool IsSourceElementIDMatched(int sourceElementID)
		{
			return m_sourceElementIDsMatched.Contains(sourceElementID);
		}

		/// <summary>
		/// IDs come out in the dictionary's enumeration order, in a new collection each call.
		/// </summary>
		public HmIDCollection GetSourceElementIDsMatched()
		{
			HmIDCollection matchedIDs = new HmIDCollection(m_sourceElementIDsMatched.Count);
			IHmIDToObjectDictionaryEnumerator hmidEnum = m_sourceElementIDsMatched.GetEnumerator();

			while (hmidEnum.MoveNext()) {
				matchedIDs.Add(hmidEnum.Int32Key);
			}

			return matchedIDs;
		}

		/// <summary>
		/// Open casts the result to IDataSourceConnection, so subclasses must return an object that
		/// implements it.
		/// </summary>
		protected abstract IDataSource NewDataSource();

		/// <summary>
		/// The source data set's alternative field of the given name for the element's type, set
		/// to the given alternative.
		/// </summary>
		private IField SourceAlternativeField(int sourceElementID, int sourceAlternativeID, IDictionary fieldAttributes)
		{
			return m_domainDataSet.FieldManager.AlternativeField((string)fieldAttributes["name"], m_domainDataSet.AlternativeTypeID(sourceAlternativeID),
				m_domainDataSet.DomainElementTypeID(sourceElementID), sourceAlternativeID);
		}

		protected IDomainDataSet DomainDataSet
		{
			get { return m_domainDataSet; }
		}

		/// <summary>
		/// Copies each element's Id in the collection's order.
		/// </summary>
		protected HmIDCollection ModelingElementToHmIDCollection(ModelingElementCollection elements)
		{
			HmIDCollection ids = new HmIDCollection(elements.Count);

			for (int i = 0; i < elements.Count; i++) {
				ids.Add(elements[i].Id);
			}

			return ids;
		}

		/// <summary>
		/// The base version keeps every ID and copies it into a new collection; the cast requires
		/// ids to actually be an HmIDCollection. Subclasses may narrow the list.
		/// </summary>
		protected virtual HmIDCollection GetValidDomainElementIDs(IHmIDDelayedCollection ids, string typeName)
		{
			return new HmIDCollection((HmIDCollection) ids);
		}

		/// <summary>
		/// For each link, takes its first point for a start end or its last point for a stop end.
		/// If that point differs from the node point by more than double.Epsilon, it is replaced by
		/// the node point and the points are written back.
		/// </summary>
		private void VerifyGeometricalConnectivityBasic(GeometryPoint nodePoint, HmIDCollection linkIDs, int geometryAlternativeID, bool isStartPoint)
		{
			IDomainDataSetType domainSetType = m_importer.DomainDataSet.DomainDataSetType();

			for (int i = 0; i < linkIDs.Count; i++) {
				int linkID = linkIDs[i];
				IDomainElementType linkType = domainSetType.DomainElementType(m_importer.DomainDataSet.DomainElementTypeID(linkID));
				IGeometryPolylineField geomFld = (IGeometryPolylineField) m_importer.DomainDataSet.FieldManager.AlternativeField(
					"HMIGeometry", "HmiDataSetGeometry", linkType.Name, geometryAlternativeID);
				GeometryPoint[] linkPoints = geomFld.GetPoints(linkID);
				int index = (isStartPoint ? 0 : linkPoints.Length - 1);
				// If the distance between the nodes is > eps
				if (GeometryLibrary.GetDistance(nodePoint.X, nodePoint.Y, linkPoints[index].X, linkPoints[index].Y) >
					double.Epsilon) {
					linkPoints[index] = nodePoint;
					geomFld.SetPoints(linkID, linkPoints);
				}
			}
		}
	}
}

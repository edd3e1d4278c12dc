/*
 * Builds element-ID queries over a project's domain data set, each returning an HmIDCollection and
 * reporting problems through an out error string. Most queries follow one path: fetch an element
 * or support manager, build a FilterContextCollection, select matching IDs, then copy them into a
 * fresh HmIDCollection. The control queries read the control set of a scenario's operational
 * alternative, then hand off to a helper chosen by a probe of the control records. The hyperlink
 * queries reduce to lists of domain element type IDs passed to
 * GetElementsWithHyperlinksByDomainElementType. The result queries read analysis result fields of
 * the active scenario and compare depths in inches.
 */
using System;
using System.Collections;

using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Mixed;
using Syrofen.Support.Units;
using Syrofen.Support.User;

#pragma warning disable 1591
namespace Syrofen.Drawing.Domain
{
	public partial class PredefinedQueries : IPredefinedQueries
	{
		#region QueriesWithParameters methods
		/// <summary>
		/// Parameterized query with three positional parameters: a pipe ID, a collection of isolate
		/// IDs and a new length. Any wrong parameter count, a null or DBNull pipe value, or a pipe
		/// ID that does not exist in the data set yields an empty collection rather than an error;
		/// errorMessage stays null on every path here. Valid input is handed to
		/// GetIsolateIdsForPipeBreak.
		/// </summary>
		private HmIDCollection FindIsolatedPipe(IDomainProject project, IQueryParameter[] queryParameters, out string errorMessage)
		{
			errorMessage = null;
			if (queryParameters == null || queryParameters.Length != 3)
				return new HmIDCollection();

			int pipeID = (int)queryParameters[0].DefaultValue;
			if (queryParameters[0].Value == DBNull.Value)
				return new HmIDCollection();
			if (queryParameters[0].Value == null )
				return new HmIDCollection();
			pipeID = (int)queryParameters[0].Value;
			if (!project.DomainDataSet.Exists(pipeID))
				return new HmIDCollection();

			// The 'as' cast leaves isolateIds null when the second parameter holds another type,
			// and that null is passed on unchanged.
			HmIDCollection isolateIds = queryParameters[1].Value as HmIDCollection;
			// A direct unboxing cast, so this throws unless the third value is boxed as a double.
			double newLength = (double)queryParameters[2].Value;
			return GetIsolateIdsForPipeBreak(pipeID, project, isolateIds, newLength);
		}
		#endregion

		#region read only queryies

		/// <summary>
		/// Collects node IDs from two element managers whose initial constituent concentration
		/// differs from 0.0. The result lists all matches from the first manager, then all from the
		/// second.
		/// </summary>
		public HmIDCollection GetNonZeroInitialConstituentConcentrationElements(IDomainProject project, out string errorMessage)
		{
			errorMessage = String.Empty;
			HmIDCollection nonZeroInitialConcentracionNode = new HmIDCollection();
			IDomainElementManager junctionElementManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.BaseIdahoNodeElementManager);
			IDomainElementManager reservoirElementManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.BaseDirectedNodeElementManager);
			
			// Elements whose field equals exactly 0.0 are excluded, so a tiny non-zero value such
			// as 1e-9 still counts.
			FilterContext junctionfc = new FilterContext(junctionElementManager.DomainElementField("Constituent_InitialConcentration", "Constituent"), ComparisonOperator.NotEqualTo, 0.0);
			FilterContextCollection junctionFcc = new FilterContextCollection(new IFilterContext[] {junctionfc});
			IHmIDDelayedCollection junctionIds = junctionElementManager.SelectElementIDs(new SortContextCollection(), junctionFcc);

			FilterContext reservoirfc = new FilterContext(reservoirElementManager.DomainElementField("Constituent_InitialConcentration", "Constituent"), ComparisonOperator.NotEqualTo, 0.0);
			FilterContextCollection reservoirFcc = new FilterContextCollection(new IFilterContext[] {reservoirfc});
			IHmIDDelayedCollection reservoirIds = reservoirElementManager.SelectElementIDs(new SortContextCollection(), reservoirFcc);
			// Sized to the two counts combined; the IDs are copied out because both delayed
			// collections are disposed before returning.
			nonZeroInitialConcentracionNode = new HmIDCollection(junctionIds.Count + reservoirIds.Count);
			for (int i = 0; i < junctionIds.Count; i++)
			{
				nonZeroInitialConcentracionNode.Add(junctionIds[i]);
			}
			for (int i = 0; i < reservoirIds.Count; i++)
			{
				nonZeroInitialConcentracionNode.Add(reservoirIds[i]);
			}
			// The delayed collections are released only after every ID has been copied, so the
			// returned collection does not depend on them.
			junctionIds.Dispose();
			reservoirIds.Dispose();
			return nonZeroInitialConcentracionNode;           
		
		}

		/// <summary>
		/// Passes an empty type list to the type-filtered overload for the given scenario.
		/// </summary>
		public HmIDCollection GetControlledElements(IDomainProject project, int scenarioId, out string errorMessage)
		{			
			return GetControlledElementsByDomainElementType(project, scenarioId, out errorMessage, new HmIDCollection());
		}

		/// <summary>
		/// Reads the control set of the scenario's operational alternative, then picks one of two
		/// helpers. The choice depends on whether any control action record has the simple control
		/// action type. Any exception leaves the message in errorMessage and returns an empty
		/// collection.
		/// </summary>
		public HmIDCollection GetControlledElementsByDomainElementType(IDomainProject project, int scenarioId, out string errorMessage, HmIDCollection domainElementTypeIDs)
		{
			errorMessage = String.Empty;
			try
			{				
				IScenario scenario = (IScenario)project.DomainDataSet.ScenarioManager.Element(scenarioId);
				int operationalAlternativeId = scenario.AlternativeID((int)AlternativeType.OperationalAlternative);
				IField idahoControlSetField = project.DomainDataSet.FieldManager.SystemRecordField("Operational_IdahoControlSetID", (int)AlternativeType.OperationalAlternative);
				object idahoControlSetId = idahoControlSetField.GetValue(operationalAlternativeId);
				// A missing, non-integer or zero control set ID is normalized to DBNull.Value
				// before it reaches either helper.
				if(!(idahoControlSetId is Int32) || (int)idahoControlSetId == 0)
				{
					idahoControlSetId = DBNull.Value;
				}
				ISupportElementManager simpleControlActionsManager = project.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager);
				IField controlActionTypeField = simpleControlActionsManager.SupportElementField("ControlActionType");
				FilterContextCollection compositeControlActionsFilter = new FilterContextCollection();
				compositeControlActionsFilter.Add(controlActionTypeField, ComparisonOperator.EqualTo, (int)Syrofen.Domain.ControlActions.ControlType.SimpleControlAction);
				bool isControlActionComposite = false;
				// Only the count matters here; the using block disposes the delayed ID collection
				// as soon as it has been read.
				using (IHmIDDelayedCollection compositeControlActionIds = simpleControlActionsManager.SelectElementIDs(new SortContextCollection(), compositeControlActionsFilter))
				{
					isControlActionComposite = compositeControlActionIds.Count > 0;
				}
				// When no control action of that type exists, the NoComposite helper runs;
				// otherwise the WithComposite helper runs.
				if(!isControlActionComposite)
				{
					return this.GetControlledElementsByDomainElementTypeNoComposite(idahoControlSetId, project.DomainDataSet, domainElementTypeIDs);
				}
				return this.GetControlledElementsByDomainElementTypeWithComposite(idahoControlSetId, project.DomainDataSet, domainElementTypeIDs);
			}
			catch(Exception exception)
			{
				errorMessage = exception.Message;
			}
			return new HmIDCollection();

		}

		/// <summary>
		/// Restricts the controlled-element query to the two fixed type IDs listed below.
		/// </summary>
		public HmIDCollection GetControlledPumps(IDomainProject project, int scenarioId, out string errorMessage)
		{
			HmIDCollection desiredDomainElementTypeIds = new HmIDCollection(2);
			desiredDomainElementTypeIds.Add(68);
			desiredDomainElementTypeIds.Add(72);
			return GetControlledElementsByDomainElementType(project, scenarioId, out errorMessage, desiredDomainElementTypeIds);
		}

		/// <summary>
		/// Restricts the controlled-element query to the six fixed type IDs listed below.
		/// </summary>
		public HmIDCollection GetControlledValves(IDomainProject project, int scenarioId, out string errorMessage)
		{
			HmIDCollection desiredDomainElementTypeIds = new HmIDCollection(6);
			desiredDomainElementTypeIds.Add(60);
			desiredDomainElementTypeIds.Add(62);
			desiredDomainElementTypeIds.Add(66);
			desiredDomainElementTypeIds.Add(64);
			desiredDomainElementTypeIds.Add(61);
			desiredDomainElementTypeIds.Add(65);
			return GetControlledElementsByDomainElementType(project, scenarioId, out errorMessage, desiredDomainElementTypeIds);
		}

		/// <summary>
		/// Restricts the controlled-element query to a single fixed type ID.
		/// </summary>
		public HmIDCollection GetControlledPipes(IDomainProject project, int scenarioId, out string errorMessage)
		{
			HmIDCollection desiredDomainElementTypeIds = new HmIDCollection(1);
			desiredDomainElementTypeIds.Add(69);
			return this.GetControlledElementsByDomainElementType(project, scenarioId, out errorMessage, desiredDomainElementTypeIds);
		}

		/// <summary>
		/// Uses the same control-set lookup as the controlled-element query, but always on the
		/// active scenario. It dispatches on whether any control condition has the Composite
		/// condition type. On an exception it returns an empty collection with the message set.
		/// </summary>
		public HmIDCollection GetControllingElements(IDomainProject project, out string errorMessage)
		{
			errorMessage = string.Empty;
			errorMessage = string.Empty;
			try
			{
				int activeScenarioId = project.DomainDataSet.ScenarioManager.ActiveScenarioID;
				IScenario scenario = (IScenario)project.DomainDataSet.ScenarioManager.Element(activeScenarioId);
				int operationalAlternativeId = scenario.AlternativeID((int)AlternativeType.OperationalAlternative);
				IField idahoControlSetField = project.DomainDataSet.FieldManager.SystemRecordField("Operational_IdahoControlSetID", (int)AlternativeType.OperationalAlternative);
				object idahoControlSetId = idahoControlSetField.GetValue(operationalAlternativeId);
				// As above, a missing, non-integer or zero control set ID becomes DBNull.Value.
				if (!(idahoControlSetId is Int32) || (int)idahoControlSetId == 0)
				{
					idahoControlSetId = DBNull.Value;
				}
				ISupportElementManager controlsManager = project.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlConditionElementManager);
				IField conditionTypeField = controlsManager.SupportElementField("ConditionType");
				FilterContextCollection compositeControlsFilter = new FilterContextCollection();
				compositeControlsFilter.Add(conditionTypeField, ComparisonOperator.EqualTo, (int)Syrofen.Domain.Conditions.ConditionType.Composite);
				bool areControlsComposite = false;
				using (IHmIDDelayedCollection compositeControlIds = controlsManager.SelectElementIDs(new SortContextCollection(), compositeControlsFilter))
				{
					areControlsComposite = compositeControlIds.Count > 0;
				}
				if (!areControlsComposite)
				{
					return this.GetControllingElementsNoComposites(idahoControlSetId, project.DomainDataSet);
				}
				return this.GetControllingElementsWithComposites(idahoControlSetId, project.DomainDataSet);
			}
			catch (Exception exception)
			{
				errorMessage = exception.Message;
			}
			return new HmIDCollection();
		}

		/// <summary>
		/// Get fire flow nodes. If nothing selected, all junctions are considered fire flow junctions.
		/// </summary>
		public HmIDCollection GetFireFlowNodes(IDomainProject project, out string errorMessage)
		{
			errorMessage = string.Empty;
			HmIDCollection fireFlowNodes = new HmIDCollection();
			// Stays null if reading the selection set fails, which sends execution to the
			// all-active-nodes branch below.
			object ffSelSetID = null;
			try
			{
				IScenarioManager scenarioManager = project.DomainDataSet.ScenarioManager;
				IScenario scenario = (IScenario)scenarioManager.Element(scenarioManager.ActiveScenarioID);
				int firefLowAlternativeID = scenario.AlternativeID((int)AlternativeType.FireFlowAlternative);

				IAlternativeManager alternativeManager = project.DomainDataSet.AlternativeManager("FireFlow");
				IField ffSelSetField = alternativeManager.SystemRecordField("SystemFireFlowNodesSelectionSet");
				ffSelSetID = ffSelSetField.GetValue(firefLowAlternativeID);
			}
			catch (Exception exception)
			{
				errorMessage = exception.Message;
			}

			// Null, DBNull or an integer 0 all mean that no selection set was chosen.
			if (ffSelSetID == null || ffSelSetID == DBNull.Value || ((ffSelSetID is Int32) && ((int)ffSelSetID) == 0))
			{
				IDomainElementManager junctionManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.IdahoFireFlowNodeManager);
				ISelectableManager selectableJunctionManager = junctionManager;
				// Only nodes flagged active in the active topology are taken, so nodes that are
				// not active in it are left out.
				FilterContext filterIsActiveNode = new FilterContext(junctionManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology"), ComparisonOperator.EqualTo, true);
				FilterContextCollection andActiveNodesFilter = new FilterContextCollection(new IFilterContext[] { filterIsActiveNode });
				IHmIDDelayedCollection activeNodeIds = selectableJunctionManager.SelectElementIDs(new SortContextCollection(), andActiveNodesFilter);           
				fireFlowNodes = new HmIDCollection(activeNodeIds.Count);
				for (int i = 0; i < activeNodeIds.Count; i++)
				{
					fireFlowNodes.Add(activeNodeIds[i]);
				}
			}
			else if (ffSelSetID != null && ffSelSetID != DBNull.Value && ffSelSetID is Int32 && ((int)ffSelSetID) > 0)
			{
				int selectionSetId = (int)ffSelSetID;
				if (project.DomainDataSet.SelectionSetManager.Exists(selectionSetId))
				{
					IField elementsField = project.DomainDataSet.SelectionSetManager.SelectionSetField("SelectionSetElementIDs");
					fireFlowNodes = new HmIDCollection();
					fireFlowNodes.AddRange((HmIDCollection)elementsField.GetValue(selectionSetId));
					// Filter out only junctions and hydrants
					int elementsCount = fireFlowNodes.Count;
					IList removeIndecies = new ArrayList(elementsCount);
					// Indices are gathered from the end toward the start, so later RemoveAt calls
					// hit higher indices first and never shift the positions still to be removed.
					// For example, with five IDs where positions 1 and 3 fail the check, the list
					// holds 3 then 1, and removing 3 leaves position 1 untouched.
					for (int i = elementsCount - 1; i > -1; i--)
					{
						int elementID = fireFlowNodes[i];
						int elementTypeID = project.DomainDataSet.DomainElementTypeID(elementID);
						// Only elements of type 55 or 54 are kept; any other selected element is
						// dropped.
						if (elementTypeID != 55 && elementTypeID != 54)
						{
							removeIndecies.Add(i);
						}
					}
					for (int i = 0; i < removeIndecies.Count; i++)
					{
						fireFlowNodes.RemoveAt((int)removeIndecies[i]);
					}
				}
				else
				{
					fireFlowNodes = new HmIDCollection();
				}	
			}
			else
			{
				fireFlowNodes = new HmIDCollection();
			}
			return fireFlowNodes;
		}

		/// <summary>
		/// Returns IDs from a single node manager whose constituent source flag is true. The
		/// delayed selection is copied into a new collection and then disposed.
		/// </summary>
		public HmIDCollection GetConstituentSourceNodes(IDomainProject project, out string errorMessage)
		{
			errorMessage = String.Empty;
			HmIDCollection constituentSourceNodeIds = new HmIDCollection();
			IDomainElementManager junctionElementManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.BaseIdahoNodeElementManager);
		
			FilterContext junctionfc = new FilterContext(junctionElementManager.DomainElementField("Constituent_IsConstituentSource", "Constituent"), ComparisonOperator.EqualTo, true);
			FilterContextCollection junctionFcc = new FilterContextCollection(new IFilterContext[] {junctionfc});
			IHmIDDelayedCollection junctionIds = junctionElementManager.SelectElementIDs(new SortContextCollection(), junctionFcc);
			constituentSourceNodeIds = new HmIDCollection(junctionIds.Count);
			for (int i = 0; i < junctionIds.Count; i++)
			{
				constituentSourceNodeIds.Add(junctionIds[i]);
			}
			junctionIds.Dispose();
			return constituentSourceNodeIds;
		}

		// get all hyperlinks for all graphical element types
		public HmIDCollection GetNodesWithHyperlinksEx(IDomainProject project, out string errorMessage)
		{
			HmIDCollection elementElementTypeIDs = new HmIDCollection();
			// all point based elements
			elementElementTypeIDs.AddRange(GetElementTypesForShapeType(DomainElementShapeType.Point, project));
			// all misc. elements
			elementElementTypeIDs.AddRange(GetElementTypesForShapeType(DomainElementShapeType.ReferenceNode, project));
			// all elements that use nodes
			elementElementTypeIDs.AddRange(GetElementTypesForShapeType(DomainElementShapeType.Polyline, project));

			return GetElementsWithHyperlinksForTypes(elementElementTypeIDs, project, out errorMessage);
		}

		/// <summary>
		/// Same lookup restricted to polyline-shaped types.
		/// </summary>
		public HmIDCollection GetLinksWithHyperlinksEx(IDomainProject project, out string errorMessage)
		{
			HmIDCollection elementElementTypeIDs = new HmIDCollection();
			elementElementTypeIDs.AddRange(GetElementTypesForShapeType(DomainElementShapeType.Polyline, project));

			return GetElementsWithHyperlinksForTypes(elementElementTypeIDs, project, out errorMessage);
		}

		/// <summary>
		/// Same lookup restricted to polygon-shaped types.
		/// </summary>
		public HmIDCollection GetPolygonsWithHyperlinksEx(IDomainProject project, out string errorMessage)
		{
			HmIDCollection elementElementTypeIDs = new HmIDCollection();
			elementElementTypeIDs.AddRange(GetElementTypesForShapeType(DomainElementShapeType.Polygon, project));

			return GetElementsWithHyperlinksForTypes(elementElementTypeIDs, project, out errorMessage);
		}

		/// <summary>
		/// Uses every domain element type returned by DomainElementTypes(false), regardless of
		/// shape.
		/// </summary>
		public HmIDCollection GetElementsWithHyperlinksEx(IDomainProject project, out string errorMessage)
		{
			DomainElementTypeCollection domainElementTypeCollection = project.DomainDataSet.DomainDataSetType().DomainElementTypes(false);
			HmIDCollection updatedElementTypeIDCollection = new HmIDCollection(domainElementTypeCollection.Count);
			foreach (IDomainElementType type in domainElementTypeCollection)
			{
				updatedElementTypeIDCollection.Add(type.Id);
			}
			return GetElementsWithHyperlinksForTypes(updatedElementTypeIDCollection, project, out errorMessage);
		}

		/// <summary>
		/// Splits the type IDs into batches of at most six and calls the hyperlink query once per
		/// batch, appending each batch's results. With 14 type IDs, the calls cover 6, 6 and then 2
		/// types. An empty list returns at once without any call. Each call overwrites
		/// errorMessage, so only the last batch's message is kept.
		/// </summary>
		private HmIDCollection GetElementsWithHyperlinksForTypes(HmIDCollection elementElementTypeIDs, IDomainProject project, out string errorMessage)
		{
			errorMessage = String.Empty;

			if(elementElementTypeIDs.Count == 0)
			{
				return new HmIDCollection();
			}

			int filtersPerQuery = 6;
			HmIDCollection hyperlinkElementIDs = new HmIDCollection();
			HmIDCollection hyperlinkElementTypeIds = new HmIDCollection(6);
			int index = 0;
			while(index < elementElementTypeIDs.Count)
			{
				hyperlinkElementTypeIds.Add(elementElementTypeIDs[index++]);
				// Count has been incremented prior to evaluation
				if(hyperlinkElementTypeIds.Count == filtersPerQuery || index == elementElementTypeIDs.Count)
				{
					hyperlinkElementIDs.AddRange(this.GetElementsWithHyperlinksByDomainElementType(project, out errorMessage, hyperlinkElementTypeIds, filtersPerQuery));
					// Clearing after each call lets the same collection be refilled for the next
					// batch.
					hyperlinkElementTypeIds.Clear();
				}
			}
			return hyperlinkElementIDs;
		}

		/// <summary>
		/// Filters the data set's domain element types, as listed by DomainElementTypes(false),
		/// down to those whose shape type equals the requested one, keeping their enumeration
		/// order.
		/// </summary>
		private HmIDCollection GetElementTypesForShapeType(DomainElementShapeType shapeType, IDomainProject iproject)
		{
			HmIDCollection elementElementTypeIDs = new HmIDCollection();
			DomainElementTypeCollection typeCollection = iproject.DomainDataSet.DomainDataSetType().DomainElementTypes(false);
			foreach (IDomainElementType type in typeCollection)
			{
				if (type.DomainElementShapeType() == shapeType)
				{
					elementElementTypeIDs.Add(type.Id);
				}
			}

			return elementElementTypeIDs;
		}

		/// <summary>
		/// Maps the drawing query type to a fixed list of type IDs and a batch size, then makes a
		/// single hyperlink query. A query type with no matching case passes an empty list with the
		/// default batch size of 6.
		/// </summary>
		public HmIDCollection GetPipesWithHyperlinks(DrawingQueryType queryType, IDomainProject project, out string errorMessage)
		{
			errorMessage = String.Empty;				
			int filtersPerQuery = 6;
			HmIDCollection levelTwoElementTypeIds = new HmIDCollection(1);
			switch (queryType)
			{
				case DrawingQueryType.PipesWithHyperlinks:
					levelTwoElementTypeIds.Add(69);
					break;
				
				case DrawingQueryType.PipesWithHyperlinks_Zendadex:
					levelTwoElementTypeIds.Add(3);
					levelTwoElementTypeIds.Add(14);
					break;
				
				case DrawingQueryType.PipesWithHyperlinks_CSD:
					levelTwoElementTypeIds.Add(3);
					break;
				
				case DrawingQueryType.PipesWithHyperlinks_SWRG:
					levelTwoElementTypeIds.Add(3);
					levelTwoElementTypeIds.Add(4);
					levelTwoElementTypeIds.Add(10);
					filtersPerQuery = 10;
					break;
				
				case DrawingQueryType.PipesWithHyperlinks_Melrevik:
					levelTwoElementTypeIds.Add(3);
					levelTwoElementTypeIds.Add(4);
					levelTwoElementTypeIds.Add(10);
					levelTwoElementTypeIds.Add(14);
					filtersPerQuery = 10;
					break;

				case DrawingQueryType.PipesWithHyperlinks_Gas:
					levelTwoElementTypeIds.Add(603);
					filtersPerQuery = 4;
					break;

				}
			return GetElementsWithHyperlinksByDomainElementType(project, out errorMessage, levelTwoElementTypeIds, filtersPerQuery);			
		}

		/// <summary>
		/// Sorts the fixed type IDs for the chosen query type into up to four buckets, each of
		/// which may hold several type IDs. Only non-empty buckets are queried, all with the same
		/// batch size. The results are concatenated in a fixed bucket order.
		/// </summary>
		public HmIDCollection GetNodesWithHyperlinks(DrawingQueryType queryType, IDomainProject project, out string errorMessage)
		{			
			errorMessage = String.Empty;
			HmIDCollection reservoirPressureElements = new HmIDCollection();
			HmIDCollection junctionTankHydrantPumpStationElements = new HmIDCollection();
			HmIDCollection supportPressureAndScadaRTUElements = new HmIDCollection();
			HmIDCollection tankPumpStationReservoirElements = new HmIDCollection();
			int filtersPerQuery = 6;


			// First collect all the domain element types per node type
			// depending on the query type.
			switch (queryType)
			{				
				case DrawingQueryType.NodesWithHyperlinks:
					supportPressureAndScadaRTUElements.Add(60);
					supportPressureAndScadaRTUElements.Add(62);
					supportPressureAndScadaRTUElements.Add(66);
					supportPressureAndScadaRTUElements.Add(64);
					supportPressureAndScadaRTUElements.Add(61);
					supportPressureAndScadaRTUElements.Add(65);
					junctionTankHydrantPumpStationElements.Add(54);
					junctionTankHydrantPumpStationElements.Add(55);
					junctionTankHydrantPumpStationElements.Add(56);
					junctionTankHydrantPumpStationElements.Add(52);
					junctionTankHydrantPumpStationElements.Add(68);
					junctionTankHydrantPumpStationElements.Add(72);
					tankPumpStationReservoirElements.Add(71);
					tankPumpStationReservoirElements.Add(70);
					break;
				case DrawingQueryType.NodesWithHyperlinks_Zendadex:
					reservoirPressureElements.Add(1);
					reservoirPressureElements.Add(15);
					reservoirPressureElements.Add(5);
					reservoirPressureElements.Add(810);
					junctionTankHydrantPumpStationElements.Add(12);
					junctionTankHydrantPumpStationElements.Add(13);
					junctionTankHydrantPumpStationElements.Add(68);
					junctionTankHydrantPumpStationElements.Add(72);
					junctionTankHydrantPumpStationElements.Add(301);
					junctionTankHydrantPumpStationElements.Add(800);
					break;
				case DrawingQueryType.NodesWithHyperlinks_CSD:
					reservoirPressureElements.Add(2);
					reservoirPressureElements.Add(1);
					reservoirPressureElements.Add(5);
					reservoirPressureElements.Add(15);
					reservoirPressureElements.Add(800);
					reservoirPressureElements.Add(810);
					break;
				case DrawingQueryType.NodesWithHyperlinks_SWRG:
					reservoirPressureElements.Add(2);
					reservoirPressureElements.Add(1);
					reservoirPressureElements.Add(5);
					reservoirPressureElements.Add(8);
					reservoirPressureElements.Add(9);
					reservoirPressureElements.Add(12);
					reservoirPressureElements.Add(68);
					reservoirPressureElements.Add(800);
					reservoirPressureElements.Add(810);
					filtersPerQuery = 12;
					break;
				case DrawingQueryType.NodesWithHyperlinks_Melrevik:
					reservoirPressureElements.Add(2);
					reservoirPressureElements.Add(1);
					reservoirPressureElements.Add(5);
					reservoirPressureElements.Add(8);
					reservoirPressureElements.Add(9);
					reservoirPressureElements.Add(12);
					reservoirPressureElements.Add(68);
					reservoirPressureElements.Add(13);
					reservoirPressureElements.Add(15);
					reservoirPressureElements.Add(800);
					reservoirPressureElements.Add(810);
					filtersPerQuery = 12;
					break;
				// The two pipe query types, like any other unmatched type, leave every bucket
				// empty, so no query runs and the result is empty.
				case DrawingQueryType.PipesWithHyperlinks_SWRG:
					break;
				case DrawingQueryType.PipesWithHyperlinks_Melrevik:
					break;
			}
			
			HmIDCollection reservoirPressureIds = new HmIDCollection();
			HmIDCollection junctionTankHydrantPumpStationIds = new HmIDCollection();
			HmIDCollection supportPressureAndScadaRTUIds = new HmIDCollection();
			HmIDCollection tankPumpStationReservoirIds = new HmIDCollection();

			// Each call replaces errorMessage, so after several buckets only the last queried
			// bucket's message survives.
			if (supportPressureAndScadaRTUElements.Count > 0)
			{
				supportPressureAndScadaRTUIds = GetElementsWithHyperlinksByDomainElementType(project, out errorMessage, supportPressureAndScadaRTUElements, filtersPerQuery);
			}

			if (junctionTankHydrantPumpStationElements.Count > 0)
			{
				junctionTankHydrantPumpStationIds = GetElementsWithHyperlinksByDomainElementType(project, out errorMessage, junctionTankHydrantPumpStationElements, filtersPerQuery);
			}

			if (tankPumpStationReservoirElements.Count > 0)
			{
				tankPumpStationReservoirIds = GetElementsWithHyperlinksByDomainElementType(project, out errorMessage, tankPumpStationReservoirElements, filtersPerQuery);
			}

			if (reservoirPressureElements.Count > 0)
			{
				reservoirPressureIds = GetElementsWithHyperlinksByDomainElementType(project, out errorMessage, reservoirPressureElements, filtersPerQuery);
			}

			HmIDCollection allHyperlinkIds = new HmIDCollection();
			allHyperlinkIds.AddRange(supportPressureAndScadaRTUIds);
			allHyperlinkIds.AddRange(junctionTankHydrantPumpStationIds);
			allHyperlinkIds.AddRange(tankPumpStationReservoirIds);
			allHyperlinkIds.AddRange(reservoirPressureIds);

			return allHyperlinkIds;
		}
		
		/// <summary>
		/// Checks each fire flow node's result for whether it satisfies the fire flow constraints.
		/// A node is added only when the value is a boolean false; null, DBNull or non-boolean
		/// results are skipped. An exception stops the scan but keeps the nodes found so far.
		/// </summary>
		public HmIDCollection GetFailedFireFlowConstraints(IDomainProject project, out string errorMessage)
		{
			errorMessage = string.Empty;

			HmIDCollection failedFireFlowConstraintsCollection = new HmIDCollection();

			// The result field is fetched before the node list so that every node is read through
			// the same field.
			IField ffResult = project.DomainDataSet.FieldManager.ResultField("IdahoFireFlowResults_SatisfiesFireFlowConstraints", "EpaNetEngine", "IdahoFireFlowResults");
			
			// Need to consider only fire flow nodes:
			HmIDCollection ffNodes = GetFireFlowNodes(project, out errorMessage);
			
			HmIDCollection.IHmIDCollectionEnumerator ffEnum = ffNodes.GetEnumerator();
			try
			{
				while (ffEnum.MoveNext())
				{
					object resultValue = ffResult.GetValue(ffEnum.Current);
					if (resultValue is bool && !((bool)resultValue))
					{
						failedFireFlowConstraintsCollection.Add(ffEnum.Current);
					}
				}
			}
			catch (Exception exception)
			{
				errorMessage = exception.Message;
			}
			return failedFireFlowConstraintsCollection;
		}
		
		/// <summary>
		/// Returns the overtopping Channel IDs with analysis results.
		/// </summary>
		public HmIDCollection GetOvertoppingChannels(IDomainProject project, out string errorMessage)
		{
			// Reports conduits whose upstream or downstream bounding depth exceeds the conduit
			// height. Irregular shapes use the value from GetIrregularChannelHeightInInches, and
			// round or egg shapes use the rise. All other shapes are skipped, and any exception
			// ends the scan with the message set.
			errorMessage = string.Empty;
			HmIDCollection elementIds = new HmIDCollection();
			IDomainElementManager conduitElementManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
			
			try
			{
				IField conduitShapeField = conduitElementManager.DomainElementField("ConduitShape", "Physical");
				IUnitizedField conduitRiseField = (IUnitizedField)conduitElementManager.DomainElementField("ConduitRise", "Physical");
				IUnitizedField depthInField = (IUnitizedField) conduitElementManager.ResultField("BoundingDepthResults_DepthIn", "BoundingDepthResults");
				// If the active scenario has no depth results, the method returns an empty
				// collection before touching any conduit.
				if (!((IResultField)depthInField).HasResults(project.DomainDataSet.ScenarioManager.ActiveScenarioID))
				{
					return new HmIDCollection();
				}
				IUnitizedField depthOutField = (IUnitizedField) conduitElementManager.ResultField("BoundingDepthResults_DepthOut", "BoundingDepthResults");

				// Rise and both depths are read in inches so the comparisons below use one unit;
				// for example, a 24 in rise with a 25 in inlet depth marks the conduit.
				conduitRiseField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
				depthInField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
				depthOutField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
				HmIDCollection conduitElementIds = conduitElementManager.ElementIDs();

				double conduitHeight = 0;
				double upstreamDepth = 0;
				double downstreamDepth = 0;
				foreach(int elementId in conduitElementIds)
				{
					bool applicableConduitShape = false;
					int conduitShape = (int)conduitShapeField.GetValue(elementId);
					switch(conduitShape)
					{
						case (int)Syrofen.Domain.ConduitShapeType.Irregular:
							conduitHeight = GetIrregularChannelHeightInInches(elementId, conduitElementManager);
							applicableConduitShape = true;
							break;
						case (int)Syrofen.Domain.ConduitShapeType.RegularRound:
						case (int)Syrofen.Domain.ConduitShapeType.RegularEggShape:
							conduitHeight = conduitRiseField.GetDoubleValue(elementId);
							applicableConduitShape = true;
							break;
						default:
							applicableConduitShape = false;
							break;
					}
					if (applicableConduitShape)
					{
						upstreamDepth = depthInField.GetDoubleValue(elementId);
						downstreamDepth = depthOutField.GetDoubleValue(elementId);
						// The comparison is strict, so a depth equal to the height does not count.
						if ((upstreamDepth > conduitHeight) || (downstreamDepth > conduitHeight))
						{
							elementIds.Add(elementId);
						}
					}
				}
			}

			catch(Exception exception)
			{
				errorMessage = exception.Message;
			}
			return elementIds;
		}

		/// <summary>
		/// Reads the irregular channel's elevation records, sorts the collection built from them,
		/// and returns the last entry cast to double. With no records it returns 0, so in the
		/// caller any positive depth on that channel exceeds the height.
		/// </summary>
		private double GetIrregularChannelHeightInInches(int conduitElementId, IDomainElementManager conduitElementManager)
		{
			ICollectionFieldListManager irregularChannelCollectionManager = (ICollectionFieldListManager)conduitElementManager.DomainElementField("IrregularChannelCollection", "Physical").GetValue(conduitElementId);
			IUnitizedField elevationField = (IUnitizedField)irregularChannelCollectionManager.Field("IrregularChannelCollection_Elevation");
			IDictionary elevationsPerRecord = elevationField.GetValues();
			ArrayList finalElevations = new ArrayList();
			if (elevationsPerRecord.Count > 0)
			{
				finalElevations = new ArrayList(elevationsPerRecord);
				finalElevations.Sort();
			}
			else
			{
				return 0;
			}
			return (double)finalElevations[finalElevations.Count - 1];

		}

		/// <summary>
		/// Returns surcharged Pipe IDs with analysis results.
		/// </summary>
		public HmIDCollection GetSurchargedPipes(IDomainProject project, bool shouldCheckAllTimeSteps, out string errorMessage)
		{
			errorMessage = string.Empty;
			HmIDCollection elementIds = new HmIDCollection();
			IDomainElementManager conduitElementManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
			ISupportElementManager catalogConduitManager = project.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);
			
			try
			{
				IField conduitTypeField = conduitElementManager.DomainElementField("ConduitType", "Physical");
				IField conduitShapeField = conduitElementManager.DomainElementField("ConduitShape", "Physical");
				IField catalogPipeTypeCatalogPipeIdField = conduitElementManager.DomainElementField("CatalogPipeType_CatalogPipeID", "Physical");
				IUnitizedField conduitDiameterField = (IUnitizedField)conduitElementManager.DomainElementField("ConduitDiameter", "Physical");
				IUnitizedField conduitRiseField = (IUnitizedField)conduitElementManager.DomainElementField("ConduitRise", "Physical");
				IUnitizedField depthInField = (IUnitizedField) conduitElementManager.ResultField("BoundingDepthResults_DepthIn", "BoundingDepthResults");
				if (!((IResultField)depthInField).HasResults(project.DomainDataSet.ScenarioManager.ActiveScenarioID))
				{
					return new HmIDCollection();
				}
				IUnitizedField depthOutField = (IUnitizedField) conduitElementManager.ResultField("BoundingDepthResults_DepthOut", "BoundingDepthResults");
				// Every length field, both on conduits and in the catalog, is switched to inches
				// so heights and depths are comparable.
				conduitDiameterField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
				conduitRiseField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
				depthInField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
				depthOutField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
				IField catalogShapeField = catalogConduitManager.SupportElementField("CatalogConduitShape");
				IUnitizedField catalogDiameterField = (IUnitizedField)catalogConduitManager.SupportElementField("CatalogConduitDiameter");
				IUnitizedField catalogRiseField = (IUnitizedField)catalogConduitManager.SupportElementField("CatalogConduitRise");
				catalogDiameterField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
				catalogRiseField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
				HmIDCollection conduitElementIds = conduitElementManager.ElementIDs();

				double conduitHeight = 0;
				double upstreamDepth = 0;
				double downstreamDepth = 0;
				IResultField depthInResultField = (IResultField)depthInField;
				IResultField depthOutResultField = (IResultField)depthOutField;

				foreach(int elementId in conduitElementIds)
				{
					// First get the Height to check against
					if ((int)conduitTypeField.GetValue(elementId) == 0) // Standard
					{
						// Shape code 2 uses the diameter, while codes 3 and 5 use the rise.
						int conduitShape = (int)conduitShapeField.GetValue(elementId);
						switch (conduitShape)
						{
							case 2:
								conduitHeight = conduitDiameterField.GetDoubleValue(elementId);
								break;
							case 3:
							case 5:
								conduitHeight = conduitRiseField.GetDoubleValue(elementId);
								break;
						}
					}
					else 
					{
						// Non-standard conduits are measured from their catalog record, looked up
						// through the catalog pipe ID stored on the conduit.
						int catalogPipeId = (int)catalogPipeTypeCatalogPipeIdField.GetValue(elementId);
						int catalogConduitShapeType = (int) catalogShapeField.GetValue(catalogPipeId);
						switch (catalogConduitShapeType)
						{
							case (int)CatalogConduitShape.Circular:
							conduitHeight = catalogDiameterField.GetDoubleValue(catalogPipeId);
								break;
							// For all custom shapes:
							case (int)CatalogConduitShape.CustomPipe:
							case (int)CatalogConduitShape.CustomHorizontalEllipse:
							case (int)CatalogConduitShape.CustomArchular:
								conduitHeight = catalogRiseField.GetDoubleValue(catalogPipeId);
								break;
							default:
								break;

						}
					}

					// Now check acutal results
					
					if (!shouldCheckAllTimeSteps)
					{
						upstreamDepth = depthInField.GetDoubleValue(elementId);
						downstreamDepth = depthOutField.GetDoubleValue(elementId);
						if ((upstreamDepth > conduitHeight) || (downstreamDepth > conduitHeight))
						{
							elementIds.Add(elementId);
						}
					}
					// Range
					else
					{
						// Upstream depths over time are scanned first, and the first value above
						// the height adds the element and stops the scan. For example, with a
						// height of 12 and depths 10, 12 and 12.5, the element is added at the
						// third step.
						double[] dept = (double[]) ((IResultTimeVariantField)depthInResultField).GetValuesOverTime(elementId, project.DomainDataSet.ScenarioManager.ActiveScenarioID);
						bool surchargeFound = false;
						for (int resultTimeIndex = 0; resultTimeIndex < dept.Length; resultTimeIndex++)
						{
							upstreamDepth = dept[resultTimeIndex];
							if (upstreamDepth > conduitHeight)
							{
								elementIds.Add(elementId);
								surchargeFound = true;
								break;
							}
						}
						// only check the downstream node if the upstream node was not surcharged:
						if (!surchargeFound)
						{
							double[] deptStream = (double[]) ((IResultTimeVariantField)depthOutResultField).GetValuesOverTime(elementId, project.DomainDataSet.ScenarioManager.ActiveScenarioID);
							for (int resultTimeIndex = 0; resultTimeIndex < dept.Length; resultTimeIndex++)
							{
								downstreamDepth = deptStream[resultTimeIndex];
								if (downstreamDepth > conduitHeight)
								{
									elementIds.Add(elementId);
									break;
								}
							}
						}
						
						
						
					}
				}
			}

			catch(Exception exception)
			{
				errorMessage = exception.Message;
			}
			return elementIds;
		}

		#endregion
  }
}
#pragma warning restore 1591

using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping;
using Syrofen.Mapping.Support;
using Syrofen.Network;
using Syrofen.NetworkBuilder;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Domain
{
	public partial class PredefinedQueries : IPredefinedQueries
	{
		/// <summary>
		/// Determines the elements that are pond filling or emptying
		/// </summary>
		/// <param name="forFilling">True if looking for pond filling, False if looking for pond emptying</param>
		/// <param name="returnCollection">the collection of elements that we are going to return</param>
		/// <param name="currentTimeInHours">the current transient time</param>
		/// <param name="enumerator">the enumerator that checks each pond decant time</param>
		internal void GetPondFillingEmptyingResults(bool forFilling, HmIDCollection returnCollection, double currentTimeInHours, IHmIDToDoubleDictionaryEnumerator enumerator)
		{
			// The enumerator maps element ids to decant times in hours. Filling keeps times later
			// than now and emptying keeps times earlier than now, so a time exactly equal to now
			// is in neither result.
			while (enumerator.MoveNext())
			{
				if (forFilling)
				{
					if (enumerator.DoubleValue > currentTimeInHours)
					{
						returnCollection.Add(enumerator.Int32Key);
					}
				}
				else
				{
					if (enumerator.DoubleValue < currentTimeInHours)
					{
						returnCollection.Add(enumerator.Int32Key);
					}
				}
			}
		}
		
		/// <summary>
		/// returns an array of watershed elements id that are receeding flow.
		/// </summary>
		/// <returns>An array of element id if any, empty array if none.</returns>
		internal HmIDCollection GetWatershedsWithReceedingFlow(IDomainProject project, out string errorMessage, bool forReceedingFlow)
		{
			errorMessage = string.Empty;
			HmIDCollection returnCollection = new HmIDCollection();
			IHmIDDelayedCollection useCollection = null;
			try
			{
				IDomainElementManager drainageDomainElementManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.Hydrologic);
				int activeScenarioID = project.DomainDataSet.ScenarioManager.ActiveScenarioID;
                // The field is cast without a null check, so a missing field raises an exception
                // that ends up in errorMessage instead of propagating.
                IResultField timeToPeakField = (IResultField)drainageDomainElementManager.ResultField("HydrographResults_TimeToPeak", "HydrographResults");
				// if we dont have time to peak field there is no time to peak results
				if (timeToPeakField.HasResults(activeScenarioID))
				{
					INumericalEngine numEngine = project.DomainDataSet.NumericalEngine("PondPackNumericalEngine");
					double[] timeSteps = numEngine.ResultDataConnection.TimeStepsInSeconds(activeScenarioID);
					// The active time step is used as an index into timeSteps, so it must lie
					// within the array bounds; otherwise the caught exception leaves the
					// collection empty and sets errorMessage.
					int activeTimeStepIndex = ((IScenario)project.DomainDataSet.ScenarioManager.Element(activeScenarioID)).ActiveTimeStep;
					// Time steps are stored in seconds and time to peak in hours, so the step is
					// divided by 3600; a step at 5400 s gives 1.5 h.
					double currentTimeInHours = timeSteps[activeTimeStepIndex] / 3600;
					FilterContextCollection timeToPeakContext = new FilterContextCollection();
					// Receding means the peak has already passed, so time to peak at or before the
					// current time is kept; rising keeps peaks strictly after it, and a peak
					// exactly at the current time counts as receding.
					if (forReceedingFlow)
					{
                        timeToPeakContext.Add(timeToPeakField, ComparisonOperator.LessThanOrEqualTo, currentTimeInHours);
					}
					else
					{
                        timeToPeakContext.Add(timeToPeakField, ComparisonOperator.GreaterThan, currentTimeInHours);
					}
					
					useCollection = drainageDomainElementManager.SelectElementIDs(new SortContextCollection(), timeToPeakContext);
					if (useCollection != null)
					{
						// The selected ids are copied into the collection being returned before
						// the finally block disposes the selection they came from.
						returnCollection.AddRange((HmIDCollection)useCollection);
					}
				}
			}
			catch (Exception ex)
			{
				// Failures are reported through errorMessage, and the caller still gets an empty
				// or partly filled collection rather than an exception.
				errorMessage = ex.Message;
			}
			finally
			{
				// This runs on success and on failure; useCollection stays null when no results
				// exist, so disposal has to tolerate null.
				DisposeLibrary.SafeDispose(ref useCollection);
			}
			return returnCollection;
		}
		
		/// <summary>
		/// Utility method for the GetIsolatedResults methods. This checks the LinkManager to see
		/// if there are any lateral objects associated with an isolated drainage results and adds
		/// them to the connectedIDs of the IsolatedResults
		/// </summary>
		/// <param name="links">the collection of link IDs</param>
		/// <param name="dataSet">the domainDataSet used</param>
		/// <param name="connectedIds">the connectedIDs of the IsolatedResults</param>
		private void AddLateralToIsolatedResults(HmIDCollection links, IDomainDataSet dataSet, HmIDCollection connectedIds)
		{
			// loop thru all the links in the given collection
			foreach (int linkID in links)
			{
				// if the links is a drainage - lateral object
				// check to see if it is active
				// if it is and it is not yet in the connectedIDs, add it
				if (dataSet.DomainElementTypeID(linkID) == (int)DomainElementType.DrainageLink)
				{
					// The same field is fetched again for every drainage link and is read as a
					// bool, so the value must be non-null.
					IField isActiveField = dataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.DrainageLink);
					if ((bool)isActiveField.GetValue(linkID) == true)
					{
						// The check keeps connectedIds free of duplicates when a lateral is
						// reached from more than one link.
						if (!connectedIds.Contains(linkID))
						{
							connectedIds.Add(linkID);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Returns a collection of all outflow elements
		/// </summary>
		/// <returns>outflow element ids</returns>
		public static HmIDCollection FindAllOutflowElements(IDomainProject project)
		{
			IDomainElementManager manager = project.DomainDataSet.DomainElementManager((int)DomainElementType.Hydrologic);
			HmIDCollection catchmentsIds = manager.ElementIDs();
			HmIDCollection outflowIds = new HmIDCollection(catchmentsIds.Count);
			IField outflowNodeField = manager.DomainElementField("Hydrologic_OutflowNode", "Hydrologic");
			foreach (int catchmentId in catchmentsIds)
			{
				// A catchment with no outflow node reads as null and is skipped, so the result can
				// be shorter than the number of catchments and may repeat a node shared by several
				// catchments.
				object outflowNodeId = outflowNodeField.GetValue(catchmentId);
				if (outflowNodeId != null)
				{
					outflowIds.Add((int)outflowNodeId);
				}
			}
			return outflowIds;
		}
		
		/// <summary>
		/// Returns a collection of all catchments that do not have an associated outflow element
		/// </summary>
		/// <returns>catchment ids</returns>
		public static HmIDCollection GetAllCatchmentsWithoutOutflowElements(IDomainProject project)
		{
			IDomainElementManager manager = project.DomainDataSet.DomainElementManager((int)DomainElementType.Hydrologic);
			HmIDCollection catchmentsIds = manager.ElementIDs();
			HmIDCollection outflowIds = new HmIDCollection(catchmentsIds.Count);
			IField outflowNodeField = manager.DomainElementField("Hydrologic_OutflowNode", "Hydrologic");
			foreach (int catchmentId in catchmentsIds)
			{
				object outflowNodeId = outflowNodeField.GetValue(catchmentId);
                // This is the complement of FindAllOutflowElements: it returns catchment ids, not
                // node ids.
                if (outflowNodeId == null)
				{
					outflowIds.Add(catchmentId);
				}
			}
			return outflowIds;
		}
		
		/// <summary>
		/// Maps each catchment to the best outflow node, or to the best pond when no node candidate
		/// is found. The value is -1 when neither exists, and a duplicate catchment id would make
		/// Add throw.
		/// </summary>
		public static Dictionary<int, int> GetCatchmentsToOutflowCandidates(IDomainProject project, HmIDCollection catchmentIds)
		{
			HmIDToObjectHashtable outfallCoordinates;
			Dictionary<int, IField> invertElevationFields;
			// Candidates and their elevation fields are gathered once and then reused for every
			// catchment.
			GetOutflowNodeCandidates(project, out outfallCoordinates, out invertElevationFields);
			IDomainElementManager manager = project.DomainDataSet.DomainElementManager((int)DomainElementType.Hydrologic);
			IField coordinateField = manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
			HmIDToObjectHashtable catchmentCoordinates = (HmIDToObjectHashtable)coordinateField.GetValues(catchmentIds);
			Dictionary<int, int> bestOutflowCandidates = new Dictionary<int, int>(catchmentIds.Count);

			foreach (int catchmentId in catchmentIds)
			{
				// -- compute outflow nodes
				GeometryPoint[] catchmentVertices = ((GeometryPoint[][])catchmentCoordinates[catchmentId])[0];
				int bestOutflowNodeCandidateId = GetBestOutflowNodeCandidateId(project, catchmentVertices, outfallCoordinates, invertElevationFields);
				// -- handle results
				if (bestOutflowNodeCandidateId == -1)
				{
					// -- no outflow node candidates, check outflow pond candidates
					bestOutflowNodeCandidateId = GetBestOutflowPondCandidateId(project, catchmentVertices);
				}
				bestOutflowCandidates.Add(catchmentId, bestOutflowNodeCandidateId);
			}
			return bestOutflowCandidates;
		}
		
		/// <summary>
		/// Gets outflow node candidates
		/// </summary>
		private static void GetOutflowNodeCandidates(IDomainProject project, out HmIDToObjectHashtable coordinates, out Dictionary<int, IField> invertElevationFields)
		{
			IDomainElementManager junctionManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.IdahoJunctionElementManager);
			IDomainElementManager pipeManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.IdahoPipeElementManager);
			IDomainElementManager outfallManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.OutfallElementManager);
			IDomainElementManager weirManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.Weir);
			IDomainElementManager orificeManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.BaseOrifice);
			IDomainElementManager wetWellManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.WetWellElementManager);
			// This sum only presizes the collections; candidates are added type by type in the
			// order below.
			int batchSize = (junctionManager.Count + pipeManager.Count + outfallManager.Count + weirManager.Count + orificeManager.Count + wetWellManager.Count);
			HmIDCollection candidates = new HmIDCollection(batchSize);
			invertElevationFields = new Dictionary<int, IField>(batchSize);
			AddOutflowNodeCandidates(ref candidates, ref invertElevationFields, junctionManager, false);
			AddOutflowNodeCandidates(ref candidates, ref invertElevationFields, pipeManager, false);
			AddOutflowNodeCandidates(ref candidates, ref invertElevationFields, outfallManager, false);
			AddOutflowNodeCandidates(ref candidates, ref invertElevationFields, weirManager, false);
			AddOutflowNodeCandidates(ref candidates, ref invertElevationFields, orificeManager, false);
			// Wet wells have no invert, so their tank base elevation stands in for it when
			// comparing candidates.
			AddOutflowNodeCandidates(ref candidates, ref invertElevationFields, wetWellManager, true);
			IDomainElementManager callOutManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.Callout);
			IField calloutCoordinateField = callOutManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
			// Candidate point coordinates are read through the callout geometry field for the ids
			// of every candidate type.
			coordinates = (HmIDToObjectHashtable)calloutCoordinateField.GetValues(candidates);
		}
		
		/// <summary>
		/// Adds manager to list of outflow node candidates and invert elevation fields
		/// </summary>
		private static void AddOutflowNodeCandidates(ref HmIDCollection nodeCandidates, ref Dictionary<int, IField> invertElevationFields, IDomainElementManager manager, bool isWetWell)
		{
			HmIDCollection managerIds = manager.ElementIDs();
			nodeCandidates.AddRange(managerIds);
			string fieldName;
			if (isWetWell)
			{
				fieldName = "Physical_TankBaseElevation";
			}
			else
			{
				fieldName = "Physical_InvertElevation";
			}
			IField elevationField = manager.DomainElementField(fieldName, "Physical");
			foreach (int managerId in managerIds)
			{
				// Add throws if the same id comes from two managers, so ids must be unique across
				// these element types.
				invertElevationFields.Add(managerId, elevationField);
			}
		}
		
		/// <summary>
		/// Gets the outflow node id with the lowest invert elevation
		/// that is contained within the polygon. If none of the nodes
		/// are contained within the polygon, gets the node with the
		/// closest centroid to the point.
		/// </summary>
		private static int GetBestOutflowNodeCandidateId(IDomainProject project, GeometryPoint[] catchmentVertices, HmIDToObjectHashtable candidateCoordinates, Dictionary<int, IField> candidateInvertElevationFields)
		{
			// The caller treats -1 as meaning no node was found and falls back to ponds.
			if (candidateCoordinates.Count == 0)
			{
				// -- no outflow node candidates, check outflow pond candidates
				return -1;
			}
			GeometryPoint catchmentCentroid;
			double catchmentArea;
			bool areaCalculated = MathLibrary.CalculatePolygonAreaAndCentroid(catchmentVertices, out catchmentArea, out catchmentCentroid);
			// A degenerate polygon can make the area calculation fail, and then a simpler center
			// point is used for the distance test.
			if (!areaCalculated)
			{
				// -- failed to calculate the area & centroid of the polygon, just try to find a center point on which it is safter to calculate 'distance to midpoint'
				// -- in cases where polygons get real wobbly due to a small number of points/nodes in the polygon.
				catchmentCentroid = MathLibrary.CalculatePolygonCenterPoint(catchmentVertices);
			}
			GeometryPoint candidateCoordinate;
			double candidateInvertElevation;
			int bestCandidate = -1;
			bool nodeWithinCatchment = false;
			double bestInvertElevation = double.PositiveInfinity;
			double smallestDistanceToCentroid = double.PositiveInfinity;
			foreach (int currentCandidateId in candidateCoordinates.Keys)
			{
				candidateCoordinate = (GeometryPoint)candidateCoordinates[currentCandidateId];
				// The cheap bounding box test runs first, so the exact point-in-polygon test only
				// runs for points inside the box.
				if (MathLibrary.GetPolygonBoundingBox(catchmentVertices).Contains(candidateCoordinate) && MathLibrary.IsPointInPolygon(candidateCoordinate, catchmentVertices))
				{
					// -- node within catchment
					candidateInvertElevation = (double)candidateInvertElevationFields[currentCandidateId].GetValue(currentCandidateId);
					// -- nodes farther out might also be within the catchment,
					// so let's check that the invert elevation is the lowest one
					// and assign it as the best outflow node candidate
					if (nodeWithinCatchment)
					{
						if (candidateInvertElevation < bestInvertElevation)
						{
							bestCandidate = currentCandidateId;
							bestInvertElevation = candidateInvertElevation;
						}
					}
					else
					{
						bestCandidate = currentCandidateId;
						nodeWithinCatchment = true;
						bestInvertElevation = candidateInvertElevation;
					}
				}
				else if (nodeWithinCatchment == false)
				{
					double distanceToCentroid = MathLibrary.CalculateLineLength(catchmentCentroid, candidateCoordinate);
					if (distanceToCentroid < smallestDistanceToCentroid)
					{
						bestCandidate = currentCandidateId;
						smallestDistanceToCentroid = distanceToCentroid;
					}
				}
			}
			return bestCandidate;
		}
		
		/// <summary>
		/// Gets the outflow pond candidate id with the largest area
		/// that intersects with the catchment.
		/// </summary>
		private static int GetBestOutflowPondCandidateId(IDomainProject project, GeometryPoint[] catchmentVertices)
		{
			IDomainElementManager pondManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.PondElementManager);
			IField pondCoordinatesField = pondManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
			HmIDToObjectHashtable pondCoordinates = (HmIDToObjectHashtable)pondCoordinatesField.GetValues();
			// No ponds gives -1, which the caller stores as the catchment's candidate.
			if (pondCoordinates.Count == 0)
			{
				return -1;
			}
			int bestCandidate = -1;
			bool pondIntersectingCatchment = false;
			double maxIntersectionArea = double.NegativeInfinity;
			double smallestDistanceToCatchment = double.PositiveInfinity;
			foreach (int pondId in pondCoordinates.Keys)
			{
				GeometryPoint[] pondCoordinate = ((GeometryPoint[][])pondCoordinates[pondId])[0];
				// -- check for intersection with catchment polygon
				bool intersects = MathLibrary.DoPolygonsIntersect(catchmentVertices, pondCoordinate);
				if (intersects)
				{
					// -- ponds with intersections get preferred
					// find out the area of the intersection
					GeometryPoint[] intersectionCoordinates = GeometryLibrary.GetPolygonIntersection(catchmentVertices, pondCoordinate);
					double intersectionArea = MathLibrary.CalculatePolygonArea(intersectionCoordinates);
					// assign catchment to the outflow pond candidate with the largest intersection area
					if (pondIntersectingCatchment)
					{
						if (intersectionArea > maxIntersectionArea)
						{
							bestCandidate = pondId;
							maxIntersectionArea = intersectionArea;
						}
					}
					else
					{
						bestCandidate = pondId;
						pondIntersectingCatchment = true;
						maxIntersectionArea = intersectionArea;
					}
				}
                // check for closest bounding pond
                else if (pondIntersectingCatchment == false)
				{
					double distanceToCatchment = MathLibrary.CalculateShortestDistanceBetweenNonIntersectingPolygons(catchmentVertices, pondCoordinate);
					if (distanceToCatchment < smallestDistanceToCatchment)
					{
						bestCandidate = pondId;
						smallestDistanceToCatchment = distanceToCatchment;
					}
				}
			}
			return bestCandidate;
		}
		
		/// <summary>
		/// Returns the elements upstream of the given element that do not have results.
		/// </summary>
		public HmIDCollection GetTraceUpstreamIdsWithoutResults(IDomainProject project, int downstreamElementId)
		{
			return GetTraceUpstreamDownstreamIDs(project, DrawingQueryType.TraceUpstreamIdsWithoutResults, downstreamElementId);
		}
		
		/// <summary>
		/// Returns the elements downstream of the given element that do not have results.
		/// </summary>
		public HmIDCollection GetTraceDownstreamIdsWithoutResults(IDomainProject project, int upstreamElementId)
		{
			return GetTraceUpstreamDownstreamIDs(project, DrawingQueryType.TraceDownstreamIdsWithoutResults, upstreamElementId);
		}
		
		/// <summary>
		/// Protected function to simplify the extraction of the getTraceUpstreamDownstreamResultsQuery
		/// queryParameters and ensure that only a single element ID is returned.  If the queryParameters
		/// argument is not set or is found to have more than one element then a zero value is returned.
		/// </summary>
		protected int ExtractSingleElement(IQueryParameter[] queryParameters)
		{
			// A missing array and a wrong count both give 0, so callers cannot tell them apart
			// from an element id of 0.
			if ((queryParameters == null) || (queryParameters.Length != 1))
			{
				return 0;
			}
			else
			{
				return (int)queryParameters[0].Value;
			}
		}
		
		private HmIDCollection GetElementsWithHyperlinksByDomainElementType(IDomainProject project, out string errorMessage, HmIDCollection domainElementTypeIDs, int queryDomainElementCount)
		{
			errorMessage = string.Empty;
			HmIDCollection foundIds = null;
			IFieldCollectionDataReader dataReader = null;
			try
			{
				IDomainElementManager queryManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.IdahoControl);
				
				// -- query elements
				FieldTypeCollection queryFieldTypes = new FieldTypeCollection();
				queryFieldTypes.Add(project.DomainDataSet.DomainDataSetType().ModelingElementType(ModelingElementType.All).ModelingElementFieldType("ElementID"));
				System.Collections.IDictionary queryParameters = new System.Collections.Hashtable();
				// Parameters are numbered from 1; after the loop, iter is one past the last type
				// that was filled.
				int iter = 1;
				var enumerator = domainElementTypeIDs.GetEnumerator();
				while (enumerator.MoveNext())
				{
					queryParameters.Add("[@DomainElementTypeID" + iter++ + "]", enumerator.Current);
				}
				// Unused slots up to queryDomainElementCount are set to DBNull so every
				// placeholder in the query definition gets a value; passing more types than that
				// count adds extra parameters.
				if (iter <= queryDomainElementCount)
				{
					for(iter=iter; iter <= queryDomainElementCount; iter++)
					{
						queryParameters.Add("[@DomainElementTypeID" + iter + "]", DBNull.Value);
					}
				}
				// -- query
				dataReader = queryManager.GetDataReader("HMIEmbeddedSticky_DomainElementIDsQueryDef", queryFieldTypes, queryParameters);
				
				// -- get results
				IHmIDToObjectDictionary foundElements = (IHmIDToObjectDictionary)dataReader.GetValues("ElementID");
				var foundIDEnumerator = foundElements.GetEnumerator();
				// -- create collection of found element ids
				foundIds = new HmIDCollection(foundElements.Count);
				while (foundIDEnumerator.MoveNext())
				{
					// Only the keys of the reader result are kept, since they are the element ids.
					foundIds.Add(foundIDEnumerator.Int32Key);
				}
			}
			catch (Exception ex)
			{
				errorMessage = ex.Message;
			}
			finally
			{
				if (dataReader != null)
				{
					dataReader.Close();
					dataReader.Dispose();
				}
			}
			// This returns null if the query failed, with the reason in errorMessage.
			return foundIds;
		}
		
		/// <summary>
		/// Gets all controlling elements, including embedded composites.
		/// </summary>
		private HmIDCollection GetControllingElementsWithComposites(object controlSetId, IDomainDataSet domainDataSet)
		{
			HmIDCollection conditionIds = null;
			
			// -- get all logical controls of the given control set
			if (controlSetId == System.DBNull.Value)
			{
				// -- get the condition ids for all controls
				conditionIds = domainDataSet.SupportElementManager((int)SupportElementType.IdahoControlElementManager).ElementIDs();
			}
			
			else
			{
				// -- get the condition ids for the logical controls within the given control set
				IField controlSetField = domainDataSet.SupportElementManager((int)SupportElementType.IdahoLogicalControlSetElementManager).SupportElementField("LogicalControlCollection");
				ICollectionFieldListManager controlSetManager = (ICollectionFieldListManager)controlSetField.GetValue((int)controlSetId);
				IField logicalConditionIdField = controlSetManager.Field("LogicalControlCollection_IdahoLogicalControlID");
				conditionIds = new HmIDCollection(controlSetManager.Count);
				for (int iter = 0; iter < controlSetManager.Count; iter++)
				{
					conditionIds.Add((int)logicalConditionIdField.GetValue(iter));
				}
			}
			
			// -- get controlling element ids
			// -- get condition fields
			ISupportElementManager supportManager = domainDataSet.SupportElementManager((int)SupportElementType.IdahoControlConditionElementManager);
			IField conditionTypeField = supportManager.SupportElementField("ConditionType");
			IField simpleConditionTypeField = supportManager.SupportElementField("SimpleConditionType");
			IField controllingElementField = supportManager.SupportElementField("ElementType_Element");
			IHmIDToObjectDictionary conditionTypeValues = (IHmIDToObjectDictionary)conditionTypeField.GetValues();
			IHmIDToObjectDictionary simpleConditionTypeValues = (IHmIDToObjectDictionary)simpleConditionTypeField.GetValues();
			IHmIDToObjectDictionary controllingElementValues = (IHmIDToObjectDictionary)controllingElementField.GetValues();
			// -- get control fields
			IField conditionCollFld = supportManager.SupportElementField("ControlConditionCollection");
			IField chlidControlFld = domainDataSet.SupportElementManager((int)SupportElementType.IdahoControlElementManager).SupportElementField("IdahoControl_ControlCondition");
			IHmIDToObjectDictionary controlChildHash = new HmIDToObjectHashtable();
			IHmIDToObjectDictionary controllingIdsDic = new HmIDToObjectHashtable();
			HmIDCollection controllingIds = new HmIDCollection();
			foreach (int controlId in conditionIds)
			{
				object childConditionId = chlidControlFld.GetValue(controlId);
				// controlChildHash records root conditions already visited, so a condition shared
				// by several controls is walked only once.
				if ((childConditionId is int) && !controlChildHash.Contains(childConditionId))
				{
					((System.Collections.IDictionary)controlChildHash)[childConditionId] = controlChildHash;
					// controllingIdsDic is shared across the whole walk, so each controlling
					// element is returned only once.
					controllingIds.AddRange(GetChildControllingElements((int)childConditionId, conditionCollFld, conditionTypeValues, simpleConditionTypeValues, controllingElementValues, controllingIdsDic));
				}
			}
			return controllingIds;
		}
		
		/// <summary>
		/// Gets all controlling elements but doesn't find those embedded within "composites".
		/// </summary>
		private HmIDCollection GetControllingElementsNoComposites(object controlSetId, IDomainDataSet domainDataSet)
		{
			// -- query
			System.Collections.IDictionary queryParameters = new System.Collections.Hashtable();
			queryParameters.Add("[@ControlSetID]", controlSetId);
			IFieldCollectionDataReader dataReader = null;
			HmIDCollection foundIds = null;
			try
			{
				FieldTypeCollection queryFieldTypes = new FieldTypeCollection();
				queryFieldTypes.Add(domainDataSet.DomainDataSetType().ModelingElementType(ModelingElementType.All).ModelingElementFieldType("ElementID"));
				IDomainElementManager controlElementManager = domainDataSet.DomainElementManager((int)DomainElementType.IdahoControl);
				dataReader = controlElementManager.GetDataReader("HMIIdahoControl_ConditionElementIDsQueryDef", queryFieldTypes, queryParameters);
				
				// -- get results
				IHmIDToObjectDictionary foundElements = (IHmIDToObjectDictionary)dataReader.GetValues("ElementID");
				var foundIDEnumerator = foundElements.GetEnumerator();
				// -- create collection of found element ids
				foundIds = new HmIDCollection(foundElements.Count);
				while (foundIDEnumerator.MoveNext())
				{
					int id = foundIDEnumerator.Int32Key;
					foundIds.Add(id);
				}
			}
			finally
			{
				if (dataReader != null)
				{
					dataReader.Close();
					dataReader.Dispose();
				}
			}
			return foundIds;
		}
		
		/// <summary>
		/// Finds controlling elements for the given condition.  Calls recursively if 
		/// condition are complex (IF .. AND .. ElementType.Element)
		/// </summary>
		private HmIDCollection GetChildControllingElements(int conditionId, IField conditionCollFld, IHmIDToObjectDictionary conditionTypeValues, IHmIDToObjectDictionary simpleConditionTypeValues, IHmIDToObjectDictionary controllingElementValues, IHmIDToObjectDictionary controllingIdsDic)
		{
			// -- check condition type for possible result
			object conditionType = conditionTypeValues[conditionId];
			// Condition type 1 is a composite condition whose children are walked recursively; the
			// recursion has no cycle guard, so it relies on composites not containing themselves.
			if (conditionType is int && ((int)conditionType) == 1)
			{
				// -- complex condition type
				ICollectionFieldListManager condMgr = (ICollectionFieldListManager)conditionCollFld.GetValue(conditionId);
				IField ctrlField = condMgr.Field("ControlConditionCollection_ControlCondition");
				HmIDCollection foundIds = new HmIDCollection(condMgr.Count);
				for (int childIter = 0; childIter < condMgr.Count; childIter++)
				{
					int childID = (int)ctrlField.GetValue(childIter);
					HmIDCollection childFoundIds = GetChildControllingElements(childID, conditionCollFld, conditionTypeValues, simpleConditionTypeValues, controllingElementValues, controllingIdsDic);
					if (childFoundIds != null && childFoundIds.Count > 0)
					{
						foundIds.AddRange(childFoundIds);
					}
				}
				return foundIds;
			}
			
			// -- found base condition, check for result
			object simpleConditionType = simpleConditionTypeValues[conditionId];
			// Only simple condition type 0 carries a controlling element; every other type adds
			// nothing.
			if (simpleConditionType is int && ((int)simpleConditionType) == 0)
			{
				// -- create element id result
				object elementId = controllingElementValues[conditionId];
				if (elementId is int && !controllingIdsDic.Contains((int)elementId))
				{
					// The dictionary is used as a set, so the stored value does not matter.
					controllingIdsDic[(int)elementId] = controllingIdsDic;
					HmIDCollection foundIds = new HmIDCollection(new int[]{(int)elementId});
					return foundIds;
				}
				return new HmIDCollection();
			}
			
			return new HmIDCollection();
		}
		
		/// <summary>
		/// Gets all controlled elements traversing "composites", but only for specified DomainElementTypes.
		/// </summary>
		private HmIDCollection GetControlledElementsByDomainElementTypeWithComposite(object controlSetId, IDomainDataSet domainDataSet, HmIDCollection domainElementTypeIDs)
		{
			HmIDCollection logicalControlIdCollection = null;
			
			// -- get all logical controls of the given control set
			if (controlSetId == System.DBNull.Value)
			{
				// -- get the condition ids for all controls
				logicalControlIdCollection = domainDataSet.SupportElementManager((int)SupportElementType.IdahoControlElementManager).ElementIDs();
			}
			
			else
			{
				// -- get the condition ids for the logical controls within the given control set
				IField controlSetField = domainDataSet.SupportElementManager((int)SupportElementType.IdahoLogicalControlSetElementManager).SupportElementField("LogicalControlCollection");
				ICollectionFieldListManager controlSetManager = (ICollectionFieldListManager)controlSetField.GetValue((int)controlSetId);
				IField logicalConditionIdField = controlSetManager.Field("LogicalControlCollection_IdahoLogicalControlID");
				logicalControlIdCollection = new HmIDCollection(controlSetManager.Count);
				for (int iter = 0; iter < controlSetManager.Count; iter++)
				{
					logicalControlIdCollection.Add((int)logicalConditionIdField.GetValue(iter));
				}
			}
			
			// -- get controlled element ids
			// -- get action fields
			ISupportElementManager supportManager = domainDataSet.SupportElementManager((int)SupportElementType.IdahoControlActionElementManager);
			IField actionTypeField = supportManager.SupportElementField("ControlActionType");
			IField controlledElementField = supportManager.SupportElementField("SimpleActionType_Element");
			IHmIDToObjectDictionary actionTypeValues = (IHmIDToObjectDictionary)actionTypeField.GetValues();
			IHmIDToObjectDictionary controlledElementValues = (IHmIDToObjectDictionary)controlledElementField.GetValues();
			// -- get control fields
			IField actionCollFld = supportManager.SupportElementField("ActionCollection");
			supportManager = domainDataSet.SupportElementManager((int)SupportElementType.IdahoControlElementManager);
			IField childControlFld = supportManager.SupportElementField("IdahoControl_ControlAction");
			IField controlTypeField = supportManager.SupportElementField("ControlType");
			IField elseActionField = supportManager.SupportElementField("LogicalType_ElseAction");
			IField hasElseField = supportManager.SupportElementField("LogicalType_HasElse");
			IHmIDToObjectDictionary controlChildHash = new HmIDToObjectHashtable();
			IHmIDToObjectDictionary controlledIdsDic = new HmIDToObjectHashtable();
			HmIDCollection controlledIds = new HmIDCollection();
			foreach (int controlId in logicalControlIdCollection)
			{
				object childActionId = childControlFld.GetValue(controlId);
				// THEN actions and ELSE actions share controlChildHash, so an action reached from
				// both is counted once.
				if ((childActionId is int) && !controlChildHash.Contains(childActionId))
				{
					((System.Collections.IDictionary)controlChildHash)[childActionId] = controlChildHash;
					HmIDCollection foundIds = GetChildControlledElements((int)childActionId, actionCollFld, actionTypeValues, controlledElementValues, controlledIdsDic, domainElementTypeIDs, domainDataSet);
					if (foundIds != null)
					{
						controlledIds.AddRange(foundIds);
					}
					object controlTypeObject = controlTypeField.GetValue(controlId);
					// Only control type 0 has an ELSE branch, and it is only followed when HasElse
					// is true.
					if (controlTypeObject is int && ((int)controlTypeObject) == 0)
					{
						// -- IF/THEN/ELSE controls
						object controlHasElseObject = hasElseField.GetValue(controlId);
						if (controlHasElseObject is bool && ((bool)controlHasElseObject))
						{
							// -- IF/THEN/ELSE control with ELSE action
							object elseActionId = elseActionField.GetValue(controlId);
							if (elseActionId is int && !controlChildHash.Contains(elseActionId))
							{
								((System.Collections.IDictionary)controlChildHash)[elseActionId] = controlChildHash;
								foundIds = GetChildControlledElements((int)elseActionId, actionCollFld, actionTypeValues, controlledElementValues, controlledIdsDic, domainElementTypeIDs, domainDataSet);
								if (foundIds != null)
								{
									controlledIds.AddRange(foundIds);
								}
							}
						}
					}
				}
			}
			return controlledIds;
		}
		
		/// <summary>
		/// Gets all controlled elements not traversing "composites", but only for specified DomainElementTypes.
		/// </summary>
		private HmIDCollection GetControlledElementsByDomainElementTypeNoComposite(object controlSetId, IDomainDataSet domainDataSet, HmIDCollection domainElementTypeIDs)
		{
			HmIDCollection controlledIds = null;
			IFieldCollectionDataReader thenDataReader = null;
			IFieldCollectionDataReader elseDataReader = null;
			try
			{
				// -- query
				System.Collections.IDictionary queryParameters = new System.Collections.Hashtable();
				queryParameters.Add("[@ControlSetID]", controlSetId);
				int iter = 1;
				var enumerator = domainElementTypeIDs.GetEnumerator();
				while (enumerator.MoveNext())
				{
					queryParameters.Add("[@DomainElementTypeID" + iter++ + "]", enumerator.Current);
				}
				// This query definition takes ten type slots and unused ones are filled with
				// DBNull; passing more than ten types adds extra parameters.
				if (iter <= 10)
				{
					for(iter=iter; iter <= 10; iter++)
					{
						queryParameters.Add("[@DomainElementTypeID" + iter + "]", DBNull.Value);
					}
				}
				
				// -- query
				IDomainElementManager controlElementManager = domainDataSet.DomainElementManager((int)DomainElementType.IdahoControl);
				FieldTypeCollection queryFieldTypes = new FieldTypeCollection();
				queryFieldTypes.Add(domainDataSet.DomainDataSetType().ModelingElementType(ModelingElementType.All).ModelingElementFieldType("ElementID"));
				
				thenDataReader = controlElementManager.GetDataReader("HMIIdahoControl_ThenActionElementIDsQueryDef", queryFieldTypes, queryParameters);
				IHmIDToObjectDictionary thenFoundElements = (IHmIDToObjectDictionary)thenDataReader.GetValues("ElementID");
				var thenFoundIDEnumerator = thenFoundElements.GetEnumerator();
				elseDataReader = controlElementManager.GetDataReader("HMIIdahoControl_ElseActionElementIDsQueryDef", queryFieldTypes, queryParameters);
				IHmIDToObjectDictionary elseFoundElements = (IHmIDToObjectDictionary)elseDataReader.GetValues("ElementID");
				var elseFoundIDEnumerator = elseFoundElements.GetEnumerator();
				
				// -- create collection of found element ids
				controlledIds = new HmIDCollection(thenFoundElements.Count + elseFoundElements.Count);
				while (thenFoundIDEnumerator.MoveNext())
				{
					controlledIds.Add(thenFoundIDEnumerator.Int32Key);
				}
				while (elseFoundIDEnumerator.MoveNext())
				{
					controlledIds.Add(elseFoundIDEnumerator.Int32Key);
				}
			}
			finally
			{
				if (thenDataReader != null)
				{
					thenDataReader.Close();
					thenDataReader.Dispose();
				}
				if (elseDataReader != null)
				{
					elseDataReader.Close();
					elseDataReader.Dispose();
				}
			}
			return controlledIds;
		}
		
		/// <summary>
		/// Finds controlled elements for the given action.  Calls recursively if actions are of type 
		/// "Collection" instead of simple (ElementType.Element and another field)
		/// </summary>
		private HmIDCollection GetChildControlledElements(int actionId, IField actionCollFld, IHmIDToObjectDictionary actionTypeValues, IHmIDToObjectDictionary controlledElementValues, IHmIDToObjectDictionary controlledIdsDic, HmIDCollection domainElementTypeIDs, IDomainDataSet domainDataSet)
		{
			// -- check action type for possible result
			object actionType = actionTypeValues[actionId];
			// Action type 1 is a collection of actions and is walked recursively.
			if (actionType is int && ((int)actionType) == 1)
			{
				// -- complex action type
				ICollectionFieldListManager actionMgr = (ICollectionFieldListManager)actionCollFld.GetValue(actionId);
				IField ctrlActionField = actionMgr.Field("ActionCollection_ControlAction");
				HmIDCollection foundIds = new HmIDCollection(actionMgr.Count);
				for (int childIter = 0; childIter < actionMgr.Count; childIter++)
				{
					int childID = (int)ctrlActionField.GetValue(childIter);
					HmIDCollection childFoundIds = GetChildControlledElements(childID, actionCollFld, actionTypeValues, controlledElementValues, controlledIdsDic, domainElementTypeIDs, domainDataSet);
					if (childFoundIds != null && childFoundIds.Count > 0)
					{
						foundIds.AddRange(childFoundIds);
					}
				}
				return foundIds;
			}
			
			// -- found base action, check for result
			object controlledElementId = controlledElementValues[actionId];
			// An element is marked as seen before its type filter runs, so one that is filtered
			// out is never checked again.
			if (controlledElementId is int && !controlledIdsDic.Contains((int)controlledElementId))
			{
				controlledIdsDic[(int)controlledElementId] = controlledIdsDic;
				int controlledElementTypeId = domainDataSet.DomainElementTypeID((int)controlledElementId);
				// An empty type list means no filter, so every controlled element is accepted.
				if (domainElementTypeIDs.Count == 0 || domainElementTypeIDs.IndexOf(controlledElementTypeId) > -1)
				{
					HmIDCollection foundIds = new HmIDCollection(new int[]{(int)controlledElementId});
					return foundIds;
				}
			}
			
			return new HmIDCollection();
		}
		
		private HmIDCollection GetFindIsolatedGravityElements(NetworkBuilderBase builder)
		{
			// -- Get the network data from the builder
			HmiNetwork network = builder.CreateNetwork();

			// -- Pass the updated network to the algorithm that finds isolated elements
			HmiZendadexSubNetworks subNetworks = new HmiZendadexSubNetworks(network);			
			subNetworks.FindIsolatedGravityElements();

			// -- combine the return arrays of the two ... we want to return all alone elements
			HmIDCollection gravNodesWithoutOutfallOrWetWell = subNetworks.GravityNodesWithoutOutfallOrWetwell;
			HmIDCollection gravLinksWithoutOutfallOrWetWell = subNetworks.GravityLinksWithoutOutfallOrWetwell;
			// If either list is null, the nodes in the other list are dropped too and an empty
			// result is returned.
			if (gravNodesWithoutOutfallOrWetWell == null || gravLinksWithoutOutfallOrWetWell == null)
			{
				return new HmIDCollection();
			}
			else if ((gravNodesWithoutOutfallOrWetWell.Count <= 0) && (gravLinksWithoutOutfallOrWetWell.Count <= 0))
			{
				return new HmIDCollection();
			}
			// Nodes come before links in the result, and nothing is removed as a duplicate.
			HmIDCollection combinedArray = new HmIDCollection(gravNodesWithoutOutfallOrWetWell.Count + gravLinksWithoutOutfallOrWetWell.Count);
			var gravNodesWithoutOutfallOrWetWellArrayEnumerator = gravNodesWithoutOutfallOrWetWell.GetEnumerator();
			while (gravNodesWithoutOutfallOrWetWellArrayEnumerator.MoveNext())
			{
				combinedArray.Add(gravNodesWithoutOutfallOrWetWellArrayEnumerator.Current);
			}
			var gravLinksWithoutOutfallOrWetWellArrayEnumerator = gravLinksWithoutOutfallOrWetWell.GetEnumerator();
			while (gravLinksWithoutOutfallOrWetWellArrayEnumerator.MoveNext())
			{
				combinedArray.Add(gravLinksWithoutOutfallOrWetWellArrayEnumerator.Current);
			}
			
			// -- return the array that contains all of the grav elements that dont drain to an outfall or wetwell
			return combinedArray;
		}
	}
}

/*
 * Supplies contour points and value ranges for storm sewer nodes, where some displayed results
 * exist only as separate inlet and outlet fields. A common base exposes the support data as a
 * container of id-keyed maps that link nodes, links and link geometry. The gravity node type turns
 * four requested field names into inlet/outlet result pairs and builds one point per attached
 * link, using the inlet or outlet value by the node's end of that link. It shifts each point a
 * fixed distance along the link and merges the two ranges. The pressure node type carries the same
 * helpers plus a protected engine-name lookup.
 */
#region Using directives

using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Mapping.Support;
using Syrofen.Network;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

#endregion
#pragma warning disable 1591
namespace Syrofen.StormSewer.Support.Contours
{
	#region StormSewerContourElementType

	/// <summary>
	/// Root of the storm sewer contour element types; it adds only typed access to the support
	/// data.
	/// </summary>
	public class StormSewerContourElementType : ContourElementTypeBase
	{
		public StormSewerContourElementType(int elementTypeId,  IDomainDataSet domainDataSet)
			: base(elementTypeId, domainDataSet)
		{
		}

		/// <summary>
		/// The gravity and pressure helpers read their node and link maps through this cast, so the
		/// base support data must hold a StormSewerSupportDataContainer whenever GetTinPoints runs.
		/// </summary>
		protected StormSewerSupportDataContainer StormSewerSupportData
		{
			get { return (StormSewerSupportDataContainer)base.SupportData;  }
		}

		/// <summary>
		/// Holds four maps keyed by element id, set once at construction and exposed without
		/// setters. The properties return the same dictionary objects, so every reader sees one
		/// shared set of maps.
		/// </summary>
		public class StormSewerSupportDataContainer
		{
			private IHmIDToObjectDictionary m_linkIdToStartNodeIdMap;
			private IHmIDToObjectDictionary m_linkIdToStopNodeIdMap;
			/// <summary>
			/// Values are expected to be HmIDCollection instances of link ids. GetTinPoints skips a
			/// node whose value is null or is not an HmIDCollection.
			/// </summary>
			private IHmIDToObjectDictionary m_nodeIdToAttachedLinkIdsMap;
			/// <summary>
			/// Values are GeometryPoint arrays. OffsetFromPipe treats the first and last entries as
			/// the link's two ends and their neighbours as the direction into the link.
			/// </summary>
			private IHmIDToObjectDictionary m_linkIdToGeometryMap;

			public StormSewerSupportDataContainer(IHmIDToObjectDictionary linkIdToStartNodeIdMap,
															IHmIDToObjectDictionary linkIdToStopNodeIdMap,
															IHmIDToObjectDictionary nodeIdToAttachedLinkIdsMap,
															IHmIDToObjectDictionary linkIdToGeometryMap)
			{
				m_linkIdToStartNodeIdMap = linkIdToStartNodeIdMap;
				m_linkIdToStopNodeIdMap = linkIdToStopNodeIdMap;
				m_nodeIdToAttachedLinkIdsMap = nodeIdToAttachedLinkIdsMap;
				m_linkIdToGeometryMap = linkIdToGeometryMap;
			}

			public IHmIDToObjectDictionary LinkIDToStartNodeIDMap
			{
				get { return m_linkIdToStartNodeIdMap; }
			}

			public IHmIDToObjectDictionary LinkIDToStopNodeIDMap
			{
				get { return m_linkIdToStopNodeIdMap; }
			}

			public IHmIDToObjectDictionary NodeIdToAttachedLinkIdsMap
			{
				get { return m_nodeIdToAttachedLinkIdsMap; }
			}

			public IHmIDToObjectDictionary LinkIDToGeometryMap
			{
				get { return m_linkIdToGeometryMap; }
			}
		}
	}

	#endregion
	#region StormSewerGravityNodeContourElementType

	/// <summary>
	/// Contours gravity nodes, whose depth, flow, energy grade and hydraulic grade results come as
	/// separate inlet and outlet fields rather than one value per node.
	/// </summary>
	public class StormSewerGravityNodeContourElementType : StormSewerContourElementType
	{
		#region Constructors
		public StormSewerGravityNodeContourElementType(int elementTypeId,  IDomainDataSet domainDataSet)
			: base(elementTypeId, domainDataSet)
		{
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Each of four field names maps to an inlet/outlet result pair, resolved for the
		/// scenario's active numerical engine, and points are built from both fields; in those
		/// cases the caller's fieldValues are not used. Any other field goes unchanged to the base
		/// implementation.
		/// </summary>
		public override void GetTinPoints(IDomainField domainField, int scenarioId,
													  IHmIDToDoubleDictionary fieldValues,
													  IHmIDToObjectDictionary selectionSetElementIds,
													  ref IList tinPoints)
		{
			if(domainField.Name == "GVFOutfallResults_Depth")
			{
				IDomainField inField = (IDomainField)DomainDataSet.FieldManager.ResultField("GVFGravityNodeResults_DepthIn",
																																GetActiveNumericalEngineTypeName(scenarioId),
																																"GVFGravityNodeResults");
				IDomainField outField = (IDomainField)DomainDataSet.FieldManager.ResultField("GVFGravityNodeResults_DepthOut",
																																GetActiveNumericalEngineTypeName(scenarioId),
																																"GVFGravityNodeResults");
				// Because of its two-field signature, this call resolves to the inlet/outlet
				// overload below and not back into this override.
				GetTinPoints(inField, outField, scenarioId, selectionSetElementIds, ref tinPoints);

			}
			else if(domainField.Name == "GVFOutfallResults_Flow")
			{
				IDomainField inField = (IDomainField)DomainDataSet.FieldManager.ResultField("GVFGravityNodeResults_TotalFlowIn",
																																GetActiveNumericalEngineTypeName(scenarioId),
																																"GVFGravityNodeResults");
				IDomainField outField = (IDomainField)DomainDataSet.FieldManager.ResultField("GVFGravityNodeResults_TotalFlowOut",
																																GetActiveNumericalEngineTypeName(scenarioId),
																																"GVFGravityNodeResults");
				GetTinPoints(inField, outField, scenarioId, selectionSetElementIds, ref tinPoints);
			}
			else if(domainField.Name == "BasicEnergyGradeLineResults_EnergyGradeLine")
			{
				IDomainField inField = (IDomainField)DomainDataSet.FieldManager.ResultField("BoundingEnergyGradeLineResults_EnergyGradeLineIn",
																																GetActiveNumericalEngineTypeName(scenarioId),
																																"BoundingEnergyGradeLineResults");
				IDomainField outField = (IDomainField)DomainDataSet.FieldManager.ResultField("BoundingEnergyGradeLineResults_EnergyGradeLineOut",
																																GetActiveNumericalEngineTypeName(scenarioId),
																																"BoundingEnergyGradeLineResults");
				GetTinPoints(inField, outField, scenarioId, selectionSetElementIds, ref tinPoints);
			}
			else if(domainField.Name == "BasicHydraulicGradeResults_HydraulicGrade")
			{
				IDomainField inField = (IDomainField)DomainDataSet.FieldManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn",
																																GetActiveNumericalEngineTypeName(scenarioId),
																																"BoundingHydraulicGradeResults");
				IDomainField outField = (IDomainField)DomainDataSet.FieldManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut",
																																GetActiveNumericalEngineTypeName(scenarioId),
																																"BoundingHydraulicGradeResults");
				GetTinPoints(inField, outField, scenarioId, selectionSetElementIds, ref tinPoints);
			}
			else
			{
				base.GetTinPoints(domainField, scenarioId, fieldValues, selectionSetElementIds, ref tinPoints);
			}
		}

		/// <summary>
		/// Uses the same field mapping as GetTinPoints, but resolves result fields for the active
		/// scenario's engine, since no scenario id is passed. The returned range spans both the
		/// inlet and outlet values.
		/// </summary>
		public override bool GetMinAndMax(IDomainField domainField, out double min, out double max, bool estimate)
		{
			if((domainField.Name == "GVFOutfallResults_Depth"))
			{
				IDomainField inField = (IDomainField)DomainDataSet.FieldManager.ResultField("GVFGravityNodeResults_DepthIn",
																																GetActiveNumericalEngineTypeName(DomainDataSet.ScenarioManager.ActiveScenarioID),
																																"GVFGravityNodeResults");
				IDomainField outField = (IDomainField)DomainDataSet.FieldManager.ResultField("GVFGravityNodeResults_DepthOut",
																																GetActiveNumericalEngineTypeName(DomainDataSet.ScenarioManager.ActiveScenarioID),
																																"GVFGravityNodeResults");
				return GetMinAndMax(inField, outField, out min, out max, estimate);
			}
			else if((domainField.Name == "GVFOutfallResults_Flow"))
			{
				IDomainField inField = (IDomainField)DomainDataSet.FieldManager.ResultField("GVFGravityNodeResults_TotalFlowIn",
																																GetActiveNumericalEngineTypeName(DomainDataSet.ScenarioManager.ActiveScenarioID),
																																"GVFGravityNodeResults");
				IDomainField outField = (IDomainField)DomainDataSet.FieldManager.ResultField("GVFGravityNodeResults_TotalFlowOut",
																																GetActiveNumericalEngineTypeName(DomainDataSet.ScenarioManager.ActiveScenarioID),
																																"GVFGravityNodeResults");
				return GetMinAndMax(inField, outField, out min, out max, estimate);
			}
			else if((domainField.Name == "BasicEnergyGradeLineResults_EnergyGradeLine"))
			{
				IDomainField inField = (IDomainField)DomainDataSet.FieldManager.ResultField("BoundingEnergyGradeLineResults_EnergyGradeLineIn",
																																GetActiveNumericalEngineTypeName(DomainDataSet.ScenarioManager.ActiveScenarioID),
																																"BoundingEnergyGradeLineResults");
				IDomainField outField = (IDomainField)DomainDataSet.FieldManager.ResultField("BoundingEnergyGradeLineResults_EnergyGradeLineOut",
																																GetActiveNumericalEngineTypeName(DomainDataSet.ScenarioManager.ActiveScenarioID),
																																"BoundingEnergyGradeLineResults");
				return GetMinAndMax(inField, outField, out min, out max, estimate);
			}
			else if((domainField.Name == "BasicHydraulicGradeResults_HydraulicGrade"))
			{
				IDomainField inField = (IDomainField)DomainDataSet.FieldManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn",
																																GetActiveNumericalEngineTypeName(DomainDataSet.ScenarioManager.ActiveScenarioID),
																																"BoundingHydraulicGradeResults");
				IDomainField outField = (IDomainField)DomainDataSet.FieldManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut",
																																GetActiveNumericalEngineTypeName(DomainDataSet.ScenarioManager.ActiveScenarioID),
																																"BoundingHydraulicGradeResults");
				return GetMinAndMax(inField, outField, out min, out max, estimate);
			}
			else
			{
				return base.GetMinAndMax(domainField, out min, out max, estimate);
			}
		}
		#endregion

		#region Helpers

		/// <summary>
		/// Distance, in the link geometry's units, that each point is moved from the node along an
		/// attached link, so each link of a node gets its own location near the node.
		/// </summary>
		const double DEFAULT_OFFSET_FROM_CENTER = 1.0;

		//This method is meant to retrieve Tin Points from Inlet and Outlet fields.
		//Each tin point takes the inlet value where the node is the stop node of the
		//attached link and the outlet value otherwise, and is offset along that link.
		protected void GetTinPoints(IDomainField inDomainField,
											 IDomainField outDomainField,
											 int scenarioId,
											 IHmIDToObjectDictionary selectionSetElementIds,
											 ref IList tinPoints)
		{
			// A null dictionary for either field ends the call with tinPoints unchanged. Both are
			// needed because each link of a node may take either the inlet or the outlet value.
			IHmIDToDoubleDictionary inFieldValues = GetFieldValuesForScenario(inDomainField, scenarioId);
			if(inFieldValues == null)
			{
				return;
			}

			IHmIDToDoubleDictionary outFieldValues = GetFieldValuesForScenario(outDomainField, scenarioId);
			if(outFieldValues == null)
			{
				return;
			}

			IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioId);

			// The active-alternative id has to be set on IsActiveField before its GetValues call
			// so the flags read belong to this scenario's topology. The field keeps that
			// alternative id after the call returns.
			int activeAltID = scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);
			IHmIDToObjectDictionary geometryPointDictionary =
															(IHmIDToObjectDictionary)GeometryPointField.GetValues();

			IsActiveField.ActiveAlternativeID = activeAltID; //Only pay attention to alternative layer
			IHmIDToObjectDictionary activeFlagDictionary =
															(IHmIDToObjectDictionary)IsActiveField.GetValues();

			// Walks every node that has a geometry point. A null selection set includes all nodes;
			// otherwise only ids contained in the set are used.
			IHmIDToObjectDictionaryEnumerator geoPointEnum = geometryPointDictionary.GetEnumerator();
			while(geoPointEnum.MoveNext())
			{
				bool modelingElementIsSelected = selectionSetElementIds == null
																|| selectionSetElementIds.Contains(geoPointEnum.Int32Key);
				if(!modelingElementIsSelected)
				{
					continue;
				}

				//Check the active flag
				bool modelingElementIsActive = (bool)activeFlagDictionary[geoPointEnum.Int32Key];
				if(!modelingElementIsActive)
				{
					continue;
				}

				// Both values are read once per node and reused for every attached link.
				double inFieldValue = inFieldValues[geoPointEnum.Int32Key];
				double outFieldValue = outFieldValues[geoPointEnum.Int32Key];
				GeometryPoint geoPt = (GeometryPoint)geoPointEnum.Value;
				// A node without an HmIDCollection of attached links adds no points at all, even
				// when it is active and selected.
				HmIDCollection attachedLinkIdsCollection = StormSewerSupportData.NodeIdToAttachedLinkIdsMap[geoPointEnum.Int32Key] as HmIDCollection;
				if(attachedLinkIdsCollection == null)
				{
					continue;
				}
				// Adds one point per attached link. Example: for node 7, where link 10 has node 7
				// as its stop node and link 11 starts there, link 10 gets the inlet value and link
				// 11 the outlet value, each placed 1.0 along its own link.
				for(int i=0; i < attachedLinkIdsCollection.Count; i++)
				{
					int linkId = attachedLinkIdsCollection[i];
					object stopNodeIdObject = StormSewerSupportData.LinkIDToStopNodeIDMap[linkId];
					double geoPointHeight;
					// A link with no stop-node entry, or whose stop node is another node, takes
					// the outlet value.
					if(stopNodeIdObject != null && geoPointEnum.Int32Key == (int)stopNodeIdObject)
					{
						//This node is the stop node of the link.
						geoPointHeight = inFieldValue;
					}
					else
					{
						//This node is the start node of the link.
						geoPointHeight = outFieldValue;
					}
					// Validity is checked per link, so a node with an invalid inlet value can
					// still add points for the links it starts.
					if(IsValidZValue(geoPointHeight))
					{
						GeometryPoint offsetPt = OffsetFromPipe(linkId, DEFAULT_OFFSET_FROM_CENTER, geoPt);
						tinPoints.Add(new Syrofen.SurfaceModeling.PointStruct(offsetPt.X, offsetPt.Y, geoPointHeight));
					}
				}
			}
		}

		/// <summary>
		/// Merges the ranges of the two fields. Inlet 2..5 and outlet 1..4 give 1..5 and true. If
		/// only one field has a range, that range is returned. If neither has one, min and max stay
		/// 0.0 and the result is false.
		/// </summary>
		protected bool GetMinAndMax(IDomainField inDomainField, IDomainField outDomainField, out double min, out double max, bool estimate)
		{
			min= 0.0;
			max= 0.0;
			double inMin;
			double inMax;
			double outMin;
			double outMax;
			bool foundInMinAndMax = base.GetMinAndMax(inDomainField, out inMin, out inMax, estimate);
			bool foundOutMinAndMax = base.GetMinAndMax(outDomainField, out outMin, out outMax, estimate);

			if(foundInMinAndMax)
			{
				min = inMin;
				max = inMax;
				if(foundOutMinAndMax)
				{
					min= Math.Min(min, outMin);
					max = Math.Max(max, outMax);
				}
				return true;
			}
			else if(foundOutMinAndMax)
			{
				min = outMin;
				max = outMax;
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Returns the node's own point when the link has no geometry array or fewer than two
		/// vertices. Otherwise it picks the link end nearer the node, with ties going to the first
		/// vertex, and moves distanceOffset from that end toward the adjacent vertex.
		/// </summary>
		GeometryPoint OffsetFromPipe(int linkId, double distanceOffset, GeometryPoint geometryPoint)
		{
			GeometryPoint[] geometryPoints = StormSewerSupportData.LinkIDToGeometryMap[linkId] as GeometryPoint[];
			if(geometryPoints == null || geometryPoints.Length < 2)
			{
				return geometryPoint;
			}

			GeometryPoint toReturn;

			// Example: for vertices (0,0), (10,0), (10,10) and a node at (0,0), the first vertex
			// is nearer (0 against about 14.1). The point is therefore taken 1.0 into the segment
			// from (0,0) toward (10,0).
			if(Math.Abs(MathLibrary.CalculateLineLength(geometryPoint, geometryPoints[0])) <=
				Math.Abs(MathLibrary.CalculateLineLength(geometryPoint, geometryPoints[geometryPoints.Length-1])))
			{
				toReturn = MathLibrary.GetPointAtDistanceIntoLine(geometryPoints[0], geometryPoints[1], distanceOffset);
			}
			else
			{
				toReturn = MathLibrary.GetPointAtDistanceIntoLine(geometryPoints[geometryPoints.Length-1],
																				  geometryPoints[geometryPoints.Length-2],
																				  distanceOffset);
			}
			return toReturn;
		}

		/// <summary>
		/// Supplies the engine type name that ResultField takes as its second argument, read from
		/// the scenario for the HmiScenarioResultRecord result record.
		/// </summary>
		string GetActiveNumericalEngineTypeName(int scenarioId)
		{
			IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioId);
			return scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
		}

		#endregion
	}

	#endregion
	#region StormSewerPressureNodeContourElementType

	/// <summary>
	/// Pressure node contour type. It overrides nothing itself, but offers the engine-name lookup
	/// as protected along with the same inlet/outlet helpers as the gravity node type.
	/// </summary>
	public class StormSewerPressureNodeContourElementType : StormSewerContourElementType
	{
		#region Constructors
		public StormSewerPressureNodeContourElementType(int elementTypeId,  IDomainDataSet domainDataSet)
			: base(elementTypeId, domainDataSet)
		{
		}
		#endregion

		#region Helpers

		/// <summary>
		/// The same 1.0 offset along each attached link that the gravity node type uses.
		/// </summary>
		const double DEFAULT_OFFSET_FROM_CENTER = 1.0;

		/// <summary>
		/// Protected so that subclasses such as the air valve and pressure junction types can pass
		/// the engine name to ResultField.
		/// </summary>
		protected string GetActiveNumericalEngineTypeName(int scenarioId)
		{
			IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioId);
			return scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
		}
		//This method is meant to retrieve Tin Points from Inlet and Outlet fields.
		//Each tin point takes the inlet value where the node is the stop node of the
		//attached link and the outlet value otherwise, and is offset along that link.
		protected void GetTinPoints(IDomainField inDomainField,
											 IDomainField outDomainField,
											 int scenarioId,
											 IHmIDToObjectDictionary selectionSetElementIds,
											 ref IList tinPoints)
		{
			// Behaves like the gravity node helper: a null dictionary for either field returns
			// without adding points.
			IHmIDToDoubleDictionary inFieldValues = GetFieldValuesForScenario(inDomainField, scenarioId);
			if(inFieldValues == null)
			{
				return;
			}

			IHmIDToDoubleDictionary outFieldValues = GetFieldValuesForScenario(outDomainField, scenarioId);
			if(outFieldValues == null)
			{
				return;
			}

			IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioId);

			int activeAltID = scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);
			IHmIDToObjectDictionary geometryPointDictionary =
															(IHmIDToObjectDictionary)GeometryPointField.GetValues();

			// The alternative id must be set before IsActiveField.GetValues so the active flags
			// match this scenario's topology.
			IsActiveField.ActiveAlternativeID = activeAltID; //Only pay attention to alternative layer
			IHmIDToObjectDictionary activeFlagDictionary =
															(IHmIDToObjectDictionary)IsActiveField.GetValues();

			IHmIDToObjectDictionaryEnumerator geoPointEnum = geometryPointDictionary.GetEnumerator();
			while(geoPointEnum.MoveNext())
			{
				bool modelingElementIsSelected = selectionSetElementIds == null
																|| selectionSetElementIds.Contains(geoPointEnum.Int32Key);
				if(!modelingElementIsSelected)
				{
					continue;
				}

				//Check the active flag
				bool modelingElementIsActive = (bool)activeFlagDictionary[geoPointEnum.Int32Key];
				if(!modelingElementIsActive)
				{
					continue;
				}

				// Values are read once per node and shared by all of its attached links.
				double inFieldValue = inFieldValues[geoPointEnum.Int32Key];
				double outFieldValue = outFieldValues[geoPointEnum.Int32Key];
				GeometryPoint geoPt = (GeometryPoint) geoPointEnum.Value;
				HmIDCollection attachedLinkIdsCollection = StormSewerSupportData.NodeIdToAttachedLinkIdsMap[geoPointEnum.Int32Key] as HmIDCollection;

				if(attachedLinkIdsCollection == null)
				{
					continue;
				}

				for(int i=0; i < attachedLinkIdsCollection.Count; i++)
				{
					int linkId = attachedLinkIdsCollection[i];
					object stopNodeIdObject = StormSewerSupportData.LinkIDToStopNodeIDMap[linkId];
					double geoPointHeight;
					// A link whose stop node is this node takes the inlet value; a link with any
					// other stop node, or none recorded, takes the outlet value.
					if(stopNodeIdObject != null && geoPointEnum.Int32Key == (int)stopNodeIdObject)
					{
						//This node is the stop node of the link.
						geoPointHeight = inFieldValue;
					}
					else
					{
						//This node is the start node of the link.
						geoPointHeight = outFieldValue;
					}
					if(IsValidZValue(geoPointHeight))
					{
						GeometryPoint offsetPt = OffsetFromPipe(linkId, DEFAULT_OFFSET_FROM_CENTER, geoPt);
						tinPoints.Add(new Syrofen.SurfaceModeling.PointStruct(offsetPt.X, offsetPt.Y, geoPointHeight));
					}
				}
			}
		}

		/// <summary>
		/// Uses the same merge rule as the gravity node version. Both ranges found are combined,
		/// one found is used alone, and none found yields false with bounds of 0.0.
		/// </summary>
		protected bool GetMinAndMax(IDomainField inDomainField, IDomainField outDomainField, out double min, out double max, bool estimate)
		{
			min= 0.0;
			max= 0.0;
			double inMin;
			double inMax;
			double outMin;
			double outMax;
			bool foundInMinAndMax = base.GetMinAndMax(inDomainField, out inMin, out inMax, estimate);
			bool foundOutMinAndMax = base.GetMinAndMax(outDomainField, out outMin, out outMax, estimate);

			if(foundInMinAndMax)
			{
				min = inMin;
				max = inMax;
				if(foundOutMinAndMax)
				{
					min= Math.Min(min, outMin);
					max = Math.Max(max, outMax);
				}
				return true;
			}
			else if(foundOutMinAndMax)
			{
				min = outMin;
				max = outMax;
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Uses the same end selection as the gravity node version. Being private, it is reached
		/// only through this class's GetTinPoints helper.
		/// </summary>
		private GeometryPoint OffsetFromPipe(int linkId, double distanceOffset, GeometryPoint geometryPoint)
		{
			GeometryPoint[] geometryPoints = StormSewerSupportData.LinkIDToGeometryMap[linkId] as GeometryPoint[];
			if(geometryPoints == null || geometryPoints.Length < 2)
			{
				return geometryPoint;
			}

			GeometryPoint toReturn;

			if(Math.Abs(MathLibrary.CalculateLineLength(geometryPoint, geometryPoints[0])) <=
				Math.Abs(MathLibrary.CalculateLineLength(geometryPoint, geometryPoints[geometryPoints.Length-1])))
			{
				toReturn = MathLibrary.GetPointAtDistanceIntoLine(geometryPoints[0], geometryPoints[1], distanceOffset);
			}
			else
			{
				toReturn = MathLibrary.GetPointAtDistanceIntoLine(geometryPoints[geometryPoints.Length-1],
																				  geometryPoints[geometryPoints.Length-2],
																				  distanceOffset);
			}
			return toReturn;
		}
		#endregion
	}
	#endregion
}
#pragma warning restore 1591

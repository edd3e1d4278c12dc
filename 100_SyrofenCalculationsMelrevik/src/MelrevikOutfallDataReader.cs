/*
 * Turns outfall elements and outlet headwalls into GVFBoundary objects for the gravity solver,
 * returned together in one ArrayList with the outfalls first. Each boundary gets its label,
 * invert, ground elevation and catchment loading, then boundary-type data: a tailwater elevation
 * or an elevation–flow rating curve. Unsupported boundary types and inconsistent tables are
 * reported through a lazily built OutfallValidation. Catchment and geometry data come from the
 * manhole reader reached through EngineDataReader, so that reader's maps must already hold these
 * node IDs. Elements routed to an existing catchment are reported and left out of the list.
 */
#region

#region Using Directives

using System;
using System.Collections;

using Syrofen.Calculations.Melrevik.Validation;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.GVFSolver.Design;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.User;
using Syrofen.Support.Units;

#endregion
#endregion

namespace Syrofen.Calculations.Melrevik
{
	/// <summary>
	/// Reads outfall-type boundary nodes for the Melrevik engine; the IOutfallDataReader members
	/// that return null are never used to build data, and all boundary data comes from
	/// CreateOutfallDataList.
	/// </summary>
	public class MelrevikOutfallDataReader : MelrevikElementDataReaderBase, IOutfallDataReader
	{
		#region Privates

		/// <summary>
		/// Created on first use by OutfallElementManager and then reused.
		/// </summary>
		private IDomainElementManager m_outfallManager;
		/// <summary>
		/// Created on first use by the OutfallValidation property, so every element in a read
		/// reports to the same instance.
		/// </summary>
		private OutfallValidation m_outfallValidation;
		/// <summary>
		/// Holds the flag from the most recent CreateOutfallDataList call.
		/// </summary>
		private bool m_isValidating;
		/// <summary>
		/// Cache for the ManholeDataReader property; it stays null if the engine's manhole reader
		/// is not a MelrevikManholeDataReader.
		/// </summary>
		MelrevikManholeDataReader m_manholeReader;

		#endregion
		#region Constructor

		/// <summary>
		/// Stores nothing of its own; the manhole reader and the validator are fetched later, on
		/// first use.
		/// </summary>
		public MelrevikOutfallDataReader(MelrevikEngineDataReader engineDataReader, INumericalEngineInput engineInput) : base(engineDataReader, engineInput)
		{
		}

		#endregion
		#region Public

		/// <summary>
		/// Builds the boundary list in two passes: first the outfall elements, then outlet
		/// headwalls through CreateHeadwallAsOutfallDataList. isValidating is passed to every
		/// validation and notification call.
		/// </summary>
		public ArrayList CreateOutfallDataList(bool isValidating)
		{
			m_isValidating = isValidating;

			// Label, boundary-type, tailwater and ground-elevation maps are each fetched once here
			// and then indexed by element ID inside the loop.
			IField labelField = EngineInput.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, (int)DomainElementType.OutfallElementManager);
			IDictionary outfallLabelMap = labelField.GetValues();

			HmIDCollection outfallIDs = EngineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.OutfallElementManager);
			// The capacity is only an upper bound, because in-junctions and catchment-routed
			// outfalls are skipped.
			ArrayList outfallList = new ArrayList(outfallIDs.Count);

			IField boundaryTypeField = GetAlternativeField("BoundaryConditionType", AlternativeType.BoundaryConditionAlternative, DomainElementType.OutfallElementManager);
			IDictionary outfallBoundaryTypeMap = boundaryTypeField.GetValues();
		
			// The tailwater field name depends on IsRunningSewerGEMS, so both product modes read
			// the same value from differently named fields.
			string hmFieldName;
			if(EngineDataReader.IsRunningSewerGEMS)
				hmFieldName = "UserDefinedTwType_UserDefinedTailwater";
			else
				hmFieldName = "UserDefinedTailwaterType_UserDefinedTailwaterElevation";

			// The working unit is set before GetValues so that the map holds elevations in feet;
			// setting it afterwards would not convert values that were already read.
			IField tailwaterField = GetAlternativeField(hmFieldName, AlternativeType.BoundaryConditionAlternative, DomainElementType.OutfallElementManager);
			((IUnitizedField)tailwaterField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			IDictionary tailWaterMap = tailwaterField.GetValues();
			
			// Ground elevation is read from the gravity-node field but indexed with the outfall
			// IDs.
			IField outfallGroundElevationField = GetAlternativeField("Physical_GroundElevation", AlternativeType.PhysicalAlternative, DomainElementType.GravityNodeElementManager);
			((IUnitizedField)outfallGroundElevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			IDictionary outfallGroundElevationMap = outfallGroundElevationField.GetValues();

			for (int i = 0; i < outfallIDs.Count; i++)
			{
				int outfallID = outfallIDs[i];

				// An outfall acting as an in-junction is not read as an outfall.
				if((BoundaryConditionTypeEnum)outfallBoundaryTypeMap[outfallID] == BoundaryConditionTypeEnum.InJunction)
				{
					// An in-junction that still has inflow rows only gets a warning, and then the
					// continue skips it, so no boundary is created for it.
					IField junctionInflowListCountField = GetAlternativeField("InflowListCount", AlternativeType.InfiltrationAndInflowAlternative, DomainElementType.OutfallElementManager);
					if ((int)junctionInflowListCountField.GetValue(outfallID) > 0)
						OutfallValidation.CreateUserNotification(NotificationLevel.Warning, outfallID, MessageKeys.InflowListCountNotEmpty.ToString(), isValidating);
					continue;
				}

				GVFBoundary outfall = new GVFBoundary();
				outfall.HmiID = outfallID;
				outfall.Label = (string)outfallLabelMap[outfallID];

				// The invert comes from the manhole reader's physical invert map, not from an
				// outfall field.
				outfall.Invert = (double)EngineDataReader.ManholeDataReader.PhysicalNodeInvertElevationMap[outfallID];
				// OutfallElevation starts as the ground elevation; only the user-defined tailwater
				// case below replaces it.
				outfall.OutfallElevation = (double)outfallGroundElevationMap[outfallID];
				outfall.GroundElevation = (double)outfallGroundElevationMap[outfallID];

				// Membership in the rational C map decides whether all catchment values are read.
				// A node without catchment keeps area 0 and leaves Tc and C unset.
				outfall.CatchmentArea = 0;
				if (ManholeDataReader.NodeIdCMap.Contains(outfallID))
				{
					outfall.CatchmentArea = (double)ManholeDataReader.NodeIdAreaMap[outfallID];
					outfall.CatchmentTc = (double)ManholeDataReader.NodeIdTcMap[outfallID];
					outfall.CatchmentRationalC = (double)ManholeDataReader.NodeIdCMap[outfallID];
					outfall.CatchmentFixedFlow = ManholeDataReader.LoadCatchmentWWFixedFlow(isValidating, outfallID);
				}
				// Wastewater loading for the outfall element itself is added on top of any
				// catchment fixed flow, so a node with a catchment carries both.
				outfall.CatchmentFixedFlow += ManholeDataReader.loadWWFForElement(outfallID, (int)DomainElementType.OutfallElementManager, isValidating);

				outfall.aBoundaryType = (BoundaryConditionTypeEnum)outfallBoundaryTypeMap[outfallID];

				// FreeOutfall and TimeElevation keep their type unchanged. Normal, Tidal,
				// CriticalDepth and any other value only produce an invalid-type notification, and
				// the boundary still goes on to the catchment check below.
				switch(outfall.aBoundaryType)
				{
					case BoundaryConditionTypeEnum.FreeOutfallType:
						outfall.aBoundaryType = BoundaryConditionTypeEnum.FreeOutfallType;
						break;

					case BoundaryConditionTypeEnum.UserDefinedTwType:
						outfall.aBoundaryType = BoundaryConditionTypeEnum.UserDefinedTwType;
						// Checked against ground elevation and then used as OutfallElevation. For
						// example, ground 100 ft and tailwater 95 ft give OutfallElevation 95 ft.
						double tailwaterElev = (double)tailWaterMap[outfallID];

						OutfallValidation.ValidateTailWaterGroundElevation(outfallID, tailwaterElev, (double)outfallGroundElevationMap[outfallID], isValidating);
						outfall.OutfallElevation = tailwaterElev;
						break;

					case BoundaryConditionTypeEnum.ElevationFlow:
					{
						bool bIsGems = EngineDataReader.IsRunningSewerGEMS;
						// The collection name and its column names both switch on the product
						// mode, matching the tailwater field choice above.
						string strCollectionName = bIsGems ? "ElevationFlowCurveList" : "BoundaryElevationFlowCurve";
						string strElevFieldName = bIsGems ? "ElevationFlowCurveList_OutletElevation" : "BoundaryElevationFlowCurve_Elevation";
						string strFlowFieldName = bIsGems ? "ElevationFlowCurveList_OutletFlow" : "BoundaryElevationFlowCurve_Flow";
						
						IField elevFlowField = GetAlternativeField(strCollectionName, AlternativeType.BoundaryConditionAlternative, DomainElementType.OutfallElementManager);
						// Each outfall has its own curve table, so the column fields and the row
						// count are fetched per outfall.
						ICollectionFieldListManager elevFlowCurveListManager = (ICollectionFieldListManager)elevFlowField.GetValue(outfallID);

						IField elevField = elevFlowCurveListManager.Field(strElevFieldName);
						((IUnitizedField)elevField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

						IField flowField = elevFlowCurveListManager.Field(strFlowFieldName);
						((IUnitizedField)flowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

						int elevFlowRowCount = elevFlowCurveListManager.Count;
						IDictionary outfallElevFlowMap = elevField.GetValues();
						IDictionary outfallFlowMap = flowField.GetValues();

						string elevationString = TextManager.Current["Elevation"];
						string elevFlowString = TextManager.Current["Elevation-Flow"];

						// The table is checked for ascending elevations, at least two rows, and
						// non-negative flows, each at Error level.
						OutfallValidation.ValidateDataInAscendingOrder(NotificationLevel.Error, outfallID, elevationString, elevFlowString, outfallElevFlowMap, isValidating);
						OutfallValidation.ValidateNumberOfItemsInTable(NotificationLevel.Error, outfallID, elevFlowString, 2, outfallElevFlowMap, isValidating); //Have to have at least 2 elements to interpolate
						
						string flowString = TextManager.Current["Flow"];
						OutfallValidation.ValidateDataNonNegative(NotificationLevel.Error, outfallID, flowString, elevFlowString, outfallFlowMap, isValidating);

						// One Point per row, with flow passed first and elevation second, and the
						// column maps indexed by row number. Rows (elevation 10, flow 0) and
						// (elevation 12, flow 5) give Point(0, 10) and Point(5, 12).
						ArrayList ratingCurveList = new ArrayList(elevFlowRowCount);
						for(int curveNumber = 0; curveNumber< elevFlowRowCount; curveNumber++)
						{
							double elevationValue       = (double)outfallElevFlowMap[curveNumber];
							double fileContentsValue    = (double)outfallFlowMap[curveNumber];
							Point point = new Point(fileContentsValue, elevationValue);
							ratingCurveList.Add(point);
						}
						
						outfall.RatingCurve = ratingCurveList;
						break;
					}
					case BoundaryConditionTypeEnum.TimeElevationType:
						outfall.aBoundaryType = BoundaryConditionTypeEnum.TimeElevationType;
						break;
					case BoundaryConditionTypeEnum.Normal:
						OutfallValidation.CreateInvalidBoundaryConditionType(outfallID, "boundaryconditiontype_boundarynormaltype", isValidating);
						break;
					case BoundaryConditionTypeEnum.Tidal:
						OutfallValidation.CreateInvalidBoundaryConditionType(outfallID, "boundaryconditiontype_boundarytidaltype", isValidating);
						break;
					case BoundaryConditionTypeEnum.CriticalDepth:
						OutfallValidation.CreateInvalidBoundaryConditionType(outfallID, "boundaryconditiontype_timeelevationtype", isValidating);
						break;
					default:
						OutfallValidation.CreateInvalidBoundaryConditionType(outfallID, "boundaryconditiontype", isValidating);
						break;
				}

				// If the route-to-catchment reference is an int naming an existing element, the
				// outfall is only warned about and left out. Otherwise it gets coordinates, an
				// inflow-count warning, a design constraint when applicable, and is added to the
				// list.
				ReferenceField catchmentIDField = new ReferenceField(GetAlternativeField("BoundaryCondition_RouteToCatchmentID", AlternativeType.BoundaryConditionAlternative, DomainElementType.OutfallElementManager));
				
				object value = catchmentIDField.GetValue(outfallID);

				if( value != null && value is int && EngineInput.DomainDataSet.Exists((int)value) )
				{
					EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Warning, outfallID, MessageKeys.ElementProcessedIncorrectlyRouteToCatchmentNoAdverseAffects.ToString(), isValidating);
				}
				else
				{	
					ReadOutfallCoordinates(outfall);
					IField inflowListCountField = GetAlternativeField("InflowListCount", AlternativeType.InfiltrationAndInflowAlternative, DomainElementType.OutfallElementManager);
					if ((int)inflowListCountField.GetValue(outfallID) > 0)
						OutfallValidation.CreateUserNotification(NotificationLevel.Warning, outfallID, MessageKeys.InflowListCountNotEmpty.ToString(), isValidating);

					// Local node constraints are read only for Design calculations, and only for
					// outfall elements, not headwalls.
					if (EngineDataReader.GvfCalculationType == GVFCalculationType.Design)
						SetOutfallLocalConstraint(outfall);

					outfallList.Add(outfall);
				}//if(validate catchment Ref)
			}//for each outfall

			//Now Read Headwalls (a.k.a. Pipe System Outfalls)
			CreateHeadwallAsOutfallDataList(isValidating, ref outfallList);

			// Headwall outlets were appended after the outfalls, so outfalls come first in the
			// list.
			return outfallList;
		}
		/// <summary>
		/// Appends qualifying headwalls to outfallList as boundaries, repeating the outfall reading
		/// with headwall fields.
		/// </summary>
		protected void CreateHeadwallAsOutfallDataList(bool isValidating, ref ArrayList outfallList)
		{
			HmIDCollection outfallIDs = EngineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.Headwall);

			IField labelField = EngineInput.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, (int)DomainElementType.Headwall);
			IDictionary outfallLabelMap = labelField.GetValues();

			IDomainElementManager domainManager = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
			// The boundary type is a derived result; only headwalls whose value equals
			// HeadwallNetworkConnectionType.Outlet are read.
			IField boundaryTypeField = domainManager.ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");

			IField invertField = domainManager.DomainElementField("Physical_InvertElevation", "Physical");
			// Invert and ground elevation come from physical domain fields of the headwall
			// manager, not from alternative fields, and are cast to HmIDToDoubleHashtable.
			HmIDToDoubleHashtable invertElevationMap = (HmIDToDoubleHashtable)invertField.GetValues();
			
			IField groundElevationField = domainManager.DomainElementField("Physical_GroundElevation", "Physical");
			HmIDToDoubleHashtable groundElevationMap = (HmIDToDoubleHashtable)groundElevationField.GetValues();
			
			IField boundaryConditionTypeField = GetAlternativeField("BoundaryConditionType", AlternativeType.BoundaryConditionAlternative, DomainElementType.Headwall);
			IDictionary boundaryConditionTypeMap = boundaryConditionTypeField.GetValues();

			IField userDefinedTailwaterTypeField = GetAlternativeField("UserDefinedTwType_UserDefinedTailwater", AlternativeType.BoundaryConditionAlternative, DomainElementType.Headwall);
			((IUnitizedField)userDefinedTailwaterTypeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			IDictionary userDefinedTailwaterTypeMap = userDefinedTailwaterTypeField.GetValues();

			for (int i = 0; i < outfallIDs.Count; i++)
			{
				int outfallID = outfallIDs[i];

				int nodeType = (int)boundaryTypeField.GetValue(outfallID);
				if((int)Syrofen.NetworkBuilder.HeadwallNetworkConnectionType.Outlet != nodeType)
					continue;

				// A headwall acting as an in-junction is not read as an outfall.
				if((BoundaryConditionTypeEnum)boundaryConditionTypeMap[outfallID] == BoundaryConditionTypeEnum.InJunction)
					continue;

				GVFBoundary outfall = new GVFBoundary();
				outfall.HmiID = outfallID;
				outfall.Label = (string)outfallLabelMap[outfallID];

				outfall.Invert = (double)invertElevationMap[outfallID];
				outfall.OutfallElevation = (double)groundElevationMap[outfallID];
				outfall.GroundElevation = (double)groundElevationMap[outfallID];

				// The catchment values are read as for outfalls, but the fixed flow is set to 0
				// and no element wastewater is added.
				outfall.CatchmentArea = 0;
				if (ManholeDataReader.NodeIdCMap.Contains(outfallID))
				{
					outfall.CatchmentArea = (double)ManholeDataReader.NodeIdAreaMap[outfallID];
					outfall.CatchmentTc = (double)ManholeDataReader.NodeIdTcMap[outfallID];
					outfall.CatchmentRationalC = (double)ManholeDataReader.NodeIdCMap[outfallID];
					outfall.CatchmentFixedFlow = 0;
				}
				
				outfall.aBoundaryType = (BoundaryConditionTypeEnum)boundaryConditionTypeMap[outfallID];

				switch(outfall.aBoundaryType)
				{
					case BoundaryConditionTypeEnum.FreeOutfallType:
						outfall.aBoundaryType = BoundaryConditionTypeEnum.FreeOutfallType;
						break;

					case BoundaryConditionTypeEnum.UserDefinedTwType:
						outfall.aBoundaryType = BoundaryConditionTypeEnum.UserDefinedTwType;
						double tailwaterElev = (double)userDefinedTailwaterTypeMap[outfallID];

						OutfallValidation.ValidateTailWaterGroundElevation(outfallID, tailwaterElev, (double)groundElevationMap[outfallID], isValidating);
						outfall.OutfallElevation = tailwaterElev;
						break;

					case BoundaryConditionTypeEnum.ElevationFlow:
					{
						bool bIsGems = EngineDataReader.IsRunningSewerGEMS;
						string strCollectionName = bIsGems ? "ElevationFlowCurveList" : "BoundaryElevationFlowCurve";
						string strElevFieldName = bIsGems ? "ElevationFlowCurveList_OutletElevation" : "BoundaryElevationFlowCurve_Elevation";
						string strFlowFieldName = bIsGems ? "ElevationFlowCurveList_OutletFlow" : "BoundaryElevationFlowCurve_Flow";

						IField elevFlowField = GetAlternativeField(strCollectionName, AlternativeType.BoundaryConditionAlternative, DomainElementType.Headwall);
						ICollectionFieldListManager elevFlowCurveListManager = (ICollectionFieldListManager)elevFlowField.GetValue(outfallID);

						IField elevField = elevFlowCurveListManager.Field(strElevFieldName);
						((IUnitizedField)elevField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

						IField flowField = elevFlowCurveListManager.Field(strFlowFieldName);
						((IUnitizedField)flowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

						int elevFlowRowCount = elevFlowCurveListManager.Count;
						IDictionary outfallElevFlowMap = elevField.GetValues();
						IDictionary outfallFlowMap = flowField.GetValues();

						string elevationString = TextManager.Current["Elevation"];
						string elevFlowString = TextManager.Current["Elevation-Flow"];

						OutfallValidation.ValidateDataInAscendingOrder(NotificationLevel.Error, outfallID, elevationString, elevFlowString, outfallElevFlowMap, isValidating);
						OutfallValidation.ValidateNumberOfItemsInTable(NotificationLevel.Error, outfallID, elevFlowString, 2, outfallElevFlowMap, isValidating); //Have to have at least 2 elements to interpolate

						string flowString = TextManager.Current["Flow"];
						OutfallValidation.ValidateDataNonNegative(NotificationLevel.Error, outfallID, flowString, elevFlowString, outfallFlowMap, isValidating);

						ArrayList ratingCurveList = new ArrayList(elevFlowRowCount);
						for (int curveNumber = 0; curveNumber < elevFlowRowCount; curveNumber++)
						{
							double elevationValue = (double)outfallElevFlowMap[curveNumber];
							double fileContentsValue = (double)outfallFlowMap[curveNumber];
							Point point = new Point(fileContentsValue, elevationValue);
							ratingCurveList.Add(point);
						}

						outfall.RatingCurve = ratingCurveList;
						break;
					}
					case BoundaryConditionTypeEnum.TimeElevationType:
						outfall.aBoundaryType = BoundaryConditionTypeEnum.TimeElevationType;
						break;
					case BoundaryConditionTypeEnum.Normal:
						OutfallValidation.CreateInvalidBoundaryConditionType(outfallID, "boundaryconditiontype_boundarynormaltype", isValidating);
						break;
					case BoundaryConditionTypeEnum.Tidal:
						OutfallValidation.CreateInvalidBoundaryConditionType(outfallID, "boundaryconditiontype_boundarytidaltype", isValidating);
						break;
					case BoundaryConditionTypeEnum.CriticalDepth:
						OutfallValidation.CreateInvalidBoundaryConditionType(outfallID, "boundaryconditiontype_timeelevationtype", isValidating);
						break;
					default:
						OutfallValidation.CreateInvalidBoundaryConditionType(outfallID, "boundaryconditiontype", isValidating);
						break;
				}

				// Same route-to-catchment rule as for outfalls. Headwalls that are kept get
				// coordinates but no inflow-count warning and no design constraint.
				ReferenceField catchmentIDField = new ReferenceField(GetAlternativeField("BoundaryCondition_RouteToCatchmentID", AlternativeType.BoundaryConditionAlternative, DomainElementType.Headwall));
				object value = catchmentIDField.GetValue(outfallID);
				if (value != null && value is int && EngineInput.DomainDataSet.Exists((int)value))
				{
					OutfallValidation.CreateUserNotification(NotificationLevel.Warning, outfallID, MessageKeys.ElementProcessedIncorrectlyRouteToCatchmentNoAdverseAffects.ToString(), isValidating);
				}
				else
				{
					ReadOutfallCoordinates(outfall);
					outfallList.Add(outfall);
				}//if(validate catchment Ref)
			}//for each headwall
		}

		#endregion
		#region Properties

		/// <summary>
		/// Resolved once with an as-cast; if the cast yields null, the lookup is repeated on every
		/// access.
		/// </summary>
		public MelrevikManholeDataReader ManholeDataReader
		{
			get
			{
				if (m_manholeReader == null)
					m_manholeReader = EngineDataReader.ManholeDataReader as MelrevikManholeDataReader;

				return m_manholeReader;
			}
		}
		/// <summary>
		/// Copies X and Y from the manhole reader's geometry map; a node without geometry gets (0,
		/// 0).
		/// </summary>
		private void ReadOutfallCoordinates(GVFBoundary outfall)
		{
			int outfallID = outfall.HmiID;
			IElementDataReader nodeReader = EngineDataReader.ManholeDataReader;

			if (nodeReader.HmiGeometryMap.Contains(outfallID))
			{
				GeometryPoint outfallCoord = (GeometryPoint)nodeReader.HmiGeometryMap[outfallID];
				outfall.X = outfallCoord.X;
				outfall.Y = outfallCoord.Y;
			}
			else
			{
				outfall.X = 0.0f;
				outfall.Y = 0.0f;
			}
		}

		/// <summary>
		/// Builds a NodeLocalConstraint from the manhole reader's per-node maps. Matching offset,
		/// match type and drop-structure flags are read only when local conduit matching is on, and
		/// sump depth only when structure elevation is designed.
		/// </summary>
		private void SetOutfallLocalConstraint(GVFBoundary outfall)
		{
			int nodeID = outfall.HmiID;
			IGravityNodeDataReader nodeReader = EngineDataReader.ManholeDataReader;
			NodeLocalConstraint outfallLocalConstraint = new NodeLocalConstraint();
			outfallLocalConstraint.LocalConduitMatchingConstraints = (bool)nodeReader.LocalPipeMatchingConstraintsMap[nodeID];

			if (outfallLocalConstraint.LocalConduitMatchingConstraints)
			{
				outfallLocalConstraint.MatchlineOffset = (double)nodeReader.LocalMatchingOffsetMap[nodeID];
				outfallLocalConstraint.ConduitMatchingType = (ConduitMatchingType)nodeReader.LocalPipeMatchTypeMap[nodeID];
				outfallLocalConstraint.AllowDropStructure = (bool)nodeReader.AllowDropStructureMap[nodeID];
				outfallLocalConstraint.UseDropStructureToMinimizeCover = (bool)nodeReader.UseDropStructureToMinimizeCoverMap[nodeID];
			}
			outfallLocalConstraint.DesignStructureElevation = (bool)nodeReader.DesignStructureElevationMap[nodeID];
			if (outfallLocalConstraint.DesignStructureElevation)
			{
				outfallLocalConstraint.DesiredSumpDepth = (double)nodeReader.DesiredSumpDepthMap[nodeID];
			}

			outfall.NodeConstraint = outfallLocalConstraint;
		}

		/// <summary>
		/// Looked up from the domain data set on first access and then reused.
		/// </summary>
		private IDomainElementManager OutfallElementManager
		{
			get
			{
				if (m_outfallManager == null)
					m_outfallManager = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.OutfallElementManager);

				return m_outfallManager;
			}
		}

		/// <summary>
		/// Built on first use from the active scenario, the outfall manager and the engine's
		/// notification collection.
		/// </summary>
		private OutfallValidation OutfallValidation
		{
			get
			{
				if (m_outfallValidation == null)
					m_outfallValidation = new OutfallValidation(EngineInput.ActiveScenario, OutfallElementManager, EngineDataReader.ValidationUserNotifications);
				return m_outfallValidation;
			}
		}

		/// <summary>
		/// Passes through to the engine's manhole reader, the same map that supplies outfall
		/// inverts.
		/// </summary>
		public virtual IHmIDToDoubleDictionary PhysicalNodeInvertElevationMap
		{
			get
			{
				return EngineDataReader.ManholeDataReader.PhysicalNodeInvertElevationMap;
			}
		}

		/// <summary>
		/// Returns null.
		/// </summary>
		public IModelingElementManager ModelingElementManager
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Returns null; CreateOutfallDataList builds the boundaries instead.
		/// </summary>
		public IHmIDToObjectDictionary Load(bool isValidating)
		{
			return null;
		}

		/// <summary>
		/// Returns null; coordinates are read from the manhole reader's geometry map.
		/// </summary>
		public IDictionary HmiGeometryMap
		{
			get
			{
				return null;
			}
		}

		#endregion
		#region IDisposable Members

		public void Dispose()
		{
		}

		#endregion
	}
}

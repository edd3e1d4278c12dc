/*
 * Builds the outfall boundaries passed to the gravity flow solver. Load walks every outfall ID and
 * first notes any outfall routed to a catchment that exists in the domain. It then splits on
 * boundary condition type. Outfalls whose boundary is another element are only validated and
 * produce no GVFBoundary. Every other outfall gets a GVFBoundary with its invert and ground
 * elevations, any tailwater or rating curve for its type, coordinates and local constraint. The
 * boundaries are returned in a one-entry map keyed by the element type ID, and validation messages
 * go through a lazily created BoundaryNodeValidation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.StormSewer.Validation;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.StormSewer;

public class OutfallDataReader : GravityNodeDataReaderBase, IOutfallDataReader
{
    public OutfallDataReader(IEngineDataLoader engineDataReader, INumericalEngineInput engineInput)
        : base(engineDataReader, engineInput, (int)DomainElementType.OutfallElementManager) { }

    public override IHmIDToObjectDictionary Load(bool isValidating)
    {
        // The label map's count only sizes the list's initial capacity. Labels are looked up later
        // by ID, one per built boundary.
        IHmIDToObjectDictionary labelMap =
            (IHmIDToObjectDictionary)ModelingElementManager.ModelingElementField("Label").GetValues();
        System.Collections.IList outfallList =
            new System.Collections.ArrayList(labelMap.Count);

        // These IDs, not the label map's keys, decide which outfalls are processed.
        HmIDCollection idList = this.EngineInput.GetElementIDs(ModelingElementType.DomainElement, ElementTypeId);
        IHmIDToObjectDictionary boundaryConditionTypeMap =
            (IHmIDToObjectDictionary)GetAlternativeField("BoundaryConditionType", AlternativeType.BoundaryConditionAlternative, ElementTypeId).GetValues();

        // The tailwater field name depends on IsRunningSewerGEMS. The same switch chooses the
        // curve field names in LoadBoundaryElevationFlowCurve.
        string field = this.EngineDataReader.IsRunningSewerGEMS ? "UserDefinedTwType_UserDefinedTailwater" : "UserDefinedTailwaterType_UserDefinedTailwaterElevation";
        IField tailwaterElevField = GetAlternativeField(field, AlternativeType.BoundaryConditionAlternative, ElementTypeId);
        ((IUnitizedField)tailwaterElevField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
        IHmIDToDoubleDictionary boundaryTailwaterMap = (IHmIDToDoubleDictionary)tailwaterElevField.GetValues();

        // Each ReferenceField wraps an alternative field and reads the element ID that an outfall
        // refers to.
        ReferenceField boundaryElementTypeFieldReader = new ReferenceField(GetAlternativeField("BoundaryElementType_ElementID",
            (int)AlternativeType.BoundaryConditionAlternative, (int)DomainElementType.OutfallElementManager));
        ReferenceField routeToCatchmentFieldReader = new ReferenceField(GetAlternativeField("BoundaryCondition_RouteToCatchmentID",
            (int)AlternativeType.BoundaryConditionAlternative, (int)DomainElementType.OutfallElementManager));

        // Holds each domain element type's active-topology field, so it is fetched once per type
        // even when many outfalls point to nodes of that type.
        IDictionary<int, IField> domainElementIsActive = new Dictionary<int, IField>();
        for (int i = 0; i < idList.Count; i++)
        {
            int id = idList[i];
            object ouptutNodeId = routeToCatchmentFieldReader.GetValue(id);
            // The notice fires only when the value is an int naming an element in the domain data
            // set. It is informational and does not stop the outfall from being processed.
            if(ouptutNodeId is not null && ouptutNodeId is int && this.EngineInput.DomainDataSet.Exists((int)ouptutNodeId))
            {
                this.EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Information, id, MessageKeys.BoundaryConditionOutputNodePartOfSSD.ToString(), isValidating);
            }
            GVFSolver.GVFBoundary b;
            // Outfalls whose boundary is another element only get checks in this branch. They
            // never reach outfallList.
            if (((BoundaryConditionTypeEnum)boundaryConditionTypeMap[id]) ==
                BoundaryConditionTypeEnum.BoundaryElementType)
            {
                int downstreamNodeId = (int)boundaryElementTypeFieldReader.GetValue(id);
                // A referenced ID of 0 or one absent from the domain data set adds an error to
                // BoundaryValidation's notification list. No active or inflow checks follow for
                // that outfall.
                if (downstreamNodeId == 0 || !EngineInput.DomainDataSet.Exists(downstreamNodeId))
                {
                    var validationMessage = new CalculationUserNotification((int)CalculationIndex.HydraulicsValidationIndex, NotificationLevel.Error, MessageKeys.MessageBoundaryConditionValidationIndex.ToString(), "HydraulicsValidationSource", id);
                    BoundaryValidation.UserNotifications.Add(validationMessage);
                }
                else
                {
                    int typeID = EngineInput.DomainDataSet.DomainElementTypeID(downstreamNodeId);
                    if (!domainElementIsActive.ContainsKey(typeID))
                    {
                        domainElementIsActive.Add(typeID, GetAlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, typeID));
                    }
                    // The cached field's value for the downstream node is cast to bool. A false
                    // value records an inactive-target error.
                    if (!(bool)domainElementIsActive[typeID].GetValue(downstreamNodeId))
                    {
                        var validationMessage = new CalculationUserNotification((int)CalculationIndex.HydraulicsValidationIndex, NotificationLevel.Error, MessageKeys.MessageBoundaryConditionValidationInactive.ToString(), "HydraulicsValidationSource", id);
                        BoundaryValidation.UserNotifications.Add(validationMessage);
                    }
                    // Outfalls that have inflow entries get a warning in both branches. The field
                    // is fetched again for each outfall.
                    var inflowListCount = GetAlternativeField("InflowListCount", AlternativeType.InfiltrationAndInflowAlternative, DomainElementType.OutfallElementManager);
                    if ((int)inflowListCount.GetValue(id) > 0)
                    {
                        this.EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Warning, id, MessageKeys.OutfallUpstreamConnections.ToString(), isValidating);
                    }
                }
            }
            else
            {
                b = new GVFSolver.GVFBoundary();
                b.HmiID = id;
                b.Label = (string)labelMap[id];
                b.Invert = this.PhysicalNodeInvertElevationMap[id];
                // The outfall elevation starts at the ground elevation. Only the user-defined
                // tailwater case below replaces it.
                b.OutfallElevation = this.GravityNodeGroundElevationMap[id];
                b.GroundElevation = this.GravityNodeGroundElevationMap[id];
                b.aBoundaryType = (BoundaryConditionTypeEnum)boundaryConditionTypeMap[id];
                // Several cases reassign the value the switch already holds, so aBoundaryType
                // stays unchanged. Normal, tidal, time-elevation and unknown types only add an
                // invalid-type notification. Their boundary is still built and added to the list.
                switch (b.aBoundaryType)
                {
                    case BoundaryConditionTypeEnum.FreeOutfallType:
                        b.aBoundaryType = BoundaryConditionTypeEnum.FreeOutfallType;
                        break;
                    case BoundaryConditionTypeEnum.UserDefinedTwType:
                        b.aBoundaryType = BoundaryConditionTypeEnum.UserDefinedTwType;
                        // The tailwater is checked against the ground elevation before it becomes
                        // the outfall elevation.
                        BoundaryValidation.ValidateTailWaterGroundElevation(id, boundaryTailwaterMap[id], GravityNodeGroundElevationMap[id], isValidating);
                        b.OutfallElevation = boundaryTailwaterMap[id];
                        break;
                    case BoundaryConditionTypeEnum.ElevationFlowCurveType:
                        LoadBoundaryElevationFlowCurve(b, id, isValidating);
                        break;
                    case BoundaryConditionTypeEnum.CriticalDepth:
                        b.aBoundaryType = BoundaryConditionTypeEnum.CriticalDepth;
                        break;
                    case BoundaryConditionTypeEnum.BoundaryNormalType:
                        BoundaryValidation.CreateInvalidBoundaryConditionType(id, "boundaryconditiontype_boundarynormaltype", isValidating);
                        break;
                    case BoundaryConditionTypeEnum.BoundaryTidalType:
                        BoundaryValidation.CreateInvalidBoundaryConditionType(id, "boundaryconditiontype_boundarytidaltype", isValidating);
                        break;
                    case BoundaryConditionTypeEnum.TimeElevationType:
                        BoundaryValidation.CreateInvalidBoundaryConditionType(id, "boundaryconditiontype_timeelevationtype", isValidating);
                        break;
                    default: //unknown
                        BoundaryValidation.CreateInvalidBoundaryConditionType(id, "boundaryconditiontype", isValidating);
                        break;
                }
                ReadCoordinates(b);
                var inflowListCount = GetAlternativeField("InflowListCount", AlternativeType.InfiltrationAndInflowAlternative, DomainElementType.OutfallElementManager);
                if ((int)inflowListCount.GetValue(id) > 0)
                {
                    this.EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Warning, id, MessageKeys.OutfallUpstreamConnections.ToString(), isValidating);
                }

                // SetNodeLocalConstraint is called after coordinates are read and before the
                // boundary joins the returned list.
                SetNodeLocalConstraint(b, isValidating);
                outfallList.Add(b);
            }
        }

        // The map holds one entry, keyed by this reader's element type ID, whose value is the list
        // of GVFBoundary objects. The list is empty when no outfall reaches the else branch.
        IHmIDToObjectDictionary hmiObjectMap = new HmIDToObjectHashtable(1);
        hmiObjectMap[ElementTypeId] = outfallList;
        return hmiObjectMap;
    }

    /// <summary>
    /// Maps integer type codes to boundary types: 0 to free outfall, 2 to user-defined tailwater, 3
    /// to elevation-flow curve and 10 to critical depth. Any other code throws
    /// ArgumentOutOfRangeException. For example, 3 returns ElevationFlowCurveType and 1 throws.
    /// </summary>
    private BoundaryConditionTypeEnum GetBoundaryType(int boundaryTypeID)
    {
        // Every case that does not throw overwrites this initial value.
        var retVal = BoundaryConditionTypeEnum.FreeOutfallType; // default case
        switch (boundaryTypeID)
        {
            case 0:
                retVal = BoundaryConditionTypeEnum.FreeOutfallType;
                break;
            case 2:
                retVal = BoundaryConditionTypeEnum.UserDefinedTwType;
                break;
            case 3:
                retVal = BoundaryConditionTypeEnum.ElevationFlowCurveType;
                break;
            case 10:
                retVal = BoundaryConditionTypeEnum.CriticalDepth;
                break;
            default:
                throw new ArgumentOutOfRangeException("We Need a user notification here.  Unsupported boundary type");
        }
        return retVal;

    }

    /// <summary>
    /// Reads the outfall's elevation-flow table. Elevations are set to feet and flows to cubic feet
    /// per second before they are read. The table is validated, then stored on the boundary as a
    /// list of points, one per row.
    /// </summary>
    protected void  LoadBoundaryElevationFlowCurve(GVFSolver.GVFBoundary boundary,int id, bool isValidating)
    {
        bool isSSD = this.EngineDataReader.IsRunningSewerGEMS;
        string stageFlowFieldID = isSSD ? "ElevationFlowCurveList" : "BoundaryElevationFlowCurve";
        string elevationFieldID = isSSD ? "ElevationFlowCurveList_OutletElevation" : "BoundaryElevationFlowCurve_Elevation";
        string flowFieldID = isSSD ? "ElevationFlowCurveList_OutletFlow" : "BoundaryElevationFlowCurve_Flow";

        IField boundaryElevationFlowCurveField = GetAlternativeField(stageFlowFieldID,AlternativeType.BoundaryConditionAlternative,ElementTypeId);
        ICollectionFieldListManager boundaryCurveManager = (ICollectionFieldListManager) boundaryElevationFlowCurveField.GetValue(id);
        IField elevationField = boundaryCurveManager.Field(elevationFieldID);
        ((IUnitizedField)elevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
        IField flowField = boundaryCurveManager.Field(flowFieldID);
        ((IUnitizedField)flowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
        IDictionary elevationValues = elevationField.GetValues();
        IDictionary flowValues = flowField.GetValues();


        string dataLabel = TextManager.Current["Elevation"];
        string dataTypeLabel = TextManager.Current["Elevation-Flow"];

        // Errors here go only to notifications. The point list below is built whatever they
        // report.
        BoundaryValidation.ValidateDataInAscendingOrder(NotificationLevel.Error, id, dataLabel, dataTypeLabel, elevationValues, isValidating);
        // The table's item count is checked against 2.
        BoundaryValidation.ValidateNumberOfItemsInTable(NotificationLevel.Error, id, dataTypeLabel, 2, elevationValues, isValidating);

        dataLabel = TextManager.Current["Flow"];
        BoundaryValidation.ValidateDataNonNegative(NotificationLevel.Error, id, dataLabel, dataTypeLabel, flowValues, isValidating);


        System.Collections.ArrayList flowElevationList = new System.Collections.ArrayList(boundaryCurveManager.Count);
        // Both dictionaries are indexed by row position 0 through Count minus 1, so each row pairs
        // the elevation and the flow at the same index.
        for (int i = 0; i < boundaryCurveManager.Count; i++)
        {
            double elevation = (double)elevationValues[i];
            double flow = (double)flowValues[i];
            // Flow is the first coordinate and elevation the second. A row with elevation 100.0
            // and flow 0.5 becomes Point(0.5, 100.0).
            Point point = new Point(flow, elevation);
            flowElevationList.Add(point);
        }
        boundary.RatingCurve = flowElevationList;
    }

    /// <summary>
    /// Because this override is empty, ElementIdRimElevationMap on an outfall reader returns only
    /// what its setter last assigned.
    /// </summary>
    protected override void ReadRimElevationsAndSetRimToGroundData()
    {
        // not needed for an outfall
    }

    private IBoundaryValidation m_validationBoundary = null;
    /// <summary>
    /// Created on first use from the active scenario, the engine's shared notification list and the
    /// element manager, then reused for every later outfall.
    /// </summary>
    private IBoundaryValidation BoundaryValidation
    {
        get
        {
            if (m_validationBoundary == null)
            {
                m_validationBoundary = new BoundaryNodeValidation(EngineInput.ActiveScenario, EngineDataReader.ValidationUserNotifications, (IDomainElementManager)this.ModelingElementManager);
            }
            return m_validationBoundary;
        }
    }

}

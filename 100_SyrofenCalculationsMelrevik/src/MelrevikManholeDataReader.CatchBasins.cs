/*
 * Builds one manhole solver node and one matching inlet for every catch basin, then validates
 * their inputs. All per-element values are first loaded as ID-keyed dictionaries. The loop then
 * fills elevations, inflows, runoff data, the capture method, the intercept gutter, slopes and
 * Manning values, raising notifications for bad values. Shared flags and member dictionaries are
 * set along the way for other readers and methods of the class. ReadCatalogGutterReferenceData
 * fills a gutter from a catalog gutter entry for each supported shape and checks the slope and
 * size rules of that shape.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.Melrevik.Validation;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

using Syrofen.Calculations.StormDerivedEngine;

namespace Syrofen.Calculations.Melrevik
{
    public partial class MelrevikManholeDataReader : MelrevikElementDataReaderBase, IGravitySurfaceStructureDataReader
    {
        /// <summary>
        /// This method reads the catchbasin related data.
        /// </summary>
        /// <param name="nodeList">List of unknown node type gvf elements.</param>
        /// <param name="inletList">List of inlets.</param>
        /// <param name="gutterIDToGutterMap">List of global (upstream and downstream) gutters.</param>
        protected virtual void ReadCatchbasinData(ArrayList nodeList, ArrayList inletList, HmIDToObjectHashtable gutterIDToGutterMap, bool isValidating)
        {
            // Catch basin labels keyed by element ID; the loop reads each node's label from this
            // map.
            IField ManholeLabelField = EngineInput.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, (int)DomainElementType.CatchBasinElementManager);
            IDictionary ManholeLabelMap = ManholeLabelField.GetValues();

            // Additional Flow (E3032)
            IFieldCollectionDataReader catchbasinSystemFlowsDataReader = EngineInput.GetDomainElementDataReader("SystemFlows", "CatchBasin",
                                                                                  new string[] { "SystemFlows_AdditionalFlow",
                                                                                  "SystemFlows_ExternalCArea",
                                                                                  "SystemFlows_ExternalTc"});

            // Each request names its working unit, so the values come back as cubic feet per
            // second, acres and minutes whatever units the user has chosen.
            IDictionary additionalFlowMap = catchbasinSystemFlowsDataReader.GetValues("SystemFlows_AdditionalFlow",
                                                                                  UnitConversionManager.UnitIndex.CubicFeetPerSecond);
            IDictionary systemCAMap = catchbasinSystemFlowsDataReader.GetValues("SystemFlows_ExternalCArea",
                                                                                  UnitConversionManager.UnitIndex.Acres);

            // Despite its name, this map holds the external Tc values in minutes; the loop reads
            // it into tc.
            IDictionary systemAreaMap = catchbasinSystemFlowsDataReader.GetValues("SystemFlows_ExternalTc",
                                                                                UnitConversionManager.UnitIndex.Minutes);

            // Carryover flow comes from the hydrologic alternative, while the inlet settings below
            // come from the physical alternative.
            IField CarryoverFlowField = GetAlternativeField("Hydrologic_CarryoverFlow", AlternativeType.HydrologicAlternative, DomainElementType.CatchBasinElementManager);
            IDictionary CarryoverFlowMap = CarryoverFlowField.GetValues();

            IField InletTypeField = GetAlternativeField("InletType", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager);
            IDictionary inletTypeMap = InletTypeField.GetValues();

            // The working unit is set before GetValues, so the maximum inflow values are read in
            // cubic feet per second.
            IField MaximumCapacityFlow = GetAlternativeField("MaximumCapacityType_MaximumInflow", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager);
            ((IUnitizedField)MaximumCapacityFlow).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
            IDictionary maxCapacityMap = MaximumCapacityFlow.GetValues();

            //$begin WorkItem:26113
            IField PercentCapacityField = GetAlternativeField("PercentCaptureType_PercentCaptureEfficiency", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager);
            //$end WorkItem:26113 

            //$begin WorkItem:26804
            IField hydCurveListItem = GetAlternativeField("HydologicRatingCurveListItem", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager);
            //$end WorkItem:26804

            IField catalogInletIDField = GetAlternativeField("CatalogInletType_InletID", AlternativeType.PhysicalAlternative, DomainElementType.CatchBasinElementManager);
            // A catalog inlet ID may be null here; the Calculation case below treats null as 0.
            IDictionary catalogInletIDMap = catalogInletIDField.GetValues();

            //$begin wi31580
            IFieldCollectionDataReader StructurePhysicalDataReader = EngineInput.GetDomainElementDataReader("Physical", "CatchBasin", new string[]
                { "Physical_CurbOpeningLength", "Physical_GrateLength", "Physical_GrateCloggingFactor"
                ,"Physical_SlotLength","InletLocation","OnGradeType_LongitudinalSlope","OnGradeType_ManningsN"});

            // These go into member fields rather than locals, so other methods of the class can
            // read them for the current element.
            m_curbOpeningLengthDic = StructurePhysicalDataReader.GetValues("Physical_CurbOpeningLength", UnitConversionManager.UnitIndex.Feet);
            m_grateLengthDic = StructurePhysicalDataReader.GetValues("Physical_GrateLength", UnitConversionManager.UnitIndex.Feet);
            m_grateCloggingFactorDic = StructurePhysicalDataReader.GetValues("Physical_GrateCloggingFactor");
            m_gratingMaintenanceFactorDic = StructurePhysicalDataReader.GetValues("Physical_MaintenanceFactor");
            m_gratingTypeDic = StructurePhysicalDataReader.GetValues("Physical_GratingType");
            IDictionary slotLengthDic = StructurePhysicalDataReader.GetValues("Physical_SlotLength", UnitConversionManager.UnitIndex.Feet);
            IDictionary inletLocationDic = StructurePhysicalDataReader.GetValues("InletLocation");
            //$begin wi31672
            IDictionary lSlopeDic = StructurePhysicalDataReader.GetValues("OnGradeType_LongitudinalSlope");
            // Longitudinal slope and Manning's n apply to the intercept gutter of each inlet and
            // are checked further down against the inlet location.
            IDictionary mnngsNDic = StructurePhysicalDataReader.GetValues("OnGradeType_ManningsN");
            //$end wi31672

            IDictionary gutterStartDictionary;
            // The start dictionary maps a node to the gutter used as its incoming gutter ID; the
            // stop dictionary maps a node to its bypass target and marks nodes that have one.
            IDictionary gutterStopDictionary;
            EngineDataReader.GutterReader.GetGutterStartStopNodeDictionary(out gutterStartDictionary, out gutterStopDictionary, isValidating);

            //$begin wi31580
            HmIDCollection nodeIDs = EngineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.CatchBasinElementManager);

            // One manhole and one inlet are produced per catch basin ID, unless a Calculation
            // inlet has no usable catalog entry.
            for (int i = 0; i < nodeIDs.Count; ++i)
            {
                int nodeID = nodeIDs[i];
                // 0 means the node has no incoming gutter; the later gutter lookups run only when
                // the ID is positive.
                int incomingGutterId = 0;

                if (gutterStartDictionary.Contains(nodeID))
                    incomingGutterId = (int)gutterStartDictionary[nodeID];

                // Both the label and the rim elevation below come from maps keyed by the same node
                // ID, so every catch basin is expected to have an entry in each of them.
                GVFManhole gvfManhole = NewManhole();

                gvfManhole.HmiID = nodeID;
                gvfManhole.Label = (string)ManholeLabelMap[nodeID];
                gvfManhole.InvertElevation = (double)PhysicalNodeInvertElevationMap[nodeID];
                double elevation;
                // When the set-rim-to-ground flag is on, the rim takes the ground elevation;
                // otherwise it takes the stored rim value.
                if ((bool)GravityStructureSetRimToGroundMap[nodeID])
                    elevation = (double)GravityNodeGroundElevationMap[nodeID];
                else
                    elevation = (double)GravityStructureRimElevationMap[nodeID];
                gvfManhole.RimElevation = elevation;
                gvfManhole.GroundElevation = (double)GravityNodeGroundElevationMap[nodeID];

                // The rim is never left below the ground. For example, with rim 100.0 and ground
                // 101.5, the rim becomes 101.5 and a warning is raised.
                if (gvfManhole.GroundElevation > gvfManhole.RimElevation)
                {
                    gvfManhole.RimElevation = gvfManhole.GroundElevation;
                    ManholeValidation.CreateUserNotification(NotificationLevel.Warning, nodeID, "RimElavationWarning", isValidating);
                }
                // Runs after the rim adjustment, so the check sees the raised rim value.
                ManholeValidation.ValidateElevations(nodeID, gvfManhole.InvertElevation, gvfManhole.RimElevation, isValidating);

                ReadNodeHeadloss(gvfManhole, nodeID, isValidating);

                GVFInlet inlet = NewInlet();
                // A default gutter is attached so that InterceptGutter is not null. If a catalog
                // gutter reference fails below, slope and Manning's n are still written to this
                // default.
                inlet.InterceptGutter = new GVFGutter();
                inlet.HmiID = nodeID;
                inlet.Label = gvfManhole.Label;

                // Any external CA above SMALLVALUE means the system needs rainfall data, so the
                // shared NeedRainfall flag is set.
                double ca = (double)systemCAMap[nodeID];
                if (ca > SMALLVALUE)
                    EngineDataReader.NeedRainfall = true;
                /// $begin wi 44671
                /// negative domain value validation
                if (ca < -SMALLVALUE)
                {
                    // The localized field name is looked up so the notification can name the field
                    // to the user.
                    string ECArea = TextManager.Current["SystemFlows_ExternalCArea"];
                    ManholeValidation.CreateValueNegativeNotification(NotificationLevel.Error, nodeID, ECArea, isValidating);
                }
                /// $end wi 44671
                double tc = (double)systemAreaMap[nodeID];
                /// $begin wi 44672
                /// Zero Or Negative validation.
                if (ca > 0 && tc < SMALLVALUE)
                {
                    // Tc is only required when an external CA is given. For example, CA 0.5 with
                    // Tc 0 gives an error, while CA 0 with Tc 0 does not.
                    string ETc = TextManager.Current["SystemFlows_ExternalTc"];
                    ManholeValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, nodeID, ETc, isValidating);
                }
                /// $end wi 44672
                if (ca > SMALLVALUE && EngineDataReader.RainfallDataReader.NeedToValidateTc  && tc > EngineDataReader.RainfallDataReader.MaximumDuration)
                    ManholeValidation.CreateUserNotification(NotificationLevel.Warning, nodeID, MessageKeys.SystemFlows_TcLargerThanDuration.ToString(), isValidating);
                // Also checked against the rainfall duration when Tc validation is on: a Tc longer
                // than the maximum storm duration only warns.
                double knownFlow = (double)KnownFlowMap[nodeID];
                /// $begin wi 44673
                /// negative domain value validation
                if (knownFlow < -SMALLVALUE)
                {
                    string KnownFlow = TextManager.Current["SystemFlows_KnownFlow"];
                    ManholeValidation.CreateValueNegativeNotification(NotificationLevel.Error, nodeID, KnownFlow, isValidating);
                }
                /// $end wi 44673
                double additionalFlow = (double)additionalFlowMap[nodeID];
                /// $begin wi 44674
                /// negative domain value validation
                if (additionalFlow < -SMALLVALUE)
                {
                    string additionalfl = TextManager.Current["SystemFlows_AdditionalFlow"];
                    ManholeValidation.CreateValueNegativeNotification(NotificationLevel.Error, nodeID, additionalfl, isValidating);
                }
                /// $end wi 44674
                /// $begin wi33624
                //DWF Validation for Nodes having value for the Sanitary LoadsElement count greater than 1.
                int loadsCount = (int)EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager).DomainElementField("SanitaryLoadsCount", "SanitaryLoading").GetValue(nodeID);
                if (loadsCount > 0 && !m_boolManholeDWFAdded)
                {
                    // The warning uses element ID -1, so it is not tied to one node. Once the flag
                    // is set, later catch basins with sanitary loads add no further copy.
                    ManholeValidation.CreateUserNotification(NotificationLevel.Warning, -1, MessageKeys.InputDataDWFNotAdded.ToString(), isValidating);
                    m_boolManholeDWFAdded = true;
                }
                /// $end wi33624
                double carryover = 0.0;
                // Carryover defaults to 0 when the node has no hydrologic carryover entry.
                if (CarryoverFlowMap.Contains(nodeID))
                    carryover = (double)CarryoverFlowMap[nodeID];
                inlet.FlowTotalLocalInflowCollection = loadWWFForElement(nodeID, (int)DomainElementType.CatchBasinElementManager, isValidating);
                // Fixed carryover is the sum of the stored carryover, the wet-weather local inflow
                // and the catchment fixed flow. For example, 2.0 + 0.5 + 0.3 gives 2.8 cfs, and a
                // negative total is an error.
                carryover += inlet.FlowTotalLocalInflowCollection;
                carryover += LoadCatchmentWWFixedFlow(isValidating, nodeID);

                if (carryover < -SMALLVALUE)
                {
                    string hydCarryoverFlow = TextManager.Current["Hydrologic_CarryoverFlow"];
                    ManholeValidation.CreateValueNegativeNotification(NotificationLevel.Error, nodeID, hydCarryoverFlow, isValidating);
                }
                inlet.ExternalCA = ca;
                inlet.ExternalTc = tc;
                inlet.InletKnownFlow = knownFlow;
                inlet.InletAdditionalFlow = additionalFlow;
                inlet.FixedCarryoverFlow = carryover;

                // The manhole's local inflow excludes carryover, while the inlet's FlowLocalIn
                // adds it back on top.
                gvfManhole.LocalInflow = inlet.InterceptedFlow + inlet.InletKnownFlow + inlet.InletAdditionalFlow;
                inlet.FlowLocalIn = gvfManhole.LocalInflow + inlet.FixedCarryoverFlow;

                // Runoff data exists only for nodes found in the C map; other inlets keep their
                // default runoff values.
                if (NodeIdCMap.Contains(nodeID))
                {
                    inlet.InletTc = (double)NodeIdTcMap[nodeID];
                    inlet.InletArea =  (double)NodeIdAreaMap[nodeID];
                    inlet.InletRationaC = (double)NodeIdCMap[nodeID];
                    inlet.InletRunoffMethodType = (int)NodeIdRunoffMethodTypeMap[nodeID];
                    // $begin WorkItem 29201 // $begin WorkItem:26261
                    inlet.TotalInletCA = inlet.InletArea * inlet.InletRationaC;// $end WorkItem:26261
                    inlet.SystemCA = inlet.TotalInletCA;
                    // $end WorkItem 29201
                    if (NodeIdInletMaxRationalFlowMap.Contains(nodeID))
                        inlet.InletMaxRationaFlow = (double)NodeIdInletMaxRationalFlowMap[nodeID];
                    // SYSTEMFLOWS_EXTENDEDRATIONAL
                    object[] ecbRationalC = new object[2];
                    // Slot 0 holds C and slot 1 holds the area. This order is what
                    // SetExtendedCatchBasinData receives for runoff methods other than Rational
                    // and user-defined hydrograph.
                    ecbRationalC[0] = inlet.InletRationaC;
                    ecbRationalC[1] = inlet.InletArea;
                    if (inlet.InletRunoffMethodType != (int)Syrofen.Domain.StormSewer.RunoffMethodTypeEnum.Rational && inlet.InletRunoffMethodType != (int)Syrofen.Domain.StormSewer.RunoffMethodTypeEnum.UserDefinedHydrograph) 
                        SetExtendedCatchBasinData(gvfManhole, ecbRationalC);
                }

                double captureEfficiency = 0;
                // The capture method chosen here drives the switch below; captureEfficiency is
                // only filled in the Percentage case.
                inlet.aInletMethod = GetInletMethod((int)inletTypeMap[nodeID], nodeID);

                // This first location is used by the switch cases. After the switch it is set
                // again from the same dictionary.
                inlet.InletLoc = (InletLoc)(Syrofen.Domain.StormSewer.InletLocation)inletLocationDic[nodeID];
                // Structure data is read before the method-specific settings, so the switch cases
                // can act on an inlet that already holds it.
                ReadInletStructureData(gvfManhole, inlet, isValidating);
                switch (inlet.aInletMethod)
                {
                    case InletMethod.Maximun:
                        {
                            // A capacity below SMALLVALUE is an error. An in-sag inlet gets 100
                            // percent capture and an information note instead of a maximum
                            // capacity. Only an on-grade inlet stores MaxCapacity.
                            double maximumFlowCapacity = (double)maxCapacityMap[nodeID];
                            //$begin WorkItem:26999
                            if (maximumFlowCapacity < SMALLVALUE)
                            {
                                string maxCapacity = TextManager.Current["MaximumInflow"];
                                ManholeValidation.CreateValueZeroOrNegativeNotification( NotificationLevel.Error, nodeID, maxCapacity, isValidating);
                            }
                            else if (inlet.InletLoc == InletLoc.InSag)
                            {
                                ManholeValidation.CreateUserNotification(NotificationLevel.Information, nodeID, MessageKeys.InletMaxCapacityWarning.ToString(), isValidating);
                                inlet.PercentCapacity = 100.0;
                            }
                            else
                                inlet.MaxCapacity = maximumFlowCapacity;                 
                            
                            break;
                        }
                    case InletMethod.TotalBasedCurve:
                        {
                            // A capture curve on an in-sag inlet only gives an information note;
                            // the curve is still read from the rating curve list item.
                            if (inlet.InletLoc == InletLoc.InSag)
                                ManholeValidation.CreateUserNotification(NotificationLevel.Information, nodeID, MessageKeys.InletMaxCapacityWarning.ToString(), isValidating);

                            ICollectionFieldListManager listItem = (ICollectionFieldListManager)hydCurveListItem.GetValue(nodeID);
                            ReadUserDefinedInletCaptureCurve(inlet, listItem, isValidating);                            
                            break;
                        }
                    case InletMethod.FullCapture:
                        inlet.PercentCapacity = 100;
                        break;
                    case InletMethod.Percentage:
                        {
                            // The value is assigned even when invalid. For example, 0 gives a
                            // zero-or-negative error, 120 gives an upper-limit error against 100,
                            // and 80 on an in-sag inlet gives an information note.
                            captureEfficiency = (double)PercentCapacityField.GetValue(nodeID);
                            //$begin wi44061
                            if (captureEfficiency < SMALLVALUE)
                            {
                                string captureEff = TextManager.Current["PercentCapacity"];
                                ManholeValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, nodeID, captureEff, isValidating);
                            }
                            /// $begin wi 44686
                            if (captureEfficiency > 100 )
                            {

                                // The field's numeric formatter name is passed as the user unit,
                                // so the upper-limit message can show 100 in the user's percent
                                // format.
                                string userUnit = ((IDomainField)PercentCapacityField).FieldType.NumericFormatterName;
                                string PctEff = TextManager.Current["PercentCapacity"];
                                //$begin 45115 
                                ManholeValidation.CreateUserNotification(NotificationLevel.Error, nodeID, MessageKeys.UnitTypeUppleLimitMessage.ToString(),string.Empty, new object[] { PctEff, 100.0 },isValidating, new Unit[] { Unit.None, Unit.PercentPercent }, new string[] { string.Empty, userUnit });
                                //$end 45115
                            }
                            /// $end 44686
                            //$end wi44061
                            if (captureEfficiency < 100 && inlet.InletLoc == InletLoc.InSag)
                                ManholeValidation.CreateUserNotification(NotificationLevel.Information, nodeID, MessageKeys.InletMaxCapacityWarning.ToString(), isValidating);
                            inlet.PercentCapacity = captureEfficiency;
                            break;
                        }
                    case InletMethod.Calculation:
                        {
                            //$begin wi31580
                            //$begin wi32399
                            object CatId = catalogInletIDMap[nodeID];
                            int InletCatalogID;

                            // A null catalog reference is treated as ID 0, which then fails the
                            // positive-ID test below.
                            if(CatId == null)
                            {
                                InletCatalogID = 0; 
                            }
                            else
                            {
                                InletCatalogID = (int)CatId; 
                            }
                            //$end wi32399

                            if (InletCatalogID > 0 && EngineDataReader.InletDataReader.ContainsInlet(InletCatalogID))
                            {
                                // The catalog data is read only when the ID is positive and known
                                // to the inlet data reader.
                                inlet.HmiID = nodeID;
                                ReadCatalogInletData(inlet, InletCatalogID, gutterStopDictionary, isValidating);
                            }
                            else
                            {
                                // After the catalog check reports the problem, continue skips the
                                // rest of the loop, so neither a manhole nor an inlet is added for
                                // this node.
                                ManholeValidation.ValidateCatalogInlet(nodeID, InletCatalogID, isValidating);
                                continue;
                            }
                            inlet.CatalogInletId = InletCatalogID;

                            // Supplemental data is taken from the catch basin's own ditch width,
                            // side slope and slot length dictionaries, together with the incoming
                            // gutter ID.
                            ReadDomainElementSupplementalDataToCatalogInletData(ref inlet, nodeID, incomingGutterId, isValidating,
                                        CatchBasinGutterData.DitchBottomWidthDic, CatchBasinGutterData.LeftSideSlopeDic,
                                        CatchBasinGutterData.RightSideSlopeDic,
                                        slotLengthDic);
                            break;
                        }
                }

                if (incomingGutterId > 0)
                {
                    // The map holds either a gutter object or a two-value slope and Manning array.
                    // Only a gutter object is attached here; the array form is handled after the
                    // intercept gutter is set.
                    object gutterObject = gutterIDToGutterMap[incomingGutterId];
                    if (gutterObject != null && !(gutterObject is double[]))
                    {
                        //downstream gutter could be null for false inlets
                        inlet.DownstreamGutter = (GVFGutter)gutterObject;
                        inlet.DownstreamGutter.HmiID = incomingGutterId;
                    }
                }

                // Any location other than on grade is treated as in sag. An in-sag node listed in
                // the stop dictionary warns, and an on-grade node must be listed there to get a
                // bypass target.
                if ((Syrofen.Domain.StormSewer.InletLocation)inletLocationDic[nodeID] != Syrofen.Domain.StormSewer.InletLocation.OnGrade)
                {
                    inlet.InletLoc = InletLoc.InSag;
                    if (gutterStopDictionary.Contains(nodeID))
                        ManholeValidation.CreateUserNotification(NotificationLevel.Warning, nodeID, MessageKeys.CatchBasinWithOutDownStreamGutter.ToString(), isValidating);
                }
                else
                {
                    inlet.InletLoc = InletLoc.OnGrade;
                    if (!gutterStopDictionary.Contains(nodeID))
                    {
                        ManholeValidation.CreateUserNotification(NotificationLevel.Warning, nodeID, MessageKeys.CatchBasinWithOutBypassGutter.ToString(), isValidating);
                    }
                    else
                        inlet.BypassTargetID = (int)gutterStopDictionary[nodeID];
                }

                //------- for normal inlet
                GutterLinkGutterType gutterType = (GutterLinkGutterType)CatchBasinGutterData.GutterDefinitionTypeDic[nodeID];
                // A catalog gutter needs a reference that is set and still exists in the data set;
                // otherwise an error is raised and the default intercept gutter from above is
                // kept.
                if (gutterType == GutterLinkGutterType.CatalogGutter)
                {
                    int? gutterCatalogID = CatchBasinGutterData.GutterCatalogIDDic.Contains(nodeID) == false ? null : (int?)CatchBasinGutterData.GutterCatalogIDDic[nodeID] ;

                    if (gutterCatalogID.HasValue == false || EngineInput.DomainDataSet.Exists(gutterCatalogID.Value) == false)
                    {
                        ManholeValidation.CreateUserNotification(NotificationLevel.Error, nodeID, "CatalogGutterReferenceNotSetOrDeleted", isValidating);
                    }
                    else
                    {
                        GVFGutter gvfGutter = new GVFGutter();
                        ReadCatalogGutterReferenceData(ref gvfGutter, gutterCatalogID.Value, nodeID, inlet, isValidating);
                        // An irregular catalog gutter shape raises an error, but the gutter is
                        // still attached as the intercept gutter.
                        if (gvfGutter.GutterShapeType == GutterShapeTypeEnum.IrregularGutter)
                            ManholeValidation.CreateUserNotification(NotificationLevel.Error, nodeID, MessageKeys.GvfParabolicWarning.ToString(), m_isValidating);
                        inlet.InterceptGutter = gvfGutter;

                        // Ditch inlets have their gutter shape checked. A trapezoidal shape also
                        // has its bottom width checked against the inlet width.
                        if (inlet.InletType == (int)InletType.Ditch)
                        {
                            ManholeValidation.ValidateDitchGutterType(nodeID, (InletType)inlet.InletType, gvfGutter.GutterShapeType, isValidating);
                        }

                        if (gvfGutter.GutterShapeType == GutterShapeTypeEnum.TrapezoidalGutter)
                        {
                            ManholeValidation.ValidateDitchWidthAndTrapezoidalBottomWidth(nodeID, (InletType)inlet.InletType, gvfGutter.GutterShapeType, inlet.InletWidth, gvfGutter.DitchBottomWidth, isValidating);
                        }
                    }
                }
                else
                {
                    // A non-catalog gutter is built from the catch basin's own gutter shape data
                    // and then checked against the inlet type and widths.
                    GVFGutter gvfGutter = new GVFGutter();
                    ReadGutterShapeData(ref gvfGutter, nodeID, CatchBasinGutterData, isValidating);
                    inlet.InterceptGutter = gvfGutter;

                    //$begin wi31672
                    if (gvfGutter.GutterShapeType == GutterShapeTypeEnum.TrapezoidalGutter)
                    {
                        ManholeValidation.ValidateDitchGutterType(nodeID, (InletType)inlet.InletType, inlet.InterceptGutter.GutterShapeType, isValidating);
                        ManholeValidation.ValidateDitchWidthAndTrapezoidalBottomWidth(nodeID, (InletType)inlet.InletType, gvfGutter.GutterShapeType, inlet.InletWidth, gvfGutter.DitchBottomWidth, isValidating);
                        ManholeValidation.ValidateTrapezoidalGutterMatchesInletType(nodeID, inlet, isValidating);
                    }
                    //$end wi31672
                    ManholeValidation.ValidateGutterWidthAndGrateWidth(nodeID, (InletType)inlet.InletType, inlet.InterceptGutter.GutterShapeType, inlet.InletWidth, inlet.InterceptGutter.IsGutterDepressed, inlet.InterceptGutter.GutterWidth, isValidating);
                }
                // Written to whichever intercept gutter is attached at this point, so it must come
                // after the catalog or shape branch.
                double uGLongSlope = (double)lSlopeDic[nodeID];
                inlet.InterceptGutter.GutterLongSlope = uGLongSlope;

                if (inlet.InletLoc == InletLoc.OnGrade)
                {
                    // On-grade inlets need a positive slope, and NaN is rejected too. For in-sag
                    // inlets a non-positive slope is replaced by 0.0001 without a notification.
                    if (uGLongSlope <= 0 || double.IsNaN(uGLongSlope))
                    {
                        string gutterLongSlope = TextManager.Current["GutterLongSlope"];
                        ManholeValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, nodeID, gutterLongSlope, isValidating);
                    }
                }
                else
                {
                    //$begin wi32273
                    if (inlet.InterceptGutter != null)
                    {
                        if (inlet.InterceptGutter.GutterLongSlope <= 0)
                            inlet.InterceptGutter.GutterLongSlope = .0001;
                    }
                    //$end wi32273
                }
                double uGMannings = (double)mnngsNDic[nodeID];

                // && binds before ||. So an on-grade inlet with the Maximun, FullCapture,
                // Percentage or Calculation method gets an error, another on-grade method such as
                // TotalBasedCurve gets only a warning, and an in-sag inlet gets nothing.
                if (uGMannings < SMALLVALUE)
                {
                    string gutterMannings = TextManager.Current["GutterMannings"];
                    //$begin WorkItem accel-147212
                    if ((inlet.aInletMethod == InletMethod.Maximun ||
                        inlet.aInletMethod == InletMethod.FullCapture ||
                        inlet.aInletMethod == InletMethod.Percentage) && inlet.InletLoc == InletLoc.OnGrade ||
                        inlet.aInletMethod == InletMethod.Calculation && inlet.InletLoc == InletLoc.OnGrade)
                    {
                        ManholeValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, nodeID, gutterMannings, isValidating);
                    }
                    else if (inlet.InletLoc == InletLoc.OnGrade)
                    {
                        ManholeValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Warning, nodeID, gutterMannings, isValidating);
                    }
                    //$end WorkItem accel-147212
                }
                // The value is stored even when it failed the check above.
                inlet.InterceptGutter.GutterManning = uGMannings;

                if (incomingGutterId > 0)
                {
                    // A downstream gutter given as a slope and Manning array is built by copying
                    // the intercept gutter's shape and then replacing the slope with index 0 and
                    // Manning's n with index 1. This relies on the intercept gutter being complete
                    // at this point.
                    if (gutterIDToGutterMap[incomingGutterId] is double[])
                    {
                        double[] gSlopeManning = (double[])gutterIDToGutterMap[incomingGutterId];
                        double dGLongSlope = gSlopeManning[0];
                        double dGMannings = gSlopeManning[1];
                        
                        inlet.DownstreamGutter = inlet.InterceptGutter.Copy();
                        inlet.DownstreamGutter.HmiID = incomingGutterId;
                        inlet.DownstreamGutter.GutterLongSlope = dGLongSlope;
                        inlet.DownstreamGutter.GutterManning = dGMannings;
                    }
                }

                // Catch basins are given zero diameter and cross-sectional area.
                ReadManholeCoordinates(gvfManhole);
                gvfManhole.Diameter = 0;
                gvfManhole.CrossSectionalArea = 0.0;
                // Node constraints are set only for the Local calculation type, while inlet
                // constraints are always set.
                if (EngineDataReader.GvfCalculationType == GVFCalculationType.Local)
                    SetNodeLocalConstraint(gvfManhole, isValidating);

                SetInletLocalConstraint(inlet, isValidating);

                // The manhole and inlet are appended together, so each node read here adds one
                // entry to each list in the same order.
                nodeList.Add(gvfManhole);
                inletList.Add(inlet);
            }
        }

        //$begin wi31749
        protected void ReadCatalogGutterReferenceData(ref GVFGutter gvfGutter, int gutterCatalogID, int domainElementID, GVFInlet inlet, bool isValidating)
        {
            // A missing or zero catalog ID raises an error and is forced to 0. During validation
            // the method then returns early; otherwise it goes on reading with ID 0.
            if (EngineInput.DomainDataSet.Exists(gutterCatalogID) == false || gutterCatalogID == 0)
            {
                ManholeValidation.CreateUserNotification(NotificationLevel.Error, domainElementID, "CatalogGutterReferenceNotSetOrDeleted", isValidating);
                gutterCatalogID = 0;
            }

            if (isValidating && gutterCatalogID == 0)
                return;

            // The shape type picks which catalog properties are read; any shape not handled below
            // only gets its shape type set.
            GutterShapeTypeEnum shapeType = EngineDataReader.GutterReader.GetGutterShapeType(gutterCatalogID, isValidating);
            gvfGutter.GutterShapeType = shapeType;

            switch (shapeType)
            {
                // Conventional: a depressed gutter reads its own cross slope and width, and its
                // cross slope must not be less than the road cross slope. A non-depressed gutter
                // takes the road cross slope with width 0.
                case GutterShapeTypeEnum.ConventionalGutter:
                    gvfGutter.RoadCrossSlope = EngineDataReader.GutterReader.GetRoadCrossSlope(gutterCatalogID, isValidating);
                    gvfGutter.IsGutterDepressed = EngineDataReader.GutterReader.GetIsDepressedGutter(gutterCatalogID, isValidating);
                    if (gvfGutter.IsGutterDepressed)
                    {
                        gvfGutter.GutterCrossSlope = EngineDataReader.GutterReader.GetGutterCrossSlope(gutterCatalogID, isValidating);

                        if (gvfGutter.GutterCrossSlope < gvfGutter.RoadCrossSlope)
                        {
                            ManholeValidation.CreateUserNotification(NotificationLevel.Error, gutterCatalogID, MessageKeys.GvfGutterGuttterCrossSlopeWarning.ToString(), isValidating);
                        }

                        gvfGutter.GutterWidth = EngineDataReader.GutterReader.GetGutterWidth(gutterCatalogID, isValidating);
                    }
                    else
                    {
                        gvfGutter.GutterCrossSlope = gvfGutter.RoadCrossSlope;
                        gvfGutter.GutterWidth = 0.0;
                    }
                    break;

                // V-shaped: the curb cross slope is read first. The same depressed and
                // non-depressed handling as conventional follows. The curb cross slope must then
                // be strictly greater than the road cross slope.
                case GutterShapeTypeEnum.VShapedGutter:
                    gvfGutter.CurbCrossSlope = EngineDataReader.GutterReader.GetVShapedCurbCrossSlope(gutterCatalogID, isValidating);

                    gvfGutter.RoadCrossSlope = EngineDataReader.GutterReader.GetRoadCrossSlope(gutterCatalogID, isValidating);
                    gvfGutter.IsGutterDepressed = EngineDataReader.GutterReader.GetIsDepressedGutter(gutterCatalogID, isValidating);
                    
                    if (gvfGutter.IsGutterDepressed)
                    {
                        gvfGutter.GutterCrossSlope = EngineDataReader.GutterReader.GetGutterCrossSlope(gutterCatalogID, isValidating);

                        // These cross-slope notifications use the catalog gutter ID rather than
                        // the domain element ID, so they point at the catalog entry.
                        if (gvfGutter.GutterCrossSlope < gvfGutter.RoadCrossSlope)
                        {
                            ManholeValidation.CreateUserNotification(NotificationLevel.Error, gutterCatalogID, MessageKeys.GvfGutterGuttterCrossSlopeWarning.ToString(), isValidating);
                        }

                        gvfGutter.GutterWidth = EngineDataReader.GutterReader.GetGutterWidth (gutterCatalogID, isValidating);
                    }
                    else
                    {
                        gvfGutter.GutterCrossSlope = gvfGutter.RoadCrossSlope;
                        gvfGutter.GutterWidth = 0.0;
                    }

                    if (gvfGutter.CurbCrossSlope <= gvfGutter.RoadCrossSlope)
                    {
                        ManholeValidation.CreateUserNotification(NotificationLevel.Error, gutterCatalogID, MessageKeys.GvfGutterCurbCrossSlopeWarning.ToString(), isValidating);
                    }
                    break;

                // Trapezoidal: reads the side slopes, curb side slope and bottom width. The inlet
                // type match check runs only when an inlet was passed in.
                case GutterShapeTypeEnum.TrapezoidalGutter:
                    gvfGutter.LeftSideSlope = EngineDataReader.GutterReader.GetLeftSideSlope(gutterCatalogID, isValidating);
                    gvfGutter.RightSideSlope = EngineDataReader.GutterReader.GetRightSideSlope(gutterCatalogID, isValidating);
                    //$begin wi31672
                    gvfGutter.CurbCrossSlope = EngineDataReader.GutterReader.GetCurbSideSlope(gutterCatalogID, isValidating);
                    //$end wi31672
                    gvfGutter.DitchBottomWidth = EngineDataReader.GutterReader.GetBottomWidth(gutterCatalogID, isValidating);
                    // $begin WI 32276 // $begin WorkItem 29201
                    if (inlet != null)
                        ManholeValidation.ValidateTrapezoidalGutterMatchesInletType(domainElementID, inlet, isValidating);
                    // $end WI 32276 // $end WorkItem 29201

                    break;

                case GutterShapeTypeEnum.ParabolicGutter:
                    gvfGutter.ParabolicHeight = EngineDataReader.GutterReader.GetParabolicHeight(gutterCatalogID, isValidating);
                    gvfGutter.ParabolicWidth = EngineDataReader.GutterReader.GetParabolicWidth(gutterCatalogID, isValidating);
                    // Parabolic: the height must be less than the width. For example, height 0.5
                    // with width 0.5 raises an error.
                    if (gvfGutter.ParabolicHeight >= gvfGutter.ParabolicWidth)
                        ManholeValidation.CreateUserNotification(NotificationLevel.Error, gutterCatalogID, MessageKeys.GvfParabolicParameterWarning.ToString(), isValidating);
                    break;
            }
        }
        //$end wi31749
    }
}

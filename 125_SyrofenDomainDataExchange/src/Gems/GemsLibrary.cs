/*
 * Static lookups turn domain names and enumeration values into the integer codes of the hmi
 * enumerations and the attribute numbers used for GEMS data, and work out the units a field's GEMS
 * values are read and shown in. Each lookup is a switch or a chain of exact, case-sensitive string
 * comparisons in which the first match returns. Unknown inputs make most lookups throw
 * IndexOutOfRangeException, while GetGemsAlternativeTypeFor and GetGemsAttributeFor return 0
 * instead. None of these methods reads or writes a field, so they can be called in any order;
 * GemsGeometryPolylineDataTransformation calls GetGemsUnits from its constructor.
 */
using System;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.Gems
{
    public sealed partial class GemsLibrary
    {
        #region Methods

        /// <summary>
        /// Maps an alternative type name to the integer value of its hmiAlternativeType. Several
        /// names share a code, so the mapping cannot be reversed: "Volume" and
        /// "VolumeInitialConditions" both give pndVolumeAlternative, and
        /// "ReachRouteInitialConditions" and "PhysicalReachRoute" both give
        /// pndReachRoutingAlternative. A null name throws NullReferenceException at the first
        /// Equals call.
        /// </summary>
        public static int GetGemsAlternativeTypeFor(string alternativeType)
        {
            // Left unassigned here. Every branch that reaches the final return assigns it, so a
            // new branch must either assign it or return, or the method will not compile.
            hmiAlternativeType gemsAlternativeType;
            // string.Equals compares ordinally and case-sensitively, and the keys are not cased
            // alike: "HmiDataSetGeometry" matches, while "HMIDataSetGeometry" falls to the else
            // branch and yields 0.
            if (alternativeType.Equals("HmiDataSetGeometry"))
                gemsAlternativeType = hmiAlternativeType.dynGeometryAlternative;
            else if (alternativeType.Equals("HMIActiveTopology"))
                gemsAlternativeType = hmiAlternativeType.dynActiveElementAlternative;
            else if (alternativeType.Equals("HMIDataSetTopology"))
                gemsAlternativeType = hmiAlternativeType.dynTopologyAlternative;
            else if (alternativeType.Equals("HMIUserDefinedExtensions"))
                gemsAlternativeType = hmiAlternativeType.dynUserDataAlternative;
            else if (alternativeType.Equals("Physical"))
                gemsAlternativeType = hmiAlternativeType.dynPhysicalAlternative;
            else if (alternativeType.Equals("Demand"))
                gemsAlternativeType = hmiAlternativeType.wtrDemandAlternative;
            else if (alternativeType.Equals("FireFlow"))
                gemsAlternativeType = hmiAlternativeType.wtrFireFlowAlternative;
            else if (alternativeType.Equals("Trace"))
                gemsAlternativeType = hmiAlternativeType.wtrTraceAnalysisAlternative;
            else if (alternativeType.Equals("Age"))
                gemsAlternativeType = hmiAlternativeType.wtrAgeAnalysisAlternative;
            else if (alternativeType.Equals("Constituent"))
                gemsAlternativeType = hmiAlternativeType.wtrConstituentAnalysisAlternative;
            else if (alternativeType.Equals("InitialSettings"))
                gemsAlternativeType = hmiAlternativeType.swrInitialSettingAlternative;
            else if (alternativeType.Equals("Operational"))
                gemsAlternativeType = hmiAlternativeType.swrControlAlternative;
            else if (alternativeType.Equals("CapitalCost"))
                gemsAlternativeType = hmiAlternativeType.stmCapitalCostAlternative;
            else if (alternativeType.Equals("EnergyCost"))
                gemsAlternativeType = hmiAlternativeType.wtrEnergyCostAlternative;
            else if (alternativeType.Equals("BoundaryCondition"))
                gemsAlternativeType = hmiAlternativeType.dynBoundaryConditionAlternative;
            else if (alternativeType.Equals("Volume"))
                gemsAlternativeType = hmiAlternativeType.pndVolumeAlternative;
            else if (alternativeType.Equals("Hydrologic"))
                gemsAlternativeType = hmiAlternativeType.pndScsSbuhRunoffAlternative;
            else if (alternativeType.Equals("HydrologicRational"))
                gemsAlternativeType = hmiAlternativeType.pndRationalRunoffAlternative;
            else if (alternativeType.Equals("VolumeInitialConditions"))
                gemsAlternativeType = hmiAlternativeType.pndVolumeAlternative;
            else if (alternativeType.Equals("ReachRouteInitialConditions"))
                gemsAlternativeType = hmiAlternativeType.pndReachRoutingAlternative;
            else if (alternativeType.Equals("InfiltrationAndInflow"))
                gemsAlternativeType = hmiAlternativeType.pndInfiltrationAlternative;
            else if (alternativeType.Equals("RainfallRunoff"))
                gemsAlternativeType = hmiAlternativeType.pndRainfallAlternative;
            else if (alternativeType.Equals("PhysicalReachRoute"))
                gemsAlternativeType = hmiAlternativeType.pndReachRoutingAlternative;
            else if (alternativeType.Equals("PhysicalPondRoute"))
                gemsAlternativeType = hmiAlternativeType.pndPondRoutingAlternative;
            else
            {
                // The trace is written only when no test unit run is active, and Debug.WriteLine
                // itself is dropped from builds without the DEBUG symbol.
                if (!TestUnitPermission.IsTestUnitRunning())
                    System.Diagnostics.Debug.WriteLine(String.Format("Alternative not supported in GEMS: {0}", alternativeType));
                // An unlisted name yields 0 instead of throwing, unlike the element-type lookups
                // below, so the caller sees no exception for an unsupported type.
                return 0;
            }

            // The cast hands back the underlying integer of the matched enum member.
            return (int)gemsAlternativeType;
        }

        /// <summary>
        /// Only Scenario, CalculationOptions and SelectionSet have a code here. Any other
        /// ModelingElementType reaches the default branch and throws IndexOutOfRangeException, so
        /// another type needs its own case.
        /// </summary>
        public static int GetGemsModelingElementTypeFor(ModelingElementType modelingElementType)
        {
            hmiModelingElementType gemsMEType;

            switch (modelingElementType)
            {
                case ModelingElementType.Scenario: gemsMEType = hmiModelingElementType.hmiScenario; break;
                case ModelingElementType.CalculationOptions: gemsMEType = hmiModelingElementType.hmiCalculationOptions; break;
                case ModelingElementType.SelectionSet: gemsMEType = hmiModelingElementType.hmiSelectionSet; break;
                default: throw new IndexOutOfRangeException();
            };
            return (int)gemsMEType;
        }

        /// <summary>
        /// Maps a support element type name to an hmiModelingElementType value and gives
        /// subElementType as a second output. Some kinds share hmiEngineeringObject and are told
        /// apart only by the sub type: "IdahoPumpDefinition" sets 5, "IdahoConstituent" 1 and
        /// "MinorLossCoefficient" 3. For example, "MinorLossCoefficient" returns
        /// (int)hmiEngineeringObject with 3 in subElementType, whereas "Zone" returns (int)hmiZone
        /// with 0. Unknown names throw IndexOutOfRangeException.
        /// </summary>
        public static int GetGemsSupportElementTypeFor(string supportElementType, ref int subElementType)
        {
            // Reset first, so each name that sets no sub type reports 0 whatever the caller passed
            // in; on an unknown name the 0 is already written before the throw.
            subElementType = 0;

            // Support elements take their codes from the same hmiModelingElementType enumeration
            // as GetGemsModelingElementTypeFor.
            hmiModelingElementType gemsSEType;

            // Matching is exact and case-sensitive. The codes do not always echo the names:
            // "DesignEvent" gives hmiDesignCriteriaSet and "CalibrationProjectSnapshot" gives
            // hmiFieldDataSet.
            if (supportElementType.Equals("IdahoPattern"))
                gemsSEType = hmiModelingElementType.hmiPattern;
            else if (supportElementType.Equals("IdahoPumpDefinition"))
            {
                gemsSEType = hmiModelingElementType.hmiEngineeringObject;
                // Sub type 5 separates pump definitions from the other engineering objects.
                subElementType = 5;
            }
            else if (supportElementType.Equals("IdahoConstituent"))
            {
                gemsSEType = hmiModelingElementType.hmiEngineeringObject;
                // Sub type 1 marks constituents among the engineering objects.
                subElementType = 1;
            }
            else if (supportElementType.Equals("Zone"))
                gemsSEType = hmiModelingElementType.hmiZone;
            else if (supportElementType.Equals("IdahoControlCondition"))
                gemsSEType = hmiModelingElementType.hmiLogicalControlCondition;
            else if (supportElementType.Equals("IdahoControlAction"))
                gemsSEType = hmiModelingElementType.hmiLogicalControlAction;
            else if (supportElementType.Equals("IdahoControl"))
                gemsSEType = hmiModelingElementType.hmiLogicalControl;
            else if (supportElementType.Equals("IdahoLogicalControlSet"))
                gemsSEType = hmiModelingElementType.hmiLogicalControlSet;
            else if (supportElementType.Equals("EnergyPricing"))
                gemsSEType = hmiModelingElementType.hmiEnergyCosts;
            else if (supportElementType.Equals("CalibrationRun"))
                gemsSEType = hmiModelingElementType.hmiCalibration;
            else if (supportElementType.Equals("CalibrationAdjustmentGroup"))
                gemsSEType = hmiModelingElementType.hmiCalibrationGroup;
            else if (supportElementType.Equals("CalibrationProjectSnapshot"))
                gemsSEType = hmiModelingElementType.hmiFieldDataSet;
            else if (supportElementType.Equals("DesignStudy"))
                gemsSEType = hmiModelingElementType.hmiDesignStudy;
            else if (supportElementType.Equals("DesignRun"))
                gemsSEType = hmiModelingElementType.hmiDesignRun;
            else if (supportElementType.Equals("DesignEvent"))
                gemsSEType = hmiModelingElementType.hmiDesignCriteriaSet;
            else if (supportElementType.Equals("DesignOptionGroup"))
                gemsSEType = hmiModelingElementType.hmiDesignOptionGroup;
            else if (supportElementType.Equals("RehabOptionGroup"))
                gemsSEType = hmiModelingElementType.hmiRehabOptionGroup;
            else if (supportElementType.Equals("DesignGroup"))
                gemsSEType = hmiModelingElementType.hmiDesignGroup;
            else if (supportElementType.Equals("RehabGroup"))
                gemsSEType = hmiModelingElementType.hmiDesignRehabilitationGroup;
            else if (supportElementType.Equals("RehabFunction"))
                gemsSEType = hmiModelingElementType.hmiDesignFunction;
            else if (supportElementType.Equals("DesignPipeConfiguration"))
                gemsSEType = hmiModelingElementType.hmiDesignOption;
            else if (supportElementType.Equals("DesignRehabAction"))
                gemsSEType = hmiModelingElementType.hmiRehabOption;
            else if (supportElementType.Equals("WaterSafeAnalysis"))
                gemsSEType = hmiModelingElementType.hmiWateSafeAnalysis;
            else if (supportElementType.Equals("UnitCostFunction"))
                gemsSEType = hmiModelingElementType.hmiUnitCostFunction;
            else if (supportElementType.Equals("MinorLossCoefficient"))
            {
                gemsSEType = hmiModelingElementType.hmiEngineeringObject;
                // Sub type 3 marks minor loss coefficients among the engineering objects.
                subElementType = 3;
            }
            else if (supportElementType.Equals("StormEventGroup"))
            {
                // No sub type is set for this name, so it reports hmiEngineeringObject with the 0
                // written at the start, a pairing no other name here produces.
                gemsSEType = hmiModelingElementType.hmiEngineeringObject;
            }
            else
                throw new IndexOutOfRangeException();

            // Reached only after a branch has assigned gemsSEType, because the unknown-name branch
            // has already thrown.
            return (int)gemsSEType;
        }

        /// <summary>
        /// Returns the signed integer this table pairs with field.Name, comparing the name exactly
        /// and case-sensitively down the chain until one matches. Codes repeat across names, so a
        /// code does not identify one field: "Physical_PipeDiameter" and "Physical_ValveDiameter"
        /// both give -2, and the five tank base, minimum, maximum elevation and level fields all
        /// give -39. A null field or null name throws NullReferenceException.
        /// </summary>
        public static int GetGemsAttributeFor(IField field)
        {            
            // The chain is tested top to bottom on every call, so an unlisted name is compared
            // against every entry before it reaches the final return.
            if (field.Name.Equals("IdahoPattern_PatternStartTime"))
                return -364;
            else if (field.Name.Equals("IdahoPattern_PatternStartingMultiplier"))
                return 0;
            else if (field.Name.Equals("PatternCurve_TimeFromStart"))
                return -364;
            else if (field.Name.Equals("PatternCurve_Multiplier"))
                return -551;
            else if (field.Name.Equals("ConstantPowerType_PumpPower"))
                return -40;
            else if (field.Name.Equals("IdahoConstituent_Diffusivity"))
                return -14;
            else if (field.Name.Equals("IdahoConstituent_ConcentrationLimit"))
                return -15;
            else if (field.Name.Equals("IdahoConstituent_BulkReactionRate"))
                return -11;
            else if (field.Name.Equals("RoughnessCorrelatedType_CorrelationFactor"))
                return -192;
            else if (field.Name.Equals("Physical_NodeElevation"))
                return -4;
            else if (field.Name.Equals("Physical_TankBaseElevation"))
                return -39;
            else if (field.Name.Equals("Physical_TankMinimumElevation"))
                return -39;
            else if (field.Name.Equals("Physical_TankMaximumElevation"))
                return -39;
            else if (field.Name.Equals("Physical_TankMinimumLevel"))
                return -39;
            else if (field.Name.Equals("Physical_TankMaximumLevel"))
                return -39;
            else if (field.Name.Equals("Physical_InactiveVolume"))
                return -7;
            else if (field.Name.Equals("CircularTankSectionType_TankDiameter"))
                return -8;
            else if (field.Name.Equals("DepthRatioVolumeRatioCurve_DepthRatio"))
                return -551;
            else if (field.Name.Equals("DepthRatioVolumeRatioCurve_VolumeRatio"))
                return -551;
            else if (field.Name.Equals("DemandCollection_BaseFlow"))
                return -33;
            else if (field.Name.Equals("FireFlow_NeededFireFlow"))
                return -28;
            else if (field.Name.Equals("FireFlow_FireFlowUpperLimit"))
                return -29;
            else if (field.Name.Equals("FireFlow_ResidualPressure"))
                return -30;
            else if (field.Name.Equals("FireFlow_MinimumZonePressure"))
                return -31;
            else if (field.Name.Equals("FireFlow_MinimumSystemPressure"))
                return -32;
            else if (field.Name.Equals("Trace_InitialTrace"))
                return -25;
            else if (field.Name.Equals("BaselineConcentration"))
                return -23;
            else if (field.Name.Equals("MassBoosterType_BaselineMassRate"))
                return -375;
            else if (field.Name.Equals("InitialSettings_RelativeSpeedFactor"))
                return -192;
            else if (field.Name.Equals("InitialSettings_TankInitialElevation"))
                return -38;
            else if (field.Name.Equals("InitialSettings_FlowSetting"))
                return -26;
            else if (field.Name.Equals("InitialSettings_HeadlossCoefficient"))
                return -208;
            else if (field.Name.Equals("ValvePressureType_ValvePressureSetting"))
                return -37;
            else if (field.Name.Equals("Physical_PipeDiameter"))
                return -2;
            else if (field.Name.Equals("Physical_PipeMannings"))
                return -179;
            else if (field.Name.Equals("Physical_HazenWilliamsC"))
                return -177;
            else if (field.Name.Equals("Physical_DarcyWeisbachE"))
                return -3;
            else if (field.Name.Equals("Physical_CompositeMinorLoss"))
                return -182;
            else if (field.Name.Equals("Physical_ValveDiameter"))
                return -2;
            else if (field.Name.Equals("SystemNeededFireFlow"))
                return -28;
            else if (field.Name.Equals("SystemFireFlowUpperLimit"))
                return -29;
            else if (field.Name.Equals("SystemResidualPressure"))
                return -30;
            else if (field.Name.Equals("SystemMinimumZonePressure"))
                return -31;
            else if (field.Name.Equals("SystemMinimumSystemPressure"))
                return -32;
            else if (field.Name.Equals("ValveRENDATIAType_ValveRENDATIASetting"))
                return -27;
            else if (field.Name.Equals("Physical_UserDefinedLength"))
                return -34;
            else if (field.Name.Equals("IdahoPumpDefinition_MotorEfficiency"))
                return -264;
            else if (field.Name.Equals("HeadDischargeCurve_Discharge"))
                return -210;
            else if (field.Name.Equals("HeadDischargeCurve_Headloss"))
                return -209;
            else if (field.Name.Equals("EpsType_StartTime"))
                return -364;
            else if (field.Name.Equals("EpsType_HydraulicTimeStep"))
                return -364;
            else if (field.Name.Equals("PumpCurve_Head"))
                return -265;
            else if (field.Name.Equals("PumpCurve_Discharge"))
                return -266;
            else if (field.Name.Equals("FirstOrderType_FirstOrderWallReactionRate"))
                return -19;
            else if (field.Name.Equals("ConstantEfficiencyType_PumpEfficiency"))
                return -267;
            else if (field.Name.Equals("BestEfficiencyPointType_BEPFlow"))
                return -268;
            else if (field.Name.Equals("BestEfficiencyPointType_BEPEfficiency"))
                return -267;
            else if (field.Name.Equals("DischargeEfficiencyCurve_Efficiency"))
                return -267;
            else if (field.Name.Equals("DischargeEfficiencyCurve_Discharge"))
                return -268;
            else if (field.Name.Equals("SpeedEfficiencyCurve_Speed"))
                return -344;
            else if (field.Name.Equals("SpeedEfficiencyCurve_Efficiency"))
                return -358;
            else if (field.Name.Equals("EpaNetEngine_Accuracy"))
                return 0;
            else if (field.Name.Equals("EpaNetEngine_EmitterExponent"))
                return 0;
            else if (field.Name.Equals("EpaWaterQualityTimeStep"))
                return -364;
            else if (field.Name.Equals("AgeAnalysisType_AgeTolerance"))
                return -364;
            else if (field.Name.Equals("ConstituentAnalysisType_ConstituentTolerance"))
                return -361;
            else if (field.Name.Equals("TraceAnalysisType_TraceTolerance"))
                return -362;
            else if (field.Name.Equals("VariableAreaTankSectionType_TotalActiveVolume"))
                return -10;
            else if (field.Name.Equals("NonCircularTankSectionType_TankAverageArea"))
                return -9;
            else if (field.Name.Equals("FixedHeadType_MaximumRelativeSpeedFactor"))
                return -192;
            else if (field.Name.Equals("FixedHeadType_TargetHead"))
                return -191;
            else if (field.Name.Equals("Age_InitialAge"))
                return -24;
            else if (field.Name.Equals("ElementType_TankTimeToDrain"))
                return -78;
            else if (field.Name.Equals("ElementType_TankTimeToFill"))
                return -79;
            else if (field.Name.Equals("ElementType_TankLevel"))
                return -77;
            else if (field.Name.Equals("ElementType_Discharge"))
                return -73;
            else if (field.Name.Equals("ElementType_Demand"))
                return -74;
            else if (field.Name.Equals("ActionPumpSettingType_RelativeSpeedFactor"))
                return -344;
            else if (field.Name.Equals("ElementType_Pressure"))
                return -76;
            else if (field.Name.Equals("ActionPressureValveSettingType_HydraulicGrade"))
                return -51;
            else if (field.Name.Equals("ElementType_HeadlossCoefficient"))
                return -72;
            else if (field.Name.Equals("ActionTCVSettingType_HeadlossCoefficient"))
                return -64;
            else if (field.Name.Equals("Constituent_InitialConcentration"))
                return -22;
            else if (field.Name.Equals("TimeFromStartType_TimeFromStart"))
                return -79;
            else if (field.Name.Equals("ElementType_HydraulicGrade"))
                return -75;
            else if (field.Name.Equals("ActionFCVSettingType_Discharge"))
                return -62;
            else if (field.Name.Equals("Physical_EmitterCoefficient"))
                return -173;
            else if (field.Name.Equals("Constituent_TankBulkReactionRate"))
                return -19;
            else if (field.Name.Equals("Constituent_LocalBulkReactionRate"))
                return -19;
            else if (field.Name.Equals("Constituent_WallReactionRate"))
                return -13;
            else if (field.Name.Equals("Constituent_PipeZeroOrderWallReactionRate"))
                return -12;
            else if (field.Name.Equals("TwoCompartmentType_Compartment1"))
                return -82;
            else if (field.Name.Equals("TwoCompartmentType_Compartment2"))
                return -82;
            else if (field.Name.Equals("IdahoConstituent_RoughnessCorrelationFactor"))
                return -182;
            else if (field.Name.Equals("ElementType_RelativeSpeedFactor"))
                return -182;
            else if (field.Name.Equals("SystemDemandType_SystemDemand"))
                return -33;
            else if (field.Name.Equals("EpaNetEngine_LiquidKinematicViscosity"))
                return -16;
            else if (field.Name.Equals("EpaNetEngine_LiquidSpecificGravity"))
                return -182;
            else if (field.Name.Equals("IdahoSpotElevation_SpotElevation"))
                return -4;
            else if (field.Name.Equals("EnergyPricing_PeakDemandCharge"))
                return -80;
            else if (field.Name.Equals("EnergyPriceCurve_EnergyPrice"))
                return -81;
            else if (field.Name.Equals("EnergyPricing_StartEnergyPrice"))
                return -81;
            else if (field.Name.Equals("CalibrationProject_HeadPerFitnessPoint"))
                return -41;
            else if (field.Name.Equals("CalibrationProject_FlowPerFitnessPoint"))
                return -42;
            else if (field.Name.Equals("DemandAdjustmentCollection_AdditionalDemand"))
                return -43;
            else if (field.Name.Equals("ObservedValueCollection_TargetFlow"))
                return -44;
            else if (field.Name.Equals("TargetNodeType_TargetNodeHydraulicGrade"))
                return -53;
            else if (field.Name.Equals("TargetNodeType_TargetNodePressure"))
                return -54;
            else if (field.Name.Equals("TargetDirectedNodeType_TargetDirectedNodeRendatiaIn"))
                return -45;
            else if (field.Name.Equals("TargetDirectedNodeType_TargetDirectedNodeRendatiaOut"))
                return -46;
            else if (field.Name.Equals("TargetDirectedNodeType_TargetDirectedNodePressureIn"))
                return -47;
            else if (field.Name.Equals("TargetDirectedNodeType_TargetDirectedNodePressureOut"))
                return -48;
            else if (field.Name.Equals("BoundaryTankType_BoundaryTankHydraulicGrade"))
                return -53;
            else if (field.Name.Equals("BoundaryTankType_BoundaryTankLevel"))
                return -55;
            else if (field.Name.Equals("DesignBoundaryTankType_HydraulicGrade"))
                return -53;
            else if (field.Name.Equals("DesignBoundaryTankType_Level"))
                return -55;
            else if (field.Name.Equals("DesignDemandAdjustmentCollection_AdditionalDemand"))
                return -43;
            else if (field.Name.Equals("DesignFlowConstraints_ConstraintMinimumVelocity"))
                return -407;
            else if (field.Name.Equals("DesignFlowConstraints_ConstraintMaximumVelocity"))
                return -408;
            else if (field.Name.Equals("LengthUnitCostCollection_Length"))
                return -360;
            else if (field.Name.Equals("LengthUnitCostCollection_UnitCost"))
                return -164;
            else if (field.Name.Equals("BoundaryFcvType_BoundaryFlowSetting"))
                return -49;

            // Unlisted names return 0. Three listed names also return 0 explicitly
            // ("IdahoPattern_PatternStartingMultiplier", "EpaNetEngine_Accuracy" and
            // "EpaNetEngine_EmitterExponent"), so a 0 result cannot tell those fields from an
            // unknown one.
            return 0;
        }

        /// <summary>
        /// Moves a simple-control record's source ID into a negative band chosen by its kind, so
        /// that IDs of the four kinds do not meet. For source ID 42, a condition gives -100042, an
        /// action -1000042, a control -10000042 and a set -42. Any other transformationName throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static int TransformSimpleControlSourceID(int sourceElementID, string transformationName)
        {
            // The bands stay apart only within set IDs below 100000, condition IDs below 900000
            // and action IDs below 9000000. A condition ID of 900000 gives -1000000, the same
            // value as action ID 0.
            if (transformationName.Equals("SimpleControlCondition"))
                return -100000 - sourceElementID;
            else if (transformationName.Equals("SimpleControlAction"))
                return -1000000 - sourceElementID;
            else if (transformationName.Equals("SimpleControl"))
                return -10000000 - sourceElementID;
            else if (transformationName.Equals("SimpleControlSet"))
                return -sourceElementID;
            else
                throw new IndexOutOfRangeException();
        }
        #endregion


        #region Type and Unit Functions

        /// <summary>
        /// The GEMS element type code of a domain element type; types with no GEMS counterpart
        /// throw, like the other lookups.
        /// </summary>
        public static int GetGemsDomainElementTypeFor(DomainElementType domainElementType)
        {
            // Assigned only inside the switch, and the default branch throws, so every path that
            // reaches the return has set it.
            hmiDomainElementType gemsType;
            // Nineteen element manager types have a code: the first eleven cases give wtr codes
            // and the last eight give swr codes. The two pump managers differ:
            // StandardPumpElementManager gives wtrPump and PumpElementManager gives swrPump.
            switch (domainElementType)
            {
                case DomainElementType.IdahoJunctionElementManager: gemsType = hmiDomainElementType.wtrJunction; break;
                case DomainElementType.StandardPumpElementManager: gemsType = hmiDomainElementType.wtrPump; break;
                case DomainElementType.IdahoTankElementManager: gemsType = hmiDomainElementType.wtrTank; break;
                case DomainElementType.IdahoReservoirElementManager: gemsType = hmiDomainElementType.wtrReservoir; break;
                case DomainElementType.PRVElementManager: gemsType = hmiDomainElementType.wtrPressureReducingValve; break;
                case DomainElementType.PSVElementManager: gemsType = hmiDomainElementType.wtrPressureSustainingValve; break;
                case DomainElementType.PBVElementManager: gemsType = hmiDomainElementType.wtrPressureBreakerValve; break;
                case DomainElementType.FCVElementManager: gemsType = hmiDomainElementType.wtrFlowControlValve; break;
                case DomainElementType.TCVElementManager: gemsType = hmiDomainElementType.wtrThrottleControlValve; break;
                case DomainElementType.GPVElementManager: gemsType = hmiDomainElementType.wtrGeneralPurposeValve; break;
                case DomainElementType.IdahoPipeElementManager: gemsType = hmiDomainElementType.wtrPipe; break;
                case DomainElementType.ManholeElementManager: gemsType = hmiDomainElementType.swrManhole; break;
                case DomainElementType.JunctionChamberElementManager: gemsType = hmiDomainElementType.swrJunctionChamber; break;
                case DomainElementType.WetWellElementManager: gemsType = hmiDomainElementType.swrWetWell; break;
                case DomainElementType.PumpElementManager: gemsType = hmiDomainElementType.swrPump; break;
                case DomainElementType.PressureJunctionElementManager: gemsType = hmiDomainElementType.swrPressureJunction; break;
                // Outfalls take the swrOutlet code.
                case DomainElementType.OutfallElementManager: gemsType = hmiDomainElementType.swrOutlet; break;
                // Pressure pipes become force mains here, and conduits become gravity pipes on the
                // next line.
                case DomainElementType.PressurePipeElementManager: gemsType = hmiDomainElementType.swrForceMain; break;
                case DomainElementType.ConduitElementManager: gemsType = hmiDomainElementType.swrGravityPipe; break;
                default: throw new IndexOutOfRangeException();
            }
            // Returns the underlying integer of the matched hmiDomainElementType member.
            return (int)gemsType;
        }

        /// <summary>
        /// The unit a field's GEMS values are stored in, and the unit they are shown in: the map's
        /// sourceunit and displayunit attributes (unit index names), else the field's storage
        /// unit.
        /// </summary>
        public static void GetGemsUnits(System.Collections.IDictionary fieldAttributes, GemsImporterDataSourceBase dataSource, IUnitizedField field,
            ref Syrofen.Support.Units.Unit fromUnit, ref Syrofen.Support.Units.Unit displayUnit)
        {
            // Both attributes are cast to string, so a non-string value throws
            // InvalidCastException. A Hashtable-backed IDictionary gives null for a missing key,
            // which selects the fallbacks below.
            string sourceUnit = (string)fieldAttributes["sourceunit"];
            string shownUnit = (string)fieldAttributes["displayunit"];
            // With no sourceunit the values are taken to be in the storage unit already, so the
            // polyline transformation then converts from its storage unit to that same unit.
            fromUnit = sourceUnit == null ? Syrofen.Support.Units.Unit.FromIndex(field.StorageUnitIndex) : UnitNamed(sourceUnit);
            // The display unit falls back to fromUnit, not to the storage unit. With sourceunit
            // set and displayunit absent, values are shown in the source unit; only when both are
            // absent is it the storage unit.
            displayUnit = shownUnit == null ? fromUnit : UnitNamed(shownUnit);
        }

        private static Syrofen.Support.Units.Unit UnitNamed(string unitIndexName)
        {
            // Enum.Parse runs with ignoreCase true, so any casing of a UnitIndex member name
            // matches. A name that is not a member throws ArgumentException, and a numeric string
            // parses to that integer even when no member has it.
            return Syrofen.Support.Units.Unit.FromIndex((Syrofen.Support.Units.UnitConversionManager.UnitIndex)Enum.Parse(
                typeof(Syrofen.Support.Units.UnitConversionManager.UnitIndex), unitIndexName, true));
        }
        #endregion
    }
}

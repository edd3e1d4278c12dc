using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Resources;
using System.Globalization;

namespace Syrofen.Water.Forms
{
    [DebuggerNonUserCode()]
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    internal class SyrofenStrings
    {

        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SyrofenStrings()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    ResourceManager temp = new ResourceManager("Syrofen.Water.Forms.Resources.SyrofenStrings", typeof(SyrofenStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string aboveRangeEnergyPriceShouldBeGreaterThanZero
        {
            get
            {
                return ResourceManager.GetString("aboveRangeEnergyPriceShouldBeGreaterThanZero", resourceCulture);
            }
        }

        internal static string actionAttachLink
        {
            get
            {
                return ResourceManager.GetString("actionAttachLink", resourceCulture);
            }
        }

        internal static string ActionElementFilter
        {
            get
            {
                return ResourceManager.GetString("ActionElementFilter", resourceCulture);
            }
        }

        internal static string ActionMaskMenuItem
        {
            get
            {
                return ResourceManager.GetString("ActionMaskMenuItem", resourceCulture);
            }
        }

        internal static string Actions_AllFCV
        {
            get
            {
                return ResourceManager.GetString("Actions_AllFCV", resourceCulture);
            }
        }

        internal static string Actions_AllGPV
        {
            get
            {
                return ResourceManager.GetString("Actions_AllGPV", resourceCulture);
            }
        }

        internal static string Actions_AllPBV
        {
            get
            {
                return ResourceManager.GetString("Actions_AllPBV", resourceCulture);
            }
        }

        internal static string Actions_AllPipes
        {
            get
            {
                return ResourceManager.GetString("Actions_AllPipes", resourceCulture);
            }
        }

        internal static string Actions_AllPressurePipes
        {
            get
            {
                return ResourceManager.GetString("Actions_AllPressurePipes", resourceCulture);
            }
        }

        internal static string Actions_AllPRV
        {
            get
            {
                return ResourceManager.GetString("Actions_AllPRV", resourceCulture);
            }
        }

        internal static string Actions_AllPSV
        {
            get
            {
                return ResourceManager.GetString("Actions_AllPSV", resourceCulture);
            }
        }

        internal static string Actions_AllPumps
        {
            get
            {
                return ResourceManager.GetString("Actions_AllPumps", resourceCulture);
            }
        }

        internal static string Actions_AllPumpStations
        {
            get
            {
                return ResourceManager.GetString("Actions_AllPumpStations", resourceCulture);
            }
        }

        internal static string Actions_AllTCV
        {
            get
            {
                return ResourceManager.GetString("Actions_AllTCV", resourceCulture);
            }
        }

        internal static string Actions_CurrentSelection
        {
            get
            {
                return ResourceManager.GetString("Actions_CurrentSelection", resourceCulture);
            }
        }

        internal static string ActionSelectionResultsInRecurssion
        {
            get
            {
                return ResourceManager.GetString("ActionSelectionResultsInRecurssion", resourceCulture);
            }
        }

        internal static string ActionTypeFilter
        {
            get
            {
                return ResourceManager.GetString("ActionTypeFilter", resourceCulture);
            }
        }

        internal static string AddControlOverride
        {
            get
            {
                return ResourceManager.GetString("AddControlOverride", resourceCulture);
            }
        }

        internal static string AddDemandAdjustment
        {
            get
            {
                return ResourceManager.GetString("AddDemandAdjustment", resourceCulture);
            }
        }

        internal static string AddDemandToElement
        {
            get
            {
                return ResourceManager.GetString("AddDemandToElement", resourceCulture);
            }
        }

        internal static string AddFire
        {
            get
            {
                return ResourceManager.GetString("AddFire", resourceCulture);
            }
        }

        internal static string AddPipeBreak
        {
            get
            {
                return ResourceManager.GetString("AddPipeBreak", resourceCulture);
            }
        }

        internal static string AddPowerOutage
        {
            get
            {
                return ResourceManager.GetString("AddPowerOutage", resourceCulture);
            }
        }

        internal static string AddShutdown
        {
            get
            {
                return ResourceManager.GetString("AddShutdown", resourceCulture);
            }
        }

        internal static string AddUnitDemandAdjustment
        {
            get
            {
                return ResourceManager.GetString("AddUnitDemandAdjustment", resourceCulture);
            }
        }

        internal static string AdjustmentsEditorFormModel
        {
            get
            {
                return ResourceManager.GetString("AdjustmentsEditorFormModel", resourceCulture);
            }
        }

        internal static string AlertManager
        {
            get
            {
                return ResourceManager.GetString("AlertManager", resourceCulture);
            }
        }

        internal static string AllControlSets
        {
            get
            {
                return ResourceManager.GetString("AllControlSets", resourceCulture);
            }
        }

        internal static string AllDiameters
        {
            get
            {
                return ResourceManager.GetString("AllDiameters", resourceCulture);
            }
        }

        internal static string allElementsWithBrackets
        {
            get
            {
                return ResourceManager.GetString("allElementsWithBrackets", resourceCulture);
            }
        }

        internal static string AllFilter
        {
            get
            {
                return ResourceManager.GetString("AllFilter", resourceCulture);
            }
        }

        internal static string allLaterals
        {
            get
            {
                return ResourceManager.GetString("allLaterals", resourceCulture);
            }
        }

        internal static string allMaterials
        {
            get
            {
                return ResourceManager.GetString("allMaterials", resourceCulture);
            }
        }

        internal static string AllOperationalControls
        {
            get
            {
                return ResourceManager.GetString("AllOperationalControls", resourceCulture);
            }
        }

        internal static string AllSizes
        {
            get
            {
                return ResourceManager.GetString("AllSizes", resourceCulture);
            }
        }

        internal static string AllTimeSteps
        {
            get
            {
                return ResourceManager.GetString("AllTimeSteps", resourceCulture);
            }
        }

        internal static string AnalysisLogicalControls
        {
            get
            {
                return ResourceManager.GetString("AnalysisLogicalControls", resourceCulture);
            }
        }

        internal static string AnalysisSystemHeadCurve
        {
            get
            {
                return ResourceManager.GetString("AnalysisSystemHeadCurve", resourceCulture);
            }
        }

        internal static string AnalysisTotalizingFlowMeters
        {
            get
            {
                return ResourceManager.GetString("AnalysisTotalizingFlowMeters", resourceCulture);
            }
        }

        internal static string AnalysisUnitDemands
        {
            get
            {
                return ResourceManager.GetString("AnalysisUnitDemands", resourceCulture);
            }
        }

        internal static string AnalysisZones
        {
            get
            {
                return ResourceManager.GetString("AnalysisZones", resourceCulture);
            }
        }

        internal static string April
        {
            get
            {
                return ResourceManager.GetString("April", resourceCulture);
            }
        }

        internal static string Ascending
        {
            get
            {
                return ResourceManager.GetString("Ascending", resourceCulture);
            }
        }

        internal static string AscendingOrderValidationMessage
        {
            get
            {
                return ResourceManager.GetString("AscendingOrderValidationMessage", resourceCulture);
            }
        }

        internal static string AssignIsolationValveToolForm
        {
            get
            {
                return ResourceManager.GetString("AssignIsolationValveToolForm", resourceCulture);
            }
        }

        internal static string AssignTapsToLinksToolDescription
        {
            get
            {
                return ResourceManager.GetString("AssignTapsToLinksToolDescription", resourceCulture);
            }
        }

        internal static string AssignTapsToLinksToolForm
        {
            get
            {
                return ResourceManager.GetString("AssignTapsToLinksToolForm", resourceCulture);
            }
        }

        internal static string attach
        {
            get
            {
                return ResourceManager.GetString("attach", resourceCulture);
            }
        }

        internal static string attachingTapsToNearestLink
        {
            get
            {
                return ResourceManager.GetString("attachingTapsToNearestLink", resourceCulture);
            }
        }

        internal static string attachLink
        {
            get
            {
                return ResourceManager.GetString("attachLink", resourceCulture);
            }
        }

        internal static string August
        {
            get
            {
                return ResourceManager.GetString("August", resourceCulture);
            }
        }

        internal static string AutoComputeForm
        {
            get
            {
                return ResourceManager.GetString("AutoComputeForm", resourceCulture);
            }
        }

        internal static string AutoComputeForm_CancellationPending
        {
            get
            {
                return ResourceManager.GetString("AutoComputeForm_CancellationPending", resourceCulture);
            }
        }

        internal static string AutoComputeForm_NextComputeIn
        {
            get
            {
                return ResourceManager.GetString("AutoComputeForm_NextComputeIn", resourceCulture);
            }
        }

        internal static string AutoComputeNotSupportedOnThisPlatform
        {
            get
            {
                return ResourceManager.GetString("AutoComputeNotSupportedOnThisPlatform", resourceCulture);
            }
        }

        internal static string AutoIsolateNoResultsStatement
        {
            get
            {
                return ResourceManager.GetString("AutoIsolateNoResultsStatement", resourceCulture);
            }
        }

        internal static string AutoIsolateNoResultsTitle
        {
            get
            {
                return ResourceManager.GetString("AutoIsolateNoResultsTitle", resourceCulture);
            }
        }

        internal static string bacthMorphFeaturesList
        {
            get
            {
                return ResourceManager.GetString("bacthMorphFeaturesList", resourceCulture);
            }
        }

        internal static string BaseDateLabel
        {
            get
            {
                return ResourceManager.GetString("BaseDateLabel", resourceCulture);
            }
        }

        internal static string BaselineScenarioLabel
        {
            get
            {
                return ResourceManager.GetString("BaselineScenarioLabel", resourceCulture);
            }
        }

        internal static string batchMorphForm
        {
            get
            {
                return ResourceManager.GetString("batchMorphForm", resourceCulture);
            }
        }

        internal static string batchMorphHeader
        {
            get
            {
                return ResourceManager.GetString("batchMorphHeader", resourceCulture);
            }
        }

        internal static string BeginsWith
        {
            get
            {
                return ResourceManager.GetString("BeginsWith", resourceCulture);
            }
        }

        internal static string buttonAutoIsolate
        {
            get
            {
                return ResourceManager.GetString("buttonAutoIsolate", resourceCulture);
            }
        }

        internal static string buttonCancel
        {
            get
            {
                return ResourceManager.GetString("buttonCancel", resourceCulture);
            }
        }

        internal static string buttonClose
        {
            get
            {
                return ResourceManager.GetString("buttonClose", resourceCulture);
            }
        }

        internal static string buttonCopyToClipboard
        {
            get
            {
                return ResourceManager.GetString("buttonCopyToClipboard", resourceCulture);
            }
        }

        internal static string buttonCreate
        {
            get
            {
                return ResourceManager.GetString("buttonCreate", resourceCulture);
            }
        }

        internal static string buttonEditAdvancedPeakCharges
        {
            get
            {
                return ResourceManager.GetString("buttonEditAdvancedPeakCharges", resourceCulture);
            }
        }

        internal static string buttonGraphOptions
        {
            get
            {
                return ResourceManager.GetString("buttonGraphOptions", resourceCulture);
            }
        }

        internal static string buttonHelp
        {
            get
            {
                return ResourceManager.GetString("buttonHelp", resourceCulture);
            }
        }

        internal static string buttonIsolateBreak
        {
            get
            {
                return ResourceManager.GetString("buttonIsolateBreak", resourceCulture);
            }
        }

        internal static string buttonIsolateShutdown
        {
            get
            {
                return ResourceManager.GetString("buttonIsolateShutdown", resourceCulture);
            }
        }

        internal static string buttonItemToolsAssignIsolationValvesToPipes
        {
            get
            {
                return ResourceManager.GetString("buttonItemToolsAssignIsolationValvesToPipes", resourceCulture);
            }
        }

        internal static string buttonItemToolsTRex
        {
            get
            {
                return ResourceManager.GetString("buttonItemToolsTRex", resourceCulture);
            }
        }

        internal static string buttonOK
        {
            get
            {
                return ResourceManager.GetString("buttonOK", resourceCulture);
            }
        }

        internal static string buttonSelect
        {
            get
            {
                return ResourceManager.GetString("buttonSelect", resourceCulture);
            }
        }

        internal static string CalculationSummaryForm
        {
            get
            {
                return ResourceManager.GetString("CalculationSummaryForm", resourceCulture);
            }
        }

        internal static string CalculationSummaryGraph
        {
            get
            {
                return ResourceManager.GetString("CalculationSummaryGraph", resourceCulture);
            }
        }

        internal static string CalculationSummaryGraphTitle
        {
            get
            {
                return ResourceManager.GetString("CalculationSummaryGraphTitle", resourceCulture);
            }
        }

        internal static string CalculationSummaryReportForm
        {
            get
            {
                return ResourceManager.GetString("CalculationSummaryReportForm", resourceCulture);
            }
        }

        internal static string CandidateElementsToClose
        {
            get
            {
                return ResourceManager.GetString("CandidateElementsToClose", resourceCulture);
            }
        }

        internal static string categoryPatternSummary
        {
            get
            {
                return ResourceManager.GetString("categoryPatternSummary", resourceCulture);
            }
        }

        internal static string ChartOptions_ToolTipText
        {
            get
            {
                return ResourceManager.GetString("ChartOptions.ToolTipText", resourceCulture);
            }
        }

        internal static string ChartOptionsLegend_ToolTipText
        {
            get
            {
                return ResourceManager.GetString("ChartOptionsLegend.ToolTipText", resourceCulture);
            }
        }

        internal static string checkBoxIncludeInactiveLinks
        {
            get
            {
                return ResourceManager.GetString("checkBoxIncludeInactiveLinks", resourceCulture);
            }
        }

        internal static string checkBoxIncludeInactivePipes
        {
            get
            {
                return ResourceManager.GetString("checkBoxIncludeInactivePipes", resourceCulture);
            }
        }

        internal static string checkBoxIsolateBreak
        {
            get
            {
                return ResourceManager.GetString("checkBoxIsolateBreak", resourceCulture);
            }
        }

        internal static string checkBoxReassignLinksForAllSelectedTaps
        {
            get
            {
                return ResourceManager.GetString("checkBoxReassignLinksForAllSelectedTaps", resourceCulture);
            }
        }

        internal static string checkBoxReassignPipesForAllSelectedValves
        {
            get
            {
                return ResourceManager.GetString("checkBoxReassignPipesForAllSelectedValves", resourceCulture);
            }
        }

        internal static string checkBoxShowAll
        {
            get
            {
                return ResourceManager.GetString("checkBoxShowAll", resourceCulture);
            }
        }

        internal static string checkingTapData
        {
            get
            {
                return ResourceManager.GetString("checkingTapData", resourceCulture);
            }
        }

        internal static string ClearUndoForBatchMorphPrompt
        {
            get
            {
                return ResourceManager.GetString("ClearUndoForBatchMorphPrompt", resourceCulture);
            }
        }

        internal static string CloseCollectionEditorsForUpdateCache
        {
            get
            {
                return ResourceManager.GetString("CloseCollectionEditorsForUpdateCache", resourceCulture);
            }
        }

        internal static string CloseCollectionEditorsForUpdateCacheCaption
        {
            get
            {
                return ResourceManager.GetString("CloseCollectionEditorsForUpdateCacheCaption", resourceCulture);
            }
        }

        internal static string ClosedElementsSelectMultipleElementsCollectionFormModel
        {
            get
            {
                return ResourceManager.GetString("ClosedElementsSelectMultipleElementsCollectionFormModel", resourceCulture);
            }
        }

        internal static string CoefficientsFooter
        {
            get
            {
                return ResourceManager.GetString("CoefficientsFooter", resourceCulture);
            }
        }

        internal static string Color
        {
            get
            {
                return ResourceManager.GetString("Color", resourceCulture);
            }
        }

        internal static string combinationcurveefficiency
        {
            get
            {
                return ResourceManager.GetString("combinationcurveefficiency", resourceCulture);
            }
        }

        internal static string combinationcurvehead
        {
            get
            {
                return ResourceManager.GetString("combinationcurvehead", resourceCulture);
            }
        }

        internal static string combinationcurvesystemhead
        {
            get
            {
                return ResourceManager.GetString("combinationcurvesystemhead", resourceCulture);
            }
        }

        internal static string combinationcurvewtwefficiency
        {
            get
            {
                return ResourceManager.GetString("combinationcurvewtwefficiency", resourceCulture);
            }
        }

        internal static string CombinationPumpCurveElementId
        {
            get
            {
                return ResourceManager.GetString("CombinationPumpCurveElementId", resourceCulture);
            }
        }

        internal static string combinationPumpCurveForm
        {
            get
            {
                return ResourceManager.GetString("combinationPumpCurveForm", resourceCulture);
            }
        }

        internal static string combinationpumpcurvenotcomputed
        {
            get
            {
                return ResourceManager.GetString("combinationpumpcurvenotcomputed", resourceCulture);
            }
        }

        internal static string CombinationPumpCurveProxyLabel
        {
            get
            {
                return ResourceManager.GetString("CombinationPumpCurveProxyLabel", resourceCulture);
            }
        }

        internal static string ComponentsPumpDefinitions
        {
            get
            {
                return ResourceManager.GetString("ComponentsPumpDefinitions", resourceCulture);
            }
        }

        internal static string ComponentsSCADASignal
        {
            get
            {
                return ResourceManager.GetString("ComponentsSCADASignal", resourceCulture);
            }
        }

        internal static string CompositeActionLabel
        {
            get
            {
                return ResourceManager.GetString("CompositeActionLabel", resourceCulture);
            }
        }

        internal static string CompositeActionReportPrefix
        {
            get
            {
                return ResourceManager.GetString("CompositeActionReportPrefix", resourceCulture);
            }
        }

        internal static string CompositeConditionLabel
        {
            get
            {
                return ResourceManager.GetString("CompositeConditionLabel", resourceCulture);
            }
        }

        internal static string CompositeConditionReportPrefix
        {
            get
            {
                return ResourceManager.GetString("CompositeConditionReportPrefix", resourceCulture);
            }
        }

        internal static string Compute_ToolTipText
        {
            get
            {
                return ResourceManager.GetString("Compute.ToolTipText", resourceCulture);
            }
        }

        internal static string ComputeMotorEfficiency
        {
            get
            {
                return ResourceManager.GetString("ComputeMotorEfficiency", resourceCulture);
            }
        }

        internal static string ComputePumpAffinity
        {
            get
            {
                return ResourceManager.GetString("ComputePumpAffinity", resourceCulture);
            }
        }

        internal static string ComputePumpEfficiency
        {
            get
            {
                return ResourceManager.GetString("ComputePumpEfficiency", resourceCulture);
            }
        }

        internal static string ConditionElementFilter
        {
            get
            {
                return ResourceManager.GetString("ConditionElementFilter", resourceCulture);
            }
        }

        internal static string Conditions_AllFCV
        {
            get
            {
                return ResourceManager.GetString("Conditions_AllFCV", resourceCulture);
            }
        }

        internal static string Conditions_AllGPV
        {
            get
            {
                return ResourceManager.GetString("Conditions_AllGPV", resourceCulture);
            }
        }

        internal static string Conditions_AllHydrants
        {
            get
            {
                return ResourceManager.GetString("Conditions_AllHydrants", resourceCulture);
            }
        }

        internal static string Conditions_AllHydroTanks
        {
            get
            {
                return ResourceManager.GetString("Conditions_AllHydroTanks", resourceCulture);
            }
        }

        internal static string Conditions_AllJunctions
        {
            get
            {
                return ResourceManager.GetString("Conditions_AllJunctions", resourceCulture);
            }
        }

        internal static string Conditions_AllPBV
        {
            get
            {
                return ResourceManager.GetString("Conditions_AllPBV", resourceCulture);
            }
        }

        internal static string Conditions_AllPipes
        {
            get
            {
                return ResourceManager.GetString("Conditions_AllPipes", resourceCulture);
            }
        }

        internal static string Conditions_AllPressureJunctions
        {
            get
            {
                return ResourceManager.GetString("Conditions_AllPressureJunctions", resourceCulture);
            }
        }

        internal static string Conditions_AllPressurePipes
        {
            get
            {
                return ResourceManager.GetString("Conditions_AllPressurePipes", resourceCulture);
            }
        }

        internal static string Conditions_AllPRV
        {
            get
            {
                return ResourceManager.GetString("Conditions_AllPRV", resourceCulture);
            }
        }

        internal static string Conditions_AllPSV
        {
            get
            {
                return ResourceManager.GetString("Conditions_AllPSV", resourceCulture);
            }
        }

        internal static string Conditions_AllPumps
        {
            get
            {
                return ResourceManager.GetString("Conditions_AllPumps", resourceCulture);
            }
        }

        internal static string Conditions_AllPumpStations
        {
            get
            {
                return ResourceManager.GetString("Conditions_AllPumpStations", resourceCulture);
            }
        }

        internal static string Conditions_AllReservoirs
        {
            get
            {
                return ResourceManager.GetString("Conditions_AllReservoirs", resourceCulture);
            }
        }

        internal static string Conditions_AllSurgeTanks
        {
            get
            {
                return ResourceManager.GetString("Conditions_AllSurgeTanks", resourceCulture);
            }
        }

        internal static string Conditions_AllTanks
        {
            get
            {
                return ResourceManager.GetString("Conditions_AllTanks", resourceCulture);
            }
        }

        internal static string Conditions_AllTCV
        {
            get
            {
                return ResourceManager.GetString("Conditions_AllTCV", resourceCulture);
            }
        }

        internal static string Conditions_AllWetWells
        {
            get
            {
                return ResourceManager.GetString("Conditions_AllWetWells", resourceCulture);
            }
        }

        internal static string Conditions_CurrentSelection
        {
            get
            {
                return ResourceManager.GetString("Conditions_CurrentSelection", resourceCulture);
            }
        }

        internal static string ConditionTypeFilter
        {
            get
            {
                return ResourceManager.GetString("ConditionTypeFilter", resourceCulture);
            }
        }

        internal static string Contains
        {
            get
            {
                return ResourceManager.GetString("Contains", resourceCulture);
            }
        }

        internal static string ControlActionAttribute
        {
            get
            {
                return ResourceManager.GetString("ControlActionAttribute", resourceCulture);
            }
        }

        internal static string ControlActionRENDATIA
        {
            get
            {
                return ResourceManager.GetString("ControlActionRENDATIA", resourceCulture);
            }
        }

        internal static string ControlActionOperatorField
        {
            get
            {
                return ResourceManager.GetString("ControlActionOperatorField", resourceCulture);
            }
        }

        internal static string ControlActionStatus
        {
            get
            {
                return ResourceManager.GetString("ControlActionStatus", resourceCulture);
            }
        }

        internal static string ControlActionSummaryField
        {
            get
            {
                return ResourceManager.GetString("ControlActionSummaryField", resourceCulture);
            }
        }

        internal static string ControlActionSummaryFieldDefaultValue
        {
            get
            {
                return ResourceManager.GetString("ControlActionSummaryFieldDefaultValue", resourceCulture);
            }
        }

        internal static string ControlActionSummaryFieldPrefixed
        {
            get
            {
                return ResourceManager.GetString("ControlActionSummaryFieldPrefixed", resourceCulture);
            }
        }

        internal static string ControlConditionOperatorField
        {
            get
            {
                return ResourceManager.GetString("ControlConditionOperatorField", resourceCulture);
            }
        }

        internal static string ControlConditionSummaryField
        {
            get
            {
                return ResourceManager.GetString("ControlConditionSummaryField", resourceCulture);
            }
        }

        internal static string ControlConditionSummaryFieldPrefixed
        {
            get
            {
                return ResourceManager.GetString("ControlConditionSummaryFieldPrefixed", resourceCulture);
            }
        }

        internal static string ControlElse
        {
            get
            {
                return ResourceManager.GetString("ControlElse", resourceCulture);
            }
        }

        internal static string ControlElsePrefixed
        {
            get
            {
                return ResourceManager.GetString("ControlElsePrefixed", resourceCulture);
            }
        }

        internal static string ControlIDLabel
        {
            get
            {
                return ResourceManager.GetString("ControlIDLabel", resourceCulture);
            }
        }

        internal static string ControlNoElse
        {
            get
            {
                return ResourceManager.GetString("ControlNoElse", resourceCulture);
            }
        }

        internal static string ControlNoElsePrefixed
        {
            get
            {
                return ResourceManager.GetString("ControlNoElsePrefixed", resourceCulture);
            }
        }

        internal static string ControlOverridesNodeLabel
        {
            get
            {
                return ResourceManager.GetString("ControlOverridesNodeLabel", resourceCulture);
            }
        }

        internal static string ControlsCollection
        {
            get
            {
                return ResourceManager.GetString("ControlsCollection", resourceCulture);
            }
        }

        internal static string ControlSet
        {
            get
            {
                return ResourceManager.GetString("ControlSet", resourceCulture);
            }
        }

        internal static string ControlSetEditorForm
        {
            get
            {
                return ResourceManager.GetString("ControlSetEditorForm", resourceCulture);
            }
        }

        internal static string ControlSetInputBoxGroup
        {
            get
            {
                return ResourceManager.GetString("ControlSetInputBoxGroup", resourceCulture);
            }
        }

        internal static string ControlSetInputBoxLabel
        {
            get
            {
                return ResourceManager.GetString("ControlSetInputBoxLabel", resourceCulture);
            }
        }

        internal static string ControlSetsFilter
        {
            get
            {
                return ResourceManager.GetString("ControlSetsFilter", resourceCulture);
            }
        }

        internal static string ControlSetTableModel
        {
            get
            {
                return ResourceManager.GetString("ControlSetTableModel", resourceCulture);
            }
        }

        internal static string ControlsFilter
        {
            get
            {
                return ResourceManager.GetString("ControlsFilter", resourceCulture);
            }
        }

        internal static string ControlsFilterStatus
        {
            get
            {
                return ResourceManager.GetString("ControlsFilterStatus", resourceCulture);
            }
        }

        internal static string ControlsImportNotUndoableWarning
        {
            get
            {
                return ResourceManager.GetString("ControlsImportNotUndoableWarning", resourceCulture);
            }
        }

        internal static string ControlTypeFilter
        {
            get
            {
                return ResourceManager.GetString("ControlTypeFilter", resourceCulture);
            }
        }

        internal static string ControlWizard_ConditionActionControl
        {
            get
            {
                return ResourceManager.GetString("ControlWizard_ConditionActionControl", resourceCulture);
            }
        }

        internal static string ControlWizard_NoItemsDefined
        {
            get
            {
                return ResourceManager.GetString("ControlWizard_NoItemsDefined", resourceCulture);
            }
        }

        internal static string ControlWizard_NoPumpAtRow
        {
            get
            {
                return ResourceManager.GetString("ControlWizard_NoPumpAtRow", resourceCulture);
            }
        }

        internal static string ControlWizard_NoPumpNoStorageAtRow
        {
            get
            {
                return ResourceManager.GetString("ControlWizard_NoPumpNoStorageAtRow", resourceCulture);
            }
        }

        internal static string ControlWizard_NoStorageAtRow
        {
            get
            {
                return ResourceManager.GetString("ControlWizard_NoStorageAtRow", resourceCulture);
            }
        }

        internal static string ControlWizard_OffRENDATIALabel
        {
            get
            {
                return ResourceManager.GetString("ControlWizard_OffRENDATIALabel", resourceCulture);
            }
        }

        internal static string ControlWizard_OffOperatorLabel
        {
            get
            {
                return ResourceManager.GetString("ControlWizard_OffOperatorLabel", resourceCulture);
            }
        }

        internal static string ControlWizard_OnRENDATIALabel
        {
            get
            {
                return ResourceManager.GetString("ControlWizard_OnRENDATIALabel", resourceCulture);
            }
        }

        internal static string ControlWizard_OnOperatorLabel
        {
            get
            {
                return ResourceManager.GetString("ControlWizard_OnOperatorLabel", resourceCulture);
            }
        }

        internal static string ControlWizard_PumpIDLabel
        {
            get
            {
                return ResourceManager.GetString("ControlWizard_PumpIDLabel", resourceCulture);
            }
        }

        internal static string ControlWizard_Tank
        {
            get
            {
                return ResourceManager.GetString("ControlWizard_Tank", resourceCulture);
            }
        }

        internal static string ControlWizard_WetWell
        {
            get
            {
                return ResourceManager.GetString("ControlWizard_WetWell", resourceCulture);
            }
        }

        internal static string ControlWizardForm
        {
            get
            {
                return ResourceManager.GetString("ControlWizardForm", resourceCulture);
            }
        }

        internal static string Copy_CalculationResults
        {
            get
            {
                return ResourceManager.GetString("Copy_CalculationResults", resourceCulture);
            }
        }

        internal static string Copy_StatusMessages
        {
            get
            {
                return ResourceManager.GetString("Copy_StatusMessages", resourceCulture);
            }
        }

        internal static string Copy_Trials
        {
            get
            {
                return ResourceManager.GetString("Copy_Trials", resourceCulture);
            }
        }

        internal static string CountdownFormatWithDays
        {
            get
            {
                return ResourceManager.GetString("CountdownFormatWithDays", resourceCulture);
            }
        }

        internal static string CountdownFormatWithHours
        {
            get
            {
                return ResourceManager.GetString("CountdownFormatWithHours", resourceCulture);
            }
        }

        internal static string CountdownFormatWithMinutes
        {
            get
            {
                return ResourceManager.GetString("CountdownFormatWithMinutes", resourceCulture);
            }
        }

        internal static string CountFieldLabel
        {
            get
            {
                return ResourceManager.GetString("CountFieldLabel", resourceCulture);
            }
        }

        internal static string createTFM
        {
            get
            {
                return ResourceManager.GetString("createTFM", resourceCulture);
            }
        }

        internal static string createTFMboxLabel
        {
            get
            {
                return ResourceManager.GetString("createTFMboxLabel", resourceCulture);
            }
        }

        internal static string CumulativeEnergyCost
        {
            get
            {
                return ResourceManager.GetString("CumulativeEnergyCost", resourceCulture);
            }
        }

        internal static string currentTime
        {
            get
            {
                return ResourceManager.GetString("currentTime", resourceCulture);
            }
        }

        internal static string curveChoices
        {
            get
            {
                return ResourceManager.GetString("curveChoices", resourceCulture);
            }
        }

        internal static string CurvePlotViewerTitle
        {
            get
            {
                return ResourceManager.GetString("CurvePlotViewerTitle", resourceCulture);
            }
        }

        internal static string CustomerDemandCollection_CustomerMeterID
        {
            get
            {
                return ResourceManager.GetString("CustomerDemandCollection_CustomerMeterID", resourceCulture);
            }
        }

        internal static string CustomerUnitDemandCollection_CustomerMeterID
        {
            get
            {
                return ResourceManager.GetString("CustomerUnitDemandCollection_CustomerMeterID", resourceCulture);
            }
        }

        internal static string CustomExtendedType_MaxExtendedHead
        {
            get
            {
                return ResourceManager.GetString("CustomExtendedType_MaxExtendedHead", resourceCulture);
            }
        }

        internal static string CustomQueriesSelectByAttribute
        {
            get
            {
                return ResourceManager.GetString("CustomQueriesSelectByAttribute", resourceCulture);
            }
        }

        internal static string DailyCost
        {
            get
            {
                return ResourceManager.GetString("DailyCost", resourceCulture);
            }
        }

        internal static string DailyDemandAdjustmentNodeLabel
        {
            get
            {
                return ResourceManager.GetString("DailyDemandAdjustmentNodeLabel", resourceCulture);
            }
        }

        internal static string DailyDemandsNodeLabel
        {
            get
            {
                return ResourceManager.GetString("DailyDemandsNodeLabel", resourceCulture);
            }
        }

        internal static string DailyEnergyCost
        {
            get
            {
                return ResourceManager.GetString("DailyEnergyCost", resourceCulture);
            }
        }

        internal static string DailyEnergyUsage
        {
            get
            {
                return ResourceManager.GetString("DailyEnergyUsage", resourceCulture);
            }
        }

        internal static string DailyLabelGraphField
        {
            get
            {
                return ResourceManager.GetString("DailyLabelGraphField", resourceCulture);
            }
        }

        internal static string DailyMultiplierUnitizedField
        {
            get
            {
                return ResourceManager.GetString("DailyMultiplierUnitizedField", resourceCulture);
            }
        }

        internal static string DailyPatternGraphSeriesLabel
        {
            get
            {
                return ResourceManager.GetString("DailyPatternGraphSeriesLabel", resourceCulture);
            }
        }

        internal static string DCC_AddAllNodesCaption
        {
            get
            {
                return ResourceManager.GetString("DCC_AddAllNodesCaption", resourceCulture);
            }
        }

        internal static string DCC_AddAllNodesQuestion
        {
            get
            {
                return ResourceManager.GetString("DCC_AddAllNodesQuestion", resourceCulture);
            }
        }

        internal static string DCC_AddingDemand
        {
            get
            {
                return ResourceManager.GetString("DCC_AddingDemand", resourceCulture);
            }
        }

        internal static string DCC_CustomerText
        {
            get
            {
                return ResourceManager.GetString("DCC_CustomerText", resourceCulture);
            }
        }

        internal static string DCC_DemandLabel
        {
            get
            {
                return ResourceManager.GetString("DCC_DemandLabel", resourceCulture);
            }
        }

        internal static string DCC_FindElementNotFound
        {
            get
            {
                return ResourceManager.GetString("DCC_FindElementNotFound", resourceCulture);
            }
        }

        internal static string DCC_FindGroupTitle
        {
            get
            {
                return ResourceManager.GetString("DCC_FindGroupTitle", resourceCulture);
            }
        }

        internal static string DCC_FindTitle
        {
            get
            {
                return ResourceManager.GetString("DCC_FindTitle", resourceCulture);
            }
        }

        internal static string DCC_GeneratingReport
        {
            get
            {
                return ResourceManager.GetString("DCC_GeneratingReport", resourceCulture);
            }
        }

        internal static string DCC_GlobalEdit
        {
            get
            {
                return ResourceManager.GetString("DCC_GlobalEdit", resourceCulture);
            }
        }

        internal static string DCC_GlobalEditCaption
        {
            get
            {
                return ResourceManager.GetString("DCC_GlobalEditCaption", resourceCulture);
            }
        }

        internal static string DCC_GlobalEditQuestion
        {
            get
            {
                return ResourceManager.GetString("DCC_GlobalEditQuestion", resourceCulture);
            }
        }

        internal static string DCC_Loading
        {
            get
            {
                return ResourceManager.GetString("DCC_Loading", resourceCulture);
            }
        }

        internal static string DCC_NoSelectionSetsAvailable
        {
            get
            {
                return ResourceManager.GetString("DCC_NoSelectionSetsAvailable", resourceCulture);
            }
        }

        internal static string DCC_PatternIDLabel
        {
            get
            {
                return ResourceManager.GetString("DCC_PatternIDLabel", resourceCulture);
            }
        }

        internal static string DCC_ProcessingDemands
        {
            get
            {
                return ResourceManager.GetString("DCC_ProcessingDemands", resourceCulture);
            }
        }

        internal static string DCC_ProcessUnitDemands
        {
            get
            {
                return ResourceManager.GetString("DCC_ProcessUnitDemands", resourceCulture);
            }
        }

        internal static string DCC_Report
        {
            get
            {
                return ResourceManager.GetString("DCC_Report", resourceCulture);
            }
        }

        internal static string DCC_RetrievingElementIds
        {
            get
            {
                return ResourceManager.GetString("DCC_RetrievingElementIds", resourceCulture);
            }
        }

        internal static string December
        {
            get
            {
                return ResourceManager.GetString("December", resourceCulture);
            }
        }

        internal static string def_ControlsCollection
        {
            get
            {
                return ResourceManager.GetString("def_ControlsCollection", resourceCulture);
            }
        }

        internal static string deletedElement
        {
            get
            {
                return ResourceManager.GetString("deletedElement", resourceCulture);
            }
        }

        internal static string demandControlCenter
        {
            get
            {
                return ResourceManager.GetString("demandControlCenter", resourceCulture);
            }
        }

        internal static string DemandControlCenterForm
        {
            get
            {
                return ResourceManager.GetString("DemandControlCenterForm", resourceCulture);
            }
        }

        internal static string DemandControlCenterFormModel
        {
            get
            {
                return ResourceManager.GetString("DemandControlCenterFormModel", resourceCulture);
            }
        }

        internal static string demandControlCenterReport
        {
            get
            {
                return ResourceManager.GetString("demandControlCenterReport", resourceCulture);
            }
        }

        internal static string DemandEditor_NoSelection
        {
            get
            {
                return ResourceManager.GetString("DemandEditor.NoSelection", resourceCulture);
            }
        }

        internal static string DemandEditor_Title
        {
            get
            {
                return ResourceManager.GetString("DemandEditor.Title", resourceCulture);
            }
        }

        internal static string DemandElementEditorForm
        {
            get
            {
                return ResourceManager.GetString("DemandElementEditorForm", resourceCulture);
            }
        }

        internal static string DemandUnitDemandEditor_None
        {
            get
            {
                return ResourceManager.GetString("DemandUnitDemandEditor.None", resourceCulture);
            }
        }

        internal static string DemandUnitDemandEditor_NoSelection
        {
            get
            {
                return ResourceManager.GetString("DemandUnitDemandEditor.NoSelection", resourceCulture);
            }
        }

        internal static string Descending
        {
            get
            {
                return ResourceManager.GetString("Descending", resourceCulture);
            }
        }

        internal static string DesignRowLabel
        {
            get
            {
                return ResourceManager.GetString("DesignRowLabel", resourceCulture);
            }
        }

        internal static string DischargeColumnHeader
        {
            get
            {
                return ResourceManager.GetString("DischargeColumnHeader", resourceCulture);
            }
        }

        internal static string DischargeDataType_UsedDifferentElevationFromPump
        {
            get
            {
                return ResourceManager.GetString("DischargeDataType_UsedDifferentElevationFromPump", resourceCulture);
            }
        }

        internal static string EditControlSets
        {
            get
            {
                return ResourceManager.GetString("EditControlSets", resourceCulture);
            }
        }

        internal static string EditDemandInfo
        {
            get
            {
                return ResourceManager.GetString("EditDemandInfo", resourceCulture);
            }
        }

        internal static string EditLogicalControlSet
        {
            get
            {
                return ResourceManager.GetString("EditLogicalControlSet", resourceCulture);
            }
        }

        internal static string EditPattern
        {
            get
            {
                return ResourceManager.GetString("EditPattern", resourceCulture);
            }
        }

        internal static string EditPipeBreakGroups
        {
            get
            {
                return ResourceManager.GetString("EditPipeBreakGroups", resourceCulture);
            }
        }

        internal static string EditSignals
        {
            get
            {
                return ResourceManager.GetString("EditSignals", resourceCulture);
            }
        }

        internal static string EditZones
        {
            get
            {
                return ResourceManager.GetString("EditZones", resourceCulture);
            }
        }

        internal static string efficiency
        {
            get
            {
                return ResourceManager.GetString("efficiency", resourceCulture);
            }
        }

        internal static string efficiencyAtTime
        {
            get
            {
                return ResourceManager.GetString("efficiencyAtTime", resourceCulture);
            }
        }

        internal static string EfficiencyFlowGraphField
        {
            get
            {
                return ResourceManager.GetString("EfficiencyFlowGraphField", resourceCulture);
            }
        }

        internal static string EfficiencyGraphField
        {
            get
            {
                return ResourceManager.GetString("EfficiencyGraphField", resourceCulture);
            }
        }

        internal static string efficiencyOperatingPoint
        {
            get
            {
                return ResourceManager.GetString("efficiencyOperatingPoint", resourceCulture);
            }
        }

        internal static string efficiencyOperatingPointAtTime
        {
            get
            {
                return ResourceManager.GetString("efficiencyOperatingPointAtTime", resourceCulture);
            }
        }

        internal static string EighteenHoursFromNow
        {
            get
            {
                return ResourceManager.GetString("EighteenHoursFromNow", resourceCulture);
            }
        }

        internal static string elementDeleted
        {
            get
            {
                return ResourceManager.GetString("elementDeleted", resourceCulture);
            }
        }

        internal static string ElementLabelLabel
        {
            get
            {
                return ResourceManager.GetString("ElementLabelLabel", resourceCulture);
            }
        }

        internal static string ElementMaskMenuItem
        {
            get
            {
                return ResourceManager.GetString("ElementMaskMenuItem", resourceCulture);
            }
        }

        internal static string ElementsSelectedStatus
        {
            get
            {
                return ResourceManager.GetString("ElementsSelectedStatus", resourceCulture);
            }
        }

        internal static string ElementsToClose_IsolateTooltip
        {
            get
            {
                return ResourceManager.GetString("ElementsToClose_IsolateTooltip", resourceCulture);
            }
        }

        internal static string ElementsToClose_Text
        {
            get
            {
                return ResourceManager.GetString("ElementsToClose_Text", resourceCulture);
            }
        }

        internal static string ElementsToExcludeFormModel
        {
            get
            {
                return ResourceManager.GetString("ElementsToExcludeFormModel", resourceCulture);
            }
        }

        internal static string ElementTypeLabelLabel
        {
            get
            {
                return ResourceManager.GetString("ElementTypeLabelLabel", resourceCulture);
            }
        }

        internal static string ElseActionLabel
        {
            get
            {
                return ResourceManager.GetString("ElseActionLabel", resourceCulture);
            }
        }

        internal static string ElseStatementLabel
        {
            get
            {
                return ResourceManager.GetString("ElseStatementLabel", resourceCulture);
            }
        }

        internal static string EmergencyResponsesNodeLabel
        {
            get
            {
                return ResourceManager.GetString("EmergencyResponsesNodeLabel", resourceCulture);
            }
        }

        internal static string Energy
        {
            get
            {
                return ResourceManager.GetString("Energy", resourceCulture);
            }
        }

        internal static string energycosts_calculatingsystemcosts
        {
            get
            {
                return ResourceManager.GetString("energycosts.calculatingsystemcosts", resourceCulture);
            }
        }

        internal static string energycosts_calculationcanceledbyuser
        {
            get
            {
                return ResourceManager.GetString("energycosts.calculationcanceledbyuser", resourceCulture);
            }
        }

        internal static string energycosts_cancelingenginesimulation
        {
            get
            {
                return ResourceManager.GetString("energycosts.cancelingenginesimulation", resourceCulture);
            }
        }

        internal static string energycosts_promptcomputeenergyuseonly
        {
            get
            {
                return ResourceManager.GetString("energycosts.promptcomputeenergyuseonly", resourceCulture);
            }
        }

        internal static string energycosts_promptcomputewithoutenergypricing
        {
            get
            {
                return ResourceManager.GetString("energycosts.promptcomputewithoutenergypricing", resourceCulture);
            }
        }

        internal static string energycosts_pumpefficiencynearzero
        {
            get
            {
                return ResourceManager.GetString("energycosts.pumpefficiencynearzero", resourceCulture);
            }
        }

        internal static string energycosts_pumpprogressmsg
        {
            get
            {
                return ResourceManager.GetString("energycosts.pumpprogressmsg", resourceCulture);
            }
        }

        internal static string energycosts_tankprogressmsg
        {
            get
            {
                return ResourceManager.GetString("energycosts.tankprogressmsg", resourceCulture);
            }
        }

        internal static string energycosts_vspbprogressmsg
        {
            get
            {
                return ResourceManager.GetString("energycosts.vspbprogressmsg", resourceCulture);
            }
        }

        internal static string energycostsformtitle
        {
            get
            {
                return ResourceManager.GetString("energycostsformtitle", resourceCulture);
            }
        }

        internal static string energyCostsPeakDemands
        {
            get
            {
                return ResourceManager.GetString("energyCostsPeakDemands", resourceCulture);
            }
        }

        internal static string energyCostsReportPeakDemands
        {
            get
            {
                return ResourceManager.GetString("energyCostsReportPeakDemands", resourceCulture);
            }
        }

        internal static string energyCostsReportPump
        {
            get
            {
                return ResourceManager.GetString("energyCostsReportPump", resourceCulture);
            }
        }

        internal static string energyCostsReportPumpUsage
        {
            get
            {
                return ResourceManager.GetString("energyCostsReportPumpUsage", resourceCulture);
            }
        }

        internal static string energyCostsReportStorage
        {
            get
            {
                return ResourceManager.GetString("energyCostsReportStorage", resourceCulture);
            }
        }

        internal static string energyCostsReportTimeDetails
        {
            get
            {
                return ResourceManager.GetString("energyCostsReportTimeDetails", resourceCulture);
            }
        }

        internal static string energyCostsReportVspb
        {
            get
            {
                return ResourceManager.GetString("energyCostsReportVspb", resourceCulture);
            }
        }

        internal static string energyCostsTimeDetails
        {
            get
            {
                return ResourceManager.GetString("energyCostsTimeDetails", resourceCulture);
            }
        }

        internal static string EnergyDischarge
        {
            get
            {
                return ResourceManager.GetString("EnergyDischarge", resourceCulture);
            }
        }

        internal static string EnergyPriceCurve_EnergyPrice
        {
            get
            {
                return ResourceManager.GetString("EnergyPriceCurve_EnergyPrice", resourceCulture);
            }
        }

        internal static string EnergyPriceCurve_TimeFromStart
        {
            get
            {
                return ResourceManager.GetString("EnergyPriceCurve_TimeFromStart", resourceCulture);
            }
        }

        internal static string EnergyPricesCannotBeNegative
        {
            get
            {
                return ResourceManager.GetString("EnergyPricesCannotBeNegative", resourceCulture);
            }
        }

        internal static string energyPriceShouldBeGreaterThanZero
        {
            get
            {
                return ResourceManager.GetString("energyPriceShouldBeGreaterThanZero", resourceCulture);
            }
        }

        internal static string EnergyPricingElementManager
        {
            get
            {
                return ResourceManager.GetString("EnergyPricingElementManager", resourceCulture);
            }
        }

        internal static string EnergyPricingFirstTimeFromStartMustBeNonZero
        {
            get
            {
                return ResourceManager.GetString("EnergyPricingFirstTimeFromStartMustBeNonZero", resourceCulture);
            }
        }

        internal static string EnergyPricingFirstTimeFromStartShouldBeNonZero
        {
            get
            {
                return ResourceManager.GetString("EnergyPricingFirstTimeFromStartShouldBeNonZero", resourceCulture);
            }
        }

        internal static string EnergyPricingID
        {
            get
            {
                return ResourceManager.GetString("EnergyPricingID", resourceCulture);
            }
        }

        internal static string EnergyPricingPatternMustHaveOnePoint
        {
            get
            {
                return ResourceManager.GetString("EnergyPricingPatternMustHaveOnePoint", resourceCulture);
            }
        }

        internal static string EnergyPricingPricesMustBeIncreasing
        {
            get
            {
                return ResourceManager.GetString("EnergyPricingPricesMustBeIncreasing", resourceCulture);
            }
        }

        internal static string EnergyPricingPricingExceedsEPSDuration
        {
            get
            {
                return ResourceManager.GetString("EnergyPricingPricingExceedsEPSDuration", resourceCulture);
            }
        }

        internal static string EnergyPricingStartPriceMustEqualLastPrice
        {
            get
            {
                return ResourceManager.GetString("EnergyPricingStartPriceMustEqualLastPrice", resourceCulture);
            }
        }

        internal static string EnergyPricingTableShouldContainAtLeastOneRow
        {
            get
            {
                return ResourceManager.GetString("EnergyPricingTableShouldContainAtLeastOneRow", resourceCulture);
            }
        }

        internal static string EnergyPricingTimesFromStartMustBeIncreasing
        {
            get
            {
                return ResourceManager.GetString("EnergyPricingTimesFromStartMustBeIncreasing", resourceCulture);
            }
        }

        internal static string energyStartPriceMustBeGreaterThanZero
        {
            get
            {
                return ResourceManager.GetString("energyStartPriceMustBeGreaterThanZero", resourceCulture);
            }
        }

        internal static string energyStartPriceShouldBeGreaterThanZero
        {
            get
            {
                return ResourceManager.GetString("energyStartPriceShouldBeGreaterThanZero", resourceCulture);
            }
        }

        internal static string EngLibImport_UnsupportedPatternType
        {
            get
            {
                return ResourceManager.GetString("EngLibImport_UnsupportedPatternType", resourceCulture);
            }
        }

        internal static string EPSResultsTableTitle
        {
            get
            {
                return ResourceManager.GetString("EPSResultsTableTitle", resourceCulture);
            }
        }

        internal static string EqualTo
        {
            get
            {
                return ResourceManager.GetString("EqualTo", resourceCulture);
            }
        }
        internal static string error_pumpdefinitionerror
        {
            get
            {
                return ResourceManager.GetString("error.pumpdefinitionerror", resourceCulture);
            }
        }
        internal static string EstimatedDailyDemandLabel
        {
            get
            {
                return ResourceManager.GetString("EstimatedDailyDemandLabel", resourceCulture);
            }
        }

        internal static string ExceedsMaxNumberOfSelectionsForFilter
        {
            get
            {
                return ResourceManager.GetString("ExceedsMaxNumberOfSelectionsForFilter", resourceCulture);
            }
        }

        internal static string ExcludedLogicalControls
        {
            get
            {
                return ResourceManager.GetString("ExcludedLogicalControls", resourceCulture);
            }
        }

        internal static string February
        {
            get
            {
                return ResourceManager.GetString("February", resourceCulture);
            }
        }

        internal static string FifteenMinFromNow
        {
            get
            {
                return ResourceManager.GetString("FifteenMinFromNow", resourceCulture);
            }
        }

        internal static string findAction
        {
            get
            {
                return ResourceManager.GetString("findAction", resourceCulture);
            }
        }

        internal static string findCondition
        {
            get
            {
                return ResourceManager.GetString("findCondition", resourceCulture);
            }
        }

        internal static string FindControlActionFormModel
        {
            get
            {
                return ResourceManager.GetString("FindControlActionFormModel", resourceCulture);
            }
        }

        internal static string FindControlConditionFormModel
        {
            get
            {
                return ResourceManager.GetString("FindControlConditionFormModel", resourceCulture);
            }
        }

        internal static string FindElement
        {
            get
            {
                return ResourceManager.GetString("FindElement", resourceCulture);
            }
        }

        internal static string FindSignalCommand
        {
            get
            {
                return ResourceManager.GetString("FindSignalCommand", resourceCulture);
            }
        }

        internal static string FireDemandLabel
        {
            get
            {
                return ResourceManager.GetString("FireDemandLabel", resourceCulture);
            }
        }

        internal static string FireResponsesNodeLabel
        {
            get
            {
                return ResourceManager.GetString("FireResponsesNodeLabel", resourceCulture);
            }
        }

        internal static string FirstAndLastMultiplierValidationMessage
        {
            get
            {
                return ResourceManager.GetString("FirstAndLastMultiplierValidationMessage", resourceCulture);
            }
        }

        internal static string FirstAndLastRelativeClosureValidationMessage
        {
            get
            {
                return ResourceManager.GetString("FirstAndLastRelativeClosureValidationMessage", resourceCulture);
            }
        }

        internal static string FiveHoursFromNow
        {
            get
            {
                return ResourceManager.GetString("FiveHoursFromNow", resourceCulture);
            }
        }

        internal static string FixedPattern
        {
            get
            {
                return ResourceManager.GetString("FixedPattern", resourceCulture);
            }
        }

        internal static string FourHoursFromNow
        {
            get
            {
                return ResourceManager.GetString("FourHoursFromNow", resourceCulture);
            }
        }

        internal static string FourtyFiveMinFromNow
        {
            get
            {
                return ResourceManager.GetString("FourtyFiveMinFromNow", resourceCulture);
            }
        }

        internal static string Friday
        {
            get
            {
                return ResourceManager.GetString("Friday", resourceCulture);
            }
        }

        internal static string GasPatternEditorForm
        {
            get
            {
                return ResourceManager.GetString("GasPatternEditorForm", resourceCulture);
            }
        }

        internal static string GC_NoAvailableResults
        {
            get
            {
                return ResourceManager.GetString("GC_NoAvailableResults", resourceCulture);
            }
        }

        internal static string GeneralCurveEfficiencyUnitizedField
        {
            get
            {
                return ResourceManager.GetString("GeneralCurveEfficiencyUnitizedField", resourceCulture);
            }
        }

        internal static string GeneralCurveFlowUnitizedField
        {
            get
            {
                return ResourceManager.GetString("GeneralCurveFlowUnitizedField", resourceCulture);
            }
        }

        internal static string GeneralCurveGraph
        {
            get
            {
                return ResourceManager.GetString("GeneralCurveGraph", resourceCulture);
            }
        }

        internal static string GeneralCurveHeadUnitizedField
        {
            get
            {
                return ResourceManager.GetString("GeneralCurveHeadUnitizedField", resourceCulture);
            }
        }

        internal static string GeneralCurveInputCategory
        {
            get
            {
                return ResourceManager.GetString("GeneralCurveInputCategory", resourceCulture);
            }
        }

        internal static string GeneralCurveLabel
        {
            get
            {
                return ResourceManager.GetString("GeneralCurveLabel", resourceCulture);
            }
        }

        internal static string GeneralCurveNumberOfIntervals
        {
            get
            {
                return ResourceManager.GetString("GeneralCurveNumberOfIntervals", resourceCulture);
            }
        }

        internal static string GeneralCurvePressureUnitizedField
        {
            get
            {
                return ResourceManager.GetString("GeneralCurvePressureUnitizedField", resourceCulture);
            }
        }

        internal static string GeneralCurveResultsTable
        {
            get
            {
                return ResourceManager.GetString("GeneralCurveResultsTable", resourceCulture);
            }
        }

        internal static string GeneralCurveTable
        {
            get
            {
                return ResourceManager.GetString("GeneralCurveTable", resourceCulture);
            }
        }

        internal static string GreaterThan
        {
            get
            {
                return ResourceManager.GetString("GreaterThan", resourceCulture);
            }
        }

        internal static string GreaterThanOrEqualTo
        {
            get
            {
                return ResourceManager.GetString("GreaterThanOrEqualTo", resourceCulture);
            }
        }

        internal static string groupBoxChooseFeatures
        {
            get
            {
                return ResourceManager.GetString("groupBoxChooseFeatures", resourceCulture);
            }
        }

        internal static string groupBoxDemandCalculator
        {
            get
            {
                return ResourceManager.GetString("groupBoxDemandCalculator", resourceCulture);
            }
        }

        internal static string groupBoxOptions
        {
            get
            {
                return ResourceManager.GetString("groupBoxOptions", resourceCulture);
            }
        }

        internal static string groupBoxPerformanceStudyAdvanced
        {
            get
            {
                return ResourceManager.GetString("groupBoxPerformanceStudyAdvanced", resourceCulture);
            }
        }

        internal static string groupBoxPerformanceStudyPump
        {
            get
            {
                return ResourceManager.GetString("groupBoxPerformanceStudyPump", resourceCulture);
            }
        }

        internal static string groupBoxPerformanceStudySignals
        {
            get
            {
                return ResourceManager.GetString("groupBoxPerformanceStudySignals", resourceCulture);
            }
        }

        internal static string groupBoxSystemHeadCurve
        {
            get
            {
                return ResourceManager.GetString("groupBoxSystemHeadCurve", resourceCulture);
            }
        }

        internal static string groupHeaderElementsToClose
        {
            get
            {
                return ResourceManager.GetString("groupHeaderElementsToClose", resourceCulture);
            }
        }

        internal static string groupHeaderFromTo
        {
            get
            {
                return ResourceManager.GetString("groupHeaderFromTo", resourceCulture);
            }
        }

        internal static string groupHeaderIsolation
        {
            get
            {
                return ResourceManager.GetString("groupHeaderIsolation", resourceCulture);
            }
        }

        internal static string groupHeaderUserControlDischargeData
        {
            get
            {
                return ResourceManager.GetString("groupHeaderUserControlDischargeData", resourceCulture);
            }
        }

        internal static string groupHeaderUserControlFlowSignal
        {
            get
            {
                return ResourceManager.GetString("groupHeaderUserControlFlowSignal", resourceCulture);
            }
        }

        internal static string groupHeaderUserControlOptions
        {
            get
            {
                return ResourceManager.GetString("groupHeaderUserControlOptions", resourceCulture);
            }
        }

        internal static string groupHeaderUserControlSuctionData
        {
            get
            {
                return ResourceManager.GetString("groupHeaderUserControlSuctionData", resourceCulture);
            }
        }

        internal static string H_C_EnergyCost_EnergyCostEngine
        {
            get
            {
                return ResourceManager.GetString("H.C.EnergyCost.EnergyCostEngine", resourceCulture);
            }
        }

        internal static string H_C_EnergyCost_EnergyCostEngine_NeedAtLeastOnePump
        {
            get
            {
                return ResourceManager.GetString("H.C.EnergyCost.EnergyCostEngine.NeedAtLeastOnePump", resourceCulture);
            }
        }

        internal static string H_C_EnergyCost_EnergyCostEngine_NeedToRunEPSFirst
        {
            get
            {
                return ResourceManager.GetString("H.C.EnergyCost.EnergyCostEngine.NeedToRunEPSFirst", resourceCulture);
            }
        }

        internal static string H_C_EnergyCost_EnergyCostEngine_NotAllPumpsHaveEnergyPricing
        {
            get
            {
                return ResourceManager.GetString("H.C.EnergyCost.EnergyCostEngine.NotAllPumpsHaveEnergyPricing", resourceCulture);
            }
        }

        internal static string H_I_E_S_NewEnergyPricingLabel
        {
            get
            {
                return ResourceManager.GetString("H.I.E.S.NewEnergyPricingLabel", resourceCulture);
            }
        }

        internal static string H_I_F_S_EnergyPricingEditorForm_PeakDemandChargeGroupBoxText
        {
            get
            {
                return ResourceManager.GetString("H.I.F.S.EnergyPricingEditorForm.PeakDemandChargeGroupBoxText", resourceCulture);
            }
        }

        internal static string H_I_Forms_EnergyCalcFailed
        {
            get
            {
                return ResourceManager.GetString("H.I.Forms.EnergyCalcFailed", resourceCulture);
            }
        }

        internal static string head
        {
            get
            {
                return ResourceManager.GetString("head", resourceCulture);
            }
        }

        internal static string headAtTime
        {
            get
            {
                return ResourceManager.GetString("headAtTime", resourceCulture);
            }
        }

        internal static string HeadColumnHeader
        {
            get
            {
                return ResourceManager.GetString("HeadColumnHeader", resourceCulture);
            }
        }

        internal static string headOperatingPoint
        {
            get
            {
                return ResourceManager.GetString("headOperatingPoint", resourceCulture);
            }
        }

        internal static string headOperatingPointAtTime
        {
            get
            {
                return ResourceManager.GetString("headOperatingPointAtTime", resourceCulture);
            }
        }

        internal static string hid_UndoableIsolationValveSetReferencedPipeLabel
        {
            get
            {
                return ResourceManager.GetString("hid.UndoableIsolationValveSetReferencedPipeLabel", resourceCulture);
            }
        }

        internal static string HydrantFlowCurve_IDNotExist
        {
            get
            {
                return ResourceManager.GetString("HydrantFlowCurve_IDNotExist", resourceCulture);
            }
        }

        internal static string HydrantFlowCurve_IDNotSelected
        {
            get
            {
                return ResourceManager.GetString("HydrantFlowCurve_IDNotSelected", resourceCulture);
            }
        }

        internal static string HydrantFlowCurveSeriesLabel
        {
            get
            {
                return ResourceManager.GetString("HydrantFlowCurveSeriesLabel", resourceCulture);
            }
        }

        internal static string HydrantNotActive
        {
            get
            {
                return ResourceManager.GetString("HydrantNotActive", resourceCulture);
            }
        }

        internal static string ia_NoIsolationValvesToProcess
        {
            get
            {
                return ResourceManager.GetString("ia.NoIsolationValvesToProcess", resourceCulture);
            }
        }

        internal static string Id
        {
            get
            {
                return ResourceManager.GetString("Id", resourceCulture);
            }
        }

        internal static string idaho_error_CalculationFailed
        {
            get
            {
                return ResourceManager.GetString("idaho.error.CalculationFailed", resourceCulture);
            }
        }

        internal static string idaho_error_SystemHeadCurveFailed
        {
            get
            {
                return ResourceManager.GetString("idaho.error.SystemHeadCurveFailed", resourceCulture);
            }
        }

        internal static string idaho_error_SystemHeadCurveWithUnbalancedCurvePointsAndPDDThresholdPressure
        {
            get
            {
                return ResourceManager.GetString("idaho.error.SystemHeadCurveWithUnbalancedCurvePointsAndPDDThresholdPressure", resourceCulture);
            }
        }

        internal static string idaho_error_SystemHeadCurveWithUnbalancedOrNonSolvableCurvePoints
        {
            get
            {
                return ResourceManager.GetString("idaho.error.SystemHeadCurveWithUnbalancedOrNonSolvableCurvePoints", resourceCulture);
            }
        }

        internal static string idaho_format_SimulationProgressFormat
        {
            get
            {
                return ResourceManager.GetString("idaho.format.SimulationProgressFormat", resourceCulture);
            }
        }

        internal static string Idaho_Forms_Support_AdvancedPeakChargeEditorForm_Title
        {
            get
            {
                return ResourceManager.GetString("Idaho.Forms.Support.AdvancedPeakChargeEditorForm.Title", resourceCulture);
            }
        }

        internal static string Idaho_Forms_Support_EnergyPricingEditorForm_Title
        {
            get
            {
                return ResourceManager.GetString("Idaho.Forms.Support.EnergyPricingEditorForm.Title", resourceCulture);
            }
        }

        internal static string idaho_info_CalculationProgress
        {
            get
            {
                return ResourceManager.GetString("idaho.info.CalculationProgress", resourceCulture);
            }
        }

        internal static string idaho_info_CancelingEngineLoading
        {
            get
            {
                return ResourceManager.GetString("idaho.info.CancelingEngineLoading", resourceCulture);
            }
        }

        internal static string idaho_info_CancelingEngineSimulation
        {
            get
            {
                return ResourceManager.GetString("idaho.info.CancelingEngineSimulation", resourceCulture);
            }
        }

        internal static string idaho_info_EngineLoadFinished
        {
            get
            {
                return ResourceManager.GetString("idaho.info.EngineLoadFinished", resourceCulture);
            }
        }

        internal static string idaho_info_EngineLoadStarted
        {
            get
            {
                return ResourceManager.GetString("idaho.info.EngineLoadStarted", resourceCulture);
            }
        }

        internal static string idaho_info_EngineResultsPersistFinished
        {
            get
            {
                return ResourceManager.GetString("idaho.info.EngineResultsPersistFinished", resourceCulture);
            }
        }

        internal static string idaho_info_EngineResultsPersistStarted
        {
            get
            {
                return ResourceManager.GetString("idaho.info.EngineResultsPersistStarted", resourceCulture);
            }
        }

        internal static string idaho_info_EngineSimulationFinished
        {
            get
            {
                return ResourceManager.GetString("idaho.info.EngineSimulationFinished", resourceCulture);
            }
        }

        internal static string idaho_info_EngineSimulationStarted
        {
            get
            {
                return ResourceManager.GetString("idaho.info.EngineSimulationStarted", resourceCulture);
            }
        }

        internal static string IdahoCalcSummaryListViewEditorModelReport
        {
            get
            {
                return ResourceManager.GetString("IdahoCalcSummaryListViewEditorModelReport", resourceCulture);
            }
        }

        internal static string IdahoControlActionElementManager
        {
            get
            {
                return ResourceManager.GetString("IdahoControlActionElementManager", resourceCulture);
            }
        }

        internal static string IdahoControlConditionElementManager
        {
            get
            {
                return ResourceManager.GetString("IdahoControlConditionElementManager", resourceCulture);
            }
        }

        internal static string IdahoControlElementManager
        {
            get
            {
                return ResourceManager.GetString("IdahoControlElementManager", resourceCulture);
            }
        }

        internal static string IdahoDirectedNode_Reverse
        {
            get
            {
                return ResourceManager.GetString("IdahoDirectedNode_Reverse", resourceCulture);
            }
        }

        internal static string IdahoDirectedNode_SelectDownstreamLink
        {
            get
            {
                return ResourceManager.GetString("IdahoDirectedNode_SelectDownstreamLink", resourceCulture);
            }
        }

        internal static string IdahoLogicalControlSetElementManager
        {
            get
            {
                return ResourceManager.GetString("IdahoLogicalControlSetElementManager", resourceCulture);
            }
        }

        internal static string idahoPumpCurveMenuItem
        {
            get
            {
                return ResourceManager.GetString("idahoPumpCurveMenuItem", resourceCulture);
            }
        }

        internal static string IDMaskMenuItem
        {
            get
            {
                return ResourceManager.GetString("IDMaskMenuItem", resourceCulture);
            }
        }

        internal static string IfConditionLabel
        {
            get
            {
                return ResourceManager.GetString("IfConditionLabel", resourceCulture);
            }
        }

        internal static string ifst_ChooseASelectionSetPrompt
        {
            get
            {
                return ResourceManager.GetString("ifst.ChooseASelectionSetPrompt", resourceCulture);
            }
        }

        internal static string IfStatementLabel
        {
            get
            {
                return ResourceManager.GetString("IfStatementLabel", resourceCulture);
            }
        }

        internal static string IncludeInactiveElements
        {
            get
            {
                return ResourceManager.GetString("IncludeInactiveElements", resourceCulture);
            }
        }

        internal static string IncrementalEnergyUsed
        {
            get
            {
                return ResourceManager.GetString("IncrementalEnergyUsed", resourceCulture);
            }
        }

        internal static string initializeAssignTapsToLinksTool
        {
            get
            {
                return ResourceManager.GetString("initializeAssignTapsToLinksTool", resourceCulture);
            }
        }

        internal static string Initializing
        {
            get
            {
                return ResourceManager.GetString("Initializing", resourceCulture);
            }
        }

        internal static string InvalidActionSelection
        {
            get
            {
                return ResourceManager.GetString("InvalidActionSelection", resourceCulture);
            }
        }

        internal static string InvalidConditionSelection
        {
            get
            {
                return ResourceManager.GetString("InvalidConditionSelection", resourceCulture);
            }
        }

        internal static string IsActive
        {
            get
            {
                return ResourceManager.GetString("IsActive", resourceCulture);
            }
        }

        internal static string IsolateBreakCommand
        {
            get
            {
                return ResourceManager.GetString("IsolateBreakCommand", resourceCulture);
            }
        }

        internal static string IsolateShutdownCommand
        {
            get
            {
                return ResourceManager.GetString("IsolateShutdownCommand", resourceCulture);
            }
        }

        internal static string ist_AttachingIsolationValvesTask
        {
            get
            {
                return ResourceManager.GetString("ist.AttachingIsolationValvesTask", resourceCulture);
            }
        }

        internal static string ist_CheckingIsolationValveDataTask
        {
            get
            {
                return ResourceManager.GetString("ist.CheckingIsolationValveDataTask", resourceCulture);
            }
        }

        internal static string ist_ErrorCreatingFile
        {
            get
            {
                return ResourceManager.GetString("ist.ErrorCreatingFile", resourceCulture);
            }
        }

        internal static string ist_ErrorLoadingFile
        {
            get
            {
                return ResourceManager.GetString("ist.ErrorLoadingFile", resourceCulture);
            }
        }

        internal static string ist_InitializeIsolationValveToolTask
        {
            get
            {
                return ResourceManager.GetString("ist.InitializeIsolationValveToolTask", resourceCulture);
            }
        }

        internal static string ist_SearchingForNearestPipeToIsolationValvesTask
        {
            get
            {
                return ResourceManager.GetString("ist.SearchingForNearestPipeToIsolationValvesTask", resourceCulture);
            }
        }

        internal static string ist_UndoableIsolationValveBulkAssignPipeLabel
        {
            get
            {
                return ResourceManager.GetString("ist.UndoableIsolationValveBulkAssignPipeLabel", resourceCulture);
            }
        }

        internal static string January
        {
            get
            {
                return ResourceManager.GetString("January", resourceCulture);
            }
        }

        internal static string July
        {
            get
            {
                return ResourceManager.GetString("July", resourceCulture);
            }
        }

        internal static string June
        {
            get
            {
                return ResourceManager.GetString("June", resourceCulture);
            }
        }

        internal static string KEach
        {
            get
            {
                return ResourceManager.GetString("KEach", resourceCulture);
            }
        }

        internal static string labelAdd
        {
            get
            {
                return ResourceManager.GetString("labelAdd", resourceCulture);
            }
        }

        internal static string labelAvailableDestination
        {
            get
            {
                return ResourceManager.GetString("labelAvailableDestination", resourceCulture);
            }
        }

        internal static string labelAvailableSource
        {
            get
            {
                return ResourceManager.GetString("labelAvailableSource", resourceCulture);
            }
        }

        internal static string labelBaseData
        {
            get
            {
                return ResourceManager.GetString("labelBaseData", resourceCulture);
            }
        }

        internal static string labelBaselineScenario
        {
            get
            {
                return ResourceManager.GetString("labelBaselineScenario", resourceCulture);
            }
        }

        internal static string labelCompute
        {
            get
            {
                return ResourceManager.GetString("labelCompute", resourceCulture);
            }
        }

        internal static string labelElementsToExclude
        {
            get
            {
                return ResourceManager.GetString("labelElementsToExclude", resourceCulture);
            }
        }

        internal static string labelElementToIsolate
        {
            get
            {
                return ResourceManager.GetString("labelElementToIsolate", resourceCulture);
            }
        }

        internal static string labelEnergyPricing
        {
            get
            {
                return ResourceManager.GetString("labelEnergyPricing", resourceCulture);
            }
        }

        internal static string labelEstimatedDailyDemand
        {
            get
            {
                return ResourceManager.GetString("labelEstimatedDailyDemand", resourceCulture);
            }
        }

        internal static string labelInheritedData
        {
            get
            {
                return ResourceManager.GetString("labelInheritedData", resourceCulture);
            }
        }

        internal static string labelLeakageStart
        {
            get
            {
                return ResourceManager.GetString("labelLeakageStart", resourceCulture);
            }
        }

        internal static string labelLocalData
        {
            get
            {
                return ResourceManager.GetString("labelLocalData", resourceCulture);
            }
        }

        internal static string labelLogicalControlsHint
        {
            get
            {
                return ResourceManager.GetString("labelLogicalControlsHint", resourceCulture);
            }
        }

        internal static string labelPerformanceStudyDetails
        {
            get
            {
                return ResourceManager.GetString("labelPerformanceStudyDetails", resourceCulture);
            }
        }

        internal static string labelPipeToIsolate
        {
            get
            {
                return ResourceManager.GetString("labelPipeToIsolate", resourceCulture);
            }
        }

        internal static string labelRemove
        {
            get
            {
                return ResourceManager.GetString("labelRemove", resourceCulture);
            }
        }

        internal static string labelScenario
        {
            get
            {
                return ResourceManager.GetString("labelScenario", resourceCulture);
            }
        }

        internal static string labelSimulationDate
        {
            get
            {
                return ResourceManager.GetString("labelSimulationDate", resourceCulture);
            }
        }

        internal static string LateralLink
        {
            get
            {
                return ResourceManager.GetString("LateralLink", resourceCulture);
            }
        }

        internal static string LCPostImport_Actions
        {
            get
            {
                return ResourceManager.GetString("LCPostImport_Actions", resourceCulture);
            }
        }

        internal static string LCPostImport_Conditions
        {
            get
            {
                return ResourceManager.GetString("LCPostImport_Conditions", resourceCulture);
            }
        }

        internal static string LCPostImport_Controls
        {
            get
            {
                return ResourceManager.GetString("LCPostImport_Controls", resourceCulture);
            }
        }

        internal static string LCPostImport_RefreshingActions
        {
            get
            {
                return ResourceManager.GetString("LCPostImport_RefreshingActions", resourceCulture);
            }
        }

        internal static string LCPostImport_RefreshingConditions
        {
            get
            {
                return ResourceManager.GetString("LCPostImport_RefreshingConditions", resourceCulture);
            }
        }

        internal static string LCPostImport_RefreshingControls
        {
            get
            {
                return ResourceManager.GetString("LCPostImport_RefreshingControls", resourceCulture);
            }
        }

        internal static string lengthForMaterial
        {
            get
            {
                return ResourceManager.GetString("lengthForMaterial", resourceCulture);
            }
        }

        internal static string LessThan
        {
            get
            {
                return ResourceManager.GetString("LessThan", resourceCulture);
            }
        }

        internal static string LessThanEqualTo
        {
            get
            {
                return ResourceManager.GetString("LessThanEqualTo", resourceCulture);
            }
        }

        internal static string LoadingInfoMessages
        {
            get
            {
                return ResourceManager.GetString("LoadingInfoMessages", resourceCulture);
            }
        }

        internal static string LoadingPerformanceStudy
        {
            get
            {
                return ResourceManager.GetString("LoadingPerformanceStudy", resourceCulture);
            }
        }

        internal static string LoadingStatusMessages
        {
            get
            {
                return ResourceManager.GetString("LoadingStatusMessages", resourceCulture);
            }
        }

        internal static string LoadingTrials
        {
            get
            {
                return ResourceManager.GetString("LoadingTrials", resourceCulture);
            }
        }

        internal static string LoadingUserNotifications
        {
            get
            {
                return ResourceManager.GetString("LoadingUserNotifications", resourceCulture);
            }
        }

        internal static string LogicalActionsSummary
        {
            get
            {
                return ResourceManager.GetString("LogicalActionsSummary", resourceCulture);
            }
        }

        internal static string LogicalConditionsSummary
        {
            get
            {
                return ResourceManager.GetString("LogicalConditionsSummary", resourceCulture);
            }
        }

        internal static string LogicalControlEvaluateAsSimple
        {
            get
            {
                return ResourceManager.GetString("LogicalControlEvaluateAsSimple", resourceCulture);
            }
        }

        internal static string LogicalControlIdLabel
        {
            get
            {
                return ResourceManager.GetString("LogicalControlIdLabel", resourceCulture);
            }
        }

        internal static string LogicalControlLabel
        {
            get
            {
                return ResourceManager.GetString("LogicalControlLabel", resourceCulture);
            }
        }

        internal static string LogicalControlReportPrefix
        {
            get
            {
                return ResourceManager.GetString("LogicalControlReportPrefix", resourceCulture);
            }
        }

        internal static string LogicalControlsEditorForm
        {
            get
            {
                return ResourceManager.GetString("LogicalControlsEditorForm", resourceCulture);
            }
        }

        internal static string LogicalControlSet
        {
            get
            {
                return ResourceManager.GetString("LogicalControlSet", resourceCulture);
            }
        }

        internal static string LogicalControlSetElementManagerEditorForm
        {
            get
            {
                return ResourceManager.GetString("LogicalControlSetElementManagerEditorForm", resourceCulture);
            }
        }

        internal static string LogicalControlSetManagerEditorForm
        {
            get
            {
                return ResourceManager.GetString("LogicalControlSetManagerEditorForm", resourceCulture);
            }
        }

        internal static string LogicalControlSetSummary
        {
            get
            {
                return ResourceManager.GetString("LogicalControlSetSummary", resourceCulture);
            }
        }

        internal static string logicalControlsFilter
        {
            get
            {
                return ResourceManager.GetString("logicalControlsFilter", resourceCulture);
            }
        }

        internal static string LogicalControlsSummary
        {
            get
            {
                return ResourceManager.GetString("LogicalControlsSummary", resourceCulture);
            }
        }

        internal static string LogicalControlSummary_Priority
        {
            get
            {
                return ResourceManager.GetString("LogicalControlSummary_Priority", resourceCulture);
            }
        }

        internal static string LogicalControlSummary_PriorityPrefixed
        {
            get
            {
                return ResourceManager.GetString("LogicalControlSummary_PriorityPrefixed", resourceCulture);
            }
        }

        internal static string LogicalControlSummaryDefaultValue
        {
            get
            {
                return ResourceManager.GetString("LogicalControlSummaryDefaultValue", resourceCulture);
            }
        }

        internal static string LogicalControlSummaryField
        {
            get
            {
                return ResourceManager.GetString("LogicalControlSummaryField", resourceCulture);
            }
        }

        internal static string LogicalControlSummaryFieldPrefixed
        {
            get
            {
                return ResourceManager.GetString("LogicalControlSummaryFieldPrefixed", resourceCulture);
            }
        }

        internal static string ManageControlSets
        {
            get
            {
                return ResourceManager.GetString("ManageControlSets", resourceCulture);
            }
        }

        internal static string March
        {
            get
            {
                return ResourceManager.GetString("March", resourceCulture);
            }
        }

        internal static string MaxExtendedRowLabel
        {
            get
            {
                return ResourceManager.GetString("MaxExtendedRowLabel", resourceCulture);
            }
        }

        internal static string MaximumFlow
        {
            get
            {
                return ResourceManager.GetString("MaximumFlow", resourceCulture);
            }
        }

        internal static string MaxOperatingRowLabel
        {
            get
            {
                return ResourceManager.GetString("MaxOperatingRowLabel", resourceCulture);
            }
        }

        internal static string May
        {
            get
            {
                return ResourceManager.GetString("May", resourceCulture);
            }
        }

        internal static string menuDemandControlCenter
        {
            get
            {
                return ResourceManager.GetString("menuDemandControlCenter", resourceCulture);
            }
        }

        internal static string menuItemAddAllDemandNodes
        {
            get
            {
                return ResourceManager.GetString("menuItemAddAllDemandNodes", resourceCulture);
            }
        }

        internal static string menuItemAddNewElement
        {
            get
            {
                return ResourceManager.GetString("menuItemAddNewElement", resourceCulture);
            }
        }

        internal static string menuItemAddToElementLabel
        {
            get
            {
                return ResourceManager.GetString("menuItemAddToElementLabel", resourceCulture);
            }
        }

        internal static string menuItemAddToSelectionSet
        {
            get
            {
                return ResourceManager.GetString("menuItemAddToSelectionSet", resourceCulture);
            }
        }

        internal static string menuItemApplySortFilter
        {
            get
            {
                return ResourceManager.GetString("menuItemApplySortFilter", resourceCulture);
            }
        }

        internal static string menuItemCreateSelectionSet
        {
            get
            {
                return ResourceManager.GetString("menuItemCreateSelectionSet", resourceCulture);
            }
        }

        internal static string menuItemDuplicate
        {
            get
            {
                return ResourceManager.GetString("menuItemDuplicate", resourceCulture);
            }
        }

        internal static string menuItemFilter
        {
            get
            {
                return ResourceManager.GetString("menuItemFilter", resourceCulture);
            }
        }

        internal static string menuItemFilterBySelection
        {
            get
            {
                return ResourceManager.GetString("menuItemFilterBySelection", resourceCulture);
            }
        }

        internal static string menuItemFilterCurrentSelection
        {
            get
            {
                return ResourceManager.GetString("menuItemFilterCurrentSelection", resourceCulture);
            }
        }

        internal static string menuItemFilterFilter
        {
            get
            {
                return ResourceManager.GetString("menuItemFilterFilter", resourceCulture);
            }
        }

        internal static string menuItemFilterReset
        {
            get
            {
                return ResourceManager.GetString("menuItemFilterReset", resourceCulture);
            }
        }

        internal static string MenuItemPaletteLateralLink
        {
            get
            {
                return ResourceManager.GetString("MenuItemPaletteLateralLink", resourceCulture);
            }
        }

        internal static string MenuItemPaletteTapNode
        {
            get
            {
                return ResourceManager.GetString("MenuItemPaletteTapNode", resourceCulture);
            }
        }

        internal static string menuItemRemovefromSelectionSet
        {
            get
            {
                return ResourceManager.GetString("menuItemRemovefromSelectionSet", resourceCulture);
            }
        }

        internal static string menuItemReport
        {
            get
            {
                return ResourceManager.GetString("menuItemReport", resourceCulture);
            }
        }

        internal static string menuItemSort
        {
            get
            {
                return ResourceManager.GetString("menuItemSort", resourceCulture);
            }
        }

        internal static string menuItemSortCustom
        {
            get
            {
                return ResourceManager.GetString("menuItemSortCustom", resourceCulture);
            }
        }

        internal static string menuItemSortReset
        {
            get
            {
                return ResourceManager.GetString("menuItemSortReset", resourceCulture);
            }
        }

        internal static string Message
        {
            get
            {
                return ResourceManager.GetString("Message", resourceCulture);
            }
        }

        internal static string MinorLossCoefficientEditorForm
        {
            get
            {
                return ResourceManager.GetString("MinorLossCoefficientEditorForm", resourceCulture);
            }
        }

        internal static string MinorLossCoefficientTotal
        {
            get
            {
                return ResourceManager.GetString("MinorLossCoefficientTotal", resourceCulture);
            }
        }

        internal static string MinorLossLabel
        {
            get
            {
                return ResourceManager.GetString("MinorLossLabel", resourceCulture);
            }
        }

        internal static string Monday
        {
            get
            {
                return ResourceManager.GetString("Monday", resourceCulture);
            }
        }

        internal static string MonthlyLabelGraphField
        {
            get
            {
                return ResourceManager.GetString("MonthlyLabelGraphField", resourceCulture);
            }
        }

        internal static string MonthlyMultiplierUnitizedField
        {
            get
            {
                return ResourceManager.GetString("MonthlyMultiplierUnitizedField", resourceCulture);
            }
        }

        internal static string MonthlyPatternGraphSeriesLabel
        {
            get
            {
                return ResourceManager.GetString("MonthlyPatternGraphSeriesLabel", resourceCulture);
            }
        }

        internal static string morphingnodes
        {
            get
            {
                return ResourceManager.GetString("morphingnodes", resourceCulture);
            }
        }

        internal static string MultipleSelectTimeRangeListViewEditorModel
        {
            get
            {
                return ResourceManager.GetString("MultipleSelectTimeRangeListViewEditorModel", resourceCulture);
            }
        }

        internal static string Multiplier
        {
            get
            {
                return ResourceManager.GetString("Multiplier", resourceCulture);
            }
        }

        internal static string Net
        {
            get
            {
                return ResourceManager.GetString("Net", resourceCulture);
            }
        }

        internal static string newCompositeAction
        {
            get
            {
                return ResourceManager.GetString("newCompositeAction", resourceCulture);
            }
        }

        internal static string newCompositeCondition
        {
            get
            {
                return ResourceManager.GetString("newCompositeCondition", resourceCulture);
            }
        }

        internal static string NewConstituent
        {
            get
            {
                return ResourceManager.GetString("NewConstituent", resourceCulture);
            }
        }

        internal static string newPattern
        {
            get
            {
                return ResourceManager.GetString("newPattern", resourceCulture);
            }
        }

        internal static string NewPatternCategory_HydraulicType
        {
            get
            {
                return ResourceManager.GetString("NewPatternCategory_HydraulicType", resourceCulture);
            }
        }

        internal static string NewPatternCategory_PumpType
        {
            get
            {
                return ResourceManager.GetString("NewPatternCategory_PumpType", resourceCulture);
            }
        }

        internal static string NewPatternCategory_ReservoirType
        {
            get
            {
                return ResourceManager.GetString("NewPatternCategory_ReservoirType", resourceCulture);
            }
        }

        internal static string NewPerformanceStudy
        {
            get
            {
                return ResourceManager.GetString("NewPerformanceStudy", resourceCulture);
            }
        }

        internal static string NewPumpCombination
        {
            get
            {
                return ResourceManager.GetString("NewPumpCombination", resourceCulture);
            }
        }

        internal static string NewPumpDefinition
        {
            get
            {
                return ResourceManager.GetString("NewPumpDefinition", resourceCulture);
            }
        }

        internal static string newSimpleAction
        {
            get
            {
                return ResourceManager.GetString("newSimpleAction", resourceCulture);
            }
        }

        internal static string newSimpleCondition
        {
            get
            {
                return ResourceManager.GetString("newSimpleCondition", resourceCulture);
            }
        }

        internal static string NewSystemHeadCurve
        {
            get
            {
                return ResourceManager.GetString("NewSystemHeadCurve", resourceCulture);
            }
        }

        internal static string NewTotalizingFlowMeter
        {
            get
            {
                return ResourceManager.GetString("NewTotalizingFlowMeter", resourceCulture);
            }
        }

        internal static string NewZone
        {
            get
            {
                return ResourceManager.GetString("NewZone", resourceCulture);
            }
        }

        internal static string NoActionSelected
        {
            get
            {
                return ResourceManager.GetString("NoActionSelected", resourceCulture);
            }
        }

        internal static string NoAssignedPumpDefinition
        {
            get
            {
                return ResourceManager.GetString("NoAssignedPumpDefinition", resourceCulture);
            }
        }

        internal static string noBatchMorphCandidatesFound
        {
            get
            {
                return ResourceManager.GetString("noBatchMorphCandidatesFound", resourceCulture);
            }
        }

        internal static string NoConditionSelected
        {
            get
            {
                return ResourceManager.GetString("NoConditionSelected", resourceCulture);
            }
        }

        internal static string NoControlElement
        {
            get
            {
                return ResourceManager.GetString("NoControlElement", resourceCulture);
            }
        }

        internal static string NoControlsAvailableEditThem
        {
            get
            {
                return ResourceManager.GetString("NoControlsAvailableEditThem", resourceCulture);
            }
        }

        internal static string NoControlsAvailableTitle
        {
            get
            {
                return ResourceManager.GetString("NoControlsAvailableTitle", resourceCulture);
            }
        }

        internal static string noNameMaterial
        {
            get
            {
                return ResourceManager.GetString("noNameMaterial", resourceCulture);
            }
        }

        internal static string NoOfIntervals
        {
            get
            {
                return ResourceManager.GetString("NoOfIntervals", resourceCulture);
            }
        }

        internal static string NoOperator
        {
            get
            {
                return ResourceManager.GetString("NoOperator", resourceCulture);
            }
        }

        internal static string NoResultsAvailable
        {
            get
            {
                return ResourceManager.GetString("NoResultsAvailable", resourceCulture);
            }
        }

        internal static string noTapsToProcess
        {
            get
            {
                return ResourceManager.GetString("noTapsToProcess", resourceCulture);
            }
        }

        internal static string NotEqualTo
        {
            get
            {
                return ResourceManager.GetString("NotEqualTo", resourceCulture);
            }
        }

        internal static string November
        {
            get
            {
                return ResourceManager.GetString("November", resourceCulture);
            }
        }

        internal static string numberOfLaterals
        {
            get
            {
                return ResourceManager.GetString("numberOfLaterals", resourceCulture);
            }
        }

        internal static string October
        {
            get
            {
                return ResourceManager.GetString("October", resourceCulture);
            }
        }

        internal static string OneHourFromNow
        {
            get
            {
                return ResourceManager.GetString("OneHourFromNow", resourceCulture);
            }
        }

        internal static string OneHourThirtyMinFromNow
        {
            get
            {
                return ResourceManager.GetString("OneHourThirtyMinFromNow", resourceCulture);
            }
        }

        internal static string Open
        {
            get
            {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }

        internal static string OperatingMaskMenuItem
        {
            get
            {
                return ResourceManager.GetString("OperatingMaskMenuItem", resourceCulture);
            }
        }

        internal static string OperationalControlsCategory
        {
            get
            {
                return ResourceManager.GetString("OperationalControlsCategory", resourceCulture);
            }
        }

        internal static string OperationalSystemAlternativeEditorModel
        {
            get
            {
                return ResourceManager.GetString("OperationalSystemAlternativeEditorModel", resourceCulture);
            }
        }

        internal static string PaletteLateralLink
        {
            get
            {
                return ResourceManager.GetString("PaletteLateralLink", resourceCulture);
            }
        }

        internal static string PaletteLateralLinkPrefix
        {
            get
            {
                return ResourceManager.GetString("PaletteLateralLinkPrefix", resourceCulture);
            }
        }

        internal static string PaletteTapNode
        {
            get
            {
                return ResourceManager.GetString("PaletteTapNode", resourceCulture);
            }
        }

        internal static string PaletteTapNodePrefix
        {
            get
            {
                return ResourceManager.GetString("PaletteTapNodePrefix", resourceCulture);
            }
        }

        internal static string pattern_daily
        {
            get
            {
                return ResourceManager.GetString("pattern_daily", resourceCulture);
            }
        }

        internal static string pattern_hourly
        {
            get
            {
                return ResourceManager.GetString("pattern_hourly", resourceCulture);
            }
        }

        internal static string pattern_monthly
        {
            get
            {
                return ResourceManager.GetString("pattern_monthly", resourceCulture);
            }
        }

        internal static string PatternCategory_ConstituentTypeLabel
        {
            get
            {
                return ResourceManager.GetString("PatternCategory_ConstituentTypeLabel", resourceCulture);
            }
        }

        internal static string PatternCategory_EnergyUseTypeLabel
        {
            get
            {
                return ResourceManager.GetString("PatternCategory_EnergyUseTypeLabel", resourceCulture);
            }
        }

        internal static string PatternCategory_HydraulicTypeLabel
        {
            get
            {
                return ResourceManager.GetString("PatternCategory_HydraulicTypeLabel", resourceCulture);
            }
        }

        internal static string PatternCategory_OperationalPump
        {
            get
            {
                return ResourceManager.GetString("PatternCategory_OperationalPump", resourceCulture);
            }
        }

        internal static string PatternCategory_OperationalPumpTypeLabel
        {
            get
            {
                return ResourceManager.GetString("PatternCategory_OperationalPumpTypeLabel", resourceCulture);
            }
        }

        internal static string PatternCategory_OperationalTurbine
        {
            get
            {
                return ResourceManager.GetString("PatternCategory_OperationalTurbine", resourceCulture);
            }
        }

        internal static string PatternCategory_OperationalTurbineTypeLabel
        {
            get
            {
                return ResourceManager.GetString("PatternCategory_OperationalTurbineTypeLabel", resourceCulture);
            }
        }

        internal static string PatternCategory_OperationalValve
        {
            get
            {
                return ResourceManager.GetString("PatternCategory_OperationalValve", resourceCulture);
            }
        }

        internal static string PatternCategory_OperationalValveTypeLabel
        {
            get
            {
                return ResourceManager.GetString("PatternCategory_OperationalValveTypeLabel", resourceCulture);
            }
        }

        internal static string PatternCategory_PressureSettingLabel
        {
            get
            {
                return ResourceManager.GetString("PatternCategory_PressureSettingLabel", resourceCulture);
            }
        }

        internal static string PatternCategory_PumpTypeLabel
        {
            get
            {
                return ResourceManager.GetString("PatternCategory_PumpTypeLabel", resourceCulture);
            }
        }

        internal static string PatternCategory_ReservoirTypeLabel
        {
            get
            {
                return ResourceManager.GetString("PatternCategory_ReservoirTypeLabel", resourceCulture);
            }
        }

        internal static string patterncategory_valve
        {
            get
            {
                return ResourceManager.GetString("patterncategory_valve", resourceCulture);
            }
        }

        internal static string patterncategory_valverelativeclosure
        {
            get
            {
                return ResourceManager.GetString("patterncategory_valverelativeclosure", resourceCulture);
            }
        }

        internal static string PatternCategory_ValveRelativeClosureTypeLabel
        {
            get
            {
                return ResourceManager.GetString("PatternCategory_ValveRelativeClosureTypeLabel", resourceCulture);
            }
        }

        internal static string PatternCategory_ValveTypeLabel
        {
            get
            {
                return ResourceManager.GetString("PatternCategory_ValveTypeLabel", resourceCulture);
            }
        }

        internal static string PatternEditorForm
        {
            get
            {
                return ResourceManager.GetString("PatternEditorForm", resourceCulture);
            }
        }

        internal static string PatternExportToLibraryError
        {
            get
            {
                return ResourceManager.GetString("PatternExportToLibraryError", resourceCulture);
            }
        }

        internal static string PatternGraphTitle
        {
            get
            {
                return ResourceManager.GetString("PatternGraphTitle", resourceCulture);
            }
        }

        internal static string PeakDemandCost
        {
            get
            {
                return ResourceManager.GetString("PeakDemandCost", resourceCulture);
            }
        }

        internal static string peakDemands
        {
            get
            {
                return ResourceManager.GetString("peakDemands", resourceCulture);
            }
        }

        internal static string PerformanceStudy_CollectionMoreItems
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_CollectionMoreItems", resourceCulture);
            }
        }

        internal static string PerformanceStudy_CollectionZeroItems
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_CollectionZeroItems", resourceCulture);
            }
        }

        internal static string PerformanceStudy_DischargeLevel
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_DischargeLevel", resourceCulture);
            }
        }

        internal static string PerformanceStudy_DischargePressure
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_DischargePressure", resourceCulture);
            }
        }

        internal static string PerformanceStudy_Efficiency
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_Efficiency", resourceCulture);
            }
        }

        internal static string PerformanceStudy_Flow
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_Flow", resourceCulture);
            }
        }

        internal static string PerformanceStudy_Head
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_Head", resourceCulture);
            }
        }

        internal static string PerformanceStudy_IncludeSystemHeadCurves
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_IncludeSystemHeadCurves", resourceCulture);
            }
        }

        internal static string PerformanceStudy_IncludeSystemHeadCurves_Abb
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_IncludeSystemHeadCurves_Abb", resourceCulture);
            }
        }

        internal static string PerformanceStudy_IncludeSystemHeadCurves_Def
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_IncludeSystemHeadCurves_Def", resourceCulture);
            }
        }

        internal static string PerformanceStudy_InputPower
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_InputPower", resourceCulture);
            }
        }

        internal static string PerformanceStudy_InvalidNumberOfIntervals
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_InvalidNumberOfIntervals", resourceCulture);
            }
        }

        internal static string PerformanceStudy_MaximumSystemHead
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_MaximumSystemHead", resourceCulture);
            }
        }

        internal static string PerformanceStudy_MinimumSystemHead
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_MinimumSystemHead", resourceCulture);
            }
        }

        internal static string PerformanceStudy_NoDataRetrieved
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_NoDataRetrieved", resourceCulture);
            }
        }

        internal static string PerformanceStudy_NoDischargeLevelSignalSpecified
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_NoDischargeLevelSignalSpecified", resourceCulture);
            }
        }

        internal static string PerformanceStudy_NoDischargePressureSignalSpecified
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_NoDischargePressureSignalSpecified", resourceCulture);
            }
        }

        internal static string PerformanceStudy_NoFlowSignalSpecified
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_NoFlowSignalSpecified", resourceCulture);
            }
        }

        internal static string PerformanceStudy_NoPowerSignalSpecified
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_NoPowerSignalSpecified", resourceCulture);
            }
        }

        internal static string PerformanceStudy_NoPumpSpecified
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_NoPumpSpecified", resourceCulture);
            }
        }

        internal static string PerformanceStudy_NoSelectedSystemHeadCurveTimes
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_NoSelectedSystemHeadCurveTimes", resourceCulture);
            }
        }

        internal static string PerformanceStudy_NoSuctionLevelSignalSpecified
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_NoSuctionLevelSignalSpecified", resourceCulture);
            }
        }

        internal static string PerformanceStudy_NoSuctionPressureSignalSpecified
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_NoSuctionPressureSignalSpecified", resourceCulture);
            }
        }

        internal static string PerformanceStudy_ReloadSHCTitle
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_ReloadSHCTitle", resourceCulture);
            }
        }

        internal static string PerformanceStudy_ReloadSystemHeadCurveTimes
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_ReloadSystemHeadCurveTimes", resourceCulture);
            }
        }

        internal static string PerformanceStudy_SCADAConnectionInvalid
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_SCADAConnectionInvalid", resourceCulture);
            }
        }

        internal static string PerformanceStudy_Settings_Description
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_Settings_Description", resourceCulture);
            }
        }

        internal static string PerformanceStudy_Settings_Title
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_Settings_Title", resourceCulture);
            }
        }

        internal static string PerformanceStudy_SpecifyVerticalAxisLimits
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_SpecifyVerticalAxisLimits", resourceCulture);
            }
        }

        internal static string PerformanceStudy_SuctionLevel
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_SuctionLevel", resourceCulture);
            }
        }

        internal static string PerformanceStudy_SuctionPressure
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_SuctionPressure", resourceCulture);
            }
        }

        internal static string PerformanceStudy_Summary_Description
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_Summary_Description", resourceCulture);
            }
        }

        internal static string PerformanceStudy_Summary_Title
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_Summary_Title", resourceCulture);
            }
        }

        internal static string PerformanceStudy_TimeStamp
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_TimeStamp", resourceCulture);
            }
        }

        internal static string PerformanceStudy_WaterPower
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_WaterPower", resourceCulture);
            }
        }

        internal static string PerformanceStudy_ZeroFlowTolerance
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudy_ZeroFlowTolerance", resourceCulture);
            }
        }

        internal static string PerformanceStudyMarkText
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudyMarkText", resourceCulture);
            }
        }

        internal static string PerformanceStudySystemHeadTimesFormModel
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudySystemHeadTimesFormModel", resourceCulture);
            }
        }

        internal static string PerformanceStudyWizardTitle
        {
            get
            {
                return ResourceManager.GetString("PerformanceStudyWizardTitle", resourceCulture);
            }
        }

        internal static string PipeBreak_NoBrokenPipeSpecified
        {
            get
            {
                return ResourceManager.GetString("PipeBreak_NoBrokenPipeSpecified", resourceCulture);
            }
        }

        internal static string PipeBreakIsolateFormModel
        {
            get
            {
                return ResourceManager.GetString("PipeBreakIsolateFormModel", resourceCulture);
            }
        }

        internal static string PipeBreakLabel
        {
            get
            {
                return ResourceManager.GetString("PipeBreakLabel", resourceCulture);
            }
        }

        internal static string PipeBreaksNodeLabel
        {
            get
            {
                return ResourceManager.GetString("PipeBreaksNodeLabel", resourceCulture);
            }
        }

        internal static string PipeInventoryForm
        {
            get
            {
                return ResourceManager.GetString("PipeInventoryForm", resourceCulture);
            }
        }

        internal static string PostCalculationProcessorContext
        {
            get
            {
                return ResourceManager.GetString("PostCalculationProcessorContext", resourceCulture);
            }
        }

        internal static string PowerOutageNodeLabel
        {
            get
            {
                return ResourceManager.GetString("PowerOutageNodeLabel", resourceCulture);
            }
        }

        internal static string PowerOutageNodeLabel_Single
        {
            get
            {
                return ResourceManager.GetString("PowerOutageNodeLabel_Single", resourceCulture);
            }
        }

        internal static string PowerOutagesNodeLabel
        {
            get
            {
                return ResourceManager.GetString("PowerOutagesNodeLabel", resourceCulture);
            }
        }

        internal static string pressureCalcSummaryZoomTo
        {
            get
            {
                return ResourceManager.GetString("pressureCalcSummaryZoomTo", resourceCulture);
            }
        }

        internal static string PressureCalcSummaryZoomToElementNotExists
        {
            get
            {
                return ResourceManager.GetString("PressureCalcSummaryZoomToElementNotExists", resourceCulture);
            }
        }

        internal static string PressurePipeElementManager
        {
            get
            {
                return ResourceManager.GetString("PressurePipeElementManager", resourceCulture);
            }
        }

        internal static string PriorityTypeFilter
        {
            get
            {
                return ResourceManager.GetString("PriorityTypeFilter", resourceCulture);
            }
        }

        internal static string Prompt_ImportControls_Text
        {
            get
            {
                return ResourceManager.GetString("Prompt_ImportControls_Text", resourceCulture);
            }
        }

        internal static string Prompt_LogicalControlsStormSewerNote_Caption
        {
            get
            {
                return ResourceManager.GetString("Prompt_LogicalControlsStormSewerNote_Caption", resourceCulture);
            }
        }

        internal static string Prompt_LogicalControlsStormSewerNote_Prompt
        {
            get
            {
                return ResourceManager.GetString("Prompt_LogicalControlsStormSewerNote_Prompt", resourceCulture);
            }
        }

        internal static string Prompt_UseDemandControlCenter
        {
            get
            {
                return ResourceManager.GetString("Prompt_UseDemandControlCenter", resourceCulture);
            }
        }

        internal static string Prompt_UseDemandControlCenter_Caption
        {
            get
            {
                return ResourceManager.GetString("Prompt_UseDemandControlCenter_Caption", resourceCulture);
            }
        }

        internal static string Prompt_UseDemandControlCenter_Text
        {
            get
            {
                return ResourceManager.GetString("Prompt_UseDemandControlCenter_Text", resourceCulture);
            }
        }

        internal static string Prompt_UseUnitandDemandControlCenter
        {
            get
            {
                return ResourceManager.GetString("Prompt_UseUnitandDemandControlCenter", resourceCulture);
            }
        }

        internal static string Prompt_UseUnitandDemandControlCenter_Caption
        {
            get
            {
                return ResourceManager.GetString("Prompt_UseUnitandDemandControlCenter_Caption", resourceCulture);
            }
        }

        internal static string Prompt_UseUnitandDemandControlCenter_Text
        {
            get
            {
                return ResourceManager.GetString("Prompt_UseUnitandDemandControlCenter_Text", resourceCulture);
            }
        }

        internal static string promptAttachLink
        {
            get
            {
                return ResourceManager.GetString("promptAttachLink", resourceCulture);
            }
        }

        internal static string PromptOnConstantPowerPump
        {
            get
            {
                return ResourceManager.GetString("PromptOnConstantPowerPump", resourceCulture);
            }
        }
        internal static string pumpCategoryNPSH
        {
            get
            {
                return ResourceManager.GetString("pumpCategoryNPSH", resourceCulture);
            }
        }

        internal static string PumpCombination
        {
            get
            {
                return ResourceManager.GetString("PumpCombination", resourceCulture);
            }
        }

        internal static string PumpCurveEfficiency
        {
            get
            {
                return ResourceManager.GetString("PumpCurveEfficiency", resourceCulture);
            }
        }

        internal static string PumpCurveEfficiencyFlowGraphField
        {
            get
            {
                return ResourceManager.GetString("PumpCurveEfficiencyFlowGraphField", resourceCulture);
            }
        }

        internal static string PumpCurveEfficiencyGraphField
        {
            get
            {
                return ResourceManager.GetString("PumpCurveEfficiencyGraphField", resourceCulture);
            }
        }

        internal static string PumpCurveNoResults
        {
            get
            {
                return ResourceManager.GetString("PumpCurveNoResults", resourceCulture);
            }
        }

        internal static string PumpCurveNoResultsNoPumpDefinition
        {
            get
            {
                return ResourceManager.GetString("PumpCurveNoResultsNoPumpDefinition", resourceCulture);
            }
        }

        internal static string pumpCurveTitle
        {
            get
            {
                return ResourceManager.GetString("pumpCurveTitle", resourceCulture);
            }
        }

        internal static string PumpDefinition
        {
            get
            {
                return ResourceManager.GetString("PumpDefinition", resourceCulture);
            }
        }

        internal static string PumpDefinitionAffinityLabel
        {
            get
            {
                return ResourceManager.GetString("PumpDefinitionAffinityLabel", resourceCulture);
            }
        }

        internal static string PumpDefinitionAffinityLabelFullSpeed
        {
            get
            {
                return ResourceManager.GetString("PumpDefinitionAffinityLabelFullSpeed", resourceCulture);
            }
        }

        internal static string PumpDefinitionEditorForm
        {
            get
            {
                return ResourceManager.GetString("PumpDefinitionEditorForm", resourceCulture);
            }
        }

        internal static string PumpDefinitionFlowGraphField
        {
            get
            {
                return ResourceManager.GetString("PumpDefinitionFlowGraphField", resourceCulture);
            }
        }

        internal static string PumpDefinitionHeadGraphField
        {
            get
            {
                return ResourceManager.GetString("PumpDefinitionHeadGraphField", resourceCulture);
            }
        }

        internal static string PumpDefinitionID
        {
            get
            {
                return ResourceManager.GetString("PumpDefinitionID", resourceCulture);
            }
        }

        internal static string PumpDefinitionLabelEfficiency
        {
            get
            {
                return ResourceManager.GetString("PumpDefinitionLabelEfficiency", resourceCulture);
            }
        }

        internal static string PumpDefinitionLabelHead
        {
            get
            {
                return ResourceManager.GetString("PumpDefinitionLabelHead", resourceCulture);
            }
        }

        internal static string PumpEnergyUsed
        {
            get
            {
                return ResourceManager.GetString("PumpEnergyUsed", resourceCulture);
            }
        }

        internal static string PumpFlowDepthCurveVSP
        {
            get
            {
                return ResourceManager.GetString("PumpFlowDepthCurveVSP", resourceCulture);
            }
        }

        internal static string PumpHeadCurve
        {
            get
            {
                return ResourceManager.GetString("PumpHeadCurve", resourceCulture);
            }
        }

        internal static string PumpId
        {
            get
            {
                return ResourceManager.GetString("PumpId", resourceCulture);
            }
        }

        internal static string PumpInActiveNoPumpCurveAvailable
        {
            get
            {
                return ResourceManager.GetString("PumpInActiveNoPumpCurveAvailable", resourceCulture);
            }
        }

        internal static string PumpNotActive
        {
            get
            {
                return ResourceManager.GetString("PumpNotActive", resourceCulture);
            }
        }

        internal static string PumpPlotViewer
        {
            get
            {
                return ResourceManager.GetString("PumpPlotViewer", resourceCulture);
            }
        }

        internal static string pumps
        {
            get
            {
                return ResourceManager.GetString("pumps", resourceCulture);
            }
        }

        internal static string pumpSpeedVsMotorDriveAndEfficiency
        {
            get
            {
                return ResourceManager.GetString("pumpSpeedVsMotorDriveAndEfficiency", resourceCulture);
            }
        }

        internal static string PumpsRunning
        {
            get
            {
                return ResourceManager.GetString("PumpsRunning", resourceCulture);
            }
        }

        internal static string PumpStationPumpCollectionEditorForm
        {
            get
            {
                return ResourceManager.GetString("PumpStationPumpCollectionEditorForm", resourceCulture);
            }
        }

        internal static string PumpStatusNoResults
        {
            get
            {
                return ResourceManager.GetString("PumpStatusNoResults", resourceCulture);
            }
        }

        internal static string PumpStudy_SaveOnCancel
        {
            get
            {
                return ResourceManager.GetString("PumpStudy_SaveOnCancel", resourceCulture);
            }
        }

        internal static string PumpStudy_SaveOnCancelTitle
        {
            get
            {
                return ResourceManager.GetString("PumpStudy_SaveOnCancelTitle", resourceCulture);
            }
        }

        internal static string PumpStudyHeadCurve
        {
            get
            {
                return ResourceManager.GetString("PumpStudyHeadCurve", resourceCulture);
            }
        }

        internal static string PumpStudyPlotViewer
        {
            get
            {
                return ResourceManager.GetString("PumpStudyPlotViewer", resourceCulture);
            }
        }

        internal static string PumpStudyPlotViewerWithScenario
        {
            get
            {
                return ResourceManager.GetString("PumpStudyPlotViewerWithScenario", resourceCulture);
            }
        }

        internal static string Query_AllScadaElements
        {
            get
            {
                return ResourceManager.GetString("Query_AllScadaElements", resourceCulture);
            }
        }

        internal static string Query_FindAssociatedScadaElements
        {
            get
            {
                return ResourceManager.GetString("Query_FindAssociatedScadaElements", resourceCulture);
            }
        }

        internal static string Query_OrphanedScadaElements
        {
            get
            {
                return ResourceManager.GetString("Query_OrphanedScadaElements", resourceCulture);
            }
        }

        internal static string QuickAddDateTimeEditorFormModel
        {
            get
            {
                return ResourceManager.GetString("QuickAddDateTimeEditorFormModel", resourceCulture);
            }
        }

        internal static string QuickAddFireDemandCollectionDefaultsFormModel
        {
            get
            {
                return ResourceManager.GetString("QuickAddFireDemandCollectionDefaultsFormModel", resourceCulture);
            }
        }

        internal static string QuickAddPipeBreakCollectionDefaultsFormModel
        {
            get
            {
                return ResourceManager.GetString("QuickAddPipeBreakCollectionDefaultsFormModel", resourceCulture);
            }
        }

        internal static string QuickAddPowerOutageCollectionDefaultsFormModel
        {
            get
            {
                return ResourceManager.GetString("QuickAddPowerOutageCollectionDefaultsFormModel", resourceCulture);
            }
        }

        internal static string QuickAddPowerOutageCollectionFormModel
        {
            get
            {
                return ResourceManager.GetString("QuickAddPowerOutageCollectionFormModel", resourceCulture);
            }
        }

        internal static string QuickAddShutdownCollectionDefaultsFormModel
        {
            get
            {
                return ResourceManager.GetString("QuickAddShutdownCollectionDefaultsFormModel", resourceCulture);
            }
        }

        internal static string quickDCCFilter
        {
            get
            {
                return ResourceManager.GetString("quickDCCFilter", resourceCulture);
            }
        }

        internal static string radioButtonAllFeatures
        {
            get
            {
                return ResourceManager.GetString("radioButtonAllFeatures", resourceCulture);
            }
        }

        internal static string radioButtonDaysAhead
        {
            get
            {
                return ResourceManager.GetString("radioButtonDaysAhead", resourceCulture);
            }
        }

        internal static string radioButtonEndDate
        {
            get
            {
                return ResourceManager.GetString("radioButtonEndDate", resourceCulture);
            }
        }

        internal static string radioButtonSelection
        {
            get
            {
                return ResourceManager.GetString("radioButtonSelection", resourceCulture);
            }
        }

        internal static string radioButtonSelectionSet
        {
            get
            {
                return ResourceManager.GetString("radioButtonSelectionSet", resourceCulture);
            }
        }

        internal static string redoBulkAssignTapsToLinksLabel
        {
            get
            {
                return ResourceManager.GetString("redoBulkAssignTapsToLinksLabel", resourceCulture);
            }
        }

        internal static string RefreshActions
        {
            get
            {
                return ResourceManager.GetString("RefreshActions", resourceCulture);
            }
        }

        internal static string RefreshingPumpDefinitionGraph
        {
            get
            {
                return ResourceManager.GetString("RefreshingPumpDefinitionGraph", resourceCulture);
            }
        }

        internal static string RefreshingPumpDefinitionGraphNoResults
        {
            get
            {
                return ResourceManager.GetString("RefreshingPumpDefinitionGraphNoResults", resourceCulture);
            }
        }

        internal static string RefreshingResults
        {
            get
            {
                return ResourceManager.GetString("RefreshingResults", resourceCulture);
            }
        }

        internal static string RefreshPerformanceStudy
        {
            get
            {
                return ResourceManager.GetString("RefreshPerformanceStudy", resourceCulture);
            }
        }

        internal static string RelativeFlowChange
        {
            get
            {
                return ResourceManager.GetString("RelativeFlowChange", resourceCulture);
            }
        }

        internal static string RelativeSpeedFactorNoResults
        {
            get
            {
                return ResourceManager.GetString("RelativeSpeedFactorNoResults", resourceCulture);
            }
        }

        internal static string RepresentativePumpID
        {
            get
            {
                return ResourceManager.GetString("RepresentativePumpID", resourceCulture);
            }
        }

        internal static string RerunqueryCaption
        {
            get
            {
                return ResourceManager.GetString("RerunqueryCaption", resourceCulture);
            }
        }

        internal static string RerunqueryQuestion
        {
            get
            {
                return ResourceManager.GetString("RerunqueryQuestion", resourceCulture);
            }
        }

        internal static string Results
        {
            get
            {
                return ResourceManager.GetString("Results", resourceCulture);
            }
        }

        internal static string rootPumpDefinitionLibrary
        {
            get
            {
                return ResourceManager.GetString("rootPumpDefinitionLibrary", resourceCulture);
            }
        }

        internal static string RunDuration
        {
            get
            {
                return ResourceManager.GetString("RunDuration", resourceCulture);
            }
        }

        internal static string Saturday
        {
            get
            {
                return ResourceManager.GetString("Saturday", resourceCulture);
            }
        }

        internal static string SaveCombinationPumpCurveTitle
        {
            get
            {
                return ResourceManager.GetString("SaveCombinationPumpCurveTitle", resourceCulture);
            }
        }

        internal static string SaveCurveElementMsg
        {
            get
            {
                return ResourceManager.GetString("SaveCurveElementMsg", resourceCulture);
            }
        }

        internal static string SaveSystemHeadCurveMsg
        {
            get
            {
                return ResourceManager.GetString("SaveSystemHeadCurveMsg", resourceCulture);
            }
        }

        internal static string SaveSystemHeadCurveTitle
        {
            get
            {
                return ResourceManager.GetString("SaveSystemHeadCurveTitle", resourceCulture);
            }
        }

        internal static string SaveTotalizingFlowMeterMsg
        {
            get
            {
                return ResourceManager.GetString("SaveTotalizingFlowMeterMsg", resourceCulture);
            }
        }

        internal static string SaveTotalizingFlowMeterTitle
        {
            get
            {
                return ResourceManager.GetString("SaveTotalizingFlowMeterTitle", resourceCulture);
            }
        }

        internal static string SBAPaletteLateralLink
        {
            get
            {
                return ResourceManager.GetString("SBAPaletteLateralLink", resourceCulture);
            }
        }

        internal static string SBAPaletteTapNode
        {
            get
            {
                return ResourceManager.GetString("SBAPaletteTapNode", resourceCulture);
            }
        }

        internal static string SBEPaletteLateralLink
        {
            get
            {
                return ResourceManager.GetString("SBEPaletteLateralLink", resourceCulture);
            }
        }

        internal static string SBEPaletteTapNode
        {
            get
            {
                return ResourceManager.GetString("SBEPaletteTapNode", resourceCulture);
            }
        }

        internal static string scada_overrides_label
        {
            get
            {
                return ResourceManager.GetString("scada_overrides_label", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonAlerts
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonAlerts", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonAlertsToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonAlertsToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonDelete
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonDelete", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonDeleteToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonDeleteToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonEdit
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonEdit", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonEditToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonEditToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonExpandCollapseToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonExpandCollapseToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonGraphs
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonGraphs", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonGraphsToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonGraphsToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonHelp
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonHelp", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonHelpToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonHelpToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonHighlight
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonHighlight", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonHighlightToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonHighlightToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonImportHistoricalOverrides
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonImportHistoricalOverrides", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonImportHistoricalOverridesToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonImportHistoricalOverridesToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonImportInitialSettings
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonImportInitialSettings", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonImportInitialSettingsToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonImportInitialSettingsToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonIsolate
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonIsolate", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonIsolateToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonIsolateToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonNamedViews
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonNamedViews", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonNamedViewsToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonNamedViewsToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonNew
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonNew", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonNewFireResponse
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonNewFireResponse", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonNewFireResponseToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonNewFireResponseToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonNewOutage
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonNewOutage", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonNewOutageToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonNewOutageToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonNewPipeBreakResponse
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonNewPipeBreakResponse", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonNewPipeBreakResponseToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonNewPipeBreakResponseToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonNewShutdown
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonNewShutdown", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonNewShutdownToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonNewShutdownToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonNewToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonNewToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonQuickAddFireDemand
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonQuickAddFireDemand", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonQuickAddFireDemandToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonQuickAddFireDemandToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonResultsPublishing
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonResultsPublishing", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonResultsPublishingToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonResultsPublishingToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonScadaConnect
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonScadaConnect", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonScadaConnectToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonScadaConnectToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonScadaElements
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonScadaElements", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonScadaElementsToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonScadaElementsToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonScadaSignals
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonScadaSignals", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonScadaSignalsToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonScadaSignalsToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonSearchToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonSearchToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonSelectPipe
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonSelectPipe", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonSelectPipeToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonSelectPipeToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonSimulate
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonSimulate", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonSimulateToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonSimulateToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonTimeBrowser
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonTimeBrowser", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonTimeBrowserToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonTimeBrowserToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonUserNotifications
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonUserNotifications", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonUserNotificationsToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonUserNotificationsToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonViewLog
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonViewLog", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonViewLogToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonViewLogToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_buttonZoomToToolTip
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_buttonZoomToToolTip", resourceCulture);
            }
        }

        internal static string scada_wsf_ConfigureCaps
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_ConfigureCaps", resourceCulture);
            }
        }

        internal static string scada_wsf_ConfirmFireDefaults
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_ConfirmFireDefaults", resourceCulture);
            }
        }

        internal static string scada_wsf_ConfirmPipeBreakDefaults
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_ConfirmPipeBreakDefaults", resourceCulture);
            }
        }

        internal static string scada_wsf_EmergencyResponseCaps
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_EmergencyResponseCaps", resourceCulture);
            }
        }

        internal static string scada_wsf_HomeCaps
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_HomeCaps", resourceCulture);
            }
        }

        internal static string scada_wsf_menuItemCollapseAll
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_menuItemCollapseAll", resourceCulture);
            }
        }

        internal static string scada_wsf_menuItemExpandAll
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_menuItemExpandAll", resourceCulture);
            }
        }

        internal static string scada_wsf_menuItemNewControlOverride
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_menuItemNewControlOverride", resourceCulture);
            }
        }

        internal static string scada_wsf_menuItemNewDemandAdjustment
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_menuItemNewDemandAdjustment", resourceCulture);
            }
        }

        internal static string scada_wsf_menuItemNewFire
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_menuItemNewFire", resourceCulture);
            }
        }

        internal static string scada_wsf_menuItemNewPipeBreak
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_menuItemNewPipeBreak", resourceCulture);
            }
        }

        internal static string scada_wsf_menuItemNewPowerOutage
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_menuItemNewPowerOutage", resourceCulture);
            }
        }

        internal static string scada_wsf_menuItemNewShutdown
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_menuItemNewShutdown", resourceCulture);
            }
        }

        internal static string scada_wsf_menuItemNewUnitDemandAdjustment
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_menuItemNewUnitDemandAdjustment", resourceCulture);
            }
        }

        internal static string scada_wsf_ribbonGroupConfigureConfiguration
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_ribbonGroupConfigureConfiguration", resourceCulture);
            }
        }

        internal static string scada_wsf_ribbonGroupConfigureScada
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_ribbonGroupConfigureScada", resourceCulture);
            }
        }

        internal static string scada_wsf_ribbonGroupEmergencyResponse
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_ribbonGroupEmergencyResponse", resourceCulture);
            }
        }

        internal static string scada_wsf_ribbonGroupEmergencyReview
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_ribbonGroupEmergencyReview", resourceCulture);
            }
        }

        internal static string scada_wsf_ribbonGroupEmergencySimulate
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_ribbonGroupEmergencySimulate", resourceCulture);
            }
        }

        internal static string scada_wsf_ribbonGroupHomeScada
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_ribbonGroupHomeScada", resourceCulture);
            }
        }

        internal static string scada_wsf_ribbonGroupScadaSimulation
        {
            get
            {
                return ResourceManager.GetString("scada_wsf_ribbonGroupScadaSimulation", resourceCulture);
            }
        }

        internal static string scadaEdit
        {
            get
            {
                return ResourceManager.GetString("scadaEdit", resourceCulture);
            }
        }

        internal static string scadaEfficiencyOperatingPoint
        {
            get
            {
                return ResourceManager.GetString("scadaEfficiencyOperatingPoint", resourceCulture);
            }
        }

        internal static string ScadaElementShowAttachedLinkDecorationsLabel
        {
            get
            {
                return ResourceManager.GetString("ScadaElementShowAttachedLinkDecorationsLabel", resourceCulture);
            }
        }

        internal static string scadaHeadOperatingPoints
        {
            get
            {
                return ResourceManager.GetString("scadaHeadOperatingPoints", resourceCulture);
            }
        }

        internal static string SCADASimulatorForm
        {
            get
            {
                return ResourceManager.GetString("SCADASimulatorForm", resourceCulture);
            }
        }

        internal static string SCADASimWelcome
        {
            get
            {
                return ResourceManager.GetString("SCADASimWelcome", resourceCulture);
            }
        }

        internal static string SCADAWaterSimulatorForm
        {
            get
            {
                return ResourceManager.GetString("SCADAWaterSimulatorForm", resourceCulture);
            }
        }

        internal static string searchingForNearestLink
        {
            get
            {
                return ResourceManager.GetString("searchingForNearestLink", resourceCulture);
            }
        }

        internal static string SelectedControlsMenuText
        {
            get
            {
                return ResourceManager.GetString("SelectedControlsMenuText", resourceCulture);
            }
        }

        internal static string SelectedElementDomainElementTypeLabel
        {
            get
            {
                return ResourceManager.GetString("SelectedElementDomainElementTypeLabel", resourceCulture);
            }
        }

        internal static string SelectedElementLabel
        {
            get
            {
                return ResourceManager.GetString("SelectedElementLabel", resourceCulture);
            }
        }

        internal static string selectedTimes
        {
            get
            {
                return ResourceManager.GetString("selectedTimes", resourceCulture);
            }
        }

        internal static string SelectInDrawingTitle
        {
            get
            {
                return ResourceManager.GetString("SelectInDrawingTitle", resourceCulture);
            }
        }

        internal static string SelectPumpStation
        {
            get
            {
                return ResourceManager.GetString("SelectPumpStation", resourceCulture);
            }
        }

        internal static string September
        {
            get
            {
                return ResourceManager.GetString("September", resourceCulture);
            }
        }

        internal static string SHC_GettingFirstPump
        {
            get
            {
                return ResourceManager.GetString("SHC_GettingFirstPump", resourceCulture);
            }
        }

        internal static string SHC_RetrievingSelectedElements
        {
            get
            {
                return ResourceManager.GetString("SHC_RetrievingSelectedElements", resourceCulture);
            }
        }

        internal static string ShowEfficiencyCurve
        {
            get
            {
                return ResourceManager.GetString("ShowEfficiencyCurve", resourceCulture);
            }
        }

        internal static string ShowHeadCurve
        {
            get
            {
                return ResourceManager.GetString("ShowHeadCurve", resourceCulture);
            }
        }

        internal static string ShowSystemHeadCurve
        {
            get
            {
                return ResourceManager.GetString("ShowSystemHeadCurve", resourceCulture);
            }
        }

        internal static string ShowWtWEfficiencyCurve
        {
            get
            {
                return ResourceManager.GetString("ShowWtWEfficiencyCurve", resourceCulture);
            }
        }

        internal static string Shutdown_NoBrokenPipeSpecified
        {
            get
            {
                return ResourceManager.GetString("Shutdown_NoBrokenPipeSpecified", resourceCulture);
            }
        }

        internal static string ShutdownLabel
        {
            get
            {
                return ResourceManager.GetString("ShutdownLabel", resourceCulture);
            }
        }

        internal static string ShutdownsNodeLabel
        {
            get
            {
                return ResourceManager.GetString("ShutdownsNodeLabel", resourceCulture);
            }
        }

        internal static string ShutoffDischarge
        {
            get
            {
                return ResourceManager.GetString("ShutoffDischarge", resourceCulture);
            }
        }

        internal static string ShutoffRowLabel
        {
            get
            {
                return ResourceManager.GetString("ShutoffRowLabel", resourceCulture);
            }
        }

        internal static string SignalDataSourceLabel
        {
            get
            {
                return ResourceManager.GetString("SignalDataSourceLabel", resourceCulture);
            }
        }

        internal static string SimpleActionLabel
        {
            get
            {
                return ResourceManager.GetString("SimpleActionLabel", resourceCulture);
            }
        }

        internal static string SimpleActionReportPrefix
        {
            get
            {
                return ResourceManager.GetString("SimpleActionReportPrefix", resourceCulture);
            }
        }

        internal static string SimpleConditionLabel
        {
            get
            {
                return ResourceManager.GetString("SimpleConditionLabel", resourceCulture);
            }
        }

        internal static string SimpleConditionReportPrefix
        {
            get
            {
                return ResourceManager.GetString("SimpleConditionReportPrefix", resourceCulture);
            }
        }

        internal static string SimpleControlReportPrefix
        {
            get
            {
                return ResourceManager.GetString("SimpleControlReportPrefix", resourceCulture);
            }
        }

        internal static string StandardPumpElementManager
        {
            get
            {
                return ResourceManager.GetString("StandardPumpElementManager", resourceCulture);
            }
        }

        internal static string StartEnergyPrice
        {
            get
            {
                return ResourceManager.GetString("StartEnergyPrice", resourceCulture);
            }
        }

        internal static string statisticsMenuCaption
        {
            get
            {
                return ResourceManager.GetString("statisticsMenuCaption", resourceCulture);
            }
        }

        internal static string statusBarActiveFilters
        {
            get
            {
                return ResourceManager.GetString("statusBarActiveFilters", resourceCulture);
            }
        }

        internal static string statusBarSortedBy
        {
            get
            {
                return ResourceManager.GetString("statusBarSortedBy", resourceCulture);
            }
        }

        internal static string StorageCost
        {
            get
            {
                return ResourceManager.GetString("StorageCost", resourceCulture);
            }
        }

        internal static string SubtitlePumpCurvePump
        {
            get
            {
                return ResourceManager.GetString("SubtitlePumpCurvePump", resourceCulture);
            }
        }

        internal static string SubtitlePumpCurvePumpAtTime
        {
            get
            {
                return ResourceManager.GetString("SubtitlePumpCurvePumpAtTime", resourceCulture);
            }
        }

        internal static string SubtitlePumpHeadCurve
        {
            get
            {
                return ResourceManager.GetString("SubtitlePumpHeadCurve", resourceCulture);
            }
        }

        internal static string SubtitlePumpHeadCurveScenario
        {
            get
            {
                return ResourceManager.GetString("SubtitlePumpHeadCurveScenario", resourceCulture);
            }
        }

        internal static string SubtitlePumpStatus
        {
            get
            {
                return ResourceManager.GetString("SubtitlePumpStatus", resourceCulture);
            }
        }

        internal static string SubtitleRelativeSpeedFactor
        {
            get
            {
                return ResourceManager.GetString("SubtitleRelativeSpeedFactor", resourceCulture);
            }
        }

        internal static string SuctionDataType_UsedDifferentElevationFromPump
        {
            get
            {
                return ResourceManager.GetString("SuctionDataType_UsedDifferentElevationFromPump", resourceCulture);
            }
        }

        internal static string Sunday
        {
            get
            {
                return ResourceManager.GetString("Sunday", resourceCulture);
            }
        }

        internal static string SystemHeadCurve_IDNotExist
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurve_IDNotExist", resourceCulture);
            }
        }

        internal static string SystemHeadCurve_IDNotSelected
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurve_IDNotSelected", resourceCulture);
            }
        }

        internal static string SystemHeadCurve_NoElement
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurve_NoElement", resourceCulture);
            }
        }

        internal static string SystemHeadCurve_SelectInDrawingLabel
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurve_SelectInDrawingLabel", resourceCulture);
            }
        }

        internal static string SystemHeadCurve_VSPNoResultsAvailable
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurve_VSPNoResultsAvailable", resourceCulture);
            }
        }

        internal static string SystemHeadCurveConfigurationDialog
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurveConfigurationDialog", resourceCulture);
            }
        }

        internal static string SystemHeadCurveDataTable
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurveDataTable", resourceCulture);
            }
        }

        internal static string SystemHeadCurveElementId
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurveElementId", resourceCulture);
            }
        }

        internal static string SystemHeadCurveGraph
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurveGraph", resourceCulture);
            }
        }

        internal static string SystemHeadCurveGraphVariableSpeedPumpCurves
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurveGraphVariableSpeedPumpCurves", resourceCulture);
            }
        }

        internal static string SystemHeadCurveMaximumFlow
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurveMaximumFlow", resourceCulture);
            }
        }

        internal static string SystemHeadCurveMaximumSystemHead
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurveMaximumSystemHead", resourceCulture);
            }
        }

        internal static string SystemHeadCurveMinimumSystemHead
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurveMinimumSystemHead", resourceCulture);
            }
        }

        internal static string SystemHeadCurveProxyLabel
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurveProxyLabel", resourceCulture);
            }
        }

        internal static string SystemHeadCurveReportLabel
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurveReportLabel", resourceCulture);
            }
        }

        internal static string SystemHeadCurveSeriesLabel
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurveSeriesLabel", resourceCulture);
            }
        }

        internal static string SystemHeadCurveSingleElementEditorForm
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurveSingleElementEditorForm", resourceCulture);
            }
        }

        internal static string SystemHeadCurveSingleElementEditorModel
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurveSingleElementEditorModel", resourceCulture);
            }
        }

        internal static string SystemHeadCurveSpecifyVerticalAxisLimits
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurveSpecifyVerticalAxisLimits", resourceCulture);
            }
        }

        internal static string SystemHeadCurveTimes
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurveTimes", resourceCulture);
            }
        }

        internal static string SystemHeadCurveTimes_Abb
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurveTimes_Abb", resourceCulture);
            }
        }

        internal static string SystemHeadCurveTimes_Def
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurveTimes_Def", resourceCulture);
            }
        }

        internal static string SystemHeadCurveTimes_IsSelected
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurveTimes_IsSelected", resourceCulture);
            }
        }

        internal static string SystemHeadCurveTimes_IsSelected_Abb
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurveTimes_IsSelected_Abb", resourceCulture);
            }
        }

        internal static string SystemHeadCurveTimes_IsSelected_Def
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurveTimes_IsSelected_Def", resourceCulture);
            }
        }

        internal static string SystemHeadCurveTimes_Time
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurveTimes_Time", resourceCulture);
            }
        }

        internal static string SystemHeadCurveTimes_Time_Abb
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurveTimes_Time_Abb", resourceCulture);
            }
        }

        internal static string SystemHeadCurveTimes_Time_Def
        {
            get
            {
                return ResourceManager.GetString("SystemHeadCurveTimes_Time_Def", resourceCulture);
            }
        }

        internal static string tabPageActions
        {
            get
            {
                return ResourceManager.GetString("tabPageActions", resourceCulture);
            }
        }

        internal static string tabPageConditions
        {
            get
            {
                return ResourceManager.GetString("tabPageConditions", resourceCulture);
            }
        }

        internal static string tabPageControls
        {
            get
            {
                return ResourceManager.GetString("tabPageControls", resourceCulture);
            }
        }

        internal static string tabPageCustomer
        {
            get
            {
                return ResourceManager.GetString("tabPageCustomer", resourceCulture);
            }
        }

        internal static string tabpageCustomerDemand
        {
            get
            {
                return ResourceManager.GetString("tabpageCustomerDemand", resourceCulture);
            }
        }

        internal static string tabpageCustomerUnitDemand
        {
            get
            {
                return ResourceManager.GetString("tabpageCustomerUnitDemand", resourceCulture);
            }
        }

        internal static string tabPageDailyPattern_Text
        {
            get
            {
                return ResourceManager.GetString("tabPageDailyPattern.Text", resourceCulture);
            }
        }

        internal static string tabPageDemand
        {
            get
            {
                return ResourceManager.GetString("tabPageDemand", resourceCulture);
            }
        }

        internal static string tabPageEfficiency
        {
            get
            {
                return ResourceManager.GetString("tabPageEfficiency", resourceCulture);
            }
        }

        internal static string tabPageHead
        {
            get
            {
                return ResourceManager.GetString("tabPageHead", resourceCulture);
            }
        }

        internal static string tabPageHourlyPattern_Text
        {
            get
            {
                return ResourceManager.GetString("tabPageHourlyPattern.Text", resourceCulture);
            }
        }

        internal static string tabPageHydrants
        {
            get
            {
                return ResourceManager.GetString("tabPageHydrants", resourceCulture);
            }
        }

        internal static string tabPageJunction
        {
            get
            {
                return ResourceManager.GetString("tabPageJunction", resourceCulture);
            }
        }

        internal static string tabPageJunctionCustomerDemands
        {
            get
            {
                return ResourceManager.GetString("tabPageJunctionCustomerDemands", resourceCulture);
            }
        }

        internal static string tabPageJunctionCustomerUnitDemands
        {
            get
            {
                return ResourceManager.GetString("tabPageJunctionCustomerUnitDemands", resourceCulture);
            }
        }

        internal static string tabPageJunctionDemands
        {
            get
            {
                return ResourceManager.GetString("tabPageJunctionDemands", resourceCulture);
            }
        }

        internal static string tabPageJunctions
        {
            get
            {
                return ResourceManager.GetString("tabPageJunctions", resourceCulture);
            }
        }

        internal static string tabPageJunctionUnitDemands
        {
            get
            {
                return ResourceManager.GetString("tabPageJunctionUnitDemands", resourceCulture);
            }
        }

        internal static string tabPageLabelPump
        {
            get
            {
                return ResourceManager.GetString("tabPageLabelPump", resourceCulture);
            }
        }

        internal static string tabPageLabelSummary
        {
            get
            {
                return ResourceManager.GetString("tabPageLabelSummary", resourceCulture);
            }
        }

        internal static string tabPageLabelVSPB
        {
            get
            {
                return ResourceManager.GetString("tabPageLabelVSPB", resourceCulture);
            }
        }

        internal static string tabPageLateral
        {
            get
            {
                return ResourceManager.GetString("tabPageLateral", resourceCulture);
            }
        }

        internal static string tabPageLaterals
        {
            get
            {
                return ResourceManager.GetString("tabPageLaterals", resourceCulture);
            }
        }

        internal static string tabPageLibrary
        {
            get
            {
                return ResourceManager.GetString("tabPageLibrary", resourceCulture);
            }
        }

        internal static string tabPageMonthlyPattern_Text
        {
            get
            {
                return ResourceManager.GetString("tabPageMonthlyPattern.Text", resourceCulture);
            }
        }

        internal static string tabPageMotor
        {
            get
            {
                return ResourceManager.GetString("tabPageMotor", resourceCulture);
            }
        }

        internal static string tabpageNodeDemand
        {
            get
            {
                return ResourceManager.GetString("tabpageNodeDemand", resourceCulture);
            }
        }

        internal static string tabpageNodeUnitDemand
        {
            get
            {
                return ResourceManager.GetString("tabpageNodeUnitDemand", resourceCulture);
            }
        }

        internal static string tabPageNotes
        {
            get
            {
                return ResourceManager.GetString("tabPageNotes", resourceCulture);
            }
        }

        internal static string tabPageNPSH
        {
            get
            {
                return ResourceManager.GetString("tabPageNPSH", resourceCulture);
            }
        }

        internal static string tabPagePipes
        {
            get
            {
                return ResourceManager.GetString("tabPagePipes", resourceCulture);
            }
        }

        internal static string tabPageRoughness
        {
            get
            {
                return ResourceManager.GetString("tabPageRoughness", resourceCulture);
            }
        }

        internal static string tabPageSurgeTanks
        {
            get
            {
                return ResourceManager.GetString("tabPageSurgeTanks", resourceCulture);
            }
        }

        internal static string tabPageTanks
        {
            get
            {
                return ResourceManager.GetString("tabPageTanks", resourceCulture);
            }
        }

        internal static string tabPageUnitDemands
        {
            get
            {
                return ResourceManager.GetString("tabPageUnitDemands", resourceCulture);
            }
        }

        internal static string TapNode
        {
            get
            {
                return ResourceManager.GetString("TapNode", resourceCulture);
            }
        }

        internal static string TargetElementType
        {
            get
            {
                return ResourceManager.GetString("TargetElementType", resourceCulture);
            }
        }

        internal static string taskCombinationPumpCurveCalc
        {
            get
            {
                return ResourceManager.GetString("taskCombinationPumpCurveCalc", resourceCulture);
            }
        }

        internal static string TenHoursFromNow
        {
            get
            {
                return ResourceManager.GetString("TenHoursFromNow", resourceCulture);
            }
        }

        internal static string TFM_CurrentSolverNotSupported
        {
            get
            {
                return ResourceManager.GetString("TFM_CurrentSolverNotSupported", resourceCulture);
            }
        }

        internal static string TFM_NoElementsSelected
        {
            get
            {
                return ResourceManager.GetString("TFM_NoElementsSelected", resourceCulture);
            }
        }

        internal static string TFM_NoResults
        {
            get
            {
                return ResourceManager.GetString("TFM_NoResults", resourceCulture);
            }
        }

        internal static string TFM_NoResultsTitle
        {
            get
            {
                return ResourceManager.GetString("TFM_NoResultsTitle", resourceCulture);
            }
        }

        internal static string TFM_ProcessingElement
        {
            get
            {
                return ResourceManager.GetString("TFM_ProcessingElement", resourceCulture);
            }
        }

        internal static string TFM_ProcessingElements
        {
            get
            {
                return ResourceManager.GetString("TFM_ProcessingElements", resourceCulture);
            }
        }

        internal static string TFM_RetrievingSelectedElements
        {
            get
            {
                return ResourceManager.GetString("TFM_RetrievingSelectedElements", resourceCulture);
            }
        }

        internal static string TFMComputing
        {
            get
            {
                return ResourceManager.GetString("TFMComputing", resourceCulture);
            }
        }

        internal static string tfmMaxWarning
        {
            get
            {
                return ResourceManager.GetString("tfmMaxWarning", resourceCulture);
            }
        }

        internal static string TFMProcessingElementIds
        {
            get
            {
                return ResourceManager.GetString("TFMProcessingElementIds", resourceCulture);
            }
        }

        internal static string TFMProcessingElementTypes
        {
            get
            {
                return ResourceManager.GetString("TFMProcessingElementTypes", resourceCulture);
            }
        }

        internal static string TFMResultsUnavailable
        {
            get
            {
                return ResourceManager.GetString("TFMResultsUnavailable", resourceCulture);
            }
        }

        internal static string ThenActionLabel
        {
            get
            {
                return ResourceManager.GetString("ThenActionLabel", resourceCulture);
            }
        }

        internal static string ThenStatementLabel
        {
            get
            {
                return ResourceManager.GetString("ThenStatementLabel", resourceCulture);
            }
        }

        internal static string ThirtyMinFromNow
        {
            get
            {
                return ResourceManager.GetString("ThirtyMinFromNow", resourceCulture);
            }
        }

        internal static string ThreeHoursFromNow
        {
            get
            {
                return ResourceManager.GetString("ThreeHoursFromNow", resourceCulture);
            }
        }

        internal static string Thursday
        {
            get
            {
                return ResourceManager.GetString("Thursday", resourceCulture);
            }
        }

        internal static string timeDetails
        {
            get
            {
                return ResourceManager.GetString("timeDetails", resourceCulture);
            }
        }

        internal static string TimeFromStartValidationMessage
        {
            get
            {
                return ResourceManager.GetString("TimeFromStartValidationMessage", resourceCulture);
            }
        }

        internal static string TimeInDisplayUnits
        {
            get
            {
                return ResourceManager.GetString("TimeInDisplayUnits", resourceCulture);
            }
        }

        internal static string TimeRangeElementCollectionField
        {
            get
            {
                return ResourceManager.GetString("TimeRangeElementCollectionField", resourceCulture);
            }
        }

        internal static string TimeRangeTimeInSecondsLabel
        {
            get
            {
                return ResourceManager.GetString("TimeRangeTimeInSecondsLabel", resourceCulture);
            }
        }

        internal static string TimeStep
        {
            get
            {
                return ResourceManager.GetString("TimeStep", resourceCulture);
            }
        }

        internal static string toolBarButtonControlSets
        {
            get
            {
                return ResourceManager.GetString("toolBarButtonControlSets", resourceCulture);
            }
        }

        internal static string toolBarButtonControlSetsEditor
        {
            get
            {
                return ResourceManager.GetString("toolBarButtonControlSetsEditor", resourceCulture);
            }
        }

        internal static string toolBarButtonControlWizard
        {
            get
            {
                return ResourceManager.GetString("toolBarButtonControlWizard", resourceCulture);
            }
        }

        internal static string toolBarButtonDuplicate
        {
            get
            {
                return ResourceManager.GetString("toolBarButtonDuplicate", resourceCulture);
            }
        }

        internal static string toolBarButtonExcludeElementFromResults
        {
            get
            {
                return ResourceManager.GetString("toolBarButtonExcludeElementFromResults", resourceCulture);
            }
        }

        internal static string toolBarButtonExport
        {
            get
            {
                return ResourceManager.GetString("toolBarButtonExport", resourceCulture);
            }
        }

        internal static string toolBarButtonImport
        {
            get
            {
                return ResourceManager.GetString("toolBarButtonImport", resourceCulture);
            }
        }

        internal static string toolBarButtonOptions
        {
            get
            {
                return ResourceManager.GetString("toolBarButtonOptions", resourceCulture);
            }
        }

        internal static string toolBarButtonRemove_Text
        {
            get
            {
                return ResourceManager.GetString("toolBarButtonRemove.Text", resourceCulture);
            }
        }

        internal static string toolBarButtonSelectFromDrawing
        {
            get
            {
                return ResourceManager.GetString("toolBarButtonSelectFromDrawing", resourceCulture);
            }
        }

        internal static string toolBarButtonSelectFromDrawing_Text
        {
            get
            {
                return ResourceManager.GetString("toolBarButtonSelectFromDrawing.Text", resourceCulture);
            }
        }

        internal static string toolBarButtonTextExcludeElementFromResults
        {
            get
            {
                return ResourceManager.GetString("toolBarButtonTextExcludeElementFromResults", resourceCulture);
            }
        }

        internal static string toolBarDCCSelectionSets
        {
            get
            {
                return ResourceManager.GetString("toolBarDCCSelectionSets", resourceCulture);
            }
        }

        internal static string ToolBubbleGenerator
        {
            get
            {
                return ResourceManager.GetString("ToolBubbleGenerator", resourceCulture);
            }
        }

        internal static string ToolDescription
        {
            get
            {
                return ResourceManager.GetString("ToolDescription", resourceCulture);
            }
        }

        internal static string ToolsAlerts
        {
            get
            {
                return ResourceManager.GetString("ToolsAlerts", resourceCulture);
            }
        }

        internal static string ToolsAssignIsolationValvesToPipes
        {
            get
            {
                return ResourceManager.GetString("ToolsAssignIsolationValvesToPipes", resourceCulture);
            }
        }

        internal static string ToolsTRex
        {
            get
            {
                return ResourceManager.GetString("ToolsTRex", resourceCulture);
            }
        }

        internal static string toolStripButtonAlerts
        {
            get
            {
                return ResourceManager.GetString("toolStripButtonAlerts", resourceCulture);
            }
        }

        internal static string toolStripButtonClear
        {
            get
            {
                return ResourceManager.GetString("toolStripButtonClear", resourceCulture);
            }
        }

        internal static string toolStripButtonDemandForecasting
        {
            get
            {
                return ResourceManager.GetString("toolStripButtonDemandForecasting", resourceCulture);
            }
        }

        internal static string toolStripButtonExport
        {
            get
            {
                return ResourceManager.GetString("toolStripButtonExport", resourceCulture);
            }
        }

        internal static string toolStripButtonImport
        {
            get
            {
                return ResourceManager.GetString("toolStripButtonImport", resourceCulture);
            }
        }

        internal static string toolStripButtonInitialSettingsImport
        {
            get
            {
                return ResourceManager.GetString("toolStripButtonInitialSettingsImport", resourceCulture);
            }
        }

        internal static string toolStripButtonIsolateBreak
        {
            get
            {
                return ResourceManager.GetString("toolStripButtonIsolateBreak", resourceCulture);
            }
        }

        internal static string toolStripButtonIsolateShutdown
        {
            get
            {
                return ResourceManager.GetString("toolStripButtonIsolateShutdown", resourceCulture);
            }
        }

        internal static string toolStripButtonOPCPublishing
        {
            get
            {
                return ResourceManager.GetString("toolStripButtonOPCPublishing", resourceCulture);
            }
        }

        internal static string toolStripButtonRemoveAll
        {
            get
            {
                return ResourceManager.GetString("toolStripButtonRemoveAll", resourceCulture);
            }
        }

        internal static string toolStripButtonSCADAConnect
        {
            get
            {
                return ResourceManager.GetString("toolStripButtonSCADAConnect", resourceCulture);
            }
        }

        internal static string toolStripButtonSCADAElementTable
        {
            get
            {
                return ResourceManager.GetString("toolStripButtonSCADAElementTable", resourceCulture);
            }
        }

        internal static string toolStripButtonSCADALog
        {
            get
            {
                return ResourceManager.GetString("toolStripButtonSCADALog", resourceCulture);
            }
        }

        internal static string toolStripButtonSCADASignals
        {
            get
            {
                return ResourceManager.GetString("toolStripButtonSCADASignals", resourceCulture);
            }
        }

        internal static string toolStripButtonSelectAll
        {
            get
            {
                return ResourceManager.GetString("toolStripButtonSelectAll", resourceCulture);
            }
        }

        internal static string toolStripButtonSHCReset
        {
            get
            {
                return ResourceManager.GetString("toolStripButtonSHCReset", resourceCulture);
            }
        }

        internal static string toolStripButtonUserNotifications
        {
            get
            {
                return ResourceManager.GetString("toolStripButtonUserNotifications", resourceCulture);
            }
        }

        internal static string toolStripDropDownButtonStartTime
        {
            get
            {
                return ResourceManager.GetString("toolStripDropDownButtonStartTime", resourceCulture);
            }
        }

        internal static string toolStripLabelStart
        {
            get
            {
                return ResourceManager.GetString("toolStripLabelStart", resourceCulture);
            }
        }

        internal static string toolStripMenuItemAddRemoveControlSets
        {
            get
            {
                return ResourceManager.GetString("toolStripMenuItemAddRemoveControlSets", resourceCulture);
            }
        }

        internal static string toolStripMenuItemControlSets
        {
            get
            {
                return ResourceManager.GetString("toolStripMenuItemControlSets", resourceCulture);
            }
        }

        internal static string toolStripMenuItemDuplicateFull_Text
        {
            get
            {
                return ResourceManager.GetString("toolStripMenuItemDuplicateFull.Text", resourceCulture);
            }
        }

        internal static string toolStripMenuItemDuplicatePartial_Text
        {
            get
            {
                return ResourceManager.GetString("toolStripMenuItemDuplicatePartial.Text", resourceCulture);
            }
        }

        internal static string toolStripMenuItemEditControlSetsForSelection
        {
            get
            {
                return ResourceManager.GetString("toolStripMenuItemEditControlSetsForSelection", resourceCulture);
            }
        }

        internal static string toolStripMenuItemManageControlSets
        {
            get
            {
                return ResourceManager.GetString("toolStripMenuItemManageControlSets", resourceCulture);
            }
        }

        internal static string tooltipDelete
        {
            get
            {
                return ResourceManager.GetString("tooltipDelete", resourceCulture);
            }
        }

        internal static string tooltipDemandControlCenter
        {
            get
            {
                return ResourceManager.GetString("tooltipDemandControlCenter", resourceCulture);
            }
        }

        internal static string tooltipEdit
        {
            get
            {
                return ResourceManager.GetString("tooltipEdit", resourceCulture);
            }
        }

        internal static string tooltipHelp
        {
            get
            {
                return ResourceManager.GetString("tooltipHelp", resourceCulture);
            }
        }

        internal static string tooltipNew
        {
            get
            {
                return ResourceManager.GetString("tooltipNew", resourceCulture);
            }
        }

        internal static string tooltipRename
        {
            get
            {
                return ResourceManager.GetString("tooltipRename", resourceCulture);
            }
        }

        internal static string tooltipZoomCenter
        {
            get
            {
                return ResourceManager.GetString("tooltipZoomCenter", resourceCulture);
            }
        }

        internal static string tooltipZoomOutages
        {
            get
            {
                return ResourceManager.GetString("tooltipZoomOutages", resourceCulture);
            }
        }

        internal static string tooltipZoomTo
        {
            get
            {
                return ResourceManager.GetString("tooltipZoomTo", resourceCulture);
            }
        }

        internal static string TotalDailyCost
        {
            get
            {
                return ResourceManager.GetString("TotalDailyCost", resourceCulture);
            }
        }

        internal static string TotalEnergyUseCost
        {
            get
            {
                return ResourceManager.GetString("TotalEnergyUseCost", resourceCulture);
            }
        }

        internal static string TotalizingFlowMeter_LastTimeStep
        {
            get
            {
                return ResourceManager.GetString("TotalizingFlowMeter_LastTimeStep", resourceCulture);
            }
        }

        internal static string TotalizingFlowMeter_ReportTitle
        {
            get
            {
                return ResourceManager.GetString("TotalizingFlowMeter_ReportTitle", resourceCulture);
            }
        }

        internal static string TotalizingFlowMeterCalculatorCollectionField
        {
            get
            {
                return ResourceManager.GetString("TotalizingFlowMeterCalculatorCollectionField", resourceCulture);
            }
        }

        internal static string TotalizingFlowMeterCalculatorElementTypeLabel
        {
            get
            {
                return ResourceManager.GetString("TotalizingFlowMeterCalculatorElementTypeLabel", resourceCulture);
            }
        }

        internal static string TotalizingFlowMeterCalculatorNegativeVolume
        {
            get
            {
                return ResourceManager.GetString("TotalizingFlowMeterCalculatorNegativeVolume", resourceCulture);
            }
        }

        internal static string TotalizingFlowMeterCalculatorNetVolume
        {
            get
            {
                return ResourceManager.GetString("TotalizingFlowMeterCalculatorNetVolume", resourceCulture);
            }
        }

        internal static string TotalizingFlowMeterCalculatorPositiveVolume
        {
            get
            {
                return ResourceManager.GetString("TotalizingFlowMeterCalculatorPositiveVolume", resourceCulture);
            }
        }

        internal static string TotalizingFlowMeterCalculatorTableEditorModel
        {
            get
            {
                return ResourceManager.GetString("TotalizingFlowMeterCalculatorTableEditorModel", resourceCulture);
            }
        }

        internal static string TotalizingFlowMeterCalculatorTotalVolume
        {
            get
            {
                return ResourceManager.GetString("TotalizingFlowMeterCalculatorTotalVolume", resourceCulture);
            }
        }

        internal static string TotalizingFlowMeterElementDetails
        {
            get
            {
                return ResourceManager.GetString("TotalizingFlowMeterElementDetails", resourceCulture);
            }
        }

        internal static string TotalizingFlowMeterElementDetailTableEditorModel
        {
            get
            {
                return ResourceManager.GetString("TotalizingFlowMeterElementDetailTableEditorModel", resourceCulture);
            }
        }

        internal static string TotalizingFlowMeterLabel
        {
            get
            {
                return ResourceManager.GetString("TotalizingFlowMeterLabel", resourceCulture);
            }
        }

        internal static string TotalizingFlowMeterProxyLabel
        {
            get
            {
                return ResourceManager.GetString("TotalizingFlowMeterProxyLabel", resourceCulture);
            }
        }

        internal static string TotalizingFlowMeterResults
        {
            get
            {
                return ResourceManager.GetString("TotalizingFlowMeterResults", resourceCulture);
            }
        }

        internal static string TotalizingFlowMeterSelectedElementCollectionField
        {
            get
            {
                return ResourceManager.GetString("TotalizingFlowMeterSelectedElementCollectionField", resourceCulture);
            }
        }

        internal static string TotalizingFlowMeterSelectedElements
        {
            get
            {
                return ResourceManager.GetString("TotalizingFlowMeterSelectedElements", resourceCulture);
            }
        }

        internal static string TotalizingFlowMeterSelectedElementsListViewEditorModel
        {
            get
            {
                return ResourceManager.GetString("TotalizingFlowMeterSelectedElementsListViewEditorModel", resourceCulture);
            }
        }

        internal static string TotalizingFlowMeterSingleElementEditorForm
        {
            get
            {
                return ResourceManager.GetString("TotalizingFlowMeterSingleElementEditorForm", resourceCulture);
            }
        }

        internal static string TotalizingFlowMeterSingleElementEditorModel
        {
            get
            {
                return ResourceManager.GetString("TotalizingFlowMeterSingleElementEditorModel", resourceCulture);
            }
        }

        internal static string TotalizingFlowMeterStartTimeIndex
        {
            get
            {
                return ResourceManager.GetString("TotalizingFlowMeterStartTimeIndex", resourceCulture);
            }
        }

        internal static string TotalizingFlowMeterStopTimeIndex
        {
            get
            {
                return ResourceManager.GetString("TotalizingFlowMeterStopTimeIndex", resourceCulture);
            }
        }

        internal static string TotalizingFlowMeterTime
        {
            get
            {
                return ResourceManager.GetString("TotalizingFlowMeterTime", resourceCulture);
            }
        }

        internal static string TotalizingFlowMeterTitle
        {
            get
            {
                return ResourceManager.GetString("TotalizingFlowMeterTitle", resourceCulture);
            }
        }

        internal static string TrainingAutoComputeForm
        {
            get
            {
                return ResourceManager.GetString("TrainingAutoComputeForm", resourceCulture);
            }
        }

        internal static string Trial
        {
            get
            {
                return ResourceManager.GetString("Trial", resourceCulture);
            }
        }

        internal static string Trials
        {
            get
            {
                return ResourceManager.GetString("Trials", resourceCulture);
            }
        }

        internal static string Tuesday
        {
            get
            {
                return ResourceManager.GetString("Tuesday", resourceCulture);
            }
        }

        internal static string TwelveHoursFromNow
        {
            get
            {
                return ResourceManager.GetString("TwelveHoursFromNow", resourceCulture);
            }
        }

        internal static string TwoHoursFromNow
        {
            get
            {
                return ResourceManager.GetString("TwoHoursFromNow", resourceCulture);
            }
        }

        internal static string UDCC_Report
        {
            get
            {
                return ResourceManager.GetString("UDCC_Report", resourceCulture);
            }
        }

        internal static string undoableBulkAssignTapsToLinksLabel
        {
            get
            {
                return ResourceManager.GetString("undoableBulkAssignTapsToLinksLabel", resourceCulture);
            }
        }

        internal static string undoActionBatchMorph
        {
            get
            {
                return ResourceManager.GetString("undoActionBatchMorph", resourceCulture);
            }
        }

        internal static string undoBulkAssignTapsToLinks
        {
            get
            {
                return ResourceManager.GetString("undoBulkAssignTapsToLinks", resourceCulture);
            }
        }

        internal static string UnitDemand
        {
            get
            {
                return ResourceManager.GetString("UnitDemand", resourceCulture);
            }
        }

        internal static string UnitDemandAdjustmentsNodeLabel
        {
            get
            {
                return ResourceManager.GetString("UnitDemandAdjustmentsNodeLabel", resourceCulture);
            }
        }

        internal static string unitDemandControlCenter
        {
            get
            {
                return ResourceManager.GetString("unitDemandControlCenter", resourceCulture);
            }
        }

        internal static string UnitDemandControlCenterFormModel
        {
            get
            {
                return ResourceManager.GetString("UnitDemandControlCenterFormModel", resourceCulture);
            }
        }

        internal static string UnitDemandEditor_Title
        {
            get
            {
                return ResourceManager.GetString("UnitDemandEditor.Title", resourceCulture);
            }
        }

        internal static string UnitDemandEditorForm
        {
            get
            {
                return ResourceManager.GetString("UnitDemandEditorForm", resourceCulture);
            }
        }

        internal static string UnitDemandLoadElementManager
        {
            get
            {
                return ResourceManager.GetString("UnitDemandLoadElementManager", resourceCulture);
            }
        }

        internal static string unitdemandloadlibrary
        {
            get
            {
                return ResourceManager.GetString("unitdemandloadlibrary", resourceCulture);
            }
        }

        internal static string UnitDemands
        {
            get
            {
                return ResourceManager.GetString("UnitDemands", resourceCulture);
            }
        }

        internal static string UnitEnergyCost
        {
            get
            {
                return ResourceManager.GetString("UnitEnergyCost", resourceCulture);
            }
        }

        internal static string UnitEnergyUse
        {
            get
            {
                return ResourceManager.GetString("UnitEnergyUse", resourceCulture);
            }
        }

        internal static string UnitMaskMenuItem
        {
            get
            {
                return ResourceManager.GetString("UnitMaskMenuItem", resourceCulture);
            }
        }

        internal static string UnsupportedPumpType
        {
            get
            {
                return ResourceManager.GetString("UnsupportedPumpType", resourceCulture);
            }
        }

        internal static string UsageCost
        {
            get
            {
                return ResourceManager.GetString("UsageCost", resourceCulture);
            }
        }

        internal static string UserNotificationsAtTime
        {
            get
            {
                return ResourceManager.GetString("UserNotificationsAtTime", resourceCulture);
            }
        }

        internal static string ValueMaskMenuItem
        {
            get
            {
                return ResourceManager.GetString("ValueMaskMenuItem", resourceCulture);
            }
        }

        internal static string VariableSpeedPumpBatteries
        {
            get
            {
                return ResourceManager.GetString("VariableSpeedPumpBatteries", resourceCulture);
            }
        }

        internal static string VariableSpeedPumpBattery
        {
            get
            {
                return ResourceManager.GetString("VariableSpeedPumpBattery", resourceCulture);
            }
        }

        internal static string warning_pumpstationhasnopumps
        {
            get
            {
                return ResourceManager.GetString("warning.pumpstationhasnopumps", resourceCulture);
            }
        }

        internal static string warning_reviewusernotifications
        {
            get
            {
                return ResourceManager.GetString("warning.reviewusernotifications", resourceCulture);
            }
        }
        internal static string WaterLateralInventoryTableModel
        {
            get
            {
                return ResourceManager.GetString("WaterLateralInventoryTableModel", resourceCulture);
            }
        }

        internal static string Wednesday
        {
            get
            {
                return ResourceManager.GetString("Wednesday", resourceCulture);
            }
        }

        internal static string wiretowaterefficiency
        {
            get
            {
                return ResourceManager.GetString("wiretowaterefficiency", resourceCulture);
            }
        }

        internal static string ZeroFromStart
        {
            get
            {
                return ResourceManager.GetString("ZeroFromStart", resourceCulture);
            }
        }

        internal static string ZeroMinFromNow
        {
            get
            {
                return ResourceManager.GetString("ZeroMinFromNow", resourceCulture);
            }
        }

        internal static string ZoneEditorForm
        {
            get
            {
                return ResourceManager.GetString("ZoneEditorForm", resourceCulture);
            }
        }

        internal static string ZoneElementManager
        {
            get
            {
                return ResourceManager.GetString("ZoneElementManager", resourceCulture);
            }
        }

        internal static string ZoomToElement
        {
            get
            {
                return ResourceManager.GetString("ZoomToElement", resourceCulture);
            }
        }
    }
}

/*
 * Defines the fixed string keys, field names, enumerations and delegate shared by the scenario
 * creator and scenario wizard. Each label key mirrors a field name with a "ScenarioCreator_" or
 * "ScenarioWizard_" prefix, so a label and its field can be matched by name. All the strings are
 * compile-time constants, so callers in other assemblies keep the old text until they are rebuilt
 * after a value changes.
 */
namespace Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard
{
    /// <summary>
    /// Has only constants and no instance data, so a value of this struct carries nothing. Each key
    /// is "ScenarioCreator_" followed by the matching name in ScenarioCreatorFieldNames.
    /// </summary>
    public struct ScenarioCreatorLabelKeys
    {
        
        public const string Use = "ScenarioCreator_Use"; 
        public const string ReturnPeriod = "ScenarioCreator_ReturnPeriod";
        public const string Depth = "ScenarioCreator_Depth";
        public const string Duration = "ScenarioCreator_Duration";
        public const string ProfileLibrary = "ScenarioCreator_ProfileLibrary";
        public const string Profile = "ScenarioCreator_Profile";
        public const string FixedTimeCurveDuration = "ScenarioCreator_FixedTimeCurveDuration";
        public const string AddClimateChange = "ScenarioCreator_AddClimateChange";
        public const string ClimateChange = "ScenarioCreator_ClimateChange";
    }

    /// <summary>
    /// Has more names than ScenarioCreatorLabelKeys has keys; the index, Parent and ProfileID names
    /// have no label key here.
    /// </summary>
    public struct ScenarioCreatorFieldNames
    {

        public const string Use = "Use";
        public const string ReturnPeriod = "ReturnPeriod";
        /// <summary>
        /// ReturnPeriodIndex and DurationIndex sit beside ReturnPeriod and Duration as separate
        /// names, so each pair is two distinct fields.
        /// </summary>
        public const string ReturnPeriodIndex = "ReturnPeriodIndex";
        public const string Depth = "Depth";
        public const string Duration = "Duration";
        public const string DurationIndex = "DurationIndex";
        public const string ProfileLibrary = "ProfileLibrary";
        public const string Profile = "Profile";
        public const string Parent = "Parent";
        public const string ProfileID = "ProfileID";
        public const string FixedTimeCurveDuration = "FixedTimeCurveDuration";
        public const string AddClimateChange = "AddClimateChange";
        public const string ClimateChange = "ClimateChange";
    }

    /// <summary>
    /// Most keys are "ScenarioWizard_" plus the name in ScenarioWizardFieldNames. Three keys use
    /// other prefixes, so a bulk rename of the prefix has to leave them as they are.
    /// </summary>
    public struct ScenarioWizardLabelKeys
    {

        public const string DeleteAllExisting = "ScenarioWizard_DeleteAllExisting";
        public const string StormEventGroupID = "ScenarioWizard_StormEventGroupID";
        public const string ScenarioOrganizationType = "ScenarioWizard_ScenarioOrganizationType";
        public const string StormEventGroupType = "ScenarioWizard_StormEventGroupType";
        public const string StormEventDepthType = "ScenarioWizard_StormEventDepthType";
        public const string Solver = "ScenarioWizard_Solver";
        public const string CalculationTimeStep = "ScenarioWizard_CalculationTimeStep";
        public const string OutputIncrement = "ScenarioWizard_OutputIncrement";
        public const string SimulationDurationMultiplier = "ScenarioWizard_SimulationDurationMultiplier";
        public const string RoutingTimeStep = "ScenarioWizard_RoutingTimeStep";
        public const string ConsiderClimateChange = "ScenarioWizard_ConsiderClimateChange";
        /// <summary>
        /// Its key does not share the "ScenarioWizard_" prefix, and neither do the
        /// SolverCompatibility and InletTransitionDepth keys.
        /// </summary>
        public const string UseBentleyTransitionEquation = "SwmmCalcOptionsType_UseBentleyTransitionEquation";
        public const string SpecifyMinimumTimeInterval = "ScenarioWizard_SpecifyMinimumTimeInterval";
        public const string MinimumTimeInterval = "ScenarioWizard_MinimumTimeInterval";
        public const string SolverCompatibility = "SwmmCalcOptionsType_SolverCompatibility";
        public const string InletTransitionDepth = "SwmmEngine_InletTransitionDepth";
        public const string AnalysisType = "ScenarioWizard_AnalysisType";
        public const string RENDATIAAnalysisType = "ScenarioWizard_RENDATIAAnalysisType";
        public const string FlowAnalysisType = "ScenarioWizard_FlowAnalysisType";
    }

    /// <summary>
    /// Holds two keys, a label and a hierarchy option, and no matching field-name struct is defined
    /// in this namespace.
    /// </summary>
    public struct AlternativeTypeLabelKeys
    {
        public const string Label = "AlternativeType_Label";
        public const string CreateHierarchy = "AlternativeType_CreateHierarchy";
    }

    /// <summary>
    /// The numbering starts at 5, so default(ScenarioWizardStormEventGroupType), which is 0, is not
    /// a named member.
    /// </summary>
    public enum ScenarioWizardStormEventGroupType
    {
        Depth = 5,
        Intensity = 6,
    }

    /// <summary>
    /// The values are fixed and far apart, and none is zero, so a stored integer must match them
    /// exactly and the default value names no solver.
    /// </summary>
    public enum ScenarioWizardSolverType
    {
        Implicit = -719657520,
        Explicit = 903456527,
        GVFConvex = 984385593,
    }

    /// <summary>
    /// Numbered implicitly as 0 and 1, so ProfileReturnPeriod is the default. Inserting a member
    /// ahead of them would renumber both.
    /// </summary>
    public enum ScenarioOrganizationType
    {
        ProfileReturnPeriod,
        ProfileDuration
    }

    public struct ScenarioWizardFieldNames
    {

        public const string DeleteAllExisting = "DeleteAllExisting";
        public const string ScenarioOrganizationType = "ScenarioOrganizationType";
        public const string StormEventGroupID = "StormEventGroupID";
        public const string StormEventGroupType = "StormEventGroupType";
        public const string StormEventDepthType = "StormEventDepthType";
        public const string Solver = "Solver";
        public const string CalculationTimeStep = "CalculationTimeStep";
        public const string OutputIncrement = "OutputIncrement";
        public const string SimulationDurationMultiplier = "SimulationDurationMultiplier";
        public const string RoutingTimeStep = "RoutingTimeStep";
        public const string ConsiderClimateChange = "ConsiderClimateChange";
        public const string UseBentleyTransitionEquation = "UseBentleyTransitionEquation";
        public const string SpecifyMinimumTimeInterval = "SpecifyMinimumTimeInterval";
        public const string MinimumTimeInterval = "MinimumTimeInterval";
        public const string SolverCompatibility = "SolverCompatibility";
        public const string InletTransitionDepth = "InletTransitionDepth";
        public const string AnalysisType = "AnalysisType";
        public const string RENDATIAAnalysisType = "RENDATIAAnalysisType";
        public const string FlowAnalysisType = "FlowAnalysisType";
    }

    /// <summary>
    /// Has no parameters and returns nothing, so handlers learn only that a reload happened and
    /// must query for anything else.
    /// </summary>
    public delegate void ManagerReloadedDelegate();

}

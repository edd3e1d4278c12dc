/*
 * Declares string constants for ribbon command extended tooltips, and every value is spelled
 * exactly like its own identifier, including the irregular ones, so the member name and the text
 * it carries can be used interchangeably. The struct keeps no state and has no methods, and
 * callers reach each key through the type name. Because these are const fields, the compiler
 * copies the text into every consuming assembly, so an edited value only takes effect in code
 * rebuilt against the change.
 */
namespace Syrofen.Drawing.UI.Integration
{
    /// <summary>
    /// Only const members are declared, so an instance of this struct carries no data and is never
    /// needed; default(RibbonCommandExtendedTooltipKeys) and new RibbonCommandExtendedTooltipKeys()
    /// are the same empty value.
    /// </summary>
    public struct RibbonCommandExtendedTooltipKeys
    {
        /// <summary>
        /// Prefixes before the underscore (File, Edit, Tools, View, Zoom, Help and others) group
        /// the keys by name only. Declaration order affects no value, so a new key can go anywhere,
        /// as long as its string is not already held by another member. Two members with equal text
        /// would be indistinguishable to any code that compares values.
        /// </summary>
        public const string File_NewModelExtTooltip = "File_NewModelExtTooltip";
        public const string File_OpenModelExtTooltip = "File_OpenModelExtTooltip";
        public const string File_SaveModelExtTooltip = "File_SaveModelExtTooltip";
        public const string File_CloseModelExtTooltip = "File_CloseModelExtTooltip";
        public const string File_CloseAllModelsExtTooltip = "File_CloseAllModelsExtTooltip";
        public const string Edit_UndoExtTooltip = "Edit_UndoExtTooltip";
        public const string Edit_RedoExtTooltip = "Edit_RedoExtTooltip";
        public const string File_PrintPreviewExtTooltip = "File_PrintPreviewExtTooltip";
        public const string File_SaveModelAsExtTooltip = "File_SaveModelAsExtTooltip";
        /// <summary>
        /// Both the identifier and the value begin with a lowercase f, unlike the neighbouring
        /// File_ keys; .NET string comparisons are case sensitive by default, so this key only
        /// matches the lowercase spelling.
        /// </summary>
        public const string file_SaveAllModelsExtTooltip = "file_SaveAllModelsExtTooltip";
        public const string File_SaveToPackageFileExtTooltip = "File_SaveToPackageFileExtTooltip";
        public const string Tools_StickyObjectsExtTooltip = "Tools_StickyObjectsExtTooltip";
        /// <summary>
        /// The Tools_ compact, synchronize and update keys here and the Manage_ keys further down
        /// carry different text, so each pair names two separate entries rather than one shared
        /// tooltip.
        /// </summary>
        public const string Tools_CompactDatabaseExtTooltip = "Tools_CompactDatabaseExtTooltip";
        /// <summary>
        /// This key ends in ExtTool rather than ExtTooltip, in the value as well as the identifier,
        /// so anything matching it by text needs that shorter suffix.
        /// </summary>
        public const string Tools_SynchronizeDrawingExtTool = "Tools_SynchronizeDrawingExtTool";
        public const string Tools_UpdateDatabaseCachesExtTooltip = "Tools_UpdateDatabaseCachesExtTooltip";
        public const string Tools_CopyCalculationFilesFromDirectoryExtTooltip = "Tools_CopyCalculationFilesFromDirectoryExtTooltip";
        public const string Tools_CopyCalculationFilesToDirectoryExtTooltip = "Tools_CopyCalculationFilesToDirectoryExtTooltip";
        public const string View_RssFeedsExtTooltip = "View_RssFeedsExtTooltip";
        public const string File_PrintSetupExtTooltip = "File_PrintSetupExtTooltip";
        public const string Help_WelcomeDialogExtTooltip = "Help_WelcomeDialogExtTooltip";
        public const string Help_CheckForUpdatesExtTooltip = "Help_CheckForUpdatesExtTooltip";
        public const string Help_TrainingExtTooltip = "Help_TrainingExtTooltip";
        public const string Help_ProfessionalServicesExtTooltip = "Help_ProfessionalServicesExtTooltip";
        public const string Help_OnlineSupportExtTooltip = "Help_OnlineSupportExtTooltip";
        public const string Help_DiscussionGroupsExtTooltip = "Help_DiscussionGroupsExtTooltip";
        public const string Help_BentleyComExtTooltip = "Help_BentleyComExtTooltip";
        /// <summary>
        /// The suffix here is ExTooltip, without the t, in both name and value.
        /// </summary>
        public const string Help_LicenseManagementExTooltip = "Help_LicenseManagementExTooltip";
        public const string Help_AboutProductExtTooltip = "Help_AboutProductExtTooltip";
        public const string File_CreateRepositoryExtTooltip = "File_CreateRepositoryExtTooltip";
        public const string File_UpdateRepostioryExtTooltip = "File_UpdateRepostioryExtTooltip";
        /// <summary>
        /// This key has no prefix and underscore like its neighbours, and its value keeps that same
        /// unprefixed form.
        /// </summary>
        public const string AnalysisScenariosComboBoxExtTooltip = "AnalysisScenariosComboBoxExtTooltip";
        public const string Edit_FindElementExtTooltip = "Edit_FindElementExtTooltip";
        public const string Edit_DeleteExtTooltip = "Edit_DeleteExtTooltip";
        public const string Edit_SelectByPolygonExtTooltip = "Edit_SelectByPolygonExtTooltip";
        public const string Edit_SelectByElementExtTooltip = "Edit_SelectByElementExtTooltip";
        /// <summary>
        /// Select_ByElementExtTooltip and Edit_SelectByElementExtTooltip above are distinct
        /// strings, as are Select_ByAttributeExtTooltip further down and
        /// Edit_SelectByAttributeExtTooltip, so the Edit and Select variants can carry different
        /// tooltip entries.
        /// </summary>
        public const string Select_ByElementExtTooltip = "Select_ByElementExtTooltip";
        public const string Edit_SelectByAttributeExtTooltip = "Edit_SelectByAttributeExtTooltip";
        public const string Scenario_ScenariosExtTooltip = "Scenario_ScenariosExtTooltip";
        public const string Scenario_AlternativesExtTooltip = "Scenario_AlternativesExtTooltip";
        public const string Scenario_CalculationOptionsExtTooltip = "Scenario_CalculationOptionsExtTooltip";
        public const string Compute_ComputeExtTooltip = "Compute_ComputeExtTooltip";
        public const string Compute_ValidateExtTooltip = "Compute_ValidateExtTooltip";
        public const string Compute_UserNotificationsExtTooltip = "Compute_UserNotificationsExtTooltip";
        public const string Compute_TimeBrowserExtTooltip = "Compute_TimeBrowserExtTooltip";
        public const string Compute_CalculationSummaryExtTooltip = "Compute_CalculationSummaryExtTooltip";
        public const string Compute_ComputeCenterExtTooltip = "Compute_ComputeCenterExtTooltip";
        /// <summary>
        /// Compute_DesignStandardsExtTooltip and Tools_DesignStandardsExtTooltip further down hold
        /// different text, so they remain two separate keys.
        /// </summary>
        public const string Compute_DesignStandardsExtTooltip = "Compute_DesignStandardsExtTooltip";
        public const string Components_EngineeringLibrariesExtTooltip = "Components_EngineeringLibrariesExtTooltip";
        public const string File_OpenFileLocationExtTooltip = "File_OpenFileLocationExtTooltip";
        public const string View_PropertiesExtTooltip = "View_PropertiesExtTooltip";
        public const string View_FlexTablesExtTooltip = "View_FlexTablesExtTooltip";
        public const string View_NetworkNavigatorExtTooltip = "View_NetworkNavigatorExtTooltip";
        public const string View_ElementSymbologyExtTooltip = "View_ElementSymbologyExtTooltip";
        public const string View_BackgroundLayersExtTooltip = "View_BackgroundLayersExtTooltip";
        public const string View_SelectionSetsExtTooltip = "View_SelectionSetsExtTooltip";
        public const string View_QueriesExtTooltip = "View_QueriesExtTooltip";
        public const string View_GraphsExtTooltip = "View_GraphsExtTooltip";
        public const string View_QuickGraphExtTooltip = "View_QuickGraphExtTooltip";
        public const string View_ProfilesExtTooltip = "View_ProfilesExtTooltip";
        public const string View_ContoursExtTooltip = "View_ContoursExtTooltip";
        public const string View_AerialViewExtTooltip = "View_AerialViewExtTooltip";
        public const string View_PrototypesExtTooltip = "View_PrototypesExtTooltip";
        public const string View_NamedViewsExtTooltip = "View_NamedViewsExtTooltip";
        public const string View_PropertyGridCustomizationsExtTooltip = "View_PropertyGridCustomizationsExtTooltip";
        public const string View_RefreshExtTooltip = "View_RefreshExtTooltip";
        public const string View_DockingWindowsExtTooltip = "View_DockingWindowsExtTooltip";
        public const string View_TerrainModelsExtTooltip = "View_TerrainModelsExtTooltip";
        /// <summary>
        /// Zoom_NextPreviousExtTooltip is a third key of its own, distinct from Zoom_NextExtTooltip
        /// and Zoom_PreviousExtTooltip, not a combination of them.
        /// </summary>
        public const string Zoom_PanExtTooltip = "Zoom_PanExtTooltip";
        public const string Zoom_ExtentsExtTooltip = "Zoom_ExtentsExtTooltip";
        public const string Zoom_WindowExtTooltip = "Zoom_WindowExtTooltip";
        public const string Zoom_RealtimeExtTooltip = "Zoom_RealtimeExtTooltip";
        public const string Zoom_InExtTooltip = "Zoom_InExtTooltip";
        public const string Zoom_ToSelectionExtTooltip = "Zoom_ToSelectionExtTooltip";
        public const string Zoom_NextPreviousExtTooltip = "Zoom_NextPreviousExtTooltip";
        public const string Zoom_PreviousExtTooltip = "Zoom_PreviousExtTooltip";
        public const string Zoom_OutExtTooltip = "Zoom_OutExtTooltip";
        public const string Zoom_CenterExtTooltip = "Zoom_CenterExtTooltip";
        public const string Zoom_NextExtTooltip = "Zoom_NextExtTooltip";
        public const string Tools_ActiveTopologySelectionExtTooltip = "Tools_ActiveTopologySelectionExtTooltip";
        public const string Tools_ModelBuilderExtTooltip = "Tools_ModelBuilderExtTooltip";
        public const string Tools_ScenarioComparisonExtTooltip = "Tools_ScenarioComparisonExtTooltip";
        public const string Tools_TRexExtTooltip = "Tools_TRexExtTooltip";
        public const string Tools_LoadBuilderExtTooltip = "Tools_LoadBuilderExtTooltip";
        public const string Tools_ThiessenPolygonExtTooltip = "Tools_ThiessenPolygonExtTooltip";
        public const string Tools_DesignStandardsExtTooltip = "Tools_DesignStandardsExtTooltip";
        public const string Tools_BatchPipeSplitExtTooltip = "Tools_BatchPipeSplitExtTooltip";
        public const string Tools_BranchLabelingExtTooltip = "Tools_BranchLabelingExtTooltip";
        /// <summary>
        /// No Ext appears in this key, in name or value; it ends in Tooltip alone.
        /// </summary>
        public const string Tools_SubnetworkViewerTooltip = "Tools_SubnetworkViewerTooltip";
        public const string Tools_BatchMorphExtTooltip = "Tools_BatchMorphExtTooltip";
        public const string Tools_HyperlinksExtTooltip = "Tools_HyperlinksExtTooltip";
        public const string Tools_UserDataExtensionsExtTooltip = "Tools_UserDataExtensionsExtTooltip";
        public const string Tools_CustomizeExternalToolsExtTooltip = "Tools_CustomizeExternalToolsExtTooltip";
        public const string Manage_CompactDatabaseExtTooltip = "Manage_CompactDatabaseExtTooltip";
        /// <summary>
        /// Manage_CopyResultsToHydModlDirExtTooltip and Manage_CopyResultsFromHydModDirExtTooltip
        /// abbreviate the directory part differently, and each value repeats its identifier letter
        /// for letter. The two therefore cannot be derived from one another by swapping To and
        /// From.
        /// </summary>
        public const string Manage_CopyResultsToHydModlDirExtTooltip = "Manage_CopyResultsToHydModlDirExtTooltip";
        public const string Manage_SynchronizeDrawingExtTooltip = "Manage_SynchronizeDrawingExtTooltip";
        public const string Manage_UpdateDatabaseCacheExtTooltip = "Manage_UpdateDatabaseCacheExtTooltip";
        public const string Manage_CopyResultsFromHydModDirExtTooltip = "Manage_CopyResultsFromHydModDirExtTooltip";
        public const string Analysis_StatisticsExtTooltip = "Analysis_StatisticsExtTooltip";
        public const string Tools_GISIDsTableExtTooltip = "Tools_GISIDsTableExtTooltip";
        public const string Tools_DeletedGISIDsTableExtTooltip = "Tools_DeletedGISIDsTableExtTooltip";
        public const string Components_SCADASignalsExtTooltip = "Components_SCADASignalsExtTooltip";
        public const string Analysis_TotalizingFlowMetersExtTooltip = "Analysis_TotalizingFlowMetersExtTooltip";
        public const string Analysis_SystemHeadCurvesExtTooltip = "Analysis_SystemHeadCurvesExtTooltip";
        public const string Analysis_HydrantFlowCurvesExtTooltip = "Analysis_HydrantFlowCurvesExtTooltip";
        public const string Analysis_PumpCombinationCurvesExtTooltip = "Analysis_PumpCombinationCurvesExtTooltip";
        public const string Results_TimeSeriesFieldDataExtTooltip = "Results_TimeSeriesFieldDataExtTooltip";
        public const string Analysis_BatchComputeExtTooltip = "Analysis_BatchComputeExtTooltip";
        public const string Compute_PostCalculationProcessExtTooltip = "Compute_PostCalculationProcessExtTooltip";
        public const string Layout_SelectExtTooltip = "Layout_SelectExtTooltip";
        public const string Layout_LayoutElementExtTooltip = "Layout_LayoutElementExtTooltip";
        /// <summary>
        /// The three Palette keys join their prefix without an underscore, and their values repeat
        /// that joined spelling.
        /// </summary>
        public const string PaletteNonDomainElementsBorderExtTooltip = "PaletteNonDomainElementsBorderExtTooltip";
        public const string PaletteNonDomainElementsTextExtTooltip = "PaletteNonDomainElementsTextExtTooltip";
        public const string PaletteNonDomainElementsLineExtTooltip = "PaletteNonDomainElementsLineExtTooltip";
        public const string Edit_SelectAllExtTooltip = "Edit_SelectAllExtTooltip";
        public const string Edit_ClearSelectionExtTooltip = "Edit_ClearSelectionExtTooltip";
        public const string Edit_InvertSelectionExtTooltip = "Edit_InvertSelectionExtTooltip";
        public const string Edit_ClearHighlightExtTooltip = "Edit_ClearHighlightExtTooltip";
        /// <summary>
        /// Select_ByElementLabel and Select_ByAttributeLabel end in Label, not ExtTooltip, yet sit
        /// among the tooltip keys; their values equal their names like every other member here.
        /// </summary>
        public const string Select_ByElementLabel = "Select_ByElementLabel";
        public const string Select_ByAttributeExtTooltip = "Select_ByAttributeExtTooltip";
        public const string Select_ByAttributeLabel = "Select_ByAttributeLabel";
        public const string Report_ElementFlexTableExtTooltip = "Report_ElementFlexTableExtTooltip";
        public const string Report_CustomReportExtTooltip = "Report_CustomReportExtTooltip";
        public const string Report_ScenarioSummaryExtTooltip = "Report_ScenarioSummaryExtTooltip";
        public const string Report_HydraulicModelInventoryExtTooltip = "Report_HydraulicModelInventoryExtTooltip";
        public const string Report_PressurePipeInventoryExtTooltip = "Report_PressurePipeInventoryExtTooltip";
        public const string View_ResetWorkspaceExtTooltip = "View_ResetWorkspaceExtTooltip";
        public const string Tools_OptionsExtTooltip = "Tools_OptionsExtTooltip";
        /// <summary>
        /// This key uses the plural Reports_ prefix where its neighbours use Report_; the prefix is
        /// only part of the text, so Reports_OptionsExtTooltip and Tools_OptionsExtTooltip above
        /// are separate keys.
        /// </summary>
        public const string Reports_OptionsExtTooltip = "Reports_OptionsExtTooltip";
        public const string Report_ConduitPressurePipeInventoryExtTooltip = "Report_ConduitPressurePipeInventoryExtTooltip";
        /// <summary>
        /// From here several keys drop the underscore after the prefix (ReportProjectInventory, the
        /// Tools change tracking keys, the CONNECT keys), and each value keeps the same joined
        /// form.
        /// </summary>
        public const string ReportProjectInventoryExtTooltip = "ReportProjectInventoryExtTooltip";
        public const string ToolsChangeLogExtTooltip = "ToolsChangeLogExtTooltip";
        public const string ToolsTrackChangesExtTooltip = "ToolsTrackChangesExtTooltip";
        public const string ToolsDefaultChangeTrackingExtTooltip = "ToolsDefaultChangeTrackingExtTooltip";
        public const string ToolsTrackChangesLockExtTooltip = "ToolsTrackChangesLockExtTooltip";
        public const string CONNECTAssociateProjectMenuExtTooltip = "CONNECTAssociateProjectMenuExtTooltip";
        public const string CONNECTDisassociateProjectMenuExtTooltip = "CONNECTDisassociateProjectMenuExtTooltip";
        public const string CONNECTPersonalPortalMenuExtTooltip = "CONNECTPersonalPortalMenuExtTooltip";
        public const string CONNECTProjectPortalMenuExtTooltip = "CONNECTProjectPortalMenuExtTooltip";
        public const string CONNECTProjectOptionsExtTooltip = "CONNECTProjectOptionsExtTooltip";
        public const string File_NewFromSeedExtTooltip = "File_NewFromSeedExtTooltip";
        /// <summary>
        /// The capital T in ExtToolTip is part of the value too, so a case-sensitive lookup for
        /// ExtTooltip would not match this key.
        /// </summary>
        public const string File_SaveToSeedExtToolTip = "File_SaveToSeedExtToolTip";
        public const string File_ExportDXFExtTooltip = "File_ExportDXFExtTooltip";
        public const string File_ExportSubmodelExtTooltip = "File_ExportSubmodelExtTooltip";
        /// <summary>
        /// File_PublishIModelExtTooltip and File_PublishMapIModelExtTooltip differ only by Map, so
        /// they are separate strings.
        /// </summary>
        public const string File_PublishIModelExtTooltip = "File_PublishIModelExtTooltip";
        public const string File_PublishMapIModelExtTooltip = "File_PublishMapIModelExtTooltip";
        public const string File_ExportFlexTablesExtTooltip = "File_ExportFlexTablesExtTooltip";
        public const string File_ImportSubmodelsExtTooltip = "File_ImportSubmodelsExtTooltip";
        public const string View_ZoomSettingsExtTooltip = "View_ZoomSettingsExtTooltip";
        /// <summary>
        /// This is the last key; any key added after it keeps the pattern only if its value equals
        /// its name.
        /// </summary>
        public const string View_ShowZoomToolbarExtTooltip = "View_ShowZoomToolbarExtTooltip";
    }
}

namespace Syrofen.Support.User
{
	/// <summary>
	/// The numbers rise with severity, so comparisons such as level &gt;= Warning depend on this
	/// order.
	/// </summary>
	public enum NotificationLevel
	{
		Status = 0,
		Information = 1,
		Warning = 2,
		Error = 3,


		// A level of its own that validation reports.
		Caution = 4,
		// The storm engine's input validation (100): an error that ends a run (outside a validation pass).
		FatalError = 5,
        // Members that 076's input creators and validation name.
        ENotificationTypeConsoleError = 76000,
        Exception = 76001,
        Mid = 76002,
        HighWarning = 76003,
        // The level 076's SewerGEMS pressure pipe validation gives values outside the recommended range.
        Normal = 76004,
        // Kinds the SWMM input builder (107) names.
        Major = 10701,
        // The level at which 176's MDX import reports an MDX value it could not map.
        Alert = 17600,
        // No notification: 204's notification panel shows no icon for it.
        None = 20450
    }


	public struct UserNotificationFieldNames
	{
		public const string MessageId = "MessageId";
		public const string ElementId = "ElementId";
		public const string Label = "Label";
		public const string ElementType = "ElementType";
		public const string HelpId = "HelpId";
		/// <summary>
		/// The stored field name is "Level", not the member name, so code that reads records by
		/// this constant must keep this exact spelling.
		/// </summary>
		public const string NotificationLevel = "Level";
		public const string MessageKey = "MessageKey";
		public const string SourceKey = "SourceKey";
		public const string ScenarioId = "ScenarioId";
		public const string TimeStepIndex = "TimeStepIndex";
	}

	
	/// <summary>
	/// Each prompt has a fixed number. Add new keys at the next unused value (43) rather than
	/// renumbering or reusing one, so existing names keep their numbers.
	/// </summary>
	public enum PromptKey
	{
		// No prompt; a stored response under it is not kept.
		Undefined = -1,
		SaveNewerSchema = 0,
		AttachIsolationValve = 1,
		AutoUpdateIsoValveGeometry = 2,
		UseUnitandDemandControlCenter = 3,
		UseDemandControlCenter = 4,
		Skelebrator_SmartPipeRemoval = 5,
		IDFStormEventsExportToLibrary = 6,
		BatchUpdateConduitDescriptions = 7,
		DarwinAdjustmentGroupExported = 8,
		ScenarioCreator = 9,
		ClearUndoForSubmodelImport = 10,
		ClearUndoForModelBuilder = 11,
		TransientResultsViewer = 12,
		DeleteConfirmationPrompt = 13,
		UseInflowControlCenter = 14,
		UseSanitaryInflowControlCenter = 15,
		UseSanitaryLoadsControlCenter = 16,
		OpenUnfilteredFlexTable = 17,
		SchedulerDimensionality = 18,
		SchedulerRepresentativeScenarioNotCalculated = 19,
		ComputeSingleFlushingEvent = 20,
		OverrideInvalidMorph = 21,
		OverrideInvalidLinkSplit = 22,
		OverrideInvalidReconnectStart = 23,
		OverrideInvalidReconnectStop = 24,
		MDBsToBeConvertedToSQLite = 25,
		LogicalControlsStormSewerNote = 26,
		WildcardsChangedWithSQLite = 27,
		ClearUndoForBatchMorph = 28,
		UseConventionalEventQuickEdit = 29,
		SCADAInitialSettingsImportWarning = 30,
		ParallelFireFlowCalculationsOptionInformation = 31,
		LayoutTapsWithoutAttachingToInvalidLinks = 32,
		FlushingReportOverflowingValves = 33,
		ImportControls = 34,
		CandidateElementsToCloseReRunQuery = 35,
		UpdateDatabaseCaches = 36,
		CONNECTProjectAssociation = 37,
		AddMyFlexTablesMessage = 38,
		CONNECTProjectAssociationAdv = 39,
		UseGISIDControlCenter = 40,
		UseDeletedGISIDTable = 41,
        SaveToPackage = 42,
        // The scenario comparison's (191) confirmation before it deletes a comparison or its results.
        ScenarioDeleteResultsConfirm = 43,
		PreserveDeletedGISIDsQuestion = 44,
		UpdateDatabaseCaches_AreYouSurePrompt = 45,
		PackageComplete = 46, // the drawing window's "package saved, open its folder?" (141)
		// The logical controls editor's "import controls?" question (217).
		Prompt_ImportControls = 303,
		// The storm-sewer control centers' "open for the selection?" questions (202's inflow, sanitary
		// inflow and sanitary load control center actions).
		InflowControlCenterPrompt = 20220,
		InflowControlCenterPromptSanitary = 20221,
		RelaunchSanitaryInflowControlCenter = 20222,
		RelaunchSanitaryLoadsControlCenter = 20223,
		// The name the batch morph tool (217) uses for the "clear the undo history?" question; points at it.
		Question_BatchMorphResetUndoLimit = ClearUndoForBatchMorph,
		// The water domain manager's (217) "attach the link to the pipe?" question when taps are laid out.
		AttachLink = 217001,
	}
	
	
	/// <summary>
	/// These values line up one to one with NotificationLevel (0 to 3). An integer cast between the
	/// two enums keeps its meaning only while both keep the same numbering.
	/// </summary>
	public enum StatusMessageTypes
	{
		Message = 0,
		Info = 1,
		Warning = 2,
		Error = 3,
	}

	public struct SourceKeys
	{
		public const string PreCalculation = "PreCalculationSource";
		public const string ProjectFile = "ProjectFileSource";
		public const string HydraulicsValidation = "HydraulicsValidationSource";
		public const string HydrologyValidation = "HydrologyValidationSource";
		public const string SwmmValidation = "SwmmValidationSource";
		public const string HydraulicResults = "HydraulicResults";
		public const string SwmmImportValidation = "SwmmImportValidation";
		public const string SewerCADImportValidation = "SewerCADImportValidation";
		/// <summary>
		/// The value spells "GEMs" with a lower-case "s", unlike the member name. String matches
		/// are case-sensitive unless a comparer says otherwise, so the value must stay as written.
		/// </summary>
		public const string SewerGEMSImportValidation = "SewerGEMsImportValidation";
		public const string StormCADImportValidation = "StormCADImportValidation";
		public const string IdahoCalcWarnings = "IdahoCalcWarnings";
		public const string IdahoInputValidation = "IdahoInputValidation";
		/// <summary>
		/// Several keys store a value that differs from the member name, as here. The string, not
		/// the name, is what identifies a source, so renaming a member is harmless but editing a
		/// value changes which messages match.
		/// </summary>
		public const string PressureEngineCalcError = "PressureEngineSource";
		public const string MSXEngineCalcError = "MSXEngineSource";
		public const string GenericEngineCalcError = "GenericEngineSource";
		public const string CalibratorEngineCalcError = "CalibratorEngineCalcError";
		public const string DesignerEngineCalcError = "DesignerEngineCalcError";
		public const string PressureEngineStatusMessages = "PressureEngineStatusMessages";
		public const string HammerEngineCalcError = "HammerEngineCalcError";
		public const string MontanaEngineValidation = "MontanaEngineValidation";
		public const string LandXmlExportInfo = "LandXmlExportInfo";
		public const string SchedulerEngineCalcError = "SchedulerEngineCalcError";
		public const string BerlinEngineMessage = "BerlinEngineMessage";
		public const string EnergyAggregationCalcError = "EnergyAggregationCalcError";
		public const string AlertMessageHandlingError = "AlertMessageHandlingError";
		public const string AlarmMessageHandlingError = "AlarmMessageHandlingError";
		public const string CatchmentDelineation = "CatchmentDelineation";
		public const string WinDes = "WinDesSourceKey";
	}
}

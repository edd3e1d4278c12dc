/*
 * Declares string constants that serve as lookup keys, all public consts on one struct, and a
 * static method that turns a numeric domain element type into one of those keys. Many constants
 * are aliases: members with different names hold identical text, and many names differ from their
 * values. The value, not the name, decides which key a caller gets. The method casts its integer
 * argument to the domain enum and switches on it. It returns a key declared above for each listed
 * element type and the blank key for anything else; nothing is stored between calls and no call
 * order is needed.
 */
namespace Syrofen.Framework.Windows.Forms.Resources
{
    /// <summary>
    /// The struct holds only const fields and one static method, so it has no instance state: a
    /// default instance carries nothing, and every member is reached through the type name. C#
    /// copies each const value into any assembly that refers to it when that assembly is compiled.
    /// A changed value here therefore reaches other assemblies only after they are rebuilt, and
    /// until then they keep comparing against the old text.
    /// </summary>
    public struct StandardGraphicResourceNames
    {
        /// <summary>
        /// Name and value differ here: Action holds "logicalcontrolaction", the same text as
        /// LogicalControlAction further down, so both names give one key. Because the two are equal
        /// constant strings, they cannot both be case labels in one switch over a string; C#
        /// rejects that as a duplicate label.
        /// </summary>
        public const string Action = "logicalcontrolaction";
        public const string ActiveDTM = "activedtm";
        public const string ActiveTopologySelection = "activetopologyselection";
        /// <summary>
        /// Unlike most values in this struct, this one keeps capital letters. Under ordinal
        /// comparison "AddColumn" and "addcolumn" are different strings, so any literal copy of
        /// this key has to match its casing letter for letter. RemoveColumn further down is written
        /// the same way.
        /// </summary>
        public const string AddColumn = "AddColumn";
        public const string AddWaypoint = "addwaypoint";
        public const string AerialView = "aerialview";
        public const string AirValve = "airvalve";
        public const string AfterDraw = "afterdraw";
        public const string Alerts = "alerts";
        /// <summary>
        /// The singular name holds the plural text "alternatives", while the member actually named
        /// Alternatives a few lines below holds "alternativetype". Choosing between the two by
        /// their names alone gives the other key.
        /// </summary>
        public const string Alternative = "alternatives";
        public const string AlternativeCurrent = "currentalternative";
        public const string AlternativeInherited = "inheritedalternative";
        public const string AlternativeLocal = "localalternative";
        public const string AlternativeMerge = "alternativemerge";
        public const string AlternativeSame = "alternativesame";
        /// <summary>
        /// Alternatives and AltervativeType on the next line both hold "alternativetype", so they
        /// are one key under two names. Editing only one of them would split the pair into two
        /// different keys.
        /// </summary>
        public const string Alternatives = "alternativetype";
        public const string AltervativeType = "alternativetype";
        public const string AnimationCamera = "animationcamera";
        public const string AnimationControl = "animationcontrol";
        public const string AnimationControlHAMMER = "animationcontrolhammer";
        public const string AnimationPause = "animationpause";
        /// <summary>
        /// The animation commands come in pairs whose second member appends "disabled" to the
        /// first, for example "animationplay" and "animationplaydisabled". Nothing in this struct
        /// derives one from the other, so each state has its own constant.
        /// </summary>
        public const string AnimationPauseDisabled = "animationpausedisabled";
        public const string AnimationPlay = "animationplay";
        public const string AnimationPlayDisabled = "animationplaydisabled";
        public const string AnimationPlayFull = "animationplayfull";
        public const string AnimationPlayFullDisabled = "animationplayfulldisabled";
        public const string AnimationPlayStep = "animationplaystep";
        public const string AnimationPlayStepDisabled = "animationplaystepdisabled";
        public const string AnimationReverse = "animationreverse";
        public const string AnimationReverseDisabled = "animationreversedisabled";
        public const string AnimationReverseFull = "animationreversefull";
        public const string AnimationReverseFullDisabled = "animationreversefulldisabled";
        public const string AnimationReverseStep = "animationreversestep";
        public const string AnimationReverseStepDisabled = "animationreversestepdisabled";
        public const string Annotation = "annotation";
        /// <summary>
        /// Many keys have a twin that ends in a bare "x", as "annotation" and "annotationx" here.
        /// They are separate strings, and the element-type mapping at the end of the struct returns
        /// only forms without that trailing letter.
        /// </summary>
        public const string AnnotationX = "annotationx";
        public const string Aquifer = "aquifer";
        public const string Arrow = "arrow";
        public const string Aspect = "aspect";
        public const string AssignTapsToLinks = "assigntapstolinks";
        public const string BackgroundLayer = "backgroundlayer";
        public const string BackgroundLayers = "backgroundlayers";
        public const string BackgroundLayerX = "backgroundlayerx";
        public const string BatchGutterX = "batchgutterx";
        public const string BatchMorph = "batchmorph";
        public const string BatchRun = "batchrun";
        public const string Be = "be";
        public const string Bentley16 = "bentley16";
        public const string Bentley32 = "bentley32";
        public const string BentleyInstitute = "bentleyinstitute";
        public const string BingMaps = "bingmaps";
        /// <summary>
        /// Blank holds "blankicon", which the element-type mapping below returns from its default
        /// branch for any type it does not list. Transparent further down holds the same text, so
        /// either name yields that fallback key.
        /// </summary>
        public const string Blank = "blankicon";
        public const string BlankLines = "blanklines";
        public const string BookInstall = "bookinstall";
        /// <summary>
        /// The name says Large while the value ends in "32". UserDataExtensionsLarge further down
        /// does the same with "udx32", so the word Large in a name does not appear in its value.
        /// </summary>
        public const string BookInstallLarge = "bookinstall32";
        public const string Border = "border";
        public const string BranchLabeling = "branchlabeling";
        public const string Browse = "browse";
        /// <summary>
        /// CADGISStyleToggle and DrawingStyle further down both hold "cadgisstyle", so the toggle
        /// and the style entry resolve to the same key.
        /// </summary>
        public const string CADGISStyleToggle = "cadgisstyle";
        public const string CalculationOptions = "calculationoptions";
        public const string CalculationOptionsCurrent = "calculationoptionscurrent";
        public const string CalculationOptionsSame = "calculationoptionssame";
        public const string Cascade = "cascade";
        public const string Catchbasin = "catchbasin";
        public const string CatchbasinX = "catchbasinx";
        public const string Catchment = "catchment";
        // The storm-sewer program's own icon (227's window and start), shipped in its SyrofenResources.
        public const string MelrevikIcon = "MelrevikIcon";
        public const string CatchmentX = "catchmentx";
        /// <summary>
        /// The value drops the word Change: ChangeDataSource gives "datasource", so a search for
        /// "changedatasource" finds nothing.
        /// </summary>
        public const string ChangeDataSource = "datasource";
        public const string Channel = "channel";
        public const string ChannelX = "channelx";
        public const string CheckAll = "checkall";
        public const string CheckValve = "checkvalve";
        public const string CheckValveX = "checkvalvex";
        public const string Clear = "clear";
        public const string ClearHighlight = "clearhighlight";
        public const string ClearSelection = "clearselection";
        public const string ClearWaypoints = "clearwaypoints";
        public const string Climatology = "climatology";
        public const string Close = "close";
        public const string CloseAll = "closeall";
        public const string Cn = "cn";
        /// <summary>
        /// The word Arrow in the name is not in the value: CollapseArrow is "collapse" and
        /// ExpandArrow further down is "expand". CollapseAll and ExpandAll keep their full words as
        /// "collapseall" and "expandall".
        /// </summary>
        public const string CollapseArrow = "collapse";
        public const string CollapseAll = "collapseall";
        public const string ColorCoding = "colorcoding";
        public const string ColorCodingInitialize = "colorcodinginitialize";
        public const string ColorCodingPressed = "colorcodingpressed";
        public const string ColorCodingRamp = "colorcodingramp";
        public const string ColorCodingX = "colorcodingx";
        public const string CommonFieldsFolder = "commonfieldsfolder";
        public const string CompactDatabase = "compactdatabase";
        public const string CompositeOutletStructure = "compositeoutletstructure";
        public const string Compute = "compute";
        public const string ComputeQuick = "computequick";
        public const string ComputeCenter = "computecenter";
        public const string ComputeHydrology = "computehydrology";
        /// <summary>
        /// ComputeManual holds "externaltool", the same text as ExternalTool further down, so the
        /// two names share one key even though they share no word.
        /// </summary>
        public const string ComputeManual = "externaltool";
        /// <summary>
        /// Condition holds "logicalcontrolcondition", identical to LogicalControlCondition further
        /// down, just as Action pairs with LogicalControlAction.
        /// </summary>
        public const string Condition = "logicalcontrolcondition";
        public const string Conduit = "conduit";
        public const string ConduitControlStructures = "conduitcontrolstructure";
        public const string CONNECT = "connect";
        public const string CONNECTSignedIn = "connectsignedin";
        public const string CONNECTAdvisor = "connectadvisor";
        public const string CONNECTAssociate = "connectassociateproject";
        public const string CONNECTDisassociate = "connectdisassociateproject";
        public const string CONNECTProjectPortal = "connectprojectportal";
        public const string CONNECTPersonalPortal = "connectpersonalportal";
        public const string Constituent = "constituent";
        public const string ConstituentSynced = "constituentsynced";
        public const string ContourTipWindow = "contourtipwindow";
        public const string Contours = "contours";
        /// <summary>
        /// ControlOverrides and its disabled twin keep capitals in their values. Their suffix is
        /// therefore "Disabled", while the lowercase animation pairs above use "disabled", and the
        /// two spellings are different strings under ordinal comparison.
        /// </summary>
        public const string ControlOverrides = "ControlOverrides";
        public const string ControlOverridesDisabled = "ControlOverridesDisabled";
        public const string ControlRoom = "controlroom";
        public const string ControlRoom32 = "controlroom32";
        public const string ControlSet = "controlset";
        public const string Copy = "copy";
        public const string CopyInitialConditions = "copyinitialconditions";
        public const string CopyWorksheetData = "copyworksheetdata";
        /// <summary>
        /// The value carries a trailing "16" that the name lacks. GraphManager ("graphmanager16"),
        /// Mesh2D ("mesh2d16") and Scenario ("scenarios16") follow the same pattern, while Mesh2D32
        /// and Scenarios32 end their values in "32".
        /// </summary>
        public const string CriticalStormAnalysis = "criticalstormanalysis16";
        public const string Criticality = "criticality";
        public const string CrossSection = "crosssection";
        public const string CrossSectionX = "crosssectionx";
        public const string CrossSectionDialog = "crosssectiondialog";
        public const string Culvert = "culvert";
        public const string CulvertCatalog = "culvertcatalog";
        public const string CulvertCatalogSynced = "culvertcatalogsynced";
        public const string CurveNumber = "curvenumber";
        public const string Customer = "customer";
        public const string Customers = "customers";
        public const string CustomerExternalDataTable = "customerexternaldatatable";
        public const string Customizations = "customizations";
        public const string CustomizationsActive = "customizationsactive";
        public const string CustomizationsCurrent = "customizationscurrent";
        public const string CustomizationsGroup = "customizationsgroup";
        public const string CustomizationsProtected = "customizationsprotected";
        public const string CustomReport = "customreport";
        public const string Cut = "cut";
        public const string DarwinCalibrator = "darwincalibrator";
        public const string DarwinDesigner = "darwindesigner";
        public const string DarwinScheduler = "darwinscheduler";
        public const string DataTable = "datatable";
        public const string Delete = "delete";
        public const string Demand = "demand";
        /// <summary>
        /// DemandAdjustments, DemandAdjustments2 and their disabled forms keep capitals, so
        /// "DemandAdjustments2" must be copied exactly and would not equal "demandadjustments2"
        /// under ordinal comparison.
        /// </summary>
        public const string DemandAdjustments = "DemandAdjustments";
        public const string DemandAdjustments2 = "DemandAdjustments2";
        public const string DemandAdjustmentsDisabled = "DemandAdjustmentsDisabled";
        public const string DemandAdjustmentsDisabled2 = "DemandAdjustmentsDisabled2";
        public const string DemandSynced = "demandsynced";
        public const string DemandControlCenter = "demandcontrolcenter";
        public const string DesignStudy = "darwindesigner";
        public const string DesignConstraints = "designconstraints";
        public const string DesignStandards = "designstandards";
        /// <summary>
        /// Both the capitals and the "16" suffix belong to this value, "DesignStandardsCompute16".
        /// DesignStandardsCompute32 further down uses the same casing with "32".
        /// </summary>
        public const string DesignStandardsCompute = "DesignStandardsCompute16";
        /// <summary>
        /// DetailedReport holds "results", the same text as Results further down, while
        /// DetailedSummary holds "detailedsummary". The report and the summary therefore use
        /// different keys despite their similar names.
        /// </summary>
        public const string DetailedReport = "results";
        public const string DetailedSummary = "detailedsummary";
        public const string DGISIDTable = "dgisidtable";
        public const string DialogLauncher = "DialogLauncher";
        public const string DimensionlessUnitHydrograph = "dimensionlessunithydrograph";
        public const string DimensionlessUnitHydrographSynced = "dimensionlessunithydrographsynced";
        public const string DischargeToAtomsphere = "dischargetoatomsphere";
        public const string DischargeToAtomsphereX = "dischargetoatomspherex";
        public const string Done = "done";
        public const string DOTReport = "dotreport";
        public const string DownstreamArrow = "downstreamarrow";
        public const string DrainageMaster = "drainagemaster";
        public const string DrawingStyle = "cadgisstyle";
        public const string DropDown = "dropdown";
        public const string DropDown_Small = "dropdown_small";
        /// <summary>
        /// DTM and InactiveDTM further down both hold "dtm", while ActiveDTM holds "activedtm".
        /// Only the active state has its own key; the inactive state shares the plain one.
        /// </summary>
        public const string DTM = "dtm";
        public const string DTMTraceFlowDownstream = "dtmtraceflowdownstream";
        public const string Duplicate = "duplicate";
        public const string DuplicateWorksheetData = "duplicateworksheetdata";
        public const string DXF = "dxf";
        public const string Edit = "edit";
        public const string ElementDetails = "elementdetails";
        public const string ElementSymbology = "elementsymbology";
        public const string Ellipsis = "ellipsis";
        public const string EnergyAggregation = "energyaggregation";
        public const string EnergyCosts = "energycosts";
        /// <summary>
        /// The closed state reuses the plain key: EnergyCosts and EnergyCostsClosed both hold
        /// "energycosts", and only EnergyCostsOpen adds a suffix. Folder and FolderClosed further
        /// down pair the same way on "folderclosed".
        /// </summary>
        public const string EnergyCostsClosed = "energycosts";
        public const string EnergyCostsOpen = "energycostsopen";
        public const string EnergyPricing = "energypricing";
        public const string EngineeringLibraries = "engineeringlibraries";
        /// <summary>
        /// The member names in this group are written EngineeringLibary while their values read
        /// "engineeringlibrary", "engineeringlibraryclosed" and so on. A text search for a value
        /// therefore does not find the names, and the reverse is also true.
        /// </summary>
        public const string EngineeringLibary = "engineeringlibrary";
        public const string EngineeringLibaryClosed = "engineeringlibraryclosed";
        public const string EngineeringLibaryLocked = "engineeringlibrarylocked";
        public const string EngineeringLibaryOpen = "engineeringlibraryopen";
        /// <summary>
        /// EngineeringLibraryType holds the plural "engineeringlibraries", the same text as
        /// EngineeringLibraries, not the singular "engineeringlibrary" its name suggests.
        /// </summary>
        public const string EngineeringLibraryType = "engineeringlibraries";
        public const string EngineeringReference = "engineeringreference";
        public const string EngineeringReferenceCurrent = "engineeringreferencecurrent";
        public const string EngineeringReferenceX = "engineeringreferencex";
        /// <summary>
        /// The value drops the word Symbol: ErrorSymbol is "error" and its shortcut form is
        /// "errorshortcut". InformationSymbol and WarningSymbol further down build their keys the
        /// same way, and the information key adds an "informationinactive" form.
        /// </summary>
        public const string ErrorSymbol = "error";
        public const string ErrorSymbolShortcut = "errorshortcut";
        public const string Evaporation = "evaporation";
        public const string Exclude = "exclude";
        public const string ExecutiveSummary = "executivesummary";
        public const string ExpandArrow = "expand";
        public const string Export = "export";
        /// <summary>
        /// ExternalReferencesView and ViewExternalReferences further down both hold
        /// "viewexternalreferences". The word order of this member's name differs from its value.
        /// </summary>
        public const string ExternalReferencesView = "viewexternalreferences";
        public const string ExternalTool = "externaltool";
        public const string ExtremePressuresHeadsReport = "extremepressuresheadsreport";
        public const string ExpandAll = "expandall";
        /// <summary>
        /// ExtraEditCommand, Hyperlink and StickyObject all hold "hyperlink", so three names share
        /// one key. Changing any one of them alone would make it a different key from the other
        /// two.
        /// </summary>
        public const string ExtraEditCommand = "hyperlink";
        /// <summary>
        /// ExtremeFlow and ExtremeFlows both hold the plural "extremeflows", and ExtremeFlowSynced
        /// also uses the plural, "extremeflowssynced". ExtremeFlowSetup stays singular as
        /// "extremeflowsetup".
        /// </summary>
        public const string ExtremeFlow = "extremeflows";
        public const string ExtremeFlows = "extremeflows";
        public const string ExtremeFlowSetup = "extremeflowsetup";
        public const string ExtremeFlowSynced = "extremeflowssynced";
        /// <summary>
        /// Field holds "new", the same text as New and UserNotification further down, so these
        /// three names resolve to one key.
        /// </summary>
        public const string Field = "new";
        public const string FieldCommitted = "fieldcommitted";
        public const string FieldShared = "fieldshared";
        public const string FieldSharedCommitted = "fieldsharedcommitted";
        public const string Filter = "filter";
        public const string FilterOn = "filteron";
        public const string Find = "find";
        /// <summary>
        /// The "12" ending is part of both name and value. SelectByElement12 further down is the
        /// other key with that ending, and each sits beside a key without it, "find" and
        /// "selectbyelement".
        /// </summary>
        public const string Find12 = "find12";
        /// <summary>
        /// These keys start with a capital and run from Fire1 to Fire6. Fire6 also has "_256" forms
        /// here and "_32" forms later, and the underscores and casing are part of each value.
        /// </summary>
        public const string Fire1 = "Fire1";
        public const string Fire2 = "Fire2";
        public const string Fire3 = "Fire3";
        public const string Fire4 = "Fire4";
        public const string Fire5 = "Fire5";
        public const string Fire6 = "Fire6";
        public const string Fire6_256 = "Fire6_256";
        public const string Fire6_256_Disabled = "Fire6_256_Disabled";
        public const string FireFlow = "fireflow";
        public const string FireFlowReport = "fireflowreport";
        public const string FirstFlush = "firstflush";
        public const string Flextable = "flextable";
        /// <summary>
        /// The member name capitalises FlexTable while its neighbours write Flextable, but every
        /// value in this group is lowercase, here "flextabledisabled". The casing of a name does
        /// not carry into its key.
        /// </summary>
        public const string FlexTableDisabled = "flextabledisabled";
        public const string FlextableResultField = "flextableresultfield";
        public const string Flextables = "flextables";
        public const string FlextableProtected = "flextableprotected";
        public const string FlextableSharedProtected = "flextablesharedprotected";
        public const string FlextablesShared = "flextablesshared";
        public const string FlextablesMyTables = "flextablesmytables";
        public const string FlextablesMyTablesProtected = "flextablesmytablesprotected";
        public const string FlextablesMyTablesNew = "flextablesmytablesnew";
        public const string FlextablesMyTablesRoot = "flextablesmytablesroot";
        public const string FlexUnits = "flexunits";
        public const string FlexUnitsSI = "flexunitssi";
        public const string FlexUnitsUS = "flexunitsus";
        public const string FlowArrow = "flowarrow";
        public const string FlowBalance = "flowbalance";
        /// <summary>
        /// The value is the short form "fcv", with "fcvx" as its x twin. The other valve constants
        /// below use short forms too ("gpv", "pbv", "prv", "psv", "tcv"). The element-type mapping
        /// at the end returns GeneralPurposeValve for the flow control valve types, not this key.
        /// </summary>
        public const string FlowControlValve = "fcv";
        public const string FlowControlValveX = "fcvx";
        public const string Flushing = "flushing";
        public const string FlushingStudy = "flushingstudy";
        public const string FlushingResultsBrowser = "flushingresultsbrowser";
        public const string FlushingArea = "flushingarea";
        public const string FlushingConventional = "flushingconventional";
        public const string FlushingConventionalInactive = "flushingconventionalinactive";
        public const string FlushingHydrant = "flushinghydrant";
        public const string FlushingIsolationValve = "flushingisolationvalve";
        public const string FlushingIsolationValveClosed = "flushingisolationvalveclosed";
        public const string FlushingJunction = "flushingjunction";
        public const string FlushingPipeClosed = "flushingpipeclosed";
        public const string FlushingPipeOpen = "flushingpipeopen";
        public const string FlushingPipeRunPipe = "flushingpiperunpipe";
        public const string FlushingReport = "flushingreport";
        public const string FlushingReportArea = "flushingreportarea";
        public const string FlushingReportEvent = "flushingreportevent";
        public const string FlushingReportStudy = "flushingreportstudy";
        public const string FlushingUnidirectional = "flushingunidirectional";
        public const string FlushingUnidirectionalInactive = "flushingunidirectionalinactive";
        public const string FlushingValveClosed = "flushingvalveclosed";
        public const string FlushingValveOpen = "flushingvalveopen";
        public const string Folder = "folderclosed";
        public const string FolderClosed = "folderclosed";
        public const string FolderClosedInactive = "folderclosedinactive";
        public const string FolderClosedCurrent = "folderclosedcurrent";
        public const string FolderClosedX = "folderclosedx";
        public const string FolderOpen = "folderopen";
        public const string FolderOpenCurrent = "folderopencurrent";
        public const string FolderOpenX = "folderopenx";
        public const string FolderPowerMeter = "folderpowermeter";
        public const string FreezeColumn = "FreezeColumn";
        /// <summary>
        /// "gpv" is also what Valve further down holds. It is the key the element-type mapping
        /// returns for seven valve-related types.
        /// </summary>
        public const string GeneralPurposeValve = "gpv";
        public const string GeneralPurposeValveX = "gpvx";
        public const string GenerateReportPreview = "reportpreview";
        /// <summary>
        /// GenericHydrograph and GenericHydrographSynced hold the same two values as the constants
        /// further down whose names end in TabularHydrograph and TabularHydrographSynced.
        /// </summary>
        public const string GenericHydrograph = "tr55tabularhydrograph";
        public const string GenericHydrographSynced = "tr55tabularhydrographsynced";
        public const string GISIDTable = "gisidtable";
        public const string GISIDTable32 = "gisidtable32";
        public const string GlobalEdit = "globaledit";
        public const string GlobalRainfallCurve = "globalrainfallcurve";
        public const string GPVCurve = "gpvcurve";
        public const string GPVCurveSynced = "gpvcurvesynced";
        public const string Graph = "graph";
        public const string GraphManager = "graphmanager16";
        public const string GraphZoomRealTime = "graphzoomrealtime";
        public const string Gutter = "gutter";
        public const string GutterCatalog = "guttercatalog";
        public const string GutterCatalogSynced = "guttercatalogsynced";
        public const string GutterX = "gutterx";
        public const string Syrofen16 = "syrofen16";
        public const string Hammer = "hammer";
        public const string HammerWindow = "hammerwindow";
        public const string HeadwallNode = "headwall";
        public const string Help = "help";
        public const string HelpClientCareSupport = "helpclientcaresupport";
        public const string HelpClientCareUpdate = "helpserviceixdanixcom";
        public const string HelpContents = "helpcontents";
        public const string HelpHowDoI = "helphowdoi";
        public const string HelpIndex = "helpindex";
        /// <summary>
        /// HelpOnlineForums holds "helphowdoi", the same text as HelpHowDoI above, so the forums
        /// entry and the how-do-I entry share one key.
        /// </summary>
        public const string HelpOnlineForums = "helphowdoi";
        public const string HelpOnlineSupport = "helponlinesupport";
        public const string HelpReleaseNotes = "helpreleasenotes";
        public const string HelpReferenceTables = "helpreferencetables";
        public const string HelpSearch = "helpsearch";
        public const string HelpServicesCivilQuiz = "helpservicescivilquizcom";
        public const string HelpServicesContents = "helpservicescontents";
        /// <summary>
        /// HelpServiceixdaNix holds the same key as Syrofen16.
        /// </summary>
        public const string HelpServiceixdaNix = "syrofen16";
        public const string HelpServicesMultimediaCD = "helpservicesmultimediacd";
        public const string HelpTechSupport = "helptechsupport";
        public const string HelpTraining = "helptraining";
        public const string HelpTutorials = "helptutorials";
        /// <summary>
        /// The value is "helpcheckupdates", not a lowercase copy of the member name.
        /// </summary>
        public const string HelpUpdateFromSyrofen = "helpcheckupdates";
        public const string HelpUsingApp = "helpusingapp";
        public const string HelpWelcomeDialog = "helpwelcomedialog";
        public const string Hide = "hide";
        public const string HighlightResults = "highlightresults";
        public const string HorizontalTile = "horizontaltile";
        public const string Hydrant = "hydrant";
        public const string HydrantX = "hydrantx";
        public const string HydrantFlowCurve = "hydrantflowcurve";
        public const string HydraulicReviewer = "hydraulicreview";
        public const string Hydrograph = "hydrograph";
        public const string HydroTank = "hydrotank";
        public const string HydroTankX = "hydrotankx";
        public const string Hyperlink = "hyperlink";
        public const string Import = "import";
        public const string IconView = "icons";
        /// <summary>
        /// InactiveDTM reuses "dtm", the same value as DTM. See the note on DTM for how it pairs
        /// with ActiveDTM.
        /// </summary>
        public const string InactiveDTM = "dtm";
        public const string InflowControlCenter = "inflowcontrolcenter";
        public const string InformationSymbol = "information";
        public const string InformationSymbolInactive = "informationinactive";
        public const string InformationSymbolShortcut = "informationshortcut";
        /// <summary>
        /// The value is plural, "initialconditionscalculations", though the name is singular. The
        /// neighbouring InitialConditionsCalcSummary and InitialConditionsCopy hold lowercase
        /// copies of their names.
        /// </summary>
        public const string InitialConditionsCalculation = "initialconditionscalculations";
        public const string InitialConditionsCalcSummary = "initialconditionscalcsummary";
        public const string InitialConditionsCopy = "initialconditionscopy";
        public const string Inlet = "inlet";
        public const string Interpolate = "interpolate";
        public const string InvertSelection = "invertselection";
        /// <summary>
        /// IrregularEditor holds "irregularworksheet", while WorksheetIrregular further down holds
        /// "worksheetirregular". The same two words in opposite order give two different keys.
        /// </summary>
        public const string IrregularEditor = "irregularworksheet";
        public const string Isolate = "isolate";
        public const string IsolationValve = "isolationvalve";
        public const string IsolationValveX = "isolationvalvex";
        /// <summary>
        /// The value shortens the name to "isovalvetopipe" instead of being a lowercase copy of
        /// IsolationValveToPipe.
        /// </summary>
        public const string IsolationValveToPipe = "isovalvetopipe";
        public const string JunctionChamber = "junctionchamber";
        public const string JunctionChamberX = "junctionchamberx";
        public const string LandUse = "landuse";
        public const string LateralPipe = "lateralpipe";
        public const string Layout = "layout";
        public const string LicenseManagement = "licensemanagement";
        public const string LID = "lid";
        /// <summary>
        /// LID holds lowercase "lid", but LIDSynced keeps capitals in "LIDSynced". The other synced
        /// keys here are lowercase, such as "pumpcurvesynced", so this one has to be copied with
        /// its casing.
        /// </summary>
        public const string LIDSynced = "LIDSynced";
        public const string Line = "line";
        public const string LinearAreaValve = "linearareavalve";
        public const string LinearAreaValveX = "linearareavalvex";
        public const string ListView = "listview";
        public const string LoadBuilder = "loadbuilder";
        public const string LoadControlCenter = "loadcontrolcenter";
        public const string LoadFactoryDefaults = "loadfactorydefaults";
        public const string LoadGlobalOptions = "loadglobaloptions";
        public const string Loading = "loading";
        public const string Log = "log";
        public const string LogicalControl = "logicalcontrol";
        public const string LogicalControlAction = "logicalcontrolaction";
        public const string LogicalControlCondition = "logicalcontrolcondition";
        public const string Losses = "losses";
        public const string Manhole = "manhole";
        public const string ManholeX = "manholex";
        public const string ManualDesignRun = "manualdesignrun";
        public const string MBSyncIn = "mbsyncin";
        public const string MBSyncOut = "mbsyncout";
        /// <summary>
        /// MergeAlternative holds "alternativemerge", the same text as AlternativeMerge near the
        /// top, with the name's words in reverse order from the value.
        /// </summary>
        public const string MergeAlternative = "alternativemerge";
        public const string Mesh2D = "mesh2d16";
        public const string MinimizeAll = "minimizeall";
        public const string MinimumDrainTime = "minimumdraintime";
        public const string MinorLoss = "minorloss";
        public const string MinorLossSynced = "minorlosssynced";
        public const string ModelBuilder = "modelbuilder";
        public const string More = "more";
        public const string MoveWaypoint = "movewaypoint";
        public const string Multimedia = "multimedia";
        public const string Multispecies = "multispecies";
        /// <summary>
        /// The name writes synced in lowercase, unlike the neighbouring Multispecies, but both
        /// values are lowercase: "multispecies" and "multispeciessynced".
        /// </summary>
        public const string Multispeciessynced = "multispeciessynced";
        public const string NamedView = "namedview";
        /// <summary>
        /// NetworkNavigator holds "drawingnavigator", and NetworkNavigator32 further down holds
        /// "drawingnavigator32". The word Network in these names does not appear in their keys.
        /// </summary>
        public const string NetworkNavigator = "drawingnavigator";
        public const string New = "new";
        public const string NewFile = "newfile";
        public const string NetworkReviewer = "networkreviewer";
        public const string OnlineServices = "onlineservices";
        public const string Open = "open";
        public const string OpenNewWindow = "opennewwindow";
        public const string OptimizedDesignRun = "optimizeddesignrun";
        public const string Options = "options";
        public const string Orifice = "orifice";
        /// <summary>
        /// The value is "orificebetweenpipes" while the member name is OrificeBetwenPipes. The
        /// element-type mapping returns this member for the OrificeBetweenTwoPipes type.
        /// </summary>
        public const string OrificeBetwenPipes = "orificebetweenpipes";
        public const string OrificeBetwenPipesX = "orificebetweenpipesx";
        public const string OtherStormPressure = "otherstormpressure";
        public const string Outage = "outage";
        public const string OutageDisabled = "outagedisabled";
        public const string Outfall = "outfall";
        public const string OutfallX = "outfallx";
        public const string Outlet = "outlet";
        public const string OutletX = "outletx";
        public const string OverlayHydrograph = "overlayhydrograph";
        public const string PageBreak = "pagebreak";
        public const string Pan = "pan";
        public const string Paste = "paste";
        public const string Pattern = "pattern";
        public const string PatternSetup = "patternsetup";
        public const string Pause = "pause";
        public const string PauseButton = "pausebutton";
        public const string PeriodicHeadFlow = "periodicheadflow";
        public const string PickEndWaypoints = "pickendwaypoints";
        public const string PinnedNote = "pinnednote";
        public const string PipeAsset = "pipeasset";
        public const string PipeBreak = "pipebreak";
        /// <summary>
        /// PipeBreak holds lowercase "pipebreak", while PipeBreak2 and its disabled form keep
        /// capitals. The 32 forms later differ again: "PipeBreak32" against "Pipebreak2_32".
        /// </summary>
        public const string PipeBreak2 = "PipeBreak2";
        public const string PipeBreak2Disabled = "PipeBreak2Disabled";
        public const string PipeBreakGroup = "pipebreakgroup";
        public const string PipeCatalog = "pipecatalog";
        public const string PipeCatalogSynced = "pipecatalogsynced";
        public const string PipesInSeries = "pipesinseries";
        public const string PipeProtected = "pipeprotected";
        public const string PipeShutdown = "pipeshutdown";
        /// <summary>
        /// The member name lowercases shutdown while PipeShutdown does not; both values are
        /// lowercase, "pipeshutdown" and "pipeshutdowndisabled".
        /// </summary>
        public const string PipeshutdownDisabled = "pipeshutdowndisabled";
        public const string PipeSplit = "pipesplit";
        public const string PlayButton = "playbutton";
        public const string Pollutant = "pollutant";
        public const string Pollutograph = "pollutograph";
        public const string Pond = "pond";
        public const string PondX = "pondx";
        public const string PondCatalog = "pondcatalog";
        public const string PondEstimatedStorage = "pondestimatedstorage";
        public const string PondMaker = "pondmaker";
        /// <summary>
        /// PondOutlet holds "pondoutletlink", which the mapping returns for the PondOutletLink
        /// element type. The PondOutletStructureElementManager type gets Outlet ("outlet") instead.
        /// </summary>
        public const string PondOutlet = "pondoutletlink";
        public const string PostCalculationProcessor = "postcalculationprocessor";
        public const string PowerMeter = "powermeter";
        public const string PressureBreakerValve = "pbv";
        public const string PressureBreakerValveX = "pbvx";
        /// <summary>
        /// The value is the short "pddcurve", with "pddcurvesynced" for its synced form, so neither
        /// key spells out the words of its name.
        /// </summary>
        public const string PressureDependantDemandCurve = "pddcurve";
        public const string PressureDependantDemandCurveSynced = "pddcurvesynced";
        public const string PressureJunction = "pressurejunction";
        public const string PressureJunctionX = "pressurejunctionx";
        public const string PressureJunctionProtected = "pressurejunctionprotected";
        public const string PressurePipe = "pressurepipe";
        public const string PressurePipeInventory = "pressurepipeinventory";
        public const string PressureReducingValve = "prv";
        public const string PressureReducingValveX = "prvx";
        public const string PressureSustainingValve = "psv";
        public const string PressureSustainingValveX = "psvx";
        /// <summary>
        /// PressureZoneManager holds "pressurezonebuilder": the name ends in Manager while the key
        /// ends in builder.
        /// </summary>
        public const string PressureZoneManager = "pressurezonebuilder";
        public const string PreviousHighlight = "previoushighlight";
        public const string Print = "print";
        public const string PrintPreview = "printpreview";
        public const string ProfessionalServices = "professionalservices";
        public const string Profile = "profile";
        /// <summary>
        /// ProfileComposite, ProfilePressure and ProfileTable all hold "profilepressure", so the
        /// three names give one key, while Profile itself holds "profile".
        /// </summary>
        public const string ProfileComposite = "profilepressure";
        public const string ProfileHAMMER = "profilehammer";
        public const string ProfilePressure = "profilepressure";
        /// <summary>
        /// ProfileSelection holds "selectionsets", the same text as SelectionSets further down,
        /// despite its Profile prefix.
        /// </summary>
        public const string ProfileSelection = "selectionsets";
        public const string ProfileTable = "profilepressure";
        public const string ProjectAdd = "projectadd";
        public const string ProjectClose = "projectclose";
        public const string ProjectClosed = "projectclosed";
        public const string ProjectCurrent = "projectcurrent";
        public const string ProjectInventory = "projectinventory";
        public const string ProjectOpen = "projectopen";
        public const string ProjectOpened = "projectopened";
        /// <summary>
        /// ProjectProperties holds "summary", the same text as Summary and ScenarioSummary further
        /// down, while Properties holds "properties". Three names share the summary key.
        /// </summary>
        public const string ProjectProperties = "summary";
        public const string ProjectSave = "projectsave";
        public const string ProjectWise = "projectwise";
        public const string ProjectWiseLocked = "projectwiselocked";
        public const string ProjectWiseCheckedIn = "projectwisecheckedin";
        public const string ProjectWiseCheckedOut = "projectwisecheckedout";
        public const string Properties = "properties";
        public const string PropertiesProtected = "propertiesprotected";
        public const string Prototype = "prototype";
        public const string PrototypeCurrent = "prototypecurrent";
        public const string Prototypes = "prototypes";
        public const string Pump = "pump";
        public const string PumpCombinations = "combinationpumpcurves";
        public const string PumpCurve = "pumpcurve";
        public const string PumpCurveSynced = "pumpcurvesynced";
        /// <summary>
        /// PumpStation and its x twin hold "idahopumpstation" and "idahopumpstationx". The mapping
        /// at the end returns PumpStation for the PumpStationElementManager type, whose name has no
        /// such prefix.
        /// </summary>
        public const string PumpStation = "idahopumpstation";
        public const string PumpStationX = "idahopumpstationx";
        public const string PumpX = "pumpx";
        public const string QPeak = "qpeak";
        public const string QPeakTemplate = "qpeaktemplate";
        public const string QuickGraph = "quickgraph";
        public const string Queries = "queries";
        public const string QueriesShared = "queriesshared";
        public const string QueriesSharedProtected = "queriessharedprotected";
        public const string Query = "query";
        public const string QueryProtected = "queryprotected";
        /// <summary>
        /// QuickStartLessons holds "wizard", the same text as Wizard further down.
        /// </summary>
        public const string QuickStartLessons = "wizard";
        public const string RainfallCurve = "rainfallcurve";
        public const string RainfallCurveSynced = "rainfallcurvesynced";
        public const string RandomPipes = "randompipes";
        public const string RatingCurve = "ratingcurve";
        public const string RatingCurveSetup = "ratingcurvesetup";
        public const string RatingTable = "ratingtable";
        public const string RatingTableSetup = "ratingtablesetup";
        public const string RecordButton = "recordbutton";
        public const string Redo = "redo";
        public const string Refresh = "refresh";
        public const string RefreshSymbology = "refreshsymbology";
        public const string Remove = "remove";
        public const string RemoveColumn = "RemoveColumn";
        public const string RemoveWaypoint = "removewaypoint";
        public const string Rename = "rename";
        public const string Report = "report";
        public const string ReportBuilder = "reportbuilder";
        public const string ReportFilter = "reportfilter";
        public const string ReportFilterCurrent = "reportfiltercurrent";
        public const string ReportOptions = "reportoptions";
        public const string ReportSection = "reportsection";
        public const string ReportSectionX = "reportsectionx";
        public const string Reservoir = "reservoir";
        public const string ReservoirX = "reservoirx";
        public const string Reset = "reset";
        public const string ResetWorkspace = "resetworkspace";
        /// <summary>
        /// ResultField holds "flextableresultfield", the same text as FlextableResultField above.
        /// </summary>
        public const string ResultField = "flextableresultfield";
        public const string ResultFileIn = "resultfilein";
        public const string ResultFileOut = "resultfileout";
        public const string Results = "results";
        public const string Resume = "resume";
        public const string Riser = "riser";
        public const string Rss = "rss";
        public const string RTKTable = "rtktable";
        public const string RTK_SWMM = "rtk_swmm";
        public const string Runoff = "runoff";
        public const string RuptureDisk = "rupturedisk";
        public const string RuptureDiskX = "rupturediskx";
        public const string Save = "save";
        public const string SaveAs = "saveas";
        public const string SaveAll = "saveall";
        public const string SaveOptions = "saveoptions";
        public const string SaveToPackageFile = "savetopackagefile";
        public const string SaveToGraphManager = "savetographmanager";
        public const string SCADAConnect = "scada";
        public const string ScadaDataSource = "scadadatasource";
        public const string ScadaElement = "scadaelement";
        public const string ScadaElementTable = "scadaelementtable";
        public const string SCADASignal = "scadasignal";
        public const string ScadaDbConnection = "scadadbconnection";
        public const string ScadaPublishToOpc = "scadapublishtoopc";
        public const string ScadaSimTreeRoot = "ScadaSimTreeRoot";
        public const string ScadaSimTreeRootDisabled = "ScadaSimTreeRootDisabled";
        /// <summary>
        /// Scenario and Scenarios16 further down both hold "scenarios16", while Scenarios32 holds
        /// "scenarios32". The folder and current-scenario members below use "scenariofolderclosed"
        /// and "scenariofolderclosedcurrent" instead of a form of Scenario.
        /// </summary>
        public const string Scenario = "scenarios16";
        public const string ScenarioComparison = "scenariocomparison";
        public const string ScenarioComparisonX = "scenariocomparisonx";
        public const string ScenarioFolder = "scenariofolderclosed";
        public const string ScenarioCurrent = "scenariofolderclosedcurrent";
        public const string Scenarios16 = "scenarios16";
        public const string ScenarioSummary = "summary";
        public const string Search = "search";
        public const string SectionTitle = "sectiontitle";
        public const string Select = "select";
        public const string SelectAll = "selectall";
        public const string SelectByAttribute = "selectbyattribute";
        public const string SelectByElement = "selectbyelement";
        public const string SelectByElement12 = "selectbyelement12";
        public const string SelectByPolygon = "selectbypolygon";
        public const string SelectInDrawing = "selectindrawing";
        public const string SelectFromDrawing = "selectfromdrawing";
        /// <summary>
        /// SelectScenario reverses its words in the value, "scenarioselect".
        /// </summary>
        public const string SelectScenario = "scenarioselect";
        public const string SelectionAdd = "selectionadd";
        /// <summary>
        /// SelectionClear holds "clearselection", the same text as ClearSelection near the top.
        /// </summary>
        public const string SelectionClear = "clearselection";
        public const string SelectionRemove = "selectionremove";
        public const string SelectionSets = "selectionsets";
        public const string SelectPipeRun = "selectpiperun";
        public const string SelectOperational = "selectoperational";
        public const string Services = "services";
        public const string Settings = "settings";
        public const string ShiftDown = "shiftdown";
        public const string ShiftUp = "shiftup";
        /// <summary>
        /// ShortcutToUserNotifications and UserNotificationsShortcut further down both hold
        /// "usernotificationsshortcut".
        /// </summary>
        public const string ShortcutToUserNotifications = "usernotificationsshortcut";
        public const string Show = "show";
        public const string Shutdown = "shutdown";
        public const string ShutdownDisabled = "shutdowndisabled";
        public const string Skelebrator = "skelebrator";
        public const string SnapshotEqual = "snapshotequal";
        public const string SnapshotNotEqual = "snapshotnotequal";
        public const string SnapshotAdded = "snapshotadded";
        public const string SnapshotDeleted = "snapshotdeleted";
        public const string SnapshotPreview = "snapshotpreview";
        public const string SnapshotDiffAdded = "snapshotdiffadded";
        public const string SnapshotDiffChanges = "snapshotdiffchanges";
        public const string SnapshotDiffGeometryChanges = "snapshotdiffgeometrychanges";
        public const string SnapshotDiffDeleted = "snapshotdiffdeleted";
        public const string SnippingTool = "snippingtool";
        /// <summary>
        /// SnowPack holds only "snow", without the Pack word.
        /// </summary>
        public const string SnowPack = "snow";
        /// <summary>
        /// Sort keeps its capital, "Sort", so under ordinal comparison it differs from a lowercase
        /// "sort".
        /// </summary>
        public const string Sort = "Sort";
        public const string SpotElevation = "spotelevation";
        public const string Stats = "stats";
        public const string StatusSymbol = "status";
        public const string StickyObject = "hyperlink";
        public const string Stop = "stop";
        public const string StopButton = "stopbutton";
        public const string StorageChamber = "storagechamber";
        public const string StorageChamberX = "storagechamberx";
        public const string StormwaterControls = "stormwatercontrols";
        public const string StormData = "stormdata";
        public const string StormDesign = "stormdesign";
        public const string SuccessSymbol = "success";
        public const string Summary = "summary";
        /// <summary>
        /// SummaryExecutive and SummaryDetailed reuse "executivesummary" and "detailedsummary", the
        /// values of ExecutiveSummary and DetailedSummary, with the name's words in reverse order
        /// from the value.
        /// </summary>
        public const string SummaryExecutive = "executivesummary";
        public const string SummaryDetailed = "detailedsummary";
        public const string SurgeTank = "surgetank";
        public const string SurgeTankX = "surgetankx";
        public const string SurgeValve = "surgevalve";
        public const string SurgeValveX = "surgevalvex";
        public const string SWMMExtensions = "swmmextensions";
        public const string SymbologyDefinitions = "symbologydefinitions";
        public const string SyncDrawing = "syncdrawing";
        public const string Synced = "synced";
        public const string SystemHeadCurve = "systemheadcurve";
        /// <summary>
        /// SystemRainfallCurve holds "globalrainfallcurve", the same text as GlobalRainfallCurve.
        /// </summary>
        public const string SystemRainfallCurve = "globalrainfallcurve";
        public const string Tailwater = "tailwater";
        public const string Tank = "tank";
        public const string TankX = "tankx";
        public const string TapNode = "tapnode";
        public const string TelerikChecked = "TelerikChecked";
        public const string TelerikUnchecked = "TelerikUnchecked";
        /// <summary>
        /// TerrainExtractor holds "trex", the same text as TRex further down, yet TRex32 holds
        /// "terrainextractor32". The short and long words swap places between the plain and 32
        /// keys.
        /// </summary>
        public const string TerrainExtractor = "trex";
        /// <summary>
        /// Text holds "annotation", the same text as Annotation near the top.
        /// </summary>
        public const string Text = "annotation";
        public const string ThematicViewer = "thematicviewer";
        public const string ThiessenPolygon = "thiessenpolygon";
        public const string ThirstyDuck = "thirstyduck";
        public const string ThrottleControlValve = "tcv";
        public const string ThrottleControlValveX = "tcvx";
        public const string TimeSeriesData = "timeseriesdata";
        public const string TimeStep = "timestep";
        /// <summary>
        /// ToolsOptions holds "settings", the same text as Settings, while Options holds "options".
        /// </summary>
        public const string ToolsOptions = "settings";
        public const string TooltipCustomization = "tooltipcustomization";
        public const string TooltipCustomizationActive = "tooltipcustomizationactive";
        public const string TotalizingFlowMeter = "totalizingflowmeter";
        public const string TR55 = "tr55";
        public const string TR55TabularHydrograph = "tr55tabularhydrograph";
        public const string TR55TabularHydrographSynced = "tr55tabularhydrographsynced";
        public const string TrackChanges = "trackchanges";
        public const string TrackChangesLock = "trackchangeslock";
        public const string TrackChangesOptions = "trackchangesoptions";
        public const string TransientAnalysisDetailedReport = "transientanalysisdetailedreport";
        public const string TransientAnalysisOutputLogReport = "transientanalysisoutputlogreport";
        /// <summary>
        /// Read the values here, not the names. TransientCalculationSummary holds
        /// "detailedsummaryhammer", while TransientCalcSummary on the next line holds
        /// "transientcalculationsummary", the lowercase of the other member's name.
        /// </summary>
        public const string TransientCalculationSummary = "detailedsummaryhammer";
        public const string TransientCalcSummary = "transientcalculationsummary";
        /// <summary>
        /// Transparent holds "blankicon", the same text as Blank, which is also the element-type
        /// mapping's fallback key.
        /// </summary>
        public const string Transparent = "blankicon";
        public const string TreeView = "treeview";
        public const string TRex = "trex";
        public const string Turbine = "turbine";
        public const string TraceUpstream = "traceupstream";
        public const string TraceDownstream = "tracedownstream";
        public const string TraceConnected = "traceconnected";
        public const string Unavailable = "unavailable";
        public const string UnCheckAll = "uncheckall";
        public const string Undo = "undo";
        /// <summary>
        /// The "256" ending appears only here and in the two Fire6_256 members, each beside a key
        /// without it, "undo" and "Fire6".
        /// </summary>
        public const string Undo256Colors = "undo256colors";
        public const string UnitCarbonEmission = "unitcarbonemission";
        public const string UnitDemand = "unitdemand";
        public const string UnitDemandControlCenter = "unitdemandcontrolcenter";
        /// <summary>
        /// UnitDemandSynced holds "demandsynced", the same text as DemandSynced, while UnitDemand
        /// has its own "unitdemand". The synced form drops the Unit word.
        /// </summary>
        public const string UnitDemandSynced = "demandsynced";
        public const string UpdateDatabaseCache = "updatedatabasecache";
        public const string UpdateConduitDescriptions = "updateconduitdescriptions";
        public const string UpstreamArrow = "upstreamarrow";
        /// <summary>
        /// The value is the short "udx", and UserDataExtensionsLarge on the next line holds
        /// "udx32".
        /// </summary>
        public const string UserDataExtensions = "udx";
        public const string UserDataExtensionsLarge = "udx32";
        /// <summary>
        /// UserNotification holds "new", the same text as New and Field, while the error, info and
        /// warning notification members each have their own "usernotification" key.
        /// </summary>
        public const string UserNotification = "new";
        public const string UserNotificationError = "usernotificationerror";
        public const string UserNotificationInfo = "usernotificationinfo";
        public const string UserNotifications = "usernotifications";
        public const string UserNotificationsShortcut = "usernotificationsshortcut";
        public const string UserNotificationWarning = "usernotificationwarning";
        public const string Validate = "validate";
        /// <summary>
        /// Valve holds "gpv", the same text as GeneralPurposeValve.
        /// </summary>
        public const string Valve = "gpv";
        public const string ValveCharacteristics = "valvecharacteristics";
        public const string VapourAirPocketsReport = "vapourairpocketsreport";
        public const string VariableSpeedPumpBattery = "variablespeedpumpbattery";
        public const string VariableSpeedPumpBatteryX = "variablespeedpumpbatteryx";
        public const string VerticalTile = "verticaltile";
        public const string ViewAssociationScenarioMode = "viewassociationscenariomode";
        public const string ViewAssociationScenarioModeSynchronized = "viewassociationscenariomodesynchronized";
        public const string ViewAssociationSymbologyDefinitionMode = "viewassociationsymbologydefinitionmode";
        public const string ViewAssociationSymbologyDefinitionModeSynchronized = "viewassociationsymbologydefinitionmodesynchronized";
        public const string ViewExternalReferences = "viewexternalreferences";
        public const string VortexValve = "vortexvalve";
        public const string VortexValveX = "vortexvalvex";
        public const string WarningSymbol = "warning";
        public const string WarningSymbolShortcut = "warningshortcut";
        public const string WaterQuality = "waterquality";
        public const string WaterQualityBatchRun = "waterqualitybatchrun";
        public const string WaveSpeedCalculator = "wavespeedcalculator";
        public const string WebBrowserReportViewer = "WebBrowserReportViewer";
        public const string WelcomeDialog = "welcomedialog";
        /// <summary>
        /// The value shortens Coefficient to "coeff" in both "weirdepthcoeff" and
        /// "weirdepthcoeffsynced".
        /// </summary>
        public const string WeirDepthCoefficient = "weirdepthcoeff";
        public const string WeirDepthCoefficientSynced = "weirdepthcoeffsynced";
        public const string WeirSubmergence = "weirsubmergence";
        public const string WeirSubmergenceSynced = "weirsubmergencesynced";
        public const string Wetwell = "wetwell";
        public const string WetwellX = "wetwellx";
        public const string Wizard = "wizard";
        public const string Worksheet = "worksheet";
        public const string WorksheetBox = "worksheetbox";
        public const string WorksheetCircular = "worksheetcircular";
        public const string WorksheetElliptical = "worksheetelliptical";
        public const string WorksheetGutter = "worksheetgutter";
        public const string WorksheetInlet = "worksheetinlet";
        public const string WorksheetIrregular = "worksheetirregular";
        public const string WorksheetOrifice = "worksheetorifice";
        public const string WorksheetParabolic = "worksheetparabolic";
        public const string WorksheetPressurePipe = "worksheetpressurepipe";
        public const string WorksheetRectangular = "worksheetrectangular";
        public const string WorksheetTrapezoidal = "worksheettrapezoidal";
        public const string WorksheetTriangular = "worksheettriangular";
        public const string WorksheetWeir = "worksheetweir";
        public const string YAxisLimits = "yaxislimits";
        public const string Zones = "zones";
        /// <summary>
        /// ZoomBlank holds just "zoom". ZoomPan below holds "pan", the same text as Pan, instead of
        /// a key starting with zoom.
        /// </summary>
        public const string ZoomBlank = "zoom";
        public const string ZoomCenter = "zoomcenter";
        public const string ZoomExtents = "zoomextents";
        public const string ZoomIn = "zoomin";
        public const string ZoomNext = "zoomnext";
        public const string ZoomOut = "zoomout";
        public const string ZoomPan = "pan";
        public const string ZoomPrevious = "zoomprevious";
        public const string ZoomRealTime = "zoomrealtime";
        public const string ZoomText = "zoomtext";
        public const string ZoomToSelection = "zoomtoselection";
        public const string ZoomWindow = "zoomwindow";
        /// <summary>
        /// From here the constants are grouped by the number that ends each name: first 24, then
        /// 32, then one 48 key and one 96 key. Most values repeat the name in lowercase with the
        /// number, but casing and wording vary member by member.
        /// </summary>
        public const string Catchment24 = "catchment24";
        public const string Catchbasin24 = "catchbasin24";
        public const string PageLayout24 = "pagelayout24";
        public const string Print24 = "print24";
        public const string Save24 = "save24";
        /// <summary>
        /// Casing is mixed in the 32 group: "aboutproduct32" here, but "AddFireDemand32" and
        /// "AddContaminant32" next. Each value has to be copied as written.
        /// </summary>
        public const string AboutProduct32 = "aboutproduct32";
        public const string ActiveTopologySelection32 = "activetopologyselection32";
        public const string AddFireDemand32 = "AddFireDemand32";
        public const string AddContaminant32 = "AddContaminant32";
        public const string AirValve32 = "airvalve32";
        public const string AnalysisTools32 = "analysistools32";
        public const string AnimationControl32 = "animationcontrol32";
        /// <summary>
        /// Browse32 holds "folderopen32", the same text as FolderOpen32 below, while Browse holds
        /// "browse". The plain and 32 keys for browse come from different words.
        /// </summary>
        public const string Browse32 = "folderopen32";
        public const string CalculationOptions32 = "calculationoptions32";
        public const string Catalogs32 = "catalogs32";
        public const string Catchbasin32 = "catchbasin32";
        public const string CatchBasinTable32 = "catchbasintable32";
        public const string Catchment32 = "catchment32";
        public const string Channel32 = "channel32";
        public const string ComponentTools32 = "componenttools32";
        public const string CompositeOutletStructure32 = "compositeoutletstructure32";
        public const string Compute32 = "compute32";
        public const string ComputeCenter32 = "computecenter32";
        public const string ComputeSCADA32 = "ComputeSCADA32";
        public const string Conduit32 = "conduit32";
        public const string CatchmentTable32 = "catchmenttable32";
        public const string ConduitTable32 = "conduittable32";
        public const string Contamination32 = "Contamination32";
        public const string ControlCenter32 = "controlcenter32";
        public const string CustomReport32 = "customreport32";
        public const string EngineeringLibraries32 = "engineeringlibraries32";
        public const string ExternalTool32 = "externaltool32";
        public const string Darwin32 = "darwin32";
        public const string Delete32 = "delete32";
        public const string DesignConstraints32 = "designconstraints32";
        public const string DesignStandardsCompute32 = "DesignStandardsCompute32";
        public const string DockingViews32 = "dockingviews32";
        public const string EnergyCost32 = "energycost32";
        public const string Find32 = "find32";
        public const string Fire32 = "fire32";
        public const string Fire6_32 = "Fire6_32";
        public const string Fire6_32_Plus = "Fire6_32_Plus";
        public const string FireFlow32 = "fireflow32";
        /// <summary>
        /// FlexTables32 holds the singular "flextable32", and Queries32 below holds "query32". Both
        /// drop the plural of the name.
        /// </summary>
        public const string FlexTables32 = "flextable32";
        public const string Flushing32 = "flushing32";
        public const string FolderOpen32 = "folderopen32";
        public const string GPVCurve32 = "gpvcurve32";
        public const string Graphs32 = "graphs32";
        public const string Gutter32 = "gutter32";
        public const string Help32 = "help32";
        public const string HydroTank32 = "hydrotank32";
        public const string ImportSWMM32 = "importswmm32";
        public const string ImportLandXML32 = "importlandxml32";
        public const string ImportMX32 = "importmx32";
        public const string LateralPipe32 = "lateralpipe32";
        public const string Layout32 = "layout32";
        public const string Transient32 = "transient32";
        public const string LicenseManagement32 = "licensemanagement32";
        public const string LoadControlCenter32 = "loadcontrolcenter32";
        public const string Loading32 = "loading32";
        public const string Manhole32 = "manhole32";
        public const string ManholeTable32 = "manholetable32";
        public const string Mesh2D32 = "mesh2d32";
        public const string ModelBuilder32 = "modelbuilder32";
        public const string NetworkNavigator32 = "drawingnavigator32";
        public const string OtherStormPressure32 = "otherstormpressure32";
        /// <summary>
        /// The Plus forms differ in casing: "Outage_32_Plus" and "Pipebreak2_32_Plus" capitalise
        /// Plus, while PipeShutdown32_Plus holds "pipeshutdown32_plus" with no underscore before
        /// 32.
        /// </summary>
        public const string Outage_32 = "Outage_32";
        public const string Outage_32_Plus = "Outage_32_Plus";
        public const string PageLayout32 = "pagelayout32";
        public const string Pan32 = "pan32";
        public const string PipeAsset32 = "pipeasset32";
        public const string Pipebreak2_32 = "Pipebreak2_32";
        public const string Pipebreak2_32_Plus = "Pipebreak2_32_Plus";
        public const string PipeBreak32 = "PipeBreak32";
        public const string PipeShutdown32 = "pipeshutdown32";
        public const string PipeShutdown32_Plus = "pipeshutdown32_plus";
        public const string PostCalculationProcessor32 = "postcalculationprocessor32";
        public const string PressureJunction32 = "pressurejunction32";
        public const string PressureJunctionTable32 = "pressurejunctiontable32";
        public const string PressurePipe32 = "pressurepipe32";
        public const string PressurePipeTable32 = "pressurepipetable32";
        public const string Print32 = "print32";
        public const string PrintPreview32 = "printpreview32";
        public const string Profile32 = "profile32";
        public const string ProfilePressure32 = "profilepressure32";
        public const string Properties32 = "properties32";
        public const string Prototypes32 = "prototypes32";
        public const string PumpTable32 = "pumptable32";
        public const string Queries32 = "query32";
        public const string QuickGraph32 = "quickgraph32";
        public const string Reset32 = "Reset32";
        public const string Reset32Alt = "Reset32Alt";
        public const string ScadaComputeFuture32 = "ScadaComputeFuture32";
        public const string ScadaComputeNeutral32 = "ScadaComputeNeutral32";
        public const string ScadaComputePast32 = "ScadaComputePast32";
        public const string ScadaElement32 = "scadaelement32";
        public const string ScadaElementTable32 = "scadaelementtable32";
        public const string ScadaSimNew32 = "ScadaSimNew32";
        public const string Scenarios32 = "scenarios32";
        public const string ScenarioComparison32 = "scenariocomparison32";
        public const string Select32 = "select32";
        public const string SelectPipe32 = "SelectPipe32";
        /// <summary>
        /// SelectionSet32 holds the plural "selectionsets32", matching the plain SelectionSets key
        /// "selectionsets" rather than the singular name.
        /// </summary>
        public const string SelectionSet32 = "selectionsets32";
        public const string Shutdown32 = "shutdown32";
        public const string Signal32 = "Signal32";
        public const string StormData32 = "stormdata32";
        public const string SurgeTank32 = "surgetank32";
        public const string TimeSeriesData32 = "timeseriesdata32";
        public const string TrackChanges32 = "trackchanges32";
        public const string TransientResultsViewer32 = "transientresultsviewer32";
        public const string TransientTable32 = "transienttable32";
        /// <summary>
        /// TRex32 holds "terrainextractor32", not "trex32".
        /// </summary>
        public const string TRex32 = "terrainextractor32";
        public const string UpdateConduitDescriptions32 = "updateconduitdescriptions32";
        public const string ValveTable32 = "valvetable32";
        public const string Zones32 = "zones32";
        public const string ZoomExtents32 = "zoomextents32";
        /// <summary>
        /// ZoomWindow32 keeps capitals, "ZoomWindow32", though ZoomWindow holds "zoomwindow" and
        /// ZoomExtents32 holds "zoomextents32".
        /// </summary>
        public const string ZoomWindow32 = "ZoomWindow32";
        public const string CONNECT48 = "connect48";
        /// <summary>
        /// ZoomExtents96 keeps capitals too, "ZoomExtents96", unlike the lowercase "zoomextents32".
        /// </summary>
        public const string ZoomExtents96 = "ZoomExtents96";
        public const string BingMapsMediumGrayBmp = "bingmapsmediumgraybmp";
        public const string BingMapsMediumGrayPng = "bingmapsmediumgraypng";
        public const string BingSmallGreyPng = "bingsmallgraypng";

        /// <summary>
        /// Turns an integer element type ID into a key from this struct by casting it to the domain
        /// enum and switching on the result. Every branch returns one of the constants above, so
        /// the result is never null. Each returned value is lowercase and none ends in "x" or "32".
        /// For example, the Headwall type gives "headwall", and a number with no listed case gives
        /// "blankicon".
        /// </summary>
        public static string DomainElementTypeIDToGraphicResourceName(int domainElementTypeID) {
            // The cast does not check that the number names a defined enum member. An unknown or
            // out-of-range ID falls through to the default branch instead of raising an error.
            switch ((Syrofen.Domain.DomainElementType)domainElementTypeID) {
                case Syrofen.Domain.DomainElementType.CatchBasinElementManager:
                    return Catchbasin;
                // The constant name HeadwallNode carries a Node word that neither the enum member
                // nor the value "headwall" has.
                case Syrofen.Domain.DomainElementType.Headwall:
                    return HeadwallNode;
                case Syrofen.Domain.DomainElementType.CatchmentElementManager:
                    return Catchment;
                case Syrofen.Domain.DomainElementType.ChannelElementManager:
                    return Channel;
                case Syrofen.Domain.DomainElementType.ConduitElementManager:
                    return Conduit;
                case Syrofen.Domain.DomainElementType.CrossSectionNodeElementManager:
                    return CrossSection;
                // Seven valve types share GeneralPurposeValve here ("gpv"): the FCV, PBV, PRV, PSV
                // and TCV managers, FlowControlValveSynced and ModelValve. The per-valve short
                // keys such as "fcv" and "prv" declared above are not returned by this method.
                case Syrofen.Domain.DomainElementType.FCVElementManager:
                    return GeneralPurposeValve;
                // Each synced enum type maps to the same key as its manager type, for example
                // PumpSynced and PumpElementManager both to "pump". No synced key from the
                // constants above is returned here.
                case Syrofen.Domain.DomainElementType.FlowControlValveSynced:
                    return GeneralPurposeValve;
                case Syrofen.Domain.DomainElementType.GutterLinkElementManager:
                    return Gutter;
                case Syrofen.Domain.DomainElementType.LateralLinkElementManager:
                    return LateralPipe;
                // The Idaho prefix on the hydrant, reservoir, tank and spot-elevation enum members
                // does not appear in their keys, which are "hydrant", "reservoir", "tank" and
                // "spotelevation".
                case Syrofen.Domain.DomainElementType.IdahoHydrantElementManager:
                    return Hydrant;
                case Syrofen.Domain.DomainElementType.PressureJunctionElementManager:
                    return PressureJunction;
                case Syrofen.Domain.DomainElementType.PressurePipeElementManager:
                    return PressurePipe;
                case Syrofen.Domain.DomainElementType.IdahoReservoirElementManager:
                    return Reservoir;
                case Syrofen.Domain.DomainElementType.IdahoTankElementManager:
                    return Tank;
                case Syrofen.Domain.DomainElementType.CustomerNodeElementManager:
                    return Customer;
                case Syrofen.Domain.DomainElementType.ScadaElementManager:
                    return ScadaElement;
                case Syrofen.Domain.DomainElementType.CustomerSynced:
                    return Customer;
                case Syrofen.Domain.DomainElementType.TapNodeElementManager:
                    return TapNode;
                case Syrofen.Domain.DomainElementType.JunctionChamberElementManager:
                    return JunctionChamber;
                case Syrofen.Domain.DomainElementType.ManholeElementManager:
                    return Manhole;
                case Syrofen.Domain.DomainElementType.OutfallElementManager:
                    return Outfall;
                case Syrofen.Domain.DomainElementType.PBVElementManager:
                    return GeneralPurposeValve;
                case Syrofen.Domain.DomainElementType.PondElementManager:
                    return Pond;
                // Two pond types get different keys: the outlet structure gets Outlet ("outlet")
                // and the outlet link gets PondOutlet ("pondoutletlink").
                case Syrofen.Domain.DomainElementType.PondOutletStructureElementManager:
                    return Outlet;
                case Syrofen.Domain.DomainElementType.PondOutletLink:
                    return PondOutlet;
                case Syrofen.Domain.DomainElementType.PressureJunctionSynced:
                    return PressureJunction;
                case Syrofen.Domain.DomainElementType.PressurePipeSynced:
                    return PressurePipe;
                case Syrofen.Domain.DomainElementType.PRVElementManager:
                    return GeneralPurposeValve;
                case Syrofen.Domain.DomainElementType.PSVElementManager:
                    return GeneralPurposeValve;
                case Syrofen.Domain.DomainElementType.PumpElementManager:
                    return Pump;
                case Syrofen.Domain.DomainElementType.VariableSpeedPumpBatteryElementManager:
                    return VariableSpeedPumpBattery;
                case Syrofen.Domain.DomainElementType.PumpSynced:
                    return Pump;
                case Syrofen.Domain.DomainElementType.TCVElementManager:
                    return GeneralPurposeValve;
                case Syrofen.Domain.DomainElementType.WetWellElementManager:
                    return Wetwell;
                case Syrofen.Domain.DomainElementType.PressureIsolationValveElementManager:
                    return IsolationValve;
                case Syrofen.Domain.DomainElementType.IdahoSpotElevationElementManager:
                    return SpotElevation;
                case Syrofen.Domain.DomainElementType.TurbineElementManager:
                    return Turbine;
                case Syrofen.Domain.DomainElementType.AirValveElementManager:
                    return AirValve;
                case Syrofen.Domain.DomainElementType.HydropneumaticTankElementManager:
                    return HydroTank;
                case Syrofen.Domain.DomainElementType.SavSrvElementManager:
                    return SurgeValve;
                // The enum member is spelled DischargeToAtmosphere while the constant it returns
                // is DischargeToAtomsphere, holding "dischargetoatomsphere". A text search for one
                // spelling will not find the other.
                case Syrofen.Domain.DomainElementType.DischargeToAtmosphere:
                    return DischargeToAtomsphere;
                case Syrofen.Domain.DomainElementType.RuptureDisk:
                    return RuptureDisk;
                case Syrofen.Domain.DomainElementType.CheckValve:
                    return CheckValve;
                case Syrofen.Domain.DomainElementType.OrificeBetweenTwoPipes:
                    return OrificeBetwenPipes;
                case Syrofen.Domain.DomainElementType.ValveWithLinearAreaChange:
                    return LinearAreaValve;
                case Syrofen.Domain.DomainElementType.SurgeTank:
                    return SurgeTank;
                case Syrofen.Domain.DomainElementType.PeriodicHeadFlow:
                    return PeriodicHeadFlow;
                // The three Model types reuse the pressure keys: ModelConduit gives
                // "pressurepipe", ModelJunction gives "pressurejunction", and ModelValve, two
                // cases down, gives "gpv".
                case Syrofen.Domain.DomainElementType.ModelConduit:
                    return PressurePipe;
                case Syrofen.Domain.DomainElementType.ModelJunction:
                    return PressureJunction;
                case Syrofen.Domain.DomainElementType.ModelValve:
                    return GeneralPurposeValve;
                case Syrofen.Domain.DomainElementType.PumpStationElementManager:
                    return PumpStation;
                case Syrofen.Domain.DomainElementType.LIDElementManager:
                    return LID;
                // Any type not listed above, including a cast ID that names no enum member, yields
                // Blank's "blankicon". Callers always receive a usable string, never null.
                default:
                    return Blank;
            }
        }
    }
}

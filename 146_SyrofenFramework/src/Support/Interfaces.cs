/*
 * Declares the shared contracts of the framework's support layer: interfaces, delegates and enums,
 * with no method bodies or stored state of their own. Report generators hold report sections, and
 * both raise the same progress delegate, take untyped params arguments to generate and regenerate,
 * and pair Cancel with a read-only IsCancelled flag. The undo contracts pass the manager into an
 * action when it runs, so the action holds a route back to AddAction and ActionCompleted. Query,
 * event-channel, DXF export and form-control contracts sit beside these. The enums fix explicit
 * numbers for platforms, scenario changes and numeric formatters, so members keep their values
 * wherever they are declared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.LicensingFacade;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// One entry of a report's table of contents: section and subsection titles, scenario, return
    /// event and storm event labels, and a page number. Every member has a setter, so an
    /// implementation can fill the entry in step by step, for example setting PageNumber once the
    /// page is known.
    /// </summary>
    public interface ITableOfContentsInfo : IEditLabeled
    {
        /// <summary>
        /// The title of the report section.
        /// </summary>
        string SectionTitle
        {
            get;
            set;
        }
        /// <summary>
        /// The subsection within the section.
        /// </summary>
        string Subsection
        {
            get;
            set;
        }
        /// <summary>
        /// The label of the scenario
        /// </summary>
        string ScenarioLabel
        {
            get;
            set;
        }
        /// <summary>
        /// The return event of the scenario. 
        /// </summary>
        string ReturnEvent
        {
            get;
            set;
        }
        /// <summary>
        /// The label of the default storm event.
        /// </summary>
        string StormEventLabel
        {
            get;
            set;
        }
        /// <summary>
        /// The page number in the report where the section is located.
        /// </summary>
        int PageNumber
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Generate takes params Object[], so calling Generate() with no arguments passes an empty
    /// array, not null. The built result comes back through ContentsSection typed as object, so a
    /// caller casts it to whatever type the implementation produces.
    /// </summary>
    public interface ITableOfContentsSection
    {
        bool IncludeIndex
        {
            get;
            set;
        }
        /// <summary>
        /// Index has no setter. Any change to the entries goes through the list this property
        /// returns, never by assigning a new list.
        /// </summary>
        IList<ITableOfContentsInfo> Index
        {
            get;
        }
        /// <summary>
        /// Maps each int key to a whole list of entries rather than to a single entry. Several
        /// entries can therefore share one key and sit together in that key's list.
        /// </summary>
        IDictionary<int, IList<ITableOfContentsInfo>> TableOfContents
        {
            get;
        }
        void Generate(params Object[] args);
        object ContentsSection
        {
            get;
        }
    }

    public interface IShowFormCommandItem
    {
        /// <summary>
        /// Typed as object, so this contract needs no reference to any particular form type. A
        /// caller casts the value back to the form type it knows.
        /// </summary>
        object ParentForm { get; set; }
    }

    /// <summary>
    /// Subscribers get the new ViewAssociationsMode as the single argument of the generic
    /// one-parameter handler.
    /// </summary>
    public interface IViewAssociationsEventChannelBase : IEventChannel
    {
        event GenericOneParameterEventHandler<ViewAssociationsMode> ScenarioViewModeChanged;
    }

    /// <summary>
    /// Pairs a change call with a read-back call for the scenario mode. The symbology contract
    /// below has the same pair over the same enum, so the two modes are set through separate
    /// methods.
    /// </summary>
    public interface IViewAssociationsScenarioModeManager
    {
        void ChangeScenarioMode(ViewAssociationsMode mode);

        ViewAssociationsMode GetScenarioMode();
    }

    public interface IViewAssociationsSymbologyModeManager
    {
        void ChangeSymbologyDefinitionMode(ViewAssociationsMode mode);

        ViewAssociationsMode GetSymbologyDefinitionMode();
    }

    public interface ITempFileMoverPropertyProvider
    {
        /// <summary>
        /// Only a getter, so consumers can read the backup level count through this contract but
        /// cannot change it.
        /// </summary>
        int CurrentBackupLevels { get; }
    }

    /// <summary>
    /// Each query returns an object of the type the caller names. The constraints require a
    /// reference type implementing IProject, IApplicationModel or IProjectManager, so asking for a
    /// value type or an unrelated type fails at compile time instead of at run time.
    /// </summary>
    public interface IQueryApplicationState
    {
        /// <summary>
        /// Queries for the curretn project.
        /// </summary>
        /// <typeparam name="TProjectType"></typeparam>
        /// <returns></returns>
        TProjectType QueryCurrentProject<TProjectType>() where TProjectType : class,IProject;

        TApplicationModelType QueryApplicationModel<TApplicationModelType>() where TApplicationModelType : class,IApplicationModel;

        TProjectManagerType QueryProjectManager<TProjectManagerType>() where TProjectManagerType : class,IProjectManager;

    }

    public interface IQueryComputeApplicationState
    {
        /// <summary>
        /// IProcessType is this method's own type parameter, not an interface. Its constraint
        /// requires a class that implements IProcessInProgress.
        /// </summary>
        IProcessType QueryEngineFeedback<IProcessType>() where IProcessType : class,IProcessInProgress;
    }

    /// <summary>
    /// Most members return a table, graph or property-grid model of the type the caller names,
    /// chosen by scenario, element or domain element type ids. The exceptions are two bool validity
    /// checks and one double array of time steps. The contract extends IDisposable, so whoever
    /// holds an instance disposes it when done.
    /// </summary>
    public interface IQueryReportApplicationState : IDisposable
    {
        TTableModelType QueryPressurePipeInventory<TTableModelType>(int scenarioID) where TTableModelType : class,ITableEditorModel;

        /// <summary>
        /// Overload of the pressure pipe query that adds an int shape. The one-argument form takes
        /// the scenario id alone.
        /// </summary>
        ITableModelType QueryPressurePipeInventory<ITableModelType>(int scenarioID, int shape) where ITableModelType : class,ITableEditorModel;

        /// <summary>
        /// Unlike the pressure pipe query, the conduit query has only this form, which always needs
        /// a shape. The lateral query has only the scenario form.
        /// </summary>
        ITableModelType QueryConduitInventory<ITableModelType>(int scenarioID, int shape) where ITableModelType : class,ITableEditorModel;

        ITableModelType QueryLateralInventory<ITableModelType>(int scenarioID) where ITableModelType : class,ITableEditorModel;

        TPropertyGridEditorModelType QueryPropertyGridEditorModel<TPropertyGridEditorModelType>(DomainElementType domainElementTypeID, int elementID) where TPropertyGridEditorModelType : class,IPropertyGridEditorModel;

        /// <summary>
        /// One overload takes the DomainElementType enum. The other takes a raw int plus
        /// isPipeNodeFlexTable, so a caller holding only the number can call it without casting to
        /// the enum.
        /// </summary>
        TTableModelType QueryDomainTableEditorModel<TTableModelType>(DomainElementType domainElementTypeID) where TTableModelType : class,ITableEditorModel;

        TTableModelType QueryDomainTableEditorModel<TTableModelType>(int domainElementTypeID, bool isPipeNodeFlexTable) where TTableModelType : class,ITableEditorModel;

        /// <summary>
        /// Takes an existing ITableEditorModel and a FlexTableManagerElement together with the
        /// element type id, and returns a model of the caller's chosen type.
        /// </summary>
        TTableModelType QueryFlexTableEditorModel<TTableModelType>(int domainElementTypeID, FlexTableManagerElement flexTable, ITableEditorModel tableEditorModel) where TTableModelType : class,ITableEditorModel;

        TGraphModelType QueryGraphModel<TGraphModelType>(string graphPath) where TGraphModelType : class,IGraphModel;

        /// <summary>
        /// Selects the graph by element, scenario and a field name string. QueryGraphModel instead
        /// selects one by a graph path.
        /// </summary>
        TGraphModelType QueryElementGraphModel<TGraphModelType>(int elementID, int scenarioID, string fieldname) where TGraphModelType : class,IGraphModel;

        /// <summary>
        /// The verdict comes back as the bool and the explanation through out message. C# requires
        /// an out parameter to be assigned on every normal return, so message holds some value
        /// whatever the verdict.
        /// </summary>
        bool AreGraphFieldNamesValid(string fieldNames, out string message);

        /// <summary>
        /// Takes a graph model the caller already has, such as one from QueryGraphModel, and
        /// returns its table model.
        /// </summary>
        TGraphModelTableType QueryDataTable<TGraphModelTableType>(IGraphModel graphModel) where TGraphModelTableType : class,ITableEditorModel;

        bool IsSymbologyDefinitionValid(string symbologydefinition);

        /// <summary>
        /// Returns the transient time steps of one scenario as a double array. The profile query
        /// below takes a time step both as a value in seconds and as an index.
        /// </summary>
        double[] QueryTransientTimeSteps(int scenarioID);

        /// <summary>
        /// Selects a profile table by scenario, profile id, graph type and time step, passing the
        /// time step both in seconds and as an index.
        /// </summary>
        TGraphModelTableType QueryTRVProfileDataTable<TGraphModelTableType>(int scenarioID, int profileID, int graphType, double timeStepInSeconds, int timeStepIndex) where TGraphModelTableType : class,ITableEditorModel;

        /// <summary>
        /// The graph form hands back settings through out Stream graphSettings, which the method
        /// must assign before returning. The matching table query takes the same ids and
        /// additionalScenarioIDs but returns no stream.
        /// </summary>
        TGraphModelType QueryTRVTimeHistoryGraphModel<TGraphModelType>(int scenarioID, int piepID, int nodeID, int graphType, out Stream graphSettings, HmIDCollection additionalScenarioIDs) where TGraphModelType : class,IGraphModel;

        TGraphModelTableType QueryTRVTimeHistoryTableModel<TGraphModelTableType>(int scenarioID, int piepID, int nodeID, int graphType, HmIDCollection additionalScenarioIDs) where TGraphModelTableType : class,ITableEditorModel;

        /// <summary>
        /// The extended node forms drop the pipe id and select by node alone. Otherwise they mirror
        /// the time history graph and table pair above.
        /// </summary>
        TGraphModelType QueryTRVExtendedNodeGraphModel<TGraphModelType>(int scenarioID, int nodeID, int graphType, out Stream graphSettings, HmIDCollection additionalScenarioIDs) where TGraphModelType : class,IGraphModel;

        TGraphModelTableType QueryTRVExtendedNodeTableModel<TGraphModelTableType>(int scenarioID, int nodeID, int graphType, HmIDCollection additionalScenarioIDs) where TGraphModelTableType : class,ITableEditorModel;
    }

    public interface ISelectedElementsProvider
    {
        /// <summary>
        /// Returns an int and hands back the selected identifiers for the given project through the
        /// out array. The out array is assigned on every normal return, as C# requires for out
        /// parameters.
        /// </summary>
        int GetSelectedElementIdentifiers(IDomainProject project, out ElementIdentifier[] elementIdentifiers);
    }

    /// <summary>
    /// Table layout settings layered on IReportSection. Every member here is a get/set property
    /// except IsValidCustomFont and the get-only GroupHeaderSettings.
    /// </summary>
    public interface ITableReportSection : IReportSection
    {
        bool DisplayGroupHeader
        {
            get;
            set;
        }
        /// <summary>
        /// This flag and UseColumWidthAsPercentage below are independent booleans. Nothing in the
        /// contract stops both from being true at once.
        /// </summary>
        bool UseColumnWidthInCharacters
        {
            get;
            set;
        }
        bool UseBorders
        {
            get;
            set;
        }
        int MinTableWidth
        {
            get;
            set;
        }
        bool WrapTable
        {
            get;
            set;
        }
        bool IsFlexTable
        {
            get;
            set;
        }
        /// <summary>
        /// The scenario and the time step index are separate settings. Setting one does not set the
        /// other through this contract.
        /// </summary>
        IScenario ActiveScenario
        {
            get;
            set;
        }
        int ActiveTimeStepIndex
        {
            get;
            set;
        }

        /// <summary>
        /// UseCustomFont, FontFamilyName and FontSize sit beside IsValidCustomFont. The same four
        /// members recur on IReportSectionHeaderSettings, so the table body and its group header
        /// each carry their own font settings.
        /// </summary>
        bool UseCustomFont
        {
            get;
            set;
        }
        string FontFamilyName
        {
            get;
            set;
        }
        float FontSize
        {
            get;
            set;
        }
        bool IsValidCustomFont();


        /// <summary>
        /// A flag and a separate column count. Setting Columns does not itself turn
        /// UseMultipleColumns on.
        /// </summary>
        bool UseMultipleColumns
        {
            get;
            set;
        }
        int Columns
        {
            get;
            set;
        }

        /// <summary>
        /// No setter. The header is adjusted through the settable properties of the object this
        /// returns, not by swapping in another object.
        /// </summary>
        IReportSectionHeaderSettings GroupHeaderSettings
        {
            get;
        }
        bool KeepTogether
        {
            get;
            set;
        }

        bool UseConservativeColumnWidths
        {
            get;
            set;
        }

        bool IncludeRowHeader
        {
            get;
            set;
        }
        bool UseDataTable
        {
            get;
            set;
        }

        bool ShowRowHeaderOnTableEmpty
        {
            get;
            set;
        }
        bool UseColumWidthAsPercentage
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Mirrored left and right pairs: field definition list, title and element id for each side.
    /// The field definition lists are get-only, non-generic IList, so their entries are untyped
    /// objects.
    /// </summary>
    public interface IReportDualSection : IReportSection
    {
        IList LeftFieldDefinitions
        {
            get;
        }
        IList RightFieldDefinitions
        {
            get;
        }
        string LeftSideTitle
        {
            get;
            set;
        }
        string RightSideTitle
        {
            get;
            set;
        }
        int LeftSideElementId
        {
            get;
            set;
        }
        int RightSideElementId
        {
            get;
            set;
        }
    }

    public interface IReportSplitTableSection : IReportSection
    {
        /// <summary>
        /// Row header labels and both column header collections are get-only StringCollections,
        /// filled by adding to them rather than by assignment.
        /// </summary>
        StringCollection RowHeaderLabels
        {
            get;
        }
        /// <summary>
        /// The left and right column counts are separate settable ints. Nothing in this contract
        /// ties them to how many headers the left and right header collections hold.
        /// </summary>
        int NumberLeftColumns
        {
            get;
            set;
        }
        int NumberRightColumns
        {
            get;
            set;
        }

        IList LeftTableFieldDefinitions
        {
            get;
        }
        IList RightTableFieldDefinitions
        {
            get;
        }

        string LeftTableMergedColumnHeader
        {
            get;
            set;
        }
        string RightTableMergedColumnHeader
        {
            get;
            set;
        }
        StringCollection LeftTableColumnHeaders
        {
            get;
        }
        StringCollection RightTableColumnHeaders
        {
            get;
        }


    }

    /// <summary>
    /// DoAction receives the manager, so a running action holds a reference back to AddAction and
    /// ActionCompleted. UndoAction and RedoAction get no manager. All three report their outcome as
    /// a bool.
    /// </summary>
    public interface IUndoableAction : ILabeled
    {
        bool DoAction(IUndoableActionManager aundoableActionManager);

        bool UndoAction();

        bool RedoAction();
    }

    /// <summary>
    /// Notification hooks in pairs: one for an action and one for its completion, then one each for
    /// undo and redo.
    /// </summary>
    public interface IUndoableActionEvents
    {
        void OnAction();

        void OnActionCompleted();

        void OnUndoAction();

        void OnRedoAction();
    }

    /// <summary>
    /// Actions reach the manager through AddAction and ActionCompleted, and Undo reports success as
    /// a bool. Each NewCompositeUndoableAction overload returns a CompositeUndoableAction labelled
    /// by description; the second also takes a batch event channel.
    /// </summary>
    public interface IUndoableActionManager
    {
        void AddAction(IUndoableAction aaction);

        void ActionCompleted(IUndoableAction aaction);

        bool Undo();

        CompositeUndoableAction NewCompositeUndoableAction(string description);
        CompositeUndoableAction NewCompositeUndoableAction(string description, CompositeDomainElementEventChannel batchEventChannel);
    }

    /// <summary>
    /// Font settings for a group header, plus text alignment and a Visible flag.
    /// </summary>
    public interface IReportSectionHeaderSettings
    {
        bool UseCustomFont
        {
            get;
            set;
        }
        string FontFamilyName
        {
            get;
            set;
        }
        float FontSize
        {
            get;
            set;
        }
        bool IsValidCustomFont();
        ColumnDefinitionHorizontalAlignment TextAlignment 
        { 
            get; set; 
        }
        bool Visible
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Lifecycle of one report section. GenerateSection and RegenerateSection both take params
    /// arguments, so a call with none passes an empty array. SupportsRegeneration is a settable
    /// flag a caller can check before calling RegenerateSection. The result is read from Section as
    /// an object.
    /// </summary>
    public interface IReportSection : INamable, IDisposable
    {
        /// <summary>
        /// Uses the same delegate type as IReportGenerator's event, so one handler method can
        /// subscribe to a section and to its generator.
        /// </summary>
        event ReportProgressUpdatedDelegate ReportProgressUpdated;

        IList FieldDefinitions
        {
            get;
        }

        IReportGenerator ReportGenerator
        {
            get;
        }

        bool IsValid
        {
            get;
        }

        bool GenerateSection(params Object[] args);

        bool SupportsRegeneration
        {
            get;
            set;
        }

        bool RegenerateSection(params Object[] args);

        object Section
        {
            get;
        }

        ReportSectionType ReportSectionType
        {
            get;
        }

        bool AddPageBreak
        {
            get;
            set;
        }

        bool UsePosition
        {
            get;
            set;
        }

        bool UseGroupHeader
        {
            get;
            set;
        }

        /// <summary>
        /// Cancel returns nothing. A caller checks the outcome through the read-only IsCancelled
        /// flag.
        /// </summary>
        void Cancel();

        bool IsCancelled
        {
            get;
        }

        bool UseGeneratorElementId
        {
            get;
            set;
        }

        /// <summary>
        /// Bookmark settings come as a set: whether to bookmark, whether to use a custom bookmark,
        /// and the label for it.
        /// </summary>
        bool UseBookmark
        {
            get;
            set;
        }

        bool UseCustomBookmark
        {
            get;
            set;
        }

        string CustomBookmarkLabel
        {
            get;
            set;
        }

        /// <summary>
        /// Indented is a flag and Indent is a separate int amount. The contract sets neither from
        /// the other.
        /// </summary>
        bool Indented
        {
            get;
            set;
        }

        int Indent
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Owns the collection of report sections and two settable summary sections. ScenarioId and
    /// ElementId are read-only, so they are fixed by the implementation rather than by callers of
    /// this contract.
    /// </summary>
    public interface IReportGenerator : INamable, IDisposable
    {
        event ReportProgressUpdatedDelegate ReportProgressUpdated;

        string Label { get; set; }

        int ScenarioId
        {
            get;
        }

        IReportSection ScenarioSummarySection
        {
            get;
            set;
        }

        IReportSection ProjectSummarySection
        {
            get;
            set;
        }

        int ElementId
        {
            get;
        }

        ReportSectionCollection ReportSections
        {
            get;
        }

        /// <summary>
        /// Plural counterparts of the section calls, with the same params convention: no arguments
        /// yields an empty array. The combined result is read from Subreport as an object.
        /// </summary>
        bool GenerateSections(params Object[] args);

        bool RegenerateSections(params Object[] args);

        object Subreport
        {
            get;
        }

        void Cancel();

        bool IsCancelled
        {
            get;
        }

        bool DisplayBookmarks
        {
            get;
            set;
        }
    }    

    public interface IUserNotificationDetailProcessor : IProcessInProgress, INamable
    {
        /// <summary>
        /// Takes element, scenario, time step index, an engine and a message key, and returns a
        /// bool. The notifications themselves are read afterwards from UserNotifications, a
        /// non-generic IList of untyped entries.
        /// </summary>
        bool Process(int aintElementId, int aintScenarioId, int aintTimeStepIndex, INumericalEngine aengine, string messageKey);

        IList UserNotifications
        {
            get;
        }
    }

    /// <summary>
    /// Describes one query input. Value can be set, while DefaultValue, ValueType, Unit and the
    /// label and description keys are read-only.
    /// </summary>
    public interface IQueryParameter
    {
        string Label
        {
            get;
        }
        object Value
        {
            get;
            set;
        }
        object DefaultValue
        {
            get;
        }
        string Name
        {
            get;
        }
        Type ValueType
        {
            get;
        }
        Unit Unit
        {
            get;
        }
        string TypeCategory
        {
            get;
        }
        string DescriptionKey
        {
            get;
        }
        string LabelKey
        {
            get;
        }
    }

    /// <summary>
    /// Execute comes in two forms. The first returns the id collection directly and hands any error
    /// text out through errorMessage. The second passes the same ids-and-message pair to a
    /// QueryResultsDelegate.
    /// </summary>
    public interface IQueryElement : ILabeled
    {
        int Id
        {
            get;
            set;
        }

        string Notes
        {
            get;
            set;
        }

        QueryElementManagerType QueryElementManagerType
        {
            get;
            set;
        }

        QueryElementManagerType DefaultQueryElementManagerType
        {
            get;
            set;
        }

        /// <param name="project"></param>
        /// <param name="numericPresentationManager"></param>
        /// <param name="messageHandler">Allows the user to determine how warnings/debugging should be handled.</param>
        /// <param name="errorMessage">The error message resulting from the failed selection composition.</param>
        /// <returns></returns>
        HmIDCollection Execute(IDomainProject project, NumericPresentationManager numericPresentationManager, IMessageHandler messageHandler, out string errorMessage);

        /// <param name="project"></param>
        /// <param name="numericPresentationManager"></param>
        /// <param name="messageHandler">Allows the user to determine how warnings/debugging should be handled.</param>
        /// <param name="queryResultsDelegate"></param>
        void Execute(IDomainProject project, NumericPresentationManager numericPresentationManager, IMessageHandler messageHandler, QueryResultsDelegate queryResultsDelegate);

        /// <summary>
        /// Returns nothing. Anything it finds is not handed back through this signature.
        /// </summary>
        void Validate(IDomainProject project, NumericPresentationManager numericPresentationManager);
    }

    /// <summary>
    /// A query element placed in a tree, with ParentId, Expanded and a node type. Naming ILabeled
    /// again, though IQueryElement already extends it, adds no members; a class implements them
    /// once.
    /// </summary>
    public interface IQueryElementNodeModel : IQueryElement, ILabeled, IDomainElementTypeIdentifiable, IEditLabeled
    {
        bool Expanded
        {
            get;
            set;
        }
        string DomainElementTypeLabel
        {
            get;
        }
        int ParentId
        {
            get;
            set;
        }

        int Version
        {
            get;
            set;
        }

        QueryNodeType QueryNodeType
        {
            get;
            set;
        }

        /// <summary>
        /// Read-only, so whether a node is parameterized is decided by the implementation, not set
        /// by callers.
        /// </summary>
        bool IsParameterized
        {
            get;
        }
    }

    /// <summary>
    /// A collection field that grows through AddField, one time-variant result field at a time.
    /// FieldCount, HasResults and the time step array are all read-only.
    /// </summary>
    public interface IResultsSummaryCollectionField : ICollectionField
    {
        bool HasResults { get; }
        double[] TimeStepsInSeconds { get; }
        void AddField(IResultTimeVariantField timeVariantResultField);
        int FieldCount { get; }
    }

    public interface IResultsSummaryCollectionFieldListManager : ICollectionFieldListManager
    {
        double[] TimeStepsInSeconds { get; }
        /// <summary>
        /// Initialize takes the FieldCollection the manager works from.
        /// </summary>
        void Initialize(FieldCollection fields);
    }

    public interface IShowDockingManagerRequestedEventChannel : IEventChannel
    {
        event ShowDockingManagerRequestedHandler ShowDockingManagerRequested;
    }

    public interface IShowFormRequestedEventChannel : IEventChannel
    {
        event ShowFormRequestedHandler ShowFormRequested;
    }

    /// <summary>
    /// Three scenario events, one each for before, during and after a change, plus a bool-carrying
    /// event for the multiple view option.
    /// </summary>
    public interface IScenarioEventChannel : IEventChannel
    {
        event BeforeScenarioChangedEventHandler BeforeScenarioChanged;
        event ScenarioManagerChangeHandler ScenarioChanged;
        event AfterScenarioChangedEventHandler AfterScenarioChanged;
        event GenericOneParameterEventHandler<bool> MultipleViewOptionChanged;
    }

    public interface ISearchResultsEventChannel : IEventChannel
    {
        event SearchResultsChangedHandler SearchResultsChanged;

        /// <summary>
        /// Exposes both the change event and a notify method taking the element id set and an
        /// ensureVisible flag.
        /// </summary>
        void NotifySearchResultsChanged(IElementIdSet elementIdSet, bool ensureVisible);
    }

    /// <summary>
    /// Command callback with one untyped argument and no result.
    /// </summary>
    public delegate void ObjectCommandDelegate(object aobject);

    /// <summary>
    /// Values rise in single steps from None (0) to All (5), so levels compare numerically, for
    /// example Warnings (2) is greater than Errors (1).
    /// </summary>
    public enum OutputLevel
    {
        None = 0,
        Errors = 1,
        Warnings = 2,
        Info = 3,
        Debug = 4,
        All = 5
    }

    /// <summary>
    /// Every member has an explicit value, and the values do not follow declaration order. All is 4
    /// rather than the highest, and Unknown is -1, so default(PlatformType) is StandAlone (0), not
    /// Unknown. Casting an int with no named member, such as (PlatformType)17, gives an unnamed
    /// value rather than an error.
    /// </summary>
    public enum PlatformType
    {
        StandAlone = 0,
        AutoCAD = 1,
        ArcGIS = 2,
        Microstation = 3,
        All = 4,

        // Read when a file names no platform.
        Unknown = -1,
        // Other names the mapping part (173) uses.
        Web = 5, AutoCADObserver = 6,
        // Other names the mapping part (173) uses.
        MicrostationNonInteractive = 7,
        // The platform of the profile-drawing window's canvas (115).
        TabletPC = 8,
        /// <summary>
        /// Declared before Enterprise (9) yet numbered 15. Values, not positions, decide
        /// comparisons and casts.
        /// </summary>
        Desktop = 15,
        Enterprise = 9,
        Extended = 10,
        FreeView = 11,
        Headless = 12,
        InventoryMgmtUI = 13,
        SpatialView = 14, // the spatial viewer the drawing window (141) tells apart
        // The platform the SCADA forms' OPC publishing picks (190) test for to have the drawing observed.
        Graphical = 16,
        // The map product's platform, which 204's LandXML and MX drainage import tells apart.
        BentleyMap = 204001,
    }

    /// <summary>
    /// Standard sender-and-args event shape for property grid field requests.
    /// </summary>
    public delegate void PropertyGridFieldsRequestedHandler(object sender, PropertyGridFieldsRequestedEventArgs e);

    /// <summary>
    /// Carries the same ids-and-message pair that the synchronous Execute returns and outputs. This
    /// makes it the callback form of a query's result.
    /// </summary>
    public delegate void QueryResultsDelegate(HmIDCollection ids, string errorMessage);

    /// <summary>
    /// Takes only the event args, with no sender argument, unlike the other handlers here.
    /// </summary>
    public delegate void ReportProgressUpdatedDelegate(ReportProgressEventArgs e);

    /// <summary>
    /// Six consecutive values from Standard (0) to TabularSubreport (5), matching what
    /// IReportSection.ReportSectionType reports.
    /// </summary>
    public enum ReportSectionType
    {
        Standard = 0,
        Table = 1,
        Graph = 2, DataGridTable = 3, Tabular = 4, TabularSubreport = 5
    }

    /// <summary>
    /// Row callback taking a single int and returning nothing.
    /// </summary>
    public delegate void RowCommandDelegate(int ai);

    /// <summary>
    /// Values 0 to 45 are dense, and later members use spaced blocks in the 20201, 20401 and 21710
    /// ranges. C# accepts two members with the same value without complaint, but a switch naming
    /// both as case labels fails to compile. So a new member needs a number no other member uses.
    /// </summary>
    public enum ScenarioChangeType
    {
        Added = 0,
        Deleted = 1,
        Renamed = 2,
        SetCurrent = 3,
        AlternativeUpdated = 4,
        CurrentReset = 5,
        SelectionChanged = 6,
        Compute = 7,
        Computed = 8,
        TimeStepChanged = 9,
        AlternativesChanged = 10,
        AlternativeAdded = 11,
        CalculationOptionAdded = 12,
        HierarchyReset = 13,
        ActiveFireFlowNodeChanged = 14,
        ActiveFlushingEventChanged = 15,
        TimeIncrementChanged = 16,
        /// <summary>
        /// Several members share this line, numbered 17 through 25 in order.
        /// </summary>
        CalculationOptionsChanged = 17, NewCalcProcessOut = 18, RemoveCalcProcessOut = 19, Obsolete = 20, ClearResults = 21, StatusMessage = 22, FXUpdateControlValues = 23, ActiveTimeStepsComparisonChanged = 24, NumericalResultsInFile = 25,
        ActiveComparisonChanged = 26,
        ActiveScenarioDataChanged = 27,
        ActivelyCalculateScenario = 28,
        ComparedScenarioChanged = 29,
        Deactivation = 30,
        Edit = 31,
        Generic = 32,
        Index = 33,
        Offset = 34,
        ParentChanged = 35,
        Restore = 36,
        ResultsCreated = 37,
        ScenarioModifiedInMemory = 38,
        ScenarioSelectorBeingReloaded = 39,
        ScenariosDataChanged = 40,
        SteadyStateHydraulicModelOutputDataTimeStep = 41,
        New = 42,
        ScenarioNameChangedInDomainDataSet = 43,
        // The drawing must be brought in line with the model (141's ModelBuilderAction after a sync).
        DrawingNeedsSync = 44,
        // A scenario's results were updated, and a scenario was made (the pump curve plot viewer (217) redraws on both).
        Update = 21741, ScenarioCreate = 21742,
        // A staged scenario was created, a scenario change was undone (217's SCADA simulator refreshes on them).
        CreateStaged = 21710,
        Undo = 21711,
        // The active scenario is about to change (217's demand node editor commits its edits and keeps its rows' positions on it).
        ActiveScenarioChanging = 45,
        // Changes 202's profile and cross-section viewers tell apart: an engine set or unset as the scenario's
        // active one, the run summary's reference or custom calculation, the profiled element, and the scenario
        // of a graph pane.
        StarEngine = 20201, UnsetStarEngine = 20202, RunSummaryReference = 20203, ProfilingElement = 20204,
        RunSummaryCustomCalc = 20205, CurrentScenarioForLeftGraphPane = 20206, CurrentScenarioForRightGraphPane = 20207,
        // The sewer system was rebuilt from tap results (204's SWMM validation).
        BuildSewerSystem = 20401,
    }

    public delegate void ScenarioManagerChangeHandler(object sender, ScenarioChangedEventArgs e);

    public delegate void SearchResultsChangedHandler(object sender, SearchResultsChangedEventArgs e);

    public delegate void ShowDockingManagerRequestedHandler(object sender, DockingManagerEventArgs e);

    public enum ShowFormRequestType
    {
        ShowProfileForm = 0,
        /// <summary>
        /// ViewSpecificProfile, declared next with no value, takes 2, one more than this member. A
        /// member inserted before it would shift its number.
        /// </summary>
        CreateTempProfileElementRequested = 1,
        // 202's parent form model shows one given profile.
        ViewSpecificProfile
    }

    public delegate void ShowFormRequestedHandler(object sender, ShowFormRequestedEventArgs e);

    /// <summary>
    /// Callback with no arguments that returns a bool.
    /// </summary>
    public delegate bool SimpleBooleanDelegate();

    /// <summary>
    /// Numbers are explicit and grouped in blocks: 0 to 213, 300 to 487, 560 to 562, 600 to 610,
    /// and blocks above 20000. None is 24, so default(StandardNumericFormatters) is Angle (0), not
    /// None. A new formatter needs a value unused by every block, since C# does not flag duplicate
    /// enum values.
    /// </summary>
    public enum StandardNumericFormatters
    {
        Angle = 0,
        Area = 1,
        Area_Large = 2,
        Area_Medium = 3,
        BackgroundLayer_Unit = 4,
        Coefficient = 5,
        Concentration = 6,
        Coordinate = 7,
        CulvertCoefficient = 8,
        Depth = 9,
        Depth_Large = 10,
        Diameter = 11,
        Diameter_Large = 12,
        EfficiencyCoefficient = 13,
        Elevation = 14,
        Flow = 15,
        Flow_Pressure = 16,
        Flow_Tolerance = 17,
        Fraction = 18,
        InfiltrationRate = 19,
        Intensity = 20,
        KinematicViscosity = 21,
        Length = 22,
        Length_Short = 23,
        /// <summary>
        /// None sits in the middle of the range at 24, so code that checks for it must compare
        /// against this member, not against zero.
        /// </summary>
        None = 24,
        Percent = 25,
        PipeSlope = 26,
        Population = 27,
        Pressure = 28,
        RainfallIntensity = 29,
        ReactionRate = 30,
        Roughness_Absolute = 31,
        Roughness_HazenWilliams = 32,
        Roughness_Kutters = 33,
        Roughness_Mannings = 34,
        SideSlope = 35,
        Slope = 36,
        SpecificWeight = 37,
        Temperature = 38,
        Time_Extended = 39,
        Time_Flow = 40,
        Time_Long = 41,
        Time_Short = 42,
        Time_Synthetic = 43,
        UnitLoad = 44,
        Velocity = 45,
        VolumeUnit = 46,
        WeirCoefficient = 47,
        Width = 48,
        MassRate = 49,
        Roughness_DarcyWeisbach = 50,
        Number = 51,
        Diffusivity = 52,
        Ratio = 53,
        MassPerArea = 54,
        Flow_Depth = 55,
        EmitterCoefficientFormatter = 56,
        Specific_Gravity = 57,
        TankVolume = 58,
        SurfaceReactionRateFormatter = 59,
        BulkReactionRateFormatter = 60,
        CurrencyPerPowerFormatter = 61,
        CurrencyPerEnergyFormatter = 62,
        EnergyFormatter = 63,
        CurrencyFormatter = 64,
        PowerFormatter = 65,
        ZeroOrderSurfaceReactionRateFormatter = 66,
        PopulationFormatter = 67,
        RotationalFrequency = 68,
        Inertia = 69,
        RelativeFlowChangeFormatter = 70,
        HeadlossFormatter = 71,
        LargeVolumeFormatter = 72,
        CostPerUnitVolumeFormatter = 73,
        SmallCoefficient = 74,
        CurrencyPerLengthFormatter = 75,
        PressureHeadFormatter = 76,
        EnergyPerUnitVolumeFormatter = 77,
        StationFormatter = 78,
        Time_Very_Short = 79,
        Torque = 80,
        SpringConstant = 81,
        Force = 82,
        Density = 83,
        DischargePerPressureDrop = 84,
        StressFormatter = 85,
        Flow_Small = 86,
        Flow_Large = 87,
        Time_Medium = 88,
        WeirCoefficientSide = 89,
        Scale = 90,
        VolumePerLength = 91,
        Area_Small = 92,
        InfiltrationPerUnitDepthFormatter = 93,
        Flow_Density = 94,
        CalorificValue = 95,
        PerPressure = 96,
        PressurePerLength = 97,
        PerLength = 98,
        DynamicViscosity = 99,
        SutherlandsConstant = 100,
        PressureLoss = 101,
        MassPerLength = 102,
        Pressure_Accuracy = 103,
        Pressure_Atmospheric = 104,
        Density_Gas = 105,
        Mass = 106,
        DateTime = 107,
        WeirCoefficientParameterizedFormatter = 108,
        SnowMeltCoefficientFormatter = 109,
        ScoreFormatter = 110,
        WeightFormatter = 111,
        BreakRate = 112,
        PressureLossGradient = 113,
        MassPerEnergyFormatter = 114,
        MassRate_Large = 115,
        Capita = 116,
        Pressure_Shear = 117,
        ValveOpenCloseRateCoefficientFormatter = 118,
        EnergyUsePerPower = 119,
        CurrencyLargeFormatter = 120,
        UnderdrainCoefficientFormatter = 121,
        FlowPerCapita = 122,
        FlowDensityPerArea = 123,
        SCADAValueFormatter = 124,
        MolesPerVolume = 125,
        MolesPerArea = 126,
        NumbersPerVolume = 127,
        NumbersPerArea = 128,
        WallConcentration = 129,
        /// <summary>
        /// Members 130 through 208 are packed on this one line in strictly increasing order.
        /// </summary>
        MapCoordinate = 130, AbbreviatedAngleNoUnit = 131, AlphaNumeric26Char = 132, AreaLargeThreeDecimal = 133, AreaThreeDecimalDigits = 134, Area_Thousandths = 135, Bearing2 = 136, ConfigurationDefinedPrecision = 137, CoordinateLength = 138, Decimal = 139, DeltaDepthThreeDecimalDigits = 140, DeltaZThreeDecimalDigits = 141, DepthLargeThreeDecimal = 142, DepthNoLimitTwoDecimal = 143, DepthThreeDecimalDigits = 144, DistanceLarge = 145, Double = 146, Double4Decimal = 147, DoubleScientific = 148, Efficiency = 149, ElevationOrRoughnessCoefficient = 150, ElevationThreeDecimalDigits = 151, FiveDecimalGeneral = 152, FlowRateGeneral = 153, FlowRatioThreeDecimalDigits = 154, FourDecimalPlaces = 155, FrictionSlopeThreeDecimalDigits = 156, GeneralConstantSpecialReal = 157, GenericDecimal0 = 158, GenericDecimal2 = 159, GenericDecimal3 = 160, Hydraulic_Area = 161, IntegerPercent = 162, KinematicViscosityNoUnits = 163, Length2 = 164, LengthLargeThreeDecimal = 165, Length_Thousandths = 166, Level = 167, LinearSlope = 168, LocalDepression = 169, ModelLength = 170, ModelLengthSpecialReal = 171, ModelVelocity = 172, NormalFlowThreeDecimalDigits = 173, OneThroughTen = 174, PercentThreeDecimalGeneral = 175, Percentage = 176, Precision2DecimalPlaces = 177, Roughness = 178, Roughness1 = 179, RoughnessCoefficient = 180, RoughnessCoefficientThreeDecimalDigits = 181, RoughnessHeight = 182, RoughnessHeight1 = 183, RoughnessHeightThreeDecimalDigits = 184, SigFigs4 = 185, SpecificEnergy = 186, ThreeDecimalPlaces = 187, ThreeDecimalPlacesPositiveOnly = 188, ThreeDecimalPlacesRelativeRoughness = 189, ThreeDecimalPlacesSideSlope = 190, ThreeSigDigits = 191, ThreeSigDigitsPositiveOnly = 192, UnitlessPercent = 193, VelocityNoLimitThreeDecimal = 194, VelocityThreeDecimalDigits = 195, WaterDepthThreeDecimalDigits = 196, WeirCoefficientUSThreeDecimalDigits = 197, WeirDischargeCoefficient = 198, WidthLargeThreeDecimal = 199, ZeroThroughOne = 200, KuttersFriction = 201, ManningsFriction = 202, HazenWilliamsFriction = 203, DarcyWeisbachRoughness = 204, MaterialYoungsModulus = 205, PoissonRatio = 206, Unitless = 207, General = 208,
        InputTimePeriod = 209, GeneralNumbers = 210, BasicInt = 211, Time = 212,
        // Other names the mapping part (173) uses.
        DateTimeStamp = 213,
        // Formatters the mapping part's Support folder (173) names: contour colour range values and limits, contour line weight, and
        // the post-calculation processor's pipe upstream depth.
        HAMap_2Decimals = 300, Mapping1_000 = 301, Basic0_0 = 302, PostCalculationProcessorPipeUpstreamDepth = 303,
        // Formatters the drawing domain (142) names: the map control points' unitless image
        // coordinates and their latitudes and longitudes.
        Unitless7Sig = 304, GeographicDecimalDegrees = 305,
        // The formatter the design-standard definitions (119) name for their columns.
        SimpleVariableFormatter1P1 = 306,
        // Formatters the profile-drawing window (115) names: ground profile distances and
        // elevations, the status bar's cursor position, rotations, areas, line widths and the text
        // height multiplier.
        DistanceVertical = 307, ElevationVertical = 308, StatusBarTravel = 309, Trunc = 310, FixedDecimal = 311, Length0 = 312, Length3 = 313, Multiplier = 314,
        /// <summary>
        /// Continues the run after 304 to 314. 315 to 319 follow in order, and 320 onward appear
        /// further down.
        /// </summary>
        ClassificationNumber = 315,
        DXF_Export = 316,
        ModeledArea = 317,
        Real6DPrecisionNumericFormatter = 318,
        UnitlessNumberDefault = 319,
        // The i-model publisher (128) scales feature zoom widths by the drawing length formatter.
        DrawingLength = 487,
        // Formatters the water pump curve tables (217) name.
        CharacteristicHead = 560, DecimalRatio = 561, EngineeringF4 = 562,
        // The formatters the CAD-side drainage import (156) gives its flow-width and base C value fields.
        DrainageElementFlow_US = 320, DrainageBaseC_US = 321,
        // Formatters the storm-sewer application layer (202) names: storm events, IDF tables, rainfall tables and conduit shapes.
        AlternativeTime = 322, Ang0 = 323, ConvertingMinutes = 324, CumulativeRainfall = 325, DIMENSIONLESS = 326, Decimal6DigitsPrecision = 327, DimensionlessTime = 328, Duration = 329,
        ELAPSED_TIME = 330, Feet = 331, Flow3DecimalPlaces = 332, Frequency = 333, General_4Significant_DefaultUnit = 334, HydraulicsDecimal = 335, Hydrological_ElapsedTime = 336, HyetographDepth = 337,
        IDF = 338, IDFDurationData = 339, IDFReturnEvent = 340, IDFTime = 341, InMm = 342, Inches = 343, IncrementalDepth = 344, Minutes = 345,
        NumericDecimal1 = 346, OutPercent = 347, RainDepth = 348, RainfallDuration = 349, RainfallInHoursDividedByFeetSquared = 350, RainfallTableTimeFormatter = 351, ReturnEvent = 352, ReturnPeriodNumericFormatter = 353,
        ReturnTime = 354, StormReturnPeriod = 355, Scalar = 356, ShortMediumCoefficient = 357, ShortMediumDepth = 358, ShortMediumElapsedTime = 359, ShortMediumYearFrequency = 360, SimpleSeconds = 361,
        SimpleTime = 362, SixSignificantDigits = 363, StormEventDepthFormatter = 364, StormEventDuration = 365, StormEventDurationSecondsWithZeros = 366, StormEventIntensity = 367, StormEventIntensityFormatter = 368, StormIntensity = 369,
        StormTime1Decimal = 370, Submergence = 371, TimeInHoursMinutesSeconds = 372, TimeInSeconds = 373, Time_SecondDecimals = 374, xDiameterDefault = 375, xShortDefault = 376, xVelocityDefault = 377,
        Decimals2 = 378, TriangleHeight = 379, BottomRadius = 380, PowerPipeExponent = 381,
        // Formatters the storm-sewer application layer (202) names for its libraries, tables, profiles and summaries.
        Area1dp = 382, AreaAcresCalculation = 383, BaseNumericFormatter = 384, BasicLength = 385, BoundaryElevationValueToPlot = 386, BoundaryFlowValueToPlot = 387, CoefficientI = 388, ConduitFlowProfile = 389,
        ConduitShapeRadius = 390, ConduitShapeSpan = 391, ConduitSpan = 392, CountMax0 = 393, CrossSectionArea = 394, Decimal0 = 395, Decimals0 = 396, DecimalsAccuracy = 397,
        DecimalsSmartAccuracy = 398, DefaultLengthExtraSmall = 399, DefaultLengthSmall = 400, DiameterSize = 401, DimensionProfile = 402, Dimensionless = 403, DimensionlessLowPrecision = 404, DischargeOrFlow = 405,
        Distance = 406, Double3Dot3 = 407, Duration3Format = 408, ElevationDepth = 409, ElevationRelative = 410, FixedSeven = 411, FixedSix = 412, FixedTen = 413,
        FixedThreeDigitsZeroOff = 414, Flow1Format = 415, FlowNonLengthBased = 416, FlowNumericFormatter = 417, FootDecimal2 = 418, FractionLabel = 419, FullArea = 420, General_WithPrecision = 421,
        Genericunit = 422, GradeNumericFormatter = 423, HorizontalDistance = 424, HorizontalLength = 425, IncrementalAreaNumericFormatter = 426, IrregularStationValue = 427, Length3dp = 428, LengthFourDigits = 429,
        LengthInches = 430, LengthLargeUnit = 431, LengthThreeFractionDigitsZerosOff = 432, LineElevationProfile = 433, LineLongProfile = 434, LinePercentageSlopeProfile = 435, LinearDistance = 436, NinetyTwoDecimalPlaces = 437,
        NoDecimalPlaces = 438, NoDecimals = 439, Partial = 440, PassFail_DoublePrecision = 441, PlatStationNumericFormatter = 442, PondDepthVolumeCurvePerLengthVolumePerLength = 443, PondHeightRatio = 444, Q = 445,
        RoadSlopeBase = 446, RoughnessDepthCurveDepth = 447, RoughnessHeightUnits = 448, SixSigFigures = 449, Slope2 = 450, SlopeAsPercent = 451, SmallDistance = 452, Stage = 453,
        StageAndElevation = 454, TextFourSigDigRaw = 455, TextThreeSigDigNudgeRaw = 456, Thickness = 457, TimeHMS = 458, TimeInSecondsAs3dp = 459, TimeInSecondsAs4dp = 460, TimeLarge = 461,
        TimeMinutes5f = 462, TimeNumericFormatter = 463, TwoDecimalPlaces = 464, TwoDecimals = 465, Unclassified = 466, UnitPreferenceFormatter = 467, ValuelessNumber = 468, VelocityHead = 469,
        VelocityPreferenceFormatter = 470, VerticalDistance = 471, Volume3dp = 472, VolumeDecimalsSmartAccuracy = 473, WaterLevel = 474, WeirHeadLossCoefficient = 475, Whole = 476, WholeFlowAdaptiveDecimalPlaces = 477,
        WholeNumber = 478, X2500 = 479,
        ContinuityErrorNumericFormatter = 480, DensityNumericFormatter = 481, HighPrecisionTotalDepthNumericFormatter = 482, HighPrecisionVolumeNumericFormatter = 483, NetworkTimeStepNumericFormatter = 484, PreciseDepthNumericFormatter = 485, RateOfFlowNumericFormatter = 486,
        /// <summary>
        /// A separate block from 600 to 610. No member of this enum uses the numbers between 563
        /// and 599.
        /// </summary>
        DecimalNumber2 = 600, DecimalNumber4 = 601, Resolution = 602, FlowthroughDepth = 603, Length103 = 604, SlopeArcTangent = 605, ThreeDecimal = 606, TwoDecimalPlaceNumber = 607, TimeHRMin = 608, HydrographTime = 609, FlowFineNoSep = 610,
        // Formatters the energy cost and energy pricing editors (217) name: elapsed and run times, a
        // time stamp without dimension, large carbon emissions and the demand axis.
        ElapsedSimulationTime = 21701, Elapsed = 21702, NotDimensionalizedTimeStamp = 21703, FormatDuration = 21704, FormatLargeEmission = 21705, Demand = 21706,
        // The signed one-decimal dimensionless formatter the unit demand adjustment values (217) show their additive operations with.
        SignDimensionlessF1 = 21797,
        // Formatters the water pump definition editor and pump curve graph (217) name.
        DecimalNumber00 = 21711, ClosestIntegerFormatter = 21712, GeneralNumberFormatter = 21713, GraphThreeDecimalPlaces = 21714,
        // Formatters the pump curve plot viewers and the pump performance study (217) name: the relative
        // speed factor in a plot's subtitle, the times of the study's system head curves and its head limits, the pump curve chooser's result times.
        ProportionatedFoot = 21741, CustomOneSignificantDigit = 21742, FixedRealWithThousands = 21743, GeneralNumberDateTimeOnly = 21744,
        // Formatters the system head curve editor and graph (217) name: the system head, yes/no
        // settings and a pump's relative speed in a series label.
        SystemHeadNumericDisplayFormatter = 21721, Boolean = 21722, ScenarioPumpParameterStatusShort = 21723,
        // Formatters the totalizing flow meter editor and its details (217) name: unit labels and volumes.
        UnitLabelFormatter = 21724, VolumeFormatter12_2 = 21725, CubicFootVolumnDisplay = 21726,
        // Formatters the water demand collections and demand control center (217) name: the number of loading units, a base flow
        // and a unit demand.
        Count = 21730, UnitizedDouble = 21731, UnitDemand = 21732,
        // Formatters the storm-sewer product's collection tables (204) name: irregular channel and
        // gutter section stations and elevations at three decimals, and a channel's Manning's n kept at full precision.
        Decimal_3_FullPrecision = 20471, IntermediateCalculation = 20472,
        // A pond outlet rating curve's water surface elevations (204), shown beside FlowFineNoSep's flows.
        DistanceFineNoSep = 20473,
        // The scenario wizard's (204) climate change percentages and storm durations, shown as plain numbers (general format).
        Raw = 20474, RawThreeDecimals = 20475,
        // Formatters the storm-sewer product's project (204) registers itself: nominal sanitary loads by area and per capita,
        // and the extended period's date and time.
        VolumeNominal = 20540, PopulationDensityNominal = 20541, FlowNominal = 20542, UnitLoadPerCapitaNominal = 20543, ExtendedPeriod = 20544,
        // Formatters the storm-sewer product's editors (204) name: climatology and evaporation
        // rates, SWMM snow pack, aquifer, RTK and quality values, outlet rating tables, statistics, DTM and scenario wizard settings.
        MMTimesHour = 20480, EvaporationInches = 20481, DimensionFormatter = 20482, RainfallHyetographIntensityNodeEditor = 20483, StructureRatingTable = 20484, DurationHours = 20485, DurationFull = 20486, Decimals1Fmt = 20487, Decimals5Fmt = 20488, Decimals6Fmt = 20489, SecondaryResult = 20490, RainfallFormatter = 20491, MultipleDigitsAfterDecimal = 20492, General_P2_0 = 20493, ExtendedDecimal = 20494, ExtraExtendedDecimal = 20495, CommaSeparatedDecimalFmt = 20496, Twothousand = 20497, PositiveShortValueFormatter = 20498, OnePointMinimum2Max4 = 20499, FixedTimeCurveDurationNumber = 20500, DistanceRelativeDisplay = 20501, DesignStormMagnitude = 20502, DecimalDynamicPrecision3 = 20503, DecimalDynamicPrecision1thousends = 20504, ClimaticAdjustmentConstant = 20505,
    }

    /// <summary>
    /// The change handler takes UndoChangedEventArgs, while the start and end handlers share
    /// UndoEventArgs.
    /// </summary>
    public delegate void UndoChangeHandler(object aobject, UndoChangedEventArgs e);

    public delegate void UndoEndHandler(object aobject, UndoEventArgs e);

    /// <summary>
    /// Undo is 0, so an unset UndoMode defaults to Undo.
    /// </summary>
    public enum UndoMode
    {
        Undo = 0,
        Redo = 1
    }

    public delegate void UndoStartHandler(object aobject, UndoEventArgs e);

    /// <summary>
    /// Synchronized is 0, so an unset mode defaults to Synchronized.
    /// </summary>
    public enum ViewAssociationsMode
    {
        Synchronized = 0,
        Independent = 1,
    }
}

namespace Syrofen.Framework.Support.Export.DXFWriter
{
    /// <summary>
    /// An element that will be render in the DXF. For example a line, rectangle, circle, etc.
    /// </summary>
    public interface IDXFElement
    {
        /// <summary>
        /// Settable, so an element can be given its layer after it is created and before it is
        /// written.
        /// </summary>
        string LayerName
        {
            get;
            set;
        }

        /// <summary>
        /// Takes an open StreamWriter rather than a path, so several elements can write in sequence
        /// into one output stream.
        /// </summary>
        void Write(StreamWriter aStream);
    }

    public interface IDXFExportable
    {
        /// <summary>
        /// Unlike an element's Write, export takes a file path plus settings rather than a stream.
        /// </summary>
        void ExportToDXF(string aFilePath, IDXFExportSettings settings);
    }

    /// <summary>
    /// Both members are read-only: the significant digit count and the list of per-layer settings.
    /// </summary>
    public interface IDXFExportSettings
    {
        int SignificantDigits { get; }
        IList<IDXFLayerInfo> DXFLayers
        {
            get;
        }

    }

    /// <summary>
    /// Per element type layer settings: prefix and suffix strings, an IncludeSize flag and a map
    /// from element id to a double size.
    /// </summary>
    public interface IDXFLayerInfo
    {
        /// <summary>
        /// The type of element that will use this layer.
        /// </summary>
        int ElementTypeID
        {
            get;
        }

        string Prefix
        {
            get;
        }

        string Suffix
        {
            get;
        }

        bool IncludeSize
        {
            get; 
        }

        /// <summary>
        /// Mapping between element ID and size.
        /// </summary>
        IHmIDToDoubleDictionary ElementIDToSizeMap
        {
            get;
        }
    }

    /// <summary>
    /// Exposes only a read-only layer name.
    /// </summary>
    public interface IDXFLayer
    {
        string DXFLayerName
        {
            get;
        }
    }
}

namespace Syrofen.Framework.Support.FormControlDefinitions
{
    /// <summary>
    /// Enumerable set of control definitions with a params Add. Add(a, b) adds both in one call,
    /// and Add() passes an empty array.
    /// </summary>
    public interface IControlDefinitionsSet : IEnumerable<IControlDefinition>
    {
        void Add(params IControlDefinition[] controlDefinitions);

    }

    public interface IControlDefinition
    {
        /// <summary>
        /// Read-only text of one control definition.
        /// </summary>
        string Text
        {
            get;
        }
    }
}
